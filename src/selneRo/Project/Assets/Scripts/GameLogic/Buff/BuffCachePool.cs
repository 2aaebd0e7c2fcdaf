/*
 * Keeps a pool of buff instances for each buff data ID, and builds new instances from a switch on
 * the buff type found in the skill effect data. GetBuff first pops from the pool for that ID. If
 * nothing comes back, it looks up the data, creates the matching class and registers a new pool
 * under the ID. RemoveBuff stops a buff and pushes it back into the pool for its own data ID, or
 * disposes it when that ID has no pool, and Dispose empties every pool. PostionStateSkill applies
 * each effect of a skill's current level as a buff on the role itself, but only when the role's
 * positive skill is of the passive-notice release type.
 */
using System;
using System.Collections.Generic;
using xGameData.SkillEffect;
using selneRo.Project.Assets.Scripts.GameLogic.Buff.Action.ConcreteBuff;
using selneRo.GameLogic.Buff.Action.ConcreteBuff;
using UnityEngine;

using xGameUtility;

namespace selneRo.Project.Assets.Scripts.GameLogic.Buff
{
    /// <summary>
    /// buff缓存池.
    /// </summary>
    public class BuffCachePool : TSingleton<BuffCachePool>, IDisposable
    {
        //有状态ID索引缓冲区
        Dictionary<int, CachePool<DynamicActorBuff>> m_dicPool = new Dictionary<int, CachePool<DynamicActorBuff>>();

        /// <summary>
        /// 获取buff
        /// </summary>
        /// <returns></returns>
        public DynamicActorBuff GetBuff(int iBuffDataID)
        {
            // The result is whatever _FindBuff yields. It is null when the data ID is unknown to
            // the skill effect data manager or its buff type has no case in CreateBuffType.
            DynamicActorBuff actorBuff = _FindBuff(iBuffDataID);
            if (actorBuff == null)
            {
                return null;
            }

            return actorBuff;
        }

        /// <summary>
        /// 销毁buff
        /// </summary>
        /// <param name="buff"></param>
        public void RemoveBuff(DynamicActorBuff buff)
        {
            if (buff == null)
                return;

            // Stop runs before the pool lookup, so the buff is stopped whether it ends up pooled
            // or disposed.
            buff.Stop();

            CachePool<DynamicActorBuff> pool = null;
            // The pool is found through the buff's own Data.ID. A buff whose ID never got a pool
            // through _FindBuff is disposed instead of kept.
            if (m_dicPool.TryGetValue(buff.Data.ID, out pool))
            {
                pool.Push(buff);
            }
            else
            {
                buff.Dispose();
            }
        }

        //释放内存
        public void Dispose()
        {
            // Each pool is disposed before the dictionary is cleared. The static Lua type table is
            // left as it is.
            foreach (KeyValuePair<int, CachePool<DynamicActorBuff>> iter in m_dicPool)
            {
                iter.Value.Dispose();
            }
            m_dicPool.Clear();
        }

        //查找buff，没有则创建
        DynamicActorBuff _FindBuff(int iBuffDataID)
        {
            // An instance from the existing pool is used before anything new is built.
            DynamicActorBuff buff = _FindBuffWithoutCreate(iBuffDataID);
            if (buff != null)
            {
                return buff;
            }

            // The create path runs only when the pop gave nothing back.
            buff = _CreateBuff(iBuffDataID);
            if (buff == null)
            {
                // If creation fails, no pool is registered for the ID, so a later call with the
                // same ID repeats the data lookup.
                return null;
            }

            // The new instance is pushed into a fresh pool and popped straight back out. The
            // caller gets the instance, and the ID now has a pool for RemoveBuff to return it to.
            // For example, the first GetBuff(5) with known data registers pool 5 and returns the
            // new buff. RemoveBuff then pushes it into pool 5, and the next GetBuff(5) pops that
            // same object.
            CachePool<DynamicActorBuff> pool = new CachePool<DynamicActorBuff>();
            pool.Push(buff);
            m_dicPool.Add(iBuffDataID, pool);
            return pool.Pop();
        }

        /// <summary>
        /// Returns null when the ID has no pool; otherwise it returns the result of that pool's
        /// Pop.
        /// </summary>
        DynamicActorBuff _FindBuffWithoutCreate(int iBuffDataID)
        {
            CachePool<DynamicActorBuff> bufferList = null;
            if (!m_dicPool.TryGetValue(iBuffDataID, out bufferList))
            {
                return null;
            }

            return bufferList.Pop();
        }

        /// <summary>
        /// Stores a string against a buff type in the static table and returns 1. Dictionary.Add
        /// throws if the same type is registered twice.
        /// </summary>
        public static int RegBuffTypeLua(int iBuffType, string s)
        {
            m_dicBuffTypeLua.Add(iBuffType, s);
            return 1;
        }

        /// <summary>
        /// This table is static, so it is shared by every BuffCachePool instance and is keyed by
        /// the numeric buff type.
        /// </summary>
        private static Dictionary<int, string> m_dicBuffTypeLua = new Dictionary<int, string>();

        /// <summary>
        /// Turns a numeric buff type into a new instance of its concrete buff class. Every call
        /// builds a fresh object, with no pooling at this level.
        /// </summary>
        public static DynamicActorBuff CreateBuffType(int iBuffType)
        {
            // The int is cast straight to EBuffEffectType, so any value with no matching case
            // falls through to default.
            switch ((SkillEffectDataDefine.EBuffEffectType)iBuffType)
            {
                case SkillEffectDataDefine.EBuffEffectType.EBEF_AP_DAMAE:
                    return new BuffBaseAction1();
                case SkillEffectDataDefine.EBuffEffectType.EBEF_AD_DAMAE:
                    return new BuffBaseAction2();
                case SkillEffectDataDefine.EBuffEffectType.EBEF_DEAD_RELIVE:
                       return new BuffBaseAction3();
                case SkillEffectDataDefine.EBuffEffectType.EBEF_CONTROL_LUA:
                       return new BuffBaseAction5();
                case SkillEffectDataDefine.EBuffEffectType.EBEF_ANGER:
                       return new BuffBaseAction15();

                //3.下面的C#脚本
                case SkillEffectDataDefine.EBuffEffectType.EBEF_LUA_SCRIPT:
                       return new BuffBaseAction19();
                case SkillEffectDataDefine.EBuffEffectType.EBEF_ARROW_FLY:
                       return new BuffBaseAction20();
                case SkillEffectDataDefine.EBuffEffectType.EBEF_MAGIC_SHIELD:
                        return new BuffBaseAction21();
                case SkillEffectDataDefine.EBuffEffectType.EBEF_INVINCIBLE:
                        return new BuffBaseAction27();
                case SkillEffectDataDefine.EBuffEffectType.EBEF_BACK_FLY:
                        return new BuffBaseAction29();
                case SkillEffectDataDefine.EBuffEffectType.EBEF_CHANGE_ACTION:
                        return new BuffBaseAction37();
                case SkillEffectDataDefine.EBuffEffectType.EBEF_DELAY_BUFF:
                        return new BuffBaseAction17();
                case SkillEffectDataDefine.EBuffEffectType.EBEF_ADVAMCE_ATTACK:
                        return new BuffBaseAction24();
                case SkillEffectDataDefine.EBuffEffectType.EBEF_TREASUREBOX:
                        return new BuffBaseAction12();
                case SkillEffectDataDefine.EBuffEffectType.EBEF_CHANGE_TERRAIN:
                        return new BuffBaseAction23();
                case SkillEffectDataDefine.EBuffEffectType.EBEF_JUMP_FLOOR:
                        return new BuffBaseAction33();
                case SkillEffectDataDefine.EBuffEffectType.EBEF_INVISIBLE:
                        return new BuffBaseAction6();
                case SkillEffectDataDefine.EBuffEffectType.EBEF_BOUNCE_CHAIN:
                        return new BuffBaseAction38();
                case SkillEffectDataDefine.EBuffEffectType.EBEF_MOVE_SPEED:
                        return new BuffBaseAction7();
                case SkillEffectDataDefine.EBuffEffectType.EBEF_REPEL:
                        return new BuffBaseAction11();
                case SkillEffectDataDefine.EBuffEffectType.EBEF_REMOVE_BUFF:
                        return new BuffBaseAction40();
                case SkillEffectDataDefine.EBuffEffectType.EBEF_SWEEP_LUA:
                         return new BuffBaseAction14();
                case SkillEffectDataDefine.EBuffEffectType.EBEF_GROUNDING_BIND:
                        return new BuffBaseAction46();
                case SkillEffectDataDefine.EBuffEffectType.EBEF_CHANGE_TEMPLATE:
                        return new BuffBaseAction47();
                case SkillEffectDataDefine.EBuffEffectType.EBEF_REVERT_CONTROL:
                        return new BuffBaseAction48();
                case SkillEffectDataDefine.EBuffEffectType.EBEF_CRISIS_CONTROL:
                        return new BuffBaseAction49();
                case SkillEffectDataDefine.EBuffEffectType.EBEF_INHERIT_ANGER:
                        return new BuffBaseAction50();
                case SkillEffectDataDefine.EBuffEffectType.EBEF_NOTOUCH_CONTROL:
                        return new BuffBaseAction51();
                case SkillEffectDataDefine.EBuffEffectType.EBEF_ATTRIBUTE_HALO:
                        return new BuffActionAttributeHalo();
                case SkillEffectDataDefine.EBuffEffectType.EBEF_HIGHLAND_HALO:
                        return new BuffBaseActionHighLand();
                case SkillEffectDataDefine.EBuffEffectType.EBEF_DOUBLE_ATTACK:
                        return new YiDoubleAttackBuff();
                case SkillEffectDataDefine.EBuffEffectType.EBEF_ATTR_INCREASE:
                        return new BuffBaseAction9();
                case SkillEffectDataDefine.EBuffEffectType.EBEF_SELF_TREASUREBOX:
                        return new BuffBaseAction18();
                case SkillEffectDataDefine.EBuffEffectType.EBEF_AGGRO:
                        return new BuffBaseAction26();
                case SkillEffectDataDefine.EBuffEffectType.EBEF_MASKER:
                        return new BuffBaseMaskerAction();
                case SkillEffectDataDefine.EBuffEffectType.EBEF_EFFECT_DIRECTTRIGGER:
                    return new BuffBaseAction42();
                case SkillEffectDataDefine.EBuffEffectType.EBEF_ACCELERATION_WALK:
                    return new BuffBaseAction43();
                case SkillEffectDataDefine.EBuffEffectType.EBEF_PLAY_GE:
                    return new BuffBaseAction1000();
                case SkillEffectDataDefine.EBuffEffectType.EBEF_COMBAT_TEXT:
                    return new BuffBaseAction1001();
                case SkillEffectDataDefine.EBuffEffectType.EBEF_PLAY_CMERA:
                    return new BuffBaseAction1002();
                case SkillEffectDataDefine.EBuffEffectType.EBEF_CHAIN_GRAD:
                    return new BuffBaseAction1003();
                case SkillEffectDataDefine.EBuffEffectType.EBEF_ADDITIONAL_ATK:
                    return new BuffBaseAction1004();
                case SkillEffectDataDefine.EBuffEffectType.EBEF_SET_CONCENTRATE:
                    return new BuffBaseAction1005();
                case SkillEffectDataDefine.EBuffEffectType.EBEF_CHANGNG_ACTIONNAME:
                    return new BuffBaseAction45();
                case SkillEffectDataDefine.EBuffEffectType.EBEF_MOVEENDBUFF:
                    return new BuffBaseAction52();
                case SkillEffectDataDefine.EBuffEffectType.EBEF_SET_GRAVITY:       //设置重力（模拟水下效果）
                    return new BuffAction30103();
                case SkillEffectDataDefine.EBuffEffectType.EBEF_TEST:
                    return new BuffAction30101();
                case SkillEffectDataDefine.EBuffEffectType.EBEF_ACCELERATION_BEAT:
                    return new BuffBaseAction1006();
                case SkillEffectDataDefine.EBuffEffectType.EBEF_UNIFORM_DRAG:
                    return new BuffBaseAction1007();
                case SkillEffectDataDefine.EBuffEffectType.EBEF_HIT_VIRTUAL:
                    return new BuffBaseAction1008();
                case SkillEffectDataDefine.EBuffEffectType.EBEF_DYNAMIC_ANIMTOR:
                    return new BuffBaseAction25();
                case SkillEffectDataDefine.EBuffEffectType.EBEF_JUMPFLOAT:
                    return new BuffBaseAction53();
                case SkillEffectDataDefine.EBuffEffectType.EBEF_FLOATWITHAOE:
                    return new BuffBaseAction54();
                case SkillEffectDataDefine.EBuffEffectType.EBEF_REVERTINVINCIBLE:
                    return new BuffBaseAction55();

                //老版本自定义buff
                case SkillEffectDataDefine.EBuffEffectType.EBEF_ACCELERATION_WALK_V2:
                    return new BuffAction21101();
                case SkillEffectDataDefine.EBuffEffectType.EBEF_TAOLU:
                    return new BuffAction21102();
                case SkillEffectDataDefine.EBuffEffectType.EBEF_DROP:
                    return new BuffBaseAction21603();
                case SkillEffectDataDefine.EBuffEffectType.EBEF_TIAN_YI:
                    return new BuffAction21604();                    
                case SkillEffectDataDefine.EBuffEffectType.EBEF_ATTENTION:
                    return new BuffBaseActionConcentrate();
                case SkillEffectDataDefine.EBuffEffectType.EBEF_BEHEMOTH:
                    return new BuffKillBlood();
                case SkillEffectDataDefine.EBuffEffectType.EBEF_DOUBLEHIT:
                    return new BuffAction21703();
                case SkillEffectDataDefine.EBuffEffectType.EBEF_DEATH_GUARD:
                    return new BuffAction21801();
                case SkillEffectDataDefine.EBuffEffectType.EBEF_PROTECT:
                    return new BuffAction20401();
                case SkillEffectDataDefine.EBuffEffectType.EBEF_STONEWALL:
                    return new BuffAction22102();
                case SkillEffectDataDefine.EBuffEffectType.EBEF_LIETOU:
                    return new BuffAction30401();
                case SkillEffectDataDefine.EBuffEffectType.EBEF_XUNJI:
                    return new BuffAction30701();
                case SkillEffectDataDefine.EBuffEffectType.EBEF_DEATH_SPECIAL:
                    return new BuffAction40301();
                case SkillEffectDataDefine.EBuffEffectType.EBEF_SGSCORPIONS:
                    return new BuffAction41001();
                case SkillEffectDataDefine.EBuffEffectType.EBEF_SWITCH_SKILL:
                    return new BuffActionSwitchSkill();
                case SkillEffectDataDefine.EBuffEffectType.EBEF_CANONBALL:
                    return new BuffAction43701();
                case SkillEffectDataDefine.EBuffEffectType.EBEF_ATTACKINTIMES:
                    return new BuffAction44504();                
                // A null here goes up through _CreateBuff to GetBuff, and no pool is created for
                // that ID.
                default:
                    return null;
            }
        }

        //创建具体buff
        protected DynamicActorBuff _CreateBuff(int iBuffDataID)
        {
            SkillEffectData pData = null;
            // The buff data ID is looked up first, and an unknown ID returns null before the type
            // switch is reached.
            if (!TSingleton<DataManager.SkillEffect.SkillEffectDataManager>.GetInstance().GetData(iBuffDataID, out pData))
            {
                return null;
            }

            // The class is picked from the data's BuffType, not from the ID. Several IDs can
            // therefore share one class while each still gets its own pool.
            return CreateBuffType((int)pData.BuffType);

        }
    }

    /// <summary>
    /// 状态技能;
    /// </summary>
    public class PostionStateSkill : IDisposable
    {
        /// <summary>
        /// The constructor and Dispose do nothing, and all the work is done by the static methods
        /// below.
        /// </summary>
        public PostionStateSkill()
        {

        }
        public void Dispose()
        {

        }

        /// <summary>
        ///请求状态技能;
        /// </summary>
        public static void RequestPostiveSkill(int skId, GameLogic.ConcreteCharactor.DynamicCharactor role)
        {
            // A null role is ignored without any lookup.
            if (role == null)
            {
                return;
            }
            // The release type is read from the role's staticData.PositiveSkill, not from skId.
            // skId is only used later to find the level and its effects.
            xGameData.Skill.SkillModel model = TSingleton<DataManager.SkillDataManager>.GetInstance().GetSkillModel(role.staticData.PositiveSkill);
            if (model == null)
            {
                return;
            }
            // Only PASSIVE_NOTICE goes on. A missing model or any other release type ends the
            // request without applying anything.
            if (model.ReleaseType == xGameData.Skill.SkillModelDefine.ESkillReleaseType.PASSIVE_NOTICE)
            {
                _ResquestSkill(skId, role);
            }
        }
        /// <summary>
        /// 请求技能
        /// </summary>
        private static void _ResquestSkill(int skId, GameLogic.ConcreteCharactor.DynamicCharactor role)
        {
            // Level 1 is the fallback when the role has no skill model for skId or that model's
            // level is null. For example, a role with skill level 3 uses level 3, and one without
            // the skill uses level 1.
            int level = 1;
            if (role == null)
            {
                return;
            }
            // level is read through .Value, so the null check guards the nullable field. The model
            // is fetched again on each access.
            if (role.GetSkillModelBySkillID(skId) != null && role.GetSkillModelBySkillID(skId).level != null)
            {
                level = role.GetSkillModelBySkillID(skId).level.Value;
            }
            // The level data is looked up by skill ID and level, and a missing entry stops the
            // request.
            xGameData.Skill.SkillLevel sLevel = TSingleton<DataManager.SkillDataManager>.GetInstance().GetSkillLevelModel(skId, level);
            if (sLevel == null)
            {
                return;
            }
            // Every effect slot of the level is visited, but only slots where GetSkillEffect
            // returns true apply a buff. The other slots are skipped.
            for (int i = 0; i < sLevel.SkillEffectCount; i++)
            {
                int id = 0;
                if (sLevel.GetSkillEffect(i, out id))
                {
                    _UseSkill(id, role);
                }
            }
        }
        /// <summary>
        /// 使用技能;
        /// </summary>
        private static void _UseSkill(int skId, GameLogic.ConcreteCharactor.DynamicCharactor role)
        {
            if (role == null)
            {
                return;
            }
            xGameData.SkillEffect.SkillEffectData EffData = null;
            // An effect ID with no skill effect data is skipped silently.
            if (TSingleton<DataManager.SkillEffect.SkillEffectDataManager>.GetInstance().GetData(skId, out EffData))
            {
                // role.InstanceID fills both ID slots of the parameter, so the buff is tied to the
                // same role on both sides. skId here is the effect ID passed in by _ResquestSkill.
                Generic.Assets.Scripts.GameLogic.Buff.Action.BaseBuffParam param = new Generic.Assets.Scripts.GameLogic.Buff.Action.BaseBuffParam(EffData, 0, role.InstanceID, role.InstanceID, skId, 0);
                // The buff is added through the character buff manager under the effect data's ID,
                // together with the role's type and team.
                TSingleton< Generic.Assets.Scripts.GameLogic.Buff.Action.CharactorBuffActionMgr>.GetInstance().AddBuff(EffData.ID, role.staticData.RoleType, role.TeamID, param);
            }
        }
    }
}
