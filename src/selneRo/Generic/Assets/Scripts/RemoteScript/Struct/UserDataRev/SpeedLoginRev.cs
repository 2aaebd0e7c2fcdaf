/*
 * Decodes a speed-login reply that holds a fixed-width name and password, then saves the name to
 * PlayerPrefs; Read must succeed before Invoke, because Invoke uses the field that Read fills.
 */
using System;
using selneRo;
using selneRo.GameLogic.UILogic;
using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.Project.Assets.Scripts.RemoteScript;
using xGameUtility;
using UnityEngine;

namespace selneRo.Generic.Assets.Scripts.RemoteScript.Struct.UserDataRev
{
    class SpeedLoginRev : AutoIReceriver<SpeedLoginRev>, IReceriver
    {
        private string userName;
        private string userPassWord;

        public SpeedLoginRev()
        {
        }

        public bool Read(BaseStructRev mRev)
        {
            try
            {
                // Field order and widths (32, then 64) must match the sender's layout, or the
                // password read is shifted.
                userName = mRev.ReadFixedString(32);
                userPassWord = mRev.ReadFixedString(64);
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
            PlayerPrefs.SetString(GlobalDefine.GAME_USER_NAME_STRING, userName);
        }


        /// <summary>
        /// Returns true with no check of the decoded state.
        /// </summary>
        public bool ShouldInvoke()
        {
            return true;
        }
    }
}
