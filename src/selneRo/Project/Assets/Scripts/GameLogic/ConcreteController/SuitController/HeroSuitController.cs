/*
 * Applies a hero's equipment and equipment-set bonuses when the controller is bound to a
 * character. Each item in the hero's combat equip depot is equipped and counted by set id. Each
 * set's bonus attributes for that piece count then become kind 1 decorators, and its skill
 * exchanges replace skill ids in the character's extra data. HP and MP are filled to their limits
 * after equipping and again after each bonus attribute. Every bonus decorator is recorded with its
 * attribute type so Dispose can remove it before the object goes back to the class pool.
 */
using System.IO;
using System.Collections.Generic;
using xGameUtility;
using xGameEngine.DataComponet;
using xGameUtility.Generic.DataComponet;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using selneRo.Project.Assets.Scripts.DataManager.Suit;
using selneRo.Project.Assets.Scripts.Prop.GameProp;
using selneRo.Project.Assets.Scripts.Prop.GameProp.ConcreteProp;
using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.Project.Assets.Scripts.DataManager.Combat;
using selneRo.Project.Assets.Scripts.GameLogic.PlayerBag.ConcreateBag;
using xGameData.Charactor;
using EACTORDATA = xGameData.Charactor.CharactorDataDefine.EACTORDATA;

namespace selneRo.Project.Assets.Scripts.GameLogic.ConcreteController.SuitController
{
    /// <summary>
    /// Pairs an attribute type with the exact decorator instance added for it, so that same
    /// instance can be passed back to RemoveDataDecorate.
    /// </summary>
    public class AttributeDecorateData
    {
        public EACTORDATA attributeType;
        public DataValueComponet decorateData;

        public AttributeDecorateData()
        {
        }
    }

    public class HeroSuitController : TPoolClass<HeroSuitController>, IController<DynamicCharactor>, IClear, IDisposable2
    {
        private DynamicCharactor m_context = null;
        /// <summary>
        /// Set id mapped to the number of equipped pieces from that set.
        /// </summary>
        private Dictionary<int, int> _suitGroup = new Dictionary<int, int>();
        /// <summary>
        /// Bonus decorators added by _ActiveSuitAttribute, removed and emptied in
        /// _UnEquipSuitAttribute.
        /// </summary>
        private List<AttributeDecorateData> _totalAttributeDecorate = new List<AttributeDecorateData>();
        /// <summary>
        /// Scratch list of skill ids, used only inside _ChangeSkillID and emptied before it
        /// returns.
        /// </summary>
        private List<int> m_skillList = new List<int>();

        public HeroSuitController()
        {
        }

        // implement IController
        public void Save(BinaryWriter bw)
        { }

        public bool Load(BinaryReader br)
        {
            return true;
        }

        public DynamicCharactor Context
        {
            set
            {
                // A null value is ignored, which Dispose relies on.
                if (value == null)
                {
                    return;
                }

                m_context = value;
                _OnSetContext(m_context);
            }
            get
            {
                return m_context;
            }
        }

        public int Update(float fElpaseTime)
        {
            return 0;
        }

        public int FixedUpdate(float fElpaseTime)
        {
            return 0;
        }

        public bool Enable
        {
            set;
            get;
        }

        public void onCVisible(bool bCVisible)
        {

        }

        public void Reset()
        {

        }

        public void Dispose(bool bShouldRecycle)
        {
            // The setter ignores null, so m_context is still set and _UnEquipSuitAttribute below
            // can still reach the character to remove its decorators.
            Context = null;
            _UnEquipSuitAttribute();
            m_skillList.Clear();
            // Emptied so the next context starts with no piece counts.
            _suitGroup.Clear();
            if (_totalAttributeDecorate != null)
            {
                _totalAttributeDecorate.Clear();
            }
            if (bShouldRecycle)
            {
                TPoolClass<HeroSuitController>.Recycle(this);
            }
        }

        public void Clear()
        {

        }

        //private method
        private void _OnSetContext(DynamicCharactor context)
        {
            // Without a combat record nothing is equipped, but HP and MP are still filled and the
            // set steps still run over whatever counts are held.
            CombatCharInfo info = TSingleton<CombatDataRemoteManager>.GetInstance().GetComBatCharByHero(context.TeamID, context.staticData.RoleID);
            if (info != null)
            {
                DepotBag bag = info.combatHero.mEquipDepot;
                if (bag != null)
                {
                    for (int i = 0; i < bag.MaxCount; i++)
                    {
                        AbstractProp prop = bag.getSlot(i).PropItem;
                        if (prop == null) continue;

                        // Equips the item onto the character, then counts it by set; for example,
                        // three pieces of set 101 and one of set 205 give {101: 3, 205: 1}.
                        bag.getSlot(i).EquipProp(context, bag.getSlot(i));
                        if (_suitGroup.ContainsKey(prop.ItemsetID))
                        {
                            _suitGroup[prop.ItemsetID]++;
                        }
                        else
                            _suitGroup.Add(prop.ItemsetID, 1);
                    }
                }
            }

            //处理生命与魔法（与穿戴顺序相关）
            int currentHpLimit = 0;
            // Equipping may change the limits, so HP and MP are set to the new limits; the lambdas
            // ignore the current value.
            context.DynamicData.GetValue((int)EACTORDATA.CTRD_HP_LIMIT, out currentHpLimit);
            context.DynamicData.ModifyBaseValue((int)EACTORDATA.CTRD_HP, (int iCurrent) =>
            {
                return currentHpLimit;
            }
            );
            int currentMpLimit = 0;
            context.DynamicData.GetValue((int)EACTORDATA.CTRD_MP_LIMIT, out currentMpLimit);
            context.DynamicData.ModifyBaseValue((int)EACTORDATA.CTRD_MP, (int iCurrent) =>
            {
                return currentMpLimit;
            }
            );

            // Attributes are applied before skill exchanges, and both use the piece counts
            // gathered above.
            _ActiveSuitAttribute();
            _ActiveSuitSkill();
        }
        private void _ActiveSuitAttribute()
        {
            if (m_context == null)
            {
                return;
            }
            foreach (var suit in _suitGroup)
            {
                int suitid = suit.Key;
                int number = suit.Value;
                SuitData sdata = null;
                TSingleton<SuitDataManager>.GetInstance().GetData(suitid, out sdata);
                if (sdata == null)
                {
                    continue;
                }

                // Bonus list for exactly this piece count, as SuitData defines it.
                List<EquipAttribute> attributelist = sdata.GetAttributeList(number);
                for (int i = 0; i < attributelist.Count; i++)
                {
                    int type = 1;
                    // Kind 1 decorator with the value truncated to int.
                    DataValueComponet decorateData = DataCompentHelper.CreatDataComponet(type, (int)attributelist[i].attrValue);
                    m_context.DynamicData.AddDataDecorate((int)attributelist[i].attrType, decorateData);

                    // Each set attribute may raise the HP or MP limit, so HP and MP are filled again
                    // after every decorator.
                    int currentHpLimit = 0;
                    m_context.DynamicData.GetValue((int)EACTORDATA.CTRD_HP_LIMIT, out currentHpLimit);
                    m_context.DynamicData.ModifyBaseValue((int)EACTORDATA.CTRD_HP, (int iCurrent) =>
                    {
                        return currentHpLimit;
                    }
                    );
                    int currentMpLimit = 0;
                    m_context.DynamicData.GetValue((int)EACTORDATA.CTRD_MP_LIMIT, out currentMpLimit);
                    m_context.DynamicData.ModifyBaseValue((int)EACTORDATA.CTRD_MP, (int iCurrent) =>
                    {
                        return currentMpLimit;
                    }
                    );

                    // Recorded so _UnEquipSuitAttribute can remove this decorator instance.
                    AttributeDecorateData adData = new AttributeDecorateData();
                    adData.attributeType = attributelist[i].attrType;
                    adData.decorateData = decorateData;
                    _totalAttributeDecorate.Add(adData);
                }
            }
        }
        private void _ActiveSuitSkill()
        {
            if (m_context == null)
            {
                return;
            }
            foreach (var suit in _suitGroup)
            {
                int suitid = suit.Key;
                int number = suit.Value;
                SuitData sdata = null;
                TSingleton<SuitDataManager>.GetInstance().GetData(suitid, out sdata);
                if (sdata == null)
                {
                    continue;
                }

                // Skill exchanges granted for this piece count.
                List<SkillExchangeParam> skillvalue = sdata.GetSkillExchangeList(number);
                for (int i = 0; i < skillvalue.Count; i++)
                {
                    _ChangeSkillID(skillvalue[i].oldSkillID, skillvalue[i].newSkillID);
                }
            }
        }
        private void _ChangeSkillID(int originalSkillID, int newSkillID)
        {
            // A new id of zero or below leaves skills unchanged.
            if (m_context == null || newSkillID <= 0)
            {
                return;
            }
            m_skillList.Clear();
            // The predicate accepts every key, so m_skillList receives all skill ids of the static
            // data.
            m_context.staticData.GetKeyExtraDataByFun((int value) =>
            {
                return true;
            }, m_skillList);

            for (int i = 0; i < m_skillList.Count; i++)
            {
                if (m_skillList[i] == originalSkillID)
                {
                    // Position i in the static list maps to extra-data key 1 + i; with static ids
                    // [300, 301, 300], replacing 300 rewrites keys 1 and 3, so every matching
                    // position changes.
                    m_context.ExtraData.ModifyBaseValue(1 + i, (int skillid) =>
                    {
                        return newSkillID;
                    }
                    );
                }
            }
            m_skillList.Clear();
        }

        private void _UnEquipSuitAttribute()
        {
            if (m_context == null)
            {
                return;
            }
            // Only set-bonus decorators are removed here; items equipped in _OnSetContext are not
            // unequipped.
            for (int i = 0; i < _totalAttributeDecorate.Count; i++)
            {
                // A decorator is removed only if its attribute still exists on the character, and
                // the list is emptied either way.
                if (m_context.DynamicData != null && m_context.DynamicData.HasData((int)_totalAttributeDecorate[i].attributeType))
                {
                    m_context.DynamicData.RemoveDataDecorate((int)_totalAttributeDecorate[i].attributeType, _totalAttributeDecorate[i].decorateData);
                }
            }
            _totalAttributeDecorate.Clear();
        }
    }
}
