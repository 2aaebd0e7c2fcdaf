/*
 * Turns a hero's gem inscriptions into attribute decorators on its character, and fires one frame
 * effect on that character when combat starts. Setting a non-null Context runs the whole setup. It
 * registers the combat-start listener, picks inscriptions and effect ID from the combat data in
 * PvP or from the chosen gem page otherwise, sums each inscription's modifiers per attribute, and
 * then adds the decorators at once. The summed dictionaries are shared by setup and the attribute
 * step, so Reset, Dispose or Clear must empty them before the character is set again.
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
using selneRo.GameLogic.Others.GemSystem;
using selneRo.Project.Assets.Scripts.LevelScript.LevelUtility;
using EACTORDATA = xGameData.Charactor.CharactorDataDefine.EACTORDATA;

namespace selneRo.Project.Assets.Scripts.GameLogic.ConcreteController.SuitController
{	
    /// <summary>
    /// 铭文系统
    /// </summary>
    public class InscriptionController : TPoolClass<InscriptionController>, IController<DynamicCharactor>,IClear,IDisposable2
	{
        /// <summary>
        /// This controller reads gem inscriptions and one frame effect from the gem page or the
        /// combat data.
        /// </summary>
        private DynamicCharactor m_context = null;
        /// <summary>
        /// 0 means no effect; invokeeffect fires nothing then.
        /// </summary>
        private int m_effectid = 0;
		/// <summary>
		/// This field is reassigned rather than filled, so the clears in Reset, Dispose and Clear
		/// act on whichever list object was last assigned to it.
		/// </summary>
		private List<CharInscription> m_inslist = new List<CharInscription>();//铭文集合
        /// <summary>
        /// Replaced by the lookup on every context set, and set to null by Clear; the PvE branch
        /// reads its HeadFrame, so the lookup must succeed first.
        /// </summary>
        private CombatCharInfo m_combatinfo = new CombatCharInfo();
        /// <summary>
        /// Keyed by attribute ID, with float sums across all inscriptions that are truncated only
        /// when the decorator is built. _OnSetContext adds to whatever is already here, so without
        /// a Reset, Dispose or Clear in between, a second context would stack on the first totals.
        /// </summary>
        private Dictionary<int, float> m_AddValue_attributelist = new Dictionary<int, float>();//加值集合
        private Dictionary<int, float> m_BasicValue_attributelist = new Dictionary<int, float>();//百分比万分比赋值
        /// <summary>
        /// EFFECT-type modifier IDs are collected here but never fired in the shown code.
        /// </summary>
        private List<int> m_skilllist = new List<int>();//技能解锁集合
		/////////////////////////////////////////////////////////////////////////////////////

        public InscriptionController() 
        {
            
		}
		// implement IController
		public void Save(BinaryWriter bw)
		{}

		/// <summary>
		/// Nothing is read or written, so this controller keeps no saved state and rebuilds
		/// everything from the context.
		/// </summary>
		public bool Load(BinaryReader br)
        {
			return true;
        }
		
        /// <summary>
        /// Each non-null assignment reruns the full setup, including registering the combat-start
        /// listener again.
        /// </summary>
        public DynamicCharactor Context
		{
			set
			{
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
		
		public bool Enable
		{
			set;
			get;
		}
		
		/// <summary>
		/// Only the inscription list and attribute sums are emptied; m_effectid, m_skilllist and
		/// the listener stay as they are.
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
		}
		
		public int Update(float fElpaseTime)
		{
			return 0;
		}
		
		public int FixedUpdate(float fElpaseTime)
		{
			return 0;
		}
		
		/// <summary>
		/// The listener is removed first so a recycled instance no longer fires this hero's effect;
		/// m_effectid and m_skilllist are not reset here.
		/// </summary>
		public void Dispose(bool bShouldRecycle)
        {
            //注销战斗开始回调
            TSingleton<LevelEventManager>.GetInstance().RemoveEventListener(LevelEventDefine.ELE_COMBAT_START, _OnBattleStart);
			if (m_inslist!=null)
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
			// The setter ignores null, so m_context keeps its value until Clear runs.
			Context = null;
			
			if (bShouldRecycle)
			{
				TPoolClass<InscriptionController>.Recycle(this);
			}
		}
		
		/// <summary>
		/// Unlike Dispose, this nulls m_context and zeroes the effect ID, but it leaves the
		/// combat-start listener registered.
		/// </summary>
		public void Clear()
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
            m_combatinfo = null;
			m_context = null;
            m_effectid = 0;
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
            //注册战斗开始回调
            TSingleton<LevelEventManager>.GetInstance().AddEventListener(LevelEventDefine.ELE_COMBAT_START, _OnBattleStart);

            // The lookup uses the character's team and static role ID, so two characters with the
            // same pair share one combat info.
            m_combatinfo = TSingleton<CombatDataRemoteManager>.GetInstance().GetComBatCharByHero(context.TeamID, context.staticData.RoleID);
            if (m_combatinfo == null)
            {
                DevDebug.LogError("info is NUll");
                // Without combat info no attributes or effect are applied, but the listener added
                // above remains.
                return;
            }
            if (TSingleton<CombatDataRemoteManager>.GetInstance().comBatModel == CombatModel.PVP)
            {
                // In PvP the inscriptions and effect come from the combat data; otherwise from the
                // local gem page.
                m_inslist = m_combatinfo.CombatInsList;
                // This is set before the inscription loop, so even an empty list leaves an effect
                // ready for combat start.
                m_effectid = m_combatinfo.EffectID;
            }
            else
            {
                // Uses the currently chosen gem page, not one tied to this hero.
                int pageIndex = TSingleton<GemSystem>.GetInstance().pageMgr.chooseGemPage;
                GemPageInfo pageInfo = TSingleton<GemSystem>.GetInstance().pageMgr.GetPage(pageIndex);
                if (pageInfo == null)
                {
                    // Returning here leaves m_effectid at whatever it held before, 0 after Clear,
                    // and applies no attributes.
                    return;
                }

                // This list is replaced, not filled, so no Clear is needed first.
                m_inslist = pageInfo.GetCharGemList();
                // The frame effect depends on the hero's head frame in the combat info.
                m_effectid = pageInfo.GetEffectID(m_combatinfo.HeadFrame);
            }
            // With no inscriptions the attribute step is skipped, but any effect ID already chosen
            // still fires at combat start.
            if (m_inslist == null || m_inslist.Count <= 0)
            {
                return;
            }
            for (int i = 0; i < m_inslist.Count; i++)
            {
                // An ItemID of 0 is skipped, as is any ID the prop manager cannot resolve.
                if (m_inslist[i].ItemID == 0)
                {
                    continue;
                }
                selneRo.Project.Assets.Scripts.Prop.GameProp.ConcreteProp.BattleProp prop = TSingleton<selneRo.Project.Assets.Scripts.Prop.GameProp.ConcreteProp.BattlePropManager>.GetInstance().GetData(m_inslist[i].ItemID);
                if (prop == null)
                {
                    continue;
                }
                // One inscription can carry several modifier IDs, and each one is looked up
                // separately; IDs with no modifier data are dropped.
                IList<int> modifiList = prop.Modifiers();
                for (int j = 0; j < modifiList.Count;j ++)
                {
                    xGameEngine.DataComponet.AttributeModifierData modifierData = TSingleton<selneRo.Project.Assets.Scripts.Prop.GameProp.AttributeModifier.AttributeModifierDataMgr>.GetInstance().GetData(modifiList[j]);
                    if (modifierData == null)
                    {
                        continue;
                    }

                    // ATTRIBUTE modifiers whose ModifyType is neither ADDVALUE nor PERCENT_BASE
                    // fall through both branches and are dropped.
                    if (modifierData.EffectType == xGameEngine.DataComponet.AttributeModifierData.MODIFIER_BASICEFFECT_TYPE.ATTRIBUTE)
                    {
                        if (modifierData.ModifyType == xGameEngine.DataComponet.AttributeModifierData.MODIFIER_MODIFY_TYPE.ADDVALUE)
                        {
                            if (m_AddValue_attributelist.ContainsKey(modifierData.ModifyTypeValue))
                            {
                                // Each modifier is scaled by the inscription's Duration as a
                                // percent, e.g. 40 with Duration 50 adds 20.
                                m_AddValue_attributelist[modifierData.ModifyTypeValue] += modifierData.EffectTypeValue * m_inslist[i].Duration / 100f;
                            }
                            else
                            {
                                m_AddValue_attributelist.Add(modifierData.ModifyTypeValue, modifierData.EffectTypeValue * m_inslist[i].Duration / 100f);
                            }
                        }
                        else if (modifierData.ModifyType == xGameEngine.DataComponet.AttributeModifierData.MODIFIER_MODIFY_TYPE.PERCENT_BASE)
                        {
                            if (m_BasicValue_attributelist.ContainsKey(modifierData.ModifyTypeValue))
                            {
                                m_BasicValue_attributelist[modifierData.ModifyTypeValue] += modifierData.EffectTypeValue * m_inslist[i].Duration / 100f;
                            }
                            else
                            {
                                m_BasicValue_attributelist.Add(modifierData.ModifyTypeValue, modifierData.EffectTypeValue * m_inslist[i].Duration / 100f);
                            }
                        }
                    }
                    else if (modifierData.EffectType == xGameEngine.DataComponet.AttributeModifierData.MODIFIER_BASICEFFECT_TYPE.EFFECT)
                    {
                        // Effect IDs are stored unscaled; the inscription's Duration plays no part
                        // here.
                        m_skilllist.Add(modifierData.ModifyTypeValue);
                    }
                }
            }
            // Attributes apply at context set; the effect waits for combat start.
            _ActiveAmuletAttribute();
        }
        private void _OnBattleStart(object sender, EventArgs e)
        {
            invokeeffect();
        }
        void _ActiveAmuletAttribute()
        {
            // 1 selects add-value decorators and 2 percent-base ones; this controller has no
            // ten-base kind.
            InvokeAttribute(m_AddValue_attributelist, 1);
            InvokeAttribute(m_BasicValue_attributelist, 2);
        }
        void invokeeffect()
        {
            //施加铭文效果
            SkillParam param = new SkillParam();
            param.raiser = Context;
            param.listTarget.Add(Context);
            param.loc = Context.transform.position;
            param.Targetloc = param.loc;
            // Each combat-start event invokes the effect again; nothing here checks whether the
            // character already has it, and the result is not used.
            if (m_effectid != 0 && TSingleton<SkillEffectInvoker>.GetInstance().InvokeEffect(m_effectid, param))
            {
            }
        }

        private void InvokeAttribute(Dictionary<int, float> dirlist, int type)
        {
            // Each summed attribute gets one decorator; the order follows the dictionary's
            // enumeration.
            foreach (KeyValuePair<int, float> item in dirlist)
            {
                DataValueComponet decorateData = null;
                if (item.Key == (int)EACTORDATA.CTRD_HIT)
                {
                    int valueattack = 0;
                    // Hit is built from base physical attack and is skipped when that is 0 or
                    // cannot be read.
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
                    // The scaled float is truncated, e.g. 20.7 becomes 20.
                    decorateData = DataCompentHelper.CreatDataComponet(type, (int)item.Value);
                }
                if (decorateData == null)
                {
                    continue;
                }
                // The added decorators are not recorded anywhere in this class, so nothing here
                // removes them from the character later.
                if (Context.DynamicData.AddDataDecorate(item.Key, decorateData))
                {
                }
            }
        }
	}

}
