/*
 * Sends an enhancement request made of one main item instance id and a list of consumed item
 * instance ids. Init unpacks a flat argument array into the id and a new int array. Write emits
 * the id, then the list length, then each entry as ints.
 */
using System;
using selneRo.Project.Assets.Scripts.RemoteScript;

namespace selneRo.Generic.Assets.Scripts.RemoteScript.Struct.UserDataSend
{
    class StrengthenPropSend : AutoISender<StrengthenPropSend>, ISender
    {
        private int mainItemInstID;      //强化道具的instID
        private int[] consumeItemList;    //消耗道具instID列表

        public StrengthenPropSend()
        {
        }

        public bool Write(BaseStructSend send)
        {
            try
            {
                if (consumeItemList == null)
                    return false;

                send.WriteInt(mainItemInstID);
                send.WriteInt(consumeItemList.Length);
                for (int i = 0; i < consumeItemList.Length; i++)
                {
                    send.WriteInt(consumeItemList[i]);
                }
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
            if (datas.Length < 1)
                return false;

            mainItemInstID = (int)datas[0];
            // The layout is main id, count n, then n ids. For example, {7, 2, 11, 12} gives
            // mainItemInstID 7 and consumeItemList {11, 12}. An array shorter than n + 2 throws
            // IndexOutOfRangeException.
            int leng = (int)datas[1];          
            consumeItemList = new int[leng];
            for (int i = 0; i < leng; i++)
            {
                consumeItemList[i] = (int)datas[i + 2];
            }  
            return true;
        }

        public bool ShouldSend(object[] datas)
        {
            return true;
        }
    }
}
