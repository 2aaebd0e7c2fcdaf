/*
 * Gathers a hero's active talents when the controller is bound to a character. Their attribute
 * modifiers become data decorators on the character straight away, and their effect ids are kept
 * to cast on the hero when combat starts. In PvP the talent ids come from the combat record's
 * ability list; otherwise they come from the talent system. Each talent's modifiers are sorted
 * either into three per-attribute totals by modify type or into the effect list. Setting Context
 * does the gathering and registers the combat-start listener, which Dispose removes. Reset, Clear
 * and Dispose empty the totals, and Dispose returns the object to the class pool when asked to
 * recycle.
 */
using System;
using System.IO;
using System.Collections.Generic;
using xGameUtility;
using xGameEngine.DataComponet;
using xGameUtility.Generic.DataComponet;
using selneRo;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using xGameData.Charactor;
using selneRo.Project.Assets.Scripts.GameLogic.Skill.SkillEffect;
using selneRo.Project.Assets.Scripts.DataManager;
using xGameData.SkillEffect;
using selneRo.Project.Assets.Scripts.GameLogic.Skill;
using selneRo.Project.Assets.Scripts.DataManager.Combat;
using selneRo.GameLogic.Others.TalentSystem;
using selneRo.Project.Assets.Scripts.LevelScript.LevelUtility;
using selneRo.DataManager.Talent;
using selneRo.Project.Assets.Scripts.Prop.GameProp.AttributeModifier;
using selneRo.Project.Assets.Scripts.Prop.GameProp.ConcreteProp;
using selneRo.Project.Assets.Scripts.GameLogic.PlayerBag.ConcreateBag;
using selneRo.Generic.Assets.Scripts.GameLogic.Buff.Action;
using EACTORDATA = xGameData.Charactor.CharactorDataDefine.EACTORDATA;

namespace selneRo.Project.Assets.Scripts.GameLogic.ConcreteController.SuitController
{	
    /// <summary>
    /// 伟人天赋系统控制器
    /// </summary>
    public class HeroGeniusController : TPoolClass<HeroGeniusController>, IController<DynamicCharactor>,IClear,IDisposable2
	{
        /// <summary>
        /// Character this controller works on. It is set only through the Context setter, which
        /// ignores null, or cleared directly by Clear.
        /// </summary>
        private DynamicCharactor m_context = null;
		/// <summary>
		/// Talent ids gathered for the current context. The list is emptied at the start of each
		/// context set, and zero entries are skipped when applying.
		/// </summary>
		private List<int> m_inslist = new List<int>();//铭文集合
        private CombatCharInfo m_combatinfo = new CombatCharInfo();
        /// <summary>
        /// Per-attribute sum of ADDVALUE modifier values, applied as decorator kind 1.
        /// </summary>
        private Dictionary<int, float> m_AddValue_attributelist = new Dictionary<int, float>();//加值集合
        /// <summary>
        /// Per-attribute sum of PERCENT_BASE modifier values, applied as decorator kind 2.
        /// </summary>
        private Dictionary<int, float> m_BasicValue_attributelist = new Dictionary<int, float>();//百分比万分比赋值
        /// <summary>
        /// Per-attribute sum of TEN_BASE modifier values, applied as decorator kind 3.
        /// </summary>
        private Dictionary<int, float> m_BasicValue_attributelist1 = new Dictionary<int, float>();//原始值的融合
        /// <summary>
        /// Effect ids that were invoked at combat start and whose buff type is not EBET_NULL.
        /// </summary>
        private List<int> m_skilllist = new List<int>();//技能解锁集合
        /// <summary>
        /// Values read from GetParam(1) of invoked effects whose instant type is
        /// EET_SKILL_TRIGGER_CHECK.
        /// </summary>
        private List<int> m_triggleidlist = new List<int>();//触发天赋集合
        /// <summary>
        /// Effect ids from talent modifiers of effect type EFFECT, cast on the hero at each combat
        /// start. This list is not emptied when the context is set again.
        /// </summary>
        private List<int> m_effectlist = new List<int>();
		/////////////////////////////////////////////////////////////////////////////////////

		public HeroGeniusController() 
        {
		}
		// implement IController
		public void Save(BinaryWriter bw)
		{}

		public bool Load(BinaryReader br)
        {
			return true;
        }
		
        public DynamicCharactor Context
		{
			set
			{
				// A null value is ignored and leaves the current context in place, so assigning
				// null does not unbind the character.
				if (value == null)
				{
					return;
				}
				
				m_context = value;
                // Gathering talents and applying attributes runs on every non-null assignment,
                // including a repeat of the same character.
                _OnSetContext(m_context);
			}
			get
			{
				return m_context;
			}
		}
		
		public bool Enable
		{
			set;
			get;
		}
		
		/// <summary>
		/// Empties the talent ids and the three totals but leaves the effect lists and the
		/// combat-start listener in place.
		/// </summary>
		public void Reset()
		{
				if (m_inslist != null)
				{
					m_inslist.Clear();
				}

                if (m_AddValue_attributelist != null)
                {
                    m_AddValue_attributelist.Clear();
                }
                if (m_BasicValue_attributelist != null)
                {
                    m_BasicValue_attributelist.Clear();
                }

                if (m_BasicValue_attributelist1 != null)
                {
                    m_BasicValue_attributelist1.Clear();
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
		
		public void Dispose(bool bShouldRecycle)
        {
            // Unregisters the listener added in _OnSetContext so this instance no longer casts
            // effects when combat starts.
            TSingleton<LevelEventManager>.GetInstance().RemoveEventListener(LevelEventDefine.ELE_COMBAT_START, _OnBattleStart);
			if (m_inslist!=null)
			{
				m_triggleidlist.Clear();
				m_skilllist.Clear();
				m_effectlist.Clear();
			}
            if (m_AddValue_attributelist != null)
            {
                m_AddValue_attributelist.Clear();
            }
            if (m_BasicValue_attributelist != null)
            {
                m_BasicValue_attributelist.Clear();
            }
            if (m_BasicValue_attributelist1 != null)
            {
                m_BasicValue_attributelist1.Clear();
            }
			Context = null;
			
			if (bShouldRecycle)
			{
				TPoolClass<HeroGeniusController>.Recycle(this);
			}
		}
		
		public void Clear()
		{
            if (m_inslist != null)
            {
            }
            if (m_AddValue_attributelist != null)
            {
                m_AddValue_attributelist.Clear();
            }
            if (m_BasicValue_attributelist != null)
            {
                m_BasicValue_attributelist.Clear();
            }
            if (m_BasicValue_attributelist1 != null)
            {
                m_BasicValue_attributelist1.Clear();
            }
            // These fields are assigned directly, so unlike the setter this does unbind the
            // context.
            m_combatinfo = null;
			m_context = null;		
		}

        public void onCVisible(bool bCVisible)
        {
        }

		//private method
        private void _OnSetContext(DynamicCharactor context)
        {
			if (context == null)
			{
				return;
			}

			//检查重置添加新的
            if (m_inslist != null)
            {
                m_inslist.Clear();
            }
            //注册战斗开始回调
            TSingleton<LevelEventManager>.GetInstance().AddEventListener(LevelEventDefine.ELE_COMBAT_START, _OnBattleStart);

            // Combat record for this hero on its team; in PvP it supplies the talent ids.
            m_combatinfo = TSingleton<CombatDataRemoteManager>.GetInstance().GetComBatCharByHero(context.TeamID, context.staticData.RoleID);
            // A missing record stops the setup only when UseHeroSkillHelper.testid is zero.
            if (m_combatinfo == null && UseHeroSkillHelper.testid == 0)
            {
                DevDebug.LogError(" HeroGeniusController info is NUll The IntanceID = " + context.InstanceID);
                return;
            }
            if (TSingleton<CombatDataRemoteManager>.GetInstance().comBatModel == CombatModel.PVP)
            {
                // In PvP the combat info's list is copied into this controller's own list.
                if (m_combatinfo.AbilityList != null)
                {
                    m_inslist.AddRange(m_combatinfo.AbilityList);
                }
            }
            else
            {
                // Outside PvP the activated talents come from the talent system by role id.
                // Without an entry, no attributes are applied.
                HeroTalentInfo info = TSingleton<TalentSystem>.GetInstance().GetTalentInfoByHeroID(context.staticData.RoleID);
                if (info == null)
                {
                    return;
                }
                for (int i = 0; i < info.ActivedTalentList.Count;i ++ )
                {
                    m_inslist.Add(info.ActivedTalentList[i]);
                }
            }
            if (m_inslist == null || m_inslist.Count <= 0)
            {
                return;
            }           
            // Values for the same attribute id add up; for example, ADDVALUE modifiers of 10 and
            // 15 on attribute 5 leave m_AddValue_attributelist[5] at 25. The totals are not
            // emptied here, so a second context set adds on top of what is already held.
            for (int i = 0; i < m_inslist.Count; i++)
            {
                if (m_inslist[i] == 0)
                {
                    continue;
                }
                TalentData tData = TSingleton<TalentDataManager>.GetInstance().GetDataByTalentID(m_inslist[i]);
                if (tData == null)
                {
                    continue;
                }
                for (int j = 0; j < tData.AttributeModifierList.Count;j ++)
                {
                    xGameEngine.DataComponet.AttributeModifierData modifierData = TSingleton<AttributeModifierDataMgr>.GetInstance().GetData(tData.AttributeModifierList[j]);
                    if (modifierData == null)
                    {
                        continue;
                    }
                    // Modifiers of any other effect type, or ATTRIBUTE modifiers of any other
                    // modify type, are passed over.
                    if (modifierData.EffectType == xGameEngine.DataComponet.AttributeModifierData.MODIFIER_BASICEFFECT_TYPE.ATTRIBUTE)
                    {
                        if (modifierData.ModifyType == xGameEngine.DataComponet.AttributeModifierData.MODIFIER_MODIFY_TYPE.ADDVALUE)
                        {
                            if (m_AddValue_attributelist.ContainsKey(modifierData.ModifyTypeValue))
                            {
                                m_AddValue_attributelist[modifierData.ModifyTypeValue] += modifierData.EffectTypeValue;
                            }
                            else
                            {
                                m_AddValue_attributelist.Add(modifierData.ModifyTypeValue, modifierData.EffectTypeValue);
                            }
                        }
                        else if (modifierData.ModifyType == xGameEngine.DataComponet.AttributeModifierData.MODIFIER_MODIFY_TYPE.PERCENT_BASE)
                        {
                            if (m_BasicValue_attributelist.ContainsKey(modifierData.ModifyTypeValue))
                            {
                                m_BasicValue_attributelist[modifierData.ModifyTypeValue] += modifierData.EffectTypeValue;
                            }
                            else
                            {
                                m_BasicValue_attributelist.Add(modifierData.ModifyTypeValue, modifierData.EffectTypeValue);
                            }
                        }
                        else if (modifierData.ModifyType == xGameEngine.DataComponet.AttributeModifierData.MODIFIER_MODIFY_TYPE.TEN_BASE)
                        {
                            if (m_BasicValue_attributelist1.ContainsKey(modifierData.ModifyTypeValue))
                            {
                                m_BasicValue_attributelist1[modifierData.ModifyTypeValue] += modifierData.EffectTypeValue;
                            }
                            else
                            {
                                m_BasicValue_attributelist1.Add(modifierData.ModifyTypeValue, modifierData.EffectTypeValue);
                            }
                        }
                    }
                    else if (modifierData.EffectType == xGameEngine.DataComponet.AttributeModifierData.MODIFIER_BASICEFFECT_TYPE.EFFECT)
                    {
                        // For EFFECT modifiers, ModifyTypeValue is taken as an effect id, not an
                        // attribute id.
                        m_effectlist.Add(modifierData.ModifyTypeValue);
                    }
                }
            }
            // Attributes take effect now, when the context is set, while effects wait for the
            // combat-start event.
            _ActiveAmuletAttribute();
        }
        private void _OnBattleStart(object sender, EventArgs e)
        {
            invokeeffect();
        }
        void _ActiveAmuletAttribute()
        {
            // The second argument is the decorator kind passed to CreatDataComponet, one per
            // total.
            InvokeAttribute(m_AddValue_attributelist, 1);
            InvokeAttribute(m_BasicValue_attributelist, 2);
            InvokeAttribute(m_BasicValue_attributelist1, 3);
        }
        void invokeeffect()
        {
            for (int i = 0; i < m_effectlist.Count;i ++ )
            {
                // Each effect is cast with the hero as raiser and sole target, at the hero's
                // current position.
                SkillParam param = SkillParam.AutoCreate();
                param.raiser = Context;
                param.listTarget.Add(Context);
                param.loc = param.raiser.transform.position;
                param.Targetloc = param.loc;
                // Skipped when the character already carries this effect, so a later combat start
                // does not apply it a second time.
                if (TSingleton<CharactorBuffActionMgr>.GetInstance().HasEffect(Context.InstanceID, m_effectlist[i]))
                {
                    continue;
                }
                bool succeded = TSingleton<SkillEffectInvoker>.GetInstance().InvokeEffect(m_effectlist[i], param);
                if (!succeded)
                {
                    continue;
                }
                SkillEffectData effectdata;
                // Looked up only after a successful invoke, to sort the effect into the trigger
                // list or the buff list.
                TSingleton<selneRo.Project.Assets.Scripts.DataManager.SkillEffect.SkillEffectDataManager>.GetInstance().GetData(m_effectlist[i], out effectdata);

                if (effectdata.InstantType == SkillEffectDataDefine.EInstEffectType.EET_SKILL_TRIGGER_CHECK)
                {
                    if (!m_triggleidlist.Contains(m_effectlist[i]))
                    {
                        m_triggleidlist.Add(effectdata.GetParam(1));
                    }
                }
                else if (effectdata.BuffType != SkillEffectDataDefine.EBuffEffectType.EBET_NULL)
                {
                    m_skilllist.Add(m_effectlist[i]);
                }
            }
        }
        private void InvokeAttribute(Dictionary<int, float> dirlist, int type)
        {
            foreach (KeyValuePair<int, float> item in dirlist)
            {
                // Stays null when the base physical attack cannot be read, and the attribute is
                // then skipped.
                DataValueComponet decorateData = null;
                // Hit is built with the base physical attack as a third argument, and a zero base
                // attack skips it.
                if (item.Key == (int)EACTORDATA.CTRD_HIT)
                {
                    int valueattack = 0;
                    if (Context.DynamicData.GetBaseValue((int)EACTORDATA.CTRD_PHYATK, ref valueattack))
                    {
                        if (valueattack == 0)
                        {
                            continue;
                        }
                        decorateData = DataCompentHelper.CreatDataComponet(type, (int)item.Value, valueattack);
                    }
                }
                else
                {
                    // The cast truncates the total, so 12.7 becomes 12.
                    decorateData = DataCompentHelper.CreatDataComponet(type, (int)item.Value);
                }
                if (decorateData == null)
                {
                    continue;
                }
                // Neither the returned flag nor the decorator is kept, so this controller holds
                // nothing with which to remove these decorators later.
                if (Context.DynamicData.AddDataDecorate(item.Key, decorateData))
                {
                }
            }
        }
	}

}
