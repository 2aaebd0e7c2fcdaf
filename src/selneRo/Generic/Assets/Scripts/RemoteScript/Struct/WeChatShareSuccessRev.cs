/*
 * Reads a single int result from the server and raises a UI share-result event carrying that
 * value.
 */
using System;
using selneRo.GameLogic.UILogic;
using selneRo.Project.Assets.Scripts.RemoteScript;
using xGameUtility;


namespace selneRo.Generic.Assets.Scripts.RemoteScript.Struct
{
    public class WeChatShareSuccessRev : IReceriver
    {
        private int result;
        public bool Read(BaseStructRev mRev)
        {
            try
            {
                result = mRev.ReadInt();
            }
            catch (Exception ex)
            {
                // A message too short for the int is reported through ReadError, and Read returns
                // false with result unchanged.
                ConnectProtocoolHelper.ReadError(this, ex);
                return false;
            }
            return true;
        }

        public void Invoke()
        {
            // The int is boxed as the event argument, so handlers must unbox it as int.
            TSingleton<UILogicManager>.GetInstance().RaiseUIEvent(UILogicEventDefine.EUILogicEvent.UILogicEvent_WeChatShareResult, result);
        }

        public bool ShouldInvoke()
        {
            return true;
        }
    }
}
