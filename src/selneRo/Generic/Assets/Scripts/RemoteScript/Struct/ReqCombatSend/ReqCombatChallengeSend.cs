/*
 * Builds the challenge request. Init unboxes three ints into the fields, and Write then puts them
 * on the wire as char id, rank and mode, in that order.
 */
using System;
using selneRo.Project.Assets.Scripts.RemoteScript;
using UnityEngine;
using selneRo.Project.Assets.Scripts.DataManager.Combat;
using selneRo.GameLogic.GameStrategy;

namespace selneRo.Generic.Assets.Scripts.RemoteScript.Struct.ReqCombatSend
{
    class ReqCombatChallengeSend : AutoISender<ReqCombatChallengeSend>
    {
        int mCharId;
        int mCharRank;
        int mMode;
        #region ISender 成员

        public bool Write(BaseStructSend send)
        {

            try
            {
                send.WriteInt(mCharId);//玩家charid
                send.WriteInt(mCharRank);//排名
                // Mode is stored as an int but sent as one byte, so only values 0 to 255 go out
                // unchanged.
                send.WriteByte((byte)mMode);//模式
            }
            catch (Exception ex)
            {
                // Any stream error is logged, and Write returns false instead of throwing.
                ConnectProtocoolHelper.WriteError(this, ex);
                return false;
            }
            return true;
        }

        public bool Init(object[] datas)
        {
            // With fewer than three entries, Init fails and leaves the fields unchanged. Entries
            // that are not boxed ints throw InvalidCastException from the unboxing casts.
            if (datas.Length < 3)
            {
                return false;
            }
            mCharId = (int)datas[0];
            mCharRank = (int)datas[1];
            mMode = (int)datas[2];
            return true;
        }

        public bool ShouldSend(object[] datas)
        {
            return true;
        }

        #endregion
    }
}
