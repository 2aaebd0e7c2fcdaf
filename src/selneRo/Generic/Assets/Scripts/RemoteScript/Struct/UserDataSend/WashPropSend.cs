/*
 * Sends a wash request for one item. Init reads an item instance id and an operation type from the
 * first two arguments, and Write writes them as two ints in that order. A write failure is
 * reported and returns false.
 */
using selneRo.Project.Assets.Scripts.RemoteScript;


namespace selneRo.Generic.Assets.Scripts.RemoteScript.Struct.UserDataSend
{
    class WashPropSend : AutoISender<WashPropSend>, ISender
    {
        private int washItemInstanceId;
        private int operationType;

        public WashPropSend()
        {

        }


        public bool Write(BaseStructSend baseStructSend)
        {
            try
            {
                baseStructSend.WriteInt(washItemInstanceId);
                baseStructSend.WriteInt(operationType);
            }
            catch (System.Exception e)
            {
                ConnectProtocoolHelper.WriteError(this, e);
                return false;
            }
            return true;
        }

        public bool Init(params object[] datas)
        {
        	// Null or fewer than two arguments makes Init return false and leaves the fields
        	// unchanged.
        	if (datas == null|| datas.Length < 2) 
            {
                return false;
            }
            
            // Both values must be boxed ints; any other type throws on unboxing.
            washItemInstanceId = (int)datas[0];
            operationType = (int)datas[1];
            
            return true;
        }

        public bool ShouldSend(object[] datas) { return true; }
    }
}
