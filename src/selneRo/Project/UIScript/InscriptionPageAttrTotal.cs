/*
 * Sums the attribute bonuses of a set of equipped inscriptions and writes them as text lines
 * across an array of labels. Show turns instance IDs into item IDs through InscriptionSystem and
 * looks up each item's attribute modifier. It then merges the bonuses in mDicAttr, per attribute
 * type and per flat or percent kind. The merged totals are formatted into mAttributeContentList,
 * which GetAttributeList returns, and spread over the labels. UIContents must be set before the
 * first Show, because its length is read only once.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using xGameEngine.DataComponet;
using selneRo.GameLogic.Others.InscriptionSystem;
using selneRo.Project.Assets.Scripts.Prop.GameProp.ConcreteProp;
using selneRo.Project.Assets.Scripts.Prop.GameProp.AttributeShow;
using selneRo.Project.Assets.Scripts.Prop.GameProp.AttributeModifier;
using xGameUtility;

namespace selneRo.Project.UIScript
{
/// <summary>
/// One summed bonus: the attribute type, whether it is flat or percent, its display name and its
/// running total.
/// </summary>
public class AttributeInfo
{
    /// <summary>
    /// data.ModifyType is cast straight to this enum. Any other number is still summed but is given
    /// no display text.
    /// </summary>
    public enum AddType
    {
        value = 1,
        percent = 2,
    }
    public int TypeID;
    public AddType addType;
    public string Desc;
    public float Value;
}

public class InscriptionPageAttrTotal : MonoBehaviour
{
    public UILabel[] UIContents;

    private bool bInit = false;

    private int iContentCount = 0;
    private int[] InsArray;
    /// <summary>
    /// The outer key is the attribute type ID and the inner key is the add type, so one attribute
    /// can hold a flat total and a percent total side by side.
    /// </summary>
    private Dictionary<int, Dictionary<AttributeInfo.AddType, AttributeInfo>> mDicAttr = new Dictionary<int, Dictionary<AttributeInfo.AddType, AttributeInfo>>();
    private List<int> mListInscriptionItemID = new List<int>();
    private List<AttributeStringContent> mAttributeContentList = new List<AttributeStringContent>();

    /// <summary>
    /// Counts distinct attribute types, not entries. A type with both a flat and a percent bonus
    /// counts once.
    /// </summary>
    public int AttrCount { get; set; }

    /// <summary>
    /// 显示铭文界面总加成.
    /// </summary>
    public void Show(int[] InscriptionArray)
    {
        if (!bInit)
        {
            this._Init();
        }
        this._UpdateShow(InscriptionArray);
    }

    public List<AttributeStringContent> GetAttributeList()
    {
        return mAttributeContentList;
    }

    private void _UpdateShow(int[] InscriptionArray)
    {
        InsArray = InscriptionArray;
        this._UpdateShowInfo();
        this._UpdateShowComponent();
    }

    private void _UpdateShowInfo()
    {
        this._DealTempEquipArray(InsArray);
    }

    private void _UpdateShowComponent()
    {
    }

    private void _DealTempEquipArray(int[] InsArray)
    {
        // A null array returns early, so the labels and the list keep the previous result.
        if (InsArray == null)
        {
            return;
        }
        mListInscriptionItemID.Clear();

        int len = 0;
        for (; len < InsArray.Length; len++)
        {
            // Instance IDs with no matching item are skipped, so the ID list can be shorter than
            // the array.
            InscriptionItem item = TSingleton<InscriptionSystem>.GetInstance().GetInscriptionItemByInstanceID(InsArray[len]);
            if (item != null)
            {
                int id = item.ID;
                mListInscriptionItemID.Add(id);
            }
        }
        if (len >= InsArray.Length)
        {
            this._DealTempEquipList(mListInscriptionItemID);
        }
    }

    private void _DealTempEquipList(List<int> list)
    {
        // An empty set clears the labels and the content list and reports zero attributes.
        if (list == null || list.Count <= 0)
        {
            this._ResetComponent();
            AttrCount = 0;
            return;
        }

        mDicAttr.Clear();

        for (int i = 0; i < list.Count; i++)
        {
            int insID = list[i];
            AttributeModifierData data = TSingleton<AttributeModifierDataMgr>.GetInstance().GetData(insID);
            if (data != null)
            {
                int iTypeValue = data.ModifyTypeValue;
                AttributeInfo.AddType sType = (AttributeInfo.AddType)data.ModifyType;
                float value = data.EffectTypeValue;

                // Modifiers whose attribute type has no display data are dropped and not counted.
                AttributeShowData showData = TSingleton<AttributeShowManager>.GetInstance().GetData(iTypeValue, AttributeModifierData.MODIFIER_MODIFY_TYPE.ATTR_VALUE);
                if (showData != null)
                {
                    if (mDicAttr.ContainsKey(iTypeValue))
                    {
						Dictionary<AttributeInfo.AddType, AttributeInfo> dic = mDicAttr[iTypeValue];
                        if (dic.ContainsKey(sType))
                        {
                            // Repeated bonuses add up: flat bonuses of 10 and 15 on one type give
                            // a total of 25.
                            dic[sType].Value += value;
                        }
                        else
                        {
                            AttributeInfo tempInfo = new AttributeInfo();
                            tempInfo.TypeID = iTypeValue;
                            tempInfo.addType = sType;
                            tempInfo.Value = value;
                            tempInfo.Desc = showData.ChineseName;
                            dic.Add(sType, tempInfo);
                        }
                    }
                    else
                    {
                        Dictionary<AttributeInfo.AddType, AttributeInfo> dicTemp = new Dictionary<AttributeInfo.AddType, AttributeInfo>();
                        AttributeInfo tempInfo = new AttributeInfo();
                        tempInfo.TypeID = iTypeValue;
                        tempInfo.addType = sType;
                        tempInfo.Value = value;
                        tempInfo.Desc = showData.ChineseName;
                        dicTemp.Add(sType, tempInfo);

                        mDicAttr.Add(iTypeValue, dicTemp);
                    }
                }
            }
        }

        AttrCount = mDicAttr.Count;
        this._ShowDictionaryInfo();
    }

    private void _ShowDictionaryInfo()
    {
        int iIndex = 0;

        // Clearing first stops this call from appending to the previous call's label text and list
        // entries.
        this._ResetComponent();

        if (mDicAttr == null || mDicAttr.Count <= 0)
        {
            return;
        }

        foreach (Dictionary<AttributeInfo.AddType, AttributeInfo> info in mDicAttr.Values)
        {
            foreach (AttributeInfo data in info.Values)
            {
                string content = string.Empty;
                if (data.addType == AttributeInfo.AddType.value)
                {
                    AttributeStringContent attribute = new AttributeStringContent();
                    attribute.Name = data.Desc;
                    if (data.TypeID == (int)ATTRIBUTE.CRITICAL_RATE)
                    {
                        // Flat critical rate totals are divided by 100, so 250 shows as "+2.50%".
                        // Other flat totals show two decimals, so 12.5 shows as "+12.50".
                        attribute.Value = string.Format("+{0}%", (data.Value * 0.01f).ToString("0.00"));
                        content = string.Format("{0} +{1}%\\n", data.Desc, (data.Value * 0.01f).ToString("0.00"));
                    }
                    else
                    {
                        attribute.Value = string.Format("+{0}", data.Value.ToString("0.00"));
                        content = string.Format("{0} +{1}\\n", data.Desc, data.Value.ToString("0.00"));
                    }
                    mAttributeContentList.Add(attribute);
                }
                else if (data.addType == AttributeInfo.AddType.percent)
                {
                    AttributeStringContent attribute = new AttributeStringContent();
                    attribute.Name = data.Desc;
                    // Percent totals are shown unscaled, so 5 becomes "+5.00%", including for
                    // critical rate.
                    attribute.Value = string.Format("+{0}%", data.Value.ToString("0.00"));
                    mAttributeContentList.Add(attribute);
                    content = string.Format("{0} +{1}%\\n", data.Desc, data.Value.ToString("0.00"));
                }

                // The escaped "\n" pair in the format strings becomes a real line break here.
                content = content.Replace("\\n", "\n");

                // Entries cycle through the labels: with 3 labels and 5 entries, labels 0 and 1
                // get two lines each and label 2 gets one. With no labels, nothing is written, but
                // the list is still filled.
                if (iContentCount > 0)
                {
                    UILabel uiContent = UIContents[iIndex % iContentCount];
                    if (uiContent != null)
                    {
                        uiContent.text += content;
                    }
                    iIndex++;
                }
            }
        }
    }

    private void _Init()
    {
        this._InitComponent();
        bInit = true;
    }

    private void _InitComponent()
    {
        // Read only on the first Show, so a later change to the array's length is not picked up.
        iContentCount = this.UIContents.Length;
    }

    void OnDestroy()
    {
        mDicAttr.Clear();
        mAttributeContentList.Clear();
        mListInscriptionItemID.Clear();
    }

    private void _ResetComponent()
    {
        mAttributeContentList.Clear();
        for (int i = 0; i < UIContents.Length; i++)
        {
            UILabel content = UIContents[i];
            if (content != null)
            {
                content.text = string.Empty;
            }
        }
    }

    private void Awake()
    {
        // Without this data component the inspector values are kept.
        XDataInscriptionPageAttrTotal daPageAttr = GetComponent<XDataInscriptionPageAttrTotal>();
        if (daPageAttr != null)
        {
            this.enabled = daPageAttr.enabled;
            this.UIContents = daPageAttr.UIContents;
        }
    }
}

}
