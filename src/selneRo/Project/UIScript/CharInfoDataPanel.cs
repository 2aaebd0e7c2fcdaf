/*
 * Character profile page that shows the player's icon, head frame, name, honor progress, battle
 * totals and most-used heroes, and lets the player rename the character. The first Show runs _Init
 * once: it looks up child widgets by fixed paths and then registers callbacks on battle info, user
 * data and UI logic events. Every Show then requests fresh battle info and redraws from cached
 * data, and later changes arrive through the registered callbacks. Renaming is a chain. A click
 * opens the input panel, then the name is validated locally and the cost is read from a Lua
 * function. After the player confirms, a request event is raised and the result event is parsed to
 * update the stored name. Show and Hide play enter and exit clips, and Hide delays the real hide
 * until the exit clip has played.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using xGameUtility;
using selneRo.DataManager.HonorData;
using selneRo.GameLogic.Others.CharactorInfoSystem;
using selneRo.GameLogic.Others;
using selneRo.RemoteScript;
using selneRo.GameLogic.UILogic;
using selneRo.Project.Helper;
using selneRo.Project.Assets.Scripts.DataManager.Error;
using UserData = selneRo.Project.Assets.Scripts.DataManager.UserData;

namespace selneRo.Project.UIScript
{
    public class CharInfoDataPanel : NGUIBasePanel
    {
        #region const define
        /// <summary>
        /// Upper limit on the new name's size as measured by UIHelper.GetStringByteCount; a longer
        /// name is rejected before any cost is shown.
        /// </summary>
        const int MaxPlayerNameByteCount = 14;
        #endregion

        #region Fields

        #region lua fields
        /// <summary>
        /// Package path of the Lua script whose global function m_luaFun returns the rename cost.
        /// </summary>
        const string m_PathluaFile = "ChangeName/ChangeName";
        const string m_luaFun = "ChangeNameCost";
        #endregion

        /// <summary>
        /// Set by _Init so that widget lookup and listener registration happen only on the first
        /// Show.
        /// </summary>
        bool _bInit = false;

        // 头像
        UITexture _headFrame = null;
        GameObject _headFrameEffectRoot = null;
        UITexture _texIcon = null;
        UILabel _lbCharName = null;
        UILabel _lbHonor = null;
        UISlider _sliderHonor = null;
        UILabel _lbHonorTitle = null;

        // 右侧属性与状态
        // 战斗信息
        // 总场数
        UILabel _lbTotalTimes = null;
        // 胜利场数
        UILabel _lbWinTimes = null;
        // 胜率
        UILabel _lbWinRate = null;
        UILabel _lbKillHeroNum = null;
        UILabel _lbKillSoldierNum = null;
        UILabel _lbGameTime = null;

        // 常用英雄
        Transform _UsualHeroTransRoot = null;
        GameObject _UsualHeroItem = null;
        GameObject _objNoHeroWarn = null;

        #region NameChange
        GameObject _objChangeName = null;
        #endregion

        #endregion

        #region Field
        PlayerHonorData m_HonorData = null;

        CharBattleInfo m_BattleInfo = null;

        /// <summary>
        /// Taken from this object's animation in _InitComponent, so it stays null until the first
        /// Show has run _Init.
        /// </summary>
        Animation mAnimation = null;
        /// <summary>
        /// Holds the submitted name between _OnSubmitNewName and the confirmation callback
        /// _RequestChangeName, which sends it.
        /// </summary>
        string strNewName = string.Empty;

        string EnterAnimation = "DataAnimation";
        string ExitAnimation = "DataBackAnimation";
        #endregion

        /// <summary>
        /// Reused buffer of heroes with a positive use time; _UsedHeroList clears and refills it on
        /// every update.
        /// </summary>
        private List<UsedHeroData> realList = new List<UsedHeroData>();

        #region Mono func
        protected override void Awake()
        {
            // Only the enabled flag is copied from XDataCharInfoDataPanel; widgets are found later
            // by path in _InitComponent.
            XDataCharInfoDataPanel data = GetComponent<XDataCharInfoDataPanel>();
            if (data != null)
            {
                this.enabled = data.enabled;
            }
            base.Awake();
        }
        public override void Show()
        {
            // Cancels a pending _DelayHide so that a panel reopened during its exit clip is not
            // hidden when the old delay ends.
            StopAllCoroutines();
            if (mAnimation != null && mAnimation.IsPlaying(ExitAnimation))
            {
                mAnimation.Stop(ExitAnimation);
            }

            base.Show();

            // The enter clip starts only if no clip is playing. On the first Show mAnimation is
            // still null here because _Init runs afterwards, so that Show plays no enter clip.
            if (mAnimation != null && !mAnimation.isPlaying)
            {
                UIAnimationHelper.Instance.PlayAnimation(mAnimation, EnterAnimation, true, 1);
            }

            if (!_bInit)
            {
                _Init();
            }

            // Runs on every Show, unlike _Init, so the displayed data is refreshed each time the
            // panel opens.
            _InitWhenShow();
        }
        public override bool Hide()
        {
            // If no clip is playing, the exit clip plays and the real hide waits for it. If a clip
            // is playing, or there is no Animation, the panel hides at once. The method always
            // reports true.
            if (mAnimation != null && !mAnimation.isPlaying)
            {
                UIAnimationHelper.Instance.PlayAnimation(mAnimation, ExitAnimation, true, 1);

                // The coroutine is started by name only while the object is active in the
                // hierarchy, because Unity cannot run coroutines on an inactive object.
                if (gameObject.activeInHierarchy)
                {
                    StartCoroutine("_DelayHide");
                }
            }
            else
            {
                base.Hide();
            }

            return true;
        }

        void _Init()
        {
            // Order matters: _InitComponent stores m_BattleInfo, which _InitListener needs before
            // it can register the battle info callbacks.
            _InitComponent();
            _InitListener();

            _bInit = true;
        }

        void _InitComponent()
        {
            Transform trans = transform;

            mAnimation = animation;

            _headFrame = trans.Find("Right/Content/BaseInfo/Texture_Icon/HeadFrame").GetComponent<UITexture>();
            _headFrameEffectRoot = trans.Find("Right/Content/BaseInfo/Texture_Icon/Effect").gameObject;

            _texIcon = trans.Find("Right/Content/BaseInfo/Texture_Icon").GetComponent<UITexture>();

            
            _objChangeName = trans.Find("Right/Content/BaseInfo/CharName/ChangeName").gameObject;

            _lbCharName = trans.Find("Right/Content/BaseInfo/CharName").GetComponent<UILabel>();
            _lbHonor = trans.Find("Right/Content/BaseInfo/HonorSlider/Label_Honor").GetComponent<UILabel>();
            _sliderHonor = trans.Find("Right/Content/BaseInfo/HonorSlider").GetComponent<UISlider>();
            _lbHonorTitle = trans.Find("Right/Content/BaseInfo/HonorTitle").GetComponent<UILabel>();

            string strTotalInfo = "Right/Content/BattleInfo/AllInfo/";
            _lbTotalTimes = trans.Find(strTotalInfo + "Label_TotalTimes").GetComponent<UILabel>();
            _lbWinTimes = trans.Find(strTotalInfo + "Label_WinTimes").GetComponent<UILabel>();
            _lbWinRate = trans.Find(strTotalInfo + "Label_WinRate").GetComponent<UILabel>();
            _lbKillHeroNum = trans.Find(strTotalInfo + "Label_KillHeroNum").GetComponent<UILabel>();
            _lbKillSoldierNum = trans.Find(strTotalInfo + "Label_KillSoldierNum").GetComponent<UILabel>();
            _lbGameTime = trans.Find(strTotalInfo + "Label_GameTime").GetComponent<UILabel>();

            string strUsualHero = "Right/Content/BattleInfo/UsualHero/ListPanel/";
            _UsualHeroTransRoot = trans.Find(strUsualHero + "Grid");

            string strUsualHeroItem = "UIPrefab/MainInterface/CharInfo/UsualHeroItem";
            // Item prefab that _AddPrefab passes to UIHelper.PreparePrefab when it fills the hero
            // grid.
            _UsualHeroItem = FS.LoadPrefabFromResources(strUsualHeroItem);

            _objNoHeroWarn = trans.Find("Right/Content/BattleInfo/UsualHero/Label_Warn").gameObject;
            // Cached here; _UpdateCharBattleInfo fetches it again from CharInfoSystem each time it
            // runs.
            m_BattleInfo = TSingleton<CharInfoSystem>.GetInstance().CharBattleInformation;

            UIEventListener.Get(_texIcon.gameObject).onClick = _OnClickModifyInfo;
            UIEventListener.Get(_objChangeName).onClick = _OnClickChangeName;
        }

        void _InitListener()
        {
            if (m_BattleInfo != null)
            {
                m_BattleInfo.AddInfoChangedCallback(_UpdateCharBattleInfo);
                m_BattleInfo.AddUseHeroListChangedCallback(_UpdateUsualHeroInfo);
            }

			
			TSingleton<UserData>.GetInstance().ShapeFrameData.UsingHeadFrame.AddListener(_OnUsingHeadFrameChanged);
            TSingleton<UserData>.GetInstance().AddEventListener("USER_DATA_UPDATECHARINFO", _UpdateUserBaseInfo);
            TSingleton<UILogicManager>.GetInstance().AddEventListener(UILogicEventDefine.EUILogicEvent.NotifyChangeNameResult, _OnNotifyChangeNameResult);
            TSingleton<UILogicManager>.GetInstance().AddEventListener(UILogicEventDefine.EUILogicEvent.SendUpdateSummonerIconResult, _OnUpdateSummonerIconResult);
        }
        /// <summary>
        /// Removes the user data and UI logic listeners that _InitListener added, using the same
        /// handlers and event keys.
        /// </summary>
        void Dispose()
        {
            TSingleton<UserData>.GetInstance().ShapeFrameData.UsingHeadFrame.RemoveListener(_OnUsingHeadFrameChanged);
			TSingleton<UserData>.GetInstance().RemoveEventListener("USER_DATA_UPDATECHARINFO", _UpdateUserBaseInfo);

			TSingleton<UILogicManager>.GetInstance().RemoveEventListener(UILogicEventDefine.EUILogicEvent.NotifyChangeNameResult, _OnNotifyChangeNameResult);
            TSingleton<UILogicManager>.GetInstance().RemoveEventListener(UILogicEventDefine.EUILogicEvent.SendUpdateSummonerIconResult, _OnUpdateSummonerIconResult);
        }


		private void _OnUsingHeadFrameChanged(int cur, int last)
		{
			// Only the new frame id is used; the previous one is ignored.
			ShapeFrameDisplay.ShowFrameInfo(new ShapeFrameDisplay.Param(){texHeadFrame = _headFrame, objEffectRoot = _headFrameEffectRoot}, cur);
		}

        IEnumerator _DelayHide()
        {
            if (mAnimation != null)
            {
                // Waits for the full length of the exit clip before calling base.Hide. The
                // coroutine is stopped by StopAllCoroutines if Show is called first.
                float waitTime = animation[ExitAnimation].length;
                yield return new WaitForSeconds(waitTime);
            }
            base.Hide();
        }
        #endregion

        void _OnClickModifyInfo(GameObject go)
        {
            Debug.Log("_OnClickModifyInfo");
            // Switches the main character info panel, found with an empty name, to its modify
            // view.
            PlayerUIManager.UIManager.Instance.GetPanel<CharInfoMainPanel>(string.Empty).ChangeToModifyPanel();
        }

        void _OnClickChangeName(GameObject go)
        {
            // Opens the shared input panel, with _OnSubmitNewName as the callback that runs when
            // the player submits.
            PlayerUIManager.UIManager.Instance.GetPanel<InputPanel>(UIDefine.InputPrefab).Show(
                UIHelper.getString(276),
                UIHelper.getString(126),
                7,
                this._OnSubmitNewName,
                1f);
        }

        void _UpdateUserBaseInfo(object sender, System.EventArgs param)
        {
            // update header
            if (_texIcon)
            {
                // serverId and charHead are captured before the request so that the callback below
                // fetches the icon for the values current at request time.
                int serverId = TSingleton<selneRo.Project.Assets.Scripts.DataManager.UserData>.GetInstance().serverId;
                int charHead = TSingleton<selneRo.Project.Assets.Scripts.DataManager.UserData>.GetInstance().charHead;

                TSingleton<SummonerIconMgr>.GetInstance().GetCharIcon(serverId, TSingleton<selneRo.Project.Assets.Scripts.DataManager.UserData>.GetInstance().charHead, (obj) =>
                {
                    // The callback runs later, so it checks _texIcon again before reading the icon
                    // now held by SummonerIconMgr.
                    if (_texIcon)
                        _texIcon.mainTexture = TSingleton<SummonerIconMgr>.GetInstance().GetCharIcon(serverId, charHead);
                });
            }

            // update char name
            if (_lbCharName != null)
            {
                _lbCharName.text = string.Format("{0}", TSingleton<selneRo.Project.Assets.Scripts.DataManager.UserData>.GetInstance().charName);
            }

            // Looks the honor level up again from the current honor value and replaces m_HonorData
            // when the result differs. If no level matches, the method returns after the name has
            // already been updated.
            if (m_HonorData == null || m_HonorData != TSingleton<PlayerHonorDataManager>.GetInstance().GetLevelDataByHonorValue(TSingleton<selneRo.Project.Assets.Scripts.DataManager.UserData>.GetInstance().charHonorValue))
            {
                m_HonorData = TSingleton<PlayerHonorDataManager>.GetInstance().GetLevelDataByHonorValue(TSingleton<selneRo.Project.Assets.Scripts.DataManager.UserData>.GetInstance().charHonorValue);
            }

            if (m_HonorData == null)
            {
                return;
            }

            // 经验
            int curValue = TSingleton<selneRo.Project.Assets.Scripts.DataManager.UserData>.GetInstance().charHonorValue;
            int maxValue = m_HonorData.MaxLimitation;
            // The positive max guards the division. Example: honor 150 with a limit of 300 shows
            // "150/300" after string 46 and sets the slider to 0.5.
            if (maxValue > 0)
            {
                if (_lbHonor != null)
                {
                    _lbHonor.text = string.Format("{0} {1}/{2}", UIHelper.getString(46), curValue, maxValue);
                }

                float honorPercent = (curValue * 1.0f) / maxValue;
                if (_sliderHonor != null)
                {
                    _sliderHonor.value = honorPercent;
                }
            }

            if (_lbHonorTitle != null)
            {
                _lbHonorTitle.text = string.Format("{0}", m_HonorData.Title);
            }
        }

        void _UpdateCharBattleInfo(CharBattleInfoType type, int value)
        {
            // Re-reads the battle info object from CharInfoSystem so that the totals read below
            // are current.
            m_BattleInfo = TSingleton<selneRo.GameLogic.Others.CharactorInfoSystem.CharInfoSystem>.GetInstance().CharBattleInformation;

            #region 处理显示区域
            // 总场数
            if (type == CharBattleInfoType.eType_TotalTime)
            {
                int totalGames = m_BattleInfo.AllTotalTime;
                if (_lbTotalTimes != null)
                {
                    _lbTotalTimes.text = string.Format("{0}", totalGames);
                }

                if (_lbWinRate != null)
                {
                    float percent = 0.0f;
                    if (value > 0)
                    {
                        percent = (m_BattleInfo.AllWinTime * 1.0f) / totalGames * 100;
                    }
                    _lbWinRate.text = string.Format("{0}%", percent.ToString("0.0"));
                }
            }
            else if (type == CharBattleInfoType.eType_WinTime)
            {
                int winGames = m_BattleInfo.AllWinTime;
                if (_lbWinTimes != null)
                {
                    _lbWinTimes.text = string.Format("{0}", winGames);
                }

                if (_lbWinRate != null)
                {
                    float percent = 0.0f;
                    if (m_BattleInfo.AllTotalTime > 0)
                    {
                        percent = (winGames * 1.0f) / m_BattleInfo.AllTotalTime * 100;
                    }
                    _lbWinRate.text = string.Format("{0}%", percent.ToString("0.0"));
                }
            }
            else if (type == CharBattleInfoType.eType_KillHero)
            {
                if (_lbKillHeroNum != null)
                {
                    _lbKillHeroNum.text = string.Format("{0}", value);
                }
            }
            else if (type == CharBattleInfoType.eType_KillSoldier)
            {
                if (_lbKillSoldierNum != null)
                {
                    _lbKillSoldierNum.text = string.Format("{0}", value);
                }
            }
            else if (type == CharBattleInfoType.eType_GameTime)
            {
                if (_lbGameTime != null)
                {
                    // The game time value is in seconds and GameTime formats it.
                    _lbGameTime.text = string.Format("{0}", GameTime(value));
                }
            }

            #endregion
        }

        void _UpdateUsualHeroInfo(IList<UsedHeroData> list)
        {
            _UsedHeroList(list);
        }

        void _InitWhenShow()
        {
            // 请求角色战斗信息
            TSingleton<CharInfoSystem>.GetInstance().RequestCharBattleInfo();

            // Passing null sender and args is accepted because the handler ignores both.
            _UpdateUserBaseInfo(null, null);

            _ShowCharBattleInfo(m_BattleInfo);
        }

        void _ShowCharBattleInfo(CharBattleInfo info)
        {
            if (info != null)
            {
                int allTotalTimes = info.AllTotalTime;
                int allWinTimes = info.AllWinTime;

                // 总场数
                if (_lbTotalTimes != null)
                {
                    _lbTotalTimes.text = string.Format("{0}", allTotalTimes);
                }

                if (_lbWinTimes != null)
                {
                    _lbWinTimes.text = string.Format("{0}", allWinTimes);
                }

                if (_lbWinRate != null)
                {
                    float percent = 0.0f;
                    if (allTotalTimes > 0)
                    {
                        // Rate stays 0.0 when no games are recorded, so there is no division by
                        // zero.
                        percent = (allWinTimes * 1.0f) / allTotalTimes * 100;
                    }
                    _lbWinRate.text = string.Format("{0}%", percent.ToString("0.0"));
                }

                if (_lbKillHeroNum != null)
                {
                    _lbKillHeroNum.text = string.Format("{0}", info.KillHeroNum);
                }

                if (_lbKillSoldierNum != null)
                {
                    _lbKillSoldierNum.text = string.Format("{0}", info.KillSoldierNum);
                }

                if (_lbGameTime != null)
                {
                    _lbGameTime.text = string.Format("{0}", GameTime(info.GameTime));
                }

                // Passes the hero list through the same filtering path used by the hero list
                // change callback.
                _UsedHeroList(info.UseHeroList);
            }
        }
        void _OnUpdateSummonerIconResult(object param)
        {
            // Icon change results are handled by redrawing the whole base info block, which
            // fetches the icon again.
            _UpdateUserBaseInfo(null, null);
        }


        void _OnSubmitNewName()
        {
            // Hides the input panel before checking the name. Any error message or confirmation
            // therefore replaces the input rather than sitting above it.
            PlayerUIManager.UIManager.Instance.GetPanel<InputPanel>(UIDefine.InputPrefab).Hide();

            // Reads the text that InputPanel keeps in its static InputContent.
            strNewName = InputPanel.InputContent;

            //名字没有修改
            if (strNewName == TSingleton<selneRo.Project.Assets.Scripts.DataManager.UserData>.GetInstance().charName)
                return;

            //名字为空
            if (string.IsNullOrEmpty(strNewName))
            {
                PlayerUIManager.UIManager.Instance.GetPanel<MessageOKPanel>(UIDefine.MessageOKPrefab).ShowMessage(UIHelper.getString(278), MessageTipType.Default);
                return;
            }

            //名字超长
            if (UIHelper.GetStringByteCount(strNewName) > MaxPlayerNameByteCount)
            {
                PlayerUIManager.UIManager.Instance.GetPanel<MessageOKPanel>(UIDefine.MessageOKPrefab).ShowMessage(UIHelper.getString(279), MessageTipType.Default);
                return;
            }

            // The cost is requested for the NAME_TOKEN type with a change count of 0. If the
            // confirmation is accepted, _RequestChangeName sends strNewName.
            int type = (int)ChangeSummonerNameSystem.ChangeNameType.NAME_TOKEN;
            int changeCount = 0;
            int cost = _GetChangeNameCost(type, changeCount);
            string strMessage = _GetChangeNameCostMessage(changeCount, SpecialCharDefine.LittleDiamondIcon, cost);
            PlayerUIManager.UIManager.Instance.GetPanel<MessageCheckPanel>(UIDefine.MessageCheckPrefab).ShowSpecialMessage(
                strMessage,
                _RequestChangeName,
                null);
        }

        void _RequestChangeName()
        {
            TSingleton<UILogicManager>.GetInstance().RaiseUIEvent(UILogicEventDefine.EUILogicEvent.SendChangeNameRequest, strNewName);
        }

        string _GetChangeNameCostMessage(int changeTime, string specialTag, int cost)
        {
            // UI string 24 is a format string: the currency icon tag fills {0} and the cost fills
            // {1}.
            string str = UIStringHelper.GetUIStringInfo(24);
            return string.Format(str, specialTag, cost);
        }

        void _OnNotifyChangeNameResult(object param)
        {
            // The result arrives as text: an integer code, a comma, then the new name. For
            // example, "0,Hero" stores "Hero" as the name, raises USER_DATA_UPDATECHARINFO so that
            // _UpdateUserBaseInfo redraws, and shows message 280.
            string strRecv = (string)param;

            int iTotalCount = strRecv.Length;

            int iIndex = strRecv.IndexOf(',');
            // Only the text before the first comma is parsed as the code, so a name that contains
            // commas is kept whole.
            string strResult = strRecv.Substring(0, iIndex);
            int iResult = System.Convert.ToInt32(strResult);
            if (iResult == 0)
            {
                int iNameStartIndex = iIndex + 1;
                string strNewName = strRecv.Substring(iNameStartIndex, iTotalCount - iNameStartIndex);

                TSingleton<selneRo.Project.Assets.Scripts.DataManager.UserData>.GetInstance().charName = strNewName;
                TSingleton<selneRo.Project.Assets.Scripts.DataManager.UserData>.GetInstance().RaiseEvent("USER_DATA_UPDATECHARINFO", null, null);

                PlayerUIManager.UIManager.Instance.GetPanel<MessageOKPanel>(UIDefine.MessageOKPrefab).ShowMessage(UIHelper.getString(280), MessageTipType.Default);
            }
            else
            {
                ErrorData data;
                // A non-zero code is shown only if ErrorManager knows it. The charge system's
                // quick-jump error is routed to its own message box event; every other known error
                // shows its description in an OK panel.
                if (TSingleton<ErrorManager>.GetInstance().GetData(iResult, out data))
                {
                    // 说明这个错误时充值礼券仍然不足所以执行跳转
                    if (iResult == TSingleton<selneRo.GameLogic.Others.ChargeSystem.ChargeSystem>.GetInstance().QuickJumpChargeErrorID)
                    {
                        TSingleton<UILogicManager>.GetInstance().RaiseUIEvent(UILogicEventDefine.EUILogicEvent.ShowMessageBox_ForChargeError, data.ErrorDesc);
                    }
                    else
                    {
                        string strMsg = data.ErrorDesc;
                        PlayerUIManager.UIManager.Instance.GetPanel<MessageOKPanel>(UIDefine.MessageOKPrefab).ShowMessage(strMsg, MessageTipType.Default);
                    }
                }
            }
        }

        void _AddPrefab(IList<UsedHeroData> list)
        {
            if (list == null)
            {
                return;
            }

            if (_UsualHeroItem == null || _UsualHeroTransRoot == null)
            {
                return;
            }

            // PreparePrefab is given the grid root, the item count and the item prefab. The loop
            // below stops early if the grid ends up with fewer children than items.
            UIHelper.PreparePrefab(_UsualHeroTransRoot, list.Count, _UsualHeroItem);
            for (int i = 0; i < list.Count; ++i)
            {
                UsedHeroData data = list[i];

                if (_UsualHeroTransRoot.childCount <= i)
                {
                    break;
                }

                var item = _UsualHeroTransRoot.GetChild(i);
                // Each grid child receives its hero data through SendMessage. DontRequireReceiver
                // means a child without an UpdateUsualHeroItem handler is skipped without an
                // error.
                item.SendMessage("UpdateUsualHeroItem", data, SendMessageOptions.DontRequireReceiver);
            }

            // After the items are updated, the grid's parent is asked to ResetPosition.
            _UsualHeroTransRoot.parent.SendMessage("ResetPosition", SendMessageOptions.DontRequireReceiver);
        }

        void _UsedHeroList(IList<UsedHeroData> list)
        {
            if (list == null)
            {
                return;
            }

            realList.Clear();
            for (int i = 0; i < list.Count; ++i)
            {
                UsedHeroData data = list[i];
                // Only heroes with a positive use time are shown. If none remain, the no-hero
                // warning is activated and the grid is not refilled.
                if (data.HeroUseTime > 0)
                {
                    realList.Add(data);
                }
            }

            if (realList != null)
            {
                if (realList.Count <= 0)
                {
                    if (_objNoHeroWarn != null)
                    {
                        if (!_objNoHeroWarn.activeSelf)
                        {
                            _objNoHeroWarn.SetActive(true);
                        }
                    }
                }
                else
                {
                    _AddPrefab(realList);

                    if (_objNoHeroWarn != null)
                    {
                        if (_objNoHeroWarn.activeSelf)
                        {
                            _objNoHeroWarn.SetActive(false);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 获取游戏时长并转换单位为时、分、秒
        /// </summary>
        string GameTime(int iSecond)
        {
            string strGameTime = string.Empty;
            int hour = 0;
            int min = 0;
            int sec = 0;
            if (iSecond >= 3600)
            {
                // Example: 3725 seconds gives 1 hour, 125 s left, so 2 minutes and 5 seconds. 90
                // seconds takes the branch below and gives 1 minute 30 seconds. The unit words
                // come from strings 283, 284 and 285.
                hour = iSecond / 3600;
                min = iSecond % 3600 / 60;
                sec = iSecond % 3600 % 60;
                strGameTime = string.Format("{0}{1}{2}{3}{4}{5}", hour, UIHelper.getString(283), min, UIHelper.getString(284), sec, UIHelper.getString(285));
            }
            else if (iSecond >= 60)
            {
                min = iSecond / 60;
                sec = iSecond % 60;
                strGameTime = string.Format("{0}{1}{2}{3}", min, UIHelper.getString(284), sec, UIHelper.getString(285));
            }
            else
            {
                strGameTime = string.Format("{0}{1}", iSecond, UIHelper.getString(285));
            }

            return strGameTime;
        }


        int _GetChangeNameCost(int type, int changeCount)
        {
            // 999 is returned whenever the Lua script cannot be loaded or the call fails; both
            // cases are logged.
            int cost = 999;

            UniLua.ILuaState luaState = xGameUtility.TSingleton<xGameUtility.UniluaManager.UniluaManager>.GetInstance().GetStateFromPackage(m_PathluaFile);
            if (luaState == null)
            {
                Debug.LogError("not found luafile:ChangeName/ChangeName");
                return cost;
            }

            try
            {
                // Pushes the function and its two integer arguments, then calls it expecting one
                // result.
                luaState.GetGlobal(m_luaFun);
                luaState.PushInteger(type);
                luaState.PushInteger(changeCount);
                luaState.Call(2, 1);

                if (luaState.Status == UniLua.ThreadStatus.LUA_OK)
                {
                    // Reads the result from the top of the stack.
                    cost = luaState.ToInteger(-1);
                }
                else
                {
                    // On a Lua error the message on the stack is popped and rethrown, so the catch
                    // below logs it and returns the default cost.
                    string err = luaState.ToString(-1);
                    luaState.Pop(1);
                    throw new System.Exception(err);
                }
                // Pops the result that was read above so that the Lua stack is left as it was
                // before the call.
                luaState.Pop(1);
            }
            catch (System.Exception e)
            {
                Debug.LogError(string.Format("Invoke lua {0} function {1} failed {2}",
                    m_PathluaFile, m_luaFun, e));
                return cost;
            }

            return cost;
        }
    }
}
