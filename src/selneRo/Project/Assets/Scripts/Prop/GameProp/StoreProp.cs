/*
 * An item bundle's ID, count, time limit and return price, and a lucky package pairing itemIDAgo
 * with a gained ItemSuitParam.
 */
#region

#endregion

namespace selneRo.Project.Assets.Scripts.Prop.GameProp
{
    public struct ItemSuitParam
    {
        public  int itemID;
        public  int itemCount;
        public  int limitedTime;
        public  int returnPrice;
    }
    public struct  LuckyPackageParam
    {
       public  int itemIDAgo;
       public ItemSuitParam gainItem;
    }
}
