/*
 * Builds the buy-power request. Init takes the cost type and the purchase count from the argument
 * array. Write then writes them as two ints in that order, so Init must succeed before Write is
 * called.
 */
using selneRo.GameLogic.Others.PowerSystem;
using selneRo.Project.Assets.Scripts.RemoteScript;

namespace selneRo.Generic.Assets.Scripts.RemoteScript.Struct.PowerSend
{
    using System;

    internal class ReqBuyPowerSend : ISender
    {
        private BuyPowerCostType type;
        private int iBuyNum;

        public bool Write(BaseStructSend send)
        {
            try
            {
                // The cost type goes on the wire as its underlying int value, ahead of the count.
                send.WriteInt((int)type);
                send.WriteInt(iBuyNum);
            }
            catch (Exception exception)
            {
                ConnectProtocoolHelper.WriteError(this, exception);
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
            // A null array or one with fewer than two entries is rejected; datas[0] must hold a
            // BuyPowerCostType and datas[1] an int.
            if (datas == null || datas.Length < 2)
            {
                return false;
            }
            type = (BuyPowerCostType) datas[0];
            iBuyNum = (int) datas[1];
            return true;
        }
    }
}
