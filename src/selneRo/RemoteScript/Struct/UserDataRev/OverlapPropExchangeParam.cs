/*
 * Item exchange record holding the old item id and count, and the new item id and count.
 */
namespace selneRo.RemoteScript.Struct.UserDataRev
{
    public struct OverlapPropExchangeParam
    {
        public int	oldItemID;
        public int	oldItemCount;
        public int	newItemID;
        public int newItemCount;
    }
}
