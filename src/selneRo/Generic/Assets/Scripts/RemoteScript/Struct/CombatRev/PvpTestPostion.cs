/*
 * Reads a PvP position message with a role id, x and z coordinates and a direction, each a
 * four-byte int. When invoked, it looks up the matching character by id. ShouldInvoke always
 * allows the call.
 */
using System;
using System.Net.Sockets;
using selneRo.Project.Assets.Scripts.RemoteScript;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using selneRo.Project.Assets.Scripts.LevelScript.LevelUtility;
using selneRo.Project.Assets.Scripts.LevelScript.LevelConfig;

using UnityEngine;
using selneRo.Project.Assets.Scripts.GameLogic.GameStrategy.Combat;
using selneRo.Projec.Assets.Scripts.GameLogic.GameStrategy;
using selneRo.Project.Assets.Scripts.Prop.GameProp.ConcreteProp;
using selneRo.Project.Assets.Scripts.OB;


namespace selneRo.Generic.Assets.Scripts.RemoteScript.Struct.CombatRev
{
    class PvpTestPostion : AutoIReceriver<PvpTestPostion>
    {
        int roleID;
        int tx;
        int tz;
        int tdir;//服务器判定方向

        public bool Read(BaseStructRev mRev)
        {
            try
            {
                // The four ints are read in this fixed order. If the stream ends early, the
                // exception goes to ReadError and Read returns false.
                roleID = mRev.ReadInt();
                tx = mRev.ReadInt();
                tz = mRev.ReadInt();
                tdir = mRev.ReadInt();
            }
            catch (System.Exception e)
            {
                ConnectProtocoolHelper.ReadError(this, e);
                return false;
            }
            return true;
        }

        public void Invoke()
        {
            DynamicCharactor mydycast = DynamicCharactorMgr.GetInstance().FindCharactor(roleID);
            if (mydycast != null)
            {
            }
        }

        public bool ShouldInvoke()
        {
            return true;
        }
    }
}
