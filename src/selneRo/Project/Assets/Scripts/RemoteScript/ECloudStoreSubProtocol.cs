namespace selneRo.Project.Assets.Scripts.RemoteScript
{
    /**
    * 云商店的子协议码
    */
    enum ECloudStoreSubProtocol
    {
        //请求商店表
        CloudStoreSubProtocol_ItemList = 1,
        //请求购买
        CloudStoreSubProtocol_Buy = 2,
        //请求详细购买信息
        CloudStoreSubProtocol_DetailInfo = 3,
        //请求活动信息
        CloudStoreSubProtocol_AwardList = 4,
        //请求可购买列表
        CloudStoreSubProtocol_BuyList = 5
    }
}
