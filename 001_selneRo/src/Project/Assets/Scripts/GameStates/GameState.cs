#region

using selneRo.Project.Assets.Scripts.GameLogic.GameStates;

#endregion

namespace selneRo.Project.Assets.Scripts.GameStates
{
    /// <summary>
    /// From GameState_Login at 1 the rest take implicit values, so inserting anywhere shifts all
    /// later states and GameState_Max.
    /// </summary>
    public enum GameState
    {
        GameState_Default = 0,
        GameState_Login = 1,
        GameState_Hall,
        GameState_Battle,
        GameState_CreatPlayer,
        GameState_RankChallenge,
        GameState_Store,
        GameState_Suggest,
        GameState_PackageAward,
        GameState_Treasure,
        GameState_PlayerDepot,
        GameState_MissionReward,
        GameState_MatchWait,
        GameState_SeleteHero,
        GameState_LoadingLevel,
        GameState_Social,
        GameState_Strengthen,
        GameState_Message,
        GameState_Player,
        GameState_Room,
        GameState_PVPMode,
        GameState_Amulet,
        GameState_Inscription,
        GameState_PVE,
        GameState_Near,
        GameState_Honor,
        GameState_CharInfo,
        GameState_GroupInvite,
        GameState_MsgInvite,
        GameState_Tutorial,
        GameState_Teach,
        GameState_TeachNoraml,
        GameState_TeachAdvance,
        GameState_Talent,
        GameState_RoomList,
        GameState_HeroManage,
        GameState_CreateRoom,
        GameState_CustomRoom,
        GameState_Corps,

        GameState_League,           // 3V3联赛组队界面
        GameState_Observer,         // 观战界面
        GameState_TianTiMode,
        GameState_ObLookMenuPanel,  // 观战进入模式
        GameState_ChipStore,        //碎片合成商店
        GameState_EverydayTask,     //每日任务界面
        GameState_OffLineHall,      //离线大厅
        GameState_RecruitMenuPanel, // 招募层级列表
        /// <summary>
        /// GameState_Max is one past the last real state and suits sizing or range checks.
        /// </summary>
        GameState_Max,
    }
}
