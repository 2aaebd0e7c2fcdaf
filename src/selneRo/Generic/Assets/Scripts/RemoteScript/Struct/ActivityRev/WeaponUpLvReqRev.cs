/*
 * Handles the server's reply to a weapon upgrade request. Read takes an error byte and, only when
 * it is zero, a weapon mode id, an attribute id and an attribute level. Invoke then either passes
 * those three values to WeaponeDataManager.UpdateWeaponData or shows the error to the player. The
 * error text comes from ErrorManager when the code is known, and otherwise from a generic message.
 */
using UnityEngine;
using selneRo.Project.Assets.Scripts.RemoteScript;
using System;
using selneRo.DataManager.WeaponData;
using static selneRo.GameLogic.UILogic.UILogicEventDefine;
using selneRo.GameLogic.UILogic;
using selneRo.Project.Assets.Scripts.DataManager.Error;
using xGameUtility;

namespace selneRo.Generic.Assets.Scripts.RemoteScript.Struct.ActivityRev
{
    class WeaponUpLvReqRev : AutoIReceriver<WeaponUpLvReqRev>, IReceriver
    {
        /// <summary>
        /// Zero means success; any other value is an error code looked up in ErrorManager.
        /// </summary>
        private byte error;
        private int weaponModeId;
        private int weaponAttributeId;
        private int weaponAttributeLv;

        public bool Read(BaseStructRev mRev)
        {
            try
            {

                error = mRev.ReadByte();
                // On error the payload ends after this byte, so the three fields keep their
                // previous values and Invoke does not use them.
                if (error == 0)
                {
                    weaponModeId = mRev.ReadInt();
                    weaponAttributeId = mRev.ReadInt();
                    weaponAttributeLv = mRev.ReadByte();
                }
              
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
			if(error == 0)
			{
				TSingleton<WeaponeDataManager>.GetInstance().UpdateWeaponData(weaponModeId,weaponAttributeId,weaponAttributeLv);

			}   else
            {
                ErrorData errorData;
                // An unknown code, for example 7 with no ErrorManager entry, falls back to the
                // message "Error Code = 7".
                bool bSucceed = TSingleton<ErrorManager>.GetInstance().GetData(error, out errorData);
                if (bSucceed)
                {
                    TSingleton<UILogicManager>.GetInstance().RaiseUIEvent(EUILogicEvent.UILogicEvent_NotifyMessage, errorData.ErrorDesc);
                }
                else
                {
                    TSingleton<UILogicManager>.GetInstance().ShowUIMessage(string.Format("Error Code = {0}", error));
                }
            }
        }

        public bool ShouldInvoke()
        {
            return true;
        }
    }
    /// <summary>
    /// Holds the same three values that the success reply carries.
    /// </summary>
    public class WeaponUpLvInformation
    {
        public int weaponModeId;
        public int weaponAttributeId;
        public int weaponAttributeLv;

    }
}
