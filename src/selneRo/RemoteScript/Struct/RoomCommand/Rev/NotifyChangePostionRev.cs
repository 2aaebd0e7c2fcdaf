/*
 * Reads a seat swap notice made of two bytes, source seat then destination seat, and hands both to
 * RoomManager.
 */
namespace selneRo.RemoteScript.Struct.RoomCommand.Rev
{
    using selneRo.GameLogic.Others;
    using selneRo.GameLogic.UILogic;
    using selneRo.Project.Assets.Scripts.DataManager.Error;
    using selneRo.Project.Assets.Scripts.RemoteScript;
    using System;
    using xGameUtility;

    internal class NotifyChangePostionRev : AutoIReceriver<NotifyChangePostionRev>, IReceriver
    {
        private byte m_bytePosSrc;
        private byte m_bytePosDes;
        
        public NotifyChangePostionRev()
        {
        }

        public bool Read(BaseStructRev mRev)
        {
            try
            {
                // Source must be read before destination because that is the byte order of the
                // message.
                this.m_bytePosSrc = mRev.ReadByte();
                this.m_bytePosDes = mRev.ReadByte();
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
            // RoomManager performs the move. This class keeps nothing beyond the two bytes from
            // the last Read.
            RoomManager.GetInstance().OnServerNotifyChangePostion(this.m_bytePosSrc, this.m_bytePosDes);
        }

        public bool ShouldInvoke()
        {
            return true;
        }
    }
}
