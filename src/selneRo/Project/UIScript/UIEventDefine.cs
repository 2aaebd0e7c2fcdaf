namespace selneRo.Project.UIScript
{
    /// <summary>
    /// Ids of the events that screens raise to each other through UIEventManager.
    /// </summary>
    public class UIEventDefine
    {
        public enum NormalEvent
        {
            // battle item shop
            BattleShop_ShowPanel,
            BattleShop_HidePanel,
            BattleShop_OnSelectItem,
            BattleShop_OnClearAllSelection,
            BattleShop_OnDrawLineStart,
            BattleShop_OnDrawLineFinish,
            BattleShop_RequestBuyItem,
            BattleShop_NotifyChangeItemType,

            // battle loading screen finished
            BattleLoadingEnd,

            // hero select: skin and weapon picked
            SelectHero_SelectSkin,
            SelectHero_SelectWeapon,

            // http results, handed to the main thread
            Http_GetPublishGateSuc,
            Http_Download_Success,
            Http_DownloadAb_Success,
            Http_DownloadNetError,
        }

        /// <summary>
        /// Buttons whose clicks other screens listen to.
        /// </summary>
        public enum ButtonEvent
        {
            ClickBattleShopButton,
            ClickNormalAttackButton,
        }
    }
}
