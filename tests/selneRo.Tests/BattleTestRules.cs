using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Xml;
using selneRo.AIObject.AICharactorController.ConcreteController.MoveController.MoveState;
using selneRo.GameLogic.CharactorEventTrigger.ConcreteConditionProcesser;
using selneRo.GameLogic.GameStrategy;
using selneRo.Generic.Assets.Scripts.GameLogic.Buff.Action;
using selneRo.Project.Assets.Scripts.AIObject;
using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.Project.Assets.Scripts.DataManager.Actor;
using selneRo.Project.Assets.Scripts.DataManager.Combat;
using selneRo.Project.Assets.Scripts.DataManager.SkillEffect;
using selneRo.Project.Assets.Scripts.GameLogic.Buff;
using selneRo.Project.Assets.Scripts.GameLogic.Buff.Action.ConcreteBuff;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteController.FSMController.AbnormalAction;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteController.FSMController.CharactorStates;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteController.MoveController;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteController.SightController;
using selneRo.Project.Assets.Scripts.GameLogic.PlayerBag;
using selneRo.Project.Assets.Scripts.GameLogic.PlayerBag.ConcreateBag;
using selneRo.Project.Assets.Scripts.GameLogic.GameStrategy.Combat;
using selneRo.Project.Assets.Scripts.GameLogic.Helper;
using selneRo.Project.Assets.Scripts.GameLogic.Skill;
using selneRo.Project.Assets.Scripts.GameLogic.Skill.SkillEffect;
using selneRo.Project.Assets.Scripts.GameLogic.Skill.SkillEffect.Invokers;
using selneRo.Project.Assets.Scripts.LevelScript.Actor.Actor;
using selneRo.Project.Assets.Scripts.LevelScript.LevelConfig;
using selneRo.Project.Assets.Scripts.LevelScript.LevelUtility;
using selneRo.RemoteScript.DataMgr;
using selneRo.Project.Assets.Scripts.Prop.GameProp.AttributeModifier;
using selneRo.Project.Assets.Scripts.Prop.GameProp.ConcreteProp;
using UnityEngine;
using xGameData.Charactor;
using xGameData.Charactor.ConcreteCharactor.AICharactor;
using xGameData.Config;
using xGameData.FX;
using xGameEngine.FX;
using selneRo.Projec.Assets.Scripts.GameLogic.GameStrategy;
using xGameData.SkillEffect;
using xGameData.TriggerEvent;
using xGameEngine.DataComponet;
using xGameUtility;
using Xunit;

namespace selneRo.Tests
{
    /// <summary>
    /// Two sides of a battle as a level makes them (CharactorCreator, then DynamicCharactorMgr): the hero 211
    /// (team 1, attack 170, 600 MP) and the enemy tower 15000 (team 2, armor and magic resist 40, 4000 HP), both at
    /// level 1, in a battle of the given model; disposing removes them and puts the model back.
    /// </summary>
    internal sealed class BattleTestSides : IDisposable
    {
        public const int HERO = 901;
        public const int TOWER = 902;
        public readonly DynamicCharactor Hero;
        public readonly DynamicCharactor Tower;
        private readonly CombatMapMode m_mode;
        private readonly SystemConfigData.NetSimulateType m_sim;

        public BattleTestSides(CombatMapMode mode)
        {
            TSingleton<GameManager>.GetInstance().InitData();
            m_mode = TSingleton<CombatDataRemoteManager>.GetInstance().MapMode;
            m_sim = TSingleton<GameConfigMgr>.GetInstance().NetSimulateType;
            TSingleton<CombatDataRemoteManager>.GetInstance().MapMode = mode;
            TSingleton<GameConfigMgr>.GetInstance().NetSimulateType = mode == CombatMapMode.PVE
                ? SystemConfigData.NetSimulateType.STANDALONE : SystemConfigData.NetSimulateType.SERVER_SIMULATE;
            Hero = Spawn(211, HERO, 1, new Vector3(0, 0, 0));
            Tower = Spawn(15000, TOWER, 2, new Vector3(1.5f, 0, 0));
        }

        internal static DynamicCharactor Spawn(int role, int id, int team, Vector3 at)
        {
            // as a level's player spawn does (AddPlayerAction): a hero's level table and skills are loaded before it is made
            TSingleton<ActorLevelDataManager>.GetInstance().LoadHerolLevel(role, false);
            TSingleton<SkillDataManager>.GetInstance().LoadSkillData(role);
            DynamicCharactor actor = new CharactorCreator().CreateDynamicCharactor(role, id, team, at, Vector3.zero, null);
            DynamicCharactorMgr.GetInstance().AddCharactor(actor);
            return actor;
        }

        public int Value(DynamicCharactor actor, int attribute)
        {
            int value;
            actor.DynamicData.GetValue(attribute, out value);
            return value;
        }

        public void SetValue(DynamicCharactor actor, int attribute, int value)
        {
            actor.DynamicData.ModifyCurrentValue(attribute, v => value);
        }

        public void Dispose()
        {
            Remove(Hero, Tower);
            TSingleton<CombatDataRemoteManager>.GetInstance().MapMode = m_mode;
            TSingleton<GameConfigMgr>.GetInstance().NetSimulateType = m_sim;
        }

        internal static void Remove(params DynamicCharactor[] actors)
        {
            // as the manager's frame removes a character: queued, then taken out of the scene and disposed
            GameObject[] objects = Array.ConvertAll(actors, a => a.gameObject);
            foreach (DynamicCharactor actor in actors) DynamicCharactorMgr.GetInstance().RemoveCharactor(actor);
            DynamicCharactorMgr.GetInstance().UpdateRemove(0f, 0f);
            foreach (GameObject go in objects) UnityEngine.Object.DestroyImmediate(go);
        }
    }

    /// <summary>
    /// Skill effect records put into the effect table for a test (the battle data ships no stat buff) and taken out
    /// again on disposing.
    /// </summary>
    internal sealed class TestEffects : IDisposable
    {
        private readonly Dictionary<int, SkillEffectData> m_table = (Dictionary<int, SkillEffectData>)typeof(SkillEffectDataManager)
            .GetField("m_effectdata", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(TSingleton<SkillEffectDataManager>.GetInstance());
        private readonly SkillEffectData[] m_records;

        public TestEffects(params SkillEffectData[] records)
        {
            m_records = records;
            foreach (SkillEffectData data in records)
            {
                m_table[data.ID] = data;
            }
        }

        public SkillEffectData this[int id]
        {
            get { return m_table[id]; }
        }

        public void Dispose()
        {
            foreach (SkillEffectData data in m_records)
            {
                m_table.Remove(data.ID);
            }
        }
    }

    public class BattleTestRules
    {
        const int LEVEL = 2004, HP = 2101, HP_LIMIT = 2105, MP = 2201, AD = 2401, ARMOR = 2421;

        // a stat buff record (eAlterHeroAttribute) of 2 s: attribute, method, value
        static SkillEffectData StatBuff(int id, int attribute, int method, int value)
        {
            SkillEffectData data = new SkillEffectData { ID = id, BuffType = SkillEffectDataDefine.EBuffEffectType.eAlterHeroAttribute, ConsistTime = 2f, MaxCounter = 1 };
            data.Params[0] = attribute;
            data.Params[1] = method;
            data.Params[2] = value;
            return data;
        }

        // The damage stages (CombatStrategy's processers over lua/Damage.lua) with the two sides' numbers: attack
        // damage 170 plus the skill's 60 against armor 40 is 230*100/140; penetration 20 and 50% leave armor 10; ability
        // power 0 plus 50 against magic resist 40; a critical total adds its critical damage (5000: half); the final
        // stage adds the flat damage, raises by the rates (percent) and adds the real damage.
        [Fact]
        public void DamageStagesTakeTheAttackAndDefenceNumbers()
        {
            using (BattleTestSides b = new BattleTestSides(CombatMapMode.PVE))
            {
                CombatStrategy combat = TSingleton<CombatStrategy>.GetInstance();
                int result;
                CombatBaseProcesserParam p = CombatBaseProcesserParam.AutoCreate(BattleTestSides.HERO, BattleTestSides.TOWER);
                p.SkillDamage = 60;
                Assert.True(combat.ProcessCombat(0, 3, CombatProcesserType.CombatADProcesser, p, out result));
                Assert.Equal(164, result);

                p = CombatBaseProcesserParam.AutoCreate(BattleTestSides.HERO, BattleTestSides.TOWER);
                p.SkillDamage = 60;
                p.SkillEffectPentr = 20;
                p.SkillEffectPentrRate = 50;
                Assert.True(combat.ProcessCombat(0, 3, CombatProcesserType.CombatADProcesser, p, out result));
                Assert.Equal(209, result);

                p = CombatBaseProcesserParam.AutoCreate(BattleTestSides.HERO, BattleTestSides.TOWER);
                p.SkillDamage = 50;
                Assert.True(combat.ProcessCombat(0, 3, CombatProcesserType.CombatAPProcesser, p, out result));
                Assert.Equal(35, result);

                CombatTotalProcesserParam total = new CombatTotalProcesserParam { AD = 164, AP = 35, Critical = 1, CriticalTimes = 5000 };
                Assert.True(combat.ProcessCombat(0, 3, CombatProcesserType.CombatTotalProcesser, total, out result));
                Assert.Equal(298, result);

                CombatFinalProcesserParam final = new CombatFinalProcesserParam { TotalDamage = 298, TotalDamageAdded = 10, TotalDamageRate = 20, RealDamage = 5 };
                Assert.True(combat.ProcessCombat(0, 3, CombatProcesserType.CombatFinalProcesser, final, out result));
                Assert.Equal(374, result);
            }
        }

        // A skill's hit in a level (PVE): the damage request runs the effect's damage (211111: physical, 60) and takes
        // it off the HP; the tower with 100 HP left is brought to 0 and its death is raised (by the hero, by that skill).
        [Fact]
        public void DamageTakesHpAndAnActorFallsAtZero()
        {
            using (BattleTestSides b = new BattleTestSides(CombatMapMode.PVE))
            {
                int deaths = 0;
                EventHandler<EventArgs> dead = (s, e) =>
                {
                    DeadEventArgs d = e as DeadEventArgs;
                    if (d != null && d.iDeadActorID == BattleTestSides.TOWER && d.iAttackActorID == BattleTestSides.HERO && d.iSourceSkillID == 21111) deaths++;
                };
                TSingleton<LevelEventManager>.GetInstance().AddEventListener(LevelEventDefine.ELE_ACTOR_NOTIFYDEAD, dead);
                try
                {
                    DamageInfo hit = Hit(b, 211111);
                    TSingleton<CombatStrategy>.GetInstance().RequestDamage(hit);
                    int left = b.Value(b.Tower, HP);
                    Assert.True(left == 4000 - 164 || left == 4000 - 246, "HP " + left);
                    Assert.True(b.Tower.Alive.Value);

                    b.SetValue(b.Tower, HP, 100);
                    TSingleton<CombatStrategy>.GetInstance().RequestDamage(Hit(b, 211111));
                    Assert.Equal(0, b.Value(b.Tower, HP));
                    Assert.Equal(1, deaths);
                }
                finally
                {
                    TSingleton<LevelEventManager>.GetInstance().RemoveEventListener(LevelEventDefine.ELE_ACTOR_NOTIFYDEAD, dead);
                }
            }
        }

        // A normal attack in a level (PVE): the attacker must be free to attack (state 3003) and the hit roll falls
        // under its hit chance (every actor starts at 10000, a sure hit); attack damage 170 against armor 40 makes a
        // hit of 121 (requested, and taken off the tower's HP in a level of its own),
        // and with the critical rate at 10000 the hit is critical and adds half (critical damage 5000).
        [Fact]
        public void NormalAttackLandsAndCritsByTheCriticalRate()
        {
            using (BattleTestSides b = new BattleTestSides(CombatMapMode.PVE))
            {
                const int CRIT_RATE = 2501;
                List<string> hits = new List<string>();
                EventHandler<EventArgs> requested = (s, e) =>
                {
                    DamageInfo d = e as DamageInfo;
                    if (d != null && d.iDefencerID == BattleTestSides.TOWER) hits.Add(d.iDamage + (d.bCritical ? " critical" : ""));
                };
                TSingleton<LevelEventManager>.GetInstance().AddEventListener(LevelEventDefine.ELE_ACTOR_EVENT_REQUESTDAMAGE, requested);
                try
                {
                    b.SetValue(b.Hero, CRIT_RATE, 0);
                    DamageInfo hit = Hit(b, 0);
                    hit.eSourceType = EDamageSourceType.EDST_ATTACK;
                    TSingleton<CombatStrategy>.GetInstance().RequestDamage(hit);
                    Assert.Equal(4000 - 121, b.Value(b.Tower, HP));

                    b.SetValue(b.Hero, CRIT_RATE, 10000);
                    hit = Hit(b, 0);
                    hit.eSourceType = EDamageSourceType.EDST_ATTACK;
                    TSingleton<CombatStrategy>.GetInstance().RequestDamage(hit);
                    Assert.Equal(new[] { "121", "181 critical" }, hits);
                }
                finally
                {
                    TSingleton<LevelEventManager>.GetInstance().RemoveEventListener(LevelEventDefine.ELE_ACTOR_EVENT_REQUESTDAMAGE, requested);
                }
            }
        }

        // Whether an actor may start a normal attack (CharactorHelper.ActorCanAttack): the hero (attack range 2) may
        // attack the live enemy tower 1.5 away while it is acting (3027) and not forbidden to attack (3020); not the
        // tower 6 away, nor while forbidden.
        [Fact]
        public void ActorAttacksAnEnemyWithinItsAttackRange()
        {
            using (BattleTestSides b = new BattleTestSides(CombatMapMode.PVE))
            {
                b.Hero.ChangeCurrentEnemy(b.Tower);
                Assert.True(CharactorHelper.ActorCanAttack(b.Hero, 1f));
                b.Tower.transform.position = new Vector3(6f, 0, 0);
                Assert.False(CharactorHelper.ActorCanAttack(b.Hero, 1f));
                b.Tower.transform.position = new Vector3(1.5f, 0, 0);
                b.Hero.SetState(3020, true);
                Assert.False(CharactorHelper.ActorCanAttack(b.Hero, 1f));
            }
        }

        // A heal in a level (PVE; eAttrHPPercent, HealInstEffectCmd: HP, a fixed value, its cap) gives the ally its
        // value (100) with the actors' own heal rates (added 0%, final 100%), within the cap (1000): HP 1000 goes to 1100.
        [Fact]
        public void HealGivesItsValueWithinItsCap()
        {
            SkillEffectData heal = new SkillEffectData { ID = 990004, InstantType = SkillEffectDataDefine.EInstEffectType.eAttrHPPercent, TeamTargetMask = 1, TeamTargetCount = 1, MaxCounter = 1, InvokeVisibleMask = 255 };
            heal.Params[0] = 1;
            heal.Params[1] = 1;
            heal.Params[2] = 100;
            heal.Params[3] = 1000;
            heal.Params[6] = 1;
            using (BattleTestSides b = new BattleTestSides(CombatMapMode.PVE))
            using (new TestEffects(heal))
            {
                b.SetValue(b.Hero, HP, 1000);
                SkillParam param = SkillParam.AutoCreate();
                param.raiser = b.Hero;
                param.listTarget.Add(b.Hero);
                Assert.True(TSingleton<SkillEffectInvoker>.GetInstance().InvokeEffect(heal.ID, param));
                Assert.Equal(1100, b.Value(b.Hero, HP));
            }
        }

        // A heal with no raiser (an absorb's heal, AbsorbInstEffectCmd: a fixed value, no cap) is sent and applied all
        // the same: HP 1000 goes to 1100.
        [Fact]
        public void HealWithNoRaiserGivesItsValue()
        {
            using (BattleTestSides b = new BattleTestSides(CombatMapMode.PVE))
            {
                b.SetValue(b.Hero, HP, 1000);
                HealParam heal = new HealParam { raiser = null, healTarget = b.Hero, healType = HealParam.HealType.HP, healMethod = HealParam.HealMethod.FIX_VALUE, healValue = 100, healMaxValue = int.MaxValue, sourcetype = b.Hero.staticData.RoleType };
                TSingleton<CombatStrategy>.GetInstance().RequestHeal(heal);
                Assert.Equal(1100, b.Value(b.Hero, HP));
            }
        }

        // A summoned unit's range ring (SummonerMoveController, as HeroCreator gives a summoned hero) lies under its
        // summoner, the player's hero: the unit 9.5 from it, past 90% of the range of 10, turns the ring red.
        [Fact]
        public void SummonRingTurnsRedNearTheEdgeOfItsRange()
        {
            using (BattleTestSides b = new BattleTestSides(CombatMapMode.PVE))
            {
                LevelInfoManager level = TSingleton<LevelInfoManager>.GetInstance();
                int team = level.PlayerTeamID;
                level.PlayerTeamID = 1;
                level.SetTeamActiveHeroID(1, BattleTestSides.HERO);
                DynamicCharactor summon = BattleTestSides.Spawn(211, 903, 1, Vector3.zero);
                SummonerMoveController move = SummonerMoveControllerPool.AutoCreate("run", 1f, BattleTestSides.HERO);
                try
                {
                    summon.transform.position = new Vector3(0, 0, 9f + b.Hero.colliderRaidus + summon.colliderRaidus);
                    summon.transform.forward = Vector3.forward;
                    move.Context = summon;
                    move.Update(0.1f);
                    Assert.Equal(Color.red, b.Hero.findUserTransform("Dummy_foot_1").GetComponentInChildren<MeshRenderer>().material.GetColor("_TintColor"));
                }
                finally
                {
                    move.Dispose(false);
                    BattleTestSides.Remove(summon);
                    level.SetTeamActiveHeroID(1, 0);
                    level.PlayerTeamID = team;
                }
            }
        }

        // An object dropped from the sky (FromSkyMoveState: 10 above its spawn, falling at its speed 2 and by gravity)
        // moves once a frame: after a frame of 0.1 s (a physics step, then the frame) it is 0.298 lower, at 9.702.
        [Fact]
        public void SkyDropMovesOnceAFrame()
        {
            GameObject go = new GameObject("sky_drop");
            AICharactor drop = new AICharactor(new AICharactorData(990720) { Speed = 2f, FlyingDistance = 100f }, go);
            FromSkyMoveState fall = new FromSkyMoveState();
            try
            {
                fall.Init(Vector3.down);
                fall.SetContext(drop);
                Assert.True(fall.OnEnter());
                Assert.Equal(10f, go.transform.position.y, 3);
                fall.FixedUpdate(0.1f);
                fall.Update(0.1f);
                Assert.Equal(9.702f, go.transform.position.y, 3);
            }
            finally
            {
                fall.Dispose(false);
                UnityEngine.Object.DestroyImmediate(go);
            }
        }

        // A role's sight (RoleSightController, as a building or soldier gets it) hears the battle's damage only while
        // it has its role: once the tower's controller gives the tower up, it is no longer among the damage listeners.
        [Fact]
        public void SightControllerStopsHearingDamageWhenItsRoleGoes()
        {
            using (BattleTestSides b = new BattleTestSides(CombatMapMode.PVE))
            {
                RoleSightController sight = new RoleSightController();
                sight.Context = b.Tower;
                Assert.Equal(1, DamageListeners(sight));
                sight.Context = null;
                Assert.Equal(0, DamageListeners(sight));
            }
        }

        static int DamageListeners(object listener)
        {
            object dispatcher = typeof(LevelEventManager).GetField("m_eventDispatcher", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(TSingleton<LevelEventManager>.GetInstance());
            Dictionary<object, EventHandler<EventArgs>> listeners = (Dictionary<object, EventHandler<EventArgs>>)dispatcher.GetType()
                .GetField("m_dicListeners", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(dispatcher);
            EventHandler<EventArgs> damage;
            if (!listeners.TryGetValue((int)LevelEventDefine.ELE_ACTOR_EVENT_DAMAGE, out damage) || damage == null) return 0;
            return Array.FindAll(damage.GetInvocationList(), d => d.Target == listener).Length;
        }

        static DamageInfo Hit(BattleTestSides b, int effect)
        {
            DamageInfo info = TEventArgs<DamageInfo>.AutoCreate();
            info.iAttackID = BattleTestSides.HERO;
            info.iAttackTeamID = 1;
            info.eAttackerType = (int)CharactorDataDefine.EACTORROLETYPE.ACTORROLE_HERO;
            info.iDefencerID = BattleTestSides.TOWER;
            info.iDefencerTeamID = 2;
            info.eDefencerType = (int)CharactorDataDefine.EACTORROLETYPE.ACTORROLE_TOWER;
            info.eSourceType = EDamageSourceType.EDST_SKILL;
            info.iSourceID = effect;
            info.iSourceSkillID = 21111;
            return info;
        }

        // Stat buffs (eAlterHeroAttribute, BuffBaseAction5: attribute, method, value): method 1 adds its value to the
        // hero's attack damage (170 + 30), method 2 adds its percent of the base to the armor (120 + 50%); both hold
        // while they last (2 s) and the values fall back when they run out.
        [Fact]
        public void AttributeBuffsAddValueAndPercentUntilTheyExpire()
        {
            using (BattleTestSides b = new BattleTestSides(CombatMapMode.PVE))
            using (TestEffects effects = new TestEffects(StatBuff(990001, AD, 1, 30), StatBuff(990002, ARMOR, 2, 50)))
            {
                CharactorBuffActionMgr buffs = TSingleton<CharactorBuffActionMgr>.GetInstance();
                Assert.True(buffs.AddBuff(990001, b.Hero.staticData.RoleType, 1, new BaseBuffParam(effects[990001], 0, BattleTestSides.HERO, BattleTestSides.HERO)));
                Assert.True(buffs.AddBuff(990002, b.Hero.staticData.RoleType, 1, new BaseBuffParam(effects[990002], 0, BattleTestSides.HERO, BattleTestSides.HERO)));
                Assert.Equal(200, b.Value(b.Hero, AD));
                Assert.Equal(180, b.Value(b.Hero, ARMOR));

                // the hero's frames (DynamicCharactor.Update ticks its buffs)
                b.Hero.Update(1f, 1f);
                Assert.Equal(200, b.Value(b.Hero, AD));
                b.Hero.Update(2f, 1f);
                b.Hero.Update(2.1f, 0.1f);
                Assert.Equal(170, b.Value(b.Hero, AD));
                Assert.Equal(120, b.Value(b.Hero, ARMOR));
                Assert.False(buffs.HasBuff(BattleTestSides.HERO, 990001, BattleTestSides.HERO));
            }
        }

        // An item's modifiers (10003: attack damage +20, HP limit +200) go onto the hero when it is worn and stay on top
        // of the level table when the hero levels up (level 3: 190 and 3500, with the passive skill 21114 the level-up
        // learns: armor 128 + 20); taking the item off takes them away.
        [Fact]
        public void ItemModifiersHoldOverALevelUpUntilTheItemGoes()
        {
            using (BattleTestSides b = new BattleTestSides(CombatMapMode.PVE))
            {
                PlayerBagSlot slot = TSingleton<BattlePlayerBagManager>.GetInstance().GetPlayerBag(BattleTestSides.HERO, BattleBagType.BattleEquipBag).getSlot(0);
                Assert.True(slot.AddProp(10003, 1));
                try
                {
                    Assert.True(slot.EquipProp(b.Hero, slot));
                    Assert.Equal(190, b.Value(b.Hero, AD));
                    Assert.Equal(3400, b.Value(b.Hero, HP_LIMIT));

                    b.SetValue(b.Hero, LEVEL, 3);
                    Assert.Equal(210, b.Value(b.Hero, AD));
                    Assert.Equal(3700, b.Value(b.Hero, HP_LIMIT));
                    Assert.Equal(148, b.Value(b.Hero, ARMOR));
                }
                finally
                {
                    slot.DeleteProp();
                    slot.UnEquipProp();
                }
                Assert.Equal(190, b.Value(b.Hero, AD));
                Assert.Equal(3500, b.Value(b.Hero, HP_LIMIT));
            }
        }

        // An inscription whose modifier is a skill effect (EffectType 2: here a hit abnormal on the wearer) aims the
        // effect at its wearer when it is put on: the effect's target point is where the hero stands, (3, 0, 2).
        [Fact]
        public void InscriptionEffectAimsAtItsWearer()
        {
            SkillEffectData mark = new SkillEffectData { ID = 990717, InstantType = SkillEffectDataDefine.EInstEffectType.eAbnormalSkillTime, TeamTargetMask = 1, TeamTargetCount = 1, MaxCounter = 1, InvokeVisibleMask = 255 };
            mark.Params[0] = 500;
            XmlDocument doc = new XmlDocument();
            doc.LoadXml("<RECORD ID=\"990717\" EffectType=\"2\" EffectTypeValue=\"0\" ModifyType=\"1\" ModifyTypeValue=\"990717\" />");
            AttributeModifierData modifier = new AttributeModifierData();
            Assert.True(modifier.LoadFromXMLNode(doc.DocumentElement));
            List<AttributeModifierData> modifiers = (List<AttributeModifierData>)typeof(AttributeModifierDataMgr)
                .GetField("m_listProps", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(TSingleton<AttributeModifierDataMgr>.GetInstance());
            InscriptionProp inscription = new InscriptionProp();
            ((List<int>)typeof(BattleProp).GetField("m_listAttriubteModifier", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(inscription)).Add(modifier.ID);
            using (BattleTestSides b = new BattleTestSides(CombatMapMode.PVE))
            using (new TestEffects(mark))
            {
                List<Vector3> aimed = new List<Vector3>();
                EventHandler<EventArgs> added = (s, e) =>
                {
                    AddAbnormalArgs a = e as AddAbnormalArgs;
                    if (s == b.Hero && a != null && a.skillparam != null) aimed.Add(a.skillparam.Targetloc);
                };
                modifiers.Add(modifier);
                TSingleton<LevelEventManager>.GetInstance().AddEventListener(LevelEventDefine.ELE_ACTOR_EVENT_ADD_ABNORMAL, added);
                try
                {
                    b.Hero.transform.position = new Vector3(3f, 0, 2f);
                    Assert.True(inscription.Equip(b.Hero, null));
                    Assert.Equal(new[] { new Vector3(3f, 0, 2f) }, aimed);
                }
                finally
                {
                    TSingleton<LevelEventManager>.GetInstance().RemoveEventListener(LevelEventDefine.ELE_ACTOR_EVENT_ADD_ABNORMAL, added);
                    modifiers.Remove(modifier);
                    inscription.UnEquip();
                    AbnormalFrame(0f);
                    AbnormalManager.GetInstance().RemoveCharactor(BattleTestSides.HERO);
                }
            }
        }

        // A buff that stacks (EBBT_ADDOVERLAY) adds a layer each time the same creator adds it again, up to its
        // MaxOverly (2): three adds of +30 attack damage give +60; the layers go with the buff when it runs out.
        [Fact]
        public void StackingBuffAddsLayersUpToItsMaximum()
        {
            using (BattleTestSides b = new BattleTestSides(CombatMapMode.PVE))
            using (TestEffects effects = new TestEffects(StatBuff(990003, AD, 1, 30)))
            {
                effects[990003].CheckType = SkillEffectDataDefine.EBuffBlendType.EBBT_ADDOVERLAY;
                effects[990003].MaxOverly = 2;
                CharactorBuffActionMgr buffs = TSingleton<CharactorBuffActionMgr>.GetInstance();
                for (int i = 0; i < 3; i++)
                {
                    Assert.True(buffs.AddBuff(990003, b.Hero.staticData.RoleType, 1, new BaseBuffParam(effects[990003], 0, BattleTestSides.HERO, BattleTestSides.HERO)));
                    // the buffs added in a frame join the hero's list at its next frame
                    b.Hero.Update(0.1f * (i + 1), 0.1f);
                }
                Assert.Equal(230, b.Value(b.Hero, AD));
                b.Hero.Update(2.5f, 2.2f);
                Assert.Equal(170, b.Value(b.Hero, AD));
            }
        }

        // A stun (211125, eGiddyHero: the dizzy abnormal for 1 s) keeps the hero from using a skill it could use
        // before; when the abnormal frames (as the level's strategy runs them) have run it out, the skill is usable again.
        [Fact]
        public void StunBlocksSkillsUntilItEnds()
        {
            using (BattleTestSides b = new BattleTestSides(CombatMapMode.PVE))
            {
                b.Hero.ChangeCurrentEnemy(b.Tower);
                b.Hero.Update(0.1f, 0.1f);
                Assert.Equal(UseHeroSkillHelper.UseSkillCheck.CanUse, UseHeroSkillHelper.CheckCanUseSkill(21111, b.Hero, false));

                SkillParam stun = SkillParam.AutoCreate();
                stun.raiser = b.Tower;
                stun.listTarget.Add(b.Hero);
                Assert.True(TSingleton<SkillEffectInvoker>.GetInstance().InvokeEffect(211125, stun));
                AbnormalFrame(0.5f);
                Assert.NotEqual(UseHeroSkillHelper.UseSkillCheck.CanUse, UseHeroSkillHelper.CheckCanUseSkill(21111, b.Hero, false));
                AbnormalFrame(0.6f);
                Assert.Equal(UseHeroSkillHelper.UseSkillCheck.CanUse, UseHeroSkillHelper.CheckCanUseSkill(21111, b.Hero, false));
            }
        }

        // A thinking heal (ThinkingHealAction: the INST_EFFECT_THINKINGHEAL abnormal, 2 s, a heal of 323 every 500 ms)
        // entered on the hero heals it once its first interval has passed: HP 1000 goes to 1323 after 0.6 s.
        [Fact]
        public void ThinkingHealHealsItsHolderEachInterval()
        {
            using (BattleTestSides b = new BattleTestSides(CombatMapMode.PVE))
            {
                b.SetValue(b.Hero, HP, 1000);
                ThinkingHealAction heal = new ThinkingHealAction();
                heal.SetContext(b.Hero);
                Assert.True(heal.Enter(new AddAbnormalArgs { instEffect = SkillEffectDataDefine.EInstEffectType.INST_EFFECT_THINKINGHEAL, fMaxTime = 2f, Value1 = 500, skillparam = SkillParam.AutoCreate() }));
                Assert.Equal(EBehaviourState.Running, heal.Update(0.6f));
                Assert.Equal(1323, b.Value(b.Hero, HP));
                heal.Exit();
                heal.Dispose();
            }
        }

        // A hit abnormal (AbnormalSkillInsEffectCmd: the abnormal-skill action for its time, 500 ms) put on the hero
        // lasts its time and then goes, as the level's abnormal frames run it: still on after 0.3 s, gone after 0.6 s.
        [Fact]
        public void HitAbnormalEndsAfterItsTime()
        {
            SkillEffectData hit = new SkillEffectData { ID = 990718, InstantType = SkillEffectDataDefine.EInstEffectType.eAbnormalSkillTime, TeamTargetMask = 1, TeamTargetCount = 1, MaxCounter = 1, InvokeVisibleMask = 255 };
            hit.Params[0] = 500;
            using (BattleTestSides b = new BattleTestSides(CombatMapMode.PVE))
            using (new TestEffects(hit))
            {
                try
                {
                    SkillParam param = SkillParam.AutoCreate();
                    param.raiser = b.Hero;
                    param.listTarget.Add(b.Hero);
                    Assert.True(TSingleton<SkillEffectInvoker>.GetInstance().InvokeEffect(hit.ID, param));
                    AbnormalFrame(0.3f);
                    Assert.True(AbnormalManager.GetInstance().HaveAbnormal(BattleTestSides.HERO));
                    AbnormalFrame(0.3f);
                    Assert.False(AbnormalManager.GetInstance().HaveAbnormal(BattleTestSides.HERO));
                }
                finally
                {
                    AbnormalFrame(0f);
                    AbnormalManager.GetInstance().RemoveCharactor(BattleTestSides.HERO);
                }
            }
        }

        static void AbnormalFrame(float elapsed)
        {
            AbnormalManager.GetInstance().FixedUpdate(elapsed);
            AbnormalManager.GetInstance().Update(elapsed);
        }

        // A skill's use check (21111: 45 MP, reach 5, a locked target): usable on the tower 1.5 away once the hero's
        // first frame has given it its charge; refused without the MP, with no target, with the target out of reach,
        // and while it cools down after a use.
        [Fact]
        public void SkillUseNeedsItsCostATargetInReachAndNoCooldown()
        {
            using (BattleTestSides b = new BattleTestSides(CombatMapMode.PVE))
            {
                b.Hero.ChangeCurrentEnemy(b.Tower);
                b.Hero.Update(0.1f, 0.1f);
                Assert.Equal(UseHeroSkillHelper.UseSkillCheck.CanUse, UseHeroSkillHelper.CheckCanUseSkill(21111, b.Hero, false));

                b.SetValue(b.Hero, MP, 40);
                Assert.NotEqual(UseHeroSkillHelper.UseSkillCheck.CanUse, UseHeroSkillHelper.CheckCanUseSkill(21111, b.Hero, false));
                b.SetValue(b.Hero, MP, 600);

                b.Hero.ChangeCurrentEnemy(null);
                Assert.Equal(UseHeroSkillHelper.UseSkillCheck.NoTarget, UseHeroSkillHelper.CheckCanUseSkill(21111, b.Hero, false));
                b.Hero.ChangeCurrentEnemy(b.Tower);
                b.Tower.transform.position = new Vector3(10f, 0, 0);
                Assert.Equal(UseHeroSkillHelper.UseSkillCheck.DistanceNotEnough, UseHeroSkillHelper.CheckCanUseSkill(21111, b.Hero, false));
                b.Tower.transform.position = new Vector3(1.5f, 0, 0);

                Assert.True(UseHeroSkillHelper.CmplAfterUseSkill(21111, b.Hero));
                Assert.NotEqual(UseHeroSkillHelper.UseSkillCheck.CanUse, UseHeroSkillHelper.CheckCanUseSkill(21111, b.Hero, false));
                b.Hero.Update(8.2f, 8f);
                b.Hero.transform.position = Vector3.zero;
                Assert.Equal(UseHeroSkillHelper.UseSkillCheck.CanUse, UseHeroSkillHelper.CheckCanUseSkill(21111, b.Hero, false));
            }
        }

        // A skill (21111, at its basic level 1: 45 MP, 8 s cooldown) spends its cost and starts its cooldown when
        // used, which the hero's frames run down; its next level needs a skill point and the hero level the
        // level asks (3); the hero's level-up gives points, and the skill's level 2 then costs 50 and cools 7.5 s.
        [Fact]
        public void SkillLevelsByHeroLevelAndCoolsDownAfterUse()
        {
            using (BattleTestSides b = new BattleTestSides(CombatMapMode.PVE))
            {
                HeroSkillModel skill = b.Hero.GetSkillModelBySkillID(21111);
                b.SetValue(b.Hero, MP, 600);
                Assert.Equal(1, skill.level.Value);
                Assert.Equal(0f, skill.cdTime);
                Assert.True(UseHeroSkillHelper.CmplAfterUseSkill(21111, b.Hero));
                Assert.Equal(555, b.Value(b.Hero, MP));
                Assert.Equal(8f, skill.cdTime, 2);
                // the hero's frames run the cooldown down
                b.Hero.Update(3f, 3f);
                Assert.Equal(5f, skill.cdTime, 2);
                b.Hero.Update(8f, 5f);
                Assert.Equal(0f, skill.cdTime);

                b.Hero.SkillPoint.Value = 1;
                Assert.False(UseHeroSkillHelper.RequestLevelSkill(21111, b.Hero));
                b.SetValue(b.Hero, LEVEL, 3);
                Assert.True(UseHeroSkillHelper.RequestLevelSkill(21111, b.Hero));
                Assert.Equal(2, skill.level.Value);
                // the two levels gained gave a point each (the level table's SkillPoint 1), the level-up took one
                Assert.Equal(2, b.Hero.SkillPoint.Value);
                int mp = b.Value(b.Hero, MP);
                Assert.True(UseHeroSkillHelper.CmplAfterUseSkill(21111, b.Hero));
                Assert.Equal(mp - 50, b.Value(b.Hero, MP));
                Assert.Equal(7.5f, skill.cdTime, 2);
            }
        }

        // A buff pool (CachePool, one per effect in BuffCachePool) hands out copies of its first buff once it runs empty:
        // the copy of an animation swap buff (BuffBaseAction50Test) is an animation swap buff.
        [Fact]
        public void EmptyBuffPoolCopiesItsBuffOfTheSameKind()
        {
            CachePool<DynamicActorBuff> pool = new CachePool<DynamicActorBuff>();
            pool.Push(new BuffBaseAction50Test());
            pool.Pop();
            Assert.IsType<BuffBaseAction50Test>(pool.Pop());
        }

        // A floor shield (EBEF_JUMP_FLOOR, BuffBaseAction33: the least HP it leaves) is on the hero while the buff
        // runs and goes with it, whether the buff is taken off or runs out (2 s).
        [Fact]
        public void FloorShieldGoesWithItsBuff()
        {
            SkillEffectData floor = new SkillEffectData { ID = 990501, BuffType = SkillEffectDataDefine.EBuffEffectType.EBEF_JUMP_FLOOR, ConsistTime = 2f, MaxCounter = 1 };
            floor.Params[0] = 1;
            using (BattleTestSides b = new BattleTestSides(CombatMapMode.PVE))
            using (TestEffects effects = new TestEffects(floor))
            {
                CharactorBuffActionMgr buffs = TSingleton<CharactorBuffActionMgr>.GetInstance();
                Assert.True(buffs.AddBuff(floor.ID, b.Hero.staticData.RoleType, 1, new BaseBuffParam(effects[floor.ID], 0, BattleTestSides.HERO, BattleTestSides.HERO)));
                b.Hero.Update(0.1f, 0.1f);
                Assert.NotNull(b.Hero.ShielD.Value[floor.ID]);
                Assert.True(buffs.RemoveBuff(BattleTestSides.HERO, floor.ID, BattleTestSides.HERO));
                Assert.Null(b.Hero.ShielD.Value[floor.ID]);

                Assert.True(buffs.AddBuff(floor.ID, b.Hero.staticData.RoleType, 1, new BaseBuffParam(effects[floor.ID], 0, BattleTestSides.HERO, BattleTestSides.HERO)));
                b.Hero.Update(0.2f, 0.1f);
                Assert.NotNull(b.Hero.ShielD.Value[floor.ID]);
                b.Hero.Update(2.3f, 2.1f);
                b.Hero.Update(2.4f, 0.1f);
                Assert.Null(b.Hero.ShielD.Value[floor.ID]);
                Assert.False(buffs.HasBuff(BattleTestSides.HERO, floor.ID, BattleTestSides.HERO));
            }
        }

        // An attribute conversion (EBEF_ACCELERATION_WALK, BuffBaseAction43) of the hero's own missing HP (-2105: HP
        // limit less HP, flat) into its attack damage (flat, 10 per 100): 500 HP missing of 3200 adds 50 to the 170,
        // and the bonus follows the HP; it goes when the buff is taken off.
        [Fact]
        public void MissingHpConversionAddsToTheAttack()
        {
            SkillEffectData convert = new SkillEffectData { ID = 990502, BuffType = SkillEffectDataDefine.EBuffEffectType.EBEF_ACCELERATION_WALK, ConsistTime = 5f, MaxCounter = 1 };
            convert.Params[0] = 1;
            convert.Params[1] = -HP_LIMIT;
            convert.Params[2] = 1;
            convert.Params[3] = 100;
            convert.Params[4] = 1;
            convert.Params[5] = AD;
            convert.Params[6] = 1;
            convert.Params[7] = 10;
            using (BattleTestSides b = new BattleTestSides(CombatMapMode.PVE))
            using (TestEffects effects = new TestEffects(convert))
            {
                int limit = b.Value(b.Hero, HP_LIMIT);
                b.SetValue(b.Hero, HP, limit - 500);
                CharactorBuffActionMgr buffs = TSingleton<CharactorBuffActionMgr>.GetInstance();
                Assert.True(buffs.AddBuff(convert.ID, b.Hero.staticData.RoleType, 1, new BaseBuffParam(effects[convert.ID], 0, BattleTestSides.HERO, BattleTestSides.HERO)));
                Assert.Equal(220, b.Value(b.Hero, AD));
                Assert.Equal(220, b.Value(b.Hero, AD));
                b.SetValue(b.Hero, HP, limit - 1000);
                Assert.Equal(270, b.Value(b.Hero, AD));
                Assert.True(buffs.RemoveBuff(BattleTestSides.HERO, convert.ID, BattleTestSides.HERO));
                Assert.Equal(170, b.Value(b.Hero, AD));
            }
        }

        // A character's buffs saved (BuffActionMgr.Save) and loaded again: a buff with no instance id (-1) is saved
        // with its elapsed time like any other, so the buff after it is still read right and restored: +10 armor on
        // the tower (40 + 10), 0.5 s of its 2 s gone.
        [Fact]
        public void SavedBuffsLoadBackPastABuffWithoutInstance()
        {
            using (BattleTestSides b = new BattleTestSides(CombatMapMode.PVE))
            using (TestEffects effects = new TestEffects(StatBuff(990601, AD, 1, 30), StatBuff(990602, ARMOR, 1, 10)))
            {
                CharactorBuffActionMgr buffs = TSingleton<CharactorBuffActionMgr>.GetInstance();
                Assert.True(buffs.AddBuff(990601, b.Hero.staticData.RoleType, 1, new BaseBuffParam(effects[990601], -1, BattleTestSides.HERO, BattleTestSides.HERO)));
                Assert.True(buffs.AddBuff(990602, b.Hero.staticData.RoleType, 1, new BaseBuffParam(effects[990602], 0, BattleTestSides.HERO, BattleTestSides.HERO)));
                b.Hero.Update(0.5f, 0.5f);

                MemoryStream stream = new MemoryStream();
                b.Hero.BuffMgr.Save(new BinaryWriter(stream));
                LoadsTheArmorBuff(b, stream);
            }
        }

        // The saved buffs in stream, loaded on the tower, are read to the end and give it the +10 armor buff.
        private static void LoadsTheArmorBuff(BattleTestSides b, MemoryStream stream)
        {
            stream.Position = 0;
            int armor = b.Value(b.Tower, ARMOR);
            BuffActionMgr loaded = new BuffActionMgr(b.Tower);
            Assert.True(loaded.Load(new BinaryReader(stream)));
            Assert.Equal(stream.Length, stream.Position);
            Assert.Equal(armor + 10, b.Value(b.Tower, ARMOR));
            loaded.Dispose();
        }

        // A character's saved buffs loaded where the first buff's effect is no longer in the effect table: its record,
        // elapsed time included, is read past, so the buff after it is still read right and restored: +10 armor on
        // the tower.
        [Fact]
        public void SavedBuffsLoadBackPastABuffNoLongerInTheTable()
        {
            using (BattleTestSides b = new BattleTestSides(CombatMapMode.PVE))
            using (TestEffects effects = new TestEffects(StatBuff(990606, ARMOR, 1, 10)))
            {
                CharactorBuffActionMgr buffs = TSingleton<CharactorBuffActionMgr>.GetInstance();
                MemoryStream stream = new MemoryStream();
                using (TestEffects gone = new TestEffects(StatBuff(990607, AD, 1, 30)))
                {
                    Assert.True(buffs.AddBuff(990607, b.Hero.staticData.RoleType, 1, new BaseBuffParam(gone[990607], 0, BattleTestSides.HERO, BattleTestSides.HERO)));
                    Assert.True(buffs.AddBuff(990606, b.Hero.staticData.RoleType, 1, new BaseBuffParam(effects[990606], 0, BattleTestSides.HERO, BattleTestSides.HERO)));
                    b.Hero.Update(0.5f, 0.5f);
                    b.Hero.BuffMgr.Save(new BinaryWriter(stream));
                }
                LoadsTheArmorBuff(b, stream);
            }
        }

        // A buff that ends when its holder dies (interrupt ALIVEENABLED) runs out on the hero and goes back to the
        // pool; taken again for the tower (+30 armor), it lasts its time there and the hero's death later does not
        // stop it.
        [Fact]
        public void PooledBuffNoLongerHearsItsFormerHolder()
        {
            using (BattleTestSides b = new BattleTestSides(CombatMapMode.PVE))
            using (TestEffects effects = new TestEffects(StatBuff(990603, ARMOR, 1, 30)))
            {
                effects[990603].InterruptFlag = 1 << (int)SkillEffectDataDefine.EInterruptType.ALIVEENABLED;
                CharactorBuffActionMgr buffs = TSingleton<CharactorBuffActionMgr>.GetInstance();
                Assert.True(buffs.AddBuff(990603, b.Hero.staticData.RoleType, 1, new BaseBuffParam(effects[990603], 0, BattleTestSides.HERO, BattleTestSides.HERO)));
                b.Hero.Update(0.1f, 0.1f);
                b.Hero.Update(2.2f, 2.1f);
                b.Hero.Update(2.3f, 0.1f);
                Assert.False(buffs.HasBuff(BattleTestSides.HERO, 990603, BattleTestSides.HERO));

                int armor = b.Value(b.Tower, ARMOR);
                Assert.True(buffs.AddBuff(990603, b.Tower.staticData.RoleType, 2, new BaseBuffParam(effects[990603], 0, BattleTestSides.HERO, BattleTestSides.TOWER)));
                b.Tower.Update(2.4f, 0.1f);
                Assert.Equal(armor + 30, b.Value(b.Tower, ARMOR));

                b.Hero.Alive.Value = false;
                b.Tower.Update(2.5f, 0.1f);
                b.Tower.Update(2.6f, 0.1f);
                Assert.Equal(armor + 30, b.Value(b.Tower, ARMOR));
                b.Hero.Alive.Value = true;
            }
        }

        // A body swap (EBEF_BACK_FLY, BuffBaseAction29) in a PVP battle swaps its holder for the body the server's
        // model change names, and the holder is asked to stand once. A swap taken off after its holder's object is
        // gone (as when the level is unloaded) hears no more events: given again from the pool to the tower, one model
        // change swaps the tower once.
        [Fact]
        public void BodySwapStoppedOnAGoneHolderHearsNoMoreModelChanges()
        {
            SkillEffectData swap = new SkillEffectData { ID = 990604, BuffType = SkillEffectDataDefine.EBuffEffectType.EBEF_BACK_FLY, MaxCounter = 1 };
            using (BattleTestSides b = new BattleTestSides(CombatMapMode.PVP))
            using (TestEffects effects = new TestEffects(swap))
            {
                DynamicCharactor holder = BattleTestSides.Spawn(211, 903, 2, new Vector3(0, 0, 3f));
                DynamicCharactor body = BattleTestSides.Spawn(211, 904, 2, new Vector3(0, 0, 6f));
                int stands = 0;
                EventHandler<EventArgs> stand = (s, e) =>
                {
                    if (s == b.Tower) stands++;
                };
                TSingleton<LevelEventManager>.GetInstance().AddEventListener(LevelEventDefine.ELE_ACTOR_EVENT_REQ_CHANGE_ACTION, stand);
                int active = TSingleton<RemoteDataMgr>.GetInstance().ActiveHeroInstanceId;
                try
                {
                    CharactorBuffActionMgr buffs = TSingleton<CharactorBuffActionMgr>.GetInstance();
                    Assert.True(buffs.AddBuff(swap.ID, holder.staticData.RoleType, 2, new BaseBuffParam(effects[swap.ID], 0, 903, 903)));
                    UnityEngine.Object.DestroyImmediate(holder.gameObject);
                    Assert.True(buffs.RemoveBuff(903, swap.ID, 903));

                    Assert.True(buffs.AddBuff(swap.ID, b.Tower.staticData.RoleType, 2, new BaseBuffParam(effects[swap.ID], 0, BattleTestSides.TOWER, BattleTestSides.TOWER)));
                    PvpChangeModelArgs change = TEventArgs<PvpChangeModelArgs>.AutoCreate();
                    change.roleid = 211;
                    change.intanceid = 904;
                    change.masterid = BattleTestSides.TOWER;
                    TSingleton<LevelEventManager>.GetInstance().RaiseEvent(LevelEventDefine.ELE_CHANGEMODEL_SYC, null, change);
                    Assert.Equal(1, stands);
                    Assert.True(buffs.RemoveBuff(BattleTestSides.TOWER, swap.ID, BattleTestSides.TOWER));
                }
                finally
                {
                    TSingleton<LevelEventManager>.GetInstance().RemoveEventListener(LevelEventDefine.ELE_ACTOR_EVENT_REQ_CHANGE_ACTION, stand);
                    TSingleton<RemoteDataMgr>.GetInstance().ActiveHeroInstanceId = active;
                    BattleTestSides.Remove(holder, body);
                }
            }
        }

        // A companion buff (EBEF_MOVEENDBUFF, BuffBaseAction52: the effect it plays) plays its looping effect while it
        // runs; the effect ends when the buff is taken off.
        [Fact]
        public void CompanionEffectEndsWithItsBuff()
        {
            SkillEffectData companion = new SkillEffectData { ID = 990608, BuffType = SkillEffectDataDefine.EBuffEffectType.EBEF_MOVEENDBUFF, ConsistTime = 5f, MaxCounter = 1 };
            companion.Params[0] = 990608;
            Dictionary<int, FXData> fxTable = (Dictionary<int, FXData>)typeof(FxDataManager)
                .GetField("m_dicData", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(TSingleton<FxDataManager>.GetInstance());
            fxTable[990608] = new FXData { ID = 990608, ResPath = "Effect/companion", PlayTime = -1f, Scale = 100 };
            FXActor played = null;
            FXController fx = TSingleton<FXController>.GetInstance();
            bool enable = fx.Enable;
            FXData.FXBadd quality = fx.FXBaddish;
            fx.Enable = true;
            fx.FXBaddish = FXData.FXBadd.GOOD;
            using (BattleTestSides b = new BattleTestSides(CombatMapMode.PVE))
            using (TestEffects effects = new TestEffects(companion))
            {
                try
                {
                    CharactorBuffActionMgr buffs = TSingleton<CharactorBuffActionMgr>.GetInstance();
                    Assert.True(buffs.AddBuff(companion.ID, b.Hero.staticData.RoleType, 1, new BaseBuffParam(effects[companion.ID], 0, BattleTestSides.HERO, BattleTestSides.HERO)));
                    played = new List<FXActor>(fx.GetActiveFX()).FindLast(actor => actor.ID == 990608);
                    Assert.Equal(FXActor.EFXState.Playing, played.State);
                    Assert.True(buffs.RemoveBuff(BattleTestSides.HERO, companion.ID, BattleTestSides.HERO));
                    Assert.Equal(FXActor.EFXState.FadeOut, played.State);
                    Assert.DoesNotContain(played, fx.GetActiveFX());
                }
                finally
                {
                    fx.RemoveLoopEffect(played);
                    fx.Enable = enable;
                    fx.FXBaddish = quality;
                    fxTable.Remove(990608);
                }
            }
        }

        // A reflect buff (EBEF_ANGER, BuffBaseAction15) of a flat 0 on normal attacks, with 10% of the holder's MP
        // limit added (add type 4), sends 60 of the hero's 600 back as magic damage when the tower hits the hero: 60
        // against magic resist 40 takes 42 off the tower.
        [Fact]
        public void ReflectAddsItsShareOfTheMpLimit()
        {
            SkillEffectData reflect = new SkillEffectData { ID = 990609, BuffType = SkillEffectDataDefine.EBuffEffectType.EBEF_ANGER, ConsistTime = 5f, MaxCounter = 1 };
            reflect.Params[1] = 1;
            reflect.Params[2] = 1;
            reflect.Params[5] = 4;
            reflect.Params[6] = 10;
            reflect.Params[7] = 100;
            reflect.Params[8] = 255;
            using (BattleTestSides b = new BattleTestSides(CombatMapMode.PVE))
            using (TestEffects effects = new TestEffects(reflect))
            {
                const int MP_LIMIT = 2205;
                CharactorBuffActionMgr buffs = TSingleton<CharactorBuffActionMgr>.GetInstance();
                Assert.True(buffs.AddBuff(reflect.ID, b.Hero.staticData.RoleType, 1, new BaseBuffParam(effects[reflect.ID], 0, BattleTestSides.HERO, BattleTestSides.HERO)));
                Assert.Equal(600, b.Value(b.Hero, MP_LIMIT));
                int hp = b.Value(b.Tower, HP);
                DamageInfo hit = TEventArgs<DamageInfo>.AutoCreate();
                hit.iAttackID = BattleTestSides.TOWER;
                hit.iAttackTeamID = 2;
                hit.eAttackerType = (int)CharactorDataDefine.EACTORROLETYPE.ACTORROLE_TOWER;
                hit.iDefencerID = BattleTestSides.HERO;
                hit.iDefencerTeamID = 1;
                hit.eDefencerType = (int)CharactorDataDefine.EACTORROLETYPE.ACTORROLE_HERO;
                hit.eSourceType = EDamageSourceType.EDST_ATTACK;
                TSingleton<CombatStrategy>.GetInstance().RequestDamage(hit);
                Assert.Equal(hp - 42, b.Value(b.Tower, HP));
                Assert.True(buffs.RemoveBuff(BattleTestSides.HERO, reflect.ID, BattleTestSides.HERO));
            }
        }

        // A kill-stack buff (EBEF_PLAY_CMERA, BuffBaseAction1002: up to 5 stacks, one a hero kill, +10 attack damage a
        // stack) taken off and given again from the pool: one kill then adds one stack's 10 (170 + 10), and nothing is
        // left on the hero when the buff goes.
        [Fact]
        public void KillStackBuffGivenAgainAddsOneStacksWorth()
        {
            SkillEffectData stacks = new SkillEffectData { ID = 990610, BuffType = SkillEffectDataDefine.EBuffEffectType.EBEF_PLAY_CMERA, MaxCounter = 1 };
            stacks.Params[1] = 5;
            stacks.Params[2] = 1;
            stacks.Params[3] = AD;
            stacks.Params[4] = 10;
            stacks.Params[5] = ARMOR;
            stacks.Params[7] = 100;
            stacks.Params[8] = -1;
            using (BattleTestSides b = new BattleTestSides(CombatMapMode.PVE))
            using (TestEffects effects = new TestEffects(stacks))
            {
                DynamicCharactor enemy = BattleTestSides.Spawn(211, 903, 2, new Vector3(1.5f, 0, 1.5f));
                try
                {
                    CharactorBuffActionMgr buffs = TSingleton<CharactorBuffActionMgr>.GetInstance();
                    Assert.True(buffs.AddBuff(stacks.ID, b.Hero.staticData.RoleType, 1, new BaseBuffParam(effects[stacks.ID], 0, BattleTestSides.HERO, BattleTestSides.HERO)));
                    Assert.True(buffs.RemoveBuff(BattleTestSides.HERO, stacks.ID, BattleTestSides.HERO));
                    Assert.True(buffs.AddBuff(stacks.ID, b.Hero.staticData.RoleType, 1, new BaseBuffParam(effects[stacks.ID], 0, BattleTestSides.HERO, BattleTestSides.HERO)));

                    DeadEventArgs kill = TEventArgs<DeadEventArgs>.AutoCreate();
                    kill.iDeadActorID = 903;
                    kill.iAttackActorID = BattleTestSides.HERO;
                    TSingleton<LevelEventManager>.GetInstance().RaiseEvent(LevelEventDefine.ELE_ACTOR_DEAD, enemy, kill);
                    Assert.Equal(180, b.Value(b.Hero, AD));
                    Assert.True(buffs.RemoveBuff(BattleTestSides.HERO, stacks.ID, BattleTestSides.HERO));
                    Assert.Equal(170, b.Value(b.Hero, AD));
                }
                finally
                {
                    BattleTestSides.Remove(enemy);
                }
            }
        }

        // A rage buff (EBEF_DEATH_GUARD, BuffAction21801: up to 3 stacks, 5 s, a bonus of 10 and 2 more every two
        // levels) set on a level 1 hero: its first skill use sets the critical rate to the level's bonus, 10.
        [Fact]
        public void RageBuffGivesItsBonusBeforeAnyLevelUp()
        {
            SkillEffectData rage = new SkillEffectData { ID = 990611, BuffType = SkillEffectDataDefine.EBuffEffectType.EBEF_DEATH_GUARD, MaxCounter = 1 };
            rage.Params[0] = 3;
            rage.Params[1] = 5000;
            rage.Params[2] = 10;
            rage.Params[3] = 2;
            using (BattleTestSides b = new BattleTestSides(CombatMapMode.PVE))
            using (TestEffects effects = new TestEffects(rage))
            {
                const int CRIT_RATE = 2501;
                CharactorBuffActionMgr buffs = TSingleton<CharactorBuffActionMgr>.GetInstance();
                Assert.True(buffs.AddBuff(rage.ID, b.Hero.staticData.RoleType, 1, new BaseBuffParam(effects[rage.ID], 0, BattleTestSides.HERO, BattleTestSides.HERO)));
                Assert.Equal(1, b.Value(b.Hero, LEVEL));
                UseSkillSuccessArgs used = TEventArgs<UseSkillSuccessArgs>.AutoCreate();
                used.SkillID = b.Hero.GetSkillModelByIndex(0).ID;
                used.SkillIndex = 0;
                TSingleton<LevelEventManager>.GetInstance().RaiseEvent(LevelEventDefine.ELE_ACTOR_EVENT_USE_SKILL_SUCCESS, b.Hero, used);
                Assert.Equal(10, b.Value(b.Hero, CRIT_RATE));
                Assert.True(buffs.RemoveBuff(BattleTestSides.HERO, rage.ID, BattleTestSides.HERO));
            }
        }

        // A rotate hit (RotateDamageEffectCmd, parameter 6 = 3) and a teleport attack (TeleAttackEffectCmd, base type 3)
        // of real damage: the skill's own 50 (fixed 50, no attribute share) is the hit's damage; the total stage (AD
        // and AP only, both 0 here) does not replace it.
        [Fact]
        public void RealDamageHitKeepsItsDamage()
        {
            SkillEffectData rotate = new SkillEffectData { ID = 990711, IsCanCritical = false };
            rotate.Params[3] = 50;
            rotate.Params[4] = 2;
            rotate.Params[6] = 3;
            SkillEffectData tele = new SkillEffectData { ID = 990712, IsCanCritical = false };
            tele.Params[0] = 1;
            tele.Params[1] = 50;
            tele.Params[2] = 3;
            using (BattleTestSides b = new BattleTestSides(CombatMapMode.PVE))
            using (new TestEffects(rotate, tele))
            {
                b.SetValue(b.Hero, 2572, 100);
                DamageInfo hit = Hit(b, rotate.ID);
                Assert.True(RotateDamageEffectCmd.Process(hit));
                Assert.Equal(50, hit.iDamage);
                hit = Hit(b, tele.ID);
                Assert.True(TeleAttackEffectCmd.Process(hit));
                Assert.Equal(50, hit.iDamage);
            }
        }

        // Mana steal (AttributeDamageCmd.NotifyProcess, vampire type MP): a hit of 200 on an enemy hero (towers give
        // nothing back) with the hero's mana-absorb rate at 25 gives back 50 MP, not HP.
        [Fact]
        public void ManaStealGivesBackMana()
        {
            SkillEffectData steal = new SkillEffectData { ID = 990713, VampireType = SkillEffectDataDefine.EEffectVampireType.MP };
            using (BattleTestSides b = new BattleTestSides(CombatMapMode.PVE))
            using (new TestEffects(steal))
            {
                DynamicCharactor enemy = BattleTestSides.Spawn(211, 903, 2, new Vector3(1.5f, 0, 1.5f));
                try
                {
                    b.SetValue(b.Hero, HP, 1000);
                    b.SetValue(b.Hero, MP, 100);
                    b.SetValue(b.Hero, 2471, 25);
                    DamageInfo hit = Hit(b, steal.ID);
                    hit.iDefencerID = 903;
                    hit.iDamage = 200;
                    AttributeDamageCmd.NotifyProcess(hit);
                    Assert.Equal(150, b.Value(b.Hero, MP));
                    Assert.Equal(1000, b.Value(b.Hero, HP));
                }
                finally
                {
                    BattleTestSides.Remove(enemy);
                }
            }
        }

        // An attribute damage (AttributeDamageCmd: the defender's own armor, real damage) at a rate of 150: the
        // tower's armor 40 makes a hit of 60, the rate taken once.
        [Fact]
        public void AttributeDamageTakesItsRateOnce()
        {
            SkillEffectData share = new SkillEffectData { ID = 990719, IsCanCritical = false };
            share.Params[(int)EffectParamType.PARAM_PROPERTY] = ARMOR;
            share.Params[(int)EffectParamType.PARAM_VALUE_TYPE] = (int)EAppendValueType.SELF_ATTRIBUTE;
            share.Params[(int)EffectParamType.PARAM_RATE] = 150;
            share.Params[(int)EffectParamType.PARAM_DAMAGE_TYPE] = (int)EDamageType.REAL_DAMAGE;
            using (BattleTestSides b = new BattleTestSides(CombatMapMode.PVE))
            using (new TestEffects(share))
            {
                DamageInfo hit = Hit(b, share.ID);
                Assert.True(AttributeDamageCmd.Process(hit));
                Assert.Equal(60, hit.iDamage);
            }
        }

        // A tag-count condition on the change of the count (TagStackOverlayDelta): the hero's tag going from 2 to 3
        // stacks meets "grew by one" (equal to 1).
        [Fact]
        public void TagCountConditionReadsTheChangeOfTheCount()
        {
            using (BattleTestSides b = new BattleTestSides(CombatMapMode.PVE))
            {
                TagCountChangeArgs change = new TagCountChangeArgs { LastTagCount = 2, CurrentTagCount = 3 };
                TriggerConditionData grewByOne = new TriggerConditionData { SourceType = TriggerConditionSourceType.TagStackOverlayDelta,
                    CompareType = TriggerDefine.TriggerConditionCompareType.Equal, TargetType = TriggerDefine.TriggerConditionTargetType.TriggerValue, TargetValue = 1 };
                Assert.True(new CharactorTriggerTagConditionProcesser().Process(b.Hero, grewByOne, b.Hero, change));
            }
        }

        // A death condition on what felled the hero (CharactorDeadConditionProcesser): the origin id is the skill's id,
        // the origin type its kind (EDST_SKILL).
        [Fact]
        public void DeathConditionReadsTheOriginIdAndTypeUnderTheirOwnNames()
        {
            using (BattleTestSides b = new BattleTestSides(CombatMapMode.PVE))
            {
                DeadEventArgs death = new DeadEventArgs { eSourceType = EDamageSourceType.EDST_SKILL, iSourceID = 21110 };
                TriggerConditionData bySkill = new TriggerConditionData { SourceType = TriggerConditionSourceType.DamageOriginID,
                    CompareType = TriggerDefine.TriggerConditionCompareType.Equal, TargetType = TriggerDefine.TriggerConditionTargetType.TriggerValue, TargetValue = 21110 };
                Assert.True(new CharactorDeadConditionProcesser().Process(b.Hero, bySkill, b.Hero, death));
                bySkill.SourceType = TriggerConditionSourceType.DamageOriginType;
                bySkill.TargetValue = (int)EDamageSourceType.EDST_SKILL;
                Assert.True(new CharactorDeadConditionProcesser().Process(b.Hero, bySkill, b.Hero, death));
            }
        }

        // A tower's attack state (BuildAttackState) on the AP tower (15000: attack damage 80, here ability power 100)
        // shooting the hero each second: past the eighth counted hit its ability power keeps its own ramp (100 + 7 *
        // 20), not the attack damage one.
        [Fact]
        public void TowerApRampKeepsItsOwnValuePastTheEighthHit()
        {
            using (BattleTestSides b = new BattleTestSides(CombatMapMode.PVE))
            {
                const int AP = 2411;
                b.Tower.DynamicData.ModifyBaseValue(AP, 100);
                b.Tower.ChangeCurrentEnemy(b.Hero);
                BuildAttackState attack = TPoolClass<BuildAttackState>.AutoCreate();
                attack.SetContext(b.Tower);
                try
                {
                    Assert.True(attack.OnEnter());
                    for (int i = 0; i < 10; i++) attack.Update(1f);
                    Assert.Equal(240, b.Value(b.Tower, AP));
                }
                finally
                {
                    attack.OnExit();
                    attack.Dispose(true);
                }
            }
        }
    }
}
