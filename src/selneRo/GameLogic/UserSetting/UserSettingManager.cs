/*
 * Holds the player's client settings in a fixed object array indexed by SettingType and sends the
 * whole array to the server through NetManager with the RS_CS_SET protocol ID.
 */
using System;
using xGameUtility;
using selneRo.Project.Assets.Scripts.RemoteScript;
using selneRo.Generic.Assets.Scripts.Utility;

namespace selneRo.GameLogic.UserSetting
{
    public class UserSettingManager : TSingleton<UserSettingManager>, IDisposable
    {
        public enum SettingType
        {
            LockFrame,
            qualitySetting,
            Max
        }
        object[] mSettingArray = new object[(int)SettingType.Max] ;
        /// <summary>
        /// Recreated on demand, because Dispose sets the array to null.
        /// </summary>
        internal object[] settingData { 
            get {
                if (mSettingArray == null)
                {
                    mSettingArray = new object[(int)SettingType.Max];
                }
                return mSettingArray;
            } 
        }

        public void UpdateSetting(int count, object[] values) 
        {
            // Copies the first count values into slots by position, so count must not exceed the
            // length of either array (SettingType.Max is 2 here).
            for (int i = 0; i < count; i++)
            {
                settingData[i] = values[i];
            }
        }

        public void RequestSetting()
        {
            TSingleton<NetManager>.GetInstance().SendToSeverMainProtcol( (int)selneRo.Generic.Assets.Scripts.Protocol.Response.ENUM_RESPONSE.RS_CS_SET, settingData);
        }
        public void Dispose()
        {
            mSettingArray = null;
        }
    }
}
