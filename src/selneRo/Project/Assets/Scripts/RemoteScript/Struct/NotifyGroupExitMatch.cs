/*
 * Decodes the reply to leaving matchmaking. Invoke either shows the server's error text, or closes
 * pre-battle preparation and raises the group-exit event with the exit id. Invoke relies only on
 * the fields Read filled, so Read must run first. A read that throws hands the exception to the
 * protocol helper and returns false.
 */
namespace selneRo.Project.Assets.Scripts.RemoteScript.Struct
{
    using System;
    using selneRo.GameLogic.GameHallLogic.PreBattle;
    using selneRo.GameLogic.UILogic;
    using static selneRo.GameLogic.UILogic.UILogicEventDefine;
    using selneRo.Project.Assets.Scripts.DataManager;
    using selneRo.Project.Assets.Scripts.DataManager.Error;
    using xGameUtility;

    /// <summary>
    /// Reply to leaving matchmaking; the exit id is present only when the result is 0.
    /// </summary>
    public class NotifyGroupExitMatch : AutoIReceriver<NotifyGroupExitMatch>
    {
        private int _result;
        private int _exitId;

        public bool Read(BaseStructRev mRev)
        {
            try
            {
                _result = mRev.ReadInt();
                // On failure the reply stops after the code, so _exitId is left unread, and Invoke
                // never uses it on that path.
                if (_result == 0)
                {
                    _exitId = mRev.ReadInt();
                }
            }
            catch (Exception exception)
            {
                ConnectProtocoolHelper.ReadError(this, exception);
                return false;
            }
            return true;
        }

        public void Invoke()
        {
            if (_result != 0)
            {
                ErrorData data;
                // When the lookup yields no data, the failure passes with no message and no exit
                // event.
                TSingleton<ErrorManager>.GetInstance().GetData(_result, out data);
                if (data != null)
                {
                    TSingleton<UILogicManager>.GetInstance().RaiseUIEvent(EUILogicEvent.UILogicEvent_NotifyMessage, data.ErrorDesc);
                }
            }
            else
            {
                // Preparation state is closed before the interface is told.
                TSingleton<PreBattlePrepareSystem>.GetInstance().Exit();
                TSingleton<UILogicManager>.GetInstance().RaiseUIEvent(EUILogicEvent.UILogicEvent_NotifyGroupExitMatch, _exitId);
            }
        }

        public bool ShouldInvoke()
        {
            return true;
        }
    }
}
