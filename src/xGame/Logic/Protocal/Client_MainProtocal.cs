/*
 * Store request sub-commands. Each takes its number from EPlayerSubProtcol by cast, so a
 * renumbering there carries over here at the next build.
 */
namespace xGame.Logic.Protocal
{
    /// <summary>
    /// Main (1) sub-commands of the store (GameStoreStrategy, RecommendStoreMgr).
    /// </summary>
    enum Client_MainProtocal
    {
        C2M_STORE_BUY = (int)selneRo.Project.Assets.Scripts.RemoteScript.EPlayerSubProtcol.USER_BUYSTORITEM,
        C2M_STORE_OPEN_BOX_REQ = (int)selneRo.Project.Assets.Scripts.RemoteScript.EPlayerSubProtcol.USER_OPEN_BOX,
        C2M_RECOM_STORE = (int)selneRo.Project.Assets.Scripts.RemoteScript.EPlayerSubProtcol.STORE_RECOMMEND,
    }
}
