/*
 * Builds outgoing requests for activity states and the treasure draws. Init copies values from an
 * object array into fields, and Write serializes those fields in order to a BaseStructSend. If
 * Write throws, the exception goes to ConnectProtocoolHelper.WriteError and Write returns false.
 * Init must run before Write, or the fields still hold their default zeros when they are sent.
 */
using System;
using selneRo.Project.Assets.Scripts.RemoteScript;

namespace selneRo.Generic.Assets.Scripts.RemoteScript.Struct.ActivitySend
{
    class ActivityStatesSend : AutoISender<ActivityStatesSend>, ISender
    {
        int type;
        int id;
        


        
        
        


        public ActivityStatesSend()		{				}

		public bool Write(BaseStructSend send)
		{
			try
			{
                send.WriteInt(type);
                send.WriteInt(id);

            }
			catch (Exception e)
			{
				ConnectProtocoolHelper.WriteError(this, e);
                return false;
			}

			return true;
		}

        public bool Init(object[] datas)
        {
            // Fewer than two entries rejects the request. Each entry must be a boxed int, because
            // unboxing any other boxed type throws InvalidCastException.
            if (datas.Length < 2) return false;
            this.type = (int)datas[0];
            this.id = (int)datas[1];
            return true;
        }

        public bool ShouldSend(object[] datas)
        {
            return true;
        }
    }

    class ReqTreasureFreeTimeSend : ISender
    {
        public ReqTreasureFreeTimeSend() { }
        public bool Write( BaseStructSend send )
        {
            // Writes nothing, so this request carries no payload.
            return true;
        }

        public bool ShouldSend( object[] datas )
        {
            return true;
        }

        public bool Init(object[] datas)
        {
            return true;
        }
    }

    class ReqTreasureRaffleSend : ISender
    {
        int iCostType;
        byte byteRaffleType;

        public ReqTreasureRaffleSend() { }

        public bool Write( BaseStructSend send )
        {
            try
            {
                send.WriteInt( iCostType );
                send.WriteByte( byteRaffleType );
            }
            catch( Exception e)
            {
                ConnectProtocoolHelper.WriteError(this, e);
                return false;
            }

            return true;
        }

        public bool ShouldSend( object[] datas )
        {
            return true;
        }

        public bool Init(object[] datas)
        {
            // Rejects a null array or one with fewer than two entries.
            if (datas == null || datas.Length < 2)
            {
                return false;
            }

            iCostType = (int)datas[0];
            // datas[1] must be a boxed byte. A boxed int here throws on unboxing.
            byteRaffleType = (byte)datas[1];

            return true;
        }
    }
}
