/*
 * Builds the hero selection request for a PVE combat. Init reads role id, position and char id
 * from the first three values and returns false when fewer are given. Write emits them as three
 * ints in that same order and reports exceptions through ConnectProtocoolHelper.WriteError.
 */
using System;
using selneRo.Project.Assets.Scripts.RemoteScript;
using UnityEngine;
using selneRo.Project.Assets.Scripts.LevelScript.LevelConfig;
using selneRo.Project.Assets.Scripts.DataManager.Combat;
using selneRo.GameLogic.GameStrategy;

namespace selneRo.RemoteScript.Struct.ReqCombatSend
{
    class PveSelectHeroSend:AutoISender<PveSelectHeroSend>
    {
        int mCharId;
        int mRoleId;
        int mPos;
        #region ISender 成员

        public bool Write(BaseStructSend send)
        {
            try
            {
                // The wire order is role, position, then char, which differs from the order the
                // fields are declared in.
                send.WriteInt(mRoleId);
                send.WriteInt(mPos);
                send.WriteInt(mCharId);
            }

            catch (Exception ex)
            {
                ConnectProtocoolHelper.WriteError(this, ex);
                return false;
            }
            return true;
        }

        public bool ShouldSend(object[] datas)
        {
            return true;
        }

        public bool Init(object[] datas)
        {
            if (datas.Length < 3)
            {
                return false;
            }
            mRoleId = (int)datas[0];
            mPos = (int)datas[1];
            mCharId = (int)datas[2];
            return true;
        }

        #endregion
    }
}
