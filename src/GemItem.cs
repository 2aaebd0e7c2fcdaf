/*
 * Fills one list cell for a group of identical gems. Awake copies the widget references from a
 * sibling XDataGemItem component. UpdateItemInfo then keeps the group's first entry and its entry
 * count, and looks up the gem's BattleProp by item ID to set the level and the icon. It also
 * writes the attribute name and bonus text from the attribute-modifier and attribute-show tables.
 * The icon is reused from the first child of GemIconPos, or made from the icon prefab when that
 * position has no child.
 */
using UnityEngine;
using selneRo.GameLogic;
using selneRo.Project.Assets.Scripts.Prop.GameProp.ConcreteProp;
using selneRo.Project.Assets.Scripts.Prop.GameProp.AttributeShow;
using xGameEngine.DataComponet;
using selneRo.GameLogic.Others.InscriptionSystem;
using selneRo.Project.Assets.Scripts.Prop.GameProp.AttributeModifier;


public class GemItem : MonoBehaviour
{
    /// <summary>
    /// Backing field for CurrentInsInfo, set by UpdateItemInfo to the first entry of the group.
    /// </summary>
    private InscriptionItem mCurrentInsInfo;
    public InscriptionItem CurrentInsInfo  //当前显示的Item
    {
        get { return mCurrentInsInfo; }
        set { mCurrentInsInfo = value; }
    }

    public SameInscriptionItem CurrentSameInsItems { get; private set; }   //当前显示的所有属于一张卡的Item标志（一张卡可以标志多个Item）         
    private UILabel InsCount;
    private GameObject _IconPrefab;        //宝石底图
    private Transform GemIconPos;          //宝石具体图片
    private UILabel AttrValue; 
    private UILabel AttrDesc;             //属性描述
    public GameObject IsChoose;     //是否选中
    public int InsLevel { get; set; }
    /// <summary>
    /// Taken from the size of SameItemList, so a group of three identical gems gives 3.
    /// </summary>
    public int CurrentGemCount { get; private set; }      //当前Item代表的宝石数量
    public int CurrentInstanceID { get; private set; }   //当前显示的instanceID

    private bool bInit;
    /// <summary>
    /// Cached icon component; it is looked up only while null, so later updates keep using the
    /// first icon found.
    /// </summary>
    private InscriptionIcon mGemIcon;
	void Awake()
	{
	    // When XDataGemItem is absent, every widget reference stays null and the null checks in
	    // UpdateItemInfo skip those widgets.
	    XDataGemItem mscript = GetComponent<XDataGemItem>();
	    if (mscript != null)
	    {
            this.enabled = mscript.enabled;
            InsCount = mscript.InsCount;
            AttrValue = mscript.AttrValue;
            IsChoose = mscript.IsChoose;
            GemIconPos = mscript.GemIconPos;
            AttrDesc = mscript.AttrDesc;
            _IconPrefab = mscript.GemIcon;
	    }
        _Init();
	}

    private void _Init()
    {
        _InitComponent();
        _InitListener();

        bInit = true;
    }

    private void _InitComponent()
    {
    }

    private void _InitListener()
    {
    }
    
    private void _RemoveListener()
    {
    }

    public void UpdateItemInfo(SameInscriptionItem Item)
    {
        // An item ID of zero or less leaves the cell showing whatever it showed before.
        if (Item.ItemID <= 0)
        {
            return;
        }

        CurrentSameInsItems = Item;
        // SameItemList must hold at least one entry, since its first element is read without a
        // check.
        CurrentInsInfo = CurrentSameInsItems.SameItemList[0];
        CurrentGemCount = CurrentSameInsItems.SameItemList.Count;
        
        int id = Item.ItemID;
        BattleProp Prop = xGameUtility.TSingleton<BattlePropManager>.GetInstance().GetData(id);
        // Without a BattleProp for the ID, the group, first entry and count are already replaced,
        // but the level, icon, description and count label keep their old values.
        if (Prop != null)
        {
            InsLevel = Prop.SpellLevel;

            if (GemIconPos != null)
            {
                // A child already under the icon position is reused instead of making a new one.
                if (GemIconPos.childCount > 0)
                {
                    Transform txIcon = GemIconPos.GetChild(0);
                    if (txIcon != null)
                    {
                        if (mGemIcon == null)
                        {
                            mGemIcon = txIcon.GetComponent<InscriptionIcon>();
                        }

                        if (mGemIcon != null)
                        {
                            mGemIcon.UpdataInscriptionIconInfo(Prop);
                        }
                    }
                }
                else
                {
                    // The new instance stays as a child, so the next update takes the reuse branch
                    // above.
                    GameObject IconGo = NGUITools.AddChild(GemIconPos.gameObject, _IconPrefab);
                    if (IconGo != null)
                    {
                        if (mGemIcon == null)
                        {
                            mGemIcon = IconGo.GetComponent<InscriptionIcon>();
                        }

                        if (mGemIcon != null)
                        {
                            mGemIcon.UpdataInscriptionIconInfo(Prop);
                        }
                    }
                }
            }

            _SetAttrDescription(Item.ItemID);

            if (InsCount != null)
            {
                // Three gems in the group give the label "x3".
                InsCount.text = string.Format("x{0}", CurrentGemCount);
            }
        }
    }

    /// <summary>
    /// Looks up the modifier by item ID. Its ModifyTypeValue selects the attribute, whose display
    /// name comes from AttributeShowManager. Its ModifyType picks between a flat bonus and a
    /// percentage bonus.
    /// </summary>
    private void _SetAttrDescription(int ItemID)
    {
        AttributeModifierData attrMData = xGameUtility.TSingleton<AttributeModifierDataMgr>.GetInstance().GetData(ItemID);
        if (attrMData != null)
        {
            int iModelifyType = (int)attrMData.ModifyType;
            float fEffectTypeValue = attrMData.EffectTypeValue;
            int iModelifyTypeValue = attrMData.ModifyTypeValue;

            AttributeShowData attrSData = xGameUtility.TSingleton<AttributeShowManager>.GetInstance()
                .GetData(iModelifyTypeValue, AttributeModifierData.MODIFIER_MODIFY_TYPE.MODIFIER_MODIFY_TYPE_I);
            if (attrSData != null && AttrDesc)
            {
                AttrDesc.text = string.Format("{0}", attrSData.ChineseName);
            }

            // Critical rate is multiplied by 0.01 and shown as a percentage, so 250 shows "+2.5%".
            // Other attributes show the raw value, so 30 shows "+30".
            if (iModelifyType == (int)AttributeModifierData.MODIFIER_TYPE.MODIFIER_TYPE_I)
            {//+属性值
                if (AttrValue)
                {
                    if (iModelifyTypeValue == (int)ATTRIBUTE.CRITICAL_RATE)
                    {
                        AttrValue.text = string.Format("+{0}%", fEffectTypeValue * 0.01);
                    }
                    else
                    {
                        AttrValue.text = string.Format("+{0}", fEffectTypeValue);
                    }
                }
            }
            else if (iModelifyType == (int)AttributeModifierData.MODIFIER_TYPE.MODIFIER_TYPE_II && AttrValue)
            {//+百分比
                AttrValue.text = string.Format("+{0}%", fEffectTypeValue);
            }
        }
    }
}
