/*
 * Abstract base for store entries: it holds an item ID that only subclasses can set, and a display
 * tag enum.
 */
namespace selneRo.GameLogic.Store
{
    public abstract class BaseStoreItem
    {
        public enum Tag
        {
            None = 0,
            New = 1,     // 新
            Hot = 2,      // 热
            Recommend = 3,// 推荐    
        }

        public int itemID { get; protected set; }

        protected BaseStoreItem()
        {

        }
    }
}
