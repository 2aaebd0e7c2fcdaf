/*
 * Carries a hero selection request of two ints: Init copies them from the first two array slots,
 * and Write then emits them in that order. A failed Init leaves both fields as they were, so a
 * later Write on this instance sends the earlier values or zeros.
 */
using System;
using UnityEngine;
using selneRo.Project.Assets.Scripts.RemoteScript;
using selneRo.DataManager.WeaponData;
using selneRo.Project.Assets.Scripts.DataManager.Stroe;
using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.Project.Assets.Scripts.Utility;
using selneRo.Project.Assets.Scripts.GameLogic.PlayerDepot;
using xGameUtility;

namespace selneRo.Generic.Assets.Scripts.RemoteScript.Struct.UserDataSend
{
    /// <summary>
    /// Sends the role id, then the position.
    /// </summary>
    class HeroSelectSend : AutoISender<HeroSelectSend>,ISender
    {
        int mRoleId = 0;
        int mPos = 0;
        public bool Write(BaseStructSend send)
        {
            try
            {
                // With a null stream nothing is written, yet Write still reports success.
                if (send != null)
                {
                    send.WriteInt(mRoleId);
                    send.WriteInt(mPos);
                }
            }
            catch (Exception ex)
            {
                ConnectProtocoolHelper.WriteError(this, ex);
                return false;
            }
            return true;
        }

        public bool Init(object[] datas)
        {
            //先检测数据是否有效
            if (datas.Length < 2)
            {
                // Returns before either field is assigned when fewer than two entries arrive.
                return false;
            }
            // Each slot must hold a boxed int, or unboxing throws InvalidCastException.
            mRoleId =(int)datas[0];
            mPos = (int)datas[1];
            return true;

        }

        public bool ShouldSend(object[] datas)
        {
            return true;
        }
    }
}
