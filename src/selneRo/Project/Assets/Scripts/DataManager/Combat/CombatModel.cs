namespace selneRo.Project.Assets.Scripts.DataManager.Combat
{
    //对战模式
    public enum CombatModel
    {
        /// <summary>
        /// Values start at 1; 0 is neither mode.
        /// </summary>
        PVP = 1,
        PVE = 2,
        /// <summary>
        /// A battle over the local network, between nearby devices.
        /// </summary>
        LocalPvp = 3,
        /// <summary>
        /// The other names the screens use for the two modes.
        /// </summary>
        CM_PVP = PVP,
        CombatModel_PVP = PVP,
        Pvp = PVP,
        CM_VS = PVP,
        Match = PVP,
        Room = PVP,
        Remote = PVP,
        Score = PVP,
        M_Combat = PVP,
        CM_PVE = PVE,
        CombatModel_PVE = PVE,
        CombatTollgate = PVE,
        /// <summary>
        /// The client hosts the battle itself (a level against the computer): the skin chosen stays on the client.
        /// </summary>
        Host = PVE,
    }
}
