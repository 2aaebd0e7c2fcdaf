/*
 * Builds a talent reset request for one hero from three caller arguments: cost type, hero id and a
 * list of talent ids. Write emits two ints, a short count, and then one int per id. Init must
 * succeed before Write.
 */
using System;
using System.Collections.Generic;
using selneRo.Project.Assets.Scripts.RemoteScript;
using xGameUtility;

namespace selneRo.Generic.Assets.Scripts.RemoteScript.Struct.TalentSend
{
    class ReqResetTalentSend : ISender
    {
        /// <summary>
        /// This cost type is an int and is written as four bytes, unlike the single byte used for
        /// talent activation.
        /// </summary>
        private int costType;
        private int heroId;
        private List<int> resetList;
        public bool Write(BaseStructSend send)
        {
            try
            {
                send.WriteInt(costType);
                send.WriteInt(heroId);

                // The loop runs to the short count. For example, two ids write count 2 and then
                // two ints. A null list throws here, and the catch makes Write return false.
                short resetCount = (short)resetList.Count;
                send.WriteShort(resetCount);
                for (int i = 0; i < resetCount; i++)
                {
                    send.WriteInt(resetList[i]);
                }
            }
            catch (Exception e)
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
            // The first two arguments must be boxed ints, and the third must be a List<int>, or
            // the casts throw.
            if (datas == null || datas.Length < 3)
            {
                return false;
            }
            costType = (int)datas[0];
            heroId = (int)datas[1];

            resetList = (List<int>)datas[2];
            return true;
        }
    }
}
