/*
 * Picks combat targets for a character and answers skill-targeting questions about it. Drag-driven
 * switching (AutoSelectAttackTarget over SwitchAttackTarget) and the passive reselection path
 * (PassiveSelectTarget) both filter live enemies into shared static scratch lists, rank them, and
 * commit the winner through ChangeTarget or PassiveChangeTarget. The skill helpers rank enemies
 * inside a skill's reach, aim at an owned AI object, or measure how far a skill should reach
 * toward the current enemy. A Lua state loaded from the "IntelligentSkill" package supplies tuning
 * numbers and per-skill flags, with results cached in dictionaries. init must run before any
 * selection, because it fills the direction-to-role table that several methods index directly and
 * reloads the tuning values.
 */
namespace selneRo.GameLogic.SelectTarget
{
    using System.Collections.Generic;
    using UnityEngine;
    using selneRo.Project.Assets.Scripts.AIObject;
    using selneRo.Project.Assets.Scripts.DataManager;
    using selneRo.Project.Assets.Scripts.DataManager.Combat;
    using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
    using selneRo.Project.Assets.Scripts.GameLogic.Helper;
    using selneRo.Project.Assets.Scripts.LevelScript.Actor.Actor;
    using selneRo.Project.Assets.Scripts.LevelScript.LevelConfig;
    using xGameData.Charactor;
    using static xGameData.Charactor.CharactorDataDefine;
    using xGameData.Skill;
    using xGameEngine.Charactor;
    using xGameUtility;
    using xGameUtility.Helper;
    using xGameUtility.Unilua;
    using xGameUtility.UniluaManager;

    public class SelectTargetHelper
    {
        /// <summary>
        /// Scratch list refilled by TryAIObject on each call; it only holds results between the
        /// filter pass and the loop that reads them.
        /// </summary>
        private static List<AICharactor> tempList = new List<AICharactor>();

        /// <summary>
        /// Per-skill cache of IsInsSkill answers, false answers included, so the Lua state is
        /// queried once per skill id until init or dispose clears it.
        /// </summary>
        private static Dictionary<int, bool> m_insskills = new Dictionary<int, bool>();

        /// <summary>
        /// Multiplier on the search radius in TryChangeTarget; init loads it from MAXSKILLDISRATE
        /// divided by 1000, so 1000 keeps the radius unchanged.
        /// </summary>
        private static float m_SkillMaxdisRate = 1.0f;

        /// <summary>
        /// Weight of the health share against the distance share when skill ranking does not lock
        /// to raw values; loaded from SKILLHPFIRSTRATE / 1000, so 700 gives 0.7 health and 0.3
        /// distance.
        /// </summary>
        private static float m_SkillHpFirstRate = 1.0f;

        /// <summary>
        /// 1 makes the skill ranking sort by the raw value read with key 2101 alone; any other
        /// number switches to the weighted health-and-distance score.
        /// </summary>
        private static int m_LockToHpValueType = 1;

        /// <summary>
        /// Extra reach added to a skill's MaxDistance in TryChangeTarget, loaded from
        /// ADDSKILLATTCKDIS / 1000.
        /// </summary>
        private static float m_AddAttackDis = 0.0f;

        /// <summary>
        /// Ratio at or below which a life tower already in its own attack range sorts first in
        /// SwitchAttackTarget; SELECTTOWERHPRATE is read as a percentage, so 30 becomes 0.3.
        /// </summary>
        private static float m_SelectTowerHpRate = 0.3f;

        /// <summary>
        /// Cache of tuning numbers read from the Lua state, keyed by global name; init clears it
        /// before reloading m_state so stale values are not returned.
        /// </summary>
        private static Dictionary<string, int> m_IntelligentParam = new Dictionary<string, int>();

        /// <summary>
        /// Lua state from the "IntelligentSkill" package, shared by every Lua-backed query here;
        /// the skill flag methods load it lazily when it is still null.
        /// </summary>
        private static xGameLuaMgr m_state = null;

        /// <summary>
        /// Candidates collected by GetActorByFilter and consumed by PassiveSelectTarget(actor,
        /// type); the five typed calls in the deadid overload all read the same filled list.
        /// </summary>
        private static List<DynamicCharactor> m_passivelistTmp = new List<DynamicCharactor>();

        /// <summary>
        /// Ranked candidates of one role type inside PassiveSelectTarget(actor, type), cleared at
        /// the start of each call.
        /// </summary>
        private static List<DynamicCharactor> m_passivelistTarget = new List<DynamicCharactor>();

        /// <summary>
        /// Weight of the health share in passive ranking (the distance share gets 1 minus it); init
        /// reads it as a percentage, so 50 gives an even split.
        /// </summary>
        private static float SELECTPURVIEW = 0.5f;

        /// <summary>
        /// Distance under which a base is treated as distance zero in the switch ranking, so a
        /// nearby base wins ahead of other candidates.
        /// </summary>
        private static float SELECTBASEDIS = 7.0f;

        /// <summary>
        /// Candidate list for SwitchAttackTarget, cleared at the start of each call.
        /// </summary>
        private static List<DynamicCharactor> m_listTmp = new List<DynamicCharactor>();

        /// <summary>
        /// Candidate list shared by GetChangeTarget and TryChangeTarget, cleared at the start of
        /// each call.
        /// </summary>
        private static List<DynamicCharactor> m_trylistTmp = new List<DynamicCharactor>();

        /// <summary>
        /// Heroes already chosen through ChangeTarget; upward switching skips them so repeated
        /// drags cycle through different heroes until the list is cleared.
        /// </summary>
        private static List<DynamicCharactor> m_cashTargetHeroTmp = new List<DynamicCharactor>();

        /// <summary>
        /// Non-hero, non-base, non-life-tower targets already chosen through ChangeTarget; untyped
        /// downward switching skips them.
        /// </summary>
        private static List<DynamicCharactor> m_cashTargetSoliderTmp = new List<DynamicCharactor>();

        /// <summary>
        /// Life towers already chosen through ChangeTarget; downward switching skips them whether a
        /// type filter is set or not.
        /// </summary>
        private static List<DynamicCharactor> m_cashTargetbuildTmp = new List<DynamicCharactor>();

        private static List<EACTORROLETYPE> m_listTargetRoleType = new List<EACTORROLETYPE>();

        /// <summary>
        /// Last target set by ChangeTarget or SetDeadTarget; automatic switching skips this
        /// character so the same enemy is not picked again.
        /// </summary>
        private static DynamicCharactor m_CurTargeter = null;

        /// <summary>
        /// Role types each drag direction may select: up holds heroes only, down holds base, tower,
        /// life tower, gold mine and hero tower; GetActorByFilter accepts the union of both.
        /// </summary>
        private static Dictionary<DragDirection, List<EACTORROLETYPE>> m_OperationDeclar = new Dictionary<DragDirection, List<EACTORROLETYPE>>();

        /// <summary>
        /// Must run before selection: it fills the direction table, reads combat globals, reloads
        /// the Lua state and its cached tuning values, and empties the skill flag cache.
        /// </summary>
        public static void init()
        {
            // Filled only once, so calling init again does not add the same keys twice and throw.
            if (m_OperationDeclar.Count == 0)
            {
                m_OperationDeclar.Add(DragDirection.Direction_Up, new List<EACTORROLETYPE>() { EACTORROLETYPE.ECT_HERO });
                m_OperationDeclar.Add(DragDirection.Direction_Down, new List<EACTORROLETYPE>() { EACTORROLETYPE.ECT_BASE, EACTORROLETYPE.ECT_TOWER, EACTORROLETYPE.ECT_MONSTER_LIFE_TOWER, EACTORROLETYPE.ECT_MONSTER_GOLDMINE, EACTORROLETYPE.ECT_HERO_TOWER});
            }
            int selectpurview = 0;
            if (TSingleton<LevelInfoManager>.GetInstance().GetCombatGloableParam(GlobalDefine.LUA_PARAM_SELECTPURVIEW, out selectpurview))
            {
                // The global is a percentage; for example 60 becomes 0.6, giving health 60% and
                // distance 40% of the passive score.
                SELECTPURVIEW = selectpurview / 100f;
            }
            int selectbasedis = 0;
            if (TSingleton<LevelInfoManager>.GetInstance().GetCombatGloableParam("SELECTBASEDIS", out selectbasedis))
            {
                SELECTBASEDIS = selectbasedis;
            }
            // Cleared and reloaded before the parameter reads below, so they come from the new
            // state rather than an earlier cache.
            SelectTargetHelper.m_IntelligentParam.Clear();
            SelectTargetHelper.m_state = TSingleton<UniluaManager>.GetInstance().GetStateFromPackage("IntelligentSkill", string.Empty, null, false);

            int skillmaxdisrate = 0;
            if (SelectTargetHelper.GetIntelligentSkillParam("MAXSKILLDISRATE", out skillmaxdisrate))
            {
                SelectTargetHelper.m_SkillMaxdisRate = skillmaxdisrate / 1000.0f;
            }
            int skillhpfirstrate = 0;
            if (SelectTargetHelper.GetIntelligentSkillParam("SKILLHPFIRSTRATE", out skillhpfirstrate))
            {
                SelectTargetHelper.m_SkillHpFirstRate = skillhpfirstrate / 1000.0f;
            }

            // The same local is reused for the next two parameters; each read writes it before
            // use.
            if (SelectTargetHelper.GetIntelligentSkillParam("ADDSKILLATTCKDIS", out skillhpfirstrate))
            {
                SelectTargetHelper.m_AddAttackDis = skillhpfirstrate / 1000.0f;
            }

            if (SelectTargetHelper.GetIntelligentSkillParam("ISLOCKTOMINHPVALUE", out skillhpfirstrate))
            {
                // Kept as the raw integer, compared against 1 in the skill ranking sorts.
                SelectTargetHelper.m_LockToHpValueType = skillhpfirstrate;
            }

            // If the global is missing, the field keeps its earlier value, which starts at 0.3.
            int hprate = 30;
            if (TSingleton<LevelInfoManager>.GetInstance().GetCombatGloableParam("SELECTTOWERHPRATE", out hprate))
            {
                SelectTargetHelper.m_SelectTowerHpRate = hprate / 100.0f;
            }
            m_insskills.Clear();
        }

        /// <summary>
        /// Empties the choice caches, candidate list and skill flag cache; m_CurTargeter and the
        /// passive and skill scratch lists are left as they are.
        /// </summary>
        public static void dispose()
        {
            m_cashTargetHeroTmp.Clear();
            m_cashTargetSoliderTmp.Clear();
            m_cashTargetbuildTmp.Clear();
            m_listTmp.Clear();
            m_listTargetRoleType.Clear();
            m_insskills.Clear();
        }

        /// <summary>
        /// Stores the given character as the last target, so the next automatic switch treats it as
        /// already taken.
        /// </summary>
        public static void SetDeadTarget(DynamicCharactor target)
        {
            m_CurTargeter = target;
        }

        //玩家根据操作自动切换攻击目标
        public static bool AutoSelectAttackTarget(DynamicCharactor actor, DragDirection dir, bool isauto)
        {
            if (actor == null)
            {
                return false;
            }
            // With no current enemy, the last target and hero history are reset so a fresh
            // selection is not blocked by earlier picks.
            if (actor.CurrentEnemy == null)
            {
                m_CurTargeter = null;
                m_cashTargetHeroTmp.Clear();
            }
            if (dir == DragDirection.Direction_Up)
            {
                if (!SwitchAttackTarget(actor, dir, isauto, EACTORROLETYPE.ECT_DEFAULT))
                {
                    m_cashTargetHeroTmp.Clear();
                    m_cashTargetSoliderTmp.Clear();
                    m_CurTargeter = null;
                    if (!SwitchAttackTarget(actor, dir, isauto, EACTORROLETYPE.ECT_DEFAULT))
                    {
                        if (dir == DragDirection.Direction_Up)
                        {
                            return SwitchAttackTarget(actor, DragDirection.Direction_Down, isauto, EACTORROLETYPE.ECT_DEFAULT);
                        }
                        else if (dir == DragDirection.Direction_Down)
                        {
                            return SwitchAttackTarget(actor, DragDirection.Direction_Up, isauto, EACTORROLETYPE.ECT_DEFAULT);
                        }
                    }
                }
            }
            else if (dir == DragDirection.Direction_Down)
            {
                // Downward selection first tries life towers (bases also pass the typed filter)
                // and only then any downward role type.
                if (!SwitchAttackTarget(actor, dir, isauto, EACTORROLETYPE.ECT_MONSTER_LIFE_TOWER) && !SwitchAttackTarget(actor, dir, isauto, EACTORROLETYPE.ECT_DEFAULT))
                {
                    m_cashTargetHeroTmp.Clear();
                    m_cashTargetSoliderTmp.Clear();
                    m_cashTargetbuildTmp.Clear();
                    m_CurTargeter = null;
                    if (!SwitchAttackTarget(actor, dir, isauto, EACTORROLETYPE.ECT_DEFAULT))
                    {
                        if (dir == DragDirection.Direction_Up)
                        {
                            return SwitchAttackTarget(actor, DragDirection.Direction_Down, isauto, EACTORROLETYPE.ECT_DEFAULT);
                        }
                        else if (dir == DragDirection.Direction_Down)
                        {
                            return SwitchAttackTarget(actor, DragDirection.Direction_Up, isauto, EACTORROLETYPE.ECT_DEFAULT);
                        }
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// The three Clear*TargetList methods let callers reset one history cache without touching
        /// the others.
        /// </summary>
        public static void ClearHeroTargetList()
        {
            if (m_cashTargetHeroTmp == null)
            {
                return;
            }
            m_cashTargetHeroTmp.Clear();
        }

        public static void ClearSoliderTargetList()
        {
            if (m_cashTargetSoliderTmp == null)
            {
                return;
            }
            m_cashTargetSoliderTmp.Clear();
        }

        public static void ClearBuildTargetList()
        {
            if (m_cashTargetbuildTmp == null)
            {
                return;
            }
            m_cashTargetbuildTmp.Clear();
        }

        //被动切换目标
        public static bool PassiveSelectTarget(DynamicCharactor actor, int deadid,EACTORROLETYPE type = EACTORROLETYPE.ECT_DEFAULT)
        {
            if (!CharactorHelper.IsValid(actor))
            {
                return false;
            }
            m_passivelistTmp.Clear();
            // deadid excludes the character being replaced; results go into m_passivelistTmp,
            // which the typed overloads read.
            GetActorByFilter(actor, deadid, actor.staticData.AttackRange, type);
            if (m_passivelistTmp.Count <= 0)
            {
                GetActorByFilter(actor, deadid, actor.staticData.SelectTargetRange, type);
            }
            if (m_passivelistTmp.Count > 0)
            {
                // With a hero-tower type, hero towers come first and bases are left out of the
                // order; otherwise towers lead and bases come third.
                if (type == EACTORROLETYPE.ECT_HERO_TOWER)
                {
                    return PassiveSelectTarget(actor, EACTORROLETYPE.ECT_HERO_TOWER) || PassiveSelectTarget(actor, EACTORROLETYPE.ECT_TOWER)
                                                    || PassiveSelectTarget(actor, EACTORROLETYPE.ECT_HERO) || PassiveSelectTarget(actor, EACTORROLETYPE.ECT_MONSTER_LIFE_TOWER)
                                                    || PassiveSelectTarget(actor, EACTORROLETYPE.ECT_MONSTER_GOLDMINE);
                }
                return PassiveSelectTarget(actor, EACTORROLETYPE.ECT_TOWER) || PassiveSelectTarget(actor, EACTORROLETYPE.ECT_HERO)
                                                || PassiveSelectTarget(actor, EACTORROLETYPE.ECT_BASE) || PassiveSelectTarget(actor, EACTORROLETYPE.ECT_MONSTER_LIFE_TOWER)
                                                || PassiveSelectTarget(actor, EACTORROLETYPE.ECT_MONSTER_GOLDMINE);
            }

            return false;
        }

        /// <summary>
        /// Appends to m_passivelistTmp every valid, living, visible enemy other than deadid whose
        /// role appears in either direction list and which lies within range; callers read the
        /// list, not the return value.
        /// </summary>
        public static bool GetActorByFilter(DynamicCharactor actor, int deadid, float selectTargetRange, EACTORROLETYPE type = EACTORROLETYPE.ECT_DEFAULT)
        {
            DynamicCharactorMgr.GetInstance().GetActorByFilterFun(delegate(DynamicCharactor charactor)
            {
                if (!CharactorHelper.IsValid(charactor))
                {
                    return false;
                }

                if (charactor.InstanceID == deadid)
                {
                    return false;
                }
                if (charactor.TeamID == actor.TeamID)
                {
                    return false;
                }
                if (!charactor.Alive.Value)
                {
                    return false;
                }
                // Only candidates with a VisibleMask of zero are kept.
                if (charactor.VisibleMask != 0)
                {
                    return false;
                }
                if (!m_OperationDeclar[DragDirection.Direction_Down].Contains(charactor.staticData.RoleType) && !m_OperationDeclar[DragDirection.Direction_Up].Contains(charactor.staticData.RoleType))
                {
                    return false;
                }
                // When the requested range is wider than attack range, each candidate uses the
                // actor's select range instead, halved for hero towers; for example a select range
                // of 12 accepts hero towers within 6.
                float range = selectTargetRange;
                if (selectTargetRange > actor.staticData.AttackRange)
                {
                    range = charactor.staticData.RoleType != EACTORROLETYPE.ECT_HERO_TOWER ? actor.staticData.SelectTargetRange : actor.staticData.SelectTargetRange / 2;
                }

                if (Vector3.Distance(actor.transform.position, charactor.transform.position) > range)
                {
                    return false;
                }

                return true;

            }, m_passivelistTmp);
            
            return false;
        }

        //被动切换攻击目标
        public static bool PassiveSelectTarget(DynamicCharactor actor, EACTORROLETYPE type)
        {
            if (!CharactorHelper.IsValid(actor))
            {
                return false;
            }
            if (m_passivelistTmp.Count <= 0)
            {
                return false;
            }
            if (!CharactorHelper.IsValid(actor))
            {
                return false;
            }

            m_passivelistTarget.Clear();
            for (int i = 0; i < m_passivelistTmp.Count; i++)
            {
                if (!CharactorHelper.IsValid(m_passivelistTmp[i]))
                {
                    continue;
                }
                if (m_passivelistTmp[i].staticData.RoleType != type)
                {
                    continue;
                }
                
                // If GetState(3019) reports a value and it is false, the candidate is skipped; if
                // GetState reports nothing, the candidate stays.
                bool isHide = true;
                if (m_passivelistTmp[i].GetState(3019, out isHide))
                {
                    if (!isHide)
                    {
                        continue;
                    }
                }

                int curhpval = 0;
                int mycurhpval = 0;
                m_passivelistTmp[i].DynamicData.GetValue(2101, out curhpval);

                actor.DynamicData.GetValue(2401, out mycurhpval);

                // When the actor's key 2401 value exceeds the candidate's key 2101 value, that
                // candidate is taken at once through ChangeTarget, which also records it in the
                // history caches, and ranking is skipped.
                if (mycurhpval > curhpval)
                {
                    return ChangeTarget(actor, m_passivelistTmp[i]);
                }
                m_passivelistTarget.Add(m_passivelistTmp[i]);
            }
            // Lowest score first: health ratio times SELECTPURVIEW plus distance over select range
            // times the rest. With 0.5, a candidate at 400/1000 and 3 of 10 scores 0.35 and beats
            // one at 0.2 and 8 of 10, which scores 0.5.
            m_passivelistTarget.Sort(delegate(DynamicCharactor actor1, DynamicCharactor actor2)
            {
                int curhpval1 = 0;
                int maxhpval1 = 0;
                int curhpval2 = 0;
                int maxhpval2 = 0;
                actor1.DynamicData.GetValue(2101, out curhpval1);
                actor1.DynamicData.GetValue(2105, out maxhpval1);
                actor2.DynamicData.GetValue(2101, out curhpval2);
                actor2.DynamicData.GetValue(2105, out maxhpval2);

                // Max values are clamped to at least 1 so the ratio never divides by zero.
                maxhpval1 = Mathf.Max(1, maxhpval1);
                maxhpval2 = Mathf.Max(1, maxhpval2);
                float dis1 = Vector3.Distance(actor1.transform.position, actor.transform.position);
                float dis2 = Vector3.Distance(actor2.transform.position, actor.transform.position);
                float hppercent1 = curhpval1 / (float)maxhpval1;
                float hppercent2 = curhpval2 / (float)maxhpval2;
                float radio1 = hppercent1 * SELECTPURVIEW + dis1 / actor.staticData.SelectTargetRange * (1 - SELECTPURVIEW);
                float radio2 = hppercent2 * SELECTPURVIEW + dis2 / actor.staticData.SelectTargetRange * (1 - SELECTPURVIEW);

                return radio1.CompareTo(radio2);
            });
            if (m_passivelistTarget.Count > 0)
            {
                return PassiveChangeTarget(actor, m_passivelistTarget[0]);
            }
            return false;
        }

        /// <summary>
        /// Commits a passive choice with ChangeCurrentEnemy(target, false, false); unlike
        /// ChangeTarget it leaves the history caches and m_CurTargeter untouched.
        /// </summary>
        public static bool PassiveChangeTarget(DynamicCharactor actor, DynamicCharactor target)
        {
            if (!CharactorHelper.IsValid(actor))
            {
                return false;
            }

            return actor.ChangeCurrentEnemy(target, false,false);
        }
        //主动按钮切换攻击目标
        public static bool SwitchAttackTarget(DynamicCharactor actor, DragDirection dir, bool isauto, EACTORROLETYPE type = EACTORROLETYPE.ECT_DEFAULT)
        {
            if (!CharactorHelper.IsValid(actor))
            {
                return false;
            }
            // Indexing the table throws for a direction init did not register, so init has to run
            // first.
            if (m_OperationDeclar[dir] == null || m_OperationDeclar[dir].Count <= 0)
            {
                return false;
            }

            m_listTmp.Clear();
            m_listTargetRoleType.Clear();
            
            // Set once a candidate has been taken directly in the filter; from then on every
            // remaining candidate is rejected and the method returns without sorting.
            bool isHpless = false;
            DynamicCharactorMgr.GetInstance().GetActorByFilterFun(delegate(DynamicCharactor charactor)
            {
                if (!CharactorHelper.IsValid(charactor) || isHpless)
                {
                    return false;
                }

                if (charactor.TeamID == actor.TeamID)
                {
                    return false;
                }
                if (!charactor.Alive.Value)
                {
                    return false;
                }
                // A candidate stays only when GetState(3025) yields true; the default false
                // excludes characters for which it yields nothing true.
                bool bMask = false;
                charactor.GetState(3025, out bMask);
                if (!bMask)
                {
                    return false;
                }

                if (charactor.DissappearFlag.Value)
                {
                    return false;
                }
                // A type filter keeps that role type and always lets bases through as well.
                if (type != EACTORROLETYPE.ECT_DEFAULT && type != charactor.staticData.RoleType && charactor.staticData.RoleType != EACTORROLETYPE.ECT_BASE)
                {
                    return false;
                }
                if (charactor.VisibleMask != 0)
                {
                    return false;
                }

                // Only automatic switching skips the last chosen target; a manual switch may
                // choose it again.
                if (m_CurTargeter != null && charactor.InstanceID == m_CurTargeter.InstanceID)
                {
                    if (isauto)
                    {
                        return false;
                    }
                }

                if (!m_OperationDeclar[dir].Contains(charactor.staticData.RoleType))
                {
                    return false;
                }

                // Hero towers must be within half the select range; other roles use the full
                // range.
                float dis = charactor.staticData.RoleType != EACTORROLETYPE.ECT_HERO_TOWER ? actor.staticData.SelectTargetRange : actor.staticData.SelectTargetRange / 2;
                if (Vector3.Distance(actor.transform.position, charactor.transform.position) > dis)
                {
                    return false;
                }
                // Upward switching skips heroes already in the hero history, so each drag moves to
                // a hero not yet picked.
                if (dir == DragDirection.Direction_Up)
                {
                    if (m_cashTargetHeroTmp.Contains(charactor))
                    {
                        return false;
                    }
                }
                else
                {
                    int curhpval = 0;
                    int mycurhpval = 0;
                    charactor.DynamicData.GetValue(2101, out curhpval);
                    actor.DynamicData.GetValue(2401, out mycurhpval);

                    // Downward switching takes a candidate at once when the actor's key 2401 value
                    // exceeds its key 2101 value, the same test the passive path uses.
                    if (mycurhpval > curhpval)
                    {
                        isHpless = ChangeTarget(actor, charactor);
                        return isHpless;
                    }
                    else
                    {
                        // Untyped switching skips both soldier and building history; typed
                        // switching skips only building history, so non-building candidates of
                        // that type may be chosen again.
                        if (type == EACTORROLETYPE.ECT_DEFAULT)
                        {
                            if (m_cashTargetSoliderTmp.Contains(charactor) || m_cashTargetbuildTmp.Contains(charactor))
                            {
                                return false;
                            }
                        }
                        else
                        {
                            if (m_cashTargetbuildTmp.Contains(charactor))
                            {
                                return false;
                            }
                        }
                    }
                }
                return true;
            }, m_listTmp);

            if (isHpless)
                return true;
            
            m_listTmp.Sort(delegate(DynamicCharactor actor1, DynamicCharactor actor2)
            {
                //目标攻击优化 距离暂时使用boundingbox优化
                float dis1 = xGameObjectUtility.DistanceWithBound(actor.transform.position, actor.colliderRaidus, actor1.transform.position, actor1.colliderRaidus);
                float dis2 = xGameObjectUtility.DistanceWithBound(actor.transform.position, actor.colliderRaidus, actor2.transform.position, actor2.colliderRaidus);

                // A life tower already within its own attack range and at or below
                // m_SelectTowerHpRate counts as distance zero; for example 250/1000 = 0.25 is
                // under 0.3 and sorts first.
                if (actor1.staticData.RoleType == EACTORROLETYPE.ECT_MONSTER_LIFE_TOWER)
                {
                    if (dis1 <= actor1.staticData.AttackRange)
                    {
                        int curhpval = 0;
                        int maxhpval = 0;
                        actor1.DynamicData.GetValue(2101, out curhpval);
                        actor1.DynamicData.GetValue(2105, out maxhpval);
                        if (curhpval / (float)maxhpval <= m_SelectTowerHpRate)
                        {
                            dis1 = 0.0f;
                        }
                    }
                }
                else if (actor1.staticData.RoleType == EACTORROLETYPE.ECT_BASE)
                {
                    // A base closer than SELECTBASEDIS also counts as distance zero.
                    if (dis1 < SELECTBASEDIS)
                        dis1 = 0.0f;
                }
                if (actor2.staticData.RoleType == EACTORROLETYPE.ECT_MONSTER_LIFE_TOWER)
                {
                    if (dis2 <= actor2.staticData.AttackRange)
                    {
                        int curhpval = 0;
                        int maxhpval = 0;
                        actor2.DynamicData.GetValue(2101, out curhpval);
                        actor2.DynamicData.GetValue(2105, out maxhpval);
                        if (curhpval / (float)maxhpval <= m_SelectTowerHpRate)
                        {
                            dis2 = 0.0f;
                        }
                    }
                }
                else if (actor2.staticData.RoleType == EACTORROLETYPE.ECT_BASE)
                {
                    if (dis2 < SELECTBASEDIS)
                        dis2 = 0.0f;
                }

                // On this map mode a hero tower is ranked at distance zero: the first argument if
                // it is one, otherwise the second.
                if (TSingleton<CombatDataRemoteManager>.GetInstance().MapMode == CombatMapMode.LYNN_MAP)
                {
                    if (actor1.staticData.RoleType == EACTORROLETYPE.ECT_HERO_TOWER)
                    {
                        dis1 = 0;
                    }
                    else if (actor2.staticData.RoleType == EACTORROLETYPE.ECT_HERO_TOWER)
                    {
                        dis2 = 0;
                    }
                }

                return dis1.CompareTo(dis2);
            });
            if (m_listTmp.Count > 0)
            {
                return ChangeTarget(actor, m_listTmp[0]);
            }
            // Reached only when no candidate survived the filter.
            m_listTmp.Clear();

            return false;
        }

        //切换攻击目标
        public static bool ChangeTarget(DynamicCharactor actor, DynamicCharactor target)
        {
            if (!CharactorHelper.IsValid(actor) || !CharactorHelper.IsValid(target))
            {
                return false;
            }
            if (actor.ChangeCurrentEnemy(target, false, true))
            {
                if (target.staticData.RoleType == EACTORROLETYPE.ECT_HERO)
                {
                    m_cashTargetHeroTmp.Add(target);
                }
                else if (target.staticData.RoleType != EACTORROLETYPE.ECT_BASE)
                {
                    if (target.staticData.RoleType == EACTORROLETYPE.ECT_MONSTER_LIFE_TOWER)
                    {
                        m_cashTargetbuildTmp.Add(target);
                    }
                    else
                    {
                        m_cashTargetSoliderTmp.Add(target);
                    }
                }
                m_CurTargeter = target;
                return true;
            }
            return false;
        }

        //英雄可指向性判断
        public static bool CheckCanSetTargetToHero(DynamicCharactor sourceHero, DynamicCharactor targetHero)
        {
            if (sourceHero == null || targetHero == null)
            {
                return false;
            }
            if (sourceHero.TeamID == targetHero.TeamID)
            {
                return false;
            }
            if (!sourceHero.Alive.Value || !targetHero.Alive.Value)
            {
                return false;
            }
            if (targetHero.VisibleMask != 0)
            {
                return false;
            }
            if (Vector3.Distance(sourceHero.transform.position, targetHero.transform.position) > sourceHero.staticData.SelectTargetRange)
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// Returns a cached value when present; otherwise reads the named global from the Lua state
        /// as an integer, pops it, caches it and returns true. Without a loaded state it returns
        /// false and outputs 0 without caching.
        /// </summary>
        public static bool GetIntelligentSkillParam(string strParamName, out int iReturn)
        {
            if (m_IntelligentParam.ContainsKey(strParamName))
            {
                return m_IntelligentParam.TryGetValue(strParamName, out iReturn);
            }
            if (m_state == null)
            {
                iReturn = 0;
                return false;
            }
            m_state.GetGlobal(strParamName);
            iReturn = m_state.ToInteger(1);
            m_state.Pop(1);
            m_IntelligentParam.Add(strParamName, iReturn);
            return true;
        }
        /// <summary>
        /// Loads the Lua state on demand and needs the skill model to exist; the answer is true
        /// only when the integer read back equals 1, and any exception is logged and leaves false.
        /// </summary>
        public static bool IsIntelligentSkill(int skillid)
        {
            if (m_state == null)
            {
                m_state = TSingleton<UniluaManager>.GetInstance().GetStateFromPackage("IntelligentSkill", string.Empty, null, false);
            }
            if (m_state == null)
            {
                return false;
            }
            SkillModel model = TSingleton<SkillDataManager>.GetInstance().GetSkillModel(skillid, -1);
            if (model == null)
            {
                return false;
            }

            int isis = 0;

            try
            {
                m_state.GetGlobal("GetIntelligentSkill");
                m_state.PushInteger(skillid);
                m_state.PushInteger((int)model.OprationType);
                isis = m_state.ToInteger(1);
                m_state.Pop(1);
            }
            catch(System.Exception e)
            {
                DevDebug.LogError(string.Format("Fail to get GetIntelligentSkill data : {0}", e));
            }
            return isis == 1 ? true : false;
        }

        /// <summary>
        /// Same pattern as IsIntelligentSkill but with no skill model lookup; GetSkillShowRate uses
        /// it to choose centre-based measuring.
        /// </summary>
        public static bool IsDirPointIntelligentSkill(int skillid)
        {
            if (m_state == null)
            {
                m_state = TSingleton<UniluaManager>.GetInstance().GetStateFromPackage("IntelligentSkill", string.Empty, null, false);
            }
            if (m_state == null)
            {
                return false;
            }

            int isis = 0;

            try
            {
                m_state.GetGlobal("GetDirPonitSkill");
                m_state.PushInteger(skillid);
                isis = m_state.ToInteger(1);
                m_state.Pop(1);
            }
            catch (System.Exception e)
            {
                DevDebug.LogError(string.Format("Fail to get GetIntelligentSkill data : {0}", e));
            }
            return isis == 1 ? true : false;
        }

        /// <summary>
        /// Cached per skill id after the first query, so later calls skip Lua entirely; when the
        /// state cannot be loaded, false is returned without caching, so a later call can still
        /// query.
        /// </summary>
        public static bool IsInsSkill(int skillid)
        {
            if (m_insskills.ContainsKey(skillid))
            {
                return m_insskills[skillid];
            }
            if (m_state == null)
            {
                m_state = TSingleton<UniluaManager>.GetInstance().GetStateFromPackage("IntelligentSkill", string.Empty, null, false);
            }
            if (m_state == null)
            {
                return false;
            }

            bool isins = false;

            try
            {
                m_state.GetGlobal("GetInsSkill");
                m_state.PushInteger(skillid);

                isins = m_state.ToInteger(1) == 1 ? true : false;
                m_state.Pop(1);
            }
            catch (System.Exception e)
            {
                DevDebug.LogError(string.Format("Fail to get GetIntelligentSkill data : {0}", e));
            }

            // The check guards against a duplicate key, since Add throws for an id already
            // present.
            if (!m_insskills.ContainsKey(skillid))
                m_insskills.Add(skillid, isins);

            return isins;
        }

        /// <summary>
        /// Finds an AI object owned by the actor (its context has the actor's instance id, and its
        /// unique class is nonzero) within the skill's MaxDistance, and outputs the unit direction
        /// from the actor toward the first valid one; otherwise outputs zero and returns false.
        /// </summary>
        public static bool TryAIObject(int id, DynamicCharactor actor, out Vector3 dir)
        {
            if (!CharactorHelper.IsValid(actor))
            {
                dir = Vector3.zero;
                return false;
            }
            HeroSkillModel model = actor.GetSkillModelBySkillID(id);
            if (model == null || model.LevelModel == null)
            {
                dir = Vector3.zero;
                return false;
            }

            tempList.Clear();

            AICharactorManger.GetInstance().GetActorByFilterFun(delegate(AICharactor charactor)
            {
                if (charactor.staticData.UniqueAIObjClass == 0)
                {
                    return false;
                }
                if (charactor.GetContext() == null)
                {
                    return false;
                }
                if (charactor.GetContext().InstanceID != actor.InstanceID)
                {
                    return false;
                }

                Vector3 npcPosition = charactor.transform.position;
                // The object's height is replaced with the actor's before measuring, so only
                // horizontal separation counts against MaxDistance.
                Vector3 pos = new Vector3(npcPosition.x, actor.transform.position.y, charactor.transform.position.z);
                float dis = xGameObjectUtility.DistanceWithBound(pos, charactor.colliderRaidus, actor.transform.position, actor.colliderRaidus);
                if (dis > model.LevelModel.MaxDistance)
                {
                    return false;
                }
                return true;
            }, tempList);

            for (int i = 0; i < tempList.Count; i++)
            {
                if (CharactorHelper.IsValid(tempList[i]))
                {
                    // The direction uses the object's real position, so it can have a vertical
                    // component even though the range test ignored height.
                    dir = (tempList[i].transform.position - actor.transform.position).normalized;
                    return true;
                }
            }
            dir = Vector3.zero;
            return false;
        }

        /// <summary>
        /// Returns the instance id of the best enemy of the given role type within 90% of the
        /// skill's MaxDistance, or 0 if none; it does not change the actor's target. For example
        /// MaxDistance 8 accepts bound distances up to 7.2.
        /// </summary>
        public static int GetChangeTarget(int id, int type, DynamicCharactor actor)
        {
            HeroSkillModel model = actor.GetSkillModelBySkillID(id);
            if (model == null)
                return 0;
            if (model.LevelModel == null)
                return 0;
            float dis = model.LevelModel.MaxDistance;
            m_trylistTmp.Clear();
            DynamicCharactorMgr.GetInstance().GetActorByFilterFun(delegate(DynamicCharactor charactor)
            {
                if (!CharactorHelper.IsValid(charactor))
                {
                    return false;
                }
                if ((int)charactor.staticData.RoleType != type)
                {
                    return false;
                }
                if (charactor.TeamID == actor.TeamID)
                {
                    return false;
                }
                if (!charactor.Alive.Value)
                {
                    return false;
                }
                if (charactor.VisibleMask != 0)
                {
                    return false;
                }
                float distance = xGameObjectUtility.DistanceWithBound(actor.transform.position, actor.colliderRaidus, charactor.transform.position, charactor.colliderRaidus);
                if (distance > dis * 0.9f)
                {
                    return false;
                }
                return true;

            }, m_trylistTmp);

            // With at most one candidate no ordering is needed. When m_LockToHpValueType is 1 the
            // lowest key 2101 value wins; otherwise the weighted score with m_SkillHpFirstRate
            // decides, lowest first.
            if (m_trylistTmp.Count > 1)
            {
                m_trylistTmp.Sort(delegate(DynamicCharactor actor1, DynamicCharactor actor2)
                {
                    int curhpval1 = 0;
                    int curhpval2 = 0;
                    float radio1 = 0.0f;
                    float radio2 = 0.0f;
                    actor1.DynamicData.GetValue(2101, out curhpval1);
                    actor2.DynamicData.GetValue(2101, out curhpval2);
                    if (m_LockToHpValueType == 1)
                    {
                        radio1 = curhpval1;
                        radio2 = curhpval2;
                    }
                    else
                    {
                         int maxhpval1 = 0;
                         int maxhpval2 = 0;
                         actor1.DynamicData.GetValue(2105, out maxhpval1);
                        actor2.DynamicData.GetValue(2105, out maxhpval2);

                        maxhpval1 = Mathf.Max(1, maxhpval1);
                        maxhpval2 = Mathf.Max(1, maxhpval2);
                        float dis1 = Vector3.Distance(actor1.transform.position, actor.transform.position);
                        float dis2 = Vector3.Distance(actor2.transform.position, actor.transform.position);
                        float hppercent1 = curhpval1 / (float)maxhpval1;
                        float hppercent2 = curhpval2 / (float)maxhpval2;
                        radio1 = hppercent1 * m_SkillHpFirstRate + dis1 / actor.staticData.SelectTargetRange * (1 - m_SkillHpFirstRate);
                        radio2 = hppercent2 * m_SkillHpFirstRate + dis2 / actor.staticData.SelectTargetRange * (1 - m_SkillHpFirstRate);
                    }
                    return radio1.CompareTo(radio2);
                });
            }
            for (int i = 0; i < m_trylistTmp.Count; i++)
            {
                if (m_trylistTmp[i] != null && m_trylistTmp[i].Alive.Value)
                {
                    return m_trylistTmp[i].InstanceID;
                }
            }

            m_trylistTmp.Clear();
            return 0;
        }

        /// <summary>
        /// Like GetChangeTarget but excludes the current enemy, uses (MaxDistance + m_AddAttackDis)
        /// * m_SkillMaxdisRate as the reach, and actually switches. For example 8 + 0.5 at rate 1.0
        /// gives 8.5.
        /// </summary>
        public static void TryChangeTarget(int id, int type, DynamicCharactor actor)
        {
            HeroSkillModel model = actor.GetSkillModelBySkillID(id);
            if (model == null)
                return;
            if (model.LevelModel == null)
                return;
            float dis = model.LevelModel.MaxDistance + m_AddAttackDis;
            m_trylistTmp.Clear();
            DynamicCharactorMgr.GetInstance().GetActorByFilterFun(delegate(DynamicCharactor charactor)
            {
                if (!CharactorHelper.IsValid(charactor))
                {
                    return false;
                }
                if ((int)charactor.staticData.RoleType != type)
                {
                    return false;
                }
                if (charactor.TeamID == actor.TeamID)
                {
                    return false;
                }
                if (!charactor.Alive.Value)
                {
                    return false;
                }
                if (charactor.VisibleMask != 0)
                {
                    return false;
                }
                if (actor.CurrentEnemy != null && charactor.InstanceID == actor.CurrentEnemy.InstanceID)
                {
                    return false;
                }
                float distance = xGameObjectUtility.DistanceWithBound(actor.transform.position, actor.colliderRaidus, charactor.transform.position, charactor.colliderRaidus);
                if (distance > dis * m_SkillMaxdisRate)
                {
                    return false;
                }
                return true;

            }, m_trylistTmp);

            if (m_trylistTmp.Count > 1)
            {
                m_trylistTmp.Sort(delegate(DynamicCharactor actor1, DynamicCharactor actor2)
                {
                    int curhpval1 = 0;
                    int curhpval2 = 0;
                    float radio1 = 0.0f;
                    float radio2 = 0.0f;
                    actor1.DynamicData.GetValue(2101, out curhpval1);
                    actor2.DynamicData.GetValue(2101, out curhpval2);
                    if (m_LockToHpValueType == 1)
                    {
                        radio1 = curhpval1;
                        radio2 = curhpval2;
                    }
                    else
                    {
                        int maxhpval1 = 0;
                        int maxhpval2 = 0;
                        actor1.DynamicData.GetValue(2105, out maxhpval1);
                        actor2.DynamicData.GetValue(2105, out maxhpval2);

                        maxhpval1 = Mathf.Max(1, maxhpval1);
                        maxhpval2 = Mathf.Max(1, maxhpval2);
                        float dis1 = Vector3.Distance(actor1.transform.position, actor.transform.position);
                        float dis2 = Vector3.Distance(actor2.transform.position, actor.transform.position);
                        float hppercent1 = curhpval1 / (float)maxhpval1;
                        float hppercent2 = curhpval2 / (float)maxhpval2;
                        radio1 = hppercent1 * m_SkillHpFirstRate + dis1 / actor.staticData.SelectTargetRange * (1 - m_SkillHpFirstRate);
                        radio2 = hppercent2 * m_SkillHpFirstRate + dis2 / actor.staticData.SelectTargetRange * (1 - m_SkillHpFirstRate);
                    }
                    return radio1.CompareTo(radio2);
                });
            }
            // Tries candidates in ranked order and stops at the first ChangeCurrentEnemy that
            // succeeds; the list is only cleared when none succeed.
            for (int i = 0; i < m_trylistTmp.Count; i++)
            {
                if (m_trylistTmp[i] != null && m_trylistTmp[i].Alive.Value)
                {
                    if (actor.ChangeCurrentEnemy(m_trylistTmp[i], false, false))
                    {
                        return;
                    }
                }
            }

            m_trylistTmp.Clear();
        }

        /// <summary>
        /// Returns a point toward the current enemy at a distance of min(bound distance,
        /// MaxDistance) from the actor; for MaxDistance 6, a bound distance of 4 gives a point 4
        /// away and 9 gives one 6 away. Without a model or valid enemy it returns the actor's own
        /// position.
        /// </summary>
        public static Vector3 GetMaxPos(int id, DynamicCharactor actor)
        {
            HeroSkillModel model = actor.GetSkillModelBySkillID(id);
            if (model == null)
                return actor.transform.position;
            if (model.LevelModel == null)
                return actor.transform.position;
            if (!CharactorHelper.IsValid(actor.CurrentEnemy))
                return actor.transform.position;
            float disrate = 0.0f;
            float distance = xGameObjectUtility.DistanceWithBound(actor.CurrentEnemy.transform.position, actor.CurrentEnemy.colliderRaidus, actor.transform.position, actor.colliderRaidus);
            disrate = distance / model.LevelModel.MaxDistance;
            if (disrate > 1.0f)
            {
                disrate = 1.0f;
            }
            return actor.transform.position + (actor.CurrentEnemy.transform.position - actor.transform.position).normalized * model.LevelModel.MaxDistance * disrate;
        }

        /// <summary>
        /// Returns bound distance to the current enemy over the skill's MaxDistance, capped at 1,
        /// or 0 when the model or enemy is missing. For MaxDistance 10 and distance 4 this is 0.4.
        /// </summary>
        public static float GetSkillShowRate(int id, DynamicCharactor actor)
        {
            HeroSkillModel model = actor.GetSkillModelBySkillID(id);
            if (model == null)
                return 0.0f;
            if (model.LevelModel == null)
                return 0.0f;
            if (!CharactorHelper.IsValid(actor.CurrentEnemy))
                return 0.0f;
            float mysize = actor.colliderRaidus;
            float targetsize = actor.CurrentEnemy.colliderRaidus;
            // For directional-point skills both radii are passed as zero, so the ratio is measured
            // from the characters' positions without collider size.
            if (IsDirPointIntelligentSkill(id))
            { 
                mysize = 0.0f;
                targetsize = 0.0f;
            }
            float distance = xGameObjectUtility.DistanceWithBound(actor.CurrentEnemy.transform.position, targetsize, actor.transform.position, mysize);
            float disrate = distance / model.LevelModel.MaxDistance;
            if (disrate > 1.0f)
            {
                return 1.0f;
            }
            return disrate;
        }
    }
}
