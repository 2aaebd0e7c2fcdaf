/*
 * Displays a hero's portrait, head and skill icons, and on click switches between the hero's name
 * and description or one skill's details with per-level values. On the Select page it follows the
 * hero clicked in SelectHeroSystem and skin choices raised through UIEventManager. On the Store
 * page it follows StoreSkinSelection. Listeners are added in Awake and removed in OnDestroy.
 * mCurShowHeroID and mCurSkinID record what is on screen, and the click handlers read them.
 * SkillDescHelper turns a skill's HeroSkillDesc XML entry into newline-joined columns of effect
 * names, level values and bonus values for the skill panel.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using selneRo.DataManager;
using selneRo.DataManager.HeroSkins;
using selneRo.DataManager.Others;
using selneRo.DataManager.UIString;
using selneRo.GameLogic.GameHallLogic.SelectHero;
using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.Project.Assets.Scripts.UIDataManager;
using xGameData.Skill;
using xGameUtility;

namespace selneRo.Project.UIScript
{
    public class HeroDescription : MonoBehaviour
    {
        public UsePageDes usePage = UsePageDes.Select;
        public GameObject objHeroInfoRoot = null;
        public GameObject objSkillInfoRoot = null;
        public GameObject objHeroDescRoot = null;
        public UITexture texHeroPicture = null;
        public UITexture texHeroHead = null;
        public UITexture texPassiveSkillIcon = null;
        /// <summary>
        /// Entry i receives the icon of active skill i in ShowHeroIcons.
        /// </summary>
        public List<UITexture> texSkillIconList = new List<UITexture>();
        /// <summary>
        /// Every button shares OnClickSkillIcon and is told apart by its GameObject name. Names "0"
        /// to "3" pick a skill, "HeroHead" opens the hero description, and any other name returns
        /// to the plain hero view.
        /// </summary>
        public List<GameObject> objSkillIconButtonList = new List<GameObject>();
        public UILabel lbHeroName = null;
        public UILabel lbHeroDesc = null;
        public UILabel lbSkillName = null;
        public UILabel lbSkillDesc = null;

        /// <summary>
        /// Panel used for skills with MaxLevel 2. The Mode2 set below is used for MaxLevel 4.
        /// </summary>
        public GameObject objMode1_Root = null;
        public UILabel lbMode1_EffectName = null;
        public UILabel lbMode1_Value1 = null;
        public UILabel lbMode1_Value2 = null;
        public UILabel lbMode1_Add1 = null;
        public UILabel lbMode1_Add2 = null;
        public UILabel lbMode1_Add1Name = null;
        public UILabel lbMode1_Add2Name = null;

        public GameObject objMode2_Root = null;
        public UILabel lbMode2_EffectName = null;
        public UILabel lbMode2_Value1 = null;
        public UILabel lbMode2_Value2 = null;
        public UILabel lbMode2_Value3 = null;
        public UILabel lbMode2_Value4 = null;
        public UILabel lbMode2_Add1 = null;
        public UILabel lbMode2_Add2 = null;
        public UILabel lbMode2_Add1Name = null;
        public UILabel lbMode2_Add2Name = null;

        #region Level Description
        /// <summary>
        /// Hidden for the passive skill and shown for active skills by ShowSkillInfoByIndex.
        /// </summary>
        public GameObject objLevelDescRoot = null;
        #endregion

        protected int mCurShowHeroID = 0;   // 当前展示的英雄ID (此英雄指代 RoleId，而不是单指一个皮肤，因为目前技能描述仅依照角色ID而定)
        protected int mCurSkinID = 0;       // 当前展示的皮肤ID (即角色当前终显示的皮肤，该 ID 是一种具体形象类 ID，需要它来获得模型、立绘)

        /// <summary>
        /// An override must call this base, or the XData copy, button hooks and event registration
        /// are skipped.
        /// </summary>
        protected virtual void Awake()
        {
            XDataHeroDescription xData = GetComponent<XDataHeroDescription>();
            if (null != xData)
            {
                enabled = xData.enabled;
                usePage = xData.usePage;
                objHeroInfoRoot = xData.objHeroInfoRoot;
                objSkillInfoRoot = xData.objSkillInfoRoot;
                objHeroDescRoot = xData.objHeroDescRoot;
                texHeroPicture = xData.texHeroPicture;
                texHeroHead = xData.texHeroHead;
                texPassiveSkillIcon = xData.texPassiveSkillIcon;
                texSkillIconList = xData.texSkillIconList;
                objSkillIconButtonList = xData.objSkillIconButtonList;
                lbHeroName = xData.lbHeroName;
                lbHeroDesc = xData.lbHeroDesc;
                lbSkillName = xData.lbSkillName;
                lbSkillDesc = xData.lbSkillDesc;

                objMode1_Root = xData.objMode1_Root;
                lbMode1_EffectName = xData.lbMode1_EffectName;
                lbMode1_Value1 = xData.lbMode1_Value1;
                lbMode1_Value2 = xData.lbMode1_Value2;
                lbMode1_Add1 = xData.lbMode1_Add1;
                lbMode1_Add2 = xData.lbMode1_Add2;
                lbMode1_Add1Name = xData.lbMode1_Add1Name;
                lbMode1_Add2Name = xData.lbMode1_Add2Name;

                objMode2_Root = xData.objMode2_Root;
                lbMode2_EffectName = xData.lbMode2_EffectName;
                lbMode2_Value1 = xData.lbMode2_Value1;
                lbMode2_Value2 = xData.lbMode2_Value2;
                lbMode2_Value3 = xData.lbMode2_Value3;
                lbMode2_Value4 = xData.lbMode2_Value4;
                lbMode2_Add1 = xData.lbMode2_Add1;
                lbMode2_Add2 = xData.lbMode2_Add2;
                lbMode2_Add1Name = xData.lbMode2_Add1Name;
                lbMode2_Add2Name = xData.lbMode2_Add2Name;

                objLevelDescRoot = xData.objLevelDescRoot;

                lbMode2_Add1Name = xData.lbMode2_Add1Name;
                lbMode2_Add1Name = xData.lbMode2_Add1Name;
            }

            // Hooks and listeners are set up after the XData copy, so they use the final button
            // list and usePage.
            InitButtons();
            SetPageType();
        }

        private void InitButtons()
        {
            for (int i = 0; i < objSkillIconButtonList.Count; ++i)
            {
                // Assigning onClick replaces any handler set earlier on that listener instead of
                // adding to it.
                UIEventListener.Get(objSkillIconButtonList[i]).onClick = OnClickSkillIcon;
            }
        }

        private void SetPageType()
        {
            if (usePage == UsePageDes.Select)
            {
                SetShowState(ShowState.ClearShow);
                InitSelectHeroEvent();
            }
            else if (usePage == UsePageDes.Store)
            {
                SetShowState(ShowState.ClearShow);
                InitStoreAvatarEvent();
            }
        }

        /// <summary>
        /// Mirrors SetPageType. If usePage changed after Awake, the wrong set of listeners would be
        /// removed and the registered ones would stay.
        /// </summary>
        private void RemoveEvent()
        {
            if (usePage == UsePageDes.Select)
            {
                RemoveSelectHeroEvent();
            }
            else if (usePage == UsePageDes.Store)
            {
                RemoveStoreAvatarEvent();
            }
        }

        void OnDestroy()
        {
            // Listeners live from Awake to destruction, so they keep firing while the object is
            // disabled.
            RemoveEvent();
        }

        #region Select Hero Event
        private void InitSelectHeroEvent()
        {
            TSingleton<SelectHeroSystem>.GetInstance().HeroSelection.CurClickHeroID.AddListener(OnClickHeroChanged);
            UIEventManager.Instance.AddEventListener(UIEventDefine.NormalEvent.SelectHero_SelectSkin, OnSkinItemSelected);
        }

        private void RemoveSelectHeroEvent()
        {
            TSingleton<SelectHeroSystem>.GetInstance().HeroSelection.CurClickHeroID.RemoveListener(OnClickHeroChanged);
            UIEventManager.Instance.RemoveEventListener(UIEventDefine.NormalEvent.SelectHero_SelectSkin, OnSkinItemSelected);
        }

        /// <summary>
        /// Clicking the hero already shown is ignored. An ID of 0 or less clears the view. Any
        /// other ID shows that hero with its default skin.
        /// </summary>
        private void OnClickHeroChanged(int cur, int last)
        {
            int heroRoleID = cur;
            if (heroRoleID == mCurShowHeroID)
                return;
            mCurShowHeroID = heroRoleID;

            if (heroRoleID <= 0)
            {
                SetShowState(ShowState.ClearShow);
            }
            else
            {
                SetShowState(ShowState.ShowHeroDesc);

                // Changing hero resets the shown skin to the new hero's default, so a skin picked
                // for the previous hero does not carry over.
                int skinID = TSingleton<HeroSkinsDataManager>.GetInstance().GetHeroDefaultSkinID(heroRoleID);
                mCurSkinID = skinID;
                ShowHeroPicture(skinID);
                ShowHeroIcons(heroRoleID);
            }
        }

        private void OnSkinItemSelected(object param)
        {
            int skinId = 0;
            try
            {
                // The parameter arrives boxed. A null or non-int value throws on unboxing, which
                // is logged, and the event is ignored.
                skinId = (int)param;
            }
            catch (Exception e)
            {
                Debug.LogError(e);
                return;
            }

            OnShowSkinChanged(skinId);
        }

        /// <summary>
        /// Unlike OnClickHeroChanged, this redraws even when the skin is unchanged and derives the
        /// hero from the skin. A lookup result of 0 or less clears the view.
        /// </summary>
        private void OnShowSkinChanged(int curSkinId)
        {
            mCurSkinID = curSkinId;

            int roleId = TSingleton<HeroSkinsDataManager>.GetInstance().GetHeroRoleIdBySkinId(mCurSkinID);
            mCurShowHeroID = roleId;

            if (roleId <= 0)
            {
                SetShowState(ShowState.ClearShow);
            }
            else
            {
                SetShowState(ShowState.ShowHeroDesc);

                ShowHeroPicture(mCurSkinID);
                ShowHeroIcons(roleId);
            }
        }
        #endregion Select Hero Event

        #region Store Avatar Event
        private void InitStoreAvatarEvent()
        {
            StoreSkinSelection.AddSelectionListener(OnStoreSkinSelected);
        }

        private void RemoveStoreAvatarEvent()
        {
            StoreSkinSelection.RemoveSelectionListener(OnStoreSkinSelected);
        }

        private void OnStoreSkinSelected(int cur, int last)
        {
            OnShowSkinChanged(cur);
        }
        #endregion Store Avatar Event

        private void OnClickSkillIcon(GameObject go)
        {
            int iconIndex = 0;
            // Slot 0 is the passive skill, and slots 1 to 3 map to active skills 0 to 2. For
            // example, a button named "2" shows active skill 1. Names outside 0 to 3, such as "7",
            // fall through to the name checks.
            if (int.TryParse(go.name, out iconIndex) && iconIndex >= 0 && iconIndex < 4)
            {
                SetShowState(ShowState.ShowSkillInfo);
                ShowSkillInfoByIndex(iconIndex);
            }
            else if (go.name == "HeroHead")
            {
                SetShowState(ShowState.ShowHeroSkillList);
                // ShowHeroInfo reads the name and description from mCurSkinID, so they follow the
                // shown skin.
                ShowHeroInfo(mCurShowHeroID);
            }
            else
            {
                SetShowState(ShowState.ShowHeroDesc);
            }
        }

        /// <summary>
        /// Each state sets only the roots it lists. ClearShow hides objHeroInfoRoot and leaves its
        /// children as they were, so the next visible state sets them again. ShowSkillInfo leaves
        /// the HeroSkillInfo highlight in place, while the two other visible states clear it.
        /// </summary>
        protected void SetShowState(ShowState showState)
        {
            switch (showState)
            {
                case ShowState.ClearShow:
                    {
                        if (objHeroInfoRoot)
                            objHeroInfoRoot.SetActive(false);
                    }
                    break;

                case ShowState.ShowHeroDesc:
                    {
                        if (objHeroInfoRoot)
                            objHeroInfoRoot.SetActive(true);
                        if (objHeroDescRoot)
                            objHeroDescRoot.SetActive(false);
                        if (objSkillInfoRoot)
                            objSkillInfoRoot.SetActive(false);

                        // 清除武器技能标签
                        UIItemHighLight.ClearSelectedStateByType(UIHighLightType.HeroSkillInfo);
                    }
                    break;

                case ShowState.ShowHeroSkillList:
                    {
                        if (objHeroInfoRoot)
                            objHeroInfoRoot.SetActive(true);
                        if (objHeroDescRoot)
                            objHeroDescRoot.SetActive(true);
                        if (objSkillInfoRoot)
                            objSkillInfoRoot.SetActive(false);

                        // 清除武器技能标签
                        UIItemHighLight.ClearSelectedStateByType(UIHighLightType.HeroSkillInfo);
                    }
                    break;

                case ShowState.ShowSkillInfo:
                    {
                        if (objHeroInfoRoot)
                            objHeroInfoRoot.SetActive(true);
                        if (objSkillInfoRoot)
                            objSkillInfoRoot.SetActive(true);
                        if (objHeroDescRoot)
                            objHeroDescRoot.SetActive(false);
                    }
                    break;
            }
        }

        protected void ShowHeroPicture(int skinId)
        {
            // The portrait is replaced only when a texture arrives, so a null result keeps the
            // previous picture. The head below is assigned even when the result is null.
            HeroPictureManager.Instance.GetHeroSkinPicture(skinId, (Texture2D tex) =>
            {
                if (texHeroPicture && tex != null)
                    texHeroPicture.mainTexture = tex;
            });

            HeroPictureManager.Instance.GetHeroSkinHead(skinId, (Texture2D tex) =>
            {
                if (texHeroHead)
                    texHeroHead.mainTexture = tex;
            });
        }

        protected void ShowHeroIcons(int heroRoleID)
        {
            HeroShowDataManager.Instance.GetHeroPassiveSkillIcon(heroRoleID, (Texture2D tex) =>
            {
                if (texPassiveSkillIcon)
                    texPassiveSkillIcon.mainTexture = tex;
            });

            for (int i = 0; i < texSkillIconList.Count; ++i)
            {
                // The for-loop variable is shared across iterations in C#. Without this copy,
                // every callback would read the final loop count instead of its own index.
                int skillIndex = i;
                HeroShowDataManager.Instance.GetHeroSkillIcon(heroRoleID, skillIndex, (Texture2D tex) =>
                {
                    if (texSkillIconList[skillIndex])
                        texSkillIconList[skillIndex].mainTexture = tex;
                });
            }
        }

        /// <summary>
        /// Reads the current skin's data, so the text shown depends on mCurSkinID rather than on
        /// heroRoleID.
        /// </summary>
        protected virtual void ShowHeroInfo(int heroRoleID)
        {
            HeroSkinsData skinData = TSingleton<HeroSkinsDataManager>.GetInstance().GetDataByID(mCurSkinID);

            if (lbHeroName)
            {
                lbHeroName.text = skinData.Name;
            }
            if (lbHeroDesc)
            {
                lbHeroDesc.text = skinData.Description;
            }
        }

        private void ShowSkillInfoByIndex(int iconIndex)
        {
            int skillId = 0;
            // The passive skill hides the level panel, and active skills show it. If no active
            // skill model is found, skillId stays 0.
            if (iconIndex == 0)
            {
                skillId = HeroShowDataManager.Instance.GetHeroPassiveSkillID(mCurShowHeroID);
                objLevelDescRoot.SetActive(false);
            }
            else if (iconIndex > 0)
            {
                int activeSkillIndex = iconIndex - 1;
                SkillModel skillModel = HeroShowDataManager.Instance.GetHeroSkillInfo(mCurShowHeroID, activeSkillIndex);
                if (skillModel != null)
                    skillId = skillModel.ID;
                objLevelDescRoot.SetActive(true);
            }

            ShowSkillInfo(skillId);
        }

        private void ShowSkillInfo(int skillID)
        {
            // With no model found, the labels and mode panels keep whatever they showed before.
            SkillModel skillModel = TSingleton<SkillDataManager>.GetInstance().GetSkillModel(skillID);
            if (null == skillModel)
                return;

            if (lbSkillName)
            { 
                lbSkillName.text = skillModel.Name;
            }
            if (lbSkillDesc)
            {
                // Turns literal backslash-n sequences in the data into real line breaks.
                lbSkillDesc.text = skillModel.Desc.Replace("\\n", "\n");
            }

            SkillDescHelper.DescParam descParam;
            SkillDescHelper.GetDescParam(skillID, out descParam);

            // Only MaxLevel 2 and 4 have a layout. Any other value leaves both mode panels in
            // their previous state.
            if (skillModel.MaxLevel == 2)
            {
                if (objMode1_Root)
                    objMode1_Root.SetActive(true);
                if (objMode2_Root)
                    objMode2_Root.SetActive(false);

                if (lbMode1_EffectName)
                    lbMode1_EffectName.text = descParam.effectNames;
                if (lbMode1_Value1)
                    lbMode1_Value1.text = descParam.lv1_Values;
                if (lbMode1_Value2)
                    lbMode1_Value2.text = descParam.lv2_Values;
                if (lbMode1_Add1)
                    lbMode1_Add1.text = descParam.add1_Values;
                if (lbMode1_Add2)
                    lbMode1_Add2.text = descParam.add2_Values;
                if (lbMode1_Add1Name)
                    lbMode1_Add1Name.text = descParam.add1_Name;
                if (lbMode1_Add2Name)
                    lbMode1_Add2Name.text = descParam.add2_Name;
            }
            else if (skillModel.MaxLevel == 4)
            {
                if (objMode1_Root)
                    objMode1_Root.SetActive(false);
                if (objMode2_Root)
                    objMode2_Root.SetActive(true);

                if (lbMode2_EffectName)
                    lbMode2_EffectName.text = descParam.effectNames;
                if (lbMode2_Value1)
                    lbMode2_Value1.text = descParam.lv1_Values;
                if (lbMode2_Value2)
                    lbMode2_Value2.text = descParam.lv2_Values;
                if (lbMode2_Value3)
                    lbMode2_Value3.text = descParam.lv3_Values;
                if (lbMode2_Value4)
                    lbMode2_Value4.text = descParam.lv4_Values;
                if (lbMode2_Add1)
                    lbMode2_Add1.text = descParam.add1_Values;
                if (lbMode2_Add2)
                    lbMode2_Add2.text = descParam.add2_Values;
                if (lbMode2_Add1Name)
                    lbMode2_Add1Name.text = descParam.add1_Name;
                if (lbMode2_Add2Name)
                    lbMode2_Add2Name.text = descParam.add2_Name;
            }
        } 
    } 

    #region SkillDescHelper
    /// <summary>
    /// Builds the text columns shown in the skill panel's level tables from the HeroSkillDesc XML
    /// data.
    /// </summary>
    public class SkillDescHelper
    {
        public struct DescParam
        {
            public string effectNames;

            public string lv1_Values;
            public string lv2_Values;
            public string lv3_Values;
            public string lv4_Values;

            public string add1_Name;
            public string add2_Name;
            public string add1_Values;
            public string add2_Values;
        }

        /// <summary>
        /// Each attribute appends one line to every level and bonus column, and one to effectNames
        /// when its name string is found. Line k of each column therefore belongs to the same
        /// attribute. Example: attributes with level-1 values 5 and 8 give lv1_Values "5\n8\n".
        /// </summary>
        public static void GetDescParam(int skillID, out DescParam descParam)
        {
            // An out parameter must be fully assigned before return. These empty defaults are also
            // what callers get when the XML entry or its attribute list is missing.
            descParam.effectNames = string.Empty;

            descParam.lv1_Values = string.Empty;
            descParam.lv2_Values = string.Empty;
            descParam.lv3_Values = string.Empty;
            descParam.lv4_Values = string.Empty;

            descParam.add1_Values = string.Empty;
            descParam.add2_Values = string.Empty;

            descParam.add1_Name = string.Empty;
            descParam.add2_Name = string.Empty;

            SkillDescData skillDescData = TSingleton<XmlDataManager>.GetInstance().GetXmlData<SkillDescData>(XmlFileName.HeroSkillDesc, skillID);

            if (null == skillDescData)
                return;

            List<SkillAttrDescData> descAttrData = skillDescData.AttrDataList;

            // 对技能描述项（XmlData/SkillDesc/*.xml）的解释
            // 获取 效果描述属性(一般是CD、Time值) 以及 描述1[升级点1]、描述2[升级点2]
            // 描述项最多支持同时描述每一个技能最多4级的情况
            // 直接获取4级技能描述

            if (null == descAttrData)
                return;

            for (int i = 0; i < descAttrData.Count; ++i)
            {
                int attrStringId = descAttrData[i].AttrStringID;

                #region 描述技能属性
                UIStringData uiStringData = null;
                TSingleton<UIStringDataManager>.GetInstance().GetData(attrStringId, ref uiStringData);
                if (null != uiStringData)
                {
                    // The trailing newline ends every row, so the columns line up row for row when
                    // shown side by side.
                    descParam.effectNames += (uiStringData.Content + "\n");
                }
                #endregion

                #region Level1
                int level = 1;

                // All four levels are collected whatever the skill's MaxLevel. ShowSkillInfo shows
                // only levels 1 and 2 for MaxLevel 2.
                descParam.lv1_Values += (descAttrData[i].GetLevelValue(level) + "\n");
                #endregion 

                #region Level2
                level = 2;

                descParam.lv2_Values += (descAttrData[i].GetLevelValue(level) + "\n");
                #endregion

                #region Level3
                level = 3;

                descParam.lv3_Values += (descAttrData[i].GetLevelValue(level) + "\n");
                #endregion

                #region Level4

                level = 4;

                descParam.lv4_Values += (descAttrData[i].GetLevelValue(level) + "\n");
                #endregion

                #region Add1P Add2P
                // Bonus values are per attribute, while their column titles below are looked up
                // once per skill.
                descParam.add1_Values += (descAttrData[i].Add1 + "\n");
                descParam.add2_Values += (descAttrData[i].Add2 + "\n");
                #endregion
            }

            UIStringData uiAdd1StringData = null;
            // The two bonus names come from the skill entry itself. They are single strings
            // without a trailing newline and stay empty when the lookup finds nothing.
            TSingleton<UIStringDataManager>.GetInstance().GetData(skillDescData.Add1StringID, ref uiAdd1StringData);
            if (null != uiAdd1StringData)
                descParam.add1_Name = uiAdd1StringData.Content;

            UIStringData uiAdd2StringData = null;
            TSingleton<UIStringDataManager>.GetInstance().GetData(skillDescData.Add2StringID, ref uiAdd2StringData);
            if (null != uiAdd2StringData)
                descParam.add2_Name = uiAdd2StringData.Content;
        }
    }
    #endregion SkillDescHelper
}
