/*
 * Holds one weapon's configuration, read from a weapon XML node by LoadFromXML, together with
 * state that other code sets: the localized name and the upgrade attribute id and level. The
 * attribute level drives the display text, fill colour and outline colour through fixed switch
 * tables, and any unknown level falls back to the grey entry. Ownership is worked out lazily from
 * the store and time-limited item singletons and is cached once it turns true. Outside code can
 * read the model, mount-point, icon and UI transform values but cannot set them; within the class
 * only LoadFromXML writes them.
 */
using System.Collections.Generic;
using System.Xml;
using UnityEngine;
using selneRo.GameLogic.Store;
using selneRo.GameLogic.UILogic;
using selneRo.Generic.Assets.Scripts.RemoteScript.Struct.ActivityRev;
using selneRo.Generic.Assets.Scripts.Utility;
using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.Project.Assets.Scripts.DataManager.Stroe;
using selneRo.Project.Assets.Scripts.RemoteScript;
using xGameUtility;
using xGameUtility.Helper;

namespace selneRo.DataManager.WeaponData
{

    /// <summary>
    ///  武器数据
    /// </summary>
    public class WeaponData
    {
        /// <summary>
        /// Set by the int constructor or by the Id attribute in LoadFromXML; the parameterless
        /// constructor leaves it 0 until loading.
        /// </summary>
        private int m_iID;    // 武器ID
        /// <summary>
        /// AttributeId and AttributeLv are not read from XML: they start at 0 and change only
        /// through their setters, for example from the manager's UpdateWeaponData. AttributeLv, not
        /// AttributeId, picks the entry in the display switches below.
        /// </summary>
        private int m_AttributeId;    // 属性Id
        private int m_AttributeLv;    // 属性
        /// <summary>
        /// Only a true value acts as a cache; while it is false, IsOwn asks the item managers again
        /// on every read.
        /// </summary>
        private bool m_IsOwn = false; // 是否拥有该武器
        /// <summary>
        /// The skill ids start at -1 and keep that value until LoadFromXML replaces them.
        /// </summary>
        private int m_attackskill = -1;
        private int m_deadskill = -1;
        private int m_positiveskill = -1;
        /// <summary>
        /// LoadFromXML does not fill this; HeroSkill hands out this same list instance and its
        /// setter replaces it.
        /// </summary>
        private List<int> m_heroskilllist = new List<int>();
        /// <summary>
        /// Model size multiplier; LoadFromXML stores the XML percentage divided by 100.
        /// </summary>
        private float m_fScale = 1.0f; // 模型大小
        private string m_Model1 = string.Empty;//武器模型1
        private string m_Model2 = string.Empty;//武器模型2
        private string m_Model3 = string.Empty;//武器模型3

        private string m_Name = string.Empty; // 武器名字

        /// <summary>
        /// Read from the XML attribute spelled HalfBodey and exposed through HalfBody.
        /// </summary>
        private string m_HalfBodey = string.Empty;
        private string m_Dummy1 = string.Empty;
        private string m_Dummy2 = string.Empty;
        private string m_Dummy3 = string.Empty;

        public WeaponData() { }

        public WeaponData(int iID)
        {
            this.m_iID = iID;
        }

        public int ID
        {
            get
            {
                return this.m_iID;
            }
        }
        public int AttributeId
        {
            get
            {
                return this.m_AttributeId;
            }
            set
            {
                this.m_AttributeId = value;
            }
        }
        public int AttributeLv
        {
            get
            {
                return this.m_AttributeLv;
            }
            set
            {
                this.m_AttributeLv = value;
            }
        }
        /// <summary>
        /// A cached true is returned with no lookups. Otherwise the weapon id is mapped to a store
        /// item id, and TimeLimitItemMgr is asked whether that item is permanent. The answer is
        /// stored, so a true result lasts for the rest of the object's life.
        /// </summary>
        public bool IsOwn
        {
            get
            {
                if (this.m_IsOwn)
                    return this.m_IsOwn;

                int itemID = GetWeaponStoreItemId(this.ID);
                // An item id of 0 gives false, and nothing is stored in that case.
                if (itemID != 0)
                {
                    this.m_IsOwn = TSingleton<TimeLimitItemMgr>.GetInstance().IsPermanentItem(
                    StoreItem.BelongingType.Weapon,
                    itemID);
                    return this.m_IsOwn;
                }
                return false;
            }
        }



        /// <summary>
        /// Looks up the Weapon-type store entry whose template id is this weapon id and returns its
        /// item id. When no entry exists, the weapon id itself is used as the item id, so the
        /// result is 0 only for weapon id 0 or for a store item id of 0.
        /// </summary>
        private int GetWeaponStoreItemId(int weaponID)
        {
           
            StoreItem storeItem = TSingleton<GameStoreDataManager>.GetInstance().GetStoreItemByTmplID(StoreItem.BelongingType.Weapon, weaponID);
            if (storeItem != null)
                return storeItem.ItemID;

           
            return weaponID;
        }
        
        /// <summary>
        /// Casts AttributeLv to WeaponAttributeType and returns the matching localized rarity text.
        /// Any value outside the six named members gets the same text as Gray.
        /// </summary>
        public string AttributeName
        {
            get
            {
                WeaponAttributeType type=(WeaponAttributeType)AttributeLv;

                switch (type)
                {
                    case WeaponAttributeType.Gray:
                        return UIStringHelper.GetUIStringInfo(EStringTable.E_Hero_Weapon_ATTR_TYPE_0);
                    case WeaponAttributeType.White:
                        return UIStringHelper.GetUIStringInfo(EStringTable.E_Hero_Weapon_ATTR_TYPE_1);
                    case WeaponAttributeType.Green:
                        return UIStringHelper.GetUIStringInfo(EStringTable.E_Hero_Weapon_ATTR_TYPE_2);
                    case WeaponAttributeType.Blue:
                        return UIStringHelper.GetUIStringInfo(EStringTable.E_Hero_Weapon_ATTR_TYPE_3);
                    case WeaponAttributeType.Purple:
                        return UIStringHelper.GetUIStringInfo(EStringTable.E_Hero_Weapon_ATTR_TYPE_4);
                    case WeaponAttributeType.Orange:
                        return UIStringHelper.GetUIStringInfo(EStringTable.E_Hero_Weapon_ATTR_TYPE_5);
                    default:
                        return UIStringHelper.GetUIStringInfo(EStringTable.E_Hero_Weapon_ATTR_TYPE_0);
                }
            }
        }

        /// <summary>
        /// Returns a fixed opaque RGB colour for each attribute level. Each channel is written as a
        /// byte over 255, so 0x86 gives about 0.525. Unknown levels get the Gray colour.
        /// </summary>
        public Color AttributeColor
        {
            get
            {
                WeaponAttributeType type = (WeaponAttributeType)AttributeLv;

                switch (type)
                {
                    case WeaponAttributeType.Gray:
                        return new Color(0x86 / 255.0f, 0x86 / 255.0f, 0x86 / 255.0f);
                    case WeaponAttributeType.White:
                        return new Color(0xff / 255.0f, 0xff / 255.0f, 0xff / 255.0f);
                    case WeaponAttributeType.Green:
                        return new Color(0x0c / 255.0f, 0xc6 / 255.0f, 0x2f / 255.0f);
                    case WeaponAttributeType.Blue:
                        return new Color(0x3a / 255.0f, 0xa0 / 255.0f, 0xf6 / 255.0f);
                    case WeaponAttributeType.Purple:
                        return new Color(0xff / 255.0f, 0xd6 / 255.0f, 0xfe / 255.0f);
                    case WeaponAttributeType.Orange:
                        return new Color(0xff / 255.0f, 0xf6 / 255.0f, 0xd6 / 255.0f);
                    default:
                        return new Color(0x86 / 255.0f, 0x86 / 255.0f, 0x86 / 255.0f);
                }

               
            }
        }
        /// <summary>
        /// Black for Gray, White, Blue, Green and unknown levels; only Purple and Orange get a
        /// coloured outline. The integer zeros convert to 0f, so black here is (0, 0, 0) with
        /// Unity's default alpha of 1.
        /// </summary>
        public Color OutLineColor
        {
            get
            {
                WeaponAttributeType type = (WeaponAttributeType)AttributeLv;

                switch (type)
                {
                    case WeaponAttributeType.Gray:
                        return new Color(0x00,0x00,0x00);
                    case WeaponAttributeType.White :
                        return new Color(0x00, 0x00, 0x00);
                    case WeaponAttributeType.Blue:
                        return new Color(0x00, 0x00, 0x00);
                    case WeaponAttributeType.Green:
                        return new Color(0x00, 0x00, 0x00);
                    case WeaponAttributeType.Purple:
                        return new Color(0xff / 255.0f, 0x00, 0xf0 / 255.0f);
                    case WeaponAttributeType.Orange:
                        return new Color(0xff / 255.0f, 0x7e / 255.0f, 0x00);
                    default:
                        return new Color(0x00, 0x00, 0x00);
                }


            }
        }
        /// <summary>
        /// Not part of the weapon XML: the manager copies it from the localized string entry with
        /// the same Id, and it stays empty when there is no such entry.
        /// </summary>
        public string Name
        {
            get
            {
                return this.m_Name;
            }
            internal set
            {
                this.m_Name = value;
            }
        }

        public float Scale
        {
            get
            {
                return this.m_fScale;
            }
            private set
            {
                this.m_fScale = value;
            }
        }

        /// <summary>
        /// 武器模型1
        /// </summary>
        public string Model1
        {
            get
            {
                return this.m_Model1;
            }
            private set
            {
                this.m_Model1 = value;
            }
        }

        /// <summary>
        /// 武器模型2
        /// </summary>
        public string Model2
        {
            get
            {
                return this.m_Model2;
            }
            private set
            {
                this.m_Model2 = value;
            }
        }

        /// <summary>
        /// 武器模型3
        /// </summary>
        public string Model3
        {
            get
            {
                return this.m_Model3;
            }
            private set
            {
                this.m_Model3 = value;
            }
        }

        /// <summary>
        /// 武器模型1挂点
        /// </summary>
        public string Dummy1
        {
            get
            {
                return this.m_Dummy1;
            }
            private set
            {
                this.m_Dummy1 = value;
            }
        }

        /// <summary>
        /// 武器模型2挂点
        /// </summary>
        public string Dummy2
        {
            get
            {
                return this.m_Dummy2;
            }
            private set
            {
                this.m_Dummy2 = value;
            }
        }

        /// <summary>
        /// 武器模型3挂点
        /// </summary>
        public string Dummy3
        {
            get
            {
                return this.m_Dummy3;
            }
            private set
            {
                this.m_Dummy3 = value;
            }
        }

        /// <summary>
        /// 武器贴图
        /// </summary>
        public string HalfBody
        {
            get
            {
                return this.m_HalfBodey;
            }
            private set
            {
                this.m_HalfBodey = value;
            }
        }

        /// <summary>
        /// 武器图标
        /// </summary>
        public string Icon
        {
            get;
            private set;
        }

        /// <summary>
        /// 武器模型偏移
        /// </summary>
        public Vector3 UIPosition
        {
            get;
            private set;
        }

        /// <summary>
        /// 武器模型旋转
        /// </summary>
        public Vector3 UIRotation
        {
            get;
            private set;
        }

        /// <summary>
        /// 武器模型缩放
        /// </summary>
        public float UIScale
        {
            get;
            private set;
        }

        /// <summary>
        /// 武器模型2偏移
        /// </summary>
        public Vector3 UIPosition1
        {
            get;
            private set;
        }

        /// <summary>
        /// 武器模型2旋转
        /// </summary>
        public Vector3 UIRotation1
        {
            get;
            private set;
        }

        /// <summary>
        /// 武器模型2缩放
        /// </summary>
        public float UIScale1
        {
            get;
            private set;
        }

        public int MainAttId
        {
            get;
            private set;
        }

        /// <summary>
        /// The setter stores the caller's list object itself, so later changes the caller makes to
        /// that list show through this property.
        /// </summary>
        public List<int> HeroSkill
        {
            get
            {
                return this.m_heroskilllist;
            }
            set
            {
                this.m_heroskilllist = value;
            }
        }

        public int AttackSkill
        {
            get
            {
                return this.m_attackskill;
            }
            set
            {
                this.m_attackskill = value;
            }
        }

        public int DeadSkill
        {
            get
            {
                return this.m_deadskill;
            }
            set
            {
                this.m_deadskill = value;
            }
        }

        public int PositiveSkill
        {
            get
            {
                return this.m_positiveskill;
            }
            set
            {
                this.m_positiveskill = value;
            }
        }

        /// <summary>
        /// Overwrites the id, scale, model and mount-point names, icon, both sets of UI transform
        /// values, MainAttId and the three skill ids from attributes of node. Each value has its
        /// own default when its attribute is missing. Name, AttributeId, AttributeLv, HeroSkill and
        /// ownership are left as they were.
        /// </summary>
        public void LoadFromXML(XmlNode node)
        {
            this.m_iID = XMLDataHelper.Parse(node, "Id", 0);

            // Scale is stored as a percentage: 150 becomes 1.5, and a missing attribute gives 100,
            // which is 1.0.
            int value = XMLDataHelper.Parse(node, "Scale", 100);
            this.m_fScale = (value) / 100.0f;

            this.m_Model1 = XMLDataHelper.Parse(node, "Model1", string.Empty);
            this.m_Model2 = XMLDataHelper.Parse(node, "Model2", string.Empty);
            this.m_Model3 = XMLDataHelper.Parse(node, "Model3", string.Empty);
            this.m_Dummy1 = XMLDataHelper.Parse(node, "Dummy1", string.Empty);
            this.m_Dummy2 = XMLDataHelper.Parse(node, "Dummy2", string.Empty);
            this.m_Dummy3 = XMLDataHelper.Parse(node, "Dummy3", string.Empty);
            this.m_HalfBodey = XMLDataHelper.Parse(node, "HalfBodey", string.Empty);


            this.Icon = XMLDataHelper.Parse(node, "Icon", string.Empty);

            // 特殊武器显示参数设置
            int UIPosx = XMLDataHelper.Parse(node, "UIPosx", 0);
            int UIPosy = XMLDataHelper.Parse(node, "UIPosy", 0);
            int UIPosz = XMLDataHelper.Parse(node, "UIPosz", 0);
            // The position and rotation parts are parsed into int variables, so only whole-number
            // offsets and angles reach the Vector3.
            this.UIPosition = new Vector3(UIPosx, UIPosy, UIPosz);

            int UIRotx = XMLDataHelper.Parse(node, "UIRotx", 0);
            int UIRoty = XMLDataHelper.Parse(node, "UIRoty", 0);
            int UIRotz = XMLDataHelper.Parse(node, "UIRotz", 0);
            this.UIRotation = new Vector3(UIRotx, UIRoty, UIRotz);

            // The scale has a float default of 1.0f, so fractional values are kept and a missing
            // attribute means the model is not rescaled.
            this.UIScale = (float)XMLDataHelper.Parse(node, "UIScale", 1.0f);

            // 特殊武器显示参数2设置
            int UIPosx1 = XMLDataHelper.Parse(node, "UIPosx1", 0);
            int UIPosy1 = XMLDataHelper.Parse(node, "UIPosy1", 0);
            int UIPosz1 = XMLDataHelper.Parse(node, "UIPosz1", 0);
            // The second set is built the same way from the attributes ending in 1, and the
            // summaries tie it to the second model.
            this.UIPosition1 = new Vector3(UIPosx1, UIPosy1, UIPosz1);

            int UIRotx1 = XMLDataHelper.Parse(node, "UIRotx1", 0);
            int UIRoty1 = XMLDataHelper.Parse(node, "UIRoty1", 0);
            int UIRotz1 = XMLDataHelper.Parse(node, "UIRotz1", 0);
            this.UIRotation1 = new Vector3(UIRotx1, UIRoty1, UIRotz1);

            this.UIScale1 = (float)XMLDataHelper.Parse(node, "UIScale1", 1.0f);

            this.MainAttId = XMLDataHelper.Parse(node, "MainAttId", 0);


            // A missing CommonAttack gives -1, but a missing DeadSkillID or PositiveSkill gives 0,
            // which replaces the field's starting value of -1.
            this.m_attackskill = XMLDataHelper.Parse(node, "CommonAttack", -1);
            this.m_deadskill = XMLDataHelper.Parse(node, "DeadSkillID", 0);
            this.m_positiveskill = XMLDataHelper.Parse(node, "PositiveSkill", 0);


            
        }
    }

}
