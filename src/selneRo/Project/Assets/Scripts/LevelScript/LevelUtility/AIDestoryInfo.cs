using xGameUtility;

namespace selneRo.Project.Assets.Scripts.LevelScript.LevelUtility
{
    /// <summary>
    /// An AI object coming to its end, with the actor that owned it.
    /// </summary>
    public class AIDestoryInfo : TEventArgs<AIDestoryInfo>, IClear
    {
        public int AIRoleID;
        public int iAttackID;
        public int iAttackTeamID;
        public int eAttackerType;

        public AIDestoryInfo() { }

        public void Clear()
        {
            AIRoleID = 0;
            iAttackID = 0;
            iAttackTeamID = 0;
            eAttackerType = 0;
        }
    }
}
