/*
 * Builds the payload for buying a weapon in combat. Init copies the weapon ID, the count and the
 * currency type from an object array, and Write sends them as three ints in that order. ShouldSend
 * accepts every request.
 */
using System;

using selneRo.Project.Assets.Scripts.RemoteScript;
using static selneRo.Project.Assets.Scripts.DataManager.UserData;
namespace selneRo.Generic.Assets.Scripts.RemoteScript.Struct
{
    class CombatBuyWeaponSend : AutoISender<CombatBuyWeaponSend>
    {
        int mWeaponID;
        int mWeaponCount;
        USERDATETYPE mCurrencyType;

        #region ISender 成员

        public bool Write(BaseStructSend send)
        {
            try
            {
                send.WriteInt(mWeaponID);
                send.WriteInt(mWeaponCount);
                send.WriteInt((int)mCurrencyType);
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
            // A null array, or one with fewer than three elements, is rejected before any field
            // changes.
            if (datas == null || datas.Length < 3) {
                return false;
            }

            mWeaponID = (int)datas[0];
            mWeaponCount = (int)datas[1];
            // Write later sends this enum as its int value.
            mCurrencyType = (USERDATETYPE)datas[2];

            return true;
        }

        public bool ShouldSend(object[] datas)
        {
            return true;
        }

        #endregion
    }
}
