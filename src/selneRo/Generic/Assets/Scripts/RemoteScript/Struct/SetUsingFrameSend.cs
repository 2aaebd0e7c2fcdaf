/*
 * Carries three frame ids for one request. Init copies them from the first three arguments, and
 * Write serializes them as three ints in the same order. ShouldSend returns true for any input, so
 * Init's length check is the only gate.
 */
using System;
using selneRo.Project.Assets.Scripts.RemoteScript;

namespace selneRo.Generic.Assets.Scripts.RemoteScript.Struct
{
    class SetUsingFrameSend : AutoISender<SetUsingFrameSend>,ISender
    {
        private int setHeadFrameID;
        private int setRankFrameID;
        private int setLoadingFrameID;

        public SetUsingFrameSend()
        {}

        public bool Write(BaseStructSend send)
        {
            try
            {              
                   // The order on the wire is head, rank, loading, matching the argument order in
                   // Init.
                   send.WriteInt(setHeadFrameID);
                   send.WriteInt(setRankFrameID);
                   send.WriteInt(setLoadingFrameID);
                          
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
            // Fewer than three entries fails with the earlier ids left in place. A non-int entry
            // throws InvalidCastException out of Init.
            if (datas.Length < 3)
                return false;
            setHeadFrameID = (int)datas[0];
            setRankFrameID = (int)datas[1];
            setLoadingFrameID = (int)datas[2];

            return true;
        }

        public bool ShouldSend(object[] datas)
        {
            return true;
        }
    }
}
