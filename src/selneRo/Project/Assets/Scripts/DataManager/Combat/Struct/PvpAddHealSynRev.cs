/*
 * Feeds a server heal notice into CombatStrategy. Read fills one HealEventArg owned by this
 * instance plus the current value. ShouldInvoke requires the raiser to exist locally, and Invoke
 * passes both values to OnServerNotifyHeal.
 */
using System;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using selneRo.Project.Assets.Scripts.LevelScript.LevelUtility;
using selneRo.Project.Assets.Scripts.RemoteScript;
using selneRo.Project.Assets.Scripts.GameLogic.GameStrategy.Combat;
using xGameUtility;

namespace selneRo.Project.Assets.Scripts.DataManager.Combat.Struct
{
    class PvpAddHealSynRev : AutoIReceriver<PvpAddHealSynRev>, IReceriver
    {
        private int curvalue;
        /// <summary>
        /// Created once per receiver and overwritten by each Read, so the same object is handed to
        /// CombatStrategy every time.
        /// </summary>
        private HealEventArg healArg = new HealEventArg();
        public PvpAddHealSynRev()
        {

        }

        public bool Read(BaseStructRev mRev)
        {
            try
            {
                // Raiser and target IDs are 16-bit, the heal type is a byte, the heal value and
                // source ID are ints, and the trailing current value is another 16-bit field.
                healArg.iRaiserID			=    mRev.ReadShort();
                healArg.iHealTargetID		=    mRev.ReadShort();
                healArg.eHealType			=    mRev.ReadByte();
				healArg.iHealValue			=    mRev.ReadInt();
                healArg.iSourceID           =    mRev.ReadInt();
                curvalue                    =    mRev.ReadShort();
            }
            catch (Exception ex)
            {
                ConnectProtocoolHelper.ReadError(this, ex);
                return false;
            }
            return true;
        }

        public void Invoke()
        {
            TSingleton<CombatStrategy>.GetInstance().OnServerNotifyHeal(healArg, curvalue);
        }

        public bool ShouldInvoke()
        {
            DynamicCharactor InvokeActor = DynamicCharactorMgr.GetInstance().FindCharactor(healArg.iRaiserID);
            if (InvokeActor == null)
            {
                return false;
            }
            return true;
        }
    }
}
