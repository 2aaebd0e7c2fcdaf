/*
 * Holds one player's battle counters and cooldowns, each as an int notifier starting at zero that
 * other code reads, writes and subscribes to. Dispose detaches listeners and then drops the
 * notifier references.
 */
using System;
using xGameUtility;

namespace selneRo.Project.Assets.Scripts.LevelScript.LevelConfig
{
    public class PlayerStatics : IDisposable
    {
        public TSimpleNotifier<int> KillHeroNum = new TSimpleNotifier<int>(0);
        public TSimpleNotifier<int> KillSoldierNum = new TSimpleNotifier<int>(0);
        public TSimpleNotifier<int> DeadTimes = new TSimpleNotifier<int>(0);
        public TSimpleNotifier<int> BattleMoney = new TSimpleNotifier<int>(0);
        public TSimpleNotifier<int> AssistNum = new TSimpleNotifier<int>(0);
        public TSimpleNotifier<int> TeleportCD = new TSimpleNotifier<int>(0);
        public TSimpleNotifier<int> TransportCD = new TSimpleNotifier<int>(0);
        public TSimpleNotifier<int> SkillCD1 = new TSimpleNotifier<int>(0);
        public TSimpleNotifier<int> SkillCD2 = new TSimpleNotifier<int>(0);
        public TSimpleNotifier<int> SkillCD3 = new TSimpleNotifier<int>(0);
        public TSimpleNotifier<int> TotalGold = new TSimpleNotifier<int>(0);
        public PlayerStatics()
        {

        }

        /// <summary>
        /// Listeners are removed from the hero-kill, soldier-kill and death counters, then all
        /// eleven fields are set to null; after this any read such as KillHeroNum.Value throws
        /// NullReferenceException, so the object must not be used again.
        /// </summary>
        public void Dispose()
        {
            KillHeroNum.RemoveAllListener();
            KillSoldierNum.RemoveAllListener();
            DeadTimes.RemoveAllListener();

            KillHeroNum = null;
            KillSoldierNum = null;
            DeadTimes = null;
            BattleMoney = null;
            AssistNum = null;
            TeleportCD = null;
            TransportCD = null;
            TotalGold = null;
            SkillCD1 = null;
            SkillCD2 = null;
            SkillCD3 = null;
        }
    }
}
