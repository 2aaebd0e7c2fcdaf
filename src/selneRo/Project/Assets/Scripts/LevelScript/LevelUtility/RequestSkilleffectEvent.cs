/*
 * Holds four integers for a skill effect request: RasierID, TargetActorID, skilleffect and
 * OpIndex. Clear sets all four back to zero, the value a new instance starts with.
 */
using xGameUtility;

namespace selneRo.Project.Assets.Scripts.LevelScript.LevelUtility
{
    /// <summary>
    /// Request to use a summoner skill effect.
    /// </summary>
    public class RequestSkilleffectEvent : TEventArgs<RequestSkilleffectEvent>, IClear
    {
        public int RasierID;
        public int TargetActorID;
        public int skilleffect;
        public int OpIndex;

        public RequestSkilleffectEvent() { }

        public void Clear()
        {
            RasierID = 0;
            TargetActorID = 0;
            skilleffect = 0;
            OpIndex = 0;
        }
    }
}
