/*
 * A recommended item's ID, whether it has been bought, and its price arguments.
 */
using selneRo.GameLogic.Store.BattleShop;

namespace selneRo.Project.Assets.Scripts.GameLogic.ConcreteController.RecommendEquipController
{
    public struct DiamondRcmdArg
    {
        public int RcmdItemID;
        public bool HasBought;
        public ItemPriceArg PriceArg;
    }
}
