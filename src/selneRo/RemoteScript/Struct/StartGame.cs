/*
 * Signals the start of a game in a room using messages with no body. StartGameSend writes nothing
 * and accepts any Init arguments. StartGameRev reads nothing, and its Invoke calls NotifyStartGame
 * on the current room.
 */
using selneRo.Project.Assets.Scripts.RemoteScript;
using selneRo.GameLogic.GameHallLogic.RoomSystem;
using xGameUtility;

namespace selneRo.RemoteScript.Struct
{
    /// <summary>
    /// obj客户端响应开始游戏
    /// </summary>
    class StartGameRev : AutoIReceriver<StartGameRev>, IReceriver
    {
        public bool Read(Project.Assets.Scripts.RemoteScript.BaseStructRev mRev)
        {
            return true;
        }

        public void Invoke()
        {
            // This dereferences CurrentRoom, so a room must be current when this message is
            // handled.
            TSingleton<RoomSystem>.GetInstance().CurrentRoom.NotifyStartGame();
        }

        public bool ShouldInvoke() { return true; }
    }

    /// <summary>
    /// obj客户端详情开始游戏
    /// </summary>
    class StartGameSend : AutoISender<StartGameSend>, ISender
    {
        public bool Write(Project.Assets.Scripts.RemoteScript.BaseStructSend send)
        {
            return true;
        }

        public bool ShouldSend(object[] datas)
        {
            return true;
        }

        public bool Init(object[] datas)
        {
            return true;
        }
    }
    }
