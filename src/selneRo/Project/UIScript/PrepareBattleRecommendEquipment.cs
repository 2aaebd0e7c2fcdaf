/*
 * Recommended items for one hero, stored as six bag slots.
 */
namespace selneRo.Project.UIScript
{
    public class PrepareBattleRecommendEquipment
    {
        public int HeroId;
        /// <summary>
        /// Six slots, holding zero until they are assigned.
        /// </summary>
        public int[] BagItems = new int[6];
    }
}
