/*
 * An OK dialog with two text layouts and optional show and hide animations. Initialize caches the
 * three labels, wires the button, takes animation clips from the child Animation and hides the
 * panel. ShowMessage picks a layout by MessageTipType, keeps the callback and shows the panel.
 * OnClickOK hides the panel first and then runs the callback. When a hide clip exists, Hide plays
 * it and delays base.Hide until the clip length has passed.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.Events;
using System.Collections.Generic;
/// <summary>
/// OK窗口
/// </summary>
public class MessageOKPanel : NGUIBasePanel
{

    private UnityAction _callBack;

    private Animation m_animation;

    private AnimationClip m_showAnim;
    private AnimationClip m_hideAnim;

    UILabel lb1;
    UILabel lb2;
    UILabel lb3;

    #region 构造
    protected override void Awake()
    {
        base.Awake();
    }

    void Start()
    {
    }

    void Update()
    {

    }

    protected override void Initialize()
    {
        lb1 = this.GetWidget<UILabel>("Animation/Content/Label");
        lb2 = this.GetWidget<UILabel>("Animation/Content/Label2");
        lb3 = this.GetWidget<UILabel>("Animation/Content/Label3");

        UIHelper.Register(this.GetObj("Animation/Content/Button")).onClick = this.OnClickOK;

        m_animation = base.GetComponentInChildren<Animation>();
        if (m_animation != null)
        {
            int index = 0;
            // The first state becomes the show clip and each later state overwrites the hide clip.
            // With three states, show is the first and hide is the third. With one state, hide
            // stays null and Hide acts at once.
            foreach (AnimationState _state in m_animation)
            {
                if (index == 0)
                {
					m_showAnim = _state.clip;
                }
                else
                {
                    m_hideAnim = _state.clip;
                }

                index++;
            }
        }

        base.Hide();
    }

    #endregion

    /// <summary>
    /// OK弹窗信息
    /// </summary>
    /// <param name="msg">显示信息</param>
    /// <param name="type">信息类型</param>
    public void ShowMessage(string msg, MessageTipType type = MessageTipType.Default)
    {
        ShowMessage(msg, null, type);
    }
    /// <summary>
    /// OK弹窗信息
    /// </summary>
    /// <param name="msg">显示信息</param>
    /// <param name="callBack">按下OK按钮回调</param>
    /// <param name="type">信息类型</param>
    public void ShowMessage(string msg, UnityAction callBack, MessageTipType type = MessageTipType.Default)
    {
        // Any other type leaves label visibility and text as they were after the previous call.
        if (type == MessageTipType.Default)
        {
            NGUITools.SetActive(this.lb1.cachedGameObject, true);
            NGUITools.SetActive(this.lb2.cachedGameObject, true);
            NGUITools.SetActive(this.lb3.cachedGameObject, false);
            this.lb1.text = msg;
            this.lb2.text = msg;
        }
        else if (type == MessageTipType.Long)
        {
            NGUITools.SetActive(this.lb1.cachedGameObject, false);
            NGUITools.SetActive(this.lb2.cachedGameObject, false);
            NGUITools.SetActive(this.lb3.cachedGameObject, true);
            this.lb3.text = msg;
        }

        _callBack = callBack;
        this.Show();
    }

    void OnClickOK(GameObject go)
    {
        // The callback is read before Hide so this click's callback runs even if it calls
        // ShowMessage again. Show would then stop the pending delayed hide.
        UnityAction callBack = _callBack;

        Hide();

        if (callBack != null)
            callBack();
    }

    public override void Show()
    {
        // Stops a pending WaitTimeHide, so showing the panel during a hide animation does not get
        // it hidden afterwards.
        this.StopAllCoroutines();
        if (m_showAnim != null)
        {
            m_animation.Play(m_showAnim.name);
        }

        base.Show();
    }

    public override bool Hide()
    {
        if (m_hideAnim != null)
        {
            m_animation.Play(m_hideAnim.name);
            StartCoroutine(WaitTimeHide(m_hideAnim.length));

            // Returns true at once, while the panel stays visible until the clip length has
            // passed.
            return true;
        }
        return base.Hide();
    }

    IEnumerator WaitTimeHide(float time)
    {
        yield return new WaitForSeconds(time);

        base.Hide();
    }
}
