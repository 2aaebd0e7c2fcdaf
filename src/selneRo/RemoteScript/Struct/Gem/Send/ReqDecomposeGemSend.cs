/*
 * Sends the gem instance ids to decompose as a short count followed by one int per id. The ids
 * come from an int array supplied to Init.
 */
using System;
using selneRo.Project.Assets.Scripts.RemoteScript;

namespace selneRo.RemoteScript.Struct.Gem.Send
{
    class ReqDecomposeGemSend : ISender
    {
        private int[] decomposeArray = null;

        public ReqDecomposeGemSend()
        { }

        public bool Write(BaseStructSend send)
        {
            try
            {
                // With a null array nothing is written and Write still returns true, so the
                // message goes out with an empty body.
                if (null != decomposeArray)
                {
                    // The count goes first as a 16-bit short. For example, an array of 3 ids
                    // produces 3 followed by the three ints.
                    send.WriteShort((short)decomposeArray.Length);
                    for (int i = 0; i < decomposeArray.Length; ++i)
                    {
                        send.WriteInt(decomposeArray[i]);
                    }
                }
            }
            catch (System.Exception e)
            {
                ConnectProtocoolHelper.WriteError(this, e);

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
            if (null == datas || datas.Length < 1)
            {
                return false;
            }

            // datas[0] must be an int[]; any other element type throws InvalidCastException. A
            // null element stores null.
            decomposeArray = (int[])datas[0];
            return true;
        }
    }
}
