/*
 * Sends a pre-purchase request for one product: Init unboxes the first argument as an int product
 * id, and Write writes it as one int.
 */
using System;
using selneRo.Project.Assets.Scripts.RemoteScript;


namespace selneRo.Generic.Assets.Scripts.RemoteScript.Struct.UserDataSend
{
    class YYBPrePurchaseProductSend : AutoISender<YYBPrePurchaseProductSend>, ISender
    {
        private int _prePurchaseProductId;

        public YYBPrePurchaseProductSend()
        {

        }


        public Boolean Write(BaseStructSend send)
        {

            try
            {
                send.WriteInt(_prePurchaseProductId);
            }
            catch (Exception e)
            {
                ConnectProtocoolHelper.WriteError(this, e);
                return false;
            }
            return true;
        }


        public bool Init(params object[] datas)
        {
            // An empty argument array throws IndexOutOfRangeException here, and a non-int value
            // throws on unboxing.
            _prePurchaseProductId = (int)datas[0];
            return true;
        }

        public bool ShouldSend(object[] datas) { return true; }
    }
}
