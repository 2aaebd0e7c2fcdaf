
/*
 * Holds one reward item ID and its count, both defaulting to zero.
 */
namespace selneRo.Project.Assets.Scripts.DataManager.RewardDataDefine
{
    public class RewardParam
    {
        public int RewardItemID = 0; 
        public int ItemCount = 0;
    }
}
