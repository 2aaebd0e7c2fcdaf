/*
 * Handles a message whose body is one short. Read steps past the short without keeping it. Invoke
 * raises the "ChannelDesc" event on the EventRouter singleton with the ints 3534 and 0, and
 * ShouldInvoke always accepts.
 */
using System;
using UnityEngine;
using selneRo.Project.Assets.Scripts.RemoteScript;
using xGameData.Charactor;
using selneRo.Project.Assets.Scripts.DataManager.Combat;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using selneRo.Project.Assets.Scripts.LevelScript.LevelConfig;
using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.GameLogic.UILogic;
using xGameUtility;
namespace selneRo.Generic.Assets.Scripts.RemoteScript.Struct.CombatRev
{
    class PvpEndRemoveEyeRev : AutoIReceriver<PvpEndRemoveEyeRev>, IReceriver
    {
        public PvpEndRemoveEyeRev()
        {
        }

        public bool Read(BaseStructRev mRev)
        {
            try
            {
                mRev.ReadShort();
            }
            catch (Exception e)
            {
                // Any exception from the buffer, such as a body too short for the short, goes to
                // ReadError, and Read returns false instead of rethrowing.
                ConnectProtocoolHelper.ReadError(this, e);
                return false;
            }
            return true;
        }

        public void Invoke()
        {
            Singleton<EventRouter>.GetInstance().RaiseEvent<int, int>("ChannelDesc", 3534, 0);
        }

        public bool ShouldInvoke()
        {
            return true;
        }
    }
}
