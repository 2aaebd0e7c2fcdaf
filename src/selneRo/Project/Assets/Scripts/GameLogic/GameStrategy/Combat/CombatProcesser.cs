/*
 * Works out normal-attack damage through a chain of processers backed by Lua, then turns landed
 * damage into a heal for the attacker. Each CombatBaseProcesser subclass holds a Lua state loaded
 * from a script package. Its Process pushes its parameter fields onto that state in a fixed order
 * and reads back one integer. CombatNormalAttackCmpl.Process finds the attacker and defender and
 * reads their dynamic attributes. It then asks CombatStrategy.ProcessCombat for the AD, total and
 * final stages in that order, each result feeding the next stage, and writes the outcome into the
 * DamageInfo. NotifyProcess later reads the stored damage and requests a heal through one shared
 * HealParam.
 */
using System;
using selneRo.GameLogic.Helper;
using xGameUtility.Unilua;
using xGameUtility.UniluaManager;
using xGameUtility;
using xGameUtility.Helper;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using selneRo.Project.Assets.Scripts.GameLogic.Helper;
using selneRo.Project.Assets.Scripts.LevelScript.LevelUtility;
using xGameData.Charactor;
using static xGameData.Charactor.CharactorDataDefine;
using selneRo.Project.Assets.Scripts.GameLogic.Skill.SkillEffect.Invokers;
using selneRo.Project.Assets.Scripts.DataManager.SkillEffect;
using xGameData.SkillEffect;

namespace selneRo.Project.Assets.Scripts.GameLogic.GameStrategy.Combat
{
    /// <summary>
    /// Input for the AD and AP processers. Subclasses add the fields for the total and final
    /// stages. The protected constructor means outside code gets a base instance only through
    /// AutoCreate.
    /// </summary>
    public class CombatBaseProcesserParam
    {
        public int AttackerID;
        public int AttackRoleID;
        public int DefencerID;
        public int DefencerRoleID;
        public int SkillEffectID;
        public float DistanceWithDefencer = 100f;
        public int SkillDamage;
        public int SkillEffectPentr;
        public int SkillEffectPentrRate;
        public int addProperites;
        public int addvalue;
        protected CombatBaseProcesserParam()
        {
            
        }
        
        /// <summary>
        /// A single shared object. Every AutoCreate call resets and returns this same instance, so
        /// a param obtained earlier is overwritten by the next call and must not be held across
        /// calls.
        /// </summary>
        private static CombatBaseProcesserParam _Instance = new CombatBaseProcesserParam();
        public static CombatBaseProcesserParam AutoCreate(int iAttackerID , int iDefencerID)
        {
            _Instance.Clear();
            _Instance.AttackerID = iAttackerID;
            _Instance.DefencerID = iDefencerID;
            return _Instance;
        }

        /// <summary>
        /// Resets the skill fields, the appended attribute pair and the distance to 100.
        /// AttackRoleID and DefencerRoleID keep their previous values, so each caller must assign
        /// them after AutoCreate.
        /// </summary>
        private void Clear()
        {
            SkillEffectID = 0;
            SkillDamage = 0;
            SkillEffectPentr = 0;
            SkillEffectPentrRate = 0;
            DistanceWithDefencer = 100f;
            addvalue = 0;
            addProperites = 0;
        }
    }
    public abstract class CombatBaseProcesser
    {
        protected CombatBaseProcesser()
        {
            
        }
        
        /// <summary>
        /// Gets the Lua state for scriptName from the package through UniluaManager, then opens the
        /// SLuaHelper library on it. FuncName is the global that each Process call looks up.
        /// </summary>
        public CombatBaseProcesser(string scriptName, string FuncName):this()
        {
            m_strLuaName = scriptName;
            m_strFuncName = FuncName;
            m_luaState = TSingleton<UniluaManager>.GetInstance().GetStateFromPackage(m_strLuaName, LuaHelper.LIB_NAME);
            SLuaHelper.OpenLib(m_luaState);
        }

        /// <summary>
        /// Implementations return false when the param has the wrong type, when there is no Lua
        /// state, or when a Lua call throws. Otherwise they return true with the integer read from
        /// the Lua stack.
        /// </summary>
        public abstract bool Process(CombatBaseProcesserParam inputParam, out int iResult);

        private xGameLuaMgr m_luaState;
        protected xGameLuaMgr Lua
        {
            get { return m_luaState; }
        }

        private string m_strLuaName = string.Empty;
        private string m_strFuncName = string.Empty;
        public string FuncName
        {
            get { return m_strFuncName; }
        }

        public string FileName
        {
            get { return m_strLuaName; }
        }
    };

    public class CombatADProcesser : CombatBaseProcesser
    {
        protected CombatADProcesser()
        {}
        public CombatADProcesser(string strScript, string strFuncName)
            :base(strScript, strFuncName)
        {
        }

        /// <summary>
        /// Pushes the global named FuncName and then eleven values in a fixed order. The four IDs
        /// and SkillEffectID go as integers and the other six fields as numbers. Stack index 1 is
        /// then read as the integer result and one value is popped. Reordering these pushes changes
        /// the stack position of every later value.
        /// </summary>
        public override bool Process(CombatBaseProcesserParam inputParam, out int iResult)
        {
            // The parameter is already declared as CombatBaseProcesserParam, so this cast yields
            // null only when inputParam is null.
            CombatBaseProcesserParam param = inputParam as CombatBaseProcesserParam;
            if (param == null)
            {
                iResult = 0;
                return false;
            }

            if (Lua == null)
            {
                iResult = 0;
                return false;
            }

            try
            {
                Lua.GetGlobal(FuncName);

                Lua.PushInteger(param.AttackerID);
                Lua.PushInteger(param.AttackRoleID);
                Lua.PushInteger(param.DefencerID);
                Lua.PushInteger(param.DefencerRoleID);
                Lua.PushInteger(param.SkillEffectID);
                Lua.PushNumber(param.DistanceWithDefencer);
                Lua.PushNumber(param.SkillDamage);
                Lua.PushNumber(param.SkillEffectPentr);
                Lua.PushNumber(param.SkillEffectPentrRate);
                Lua.PushNumber(param.addProperites);
                Lua.PushNumber(param.addvalue);

                iResult = Lua.ToInteger(1);

                Lua.Pop(1);
            }
            catch (Exception e)
            {
                iResult = 0;
                DevDebug.LogError(string.Format("Implement lua {0} function {1} failed", FileName, FuncName));
                return false;
            }

            return true;
        }
    }
    public class CombatAPProcesser : CombatBaseProcesser
    {
        protected CombatAPProcesser()
        {}
        public CombatAPProcesser(string strScript, string strFuncName)
            :base(strScript, strFuncName)
        {
        }

        /// <summary>
        /// Same sequence as the AD processer but without the two role IDs. It pushes three integers
        /// (attacker, defender, skill effect) and then six numbers, nine values after the global.
        /// </summary>
        public override bool Process(CombatBaseProcesserParam inputParam, out int iResult)
        {
            CombatBaseProcesserParam param = inputParam as CombatBaseProcesserParam;
            if (param == null)
            {
                iResult = 0;
                return false;
            }

            if (Lua == null)
            {
                iResult = 0;
                return false;
            }

            try
            {
                Lua.GetGlobal(FuncName);

                Lua.PushInteger(param.AttackerID);
                Lua.PushInteger(param.DefencerID);
                Lua.PushInteger(param.SkillEffectID);
                Lua.PushNumber(param.DistanceWithDefencer);
                Lua.PushNumber(param.SkillDamage);
                Lua.PushNumber(param.SkillEffectPentr);
                Lua.PushNumber(param.SkillEffectPentrRate);
                Lua.PushNumber(param.addProperites);
                Lua.PushNumber(param.addvalue);

                iResult = Lua.ToInteger(1);

                Lua.Pop(1);
            }
            catch (Exception e)
            {
                iResult = 0;
                DevDebug.LogError(string.Format("Implement lua {0} function {1} failed", FileName, FuncName));
                return false;
            }

            return true;
        }
    }

    /// <summary>
    /// Extra inputs for the total-damage stage. Critical is filled as a 0/1 flag, and AD carries
    /// the AD-stage result.
    /// </summary>
    public class CombatTotalProcesserParam : CombatBaseProcesserParam
    {
        public int Critical;
        public int AD;
        public int AP;
        public int CriticalTimes;
        public int SkillCriticalTimes;
        public CombatTotalProcesserParam()
        {
            
        }
    }

    public class CombatTotalProcesser : CombatBaseProcesser
    {
        protected CombatTotalProcesser()
        { }
        public CombatTotalProcesser(string strScript, string strFuncName)
            : base(strScript, strFuncName)
        {
        }

        /// <summary>
        /// Requires a CombatTotalProcesserParam, and a plain base param makes the cast yield null
        /// and return false. It pushes eight integers (the two IDs, the critical flag, both
        /// critical multipliers, AD, AP and the skill effect), then the distance as a number.
        /// </summary>
        public override bool Process(CombatBaseProcesserParam inputParam, out int iResult)
        {
            iResult = 0;

            CombatTotalProcesserParam param = inputParam as CombatTotalProcesserParam;
            if (param == null)
            {
                return false;
            }

            if (Lua == null)
            {
                iResult = 0;
                return false;
            }

            try
            {
                Lua.GetGlobal(FuncName);

                Lua.PushInteger(param.AttackerID);
                Lua.PushInteger(param.DefencerID);
                Lua.PushInteger(param.Critical);
                Lua.PushInteger(param.CriticalTimes);
                Lua.PushInteger(param.SkillCriticalTimes);
                Lua.PushInteger(param.AD);
                Lua.PushInteger(param.AP);
                Lua.PushInteger(param.SkillEffectID);
                Lua.PushNumber(param.DistanceWithDefencer);

                iResult = Lua.ToInteger(1);

                Lua.Pop(1);
            }
            catch (Exception e)
            {
                DevDebug.LogError(string.Format("Implement lua {0} function {1} failed", FileName, FuncName));
                return false;
            }

            return true;
        }
    }

    /// <summary>
    /// Inputs for the final-damage stage. TotalDamage carries the total-stage result, and the other
    /// fields are bonuses and rates read from the attacker.
    /// </summary>
    public class CombatFinalProcesserParam : CombatBaseProcesserParam
    {
        public int TotalDamage;
        public int TotalDamageAdded;
        public int SkillDamageAdded;
        public int TotalDamageRate;
        public int TotalSkillDamageRate;
        public int RealDamage;
        public int SkillRealDamage;

        public CombatFinalProcesserParam()
        { }
    }

    public class CombatFinalProcesser : CombatBaseProcesser
    {
        protected CombatFinalProcesser()
        { }
        public CombatFinalProcesser(string strScript, string strFuncName)
            : base(strScript, strFuncName)
        {
        }

        /// <summary>
        /// Requires a CombatFinalProcesserParam. It pushes ten integers, the two IDs first and
        /// TotalDamage and SkillEffectID last, then the distance as a number. iResult stays 0 for a
        /// wrong param type or a missing Lua state.
        /// </summary>
        public override bool Process(CombatBaseProcesserParam inputParam, out int iResult)
        {
            iResult = 0;

            CombatFinalProcesserParam param = inputParam as CombatFinalProcesserParam;
            if (param == null)
            {
                return false;
            }

            if (Lua == null)
            {
                iResult = 0;
                return false;
            }

            try
            {
                Lua.GetGlobal(FuncName);

                Lua.PushInteger(param.AttackerID);
                Lua.PushInteger(param.DefencerID);
                Lua.PushInteger(param.TotalDamageAdded);
                Lua.PushInteger(param.SkillDamageAdded);
                Lua.PushInteger(param.TotalDamageRate);
                Lua.PushInteger(param.TotalSkillDamageRate);
                Lua.PushInteger(param.RealDamage);
                Lua.PushInteger(param.SkillRealDamage);
                Lua.PushInteger(param.TotalDamage);
                Lua.PushInteger(param.SkillEffectID);
                Lua.PushNumber(param.DistanceWithDefencer);
                

                iResult = Lua.ToInteger(1);

                Lua.Pop(1);
            }
            catch (Exception e)
            {
                DevDebug.LogError(string.Format("Implement lua {0} function {1} failed", FileName, FuncName));
                return false;
            }

            return true;
        }
    }


    /// <summary>
    /// Static entry points for normal-attack damage and the heal that follows it. One HealParam
    /// object is shared by every heal request.
    /// </summary>
    class CombatNormalAttackCmpl
    {
        /// <summary>
        /// Reused for every heal request, so its fields hold the values of the latest NotifyProcess
        /// call. NotifyProcess sets the type and method itself, so it does not depend on an
        /// instance having been constructed.
        /// </summary>
        static HealParam m_healParam = new HealParam();
        public CombatNormalAttackCmpl()
        {
            m_healParam.healType = HealParam.HealType.HP;
            m_healParam.healMethod = HealParam.HealMethod.FIX_VALUE;
        }

        /// <summary>
        /// Fills info.iDamage, info.bCritical and info.eSourceIDType and returns true only after
        /// every stage succeeds. A missing character, a shared team, a failed state or attribute
        /// lookup, a failed Lua stage or a failed penetration roll returns false. Each of these
        /// cases leaves those fields untouched.
        /// </summary>
        public static bool Process(DamageInfo info)
        {
            DynamicCharactor att = DynamicCharactorMgr.GetInstance().FindCharactor(info.iAttackID);
            if (att == null)
            {
                return false;
            }
            DynamicCharactor def = DynamicCharactorMgr.GetInstance().FindCharactor(info.iDefencerID);
            if (def == null)
            {
                return false;
            }

            // Characters on the same team never take damage through this path.
            if (att.TeamID == def.TeamID)
            {
                return false;
            }

            //眩晕不能普攻
            bool bXuanYun = false;
            // Continues only when the AS_NORMALATTACK state query succeeds and reports true. A
            // failed query or a false flag ends the attack with no damage.
            if (!att.GetState(EACTIONSTATE.AS_NORMALATTACK, out bXuanYun))
            {
                return false;
            }

            if (!bXuanYun)
            {
                return false;
            }

            // The defender must pass ActorCanBeAttack for this source ID before any value is
            // computed.
            if (!CharactorHelper.ActorCanBeAttack(def, true, info.iSourceID))
            {
                return false;
            }
			
			//取一次攻击时的所有数据，如果伤害是延后的，不会随属性改变而改变
            int iAD = 0;
            // AutoCreate returns the shared param, so the role IDs are set here after its reset.
            CombatBaseProcesserParam param = CombatBaseProcesserParam.AutoCreate(att.InstanceID, def.InstanceID);
            param.SkillEffectID = info.iSourceID;
            param.AttackRoleID = att.staticData.RoleID;
            param.DefencerRoleID = def.staticData.RoleID;
            // The distance is computed from both positions together with each collider radius.
            param.DistanceWithDefencer = xGameObjectUtility.DistanceWithBound(att.transform.position, att.colliderRaidus, def.transform.position, def.colliderRaidus);
            param.addProperites = info.iappendattribute;
            param.addvalue = info.iappendattributevalue;
            // First stage: the AD value for this pair of role types. It feeds AD in the total
            // stage.
            if (!TSingleton<CombatStrategy>.GetInstance().ProcessCombat(
                (int)att.staticData.RoleType,
                (int)def.staticData.RoleType,
                CombatProcesserType.CombatADProcesser,
                param,
                out iAD))
            {
                DevDebug.LogError("calculate ad failed");
                return false;
            }

            int iTotalDamageAdded = 0;
            // Each GetAddValue call passes info's appended attribute ID and value along with the
            // attribute. Any failed lookup logs and aborts the whole attack.
            if (!att.DynamicData.GetAddValue((int)(EACTORDATA.ACTOR_DATA_TOTAL_DAMAGE_ADDED), info.iappendattribute, info.iappendattributevalue, out iTotalDamageAdded))
            {
                DevDebug.LogError("defencer can not find property ");
                return false;
            }

            int iDamageRate = 0;
            if (!def.DynamicData.GetAddValue((int)(EACTORDATA.ACTOR_DATA_DAMAGE_RATE), info.iappendattribute, info.iappendattributevalue, out iDamageRate))
            {
                DevDebug.LogError("defencer can not find property ");
                return false;
            }

            int iCriticalOdds = 0;
            if (!att.DynamicData.GetAddValue((int)(EACTORDATA.ACTOR_DATA_CRITICAL_RATE), info.iappendattribute, info.iappendattributevalue, out iCriticalOdds))
            {
                DevDebug.LogError(string.Format("attacker {0} find property {1} failed", att.InstanceID, (int)(EACTORDATA.ACTOR_DATA_CRITICAL_RATE))); ;
                return false;
            }
            bool bIsCritical = false;

            // UnityEngine.Random.Range with int bounds excludes the upper bound, so the roll is 1
            // to 9999. When info.bCritical is preset, the hit is critical and skips the roll, the
            // state check and the hero/doll rule.
            int iRandom = UnityEngine.Random.Range(1, 10000);
            if (info.bCritical)
            {
                bIsCritical = true;
            }
            else
            {
                // Example: an iCriticalOdds of 2500 lets rolls 1 to 2500 through. A passing roll
                // still needs the skill effect to allow criticals, and when oData is null after
                // the lookup the critical is granted.
                if (iRandom <= iCriticalOdds)
                {
                    SkillEffectData oData;
                    if (!TSingleton<SkillEffectDataManager>.GetInstance().GetData(info.iSourceID, out oData))
                    {

                    }
                    if (null == oData || oData.IsCanCritical)
                    {
                        bIsCritical = true;
                    }
                }
                bool bNiuQu = false;
                // When the AS_STRENGTHEN_CRITICAL query succeeds and reports true, the hit becomes
                // critical whatever the roll was.
                if(att.GetState(EACTIONSTATE.AS_STRENGTHEN_CRITICAL, out bNiuQu))
                {
                    if(bNiuQu)
                    {
                        bIsCritical = true;
                    }
                }
                // Against HERO or DOLL role types, a critical from the roll or from the state is
                // cancelled.
                if (bIsCritical)
                {
                    if (def.staticData.RoleType == EACTORROLETYPE.ACTOR_ROLE_TYPE_HERO || def.staticData.RoleType == EACTORROLETYPE.ACTOR_ROLE_TYPE_DOLL)
                    {
                        bIsCritical = false;
                    }
                }
            }
            int iCriticaltimes = 0;
            if (!att.DynamicData.GetAddValue((int)(EACTORDATA.ACTOR_DATA_CRITICAL_TIMES), info.iappendattribute, info.iappendattributevalue, out iCriticaltimes))
            {
                DevDebug.LogError(string.Format("attacker {0} find property {1} failed", att.InstanceID, (int)(EACTORDATA.ACTOR_DATA_CRITICAL_TIMES)));
                return false;
            }

            int iSkillCriticalTimes = 0;
            if (!att.DynamicData.GetAddValue((int)(EACTORDATA.ACTOR_DATA_SKILL_CRITICAL_RATE), info.iappendattribute, info.iappendattributevalue, out iSkillCriticalTimes))
            {
                DevDebug.LogError(string.Format("attacker {0} find property {1} failed", att.InstanceID, (int)(EACTORDATA.ACTOR_DATA_SKILL_CRITICAL_RATE)));
                return false;
            }


            // iMagicDamage stays 0, so the total stage receives AP as 0 for normal attacks.
            int iMagicDamage = 0;
            int iTotalDamage = 0;

            int iCriticalTimes = 0;
            // The CRITICAL_DAMAGE value becomes CriticalTimes in the total stage, and
            // SkillCriticalTimes is sent as 0.
            if (!att.DynamicData.GetAddValue((int)(EACTORDATA.ACTOR_DATA_CRITICAL_DAMAGE), info.iappendattribute, info.iappendattributevalue, out iCriticalTimes))
            {
                DevDebug.LogError(string.Format("attacker {0} find property {1} failed", att.InstanceID, (int)(EACTORDATA.ACTOR_DATA_CRITICAL_DAMAGE)));
                return false;
            }
            // A new object rather than the shared AutoCreate instance. Its distance is recomputed
            // from the current positions.
            CombatTotalProcesserParam totalParam = new CombatTotalProcesserParam();
            totalParam.AttackerID = att.InstanceID;
            totalParam.DefencerID = def.InstanceID;
            totalParam.SkillEffectID = info.iSourceID;
            totalParam.DistanceWithDefencer = xGameObjectUtility.DistanceWithBound(att.transform.position, att.colliderRaidus, def.transform.position, def.colliderRaidus);
            totalParam.Critical = bIsCritical? 1:0;
            totalParam.CriticalTimes = iCriticalTimes;
            totalParam.SkillCriticalTimes = 0;
            totalParam.AD = iAD;
            totalParam.AP = iMagicDamage;
            if (!TSingleton<CombatStrategy>.GetInstance().ProcessCombat(
                (int)att.staticData.RoleType,
                (int)def.staticData.RoleType,
                CombatProcesserType.CombatTotalProcesser,
                totalParam,
                out iTotalDamage))
            {
                DevDebug.LogError(string.Format("Calculate {0} failed", "total damage"));
                return false;
            }
            // The final-damage bonus and the total-damage ratio become TotalDamageAdded and
            // TotalDamageRate in the final stage.
            int iFinalDamageAdded = 0;
            if (!att.DynamicData.GetAddValue((int)(EACTORDATA.ACTOR_DATA_FINAL_DAMAGE_ADDED), info.iappendattribute, info.iappendattributevalue, out iFinalDamageAdded))
            {
                DevDebug.LogError(string.Format("attacker {0} find property {1} failed", att.InstanceID, (int)(EACTORDATA.ACTOR_DATA_FINAL_DAMAGE_ADDED)));
                return false;
            }
            int iTotalDamageRate = 0;
            if (!att.DynamicData.GetAddValue((int)(EACTORDATA.ACTOR_DATA_TOTAL_DAMAGE_RATIO), info.iappendattribute, info.iappendattributevalue, out iTotalDamageRate))
            {
                DevDebug.LogError(string.Format("attacker {0} find property {1} failed", att.InstanceID, (int)(EACTORDATA.ACTOR_DATA_TOTAL_DAMAGE_RATIO)));
                return false;
            }
            int iPenetration = 0;
            if (!att.DynamicData.GetAddValue((int)(EACTORDATA.ACTOR_DATA_AD_PENETRATION), info.iappendattribute, info.iappendattributevalue, out iPenetration))
            {
                DevDebug.LogError(string.Format("attacker {0} find property {1} failed", att.InstanceID, (int)(EACTORDATA.ACTOR_DATA_AD_PENETRATION)));
                return false;
            }

            // A second roll of 1 to 9999 gates the final stage, which continues only when the roll
            // is below iPenetration. Example: a value of 3000 lets rolls 1 to 2999 through. Any
            // other roll returns false with no damage written.
            iRandom = UnityEngine.Random.Range(1, 10000);
            if (iRandom >= iPenetration)
            {
                return false;
            }

            int iFinalDamage = 0;

            // The skill-damage, skill-rate and real-damage fields are sent as 0 here. TotalDamage
            // carries the total-stage result.
            CombatFinalProcesserParam finalParam = new CombatFinalProcesserParam();
            finalParam.AttackerID = att.InstanceID;
            finalParam.DefencerID = def.InstanceID;
            finalParam.SkillEffectID = info.iSourceID;
            finalParam.DistanceWithDefencer = xGameObjectUtility.DistanceWithBound(att.transform.position, att.colliderRaidus, def.transform.position, def.colliderRaidus);
            finalParam.TotalDamageAdded = iFinalDamageAdded;
            finalParam.SkillDamageAdded = 0;
            finalParam.TotalDamageRate = iTotalDamageRate;
            finalParam.RealDamage = 0;
            finalParam.TotalSkillDamageRate = 0;
            finalParam.SkillRealDamage = 0;
            finalParam.TotalDamage = iTotalDamage;

            if (!TSingleton<CombatStrategy>.GetInstance().ProcessCombat(
                (int)att.staticData.RoleType,
                (int)def.staticData.RoleType,
                CombatProcesserType.CombatFinalProcesser,
                finalParam,
                out iFinalDamage))
            {
                DevDebug.LogError(string.Format("Calculate {0} failed", "final damage"));
                return false;
            }

            info.iDamage = iFinalDamage;
            // The computed flag overwrites bCritical, and it is true whenever the flag was preset
            // on entry.
            info.bCritical = bIsCritical;
            info.eSourceIDType = EDamageType.AD_DAMAGE;

            return true;
        }

        /// <summary>
        /// Heals the attacker by a share of info.iDamage, so it needs a DamageInfo already filled
        /// by Process. It does nothing when info or either character is missing, when the attacker
        /// is not alive, or when the defender is a DOLL or HERO.
        /// </summary>
        public static void NotifyProcess(DamageInfo info)
        {
            if (info == null)
            {
                return;
            }

            DynamicCharactor att = DynamicCharactorMgr.GetInstance().FindCharactor(info.iAttackID);
            if (att == null)
            {
                return;
            }

            if (!att.Alive.Value)
            {
                return;
            }

            DynamicCharactor def = DynamicCharactorMgr.GetInstance().FindCharactor(info.iDefencerID);
            if (def == null)
            {
                return;
            }

            if (def.staticData.RoleType == EACTORROLETYPE.ACTOR_ROLE_TYPE_DOLL || def.staticData.RoleType == EACTORROLETYPE.ACTOR_ROLE_TYPE_HERO)
            {
                return;
            }
            int iValue = 0;
            // The value of attribute 2461 is treated as a percentage of the dealt damage.
            att.DynamicData.GetValue(2461, out iValue);
            // Example: a value of 20 with 150 damage gives 0.2 × 150 = 30. The int cast below
            // drops any fraction, so small results can become 0.
            float fValue = iValue / 100.0f* info.iDamage;
            
           
            
            // The shared static HealParam is refilled before each request. Raiser and target are
            // both the attacker, healMaxValue equals healValue, and sourcetype records the
            // defender's role type.
            m_healParam.healType = HealParam.HealType.HP;
            m_healParam.healMethod = HealParam.HealMethod.FIX_VALUE;
            m_healParam.healValue = (int)fValue;
            m_healParam.healMaxValue = m_healParam.healValue;
            m_healParam.raiser = att;
            m_healParam.sourcetype = def.staticData.RoleType;
            m_healParam.healTarget = att;
            m_healParam.skillEffectId = info.iSourceID;
            TSingleton<CombatStrategy>.GetInstance().RequestHeal(m_healParam);
        }
    }
}
