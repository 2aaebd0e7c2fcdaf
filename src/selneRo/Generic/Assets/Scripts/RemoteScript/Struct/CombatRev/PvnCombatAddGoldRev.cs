/*
 * Applies a server-sent gold change to one actor. Read takes the actor id and the amount. Invoke
 * finds the actor and adds the amount to its money attribute, and silently ignores actors it
 * cannot find.
 */
using System;
using selneRo.Project.Assets.Scripts.RemoteScript;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using selneRo.Project.Assets.Scripts.LevelScript.LevelConfig;
using selneRo.Project.Assets.Scripts.DataManager.Combat;
using selneRo.Project.Assets.Scripts.LevelScript.LevelUtility;
using xGameUtility;

namespace selneRo.Generic.Assets.Scripts.RemoteScript.Struct.CombatRev
{
    class PvnCombatAddGoldRev : AutoIReceriver<PvnCombatAddGoldRev>
    {
        private int mActorId;

        private int mGold;

        public bool Read(BaseStructRev mRev)
        {
            try
            {
                mActorId = mRev.ReadInt();
                mGold = mRev.ReadInt();

            }
            catch (Exception e)
            {
                Project.Assets.Scripts.RemoteScript.ConnectProtocoolHelper.ReadError(this, e);
                return false;
            }
            return true;
        }

        public void Invoke()
        {
            DynamicCharactor dyChar = DynamicCharactorMgr.GetInstance().FindCharactor(mActorId);
            if(dyChar != null)
            {
                // The value is added rather than set. For example, a current value of 300 with
                // mGold of 50 becomes 350, and a negative mGold lowers the value.
                dyChar.DynamicData.ModifyCurrentValue((int)EActorAttribute.EA_MONEY,
                    delegate(int curValue)
                    {
                        return curValue + mGold;
                    }
                    );
            }
        }

        public bool ShouldInvoke()
        {
            return true;
        }
    }
}
