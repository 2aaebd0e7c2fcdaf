/*
 * Pairs a character ID and server ID with a combat map mode and a team mode.
 */
using selneRo.Project.Assets.Scripts.DataManager.Combat;

namespace selneRo.Project.Assets.Scripts.DataManager.Friend
{
    public struct GroupModeInfo
    {
        public int CharID;
        public int ServerID;
        public CombatMapMode MapMode;
        public CombatTeamMode TeamMode;
    }
}
