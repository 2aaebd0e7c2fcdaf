/*
 * Builds behaviour trees from JSON through the ReactableLib singleton, then steps each tree's node
 * task by hand and checks the NodeResult of every MoveNext. _Wait advances engine time between
 * steps so time-based nodes can finish. The tests cover a time limit, a run-once decorator that
 * only Abort resets, and a condition that compares the hero's attribute share with its enemy's.
 */
using System.Collections.Generic;
using React;
using selneRo.Project.Assets.Scripts.DataManager.Combat;
using selneRo.Project.Assets.Scripts.GameEngine.ReactBehaviour;
using UnityEngine;
using xGameUtility;
using Xunit;

namespace selneRo.Tests
{
    public class BehaviourTreeTest
    {
        /// <summary>
        /// Wraps the JSON in a fresh Reactable and lets the singleton library build the Root from
        /// it.
        /// </summary>
        private static Root _Tree(string json)
        {
            Reactable reactable = new Reactable();
            reactable.json = json;
            return TSingleton<ReactableLib>.GetInstance().GetRoot(reactable);
        }

        /// <summary>
        /// Runs quarter-second frames until their total reaches the given time. For example, 1.5 s
        /// gives six frames (t = 0, 0.25 … 1.25), and 0.25 s gives one.
        /// </summary>
        private static void _Wait(float seconds)
        {
            for (float t = 0; t < seconds; t += 0.25f)
            {
                EngineLoop.RunFrame(0.25f);
            }
        }

        // a time limit stops a wait that outlasts it and fails; within the limit the wait's success passes through
        [Fact]
        public void TimeLimitFailsAWaitThatOutlastsIt()
        {
            IEnumerator<NodeResult> tooLong = _Tree("{\"__type\":\"React.Root\",\"Child\":{\"__type\":\"React.TimeLimit\",\"seconds\":1,"
                + "\"Child\":{\"__type\":\"React.TimeWait\",\"seconds\":5}}}").GetNodeTask();
            IEnumerator<NodeResult> inTime = _Tree("{\"__type\":\"React.Root\",\"Child\":{\"__type\":\"React.TimeLimit\",\"seconds\":5,"
                + "\"Child\":{\"__type\":\"React.TimeWait\",\"seconds\":1}}}").GetNodeTask();
            // The first step only starts each wait, so both trees report Continue before any time
            // has passed.
            Assert.True(tooLong.MoveNext());
            Assert.Equal(NodeResult.Continue, tooLong.Current);
            Assert.True(inTime.MoveNext());
            Assert.Equal(NodeResult.Continue, inTime.Current);

            // 1.5 s is past the 1 s limit in tooLong and past the 1 s wait in inTime, but short of
            // both 5 s values.
            _Wait(1.5f);

            Assert.True(tooLong.MoveNext());
            Assert.Equal(NodeResult.Failure, tooLong.Current);
            Assert.True(inTime.MoveNext());
            Assert.Equal(NodeResult.Success, inTime.Current);
        }

        // a run-once decorator runs its child one time, then fails until the tree is aborted
        [Fact]
        public void ExcuteOnceRunsOnceUntilAborted()
        {
            Root root = _Tree("{\"__type\":\"React.Root\",\"Child\":{\"__type\":\"selneRo.Project.Assets.Scripts.GameEngine.Generic.React.Decorator.ExcuteOnce\","
                + "\"Child\":{\"__type\":\"React.TimeWait\",\"seconds\":0}}}");

            IEnumerator<NodeResult> first = root.GetNodeTask();
            Assert.True(first.MoveNext());
            Assert.Equal(NodeResult.Continue, first.Current);
            // Even a zero-second wait needs one frame before it reports Success.
            _Wait(0.25f);
            Assert.True(first.MoveNext());
            Assert.Equal(NodeResult.Success, first.Current);

            // A new task from the same root fails at once, because the decorator has already run
            // its child.
            IEnumerator<NodeResult> second = root.GetNodeTask();
            Assert.True(second.MoveNext());
            Assert.Equal(NodeResult.Failure, second.Current);

            // Abort resets the decorator, so the next task starts the child again and reports
            // Continue.
            root.Abort();
            IEnumerator<NodeResult> third = root.GetNodeTask();
            Assert.True(third.MoveNext());
            Assert.Equal(NodeResult.Continue, third.Current);
        }

        // the hero's share of its HP (2101 of its limit 2105) against its enemy's (CheckAttributePercentWithEnemy, self over
        // enemy): the hero at half HP is below the full tower's share, so "less than 1 times" holds
        [Fact]
        public void AttributePercentComparesSelfShareToEnemyShare()
        {
            using (BattleTestSides b = new BattleTestSides(CombatMapMode.PVE))
            {
                // This gives the hero a share of 0.5. Against the tower's 1.0, 0.5 < 1 × 1.0, so
                // Less with ComparePercent 1 succeeds.
                b.SetValue(b.Hero, 2101, b.Value(b.Hero, 2105) / 2);
                b.Hero.ChangeCurrentEnemy(b.Tower);
                Root root = _Tree("{\"__type\":\"React.Root\",\"Child\":{\"__type\":\"selneRo.Project.Assets.Scripts.GameEngine.Generic.React.Condition.CheckAttributePercentWithEnemy\","
                    + "\"method\":\"Less\",\"ComparePercent\":1}}");
                // Init binds the tree to a Reactor on the hero, so the condition reads the hero
                // and its current enemy.
                root.Init(b.Hero.gameObject.AddComponent<Reactor>());
                IEnumerator<NodeResult> task = root.GetNodeTask();
                Assert.True(task.MoveNext());
                Assert.Equal(NodeResult.Success, task.Current);
            }
        }
    }
}
