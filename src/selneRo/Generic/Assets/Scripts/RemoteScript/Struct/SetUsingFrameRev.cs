/*
 * Decodes the server's reply to a frame-save request. Read takes two ints. Invoke always passes
 * the first int, the error code, to the UI manager's error display, and it tells the shape-frame
 * system the save succeeded only when that code is zero.
 */
using selneRo.GameLogic.GameStrategy;
using selneRo.GameLogic.Others.ShapeFrameSystem;
using selneRo.GameLogic.UILogic;
using selneRo.Project.Assets.Scripts.RemoteScript;
using xGameUtility;

namespace selneRo.Generic.Assets.Scripts.RemoteScript.Struct
{
    class SetUsingFrameRev : AutoIReceriver<SetUsingFrameRev>, IReceriver
    {
        private int errorCode;
        private int errorFrameID;

        public SetUsingFrameRev()
        {
        }

        public bool Read(BaseStructRev mRev)
        {
            try
            {
                // The field order on the wire is fixed: error code first, then the frame ID. Any
                // thrown read is reported through ReadError, and Read returns false.
                errorCode = mRev.ReadInt();
                errorFrameID = mRev.ReadInt();
            }
            catch (System.Exception e)
            {
                ConnectProtocoolHelper.ReadError(this, e);
                return false;
            }
            return true;
        }

        public void Invoke()
        {
            TSingleton<UILogicManager>.GetInstance().ShowErrorMessage(errorCode);

            if (errorCode == 0)
            {
                TSingleton<ShapeFrameSystem>.GetInstance().OnNotifySaveFrameSuccess();
            }
        }

        public bool ShouldInvoke()
        {
            return true;
        }
    }
}
