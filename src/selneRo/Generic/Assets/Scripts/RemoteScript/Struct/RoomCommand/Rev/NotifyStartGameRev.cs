/*
 * Handles a room notice that carries no payload by raising the room UI event with the value 1.
 */
namespace selneRo.Generic.Assets.Scripts.RemoteScript.Struct.RoomCommand.Rev
{
    using selneRo.GameLogic.UILogic;
    using selneRo.Project.Assets.Scripts.RemoteScript;
    using xGameUtility;

    internal class NotifyStartGameRev : AutoIReceriver<NotifyStartGameRev>, IReceriver
    {
        public NotifyStartGameRev()
        {
        }

        public bool Read(BaseStructRev mRev)
        {
            return true;
        }

        public void Invoke()
        {
            // Read consumes no bytes, so this call is the whole effect, and the constant 1 is the
            // only data passed with the event.
            UILogicManager.GetInstance().RaiseUIEvent(UILogicEventDefine.EUILogicEvent.UILogicEvent_NotifyRoomEvent, 1);
        }

        public bool ShouldInvoke()
        {
            return true;
        }
    }
}
