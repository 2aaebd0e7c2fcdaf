/*
 * One row of a ranking list: character identity, score, position and its change, battle state,
 * avatar and level.
 */
namespace selneRo.Project.Assets.Scripts.DataManager.Rank
{
    public class RankData
    {
        // 角色ID
        public int charId;
        // 角色名
        public string charName;
        // 积分值
        public int charRankValue;
        // 排名
        public int charRank;
        // 排名变化
        public int rankChangeNo;
        // 0：未战斗；1：战斗中
        public int charStates;
        // 角色头像
        public byte charHeadId;
        // 角色等级
        public int charLevel;
    }
}
