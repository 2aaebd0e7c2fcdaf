using System;
using System.Collections.Generic;
using selneRo.Project.Assets.Scripts.DataManager.Combat;
using selneRo.Project.Assets.Scripts.GameLogic.GameStrategy;
using selneRo.Project.Assets.Scripts.LevelScript.Actor.ActionFSM;
using selneRo.Project.Assets.Scripts.LevelScript.LevelConfig;
using selneRo.Project.Assets.Scripts.LevelScript.LevelUtility;
using selneRo.Project.UIScript;
using UnityEngine;
using Object = UnityEngine.Object;
using xGameUtility;
using Xunit;

namespace selneRo.Tests
{
    public class NormalAttackJobTest
    {
        // The attack button's order (actor_event_req_change_action, AT_ATTACK) with the enemy tower as the hero's target:
        // the level's listener (GameListenEvent) hands it to the hero's state machine, which enters the attack state, which turns the hero (facing away) to the tower, and the
        // attack clip's hit key (KT_MAGIC, fired by the hero's animation controller as the clip plays) strikes it once.
        [Fact]
        public void AttackButtonTurnsTheHeroToItsTargetAndTheHitKeyStrikesIt()
        {
            using (BattleTestSides b = new BattleTestSides(CombatMapMode.PVE))
            {
                LevelInfoManager level = TSingleton<LevelInfoManager>.GetInstance();
                List<int> hits = new List<int>();
                EventHandler<EventArgs> requested = (s, e) =>
                {
                    DamageInfo d = e as DamageInfo;
                    if (d != null && d.iAttackID == BattleTestSides.HERO) hits.Add(d.iDefencerID);
                };
                TSingleton<LevelEventManager>.GetInstance().AddEventListener(LevelEventDefine.ELE_ACTOR_EVENT_REQUESTDAMAGE, requested);
                level.m_BattleStarted.Value = true;
                GameObject listen = new GameObject("GameController");
                listen.AddComponent<GameListenEvent>();
                try
                {
                    for (int i = 0; i < 50; i++) EngineLoop.RunFrame(1f / 45f);
                    b.Hero.ChangeCurrentEnemy(b.Tower, false, false);
                    ChangeActionArgs attack = TEventArgs<ChangeActionArgs>.AutoCreate();
                    attack.actionStatus = (int)ActionTypeDefine.AT_ATTACK;
                    attack.operationt_changesource = OperationTypeSource.PLAYER_PRESS_ATTACKBUTTON;
                    TSingleton<LevelEventManager>.GetInstance().RaiseEvent("actor_event_req_change_action", b.Hero, attack);
                    for (int i = 0; i < 30; i++) EngineLoop.RunFrame(1f / 45f);
                    Assert.True(Vector3.Dot(b.Hero.CRotation * Vector3.forward, Vector3.right) > 0.99f);
                    Assert.Equal(new[] { BattleTestSides.TOWER }, hits);
                }
                finally
                {
                    TSingleton<LevelEventManager>.GetInstance().RemoveEventListener(LevelEventDefine.ELE_ACTOR_EVENT_REQUESTDAMAGE, requested);
                    level.m_BattleStarted.Value = false;
                    Object.DestroyImmediate(listen);
                }
            }
        }
    }
}
