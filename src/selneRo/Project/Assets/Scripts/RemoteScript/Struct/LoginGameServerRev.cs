/*
 * Handles the game server's login reply. Read decodes a result code and a reconnect-combat byte,
 * followed by a tail carrying splash image settings, two function flag bytes and a story URL. A
 * failure in that tail is logged without failing the read. On success Invoke applies the flags and
 * the story URL. If the game is still in the Login state it also refreshes splash data and sets
 * the reconnect flags; otherwise it reports a game server reconnect. Result 1000 logs the player
 * out and disposes RemoteManager.
 */
namespace selneRo.Project.Assets.Scripts.RemoteScript.Struct
{
    using System;
    using System.IO;
    using UnityEngine;
    using selneRo.GameLogic.Others.PackageSystem;
    using selneRo.GameLogic.UILogic;
    using selneRo.Project.Assets.Scripts.DataManager;
    using selneRo.Project.Assets.Scripts.DataManager.Error;
    using selneRo.Project.Assets.Scripts.RemoteScript;
    using xGameUtility;

    internal class LoginGameServerRev : AutoIReceriver<LoginGameServerRev>
    {
        private int mResult;
        private int mReConnectCombat;
        private int mSplashVer;
        private int mSplashSec;        
        private byte mFunctionFlag;        
        private byte mFunctionFlag2;        
        private string mStoryUrl;       

        public bool Read(BaseStructRev mRev)
        {
            try
            {
                this.mResult = mRev.ReadInt();
                // This int and the byte after it are read only to stay aligned with the layout;
                // neither value is kept.
                int height = mRev.ReadInt();
                mRev.ReadByte();
                this.mReConnectCombat = mRev.ReadByte();

                // Errors in this tail are caught here so that Read still returns true with the
                // result and reconnect values. The tail fields keep whatever was read before the
                // throw.
                try
                {
                    //开机图
                    mSplashVer = mRev.ReadInt();
                    mSplashSec = mRev.ReadShort();

                    // Each flag byte is read only when CheckEnded(1) returns true. mFunctionFlag2
                    // is reset to zero first, but mFunctionFlag is not.
                    if (mRev.CheckEnded(1))
                    {
                        mFunctionFlag = mRev.ReadByte();
                    }

                    mFunctionFlag2 = 0;
                    if (mRev.CheckEnded(1))
                    {
                        mFunctionFlag2 = mRev.ReadByte();
                    }

                    //剧情动画Url
                    mStoryUrl = mRev.ReadBString();

                    // The new splash version is written to PlayerPrefs only if every earlier read
                    // in the tail succeeded.
                    PlayerPrefs.SetInt(selneRo.Project.Assets.Scripts.DataManager.GlobalDefine.GAME_SPLASH_VER_NEW, mSplashVer);
                }
                catch (System.Exception)
                {
                    DevDebug.LogError("LoginGameServerRev ZYZZ-8133 ");
                }

            }
            catch (Exception exception)
            {
                ConnectProtocoolHelper.ReadError(this, exception);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Writes the splash duration to a file and decides whether a new splash image must be
        /// downloaded. Any exception is logged and swallowed, so the rest of the login handling
        /// still runs.
        /// </summary>
        private void processSplashSet()
        {
            try
            {
                //将时间信息写入文件
                string fileName = Application.persistentDataPath + "/splashShowTime.txt";
                // The file is deleted before it is opened for appending, so it ends up holding
                // just the single line with mSplashSec.
                if (File.Exists(fileName))
                {
                    File.Delete(fileName);
                }
                using (StreamWriter streamWriter = new StreamWriter(fileName, true))
                {
                    streamWriter.WriteLine(this.mSplashSec.ToString());
                    streamWriter.Close();
                }

                //判断开机图版本, 决定是否需要重新下载
                string verStr = GlobalDefine.GAME_SPLASH_VER;
                string langStr = GlobalDefine.GAME_SPLASH_LANGUAGE;
                int cacheSplashVer = PlayerPrefs.GetInt(verStr, 0);
                int cacheSplashLanguage = PlayerPrefs.GetInt(langStr, 0);

                // A download is requested when either the cached version (default 0) or the cached
                // language id differs from the current one; for example, cached version 3 against
                // server version 4 triggers it.
                if (cacheSplashVer != this.mSplashVer || cacheSplashLanguage != TSingleton<LanguageManager>.GetInstance().GetCurLanguageId())
                {
                    //通知开机图系统下载新的图片
                    TSingleton<UILogicManager>.GetInstance().RaiseUIEvent(UILogicEventDefine.EUILogicEvent.UILogicEvent_NotifyDownloadNewSplash, null);
                }
            }
            catch (System.Exception e)
            {
                DevDebug.LogError("processSplashSet error: " + e.ToString());
                return;
            }
        }

        public void Invoke()
        {
            if (mResult == 0)
            {
                TSingleton<UserData>.GetInstance().FunctionFlag = this.mFunctionFlag;
                TSingleton<UserData>.GetInstance().FunctionFlag2 = this.mFunctionFlag2;
                
                // The masked value is stored as it is, so the preference holds either zero or the
                // OFFLINE bit's value, not necessarily 1.
                int offlineMode = TSingleton<UserData>.GetInstance().FunctionFlag2 & (int)UserData.FunctionEnum2.OFFLINE;
                PlayerPrefs.SetInt(GlobalDefine.OFFLINE_MODE_STATE, offlineMode);
                //剧情动画Url
                TSingleton<PackageSystem>.GetInstance().storyUrl = this.mStoryUrl;
                // A success outside the Login state is treated as a reconnect, and the splash data
                // and reconnect flags are left alone.
                if (TSingleton<GameStates.GameStateMgr>.GetInstance().CurrentState == GameStates.GameState.GameState_Login)
                {
                    processSplashSet();
                    TSingleton<UILogicManager>.GetInstance().RaiseUIEvent(UILogicEventDefine.EUILogicEvent.UILogicEvent_NotifyServerInfoMsg, "登陆成功");
                    TSingleton<RemoteManager>.GetInstance().BReConnected = true;
                    // Combat reconnection is requested only when the byte read equals exactly 1.
                    TSingleton<RemoteManager>.GetInstance().BReConnectCombat = (this.mReConnectCombat == 1);
                }
                else
                {
                    TSingleton<UILogicManager>.GetInstance().RaiseUIEvent(UILogicEventDefine.EUILogicEvent.UILogicEvent_ReconnectGameSrvSuccess, null);
                }
            }
            // Any result other than 1000, zero included, is looked up in ErrorManager, and a
            // message is shown only if an entry exists.
            if (mResult == 1000)
            {
                TSingleton<UILogicManager>.GetInstance().RaiseUIEvent(UILogicEventDefine.EUILogicEvent.UILogicEvent_NotifyLoginOut, null);
                TSingleton<RemoteManager>.GetInstance().Dispose();
            }
            else
            {
                ErrorData data;
                if (TSingleton<ErrorManager>.GetInstance().GetData(mResult, out data))
                {
                    TSingleton<UILogicManager>.GetInstance().RaiseUIEvent(UILogicEventDefine.EUILogicEvent.UILogicEvent_NotifyMessage, data.ErrorDesc);
                }
            }
        }

        public bool ShouldInvoke() {
            return true;
        }
    }
}
