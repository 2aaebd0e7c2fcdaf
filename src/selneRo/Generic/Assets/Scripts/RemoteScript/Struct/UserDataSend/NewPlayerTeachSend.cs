/*
 * Sends one tutorial step report: the step as a short, the skip byte and an int cost time, taken
 * from Init in that order.
 */
using System;
using selneRo.Project.Assets.Scripts.RemoteScript;


namespace selneRo.Generic.Assets.Scripts.RemoteScript.Struct.UserDataSend
{
    /// <summary>
    /// 新手引导教学步骤：存储该值到数据库，服务器会判断玩家应该播放的新手引导教学
    /// </summary>
    class NewPlayerTeachSend : ISender
    {
        private Int16 TeachStep;//新手引导教学步骤
        private byte byteJumpOver; //是否是跳过通知 0 不跳过 1 跳过其后全部步骤
        /// <summary>
        /// Sent last, as a 4-byte int after the skip byte.
        /// </summary>
        private int iCostTime;
		
        public bool Write(BaseStructSend send)
        {
            try
            {
                send.WriteShort(TeachStep);
                send.WriteByte(byteJumpOver);
                send.WriteInt(iCostTime);
            }
            catch (Exception ex)
            {
                ConnectProtocoolHelper.WriteError(this, ex);
                return false;
            }

            return true;
        }
		
		public bool ShouldSend(object[] datas)
        {
            return true;
        }

        public bool Init(object[] datas)
        {
            //先检测数据是否有效
            if (datas == null || datas.Length < 3)
            {
                return false;
            }
            
            // Entry 0 must be a boxed Int16 and entry 1 a boxed byte; a boxed int in either throws
            // InvalidCastException.
            this.TeachStep = (Int16)datas[0];
            this.byteJumpOver = (byte)datas[1];
            this.iCostTime = (int)datas[2];

            return true;
        }
    }
}
