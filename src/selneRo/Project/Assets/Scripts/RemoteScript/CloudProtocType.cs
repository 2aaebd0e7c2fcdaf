/*
 * Holds the cloud store sub-commands for the item list, buying, item details, the award list and
 * the buy list. Each maps onto its own ECloudStoreSubProtocol member.
 */
namespace selneRo.Project.Assets.Scripts.RemoteScript
{
    /// <summary>
    /// Cloud store (37) sub-commands (StoreLogic).
    /// </summary>
    enum CloudProtocType
    {
        CP_STORE_ALL_INFO = (int)ECloudStoreSubProtocol.CloudStoreSubProtocol_ItemList,
        CP_STORE_BUY_ITEM = (int)ECloudStoreSubProtocol.CloudStoreSubProtocol_Buy,
        CP_ITEM_DETAIL_INFO = (int)ECloudStoreSubProtocol.CloudStoreSubProtocol_DetailInfo,
        CP_ITEM_AWARD_LIST = (int)ECloudStoreSubProtocol.CloudStoreSubProtocol_AwardList,
        CP_ITEM_BUY_LIST = (int)ECloudStoreSubProtocol.CloudStoreSubProtocol_BuyList,
    }
}
