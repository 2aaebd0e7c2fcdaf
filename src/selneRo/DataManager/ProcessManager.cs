using UnityEngine;
using selneRo.GameLogic.UILogic;
using selneRo.RemoteScript;
using selneRo.GameLogic.Others.MonthCardSystem;
using selneRo.GameLogic.Store;
using selneRo.GameLogic.Others;
using selneRo.GameLogic.Others.PowerSystem;
using selneRo.GameLogic.GameHallLogic.RoomSystem;
using selneRo.GameLogic.ConcreteController;
using selneRo.GameLogic.Others.HonorSystem;
using selneRo.GameLogic.UILogic.GameHallLogic;
#if TOOL_BUILD
namespace selneRo.DataManager
{
    public enum LoginProcess
    {
        None = 0,
        StartLogo,
        AlveNix_Login,
        GetServerList,
        SelectServer,
        Update,
        DynamicUpdate,
        GameActive,
        CreateMaster,
        NewPlayerCourse,
        LoginNotice,
        DailyReward,            //日常礼包活动
        Finished,

        // The steps above as LoginProcessController names them; the controller runs them in this
        // order, one value after the other, from InitConnect up to LoginFinished.
        InitConnect = None,
        LoginLogo = StartLogo,
        LoginSoundOpen = AlveNix_Login,
        ServerList = GetServerList,
        GameUpdateState = Update,
        DynamicUpdateState = DynamicUpdate,
        GameActiveVerify = GameActive,
        TeachPanel = NewPlayerCourse,
        LoginFinished = Finished,
    }
    public enum LoginProcessResult
    {
        WaitServerNotify = 0,   //等待服务器通知
        Require,                //需要做主动请求（请求成功/失败都应该点击进展下一步骤）
        DontRequire,            //不需要请求

        // A step the server reported: Success means the step must be shown, Fail that it is skipped.
        Waiting = WaitServerNotify,
        Success = Require,
        Fail = DontRequire,
    }

    public struct ServerNotifyResult
    {
        public bool hasNotified;
        public bool result;
    }
}
#endif
