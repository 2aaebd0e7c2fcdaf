using selneRo.Generic.Assets.Scripts.RemoteScript.Struct.NearSend;
using selneRo.Project.Assets.Scripts.RemoteScript;

namespace selneRo.Generic.Assets.Scripts.RemoteScript.Struct.NearSend
{
	/// <summary>
    /// 发送用户信息协议
    /// </summary>
    class NearUserInfoSend : AutoISender<NearUserInfoSend>, ISender
    {
        private string mPeerId;
        private int mCharId;
        private string mName;
		private int mHeadId;
        public NearUserInfoSend()
        {

        }
        /// <summary>
        /// Field order on the wire is a 32-byte fixed peer id, the char id, a 32-byte fixed
        /// name and the head id; the receiver reads by position, so the order must not change.
        /// </summary>
        public bool Write(BaseStructSend send)
        {
            try
            {
                // A null send writes nothing and still returns true.
                if (send != null)
                {
                    send.WriteFixedString(mPeerId, 32);
                    send.WriteInt(mCharId);
                    send.WriteFixedString(mName, 32);
                    send.WriteInt(mHeadId);
                }
            }
            catch (System.Exception e)
            {
                ConnectProtocoolHelper.WriteError(this, e);
                return false;
            }
            return true;
        }
        public bool Init(object[] datas)
        {
            // Needs peer id, char id, name and head id in that order; ids must be boxed ints or
            // the casts throw.
            if (datas.Length < 4)
            {
                return false;
            }
            mPeerId = datas[0] as string;
            mCharId = (int)datas[1];
            mName = datas[2] as string;
			mHeadId = (int)datas[3];
            return true;
        }

        public bool ShouldSend(object[] datas)
        {
            return true;
        }
    }
}
