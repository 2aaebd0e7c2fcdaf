/*
 * Shows one reward slot on the battle end screen. Awake first copies the serialized references
 * from an XDataBattleEndRewardItem on the same object, then looks up the bottom child objects by
 * path. UpdateItemInfo later fills the slot from a BattleEndRewardItemData: a positive item id
 * shows the hero head picture for that prop's hero, the count and twice the count, and any other
 * id switches to the empty layout. Awake has to run before UpdateItemInfo, because both branches
 * use objNum and objNone, which are found there.
 */
using UnityEngine;
using xGameUtility;
using selneRo.Project.Assets.Scripts.Prop.GameProp.ConcreteProp;
using selneRo.Project.Assets.Scripts.UIDataManager;
using selneRo.Project.UIScript;

public class BattleEndRewardItem : MonoBehaviour 
{
    UITexture Icon;
    GameObject Light;
    UILabel Num;
    UILabel DoubleNum;
    GameObject DoubleZeroObject;
    GameObject DoubleNumObject;
    private bool bInit = false;
    public int CurrentItemID { get; private set; }
    public bool IsHaveDouble { get; private set; }

    // -- UI 数据绑定字段 .. --
    void Awake()
    {
        // Copies the inspector-assigned references, including the enabled flag; with no
        // XDataBattleEndRewardItem present, these fields stay null.
        XDataBattleEndRewardItem xBattleDataBattleEndRewardItem = this.GetComponent<XDataBattleEndRewardItem>();
        if (xBattleDataBattleEndRewardItem != null)
        {
            enabled = xBattleDataBattleEndRewardItem.enabled;
            Icon = xBattleDataBattleEndRewardItem.Icon;
            Light = xBattleDataBattleEndRewardItem.Light;
            Num = xBattleDataBattleEndRewardItem.Num;
            DoubleNum = xBattleDataBattleEndRewardItem.DoubleNum;
            DoubleZeroObject = xBattleDataBattleEndRewardItem.DoubleZeroObject;
            DoubleNumObject = xBattleDataBattleEndRewardItem.DoubleNumObject;

        }
        // _Init sets bInit, so the child lookups run only once for this component.
        if (!bInit)
        {
            _Init();
        }
    }

    void _Init()
    {
        _InitComponent();

        bInit = true;
    }

    UILabel lbDouleNum;
    GameObject objNum;
    GameObject objNone;
    void _InitComponent()
    {
        Transform trans = transform;

        // The paths are relative to this object, and Find returns null for a missing child, so the
        // prefab must contain Bottom_1/Num2, Bottom_1 and Bottom_2.
        lbDouleNum = trans.Find("Bottom_1/Num2").GetComponent<UILabel>();
        objNum = trans.Find("Bottom_1").gameObject;
        objNone = trans.Find("Bottom_2").gameObject;

    }

    public void UpdateItemInfo(BattleEndRewardItemData data, bool bHaveDouble)
    {
        // An id of zero or below means the slot has no reward and goes to the else branch.
        if (data.ItemID > 0)
        {
            CurrentItemID = data.ItemID;
            // The prop's UserHero id chooses which hero head texture the icon loads.
            BattleProp tmpData = TSingleton<BattlePropManager>.GetInstance().GetData(CurrentItemID);

            int heroid = tmpData.UserHero;
            if (Icon)
            {
                NGUITools.SetActive(Icon.cachedGameObject, true);
                // The texture arrives through a callback, and the Icon check inside it skips the
                // assignment if the widget was destroyed in the meantime.
                HeroPictureManager.Instance.GetHeroHeadTexture2(heroid, delegate(Texture2D tex)
                {
                    if (Icon)
                        Icon.mainTexture = tex;
                });
            }

            objNum.SetActive(true);
            objNone.SetActive(false);
            if (DoubleZeroObject != null)
            {
                DoubleZeroObject.SetActive(false);
            }
            if (DoubleNumObject != null)
            {
                DoubleNumObject.SetActive(true);
            }

            if (Num)
            {
                Num.text = string.Format("+{0}", data.ItemCount);
            }

            if (lbDouleNum)
            {
                // Both doubled labels show twice the count: an ItemCount of 15 gives "+15" in Num
                // and "+30" here.
                lbDouleNum.text = string.Format("+{0}", 2 * data.ItemCount);
            }

            if (DoubleNum)
            {
                DoubleNum.text = string.Format("+{0}", 2 * data.ItemCount);
            }

            // Light shows only for a positive count, while a zero count still shows the number
            // layout with "+0".
            NGUITools.SetActive(Light, data.ItemCount > 0 ? true : false);
        }
        else
        {
            if (Icon)
            {
                NGUITools.SetActive(Icon.cachedGameObject, false);
            }
            // Empty layout: Bottom_2 is shown in place of the numbers, and the doubled-zero object
            // in place of the doubled number.
            objNum.SetActive(false);
            objNone.SetActive(true);
            Light.SetActive(false);
            if (DoubleNumObject != null)
            {
                DoubleNumObject.SetActive(false);
            }
            if (DoubleZeroObject != null)
            {
                DoubleZeroObject.SetActive(true);
            }
        }
    }
}
