/*
 * Runs the pre-battle loading panel. On start it fills one row per player for each of the two
 * teams from the combat team data, plays an entry animation chosen by the player-number mode, and
 * attaches per-character progress callbacks that raise each row's fill sprite. Update adds a
 * time-based minimum to every bar, capped at 95% of the two-minute wait, so bars keep moving even
 * without progress reports. When LevelInfoManager's m_AllLoaded turns true, Finish waits one
 * second, raises BattleLoadingEnd and destroys the whole NGUI root, and OnDestroy then detaches
 * the listeners registered earlier. In remote mode a prompt appears on combat timeout, and its
 * button restarts the server connection.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using selneRo.GameLogic;
using selneRo.GameLogic.UILogic;
using selneRo.RemoteScript;
using selneRo.Project.Assets.Scripts.RemoteScript;
using selneRo.Project.Assets.Scripts.DataManager.Combat;
using selneRo.Project.Assets.Scripts.DataManager.CharactorData;
using selneRo.Project.Assets.Scripts.LevelScript.LevelConfig;
using selneRo.Project.Assets.Scripts.LevelScript.LevelUtility;
using selneRo.Project.Assets.Scripts.DataManager;
using xGameData.Charactor.ConcreteCharactor.DynamicCharactor;
using selneRo.Project.Assets.Scripts.UIDataManager;
using selneRo.Project.Assets.Scripts.GameStates;
using xGameUtility;
using UILogicEvtDef = selneRo.GameLogic.UILogic.UILogicEventDefine.EUILogicEvent;

namespace selneRo.Project.UIScript
{ 
    /// <summary>
    /// ObjInstance holds the GameObject of the live panel, so a second panel created while it is
    /// set removes its own GameObject in Awake.
    /// </summary>
    public class BattleLoading : NGUIBasePanel
    {
        const int TeamPlayersMaxNum = 5;


        /// <summary>
        /// Per-row widgets for the player's team, indexed by team slot 0 to 4. Awake replaces each
        /// of these arrays with the one on an XDataBattleLoading component on the same GameObject
        /// when that component exists.
        /// </summary>
        [@HideInInspector]
        public GameObject[] objPlayerTeamInfo = new GameObject[TeamPlayersMaxNum];
        [@HideInInspector]
        public UILabel[] lbPlayerTeamHeroName = new UILabel[TeamPlayersMaxNum];
        [@HideInInspector]
        public UITexture[] texPlayerTeamHeroPic = new UITexture[TeamPlayersMaxNum];
        [@HideInInspector]
        public UILabel[] lbPlayerTeamCharName = new UILabel[TeamPlayersMaxNum];
        [@HideInInspector]
        public UITexture[] texPlayerTeamCharIcon = new UITexture[TeamPlayersMaxNum];
        [@HideInInspector]
        public UITexture[] texPlayerTeamHeadFrame = new UITexture[TeamPlayersMaxNum];
        [@HideInInspector]
        public GameObject[] objPlayerTeamFrameEffect = new GameObject[TeamPlayersMaxNum];
        /// <summary>
        /// Filled sprites whose fillAmount, from 0 to 1, shows each row's load progress. After
        /// InitBattleLoadingProgress resets a bar to 0, both the progress callback and the Update
        /// timer only ever raise it.
        /// </summary>
        [@HideInInspector]
        public UISprite[] playerTeamProgress = new UISprite[TeamPlayersMaxNum];
          
        /// <summary>
        /// Enemy-team counterparts of the player-team arrays above, indexed and replaced in the
        /// same way.
        /// </summary>
        [@HideInInspector]
        public GameObject[] objEnemyTeamInfo = new GameObject[TeamPlayersMaxNum];
        [@HideInInspector]
        public UILabel[] lbEnemyTeamHeroName = new UILabel[TeamPlayersMaxNum];
        [@HideInInspector]
        public UITexture[] texEnemyTeamHeroPic = new UITexture[TeamPlayersMaxNum];
        [@HideInInspector]
        public UILabel[] lbEnemyTeamCharName = new UILabel[TeamPlayersMaxNum];
        [@HideInInspector]
        public UITexture[] texEnemyTeamCharIcon = new UITexture[TeamPlayersMaxNum];
        [@HideInInspector]
        public UITexture[] texEnemyTeamHeadFrame = new UITexture[TeamPlayersMaxNum];
        [@HideInInspector]
        public GameObject[] objEnemyTeamFrameEffect = new GameObject[TeamPlayersMaxNum];
        [@HideInInspector]
        public UISprite[] enemyTeamProgress = new UISprite[TeamPlayersMaxNum];

        /// <summary>
        /// Prompt shown on disconnect or timeout. The code looks up the children "Label",
        /// "Animation", "Animation/Content/Label" and "Animation/Content/Button" under it by path,
        /// so its hierarchy must keep those names.
        /// </summary>
        [HideInInspector]
        public GameObject MessageObj;

        /// <summary>
        /// Applied only to the local player's name label, and only on the player team.
        /// </summary>
        [HideInInspector]
        public Color selfNameColor;

        /// <summary>
        /// Plays one of the three clips below by name; PlayerEnterAnim also stores it in
        /// LoadingLevelConfig.loadingAnim.
        /// </summary>
        [HideInInspector]
        public Animation enterAnim;

        /// <summary>
        /// Clip names for 1v1, 2v2 and 3v3. Awake overwrites all three from XDataBattleLoading when
        /// that component is present.
        /// </summary>
        public string str_1v1_enterAnim = "HeroLoading1v1Animation";

        public string str_2v2_enterAnim = "HeroLoading2v2Animation";

        public string str_3v3_enterAnim = "HeroLoading3v3Animation";

        //加载等待的最大时间，为2分钟
        const int MaxWaitTime = 2 * 60;

        //加载进度的回调
        private Dictionary<int, UnityAction<int, int>> mLoadingProgressDelegates = new Dictionary<int, UnityAction<int, int>>();
        /// <summary>
        /// Seconds since Start, accumulated in Update. It is divided by MaxWaitTime (120) to give
        /// the minimum fill: 60 s gives 0.5, and anything past 114 s is capped at 0.95.
        /// </summary>
        float m_lastTime = 0;

        Transform TransCached;

        /// <summary>
        /// Set to this panel's GameObject in Awake and cleared in OnDestroy, so a non-null value
        /// means a loading panel is live.
        /// </summary>
        public static GameObject ObjInstance { get; private set; }

        /// <summary>
        /// Copies the widget references and clip names from an XDataBattleLoading component, if
        /// there is one, before base.Awake runs, so base setup and every later method see those
        /// arrays. The component's enabled state is copied onto this one too.
        /// </summary>
        protected override void Awake()
        {
            XDataBattleLoading xDataBattleLoading = this.gameObject.GetComponent<XDataBattleLoading>();
            if (null != xDataBattleLoading)
            {
                this.enabled = xDataBattleLoading.enabled;

                objPlayerTeamInfo = xDataBattleLoading.objPlayerTeamInfo;
                lbPlayerTeamHeroName = xDataBattleLoading.lbPlayerTeamHeroName;
                texPlayerTeamHeroPic = xDataBattleLoading.texPlayerTeamHeroPic;
                lbPlayerTeamCharName = xDataBattleLoading.lbPlayerTeamCharName;
                texPlayerTeamCharIcon = xDataBattleLoading.texPlayerTeamCharIcon;
                texPlayerTeamHeadFrame = xDataBattleLoading.texPlayerTeamHeadFrame;
                objPlayerTeamFrameEffect = xDataBattleLoading.objPlayerTeamFrameEffect;
                playerTeamProgress = xDataBattleLoading.playerTeamProgress;

                objEnemyTeamInfo = xDataBattleLoading.objEnemyTeamInfo;
                lbEnemyTeamHeroName = xDataBattleLoading.lbEnemyTeamHeroName;
                texEnemyTeamHeroPic = xDataBattleLoading.texEnemyTeamHeroPic;
                lbEnemyTeamCharName = xDataBattleLoading.lbEnemyTeamCharName;
                texEnemyTeamCharIcon = xDataBattleLoading.texEnemyTeamCharIcon;
                texEnemyTeamHeadFrame = xDataBattleLoading.texEnemyTeamHeadFrame;
                objEnemyTeamFrameEffect = xDataBattleLoading.objEnemyTeamFrameEffect;
                enemyTeamProgress = xDataBattleLoading.enemyTeamProgress;

                MessageObj = xDataBattleLoading.MessageObj;
                selfNameColor = xDataBattleLoading.selfNameColor;
                enterAnim = xDataBattleLoading.enterAnim;

                str_1v1_enterAnim = xDataBattleLoading.str_1v1_enterAnim;

                str_2v2_enterAnim = xDataBattleLoading.str_2v2_enterAnim;

                str_3v3_enterAnim = xDataBattleLoading.str_3v3_enterAnim;
            }

            base.Awake();

            // A loading panel is already registered, so this new one destroys its own GameObject.
            if (ObjInstance != null)
            {
                GameObject.Destroy(gameObject);
            }

            TransCached = this.transform;
            ObjInstance = gameObject;

            //降低帧率
            Application.targetFrameRate = 35;
        }

        /// <summary>
        /// Registers the all-loaded and combat-report listeners. Then, for campaign levels, it
        /// marks the other players as loaded; in remote mode it instead listens for timeout and
        /// connection success. Only after that does it build the rows and play the entry animation.
        /// Every listener added here has a matching removal in OnDestroy or
        /// RemoveLoadingProgressListeners.
        /// </summary>
        void Start()
        {
            //界面进度条前移
            transform.localPosition += Vector3.back * 50;

            //Loading完成或失败的处理
            TSingleton<LevelInfoManager>.GetInstance().m_AllLoaded.AddListener(_OnLoadingEnd);

            //㠖异步回来的数据有的时候在显示之前
            {
                // In campaign levels, every character except the local one has its progress value
                // set to 100 before the rows are built, so only the local character's progress is
                // left to be reported.
                if (TSingleton<CombatDataRemoteManager>.GetInstance().MapMode == CombatMapMode.CampaignLevel)
                {
                    foreach (int key in TSingleton<LevelInfoManager>.GetInstance().m_AllPlayersLoadingProgress.Keys)
                    {
                        if (key != TSingleton<UserData>.GetInstance().charId)
                            TSingleton<LevelInfoManager>.GetInstance().m_AllPlayersLoadingProgress[key].Value = 100;
                    }
                }
                else if (TSingleton<CombatDataRemoteManager>.GetInstance().comBatModel == CombatModel.Remote)
                {
                    //强制爆破的值
                    TSingleton<UILogicManager>.GetInstance().AddEventListener(UILogicEvtDef.E_NOTIFY_HP_TIMEOUT, OnCombatTimeOut);
                    //remote时的连接成功
                    TSingleton<UILogicManager>.GetInstance().AddEventListener(UILogicEvtDef.E_CONNECT_COMBATSERVER_SUCCESS, _OnConnectCombatSuccess);
                }
            }

            //Loading完成或失败的处理
            TSingleton<LevelEventManager>.GetInstance().AddEventListener("ELE_SERVER_NOTIFY_COMBAT_REPORTER", OnCombatEndReport);

            // Building the rows also registers the per-character progress callbacks in
            // mLoadingProgressDelegates, so this must run before anything that expects those
            // callbacks.
            InitBattleLoading();

            //处理玩家Loading界面的飞入飞出动画
            PlayerEnterAnim();

            // Connects the prompt's button to OnReConnect only when both the prompt and its
            // "Animation/Content/Button" child exist.
            if (MessageObj != null)
            {
                Transform trans = MessageObj.transform.FindChild("Animation/Content/Button");
                if (trans != null)
                {
                    UIEventListener.Get(trans.gameObject).onClick = OnReConnect;
                }
            }

            // The Update timer counts from zero once Start has finished.
            m_lastTime = 0;
        }

        /// <summary>
        /// Maps the player-number mode to a row count: 1v1 gives 1, 2v2 gives 2, 3v3 gives 3, and
        /// any other mode gives 0. It shows the rows below that count on both sides, hides the
        /// rest, and then fills each shown row for the player team and then the enemy team. For
        /// example, in 2v2 rows 0 and 1 are shown and rows 2 to 4 are hidden.
        /// </summary>
        void InitBattleLoading()
        {
            int loadPlayerNum = 0;

            if (TSingleton<CombatDataRemoteManager>.GetInstance().PlayerNumberMode == CombatPlayerNumberMode.OnePlayervOnePlayer)
            {                
                loadPlayerNum = 1;
            }
            else if (TSingleton<CombatDataRemoteManager>.GetInstance().PlayerNumberMode == CombatPlayerNumberMode.TwoPlayervTwoPlayer)
            {
                loadPlayerNum = 2;
            }
            else if (TSingleton<CombatDataRemoteManager>.GetInstance().PlayerNumberMode == CombatPlayerNumberMode.ThreePlayervThreePlayer)
            {
                loadPlayerNum = 3;
            }

            for (int index = 0; index < TeamPlayersMaxNum; ++index)
            {
                bool active = (index < loadPlayerNum)?true:false;
                // Unity's object truth test skips slots that are unassigned or already destroyed.
                if (objPlayerTeamInfo[index])
                {
                    objPlayerTeamInfo[index].SetActive(active);
                }

                if (objEnemyTeamInfo[index])
                {
                    objEnemyTeamInfo[index].SetActive(active);
                }
            }
            
            for (int index = 0; index < loadPlayerNum; ++index)
            { 
                InitPlayerInfo(TSingleton<LevelInfoManager>.GetInstance().PlayerTeamID, index);
                InitPlayerInfo(TSingleton<LevelInfoManager>.GetInstance().EnmyTeamID, index);
            }
        }

        /// <summary>
        /// Fills one row of the given team from its CombatTeamInfo: hero name and skin body
        /// texture, character name and icon, and head frame, then attaches progress tracking. It
        /// returns quietly when the index is outside 0 to 4, the team lookup fails, the team has no
        /// character at that index, or the entry is null.
        /// </summary>
        void InitPlayerInfo(int teamId, int playerIndex)
        {
            //已经没有玩家数据了
            if (playerIndex < 0 || playerIndex >= TeamPlayersMaxNum)
            {
                return;
            }

            CombatTeamInfo teamInfo = null;
            if (!TSingleton<CombatDataRemoteManager>.GetInstance().GetTeamInfo(teamId, out teamInfo))
            {
                return;
            }

            if (teamInfo.teamCharList.Count <= playerIndex)
            {
                return;
            }
            //玩家信息
            CombatCharInfo charInfo = teamInfo.teamCharList[playerIndex];
            if (charInfo == null)
                return;

            string strHeroName = string.Empty;
            int skin_id = 0;
            // The name and skin_id are taken only when the hero's dynamic data is found; otherwise
            // skin_id stays 0 and the error log below fires. heroSkinId keeps the raw skin id for
            // that log, even when the name lookup failed.
            if (null != charInfo.combatHero)
            {
                DynamicCharactorData dynamicCharactorData = TSingleton<DynamicCharactorDataMgr>.GetInstance().GetData(charInfo.combatHero.hero_id);
                if (dynamicCharactorData != null)
                {
                    strHeroName = dynamicCharactorData.Name;
                    skin_id = charInfo.combatHero.heroSkin_id;
                }
            }
            int heroSkinId = (null != charInfo.combatHero) ? charInfo.combatHero.heroSkin_id : 0;

            string charName = charInfo.charName;
            int charframe = charInfo.HeadFrame;
            // For the local player, the head frame comes from the frame currently in use in
            // UserData rather than from the combat data.
            if (TSingleton<UserData>.GetInstance().charId == charInfo.charId)
            {
                charframe = TSingleton<UserData>.GetInstance().ShapeFrameData.UsingHeadFrame.Value;
            }
            if (teamId == TSingleton<LevelInfoManager>.GetInstance().PlayerTeamID)
            {
                if (lbPlayerTeamHeroName[playerIndex])
                {
                    lbPlayerTeamHeroName[playerIndex].text = strHeroName;
                }
                // The texture is delivered through a callback. The slot is checked again inside
                // the callback, so a missing or destroyed texture widget is skipped.
                HeroPictureManager.Instance.GetHeroSkinLoadingBody(skin_id, (Texture2D tex) => 
                {
                    if (texPlayerTeamHeroPic != null && texPlayerTeamHeroPic[playerIndex])
                    {
                        texPlayerTeamHeroPic[playerIndex].mainTexture = tex;
                    }
                });
                //如果没有英雄贴图
                if (null == texPlayerTeamHeroPic[playerIndex])
                {
                    Debug.LogError(UIHelper.getString(251));
                }
                //skin_id id 读取失败
                if (skin_id == 0)
                {
                    Debug.LogError(UIHelper.getString(252) + strHeroName + "，skin_id = " + heroSkinId);
                }

                if (lbPlayerTeamCharName[playerIndex])
                {
                    lbPlayerTeamCharName[playerIndex].text = charName;
                    // Only on the player team is the local player's name recolored.
                    if(charInfo.charId == TSingleton<UserData>.GetInstance().charId)
                    {
                        lbPlayerTeamCharName[playerIndex].color = selfNameColor;
                    }
                }

                // The icon callback ignores its argument and fetches the texture again through the
                // two-argument GetCharIcon overload.
                TSingleton<SummonerIconMgr>.GetInstance().GetCharIcon(charInfo.ServerID, charInfo.CharIcon,
                  (param) =>
                  {
                      if (texPlayerTeamCharIcon[playerIndex])
                      {
                          texPlayerTeamCharIcon[playerIndex].mainTexture = TSingleton<SummonerIconMgr>.GetInstance().GetCharIcon(charInfo.ServerID, charInfo.CharIcon);
                      }
                  });

                ShapeFrameDisplay.ShowFrameInfo(new ShapeFrameDisplay.Param { texHeadFrame = texPlayerTeamHeadFrame[playerIndex], objEffectRoot = objPlayerTeamFrameEffect[playerIndex] }, charframe);
            }
            else if (teamId == TSingleton<LevelInfoManager>.GetInstance().EnmyTeamID)
            {
                // Mirrors the player-team branch using the enemy arrays, except that the character
                // name is never recolored.
                if (lbEnemyTeamHeroName[playerIndex])
                {
                    lbEnemyTeamHeroName[playerIndex].text = strHeroName;
                }
                HeroPictureManager.Instance.GetHeroSkinLoadingBody(skin_id, (Texture2D tex) =>
                {
                    if (texEnemyTeamHeroPic != null && texEnemyTeamHeroPic[playerIndex])
                    {
                        texEnemyTeamHeroPic[playerIndex].mainTexture = tex;
                    }
                });
                //如果没有英雄贴图
                if (null == texEnemyTeamHeroPic[playerIndex])
                {
                    Debug.LogError(UIHelper.getString(251));
                }
                //skin_id id 读取失败
                if (skin_id == 0)
                {
                    Debug.LogError(UIHelper.getString(252) + strHeroName + "，skin_id = " + heroSkinId);
                }

                if (lbEnemyTeamCharName[playerIndex])
                {
                    lbEnemyTeamCharName[playerIndex].text = charName;
                }

                TSingleton<SummonerIconMgr>.GetInstance().GetCharIcon(charInfo.ServerID, charInfo.CharIcon,
                  (param) =>
                  {
                      if (texEnemyTeamCharIcon[playerIndex])
                      {
                          texEnemyTeamCharIcon[playerIndex].mainTexture = TSingleton<SummonerIconMgr>.GetInstance().GetCharIcon(charInfo.ServerID, charInfo.CharIcon);
                      }
                  });

                ShapeFrameDisplay.ShowFrameInfo(new ShapeFrameDisplay.Param { texHeadFrame = texEnemyTeamHeadFrame[playerIndex], objEffectRoot = objEnemyTeamFrameEffect[playerIndex] }, charframe);
            }

            // Progress tracking is attached after either branch, using the character's id as the
            // key.
            InitBattleLoadingProgress(teamId,playerIndex,charInfo.charId);
        }

        /// <summary>
        /// Resets the row's fill to 0. When LevelInfoManager has a progress entry for the
        /// character, it stores a callback in mLoadingProgressDelegates under charId and subscribes
        /// it. The local player's callback listens to m_BattleInitRate, and every other player's
        /// listens to their own m_AllPlayersLoadingProgress entry. Keeping the delegate in the
        /// dictionary lets RemoveLoadingProgressListeners unsubscribe that same instance later.
        /// </summary>
        void InitBattleLoadingProgress(int teamId, int playerIndex,int charId)
        {
            if (playerIndex < 0 || playerIndex >= TeamPlayersMaxNum)
            {
                return;
            }

            UISprite filledSprite = null;
            UITexture playerHead = null;

            if (teamId == TSingleton<LevelInfoManager>.GetInstance().PlayerTeamID)
            {
                filledSprite = playerTeamProgress[playerIndex];
                playerHead = texPlayerTeamCharIcon[playerIndex];
            }
            else if (teamId == TSingleton<LevelInfoManager>.GetInstance().EnmyTeamID)
            {
                filledSprite = enemyTeamProgress[playerIndex];
                playerHead = texEnemyTeamCharIcon[playerIndex];
            }
            filledSprite.fillAmount = 0;

            if (TSingleton<LevelInfoManager>.GetInstance().m_AllPlayersLoadingProgress.ContainsKey(charId))
            {
                // Progress values are percentages: cur 40 gives fillAmount 0.4, but the fill is
                // only raised, so a bar already at 0.5 from the Update timer stays at 0.5. At 100
                // the head icon is tinted white. For the local player in a campaign level, 100
                // also sets m_AllLoaded to true, which starts Finish through _OnLoadingEnd.
                mLoadingProgressDelegates.Add(charId, (cur, last) =>
                {
                    if (filledSprite && filledSprite.fillAmount < (cur / 100f))
                    {
                        filledSprite.fillAmount = cur / 100f;
                    }
                    if (cur >= 100 && playerHead)
                    {
                        playerHead.color = Color.white;
                    }

                    if (charId == TSingleton<UserData>.GetInstance().charId)
                    {
                        if (cur >= 100)
                        {
                            if (TSingleton<CombatDataRemoteManager>.GetInstance().MapMode == CombatMapMode.CampaignLevel)
                            {
                                TSingleton<LevelInfoManager>.GetInstance().m_AllLoaded.Value = true;
                            }
                        }
                    }
                });
                //监听玩家自己
                if (charId == TSingleton<UserData>.GetInstance().charId)
                {
                    TSingleton<LevelInfoManager>.GetInstance().m_BattleInitRate.AddListener(mLoadingProgressDelegates[charId]);
                }
                else
                {
                    TSingleton<LevelInfoManager>.GetInstance().m_AllPlayersLoadingProgress[charId].AddListener(mLoadingProgressDelegates[charId]);
                }
            }
        }

        /// <summary>
        /// Unsubscribes the remote-mode UILogic handlers and the stored progress callbacks, taking
        /// each callback off the source it was attached to in InitBattleLoadingProgress.
        /// </summary>
        void RemoveLoadingProgressListeners()
        {
            if (TSingleton<CombatDataRemoteManager>.GetInstance().comBatModel == CombatModel.Remote)
            {
                TSingleton<UILogicManager>.GetInstance().RemoveEventListener(UILogicEvtDef.E_NOTIFY_HP_TIMEOUT, OnCombatTimeOut);
                TSingleton<UILogicManager>.GetInstance().RemoveEventListener(UILogicEvtDef.E_CONNECT_COMBATSERVER_SUCCESS, _OnConnectCombatSuccess);
            }
            if (mLoadingProgressDelegates.ContainsKey(TSingleton<UserData>.GetInstance().charId))
            {
                TSingleton<LevelInfoManager>.GetInstance().m_BattleInitRate.RemoveListener(mLoadingProgressDelegates[TSingleton<UserData>.GetInstance().charId]);
            }
            foreach (var i in TSingleton<LevelInfoManager>.GetInstance().m_AllPlayersLoadingProgress)
            {
                if (mLoadingProgressDelegates.ContainsKey(i.Key))
                {
                    // Other players' callbacks were added to their own progress entry, so that is
                    // where they are removed.
                    i.Value.RemoveListener(mLoadingProgressDelegates[i.Key]);
                }
            }
        }

        /// <summary>
        /// 处理玩家Loading界面的飞入飞出动画
        /// </summary>
        void PlayerEnterAnim()
        {
            // Does nothing without an Animation. Otherwise it publishes the Animation to
            // LoadingLevelConfig and plays the clip for the current mode; any other mode plays no
            // clip.
            if(enterAnim)
            {
                LoadingLevelConfig.loadingAnim = enterAnim;
                if (TSingleton<CombatDataRemoteManager>.GetInstance().PlayerNumberMode == CombatPlayerNumberMode.OnePlayervOnePlayer)
                {
                    enterAnim.Play(str_1v1_enterAnim);
                }
                else if (TSingleton<CombatDataRemoteManager>.GetInstance().PlayerNumberMode == CombatPlayerNumberMode.TwoPlayervTwoPlayer)
                {
                    enterAnim.Play(str_2v2_enterAnim);
                }
                else if (TSingleton<CombatDataRemoteManager>.GetInstance().PlayerNumberMode == CombatPlayerNumberMode.ThreePlayervThreePlayer)
                {
                    enterAnim.Play(str_3v3_enterAnim);
                }
            }            
        }

        /// <summary>
        /// 战斗连接断开
        /// </summary>
        /// <param name="param"></param>
        virtual protected void OnDisconnect(System.Object param)
        {
            // param must be a boxed SocketManagerType, and only the combat socket is handled. The
            // prompt's "Label" text depends on whether BServerStart is set.
            if ((SocketManagerType)param == SocketManagerType.SocketManagerType_Combat)
            {
                if (MessageObj != null)
                {
                    MessageObj.SetActive(true);

                    if (TSingleton<LevelInfoManager>.GetInstance().BServerStart == true)
                    {
                        MessageObj.transform.FindChild("Label").GetComponent<UILabel>().text = UIHelper.getString(253);
                    }
                    else
                    {
                        MessageObj.transform.FindChild("Label").GetComponent<UILabel>().text = UIHelper.getString(254);
                    }
                }
            }
        }

        /// <summary>
        /// 战斗连接超时
        /// </summary>
        /// <param name="param"></param>
        private void OnCombatTimeOut(System.Object param)
        {
            //如果战斗已经开始
            if (TSingleton<LevelInfoManager>.GetInstance().BServerStart == true && TSingleton<LevelInfoManager>.GetInstance().m_BattleInitRate.Value< 100)
            {
                //继续重连
                TSingleton<RemoteManager>.GetInstance().BWaitCHeart = false;
            }
            else
            {
                // Reached when the server has not started or local loading has already hit 100.
                // The prompt is shown with its button clickable, PromptAnimation plays, and the
                // timeout text is set. When the server has started but loading is below 100, the
                // branch above clears BWaitCHeart instead and no prompt appears.
                if (MessageObj != null)
                {
                    MessageObj.SetActive(true);

                    Transform bt = MessageObj.transform.FindChild("Animation/Content/Button");
                    if (bt != null)
                    {
                        // OnReConnect disables this collider when the button is pressed, so it is
                        // turned back on whenever the prompt reappears.
                        bt.GetComponent<Collider>().enabled = true;
                    }

                    MessageObj.transform.FindChild("Animation").animation.Play("PromptAnimation");

                    MessageObj.transform.FindChild("Animation/Content/Label").GetComponent<UILabel>().text = UIHelper.getString(255);
                }
            }
        }

        /// <summary>
        /// Hides the gray loading panel if one exists and stops this panel's coroutines, which
        /// cancels a pending DelayHideLoading and its follow-up OnCombatTimeOut call. BWaitCHeart
        /// is cleared in either case.
        /// </summary>
        private void _OnConnectCombatSuccess(System.Object param)
        {
            if (PlayerUIManager.UIManager.Instance.GetPanelWithType<LoadingGrayPanel>()!=null)
            {
                PlayerUIManager.UIManager.Instance.GetPanel<LoadingGrayPanel>(string.Empty).Hide();
                StopAllCoroutines();
            }
            TSingleton<RemoteManager>.GetInstance().BWaitCHeart = false;
        }

        /// <summary>
        /// 强制最大值
        /// </summary>
        /// <param name="param"></param>
        virtual protected void OnTimeOut(System.Object param)
        {
            // Shows the prompt with the timeout text written to its top-level "Label" child,
            // whereas OnCombatTimeOut writes to "Animation/Content/Label".
            if (MessageObj != null)
            {
                MessageObj.SetActive(true);
                MessageObj.transform.FindChild("Label").GetComponent<UILabel>().text = UIHelper.getString(255);
            }
        }

        /// <summary>
        /// Disables the button, disposes the RemoteManager and reconnects to the game server, shows
        /// the gray loading panel, schedules DelayHideLoading for 3 seconds later, and plays
        /// PromptBackAnimation. MessageObj is used before its null check; Start only attaches this
        /// handler when MessageObj exists.
        /// </summary>
        void OnReConnect(GameObject go)
        {
            Transform bt = MessageObj.transform.FindChild("Animation/Content/Button");
            if ( bt!= null)
            {
                bt.GetComponent<Collider>().enabled = false;
            }
            
            TSingleton<RemoteManager>.GetInstance().Dispose();
            TSingleton<RemoteManager>.GetInstance().ReConnectGameServer();

            PlayerUIManager.UIManager.Instance.GetPanel<LoadingGrayPanel>(UIDefine.LoadingGrayPanel).Show();
            StartCoroutine(DelayHideLoading(3.0f));
            
            if (MessageObj != null)
            {
                MessageObj.transform.FindChild("Animation").animation.Play("PromptBackAnimation");
            }
        }

        /// <summary>
        /// After t seconds, hides the gray panel and runs OnCombatTimeOut again. That call either
        /// clears BWaitCHeart or brings the prompt back with its button enabled.
        /// _OnConnectCombatSuccess stops this coroutine if the connection succeeds first.
        /// </summary>
        IEnumerator DelayHideLoading(float t)
        {
            yield return new WaitForSeconds(t);
            PlayerUIManager.UIManager.Instance.GetPanel<LoadingGrayPanel>(string.Empty).Hide();
            OnCombatTimeOut(null);
        }

        /// <summary>
        /// Sets a time-based minimum fill for every bar in both arrays: prop is elapsed seconds
        /// divided by 120, capped at 0.95. For example, after 30 s every bar shows at least 0.25.
        /// Because of the cap, only reported progress can fill a bar completely.
        /// </summary>
        void Update()
        {
            m_lastTime += Time.deltaTime;
            float prop = m_lastTime / MaxWaitTime;
            if (prop > 0.95f)
            {
                prop = 0.95f;
            }

            for (int i = 0; i < playerTeamProgress.Length; i++)
            {
                if (playerTeamProgress[i] != null && playerTeamProgress[i].fillAmount < prop)
                {
                    playerTeamProgress[i].fillAmount = prop;
                }
            }

            for (int i = 0; i < enemyTeamProgress.Length; i++)
            {
                if (enemyTeamProgress[i] != null && enemyTeamProgress[i].fillAmount < prop)
                {
                    enemyTeamProgress[i].fillAmount = prop;
                }
            }

            // When the loaded scene is GameHallScene, the panel's entire NGUI root is destroyed,
            // not just this panel.
            if (Application.loadedLevelName == "GameHallScene")
            {
                GameObject p = NGUITools.GetRoot(this.gameObject);
                GameObject.Destroy(p);
            }
        }

        /// <summary>
        /// Listener on m_AllLoaded, called with the current and previous values. Only a current
        /// value of true finishes loading; false is ignored.
        /// </summary>
        void _OnLoadingEnd(bool bCur, bool bLast)
        {
            if (bCur)
            {
                _FinishAll();
            }
        }

        void _FinishAll()
        {
            StartCoroutine(Finish());
        }

        /// <summary>
        /// Waits one second, raises BattleLoadingEnd, then destroys the NGUI root containing the
        /// panel, which runs OnDestroy and its listener cleanup.
        /// </summary>
        IEnumerator Finish()
        {
            yield return new WaitForSeconds(1.0f);

            //退场
            UIEventManager.Instance.RaiseEvent(UIEventDefine.NormalEvent.BattleLoadingEnd, null);
            //要销毁Loading界面
            GameObject p = NGUITools.GetRoot(this.gameObject);
            GameObject.Destroy(p);
        }

        /// <summary>
        /// Clears ObjInstance so a later panel can register, then removes the listeners added in
        /// Start and InitBattleLoadingProgress, so the shared managers stop calling into a
        /// destroyed panel.
        /// </summary>
        override protected void OnDestroy()
        {
            ObjInstance = null;

            base.OnDestroy();
            TSingleton<LevelInfoManager>.GetInstance().m_AllLoaded.RemoveListener(_OnLoadingEnd);
            TSingleton<LevelEventManager>.GetInstance().RemoveEventListener("ELE_SERVER_NOTIFY_COMBAT_REPORTER", OnCombatEndReport);
            RemoveLoadingProgressListeners();
           
        }

        /// <summary>
        /// A combat report arriving during loading sets LoadingLevelConfig.to_view to Joinning and
        /// switches the game state to Waiting.
        /// </summary>
        private void OnCombatEndReport(object raiser, System.EventArgs e)
        {
            LoadingLevelConfig.to_view = GameState.Joinning;
            TSingleton<GameStateManager>.GetInstance().ChangeState(GameState.Waiting);
        }
    }//~class
}
