/*
 * Where a character operation came from, and whether a request comes from the client or the
 * server.
 */
#region


#endregion

namespace selneRo.Project.Assets.Scripts.LevelScript.Actor.ActionFSM
{
    public enum OperationTypeSource
    {
        OTS_NONE = 0,
        OTS_PUSHATTACKBUTTON = 1,
        OTS_JOYSTICKMOVE = 2,
        OTS_PUSHATTACKBUTTON_1 = 3,
        OTS_MOVEPOINT = 4,
        OTS_BOSSATTACKBUTTON = 5,
        /// <summary>
        /// Jumps to 8, leaving 6 and 7 unused.
        /// </summary>
        OTS_CHANGESATE = 8,
        /// <summary>
        /// The spelling the attack button uses.
        /// </summary>
        PLAYER_PRESS_ATTACKBUTTON = OTS_PUSHATTACKBUTTON,
    }

    public enum RequestSource
    {
        RS_CLIENT,

        RS_SERVER,
    }
}
