/*
 * Moves a unit toward a ground point sent by the server. Read takes the unit id and x/z floats,
 * and Invoke raises ELE_SET_MOVE_TARGET with the actor as sender if the actor exists. ShouldInvoke
 * drops the message when NearFieldManager reports this side as the server.
 */
using UnityEngine;
using System;
using selneRo.Project.Assets.Scripts.RemoteScript;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using selneRo.Project.Assets.Scripts.LevelScript.LevelUtility;
using xGameUtility;

namespace selneRo.Generic.Assets.Scripts.RemoteScript.Struct.CombatRev
{
    class Pvn_SoldiesMoveTargetRev : AutoIReceriver<Pvn_SoldiesMoveTargetRev>
    {
        private int roleID;

        private float tx;

        private float tz;

        public bool Read(BaseStructRev mRev)
        {
            try
            {
                roleID = mRev.ReadInt();
                tx = mRev.ReadFloat();
                tz = mRev.ReadFloat();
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
            DynamicCharactor dyChar = DynamicCharactorMgr.GetInstance().FindCharactor(roleID);

            if (dyChar != null)
            {

                SetMoveTargetEvent arg = TEventArgs<SetMoveTargetEvent>.AutoCreate();
                arg.InstanceID = roleID;
                // EnableMove copies the actor's current MoveControl value rather than forcing
                // movement on.
                arg.EnableMove = dyChar.MoveControl.Value;
                // Only x and z are sent, so the height is fixed at 0. For example, tx 12.5 and tz
                // -3 give (12.5, 0, -3).
                arg.pos = new Vector3(tx, 0, tz);

                TSingleton<LevelEventManager>.GetInstance().RaiseEvent(LevelEventDefine.ELE_SET_MOVE_TARGET, dyChar, arg);
            }
        }

        public bool ShouldInvoke()
        {
            if (TSingleton<NearFieldManager>.GetInstance().IsServer())
            {
                return false;
            }

            return true;
        }
    }
}
