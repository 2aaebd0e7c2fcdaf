/*
 * Sends a weapon change as a single int weapon id taken from the first argument. ShouldSend lets
 * every call through, so Init's check is the only gate.
 */
using System;
using selneRo.Project.Assets.Scripts.RemoteScript;
using selneRo.Project.Assets.Scripts.GameLogic.Helper;

namespace selneRo.Generic.Assets.Scripts.RemoteScript.Struct
{
    /// <summary>
    /// 请求换武器
    /// </summary>
    class SetHeroWeaponSend : AutoISender<SetHeroWeaponSend>, ISender
    {
        /// <summary>
        /// 武器ID
        /// </summary>
        private int mWeaponID;

        public bool Write(BaseStructSend send)
        {
            try
            {
                // 武器id
                send.WriteInt(mWeaponID);
            }
            catch (Exception e)
            {
                ConnectProtocoolHelper.WriteError(this, e);
                return false;
            }

            return true;
        }

        public bool Init(object[] datas)
        {
            // A null array is rejected here as well as an empty one, so Init returns false instead
            // of throwing.
            if (datas == null || datas.Length < 1)
            {
                return false;
            }

            // 武器ID
            mWeaponID = (int)datas[0];

            return true;
        }

        public bool ShouldSend(object[] datas)
        {
            return true;
        }
    }
}
