/*
 * A plain record of one item's buy and sell prices in gold, diamonds and god points.
 */
namespace selneRo.Project.Assets.Scripts.DataManager.Combat 
{
	public class CombatShopEx
	{
		public int ItemId ;
		public int GoldPrice ;
		public int SellGoldPrice ;
		public int DiamondPrice ;
		public int SellDiamondPrice ;
		public int GodPointPrice ;
		public int SellGodPointPrice ;
	}
}
