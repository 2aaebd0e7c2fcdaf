/*
 * Records one heal with the healer and target ids and teams, the source, a heal type held as an
 * int, and the amount; Clear zeroes all seven fields.
 */
using xGameUtility;

namespace selneRo.Project.Assets.Scripts.LevelScript.LevelUtility
{
    /// <summary>
    /// One heal: who healed whom, with what, and how much.
    /// </summary>
    public class HealEventArg : TEventArgs<HealEventArg>, IClear
    {
        public int iRaiserID;
        public int iRaiserTeamID;
        public int iHealTargetID;
        public int iHealTargetTeamID;
        public int iSourceID;
        /// <summary>
        /// A plain int, so no enum limits its value.
        /// </summary>
        public int eHealType;
        public int iHealValue;

        public HealEventArg() { }

        public void Clear()
        {
            iRaiserID = 0;
            iRaiserTeamID = 0;
            iHealTargetID = 0;
            iHealTargetTeamID = 0;
            iSourceID = 0;
            eHealType = 0;
            iHealValue = 0;
        }
    }
}
