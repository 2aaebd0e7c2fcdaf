/*
 * Receives a server message carrying one string, stores it as the app-store rating link on the
 * server-info singleton, and then raises the app-star UI event. Read must succeed before Invoke
 * runs, because Invoke publishes whatever url holds at that moment.
 */
using System;
using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.Project.Assets.Scripts.RemoteScript;
using selneRo.GameLogic.UILogic;
using static selneRo.GameLogic.UILogic.UILogicEventDefine;

namespace selneRo.Generic.Assets.Scripts.RemoteScript.Struct
{
    class AppStoreStarRev : AutoIReceriver<AppStoreStarRev>
    {
        /// <summary>
        /// Null until Read assigns it.
        /// </summary>
        private string url = null;

        public bool Read(BaseStructRev mRev)
        {
            try
            {
                url = mRev.ReadBString();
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
            // The link is stored before the event is raised, so listeners that read
            // ServerInfoManager get the new value.
            xGameUtility.TSingleton<ServerInfoManager>.GetInstance().AppStarUrl = url;
            //广播评论链接刷新
            xGameUtility.TSingleton<UILogicManager>.GetInstance().RaiseUIEvent(EUILogicEvent.UILogicEvent_AppStar, null);
        }

        public bool ShouldInvoke()
        {
            return true;
        }
    }
}
