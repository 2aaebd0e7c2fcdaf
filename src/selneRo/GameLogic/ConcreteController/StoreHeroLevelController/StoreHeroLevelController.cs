/*
 * Adds a role's level-based attribute bonuses to a character while it is attached, and takes them
 * off again when it is detached. AutoCreate takes an instance from the pool and stores the level.
 * The bonuses are applied only when Context is set later, so Init must come first, and a level of
 * 0 applies nothing. Each bonus becomes a value component added as a decorator on the character's
 * data. The recorded list of those components is what detaching and Dispose use to remove exactly
 * the same instances.
 */
#region Using directives

using System.Collections.Generic;
using System.IO;
using selneRo.DataManager.Stroe.HeroLevelAttributeData;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteController.SuitController;
using xGameData.Charactor;
using xGameEngine.DataComponet;
using xGameUtility;
using selneRo.Project.Assets.Scripts.DataManager;

#endregion

namespace selneRo.GameLogic.ConcreteController.StoreHeroLevelController
{
    /// <summary>
    /// 战队等级装饰属性
    /// </summary>
    class StoreHeroLevelController : TPoolClass<StoreHeroLevelController>, IClear, IDisposable2, IController<DynamicCharactor>
    {
        private DynamicCharactor m_context;

        /// <summary>
        /// Pairs each added decorator with its attribute type so _RemoveContext can hand the same
        /// component instance back to RemoveDataDecorate.
        /// </summary>
        private List<AttributeDecorateData> m_listAttributeDecorate = new List<AttributeDecorateData>();

        private int m_iLevel;

        public StoreHeroLevelController()
        {}

        public void Save(BinaryWriter bw)
        {}

        public bool Load(BinaryReader br)
        {
            return true;
        }

        public static StoreHeroLevelController AutoCreate(int iLevel)
        {
            StoreHeroLevelController ret = TPoolClass<StoreHeroLevelController>.AutoCreate();
            ret.Init(iLevel);
            return ret;
        }

        public void Init(int iLevel)
        {
            m_iLevel = iLevel;
        }

        #region implement
        public DynamicCharactor Context
        {
            get{ return m_context;}
            // Detaches from the old character first, removing its decorators, before switching;
            // assigning the same character again removes and re-adds the bonuses.
            set
            {
                if (m_context != null)
                {
                    _RemoveContext(m_context);
                }
                m_context = value;
                if (m_context != null)
                {
                    _SetContext(m_context);
                }
            }
        }



        public bool Enable
        {
            get;
            set;
        }

        public void onCVisible(bool bCVisible)
        {}

        public int FixedUpdate(float fElpaseTime)
        {
            return 0;
        }

        public void Reset()
        {}

        public int Update(float fElpaseTime)
        {
            return 0;
        }
        #endregion

        #region IClear implement
        public void Dispose(bool bShouldRecycle)
        {
            // Setting Context to null runs _RemoveContext on the current character, so the bonuses
            // are gone before the instance goes back to the pool.
            Context = null;
            m_iLevel = 0;
            if (bShouldRecycle)
            {
                TPoolClass<StoreHeroLevelController>.Recycle(this);
            }
        }

        public void Clear()
        {}
        #endregion


        private void _SetContext(DynamicCharactor context)
        {
            // Level 0 is the value Dispose resets to and means no bonuses; the lookup is keyed by
            // the role ID and this level.
            if (m_iLevel == 0)
            {
                return;
            }
            StoreHeroLevel attributes = TSingleton<StoreHeroLevelDataManager>.GetInstance().
                GetAttributeListByLevel(context.staticData.RoleID, m_iLevel);
            if (attributes == null)
            {
                return;
            }
            // Emptied before filling so the list holds only decorators added to this character.
            m_listAttributeDecorate.Clear();
            // 添加属性
            int numAttribute = attributes.AttributeCount;
            for (int index = 0; index < numAttribute; ++index)
            {
                StoreHeroAttributeData attribute = attributes[index];
                DataValueComponet dataValueComponet = DataValueComponet.AutoCreate(
                    new TCalulatorI3(_Calculate),
                    attribute.AttributeValue, 0);
                context.DynamicData.AddDataDecorate((int)attribute.AttributeType,
                    dataValueComponet);
                AttributeDecorateData _AttributeDecorateData = new AttributeDecorateData();
                _AttributeDecorateData.attributeType = attribute.AttributeType;
                _AttributeDecorateData.decorateData = dataValueComponet;
                m_listAttributeDecorate.Add(_AttributeDecorateData);
                int cur = 0;
                // Reads the attribute's value as it stands once the decorator is in place.
                context.DynamicData.GetValue((int) attribute.AttributeType,
                    out cur);
                // 当前血量，当前蓝量要修改
                if (attribute.AttributeType == CharactorDataDefine.EACTORDATA.BASE_HP)
                {
                    // Sets current HP to the value just read for BASE_HP, so BASE_HP reading 1200
                    // leaves HP at 1200; MP1 below follows BASE_MP1 the same way.
                    context.DynamicData.ModifyCurrentValue((int)CharactorDataDefine.EACTORDATA.HP,
                        delegate(int icur)
                        {
                            return cur;
                        });
                }
                else if (attribute.AttributeType == CharactorDataDefine.EACTORDATA.BASE_MP1)
                {
                    context.DynamicData.ModifyCurrentValue((int)CharactorDataDefine.EACTORDATA.MP1,
                        delegate(int icur)
                        {
                            return cur;
                        });
                }
                else if (attribute.AttributeType == CharactorDataDefine.EACTORDATA.REVIVE_NUM)
                {
                    // A REVIVE_NUM bonus sets REVIVN_SUM_TIMES to 0.
                    context.DynamicData.ModifyCurrentValue(
                        (int)CharactorDataDefine.EACTORDATA.REVIVN_SUM_TIMES, delegate(int icur) { return 0; });
                }
            }
        }

        private void _RemoveContext(DynamicCharactor context)
        {
            // Removes each recorded decorator by type and instance, then empties the list so a
            // second removal does nothing.
            for (int index = 0; index < m_listAttributeDecorate.Count; ++index)
            {
                context.DynamicData.RemoveDataDecorate((int)m_listAttributeDecorate[index].attributeType,
                    m_listAttributeDecorate[index].decorateData);
            }
            m_listAttributeDecorate.Clear();
        }

        /// <summary>
        /// Returns its third argument unchanged and ignores the first two.
        /// </summary>
        private int _Calculate(int iBase, int icur, int iCaculate)
        {
            return iCaculate;
        }
    }
}
