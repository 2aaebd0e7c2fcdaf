/*
 * Sends a single byte taken from the first value passed to Init; until Init succeeds the field
 * holds its default of 0.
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
    class AppStoreStarSend : AutoISender<AppStoreStarSend>,ISender
    {
        int result = 0;

        public bool Write(BaseStructSend send)
        {
            try
            {
                // The cast keeps only the low 8 bits, so 300 goes out as 44.
                send.WriteByte((byte)result);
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
                return false;
            }
            // The element must be a boxed int; any other boxed type throws InvalidCastException
            // out of Init.
            result = (int)datas[0];
            return true;
        }

        public bool ShouldSend(object[] datas)
        {
            return true;
        }
    }
}
