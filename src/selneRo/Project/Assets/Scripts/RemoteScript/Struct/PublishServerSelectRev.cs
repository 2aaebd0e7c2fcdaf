/*
 * Handles the server's answer to selecting a game server. A positive account_id means the
 * selection was accepted. Read then takes a 64-char address, an 8-char sign and an announcement,
 * and Invoke stores the account info, connects to the address and keeps the announcement as the
 * login notice. Otherwise only the announcement is read, and it is shown as a server-closed
 * notice. In both cases the login-notice step is reported, as succeeded only when the selection
 * was accepted and the announcement is non-empty.
 */
using System;
using selneRo.GameLogic.UILogic;
using static selneRo.GameLogic.UILogic.UILogicEventDefine;
using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.Project.Assets.Scripts.RemoteScript;
using selneRo.RemoteScript.DataMgr;
using xGameEngine;
using xGameUtility;

namespace selneRo.Project.Assets.Scripts.RemoteScript.Struct
{
    public class PublishServerSelectRev : AutoIReceriver<PublishServerSelectRev>, IReceriver
    {
        private int account_id;
        private string sign;

        private string ipinfo;



        private string announcementInfo;

        public PublishServerSelectRev()
        {

        }

        public bool Read(BaseStructRev mRev)
        {

            try
            {
                account_id = mRev.ReadInt();

                // A zero or negative account_id changes the layout: the address and sign fields
                // are absent and only the announcement follows.
                if (account_id > 0)
                {


                    // Fixed-width fields: 64 chars for the address, then 8 for the sign.
                    ipinfo = mRev.ReadFixedString(64);
                    sign = mRev.ReadFixedString(8);
                                      

                    announcementInfo = mRev.ReadBString();

                }
                else
                {
                    announcementInfo = mRev.ReadBString();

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
            if (account_id > 0)
            {
                // 更新AppID，给登陆包头用
                UserData.GetInstance().OnServerNotifyUpdateAccountInfo(account_id, sign);
                
                // ipinfo is split on '/', with the host at index 1 and the port at index 2. For
                // example, "a/host/7000" connects to host on port 7000.
                string[] list = ipinfo.Split('/');

                // With fewer than three parts Invoke returns here. Account info has already been
                // updated, but the connection, the login notice and the login-notice step result
                // are all skipped.
                if (list.Length < 3)
                {
                    return;
                }


                // A port part that is not an integer makes int.Parse throw before the connection
                // is attempted.
                xGameUtility.TSingleton<RemoteManager>.GetInstance().ConnectGameServer(list[1], int.Parse(list[2]));
                xGameUtility.TSingleton<UILogicManager>.GetInstance().RaiseUIEvent(UILogicEventDefine.EUILogicEvent.UILogicEvent_NotifyServerInfoMsg, "开始连接游戏服务器");
                xGameUtility.TSingleton<UserData>.GetInstance().strLoginNotice = announcementInfo;
            }
            else
            {
                UILogicManager.GetInstance().RaiseUIEvent(UILogicEventDefine.EUILogicEvent.UILogicEvent_NotifyServerCloseInfo, announcementInfo);
            }

            bool tempSuccess = false;
            // Success needs both an accepted selection and a non-empty announcement; an accepted
            // reply with an empty announcement is reported as failed.
            if (account_id > 0 && !string.IsNullOrEmpty(announcementInfo))
            {
                tempSuccess = true;
            }
            UserData.GetInstance().LoginData.OnServerNotifyLoginProcessResult(
                selneRo.DataManager.LoginProcess.LoginNotice, tempSuccess);
        }

        public bool ShouldInvoke()
        {
            return true;
        }
    }
}
