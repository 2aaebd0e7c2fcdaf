namespace selneRo.Project.UIScript
{
    /// <summary>
    /// Selection groups of the item views.
    /// </summary>
    public static class SelectItemDefine
    {
        /// <summary>
        /// The shop items of the battle shop.
        /// </summary>
        public enum ItemType
        {
            ShopItem = 0,
        }
    }
}
