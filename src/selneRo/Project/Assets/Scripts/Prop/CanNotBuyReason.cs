/*
 * Holds shared reasons an item cannot be bought; the texts are looked up from the UI string table
 * once, when the type's static fields are initialized.
 */
using selneRo.GameLogic.UILogic;
namespace selneRo.Project.Assets.Scripts.Prop
{
    public class CanNotBuyReason
    {
        public const int PackageLimitStringID = 1005;

        public static string Default = UIStringHelper.GetUIStringInfo(105);
        public static string HasOwned = UIStringHelper.GetUIStringInfo(424);
        public static string NeedBuyHero = UIStringHelper.GetUIStringInfo(530);
    }
}
