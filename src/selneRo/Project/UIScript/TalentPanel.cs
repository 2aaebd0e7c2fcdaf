/*
 * Drives the hero talent screen. It lists a hero's talents, shows the selected talent's name,
 * description and cost, and shows star and frame visuals built from the hero's actived talents.
 * Start copies scene references from an XDataTalentPanel, wires the buttons and subscribes to
 * TalentSystem. Show then selects a hero through HeroListPanel, whose ClickHeroItem callback fills
 * the items and the selection. Normal activations are sent to TalentSystem, and its change
 * callback refreshes the current hero. After a paid reset is confirmed, bReset and iResetHeroID
 * route activations into the hero's local HeroTalentInfo until the reset is submitted or
 * discarded.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using selneRo.DataManager.Talent;
using selneRo.GameLogic.Others;
using selneRo.GameLogic.Others.ChargeSystem;
using selneRo.GameLogic.Others.TalentSystem;
using selneRo.GameLogic.UILogic;
using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.Project.Assets.Scripts.DataManager.CharactorData;
using selneRo.Project.Assets.Scripts.DataManager.Error;
using selneRo.Project.UIScript;
using selneRo.UIDataManager;
using xGameData.Charactor;
using xGameData.Charactor.ConcreteCharactor.DynamicCharactor;
using xGameEngine.Audio;
using xGameUtility;

namespace selneRo.Project.UIScript {
    public class TalentPanel : NGUIBasePanel {
        private const float CAN_NOT_ALPHA = 0.5f;

        /// <summary>
        /// Number of star widgets and talent frames, and the actived-talent count at which the
        /// PVP-time rule in _GetHeroStars applies.
        /// </summary>
        private const int MAX_STARS_COUNT = 5;

        /// <summary>
        /// With five actived talents a hero shows five stars only once its FiveStarsPVPTime reaches
        /// this value; below it, four stars and a progress label are shown.
        /// </summary>
        private const int FIVE_STAR_PVP_TIMES = 100;

        /// <summary>
        /// Filled in Start from XDataTalentPanel; _InitShowHeroAllTalentInfo puts the talent with
        /// Position p into index p - 1.
        /// </summary>
        private TalentItem[] talentItems;

        private HeroListPanel heroListPanel;

        private UILabel HeroName;

        private UILabel TalentTotalNum;

        private UILabel TalentName;

        private UILabel TalentDesc;

        private UILabel ActiveDepleteNum;

        private GameObject[] HeroStars;

        private GameObject[] HeroStarsEffect;

        private HeroTalentInfo currentHeroTalentInfo;

        /// <summary>
        /// Set at the end of Start; _InitWhenShow waits one frame when Show runs before Start has
        /// finished.
        /// </summary>
        private bool bInit;

        /// <summary>
        /// True from the confirmed purchase of a reset until it is submitted or discarded; while
        /// set, activation clicks change iResetHeroID's local HeroTalentInfo instead of sending
        /// requests.
        /// </summary>
        private bool bReset;

        /// <summary>
        /// Reset price computed when the reset button is pressed, then compared against the
        /// player's credit when the dialog is confirmed.
        /// </summary>
        private int iResetConsume;

        /// <summary>
        /// Hero whose talents are being reset; it can differ from currentHeroID once the player
        /// clicks another hero, which ends the reset.
        /// </summary>
        private int iResetHeroID;

        /// <summary>
        /// Hero to preselect when the panel shows; zero or below selects the first hero in the
        /// list.
        /// </summary>
        private int iInitHeroID;

        private UIWidget mActive;

        private UIWidget mReset;

        private UILabel lbWarning;

        private UILabel lbPVPTime;

        private GameObject objActiveButtonEffect;

        private int ActiveOneStarAudioID;

        private int ActiveTwoStarAudioID;

        private int ActiveThreeStarAudioID;

        private int ActiveFourStarAudioID;

        private int ActiveFiveStarAudioID;

        private int ActiveFailAudioID;

        private int ActiveButtonEffectAudioID;

        /// <summary>
        /// Frame alphas per rank state used by _SetFrameAlpha; Start overwrites these defaults when
        /// an XDataTalentPanel is present.
        /// </summary>
        private float fActivedAlpha = 0.15f;

        private float fCanActivedApha = 0.8f;

        private float fFutureActivedAlpha = 0.4f;

        private float fLockAlpha = 0.4f;

        /// <summary>
        /// One frame widget per cluster rank, index rank - 1, bound to Center/TalentFrame_1 through
        /// TalentFrame_5.
        /// </summary>
        private UIWidget[] wgtFrames = new UIWidget[MAX_STARS_COUNT];

        /// <summary>
        /// Latest state per cluster rank. Entries are only added or overwritten, so when several
        /// talents share a cluster, the last one in data-list order decides that rank's state.
        /// </summary>
        private Dictionary<int, HeroTalentState> mHeroTalentRankState = new Dictionary<int, HeroTalentState>();

        /// <summary>
        /// Changed only in _ClickHeroItem when the hero list reports a different hero.
        /// </summary>
        public int currentHeroID {
            get;
            private set;
        }

        /// <summary>
        /// Changed only by _ShowSelectedTalentInfo, and only when the talent ID has TalentData.
        /// </summary>
        public int currentTalentID {
            get;
            private set;
        }

        public TalentItem currentSelectedTalentItem {
            get;

            set;
        }

        /// <summary>
        /// The coroutine is started by name, so _InitWhenShow runs after base.Show and can wait a
        /// frame for Start.
        /// </summary>
        public override void Show() {
            base.Show();
            StartCoroutine("_InitWhenShow");
        }

        /// <summary>
        /// Stores the hero to preselect before the normal Show path reads it in _InitWhenShow.
        /// </summary>
        public void Show(int heroId) {
            iInitHeroID = heroId;
            Show();
        }

        /// <summary>
        /// A reset still pending on hide is settled first: it is submitted if enough talents were
        /// re-actived, otherwise the backup list is restored. Hero warnings are then turned off and
        /// the warning list cleared.
        /// </summary>
        public override bool Hide() {
            if (bReset) {
                bool success = _CheckResetIsSuccess(iResetHeroID);
                _ModifyNewActivedList(iResetHeroID, success);
                bReset = false;
            }

            if (heroListPanel != null) {
                heroListPanel.SetHerosWarn(GainWarnManager.GetInstance().HeroTalentList, false);
            }
            GainWarnManager.GetInstance().ClearHeroTalentList();

            _ResetWhenHide();

            return base.Hide();
        }

        /// <summary>
        /// Unsubscribes from TalentSystem so its callbacks stop reaching this destroyed panel.
        /// </summary>
        protected override void OnDestroy() {
            _RemoveListener();
            TalentPictureManager.Instance.Dispose();
            base.OnDestroy();
        }

        /// <summary>
        /// Copies references and audio IDs from the XDataTalentPanel on the same object. Each
        /// talent item and the hero list get their script added when the referenced object lacks
        /// it. _Init runs even without XDataTalentPanel.
        /// </summary>
        private void Start() {
            XDataTalentPanel talentPanel = GetComponent<XDataTalentPanel>();
            if (talentPanel != null) {
                this.enabled = talentPanel.enabled;

                talentItems = new TalentItem[talentPanel.talentItems.Length];
                for (int i = 0, value = talentPanel.talentItems.Length; i < value; ++i) {
                    talentItems[i] = talentPanel.talentItems[i].GetComponent<TalentItem>();
                    if (talentItems[i] == null) {
                        talentItems[i] = talentPanel.talentItems[i].gameObject.AddComponent<TalentItem>();
                    }
                }
                heroListPanel = talentPanel.heroListPanel.GetComponent<HeroListPanel>();
                if (heroListPanel == null) {
                    heroListPanel = talentPanel.heroListPanel.gameObject.AddComponent<HeroListPanel>();
                }
                HeroName = talentPanel.HeroName;
                TalentTotalNum = talentPanel.TalentTotalNum;
                TalentName = talentPanel.TalentName;
                TalentDesc = talentPanel.TalentDesc;
                ActiveDepleteNum = talentPanel.ActiveDepleteNum;
                HeroStars = talentPanel.HeroStars;

                ActiveOneStarAudioID = talentPanel.ActiveOneStarAudioID;

                ActiveTwoStarAudioID = talentPanel.ActiveTwoStarAudioID;

                ActiveThreeStarAudioID = talentPanel.ActiveThreeStarAudioID;

                ActiveFourStarAudioID = talentPanel.ActiveFourStarAudioID;

                ActiveFiveStarAudioID = talentPanel.ActiveFiveStarAudioID;

                ActiveFailAudioID = talentPanel.ActiveFailAudioID;

                ActiveButtonEffectAudioID = talentPanel.ActiveButtonEffectAudio;

                HeroStarsEffect = talentPanel.HeroStarsEffect;

                fActivedAlpha = talentPanel.ActivedAlpha;
                fCanActivedApha = talentPanel.CanActivedApha;
                fFutureActivedAlpha = talentPanel.FutureActivedAlpha;
                fLockAlpha = talentPanel.LockAlpha;
            }

            _Init();
        }

        /// <summary>
        /// bInit is set only after components and listeners are bound, which _InitWhenShow relies
        /// on.
        /// </summary>
        private void _Init() {
            _InitComponent();
            _InitListener();
            bInit = true;
        }

        /// <summary>
        /// Binds child widgets by fixed hierarchy paths and assigns click handlers, one shared
        /// handler for all talent items.
        /// </summary>
        private void _InitComponent() {
            Transform trans = this.transform;
            lbWarning = trans.Find("Right/Warning").GetComponent<UILabel>();
            lbPVPTime = trans.Find("Right/Label_PVPTime").GetComponent<UILabel>();

            for (int i = 0; i < MAX_STARS_COUNT; ++i) {
                string path = string.Format("Center/TalentFrame_{0}/TalentFrame", i + 1);
                UIWidget widget = trans.Find(path).GetComponent<UIWidget>();
                wgtFrames[i] = widget;
            }
            objActiveButtonEffect = trans.Find("Right/ActiveButton/tianfu_jihuo").gameObject;
            GameObject buttonActive = trans.Find("Right/ActiveButton").gameObject;
            if (buttonActive) {
                mActive = buttonActive.GetComponent<UIWidget>();
                UIEventListener.Get(buttonActive).onClick = _OnClickActive;
            }
            GameObject buttonReset = trans.Find("Center/ResetButton").gameObject;
            if (buttonReset) {
                mReset = buttonReset.GetComponent<UIWidget>();
                UIEventListener.Get(buttonReset).onClick = _OnClickReset;
            }
            GameObject buttonReturn = trans.Find("TopRight/Button_Return").gameObject;
            if (buttonReturn) {
                UIEventListener.Get(buttonReturn).onClick = _OnClickReturn;
            }
            if (talentItems != null) {
                for (int i = 0, value = talentItems.Length; i < value; ++i) {
                    UIEventListener.Get(talentItems[i].gameObject).onClick = _OnClickTalentItem;
                }
            }
        }

        /// <summary>
        /// The requested talent info arrives later through _NotifyHeroTalentInfoChanged, which
        /// refreshes only the hero currently shown.
        /// </summary>
        private void _InitListener() {
            if (heroListPanel != null) {
                heroListPanel.ClickHeroItem += _ClickHeroItem;
            }
            TalentSystem.GetInstance().AddPlayerHeroTalentInfoChangeListener(_NotifyHeroTalentInfoChanged);
            TalentSystem.GetInstance().AddHeroStarChangedListener(_NotifyHeroStarChanged);
            TalentSystem.GetInstance().RequestPlayerTalentInfo();
        }

        private void _RemoveListener() {
            if (heroListPanel != null) {
                heroListPanel.ClickHeroItem -= _ClickHeroItem;
            }
            TalentSystem.GetInstance().RemovePlayerHeroTalentInfoChangeListener(_NotifyHeroTalentInfoChanged);
            TalentSystem.GetInstance().RemoveHeroStarChangedListener(_NotifyHeroStarChanged);
        }

        /// <summary>
        /// Waits one frame if Start has not run yet, then refreshes the hero list and its talent
        /// warnings. It selects iInitHeroID or the first hero, and the list's ClickHeroItem
        /// callback then fills the panel.
        /// </summary>
        private IEnumerator _InitWhenShow() {
            if (!bInit) {
                yield return new WaitForEndOfFrame();
            }
            if (heroListPanel != null) {
                heroListPanel.InitShow();
                heroListPanel.SetHerosWarn(GainWarnManager.GetInstance().HeroTalentList, true);
            }
            if (iInitHeroID <= 0) {
                _ClickFirstHero();
            }
            else {
                _ClickHero(iInitHeroID);
            }
        }

        /// <summary>
        /// Outside a reset, shows the first failing reason, plays success or fail audio, requests
        /// activation only when all checks pass, and starts the item effect before the server
        /// replies.
        /// </summary>
        private void _OnClickActive(GameObject go) {
            if (!bReset) {
                _ShowActiveTalentMessageInfo(currentHeroID, currentTalentID);
                bool isCanActived = _CheckIsCanActived(currentHeroID, currentTalentID);
                PlayActiveAudio(currentTalentID, isCanActived);
                if (isCanActived) {
                    TalentSystem.GetInstance().RequestActiveTalent(currentHeroID, currentTalentID);
                    _SetActiveTalentEffect(currentHeroID, currentTalentID);
                }
            }
            else {
                HeroTalentInfo heroTalentInfo = TalentSystem.GetInstance().GetTalentInfoByHeroID(iResetHeroID);
                if (heroTalentInfo != null) {
                    _ShowActiveTalentMessageInfo(iResetHeroID, currentTalentID);
                    if (heroTalentInfo.GetTalentState(currentTalentID) == HeroTalentState.CanActived) {
                        int depleteTalentStone = TalentDataManager.GetInstance().GetDepleteCountByTalentID(currentTalentID);
                        bool success = heroTalentInfo.TalentStoneTotalCount >= depleteTalentStone;
                        PlayActiveAudio(currentTalentID, success);
                        if (success) {
                            heroTalentInfo.AddActivedTalentID(currentTalentID);
                            _SetActiveTalentEffect(iResetHeroID, currentTalentID);
                            heroTalentInfo.DepleteTalentStone(depleteTalentStone);
                            _NotifyHeroTalentInfoChanged(iResetHeroID);
                        }
                    }
                    else {
                        PlayActiveAudio(currentTalentID, false);
                    }
                }
                // The reset finishes only when the new actived list has at least as many entries
                // as the backup; otherwise the player can keep actively choosing talents.
                if (bReset) {
                    bool success = _CheckResetIsSuccess(iResetHeroID);
                    if (success) {
                        _ModifyNewActivedList(iResetHeroID, success);
                        bReset = false;
                    }
                }
            }
        }

        /// <summary>
        /// Ignored while a reset is pending, and possible only when the current hero has at least
        /// one actived talent. The price is derived from the hero's current star count and shown in
        /// a confirm dialog.
        /// </summary>
        private void _OnClickReset(GameObject go) {
            if (bReset) {
                return;
            }
            if (_CheckIsReset(currentHeroID)) {
                iResetConsume = TalentSystem.GetInstance().ResetTalentConsume((int)ResetTalentCostType.ChargeCredit, _GetHeroStars(currentHeroID));
                string content = string.Format(UIHelper.getString(376), iResetConsume);
                PlayerUIManager.UIManager.Instance.GetPanel<MessageCheckPanel>(UIDefine.MessageCheckPrefab).ShowMessage(content, _OnClickMessageOKButton, MessageTipType.Default);
            }
        }

        /// <summary>
        /// With enough credit, enters reset mode and tells TalentSystem to prepare the reset;
        /// otherwise shows the quick-charge message.
        /// </summary>
        private void _OnClickMessageOKButton() {
            if (UserData.GetInstance().charCredit >= iResetConsume) {
                bReset = true;
                iResetHeroID = currentHeroID;
                TalentSystem.GetInstance().PreResetHeroTalent(iResetHeroID);
            }
            else {
                // Unity cannot start coroutines on an inactive GameObject, so the message is
                // skipped when the panel is not active in the hierarchy; any earlier pending run
                // is stopped first.
                if (gameObject.activeInHierarchy) {
                    StopCoroutine("_ShowQuickCharge");
                    StartCoroutine("_ShowQuickCharge");
                }
            }
        }

        /// <summary>
        /// Waits one frame, then raises the description of TalentSystem's quick-charge error entry
        /// as a client message if the entry exists.
        /// </summary>
        private IEnumerator _ShowQuickCharge() {
            yield return new WaitForEndOfFrame();
            ErrorData errorData;
            ErrorManager.GetInstance().GetData(ChargeSystem.GetInstance().QuickJumpChargeErrorID, out errorData);
            if (errorData != null) {
                UILogicManager.GetInstance().RaiseUIEvent(UILogicEventDefine.EUILogicEvent.CLIENT_STATE_MESSAGE, errorData.ErrorDesc);
            }

        }

        /// <summary>
        /// Leaves through the game state chosen by TalentPanelJumpMgr rather than hiding the panel
        /// directly.
        /// </summary>
        private void _OnClickReturn(GameObject go) {
            GameStateManager.GetInstance().ChangeState(TalentPanelJumpMgr.GetInstance().QuitJumpState);
        }

        /// <summary>
        /// The clicked item becomes Selected, or stays Actived if the hero already has it. Every
        /// other item is reset to its state from HeroTalentInfo, or None without info, which clears
        /// the previous selection.
        /// </summary>
        private void _OnClickTalentItem(GameObject go) {
            TalentItem item = go.GetComponent<TalentItem>();
            if (item == null) {
                return;
            }
            _ShowSelectedTalentInfo(item.talentID);
            if (talentItems != null) {
                for (int i = 0, value = talentItems.Length; i < value; ++i) {
                    if (talentItems[i].talentID == item.talentID) {
                        int talentId = talentItems[i].talentID;
                        bool isActived = _CheckIsActived(currentHeroID, talentId);
                        HeroTalentState talentState = isActived ? HeroTalentState.Actived : HeroTalentState.Selected;
                        talentItems[i].UpdateTalentItemInfo(talentId, talentState);
                    }
                    else {
                        int talentId = talentItems[i].talentID;
                        HeroTalentInfo heroTalentInfo = TalentSystem.GetInstance().GetTalentInfoByHeroID(currentHeroID);
                        if (heroTalentInfo != null) {
                            HeroTalentState talentState = heroTalentInfo.GetTalentState(talentId);
                            talentItems[i].UpdateTalentItemInfo(talentId, talentState);
                        }
                        else {
                            talentItems[i].UpdateTalentItemInfo(talentId, HeroTalentState.None);
                        }
                    }
                }
            }
            // Recomputed from currentTalentID, which _ShowSelectedTalentInfo updated above only if
            // the talent has data.
            _SetActivedButtonState(_CheckIsCanActived(currentHeroID, currentTalentID));
        }

        /// <summary>
        /// Callback from HeroListPanel. Switching to another hero ends a pending reset first, by
        /// submitting or restoring it. Re-clicking the same hero only redraws it, and the hero's
        /// warning mark is cleared either way.
        /// </summary>
        private void _ClickHeroItem() {
            if (heroListPanel != null) {
                int heroId = heroListPanel.choosedHeroID;
                _CancelHeroWarn(heroId);
                if (currentHeroID != heroId) {
                    currentHeroID = heroId;
                    if (bReset) {
                        bool success = _CheckResetIsSuccess(iResetHeroID);
                        _ModifyNewActivedList(iResetHeroID, success);
                        bReset = false;
                    }
                }
                _ShowHeroInfo(currentHeroID);
            }
        }

        /// <summary>
        /// Refreshes items, default selection, stars with effect, and frames; updates for other
        /// heroes are ignored.
        /// </summary>
        private void _NotifyHeroTalentInfoChanged(int heroId) {
            if (heroId == currentHeroID) {
                UpdateHeroTalentInfo(heroId);
                _DefaultSelectedTalentItem(heroId);
                _SetHeroStars(_GetHeroStars(heroId), true);
                _SetFrameAlpha(heroId);
            }
        }

        private void _NotifyHeroStarChanged(int heroId) {
        }

        /// <summary>
        /// Loads the hero's talent definitions into items by Position, skipping positions outside
        /// 1..talentItems.Length, then applies the saved states and picks the default selection.
        /// </summary>
        private void _InitShowHeroAllTalentInfo(int heroId) {
            List<TalentData> tslist = TalentDataManager.GetInstance().GetDataListByHeroID(heroId);
            for (int i = 0, value = tslist.Count; i < value; ++i) {
                int talentPos = tslist[i].Position;
                if (talentPos > talentItems.Length || talentPos <= 0) {
                    continue;
                }
                talentItems[talentPos - 1].UpdateTalentItemInfo(tslist[i].TalentID);
            }
            UpdateHeroTalentInfo(heroId);
            _DefaultSelectedTalentItem(heroId);
        }

        /// <summary>
        /// The stone total and frame alphas are refreshed even when the hero has no talent info.
        /// Item states and the reset button alpha change only when info exists.
        /// </summary>
        public void UpdateHeroTalentInfo(int heroId) {
            HeroTalentInfo heroTalentInfo = TalentSystem.GetInstance().GetTalentInfoByHeroID(heroId);
            _UpdateHeroInfo(heroId);

            _SetFrameAlpha(heroId);

            if (heroTalentInfo == null) {
                return;
            }
            if (talentItems != null) {
                for (int i = 0, value = talentItems.Length; i < value; ++i) {
                    int talentId = talentItems[i].talentID;
                    HeroTalentState talentState = heroTalentInfo.GetTalentState(talentId);
                    talentItems[i].UpdateTalentItemInfo(talentId, talentState);
                }
            }
           
            _SetResetButtonState(_CheckIsReset(heroId));
        }

        /// <summary>
        /// The list is refreshed again after 0.15 seconds through DelayFresh.
        /// </summary>
        private void _ClickFirstHero() {
            if (heroListPanel != null) {
                heroListPanel.ClickFristHeroItem();
                heroListPanel.DelayFresh(0.15f);
            }
        }

        private void _ClickHero(int heroId) {
            if (heroListPanel != null) {
                heroListPanel.ClickHeroByHeroID(heroId);
                heroListPanel.DelayFresh(0.15f);
            }
        }

        private void _InitShowTalentItem(int heroId) {
            _DefaultSelectedTalentItem(heroId);
        }

        /// <summary>
        /// Stops the activation effect on every item so it does not replay when the panel opens
        /// again.
        /// </summary>
        private void _ResetWhenHide() {
            if (talentItems == null) {
                return;
            }
            for (int i = 0, value = talentItems.Length; i < value; ++i) {
                TalentItem talentItem = talentItems[i];
                if (talentItem != null) {
                    talentItem.SetActiveEffect(false);
                }
            }
        }

        /// <summary>
        /// Walks items in order and stops at the first None or CanActived item, marking it
        /// Selected. Actived items only record their ID and the walk continues. For example, states
        /// [Actived, Actived, CanActived, Locked] select the third item; if all are Actived the
        /// last is chosen; if none match, ID 0 is passed on.
        /// </summary>
        private void _DefaultSelectedTalentItem(int heroId) {
            if (talentItems != null) {
                int defaultIndex = 0;
                if (talentItems.Length > 0) {
                    for (int i = 0, value = talentItems.Length; i < value; ++i) {
                        TalentItem talentItem = talentItems[i];
                        int talentId = talentItem.talentID;
                        HeroTalentState talentState = talentItem.CurrentTalentState;
                        if (talentState == HeroTalentState.None) {
                            talentItem.UpdateTalentItemInfo(talentId, HeroTalentState.Selected);
                            defaultIndex = talentId;
                            break;
                        }
                        else if (talentState == HeroTalentState.Actived) {
                            talentItem.UpdateTalentItemInfo(talentId, talentState);
                            defaultIndex = talentId;
                        }
                        else if (talentState == HeroTalentState.CanActived) {
                            talentItem.UpdateTalentItemInfo(talentId, HeroTalentState.Selected);
                            defaultIndex = talentId;
                            break;
                        }
                    }
                    _ShowSelectedTalentInfo(defaultIndex);
                }
            }
        }

        /// <summary>
        /// Exits early without character data, leaving the previous hero's view. Stars are drawn
        /// without the effect, which is kept for change notifications.
        /// </summary>
        private void _ShowHeroInfo(int heroId) {
            DynamicCharactorData currentHeroData = DynamicCharactorDataMgr.GetInstance().GetData(heroId);
            if (currentHeroData == null) {
                return;
            }

            if (HeroName)
                HeroName.text = string.Format("{0}", currentHeroData.Name);
            _InitShowHeroAllTalentInfo(heroId);

            int stars = _GetHeroStars(heroId);
            _SetHeroStars(stars, false);
        }

        /// <summary>
        /// Shows 0 when the hero has no talent info.
        /// </summary>
        private void _UpdateHeroInfo(int heroId) {
            if (TalentTotalNum != null) {
                HeroTalentInfo heroTalentInfo = TalentSystem.GetInstance().GetTalentInfoByHeroID(heroId);
                if (heroTalentInfo != null) {
                    int totalCount = heroTalentInfo.TalentStoneTotalCount;
                    TalentTotalNum.text = string.Format("{0}", totalCount);
                }
                else {
                    TalentTotalNum.text = string.Format("{0}", 0);
                }
            }
        }

        /// <summary>
        /// Selection fields change only when TalentData exists; the activate button state is
        /// recomputed either way. A talent whose IsOpen is false shows a placeholder instead of its
        /// stone cost.
        /// </summary>
        private void _ShowSelectedTalentInfo(int talentId) {
            TalentData talentData = TalentDataManager.GetInstance().GetDataByTalentID(talentId);
            if (talentData != null) {
                currentTalentID = talentId;
                currentSelectedTalentItem = _GetTalentItemByTalentID(talentId);
                if (TalentName)
                    TalentName.text = string.Format("{0}", talentData.Name);
                if (TalentDesc)
                    TalentDesc.text = string.Format("{0}", talentData.Description);
                if (ActiveDepleteNum) {
                    if (talentData.IsOpen) {
                        ActiveDepleteNum.text = string.Format("{0}", talentData.DepleteCount);
                    }
                    else {
                        ActiveDepleteNum.text = string.Format("????");
                    }
                }
            }
            _SetActivedButtonState(_CheckIsCanActived(currentHeroID, talentId));
        }

        private List<int> _GetHeroActivedListByHeroID(int heroId) {
            HeroTalentInfo heroTalentInfo = TalentSystem.GetInstance().GetTalentInfoByHeroID(heroId);
            if (heroTalentInfo == null) {
                return null;
            }
            List<int> activedList = heroTalentInfo.ActivedTalentList;
            return activedList;
        }

        /// <summary>
        /// Copy of the actived list kept for a reset; _CheckResetIsSuccess compares its count with
        /// the current list.
        /// </summary>
        private List<int> _GetHeroActivedListBackupByHeroID(int heroId) {
            HeroTalentInfo heroTalentInfo = TalentSystem.GetInstance().GetTalentInfoByHeroID(heroId);
            if (heroTalentInfo == null) {
                return null;
            }
            return heroTalentInfo.ActivedTalentListBackup;
        }

        /// <summary>
        /// Heroes without talent info report None for every talent.
        /// </summary>
        private HeroTalentState _GetHeroTalentState(int heroId, int talentId) {
            HeroTalentInfo heroTalentInfo = TalentSystem.GetInstance().GetTalentInfoByHeroID(heroId);
            if (heroTalentInfo != null) {
                return heroTalentInfo.GetTalentState(talentId);
            }
            return HeroTalentState.None;
        }

        /// <summary>
        /// Shows the first count stars. Only the highest shown star, index count - 1, can get the
        /// effect. For example, count 3 shows indices 0 to 2 with the effect on index 2, and count
        /// 0 shows none.
        /// </summary>
        private void _SetHeroStars(int count, bool bEffect) {
            if (HeroStars != null) {
                for (int i = 0, value = HeroStars.Length; i < value; ++i) {
                    bool openFlag = i > count - 1 ? false : true;
                    HeroStars[i].SetActive(openFlag);
                    _SetHeroStarEffect(HeroStars[i].transform, i == count - 1 ? bEffect : false);
                }
            }
        }

        private void _SetHeroStarEffect(Transform heroStar, bool bEffect) {
            if (heroStar != null) {
                GameObject effect = heroStar.Find("Effect").gameObject;
                if (effect != null) {
                    effect.SetActive(bEffect);
                }
            }
        }

        /// <summary>
        /// Stars equal the number of actived talents, except at exactly five, where the hero's
        /// FiveStarsPVPTime decides between 5 and 4. Also shows or hides the PVP progress label.
        /// For example, 5 actived with 37 PVP times gives 4 stars and a label ending in [37/100].
        /// </summary>
        private int _GetHeroStars(int heroId) {
            int starCount = 0;
            List<int> activeList = _GetHeroActivedListByHeroID(heroId);
            if (activeList != null) {
                int activeCount = activeList.Count;
                if (activeCount == MAX_STARS_COUNT) {
                    // If the hero is not in UserData.heroList, starCount stays 0 for this branch.
                    IList<selneRo.Project.Assets.Scripts.DataManager.Char.CharHeroData> heroDataList = UserData.GetInstance().heroList;
                    for (int i = 0, value = heroDataList.Count; i < value; ++i) {
                        if (heroDataList[i].hero_id == heroId) {
                            if (heroDataList[i].FiveStarsPVPTime >= FIVE_STAR_PVP_TIMES) {
                                starCount = MAX_STARS_COUNT;
                                _SetFiveStarsPVPTimes(false);
                            }
                            else {
                                starCount = MAX_STARS_COUNT - 1;
                                _SetFiveStarsPVPTimes(true, heroDataList[i].FiveStarsPVPTime);
                            }
                        }
                    }
                }
                else {
                    starCount = activeCount;
                    _SetFiveStarsPVPTimes(false);
                }
            }
            else {
                _SetFiveStarsPVPTimes(false);
            }
            return starCount;
        }

        /// <summary>
        /// The label reads the text from string 378 followed by [times/100].
        /// </summary>
        private void _SetFiveStarsPVPTimes(bool bShow, int pvpTimes = 0) {
            NGUITools.SetActive(lbPVPTime.cachedGameObject, bShow);
            if (bShow) {
                lbPVPTime.text = string.Format("{0} [{1}/{2}]", UIHelper.getString(378), pvpTimes, FIVE_STAR_PVP_TIMES);
            }
        }

        /// <summary>
        /// On success, the talent's cluster 1 to 5 picks the matching star audio; any other cluster
        /// plays audio ID 0. No sound is played when the talent has no data. Failures play the fail
        /// audio.
        /// </summary>
        private void PlayActiveAudio(int talentId, bool bActive) {
            if (bActive) {
                TalentData talentData = TalentDataManager.GetInstance().GetDataByTalentID(talentId);
                if (talentData != null) {
                    int cluster = talentData.Cluster;
                    int audioId = 0;
                    switch (cluster) {
                        case 1:
                            audioId = ActiveOneStarAudioID;
                            break;
                        case 2:
                            audioId = ActiveTwoStarAudioID;
                            break;
                        case 3:
                            audioId = ActiveThreeStarAudioID;
                            break;
                        case 4:
                            audioId = ActiveFourStarAudioID;
                            break;
                        case 5:
                            audioId = ActiveFiveStarAudioID;
                            break;
                    }
                    AudioController.GetInstance().PlayAudio(audioId);
                }
            }
            else {
                AudioController.GetInstance().PlayAudio(ActiveFailAudioID);
            }
        }

        /// <summary>
        /// False when the hero has no talent info.
        /// </summary>
        private bool _CheckIsActived(int heroId, int talentId) {
            List<int> activedList = _GetHeroActivedListByHeroID(heroId);
            return activedList != null && activedList.Contains(talentId);
        }

        /// <summary>
        /// All three checks run, and activation is possible only when prerequisite cluster,
        /// CanActived state and enough stones all hold.
        /// </summary>
        private bool _CheckIsCanActived(int heroId, int talentId) {
            bool bFillCondition = _CheckIsFillCondition(heroId, talentId);
            bool bFillTalentStone = _CheckIsFillTalentStone(heroId, talentId);
            bool bFillTalentState = _CheckIsFillTalentState(heroId, talentId);
            if (bFillCondition) {
                if (bFillTalentState) {
                    if (bFillTalentStone) {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// The talent's condition is a cluster that must already hold an actived talent. It passes
        /// when nothing is actived yet or the condition is 0, and fails without talent info. For
        /// example, condition 2 with actived talents in clusters 1 and 2 passes.
        /// </summary>
        private bool _CheckIsFillCondition(int heroId, int talentId) {
            int clusterCondition = TalentDataManager.GetInstance().GetConditionByTalentID(talentId);
            List<int> activedList = _GetHeroActivedListByHeroID(heroId);
            if (activedList != null) {
                int activeCount = activedList.Count;
                if (activeCount == 0 || clusterCondition == 0) {
                    return true;
                }
                for (int i = 0; i < activeCount; ++i) {
                    TalentData talentData = TalentDataManager.GetInstance().GetDataByTalentID(activedList[i]);
                    if (talentData  != null && talentData.Cluster == clusterCondition) {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Compares the hero's stone total with the talent's DepleteCount; missing data or info
        /// fails.
        /// </summary>
        private bool _CheckIsFillTalentStone(int heroId, int talentId) {
            TalentData talentData = TalentDataManager.GetInstance().GetDataByTalentID(talentId);
            if (talentData != null) {
                int depleteCount = talentData.DepleteCount;
                HeroTalentInfo heroTalentInfo = TalentSystem.GetInstance().GetTalentInfoByHeroID(heroId);
                if (heroTalentInfo != null) {
                    int stoneTotalCount = heroTalentInfo.TalentStoneTotalCount;
                    if (stoneTotalCount >= depleteCount) {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Only the CanActived state passes; the panel's own Selected marking is not consulted
        /// here.
        /// </summary>
        private bool _CheckIsFillTalentState(int heroId, int talentId) {
            HeroTalentInfo heroTalentInfo = TalentSystem.GetInstance().GetTalentInfoByHeroID(heroId);
            if (heroTalentInfo != null) {
                if (heroTalentInfo.GetTalentState(talentId) == HeroTalentState.CanActived) {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Alpha 1 means activatable and 0.5 means not; the effect coroutine is restarted only
        /// while this object is active itself.
        /// </summary>
        private void _SetActivedButtonState(bool bActived) {
            if (mActive) {
                mActive.alpha = bActived ? 1f : 0.5f;
            }
            if (gameObject.activeSelf) {
                StopCoroutine("_SetActiveButtonEffect");
                StartCoroutine("_SetActiveButtonEffect", bActived);
            }
        }

        /// <summary>
        /// Turning the effect off for one frame before enabling it makes it replay on every call;
        /// the button audio plays with it.
        /// </summary>
        private IEnumerator _SetActiveButtonEffect(bool bActived) {
            if (bActived) {
                if (objActiveButtonEffect != null) {
                    objActiveButtonEffect.SetActive(false);
                    yield return new WaitForEndOfFrame();
                    objActiveButtonEffect.SetActive(true);
                    AudioController.GetInstance().PlayAudio(ActiveButtonEffectAudioID);
                }
            }
            else {
                if (objActiveButtonEffect != null) {
                    objActiveButtonEffect.SetActive(false);
                }
            }
        }

        /// <summary>
        /// An empty message hides the warning label; any other text shows it.
        /// </summary>
        private void _SetWarning(string msg) {
            if (msg == string.Empty) {
                NGUITools.SetActive(lbWarning.cachedGameObject, false);
            }
            else {
                NGUITools.SetActive(lbWarning.cachedGameObject, true);
                lbWarning.text = msg;
            }
        }

        /// <summary>
        /// The effect appears only if the activated talent is the selected item of the hero on
        /// screen, so a reset activation for another hero shows none.
        /// </summary>
        private void _SetActiveTalentEffect(int heroId, int talentId) {
            if (currentSelectedTalentItem != null && currentSelectedTalentItem.talentID == talentId && currentHeroID == heroId) {
                currentSelectedTalentItem.SetActiveEffect(true);
            }
        }

        /// <summary>
        /// A reset counts as done once the rebuilt list is at least as long as the backup; missing
        /// lists count as not done.
        /// </summary>
        private bool _CheckResetIsSuccess(int heroId) {
            List<int> backupList = _GetHeroActivedListBackupByHeroID(heroId);
            List<int> newList = _GetHeroActivedListByHeroID(heroId);
            if (backupList != null && newList != null) {
                if (backupList.Count <= newList.Count) {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// On success, sends the paid reset with the locally rebuilt actived list. Otherwise calls
        /// SyncActivedList(true) on the hero's info and redraws. Both branches act on iResetHeroID,
        /// not on the heroId argument.
        /// </summary>
        private void _ModifyNewActivedList(int heroId, bool bSuccess) {
            HeroTalentInfo heroTalentInfo = TalentSystem.GetInstance().GetTalentInfoByHeroID(heroId);
            if (bSuccess) {
                TalentSystem.GetInstance().RequestResetHeroTalent(ResetTalentCostType.ChargeCredit, iResetHeroID, heroTalentInfo.ActivedTalentList);
            }
            else {
                if (heroTalentInfo != null) {
                    heroTalentInfo.SyncActivedList(true);
                }
                _NotifyHeroTalentInfoChanged(iResetHeroID);
            }
        }

        /// <summary>
        /// True only when the hero has talent info and at least one actived talent.
        /// </summary>
        private bool _CheckIsReset(int heroId) {
            List<int> activeList = _GetHeroActivedListByHeroID(heroId);
            return activeList == null ? false : activeList.Count == 0 ? false : true;
        }

        private void _SetResetButtonState(bool bReset) {
            if (mReset != null) {
                mReset.alpha = bReset ? 1f : 0.5f;
            }
        }

        /// <summary>
        /// Checks ownership, cluster condition, state and stones in that order, and shows one
        /// message for the first that fails. Nothing is shown when all pass; CanActived, Future and
        /// None states pass the state check.
        /// </summary>
        private void _ShowActiveTalentMessageInfo(int heroId, int talentId) {
            HeroTalentInfo heroTalentInfo = TalentSystem.GetInstance().GetTalentInfoByHeroID(heroId);
            if (heroTalentInfo != null) {
                if (!heroTalentInfo.IsOwn) {
                    string msg = UIStringHelper.GetUIStringInfo(31);
                    PlayerUIManager.UIManager.Instance.GetPanel<MessageOKPanel>(UIDefine.MessageOKPrefab).ShowMessage(msg, MessageTipType.Default);
                    return;
                }
            }
            else {
                string msg = UIStringHelper.GetUIStringInfo(31);
                PlayerUIManager.UIManager.Instance.GetPanel<MessageOKPanel>(UIDefine.MessageOKPrefab).ShowMessage(msg, MessageTipType.Default);
                return;
            }

            bool bFillCondition = _CheckIsFillCondition(heroId, talentId);
            if (!bFillCondition) {
                string msg = UIStringHelper.GetErrorInfo(154);
                PlayerUIManager.UIManager.Instance.GetPanel<MessageOKPanel>(UIDefine.MessageOKPrefab).ShowMessage(msg, MessageTipType.Default);
                return;
            }

            HeroTalentState talentState = _GetHeroTalentState(heroId, talentId);
            if (talentState == HeroTalentState.Locked) {
                string msg = UIStringHelper.GetUIStringInfo(30);
                PlayerUIManager.UIManager.Instance.GetPanel<MessageOKPanel>(UIDefine.MessageOKPrefab).ShowMessage(msg, MessageTipType.Default);
                return;
            }
            else if (talentState == HeroTalentState.Deplete || talentState == HeroTalentState.Actived) {
                string msg = UIStringHelper.GetErrorInfo(153);
                PlayerUIManager.UIManager.Instance.GetPanel<MessageOKPanel>(UIDefine.MessageOKPrefab).ShowMessage(msg, MessageTipType.Default);
                return;
            }

            bool bTalentStone = _CheckIsFillTalentStone(heroId, talentId);
            if (!bTalentStone) {
                string msg = UIStringHelper.GetErrorInfo(155);
                PlayerUIManager.UIManager.Instance.GetPanel<MessageOKPanel>(UIDefine.MessageOKPrefab).ShowMessage(msg, MessageTipType.Default);
                return;
            }
        }

        /// <summary>
        /// Turns the hero's list mark off only when the hero is in the warning list; the list
        /// itself is cleared in Hide.
        /// </summary>
        private void _CancelHeroWarn(int heroId) {
            IList<int> list = GainWarnManager.GetInstance().HeroTalentList;
            if (list.Contains(heroId) && heroListPanel != null) {
                heroListPanel.SetHeroWarn(heroId, false);
            }
        }

        /// <summary>
        /// Rebuilds rank states, then sets each frame's alpha by state; ranks above five are
        /// skipped. Any state not listed, such as Selected, gives alpha 0. Deplete never reaches
        /// here because it is mapped to Actived upstream.
        /// </summary>
        private void _SetFrameAlpha(int heroId) {
            _SetHeroTalentRankState(heroId);
            foreach (int rank in mHeroTalentRankState.Keys) {
                if (rank <= MAX_STARS_COUNT) {
                    HeroTalentState state = mHeroTalentRankState[rank];
                    float alpha = 0f;
                    if (state == HeroTalentState.Actived) {
                        alpha = fActivedAlpha;
                    }
                    else if (state == HeroTalentState.CanActived) {
                        alpha = fCanActivedApha;
                    }
                    else if (state == HeroTalentState.Future) {
                        alpha = fFutureActivedAlpha;
                    }
                    else if (state == HeroTalentState.Locked) {
                        alpha = fLockAlpha;
                    }
                    else if (state == HeroTalentState.None) {
                        alpha = fLockAlpha;
                    }
                    wgtFrames[rank - 1].alpha = alpha;
                }
            }
        }

        /// <summary>
        /// Records one state per cluster rank, with Deplete shown as Actived. Without hero info
        /// every listed cluster is set to None, so frames draw at the lock alpha.
        /// </summary>
        private void _SetHeroTalentRankState(int heroId) {
            List<TalentData> talentDataList = TalentDataManager.GetInstance().GetDataListByHeroID(heroId);
            HeroTalentInfo heroTalentInfo = TalentSystem.GetInstance().GetTalentInfoByHeroID(heroId);
            if (heroTalentInfo != null) {
                if (talentDataList != null) {
                    for (int i = 0, value = talentDataList.Count; i < value; ++i) {
                        TalentData talentData = talentDataList[i];
                        if (talentData != null) {
                            int rank = talentData.Cluster;
                            HeroTalentState state = heroTalentInfo.GetTalentState(talentData.TalentID);
                            if (state == HeroTalentState.Deplete) {
                                state = HeroTalentState.Actived;
                            }
                            _SetHeroTalentRankState(rank, state);
                        }
                    }
                }
            }
            else {
                if (talentDataList != null) {
                    for (int i = 0, value = talentDataList.Count; i < value; ++i) {
                        TalentData talentData = talentDataList[i];
                        if (talentData != null) {
                            int rank = talentData.Cluster;
                            _SetHeroTalentRankState(rank, HeroTalentState.None);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns the first item showing the talent, or null when no item shows it.
        /// </summary>
        private TalentItem _GetTalentItemByTalentID(int talentId) {
            for (int i = 0, value = talentItems.Length; i < value; ++i) {
                TalentItem talentItem = talentItems[i];
                if (talentItem != null && talentItem.talentID == talentId) {
                    return talentItem;
                }
            }
            return null;
        }

        /// <summary>
        /// Adds or overwrites the rank's entry, so earlier heroes' ranks remain in the dictionary
        /// until overwritten.
        /// </summary>
        private void _SetHeroTalentRankState(int rank, HeroTalentState state) {
            if (mHeroTalentRankState.ContainsKey(rank)) {
                mHeroTalentRankState[rank] = state;
            }
            else {
                mHeroTalentRankState.Add(rank, state);
            }
        }
    }
}
