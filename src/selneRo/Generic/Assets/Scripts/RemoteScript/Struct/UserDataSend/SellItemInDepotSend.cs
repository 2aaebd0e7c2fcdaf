/*
 * Sends a list of item ids to sell. Init keeps a reference to the caller's List<int>, and Write
 * emits its count and then each id as ints. Because the list is not copied, changes the caller
 * makes before Write are what get sent.
 */
using System;
using System.Collections.Generic;
using selneRo.Project.Assets.Scripts.RemoteScript;

namespace selneRo.Generic.Assets.Scripts.RemoteScript.Struct.UserDataSend
{
    class SellItemInDepotSend : AutoISender<SellItemInDepotSend>, ISender
    {
        private List<int> _sellList;
        public SellItemInDepotSend()
        {
        }

        public bool Write(BaseStructSend send)
        {
            try
            {
                // Covers a Write made without a successful Init, returning false before anything
                // is written.
                if (_sellList == null)
                    return false;
                send.WriteInt(_sellList.Count);
                for (int i = 0, imax = _sellList.Count; i < imax; i++)
                {
                    send.WriteInt(_sellList[i]);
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
            if (datas == null||datas.Length<1)
                return false;

            _sellList = datas[0] as List<int>;
            // Empty input, or input that is not a List<int>, fails Init. For example, {3, 8} later
            // writes 2, 3, 8.
            if (_sellList == null||_sellList.Count<=0)
                return false;

            return true;
        }

        public bool ShouldSend(object[] datas)
        {
            return true;
        }
    }
}
