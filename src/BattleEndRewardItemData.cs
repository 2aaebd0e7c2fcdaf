/// <summary>
/// One reward shown at battle end: the item and how many.
/// </summary>
public class BattleEndRewardItemData
{
    public int ItemID;
    public int ItemCount;
}
