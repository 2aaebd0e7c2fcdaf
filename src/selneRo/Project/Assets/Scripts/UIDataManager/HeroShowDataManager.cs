/*
 * Answers hero display questions for the UI from config data: a role-type label, a hero's skills
 * by position, and its passive skill. Skill data comes from the skill data manager. Icon requests
 * are forwarded to HeroPictureManager's skill icon loader, which reports through the callback it
 * is given. The single instance holds no state of its own.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.Project.Assets.Scripts.DataManager.CharactorData;
using xGameData.Charactor;
using xGameData.Charactor.ConcreteCharactor;
using xGameData.Skill;
using xGameUtility;
using DynamicCharactorData = xGameData.Charactor.ConcreteCharactor.DynamicCharactor.DynamicCharactorData;

namespace selneRo.Project.Assets.Scripts.UIDataManager
{
    public class HeroShowDataManager
    {
        #region 静态变量数据
        private static HeroShowDataManager _instance;
        #endregion

        #region 外部调用接口
        public static HeroShowDataManager Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new HeroShowDataManager();
                }
                return _instance;
            }
        }
        /// <summary>
        /// Maps a hero role type to its Chinese display label. None and any value not listed give
        /// an empty string.
        /// </summary>
        public string GetHeroKeyTypeDesc(CharactorDataDefine.KeyType keyType)
        {
            switch (keyType)
            {
                case CharactorDataDefine.KeyType.None:
                    return string.Empty;
                case CharactorDataDefine.KeyType.Warrior:
                    return "战士";
                case CharactorDataDefine.KeyType.Mage:
                    return "法师";
                case CharactorDataDefine.KeyType.Master:
                    return "射手";
                case CharactorDataDefine.KeyType.Killer:
                    return "刺客";
                case CharactorDataDefine.KeyType.Tank:
                    return "坦克";
                default:
                    return string.Empty;
            }
        }
        /// <summary>
        /// 通过英雄的ID以及技能的顺序，获取其技能的信息
        /// </summary>
        /// <param name="heroRoleId">英雄的ID</param>
        /// <param name="skillIndex">技能的顺序(1、2、3)</param>
        /// <returns></returns>
        public SkillModel GetHeroSkillInfo(int heroRoleId, int skillIndex)
        {
            // Returns null when the hero has no config data, so callers must handle a missing
            // skill.
            DynamicCharactorData charactorData = TSingleton<DynamicCharactorDataMgr>.GetInstance().GetData(heroRoleId);     //通过ID获取英雄的相关数据(静态配置数据)
            if (charactorData == null)
            {
                return null;
            }

            List<int> skillTypeIDList = new List<int>();                                                                          //存放技能ID列表

            // The predicate accepts every value, so all ids the data offers are collected, in its
            // order.
            charactorData.GetKeyExtraDataByFun((value)=> {   //通过ID筛选相关的技能
                return true;
            }, skillTypeIDList);
            // The list is read with skillIndex as a zero-based position. With three ids, index 0
            // gives the first skill and index 3 returns null.
            if (skillTypeIDList.Count <= skillIndex)                    //安全判断
            {
                return null;
            }
            return TSingleton<SkillDataManager>.GetInstance().GetSkillModel(skillTypeIDList[skillIndex], heroRoleId);         //通过英雄的技能ID进行检索技能数据

        }


        /// <summary>
        /// 通过技能的顺序获取图像(1、2、3)
        /// </summary>
        /// <param name="heroRoleID"></param>
        /// <param name="skillIndex"></param>
        /// <param name="OnFinished"></param>
        public void GetHeroSkillIcon(int heroRoleID, int skillIndex, UnityEngine.Events.UnityAction<Texture2D> OnFinished)
        {
            // A missing hero or skill position is reported as a null texture through the callback,
            // matching the loader's failure path.
            xGameData.Skill.SkillModel skillData = GetHeroSkillInfo(heroRoleID, skillIndex);
            if (skillData == null)
            {
                OnFinished(null);
                return;
            }

            // Only the skill id is passed on, and the picture manager looks the skill up again to
            // find its icon name.
            HeroPictureManager.Instance.GetSkillIconTexture(heroRoleID, skillData.ID, OnFinished);
        }
        /// <summary>
        /// 获取英雄的被动技能ID
        /// </summary>
        /// <param name="heroRoleID"></param>
        /// <returns></returns>
        public int GetHeroPassiveSkillID(int heroRoleID)
        {
            // Returns 0 when the hero is unknown, so 0 means no passive skill.
            DynamicCharactorData charactorData = TSingleton<DynamicCharactorDataMgr>.GetInstance().GetData(heroRoleID);     //通过ID获取英雄的相关数据(静态配置数据)
            if (charactorData == null)
            {
                return 0;
            }
            // The passive skill id is read from the PositiveSkill field.
            return charactorData.PositiveSkill;                 //使用PositiveSkill表示被动技能ID
        }
        /// <summary>
        /// 获取英雄的被动技能ICON
        /// </summary>
        /// <param name="heroRoleID"></param>
        /// <param name="OnFinished"></param>
        public void GetHeroPassiveSkillIcon(int heroRoleID, UnityEngine.Events.UnityAction<Texture2D> OnFinished)
        {
            int skillID = GetHeroPassiveSkillID(heroRoleID);
            // The id may be 0 for an unknown hero, and in that case the skill lookup decides
            // whether anything is found.
            xGameData.Skill.SkillModel skillData = TSingleton<SkillDataManager>.GetInstance().GetSkillModel(skillID, heroRoleID);         //通过英雄的技能ID进行检索技能数据

            if (skillData == null)
            {
                OnFinished(null);
                return;
            }

            HeroPictureManager.Instance.GetSkillIconTexture(heroRoleID, skillData.ID, OnFinished);
        }
        #endregion
    }
}
