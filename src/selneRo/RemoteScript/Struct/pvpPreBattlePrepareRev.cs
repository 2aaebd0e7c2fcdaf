/*
 * Reads one int character id. The effect happens in ShouldInvoke, which passes the id to
 * PreBattlePrepareSystem.SetPreBattle and then accepts; Invoke has an empty body.
 */
using System;
using UnityEngine;
using selneRo.Project.Assets.Scripts.RemoteScript;
using selneRo.GameLogic.GameHallLogic.PreBattle;
using xGameUtility;
 
namespace selneRo.RemoteScript.Struct
{
    class PvpPreBattlePrepareRev : AutoIReceriver<PvpPreBattlePrepareRev>, IReceriver
    {
        int mPrepareCharID;
        public PvpPreBattlePrepareRev()
        {
        }

        public bool Read(BaseStructRev bev)
        {
            try
            {
                mPrepareCharID = bev.ReadInt();
            }
            catch (Exception e)
            {
                ConnectProtocoolHelper.ReadError(this, e);
                return false;
            }

            return true;
        }

        public void Invoke()
        {

        }

        public bool ShouldInvoke()
        {
            // Because the work sits in ShouldInvoke, it runs every time ShouldInvoke is called,
            // whether or not Invoke follows.
            TSingleton<PreBattlePrepareSystem>.GetInstance().SetPreBattle(mPrepareCharID);

            return true;
        }
    }
}
