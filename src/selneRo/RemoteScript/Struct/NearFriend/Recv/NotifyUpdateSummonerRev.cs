/*
 * Receives the outcome of a summoner icon change: a result byte and, only when that byte is 1, the
 * new icon id. When the result is 1, Invoke stores the icon on the user data. It raises the UI
 * event in every case.
 */
using System;
using selneRo.Project.Assets.Scripts.RemoteScript;

using selneRo.GameLogic.UILogic;
using xGameUtility;
using static selneRo.GameLogic.UILogic.UILogicEventDefine;
using selneRo.Project.Assets.Scripts.DataManager;

namespace selneRo.RemoteScript.Struct.NearFriend.Recv
{
    class NotifyUpdateSummonerRev : AutoIReceriver<NotifyUpdateSummonerRev>, IReceriver
    {
        private int _result;
        private int _iconId;

        public NotifyUpdateSummonerRev() { }

        public bool Read(selneRo.Project.Assets.Scripts.RemoteScript.BaseStructRev mRev)
        {
            try
            {
                _result = mRev.ReadByte();
                if (_result == 1)
                {
                    _iconId = mRev.ReadInt();
                }
                
                
            }
            catch (Exception ex)
            {
                ConnectProtocoolHelper.ReadError(this, ex);
                return false;
            }
            return true;
        }

        public void Invoke()
        {
            if (_result == 1)
            {
                TSingleton<UserData>.GetInstance().setCharHead(_iconId);
            }

            // For results other than 1, the event carries whatever _iconId already held, which is
            // 0 on a fresh instance.
            UILogicManager.GetInstance().RaiseUIEvent(EUILogicEvent.UILogicEvent_NotifyUpdateSummonerIcon, _iconId);
        }

        public bool ShouldInvoke()
        {
            return true;
        }
    }
}
