/*
 * Defines two hero data holders. CharData reads an ID and an icon name from one XML node, and
 * CharManager fills these objects while loading its icon table. CharHeroData describes one hero a
 * player owns, with its level, skin, inscriptions, talents and a six-slot equipment bag. Its
 * constructors set it up, and the remaining fields are set through their setters, several of which
 * are internal.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using UnityEngine;
using selneRo.DataManager;
using selneRo.Generic.Assets.Scripts.Utility;
using selneRo.Project.Assets.Scripts.DataManager.Combat;
using selneRo.Project.Assets.Scripts.GameLogic.PlayerBag.ConcreateBag;
using xGameUtility;

namespace selneRo.Project.Assets.Scripts.DataManager.Char
{
    /// <summary>
    /// Holds the ID and icon name of one icon-table entry; both stay at their defaults until
    /// LoadFromXML succeeds.
    /// </summary>
    public class CharData
    {
        public CharData()
        { }
        private int _id;
        private string _icon;

        /// <summary>
        /// 从XML文件中 加载 英雄的数据
        /// </summary>
        /// <param name="node"></param>
        /// <returns></returns>
        public bool LoadFromXML(XmlNode node)
        {
            // A node without an ID is rejected with false so the caller can skip it; an ID that is
            // present but not numeric makes Convert.ToInt32 throw.
            if (node.Attributes["ID"] == null)
                return false;
            _id = Convert.ToInt32(node.Attributes["ID"].Value);
            _icon = node.Attributes["Icon"].Value.ToString();
            return true;
        }



        public int id
        {
            get { return _id; }
        }

        public string icon
        {
            get { return _icon; }
        }

    }

    /// <summary>
    /// 代表玩家 拥有的一个英雄
    /// </summary>
    public class CharHeroData
    {
        // 英雄 对应 配置 ID
        public int hero_id { get; private set; }
        // 英雄 唯一实例ID
        public int hero_instance_id { get; set; }
        public int hero_charID { get; set; }
        public int hero_Level { get; private set; }

        public int heroSkin_id { get; set; }
        public int useWeaponID { get; set; }

        public HeroUseType heroUseType { get; internal set; }
        public int heroEffect_id { get; set; }

        public List<CharInscription> Hero_InscriptionList { get; set; }

        /// <summary>
        /// 解锁的英雄重伤用的字段，
        /// </summary>
        public int hero_useTimes { get; internal set; }

        /// <summary>
        /// 当前已经激活的天赋Data的ID列表
        /// </summary>
        public List<Int32> ActivedTalentList { get; internal set; }

        /// <summary>
        /// 五星PVP的时间
        /// </summary>
        public Int32 FiveStarsPVPTime { get; internal set; }

        /// <summary>
        /// 体验结束的时间
        /// </summary>
        public Int32 tryoutEndTime { get; internal set; }

        /// <value>The corps name.</value>
        public String corpsName { get; internal set; }

        /// <summary>
        /// 体验英雄 上次使用这个车的时间
        /// </summary>
        public Int32 lastUseTimes { get; internal set; }

        /// <summary>
        /// 英雄上的装备栏
        /// </summary>
        public DepotBag mEquipDepot;

        /// <summary>
        /// Leaves both lists and the equipment bag null and the level at 0; only the other two
        /// constructors create them.
        /// </summary>
        public CharHeroData()
        {

        }
        /// <param name="id">hero config data </param>
        /// <param name="instanceID">hero instance id</param>
        public CharHeroData(Int32 id, Int32 instanceID)
        {
            hero_id = id;
            hero_instance_id = instanceID;
            // A new hero starts at level 1, and heroSkin_id keeps the int default of 0.
            hero_Level = 1;
            // The bag gets six slots and is tied to the instance id, not the config id.
            mEquipDepot = new DepotBag(6, instanceID);

            this.Hero_InscriptionList = new List<CharInscription>();
            this.ActivedTalentList = new List<Int32>();
        }

        /// <param name="id">hero config data </param>
        /// <param name="instanceID">hero instance id</param>
        public CharHeroData(Int32 id, Int32 instanceID, Int32 heroLevel, Int32 Skinid)
        {
            hero_id = id;
            hero_instance_id = instanceID;
            this.hero_Level = heroLevel;
            heroSkin_id = Skinid;
            // Same six-slot bag as the two-argument constructor; only the level and skin come from
            // the caller here.
            mEquipDepot = new DepotBag(6, instanceID);

            this.Hero_InscriptionList = new List<CharInscription>();
            this.ActivedTalentList = new List<Int32>();
        }

    }
}
