using System;
using System.Collections.Generic;
using System.Reflection;
using PlayerUIManager;
using selneRo.DataManager;
using selneRo.GameLogic.UILogic;
using selneRo.Generic.Assets.Scripts.RemoteScript.Struct.UserDataRev;
using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.Project.Assets.Scripts.DataManager.Combat;
using selneRo.Project.Assets.Scripts.GameStates;
using selneRo.Project.Assets.Scripts.LevelScript.LevelConfig;
using selneRo.Project.Assets.Scripts.RemoteScript;
using selneRo.Project.UIScript;
using UnityEngine;
using xGameUtility;
using Xunit;

namespace selneRo.Tests
{
    public class FlowTest
    {
        // a packet as the server sends it, read back and handed to NetManager as RemoteManager does
        static void Receive(short command, short sub, Action<BaseStructSend> body)
        {
            BaseStructSend send = new BaseStructSend(command, sub);
            body(send);
            byte[] bytes = (byte[])send.packge(null, 0).Clone();
            List<BaseStructRev> got = new List<BaseStructRev>();
            RemoteManager.SplitPackage(bytes, 0, bytes.Length, null, got);
            TSingleton<NetManager>.GetInstance().OnNotifyRemoteEvent(got[0], got[0].mCommand, got[0].mSubCommand);
        }

        // the first scene's UI root, where UIManager puts the screens
        static GameObject UIRoot()
        {
            return FirstScene.UIRoot;
        }

        // the screens the test opened leave UIManager with the root
        static void ClearScreens(GameObject root)
        {
            FieldInfo panels = typeof(UIManager).GetField("_panelDicts", BindingFlags.Instance | BindingFlags.NonPublic);
            foreach (string name in new List<string>(((Dictionary<string, NGUIBasePanel>)panels.GetValue(UIManager.Instance)).Keys))
            {
                UIManager.Instance.RemovePanel(name);
            }
        }

        // In the login state (gameStart), the hero list that ends the login (1/7) takes the player to the hall:
        // with the tutorial resources loaded in the login flow the list only notifies, and the login
        // controller moves the game state on.
        [Fact]
        public void HeroListEndsTheLoginInTheHall()
        {
            GameObject root = UIRoot();
            GameObject sdk = new GameObject("ThirdPtfMgr");
            sdk.AddComponent<ThirdPtfMgr>();
            bool teachLoad = FS.IS_TEACHLOAD;
            FS.IS_TEACHLOAD = true;
            TSingleton<GameStateMgr>.GetInstance();
            TSingleton<GameStateManager>.GetInstance().ChangeState(GameState.Login);
            GameObject hall = new GameObject("GameHallScene");
            LoginProcessor.Bind(hall);
            EngineLoop.RunFrame(0.02f);
            try
            {
                Assert.Equal(GameState.GameState_Login, TSingleton<GameStateMgr>.GetInstance().CurrentState);

                Receive(1, 7, s => s.WriteInt(0));

                Assert.Equal(GameState.GAME_STATE_HALL, TSingleton<GameStateManager>.GetInstance().CurrentState);
                Assert.Equal(GameState.GameState_Hall, TSingleton<GameStateMgr>.GetInstance().CurrentState);
                Assert.True(UIManager.Instance.GetPanelWithType<HeroStarPanel>().IsActive);
                Assert.True(TSingleton<UserData>.GetInstance().UserLoginState);
            }
            finally
            {
                // the hall level the hall state asks for is not loaded here
                TSingleton<LevelLoader>.GetInstance().LoadASOP.allowSceneActivation = false;
                TSingleton<LevelLoader>.GetInstance().Dispose();
                UnityEngine.Object.DestroyImmediate(hall);
                UnityEngine.Object.DestroyImmediate(sdk);
                ThirdPtfMgr.Instance = null;
                TSingleton<GameStateManager>.GetInstance().Dispose();
                TSingleton<UILogicManager>.GetInstance().RaiseUIEvent(UILogicEventDefine.EUILogicEvent.OnGameStateChanged,
                    new GameStateChangeParam { lastStateType = GameState.GameState_Hall, nextStateType = GameState.GameState_Default });
                TSingleton<UserData>.GetInstance().UserLoginState = false;
                FS.IS_TEACHLOAD = teachLoad;
                ClearScreens(root);
            }
        }

        // The login steps run in this order, from the connection to the end (the controller advances one
        // step at a time through the step names it joins with ProcessManager's).
        [Fact]
        public void LoginStepsRunInOrder()
        {
            MethodInfo next = typeof(LoginProcessController).GetMethod("GetNextProcess", BindingFlags.Static | BindingFlags.NonPublic);
            List<LoginProcess> steps = new List<LoginProcess>();
            for (LoginProcess p = LoginProcess.InitConnect; p != LoginProcess.LoginFinished; )
            {
                p = (LoginProcess)next.Invoke(null, new object[] { p });
                steps.Add(p);
            }
            Assert.Equal(new[]
            {
                LoginProcess.LoginLogo, LoginProcess.LoginSoundOpen, LoginProcess.ServerList, LoginProcess.SelectServer,
                LoginProcess.GameUpdateState, LoginProcess.DynamicUpdateState, LoginProcess.GameActiveVerify,
                LoginProcess.CreateMaster, LoginProcess.TeachPanel, LoginProcess.LoginNotice, LoginProcess.DailyReward,
                LoginProcess.LoginFinished,
            }, steps);
        }

        // A forced update (1/116 type 2) makes the update step show its dialog, and declining it does not
        // let the player go on: the game neither quits nor leaves the dialog.
        [Fact]
        public void ForcedUpdateCannotBeDeclined()
        {
            GameObject go = new GameObject("LoginProcess");
            LoginProcessController controller = go.AddComponent<LoginProcessController>();
            try
            {
                Receive(1, 116, s =>
                {
                    s.WriteByte((byte)UPDATE_TYPE.UPDATE_FORCE);
                    s.WriteBString("http://127.0.0.1/update");
                    s.WriteInt(0);
                    s.WriteBString(string.Empty);
                    s.WriteBString(string.Empty);
                });
                Assert.Equal(LoginProcessResult.Success, TSingleton<UserData>.GetInstance().LoginData.GameUpdateRet);
                Assert.Equal(UPDATE_TYPE.UPDATE_FORCE, TSingleton<ServerInfoManager>.GetInstance().UpdateType);

                typeof(LoginProcessController).GetMethod("CancelUpdate", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(controller, null);
                Assert.False(EngineLoop.QuitRequested);
            }
            finally
            {
                UnityEngine.Object.DestroyImmediate(go);
                TSingleton<UserData>.GetInstance().LoginData.ClearData();
                TSingleton<ServerInfoManager>.GetInstance().UpdateType = UPDATE_TYPE.NEW_VERSION;
            }
        }

        // A message box whose OK (or, on the confirm box, cancel) callback opens the next message on the same
        // box leaves that next message on screen.
        [Fact]
        public void CallbackMessageStaysOnScreen()
        {
            // a level an earlier case left queued loads first
            EngineLoop.RunFrame(0.02f);
            GameObject root = UIRoot();
            try
            {
                MessageOKPanel ok = UIManager.Instance.GetPanel<MessageOKPanel>(UIDefine.MessageOKPrefab);
                ok.ShowMessage("first", () => ok.ShowMessage("second"));
                GameObject okButton = ok.transform.Find("Animation/Content/Button").gameObject;
                UIEventListener.Get(okButton).onClick(okButton);
                EngineLoop.RunFrame(1f);
                EngineLoop.RunFrame(1f);
                Assert.True(ok.IsShow);
                Assert.Equal("second", ok.transform.Find("Animation/Content/Label").GetComponent<UILabel>().text);

                MessageCheckPanel check = UIManager.Instance.GetPanel<MessageCheckPanel>(UIDefine.MessageCheckPrefab);
                check.ShowMessage("sure?", null, () => check.ShowMessage("next", null, null));
                GameObject cancel = check.transform.Find("Animation/Content/ButtonCancel").gameObject;
                UIEventListener.Get(cancel).onClick(cancel);
                Assert.True(check.IsShow);
                Assert.Equal("next", check.transform.Find("Animation/Content/Label").GetComponent<UILabel>().text);

                check.ShowMessage("sure?", () => check.ShowMessage("again", null, null), null);
                GameObject checkOk = check.transform.Find("Animation/Content/Button").gameObject;
                UIEventListener.Get(checkOk).onClick(checkOk);
                Assert.True(check.IsShow);
            }
            finally
            {
                ClearScreens(root);
            }
        }

        // An account that must be activated gets the activation step (1/114); a refused code (1/115 with an
        // error) leaves the activation screen up, an accepted one closes it.
        [Fact]
        public void ActivationScreenStaysUntilACodeIsAccepted()
        {
            GameObject root = UIRoot();
            try
            {
                Receive(1, 114, s => s.WriteByte(1));
                Assert.Equal(LoginProcessResult.Success, TSingleton<UserData>.GetInstance().LoginData.GameActiveRet);

                GameActive screen = UIManager.Instance.GetPanel<GameActive>(UIDefine.GameActivePrefab);
                screen.Show();
                Receive(1, 115, s => s.WriteInt(1010));
                Assert.True(screen.IsActive);

                Receive(1, 115, s => s.WriteInt(0));
                Assert.False(screen.IsActive);
            }
            finally
            {
                TSingleton<UserData>.GetInstance().LoginData.ClearData();
                ClearScreens(root);
            }
        }

        // The mode panel's 3v3 asks the server for a 3v3 match, and the mode the server answers with comes
        // back as the same 3v3: three players and the map the loading state knows.
        [Fact]
        public void ThreeVersusThreeMatchKeepsItsMode()
        {
            CombatDataRemoteManager combat = TSingleton<CombatDataRemoteManager>.GetInstance();
            Assert.Equal(RemoteCombatMode.PVP_3V3, combat.GetRemoteMode(CombatMapMode.CMM_3V3, CombatTeamMode.CTM_3V3));

            combat.SetRemoteMode(RemoteCombatMode.PVP_3V3);
            Assert.Equal(CombatMapMode.CMM_3V3, combat.MapMode);
            Assert.Equal(CombatMapMode.CMM_3V3_1v1v1, combat.MapMode);
            Assert.Equal(CombatPlayerNumberMode.CPN_3C3, combat.PlayerNumberMode);
            Assert.Equal(CombatTeamMode.CTM_3V3, combat.TeamMode);
        }

        // A found match (19/72) takes the player out of the queue JoinCombatReqRev put him in, so the
        // combat's team info opens the hero select.
        [Fact]
        public void FoundMatchLeavesTheQueue()
        {
            UserData user = TSingleton<UserData>.GetInstance();
            user.IsMatchingGame = true;
            try
            {
                Receive(19, 72, s =>
                {
                    s.WriteFixedString("127.0.0.1", 32);
                    s.WriteInt(7003);
                    s.WriteInt(123456);
                    s.WriteByte(0);
                    s.WriteInt(1);
                });
                Assert.False(user.IsMatchingGame);
                Assert.Equal(123456, TSingleton<selneRo.RemoteScript.DataMgr.RemoteDataMgr>.GetInstance().CombatLoginSign);
            }
            finally
            {
                user.IsMatchingGame = false;
                TSingleton<RemoteManager>.GetInstance().WaitReconnectCombat = false;
            }
        }

        // A speed login (an account the server made) keeps the account name for the next login, and
        // not its password.
        [Fact]
        public void SpeedLoginKeepsTheNameAndNotThePassword()
        {
            string name = PlayerPrefs.GetString(GlobalDefine.GAME_USER_NAME_STRING, string.Empty);
            BaseStructSend send = new BaseStructSend(1, 0);
            send.WriteFixedString("speedy", 32);
            send.WriteFixedString("secret", 64);
            byte[] bytes = (byte[])send.packge(null, 0).Clone();
            List<BaseStructRev> got = new List<BaseStructRev>();
            RemoteManager.SplitPackage(bytes, 0, bytes.Length, null, got);
            try
            {
                SpeedLoginRev login = new SpeedLoginRev();
                Assert.True(login.Read(got[0]));
                login.Invoke();
                Assert.Equal("speedy", PlayerPrefs.GetString(GlobalDefine.GAME_USER_NAME_STRING, string.Empty));
                Assert.Equal(string.Empty, PlayerPrefs.GetString(GlobalDefine.GAME_USER_PSD_STRING, string.Empty));
            }
            finally
            {
                PlayerPrefs.SetString(GlobalDefine.GAME_USER_NAME_STRING, name);
            }
        }
    }
}
