/*
 * Fills one player's row on the battle-end screen: character name, hero name and icon, summoner
 * icon, head frame, kill, death and gold figures, plus add-friend and report buttons. Awake copies
 * widget references and the player tag from the XData component, then resolves the character from
 * that tag and fills the identity widgets. In PVE, Start pulls scores from a score listener and
 * the player's statistics; in PVP the caller pushes them through UpdateItemInfo. The add-friend
 * and report buttons share visibility through the mIsQuickAddFriend and mIsReport flags, and
 * SwitchAddFriend switches the row between the two.
 */
using UnityEngine;
using PlayerUIManager;
using System;
using selneRo.Project.Assets.Scripts.LevelScript.LevelConfig;
using selneRo.Project.Assets.Scripts.UIDataManager;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using selneRo.Project.Assets.Scripts.DataManager.Combat;
using selneRo.Project.Assets.Scripts.GameLogic.UILogic.BattleLogic;
using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.Project.Assets.Scripts.GameLogic.FriendSystem;
using selneRo.GameLogic.UILogic;
using selneRo.Project.Assets.Scripts.DataManager.Friend;
using UnityEngine.Events;
using selneRo.Project.Assets.Scripts.LevelScript.LevelUtility;
using selneRo.Project.UIScript;
using selneRo.Project.Assets.Scripts.DataManager.CombatReporter;
using selneRo.RemoteScript;
using static selneRo.GameLogic.UILogic.UILogicEventDefine;
using xGameUtility;
using selneRo;

public class BattleEndItem_UI : MonoBehaviour
{
    GameObject AddFriendButton;

    GameObject mReportButton;

    UILabel CharName;

    UILabel HeroName;

    UILabel KillHeroNum;

    UILabel KillSoldierNum;

    UILabel DeadNum;

    UILabel MoneyNum;

    UITexture CharIcon;

    UITexture HeadFrame;

    UITexture HeroIcon;

    /// <summary>
    /// Assigned only from the XData component in Awake; it must be set before _Init runs because
    /// the character lookup uses it.
    /// </summary>
    public PlayerTag CurrentPlayerTag { get; private set; }

    /// <summary>
    /// Stays 0 until combat info for the character is found, which is why SwitchAddFriend checks
    /// for a positive id.
    /// </summary>
    public int CurrentCharID { get; private set; }

    public DynamicCharactor CurrentCharactor { get; private set; }

    public CombatCharInfo CurrentCombatCharInfo { get; private set; }

    /// <summary>
    /// Set once a quick-add click is handled, so later refreshes keep the add-friend button hidden
    /// even though the player is not yet in the friend list.
    /// </summary>
    bool mIsQuickAddFriend = false;

    /// <summary>
    /// Set by CloseReportButton; afterwards SwitchAddFriend(false) keeps the report button hidden
    /// instead of showing it again.
    /// </summary>
    bool mIsReport = false;

    /// <summary>
    /// Fallback limit for quick-add; _InitComponent overwrites it through an out parameter from the
    /// level's global parameters.
    /// </summary>
    int default_maxFriendsCount = 50;

    void Awake()
    {
        // References are copied before _Init because _Init reads the player tag and writes into
        // these widgets.
        XDataBattleEndItem_UI XData = this.GetComponent<XDataBattleEndItem_UI>();
        if (XData != null)
        {
            this.enabled = XData.enabled;
            this.CurrentPlayerTag = XData.CurrentPlayerTag;
            this.AddFriendButton = XData.AddFriendButton;
            this.mReportButton = XData.reportButton;
            this.CharName = XData.CharName;
            this.HeroName = XData.HeroName;
            this.KillHeroNum = XData.KillHeroNum;
            this.KillSoldierNum = XData.KillSoldierNum;
            this.DeadNum = XData.DeadNum;
            this.MoneyNum = XData.MoneyNum;
            this.CharIcon = XData.CharIcon;
            this.HeadFrame = XData.HeadFrame;
            this.HeroIcon = XData.HeroIcon;
        }

        _Init();
    }

    void Start()
    {
        // Start runs after Awake, so the character and widgets are already resolved; in PVP the
        // scores come from UpdateItemInfo instead.
        if (TSingleton<CombatDataRemoteManager>.GetInstance().comBatModel == CombatModel.PVE)
        {
            _SetBattleScroePVE(CurrentPlayerTag);
        }        
    }

    public void UpdateItemInfo(BattleEndData data)
    {
        // Calls made during PVE are ignored, since Start has already filled the scores from live
        // battle data.
        if (TSingleton<CombatDataRemoteManager>.GetInstance().comBatModel == CombatModel.PVP)
        {
            _SetBattleScroePVP(data);
        }
    }

    public void SwitchAddFriend(bool bAddFriend)
    {
        if (bAddFriend)
        {
            // The friend button is re-evaluated only once a character id is known; the report
            // button is hidden while in add-friend mode.
            if (CurrentCharID > 0)
            {
                _SetAddFriendButtonInfo(CurrentCharID);
            }
            if (mReportButton != null)
                mReportButton.SetActive(false);
        }
        else
        {
            if (mReportButton != null)
                mReportButton.SetActive(!mIsReport);
        }
    }

    public void CloseReportButton()
    {
        if (mReportButton != null)
        {
            mReportButton.SetActive(false);
            // The flag is set only when a report button exists.
            mIsReport = true;
        }
    }

    private void _Init()
    {
        _InitComponent();
    }

    private void _InitComponent()
    {
        LevelInfoManager.GetInstance().GetGloableParam(GlobalDefine.LUA_PARAM_FRIENDS_DEFAULT_MAXFRIENDSCOUNT, out default_maxFriendsCount);

        _GetDynamicCharactorByTag(CurrentPlayerTag);

        if (AddFriendButton != null)
        {
            UIEventListener.Get(AddFriendButton).onClick += _OnClickQuickAddFriend;
        }

        if (mReportButton != null)
        {
            UIEventListener.Get(mReportButton).onClick += OnClickReport;
        }
    }

    /// <summary>
    /// 通过玩家阵营，获取角色，并显示怪物信息
    /// </summary>
    /// <param name="tag"></param>
    private void _GetDynamicCharactorByTag(PlayerTag tag)
    {
        // Maps the tag to a player instance id, then to the live character; if no character is
        // found, every widget stays unset and CurrentCharID stays 0.
        DynamicCharactor DC = DynamicCharactorMgr.GetInstance().FindCharactor(LevelInfoManager.GetInstance().GetPlayerInstanceIDByTag(tag));
        if (DC != null)
        {
            CurrentCharactor = DC;
            CurrentCombatCharInfo = TSingleton<CombatDataRemoteManager>.GetInstance().GetCombatCharByHeroInstanceID(DC.InstanceID);
            if (HeroName != null)
            {
                HeroName.text = string.Format("{0}", DC.staticData.Name);
            }
            // The icon arrives through a callback, so the widget is checked inside it in case it
            // no longer exists when the texture is delivered.
            HeroPictureManager.Instance.GetHeroHeadTexture2(CurrentCharactor.staticData.RoleID, delegate(Texture2D tex)
            {
                if (HeroIcon)
                {
                    HeroIcon.mainTexture = tex;
                }
            });
            if (CurrentCombatCharInfo != null)
            {
                if (CharName != null)
                {
                    CharName.text = string.Format("{0}", CurrentCombatCharInfo.charName);
                }
                if (CharIcon)
                {
                    int serverId = CurrentCombatCharInfo.ServerID;
                    // Tries the cached summoner icon for this server and icon id first; on a miss
                    // a download of "<icon>.jpg" is requested and _OnHttpDownloadComplete repeats
                    // the cache lookup.
                    Texture2D CharactorIconTex = PlayerUIManager.UIManager.Instance.GetSummonerIcon(serverId, CurrentCombatCharInfo.CharIcon.ToString());
                    if (null != CharactorIconTex)
                    {
                        CharIcon.mainTexture = CharactorIconTex;
                    }
                    else
                    {
                        TSingleton<SummonerIconMgr>.GetInstance().requestGetSummonerIcon(serverId, CurrentCombatCharInfo.CharIcon + ".jpg", _OnHttpDownloadComplete);

                    }
                }
                if (HeadFrame)
                {
                    HeadFrame.mainTexture = TextureResMgr.Instance.GetShapeFrameTex(CurrentCombatCharInfo.HeadFrame);
                }
                // The id is stored before the friend button is evaluated so the same id drives
                // both the button and the report panel.
                CurrentCharID = CurrentCombatCharInfo.charId;
                _SetAddFriendButtonInfo(CurrentCharID);
            }
        }
    }


    private void _SetBattleScroePVE(PlayerTag tag)
    {
        // Each InitScore binds one score type to a label callback, and the callback writes the
        // value it receives into that label.
        HeroScoreListener listener = HeroScoreListener.Create(LevelInfoManager.GetInstance().GetPlayerInstanceIDByTag(tag));
        if (listener != null)
        {
            listener.InitScore(ScoreType.KILL_HERO, delegate(int score)
            {
                if (KillHeroNum != null)
                {
                    KillHeroNum.text = string.Format("{0}", score);
                }
            });

            listener.InitScore(ScoreType.BE_KILLED, delegate(int score)
            {
                if (DeadNum != null)
                {
                    DeadNum.text = string.Format("{0}", score);
                }
            });

            listener.InitScore(ScoreType.KILL_SOLDIER, delegate(int score)
            {
                if (KillSoldierNum != null)
                {
                    KillSoldierNum.text = string.Format("{0}", score);
                }
            });
        }

        int gold = LevelInfoManager.GetInstance().GetPlayerStatics(LevelInfoManager.GetInstance().GetPlayerInstanceIDByTag(tag)).BattleMoney.Value;
        if (MoneyNum != null)
        {
            // Gold is shown in thousands with two decimals: 1500 becomes 1.5 and is displayed as
            // "1.50k".
            MoneyNum.text = string.Format("{0}k", (gold * 0.001).ToString("0.00"));
        }
    }

    private void _SetBattleScroePVP(BattleEndData data)
    {
        if (KillHeroNum != null)
        {
            KillHeroNum.text = string.Format("{0}", data.killHeroNum);
        }

        if (KillSoldierNum != null)
        {
            KillSoldierNum.text = string.Format("{0}", data.killSoldierNum);
        }

        if (DeadNum != null)
        {
            DeadNum.text = string.Format("{0}", data.deadNum);
        }
        if (MoneyNum != null)
        {
            // PVP money is shown as received, without the thousands formatting used in PVE.
            MoneyNum.text = string.Format("{0}", data.battleMoney);
        }
    }

    /// <summary>
    /// 设置加好友按钮信息
    /// </summary>
    private void _SetAddFriendButtonInfo(int charId)
    {
        // The local player's own row never offers add-friend.
        if (TSingleton<UserData>.GetInstance().charId == charId)
        {
            if (AddFriendButton != null)
            {
                AddFriendButton.SetActive(false);
            }
            return;
        }

        // Add-friend is hidden in every PVE battle.
        if (TSingleton<CombatDataRemoteManager>.GetInstance().comBatModel == CombatModel.PVE)
        {
            if (AddFriendButton != null)
            {
                AddFriendButton.SetActive(false);
            }
            return;
        }

        // Linear search of the friend list by character id; a match means the player is already a
        // friend and the button is hidden.
        FriendData data = FriendSystem.Instance.FriendList.Find(delegate(FriendData item) { return item.CharID == charId; });
        if (data != null)
        {
            if (AddFriendButton != null)
            {
                AddFriendButton.SetActive(false);
            }
        }
        else
        {
            if (AddFriendButton != null)
            {
                // After a quick-add click the button stays hidden until the row is recreated.
                if (!mIsQuickAddFriend)
                {
                    AddFriendButton.SetActive(true);
                }
                else
                {
                    AddFriendButton.SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// 点击按钮，快速添加好友
    /// </summary>
    /// <param name="go"></param>
    private void _OnClickQuickAddFriend(GameObject go)
    {
        if (CurrentCombatCharInfo != null)
        {
            // The button is hidden and the flag set even when _QuickAddFriend sends nothing
            // because the friend list is full.
            int charId = CurrentCombatCharInfo.charId;
            int serverId = CurrentCombatCharInfo.ServerID;
            _QuickAddFriend(charId, serverId);
            go.SetActive(false);
            mIsQuickAddFriend = true;
        }
    }

    private void _QuickAddFriend(int charId, int serverId)
    {
        // A request is raised only while the friend count is below the limit; with 50 friends and
        // a limit of 50, nothing is sent.
        if (FriendSystem.Instance.FriendList.Count < default_maxFriendsCount)
        {
            TSingleton<UILogicManager>.GetInstance().RaiseUIEvent(EUILogicEvent.ADD_FRIEND_MEMORY, new FriendSystem.PlayerID(charId, serverId));
        }
    }

    private void OnClickReport(GameObject go)
    {
		// The report panel receives CurrentCharID, which is 0 when no combat info was found for
		// this row.
		ReportPanel panel = PlayerUIManager.UIManager.Instance.GetPanel<ReportPanel>(UIDefine.BattleReportPrefab);
		panel.Show (CurrentCharID);
    }

    /// <summary>
    /// The download parameter is ignored; the callback repeats the cache lookup using the combat
    /// info captured when the request was made.
    /// </summary>
    private void _OnHttpDownloadComplete(object param)
    {
        if (CharIcon != null)
        {
            int serverId = CurrentCombatCharInfo.ServerID;
            Texture2D CharactorIconTex = PlayerUIManager.UIManager.Instance.GetSummonerIcon(serverId, CurrentCombatCharInfo.CharIcon.ToString());
            if (null != CharactorIconTex)
            {
                CharIcon.mainTexture = CharactorIconTex;
            }
        }
    }
}
