/*
 * Shows the result of a gem fusion or polish. Awake copies the widget references from an
 * XDataGemResultPanel on the same object. Show records the produce type and starts a coroutine
 * that looks the gem up in BattlePropManager, fills the name and description labels, reuses or
 * creates one icon under IconPosition, and plays the result clip. The OK button works once per
 * Show because bClick guards it. It starts the exit coroutine, which plays the clip again with
 * false and waits for the clip's length before the base hide, and it calls the OnHideCallback
 * listeners straight away.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using PlayerUIManager;
using selneRo.Project.Assets.Scripts.Prop.GameProp;
using selneRo.Project.Assets.Scripts.Prop.GameProp.ConcreteProp;
using xGameUtility;
using selneRo.Project.Helper;

public class GemResultPanel : NGUIBasePanel
{
    public enum ProduceType
    {
        Fusion,
        Polish
    }

    private Transform IconPosition;
    private UILabel Name;
    private UILabel Desc;
    private GameObject IconPrefab;

    public UnityEngine.Events.UnityAction OnHideCallback;

    private bool bInit = false;
    private bool bClick = false;

    private ProduceType CurrentProduceType;

    private Animation mAnimation;

    /// <summary>
    /// Used both to show and to exit the panel; _PlayExitAnimation also reads this clip's length to
    /// time the base hide.
    /// </summary>
    public string strResultAnim = "InsResultAnimation";

    protected override void Awake()
    {
        base.Awake();
        // If this component is missing, all four widget fields stay null and the null checks in
        // _InitWhenShow skip those updates.
        XDataGemResultPanel resContext = GetComponent<XDataGemResultPanel>();
        if (resContext != null)
        {
            enabled = resContext.enabled;
            IconPosition = resContext.IconPosition;
            Name = resContext.Name;
            Desc = resContext.Desc;
            IconPrefab = resContext.IconPrefab;
        }
    }

    /// <summary>
    /// newGemID is the BattleProp data ID that _InitWhenShow looks up. Clearing bClick lets OK work
    /// again on every Show.
    /// </summary>
    public void Show(int newGemID, ProduceType type)
    {
        base.Show();
        if (!bInit)
        {
            _Init();
        }

        bClick = false;
        CurrentProduceType = type;
        // bInit is already true here because _Init ran above, so the coroutine does not wait for
        // the end of the frame.
        StartCoroutine("_InitWhenShow", newGemID);
    }

    public override bool Hide()
    {
        // Coroutines cannot start on an inactive object, so an inactive panel is left as it is and
        // the method still returns true.
        if (gameObject.activeInHierarchy)
        {
            // Stopping first means repeated Hide calls restart a single exit sequence instead of
            // queuing two base hides.
            StopCoroutine("_PlayExitAnimation");
            StartCoroutine("_PlayExitAnimation");
        }

        return true;
    }

    protected override void OnDestroy()
    {
        _RemoveListener();
        OnHideCallback = null;
        base.OnDestroy();
    }

    void _Init()
    {
        _InitComponent();
        _InitListener();
        bInit = true;
    }

    void _InitComponent()
    {
        Transform t = transform;
        mAnimation = animation;

        GameObject objOk = t.Find("Button_OK").gameObject;
        if (objOk != null)
        {
            // Assigning onClick replaces any handler already on the button instead of adding to
            // it.
            UIEventListener.Get(objOk).onClick = _OnClickOK;
        }
    }

    void _InitListener()
    {
    }

    void _RemoveListener()
    {
    }

    IEnumerator _InitWhenShow(int newGemID)
    {
        if (!bInit)
        {
            yield return new WaitForEndOfFrame();
        }

        BattleProp Item = TSingleton<BattlePropManager>.GetInstance().GetData(newGemID);

        if (Item != null)
        {
            if (Name != null)
            {
                Name.text = string.Format("{0}", Item.Name);
            }

            if (Desc != null)
            {
                Desc.text = string.Format("{0}", Item.Description);
            }

            if (IconPosition != null)
            {
                // The icon is created once, and later shows update that first child. For example,
                // the first Show adds the prefab and the second Show finds childCount 1 and reuses
                // it.
                if (IconPosition.childCount > 0)
                {
                    Transform Icon = IconPosition.GetChild(0);
                    if (Icon != null)
                    {
                        Icon.GetComponent<InscriptionIcon>().UpdataInscriptionIconInfo(Item);
                    }
                }
                else
                {
                    GameObject Icon = NGUITools.AddChild(IconPosition.gameObject, IconPrefab);
                    if (Icon != null)
                    {
                        Icon.GetComponent<InscriptionIcon>().UpdataInscriptionIconInfo(Item);
                    }
                }
            }
        }

        // Fusion and Polish play the same clip with the same arguments.
        if (CurrentProduceType == ProduceType.Fusion)
        {
            UIAnimationHelper.Instance.PlayAnimation(mAnimation, strResultAnim, true, 1f);
        }
        else if (CurrentProduceType == ProduceType.Polish)
        {
            UIAnimationHelper.Instance.PlayAnimation(mAnimation, strResultAnim, true, 1f);
        }
    }

    IEnumerator _PlayExitAnimation()
    {
        if (mAnimation != null)
        {
            UIAnimationHelper.Instance.PlayAnimation(mAnimation, strResultAnim, false, 1f);
        }

        // The wait equals the clip length read from its AnimationState, so base.Hide runs only
        // after one full clip duration.
        float animLength = mAnimation.animation[strResultAnim].length;

        yield return new WaitForSeconds(animLength);
        base.Hide();
    }

    public void AddOnHideCallback(UnityEngine.Events.UnityAction callback)
    {
        // Delegate combine: a callback added twice is invoked twice.
        if (OnHideCallback == null)
        {
            OnHideCallback = callback;
        }
        else
        {
            OnHideCallback += callback;
        }
    }

    public void RemoveOnHideCallback(UnityEngine.Events.UnityAction callback)
    {
        if (OnHideCallback != null)
        {
            // -= removes one occurrence of the callback; a callback that was never added leaves
            // the list unchanged.
            OnHideCallback -= callback;
        }
    }

    private void _OnClickOK(GameObject go)
    {
        if (bClick)
        {
            return;
        }

        bClick = true;
        Hide();
        // Listeners run right away, while the exit clip is still playing, because Hide only starts
        // the coroutine.
        if (OnHideCallback != null)
        {
            OnHideCallback();
        }
    }
}
