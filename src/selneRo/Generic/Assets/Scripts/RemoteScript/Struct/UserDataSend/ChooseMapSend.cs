/*
 * Sends the chosen map id as a single int taken from the first Init argument.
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
    class ChooseMapSend : AutoISender<ChooseMapSend>,ISender
    {
        /// <summary>
        /// Stays 0 until Init succeeds, so a Write without Init sends 0.
        /// </summary>
        Int32 mMapid = 0;

        public bool Write(BaseStructSend send)
        {
            try
            {
				send.WriteInt(mMapid);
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
            if (datas.Length < 1)
            {
                // Only the count is checked; a null array throws NullReferenceException above, and
                // a non-int first entry throws InvalidCastException below.
                return false;
            }

			mMapid = (int)datas[0];
            

            return true;
        }

        public bool ShouldSend(object[] datas)
        {
            return true;
        }
    }
}
