/*
 * Fills a shop item's price widgets in one of two layouts. When the item has a diamond price, the
 * single-price node is hidden and the two-price node is shown. That node has gold as the first
 * price, and the second price is god power if the player's current god power covers the god power
 * price, otherwise diamond. With no diamond price, only the single gold price is shown. Every
 * widget reference in DispArg is null-checked, so a caller may leave out any it lacks.
 */
using UnityEngine;
using xGameUtility;
using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.GameLogic.Store.BattleShop;

namespace selneRo.Project.UIScript
{
    public class BattleItemPriceDisplay
    {
        /// <summary>
        /// Widget references for both layouts; the one-price fields and the two-price fields are
        /// used in different branches of ShowPrice.
        /// </summary>
        public struct DispArg
        {
            public GameObject   objOnePriceNode;
            public UILabel      lbItemPrice;
            public GameObject   objTwoPriceNode;
            public UILabel      lbFirstPrice;
            public UISprite     sprSecondPriceIcon;
            public UILabel      lbSecondPrice;
        }

        /// <summary>
        /// Example: DiamondPrice 10, GodPowerPrice 50 and 30 god power held gives 30 &lt; 50, so
        /// the second price shows the diamond icon and "10". useIconType only picks the normal or
        /// shine sprite variant.
        /// </summary>
        public static void ShowPrice(DispArg dispArg, ItemPriceArg itemPriceArg, PriceIconDefine.IconType useIconType)
        {
            // A zero or negative diamond price selects the gold-only layout, and GodPowerPrice is
            // then never read.
            if (itemPriceArg.DiamondPrice > 0)
            {
                if (dispArg.objOnePriceNode != null)
                {
                    dispArg.objOnePriceNode.SetActive(false);
                }
                if (dispArg.objTwoPriceNode != null)
                {
                    dispArg.objTwoPriceNode.SetActive(true);
                }
                if (dispArg.lbFirstPrice != null)
                {
                    dispArg.lbFirstPrice.text = itemPriceArg.GoldPrice.ToString();
                }
                // The icon and its number are set together, so if either widget is missing neither
                // is touched and they cannot show different currencies.
                if (dispArg.sprSecondPriceIcon != null && dispArg.lbSecondPrice != null)
                {
                    // The test is >=, so holding exactly the god power price already shows the god
                    // power cost.
                    if (TSingleton<UserData>.GetInstance().charGodPower >= itemPriceArg.GodPowerPrice)
                    {
                        dispArg.sprSecondPriceIcon.spriteName = PriceIconDefine.GetIconName(PriceIconDefine.PriceType.GodPower, useIconType);
                        dispArg.lbSecondPrice.text = itemPriceArg.GodPowerPrice.ToString();
                    }
                    else
                    {
                        dispArg.sprSecondPriceIcon.spriteName = PriceIconDefine.GetIconName(PriceIconDefine.PriceType.Diamond, useIconType);
                        dispArg.lbSecondPrice.text = itemPriceArg.DiamondPrice.ToString();
                    }
                }
            }
            else
            {
                if (dispArg.objOnePriceNode != null)
                {
                    dispArg.objOnePriceNode.SetActive(true);
                }
                if (dispArg.objTwoPriceNode != null)
                {
                    dispArg.objTwoPriceNode.SetActive(false);
                }
                if (dispArg.lbItemPrice != null)
                {
                    dispArg.lbItemPrice.text = itemPriceArg.GoldPrice.ToString();
                }
            }
        }
    }
}
