/*
 * Defines the data shape shared by item types: BoxItemParam pairs an item template id with a
 * count, and AbstractProp holds an item's fields as auto-properties with no logic of their own.
 * Fields such as ID, ClassType, Icon, SellMoney and MaxCount have protected setters, so only
 * subclasses can assign them. Per-copy values such as InstanceID, StrengthenLevel, Count and BagId
 * can be set by any caller. Loading, equipping, using, cloning, disposing and skill-effect updates
 * are abstract, so each concrete item type supplies its own behaviour.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using selneRo.Project.Assets.Scripts.Prop;
using UnityEngine;

namespace selneRo.Project.Assets.Scripts.Prop.GameProp
{
    /// <summary>
    /// 盒子产出道具参数
    /// </summary>
    public class BoxItemParam
    {
        public int ItemTemplateID;
        public int ItemCount;
    }

    /// <summary>
    /// 道具抽象类
    /// </summary>
    public abstract class AbstractProp : IDisposable
    {
        /// <summary>
        /// 道具ID
        /// </summary>
        public int ID
        {
            get;
            // The setter is protected, so code outside the class hierarchy can read the template
            // id but never change it; only InstanceID tells owned copies apart.
            protected set;
        }

        /// <summary>
        /// Identifies this owned copy; ID is the template id that copies share.
        /// </summary>
        public int InstanceID
        {
            get;
            set;
        }

        public int StrengthenLevel
        {
            get;
            set;
        }

        public int CurStrengthenExp
        {
            get;
            set;
        }
        public int BagId
        {
            get;
            set;
        }
        public int BagType
        {
            get;
            set;
        }

        public PropClassType ClassType
        {
            get;
            protected set;
        }

        public int SubClass
        {
            get;
            protected set;
        }

        public int Quality
        {
            get;
            set;
        }

        public int BaseConvertExp
        {
            get;
            set;
        }

        public PROP_DependencyType DependencyType
        {
            get;
            protected set;
        }

        public int DependencyID
        {
            get;
            protected set;
        }

        public string Name
        {
            get;
            set;
        }

        public string Description
        {
            get;
            set;
        }

        public int SellMoney
        {
            get;
            protected set;
        }

        public string Icon
        {
            get;
            protected set;
        }

        public int MaxCount
        {
            get;
            protected set;
        }

        public int MaxSell
        {
            get;
            protected set;
        }

        /// <summary>
        /// this item what item can produce
        /// </summary>
        public int ConsumeItemID
        {
            get;
            protected set;
        }

        //道具使用时间限制类型 key
        public int TimeLimitedType
        {
            get;
            protected set;
        }

        //道具使用时间限制
        public int TimeLimited
        {
            // Unlike TimeLimitedType, this limit has a public setter, so callers may overwrite it
            // on an existing item.
            get;
            set;
        }

        public int ItemsetID
        {
            get;
            set;
        }

        //道具叠加数量
        public int Count
        {
            // The property has no check of its own, so nothing here keeps Count within MaxCount or
            // above zero.
            get;
            set;
        }

        //技能等级 用于pvm
        public int SpellLevel
        {
            get;
            set;
        }

        //技能持续时间 用于pvm
        public int DurationLimited
        {
            get;
            set;
        }

        public int UserHero
        {
            get;
            set;
        }
        /// <summary>
        /// 技能TableIndex
        /// </summary>
        public int AttrModifierSkill
        {
            get;
            set;
        }

        public string strMdl
        {
            get;
            set;
        }
        public int SoundId
        {
            get;
            set;
        }
        /// <summary>
        /// The bool result is the subclass's own report of whether the node parsed.
        /// </summary>
        public abstract bool LoadFromXMLNode(XmlNode root);

        /// <summary>
        /// Context and param are untyped objects; each override decides what it expects them to be
        /// and casts them itself.
        /// </summary>
        public abstract bool Equip(object context, object param);

        public abstract void UnEquip();

        public abstract bool Use(object context, object param);

        /// <summary>
        /// This satisfies IDisposable, and every concrete item must implement it.
        /// </summary>
        public abstract void Dispose();

        /// <summary>
        /// Each subclass decides how deep Clone copies.
        /// </summary>
        public abstract AbstractProp Clone
        ();

        public abstract void UpdateSkilleffect(object context, object param);

        /// <summary>
        /// Setter is internal; left null until the assembly fills it.
        /// </summary>
        public List<ItemSuitParam> suitList { get; internal set; }
    }
}
