namespace selneRo.Project.UIScript
{
    /// <summary>
    /// Resource paths (under Assets/Resources, without extension) of the views the screens open,
    /// loaded through FS.LoadUI.
    /// </summary>
    public static class UIDefine
    {
        #region Common screens
        // MessageOKPanel: message with an OK button
        public const string MessageOKPrefab = "UIPrefab/CommonPrefab/MessageOKPanel";
        // MessageCheckPanel: question with OK and Cancel
        public const string MessageCheckPrefab = "UIPrefab/CommonPrefab/MessageCheckPanel";
        // InputPanel: text input box
        public const string InputPrefab = "UIPrefab/CommonPrefab/InputPanel";
        // LoadingPanel: waiting indicator
        public const string LoadingPanelPrb = "UIPrefab/CommonPrefab/LoadingPanel";
        // LoadingGrayPanel: waiting indicator over a gray mask
        public const string LoadingGrayPanel = "UIPrefab/CommonPrefab/LoadingGrayPanel";
        // BroadcastPanel: scrolling broadcast line
        public const string BroadcastPrefab = "UIPrefab/CommonPrefab/BroadcastPanel";
        // InviteMessagePanel: incoming invitations
        public const string InviteMessagePrefab = "UIPrefab/CommonPrefab/InviteMessagePanel";
        // StopServicePanel: server maintenance notice
        public const string StopServiceNoticePrefab = "UIPrefab/CommonPrefab/StopServicePanel";
        // effect object played on a button click
        public const string ButtonClickAnimPrefab = "UIPrefab/CommonPrefab/ButtonClickAnim";
        // plain label object used by AttributeWriter
        public const string NormalLabelPrefab = "UIPrefab/CommonPrefab/NormalLabel";
        #endregion

        #region Login
        // WarningPanel: logo and health warning
        public const string WarningPanelPrefab = "UIPrefab/LoginNotice/WarningPanel";
        // ServerInfoPanel: connection state line
        public const string ServerInfoPrefab = "UIPrefab/LoginNotice/ServerInfoPanel";
        // UpdatePanel: version check and download progress
        public const string UpdatePanelPrefab = "UIPrefab/LoginNotice/UpdatePanel";
        // GameActive: activation code input
        public const string GameActivePrefab = "UIPrefab/LoginNotice/GameActive";
        // LoginPanel: account and password
        public const string LoginPrefab = "UIPrefab/LoginNotice/LoginPanel";
        // RegisterPanel: new account
        public const string RegistPanelPrefab = "UIPrefab/LoginNotice/RegisterPanel";
        // LoginRegMgr_LY: channel 1001 account login
        public const string LoginRegMgr_LYPrb = "UIPrefab/LoginNotice/LoginRegMgr_LY";
        // LoginNoticePanel: notice shown after login
        public const string LoginNoticePrefab = "UIPrefab/LoginNotice/LoginNoticePanel";
        // CreateMasterPanel: new character
        public const string CreateMasterPrefab = "UIPrefab/LoginNotice/CreateMasterPanel";
        // PlayerChoicePanel: tutorial or not for a new player
        public const string NewPlayerChoicePrefab = "UIPrefab/LoginNotice/PlayerChoicePanel";
        #endregion

        #region Hall
        // MenuPanel: hall menu
        public const string MenuPrefab = "UIPrefab/MainInterface/Menu/MenuPanel";
        // PlayerRankPanel: rank lists in the hall
        public const string PlayerRankPrefab = "UIPrefab/MainInterface/Menu/PlayerRankPanel";
        // HeroStarPanel: hero star list in the hall
        public const string HeroStarPrefab = "UIPrefab/MainInterface/Menu/HeroStarPanel";
        // ModePanel: match modes
        public const string ModePrefab = "UIPrefab/MainInterface/Mode/ModePanel";
        // MatchWaitPanel: waiting for a match
        public const string MatchWaitPrefab = "UIPrefab/MainInterface/Mode/MatchWaitPanel";
        // PVERoomPanel: battle against the computer
        public const string PVERoomPrefab = "UIPrefab/MainInterface/Mode/PVERoomPanel";
        // SelectHeroPanel: hero select
        public const string SelectHeroPrefab = "UIPrefab/MainInterface/SelectHeroPanel/SelectHeroPanel";
        // SelectHeroAvatarPanel: skins and weapons in hero select
        public const string SelectHeroAvatarPrb = "UIPrefab/MainInterface/SelectHeroPanel/SelectHeroAvatarPanel";
        // FriendsPanel: friends, search and nearby players
        public const string FriendsPrefab = "UIPrefab/MainInterface/Friends/FriendsPanel";
        // GroupInvitePanel: team up
        public const string GroupInvitePrefab = "UIPrefab/MainInterface/GroupInvite/GroupInvitePanel";
        // MsgInvitePanel: received team invitations
        public const string MsgInvitePrefab = "UIPrefab/MainInterface/GroupInvite/MsgInvitePanel";
        // MessagePanel: mail and friend requests
        public const string MessagePrefab = "UIPrefab/MainInterface/Message/MessagePanel";
        // ChatPanel: chat
        public const string ChatPanelPrb = "UIPrefab/ChatSystem/ChatPanel";
        // CharInfoMainPanel: profile pages
        public const string CharInfoMainPrefab = "UIPrefab/MainInterface/CharInfo/CharInfoMainPanel";
        // CharInfoDataPanel: profile data
        public const string CharInfoDataPrefab = "UIPrefab/MainInterface/CharInfo/CharInfoDataPanel";
        // CharInfoHeroPanel: profile heroes
        public const string HeroPanelPrefab = "UIPrefab/MainInterface/CharInfo/CharInfoHeroPanel";
        // ChangeNamePanel: rename
        public const string ChangeNamePrefab = "UIPrefab/MainInterface/CharInfo/ChangeNamePanel";
        // ChangeHeadPanel: avatar and frame
        public const string ChangeHeadPrefab = "UIPrefab/MainInterface/CharInfo/ChangeHeadPanel";
        // PlayerInfoPanel: another player's profile
        public const string PlayerInfoPrefab = "UIPrefab/MainInterface/CharInfo/PlayerInfoPanel";
        // HeroManagePanel: hero management pages
        public const string HeroManagePanelPrb = "UIPrefab/MainInterface/HeroManage/HeroManagePanel";
        // HeroSkillManagePanel: hero skills
        public const string HeroSkillManagePanelPrb = "UIPrefab/MainInterface/HeroManage/HeroSkillManagePanel";
        // HeroSkinManagePanel: hero skins
        public const string HeroSkinManagePanelPrb = "UIPrefab/MainInterface/HeroManage/HeroSkinManagePanel";
        // HeroWeaponManagePanel: hero weapons
        public const string HeroWeaponManagePanelPrb = "UIPrefab/MainInterface/HeroManage/HeroWeaponManagePanel";
        // HeroGemManagePanel: a hero's gem page
        public const string HeroGemManagePrefab = "UIPrefab/MainInterface/HeroManage/HeroGemManagePanel";
        // HeroTalentManagePanel: a hero's talents
        public const string HeroTalentManagePrefab = "UIPrefab/MainInterface/HeroManage/HeroTalentManagePanel";
        // GemMainPanel: gem equip, fusion and polish
        public const string GemMainPrefab = "UIPrefab/MainInterface/Gem/GemMainPanel";
        // TalentPanel: talents
        public const string TalentPrefab = "UIPrefab/MainInterface/Talent/TalentPanel";
        // HonorPanel: honor and rank lists
        public const string HonorPrefab = "UIPrefab/MainInterface/Honor/HonorPanel";
        // StoreBuyConfirmPanel: confirm a purchase
        public const string StoreBuyConfirmPanel = "UIPrefab/MainInterface/Store/StoreBuyConfirmPanel";
        // StoreBuyManyConfirmPanel: confirm buying several
        public const string StoreBuyManyConfirmPanel = "UIPrefab/MainInterface/Store/StoreBuyManyConfirmPanel";
        // StoreAvatarPanel: skins and weapons of a store hero
        public const string StoreAvatarPrb = "UIPrefab/MainInterface/Store/StoreAvatarPanel";
        // BuyMonthCardPanel: month card purchase
        public const string BuyMonthCardPrb = "UIPrefab/MainInterface/Store/BuyMonthCardPanel";
        // MonthCardDescPanel: month card description
        public const string MonthCardDescPrb = "UIPrefab/MainInterface/Store/MonthCardDescPanel";
        // ChargePanel: recharge
        public const string ChargePanelPrb = "UIPrefab/MainInterface/ChargePanel/ChargePanel";
        // PackageAwardPanel: activities and rewards
        public const string PackageAwardPanelPrb = "UIPrefab/MainInterface/PackageAward/PackageAwardPanel";
        // AmuletPanel: amulets
        public const string AmuletPanelPrefab = "UIPrefab/MainInterface/Amulet/AmuletPanel";
        // AmuletEquipPanel: equip an amulet
        public const string AmuletEquipPanelPrefab = "UIPrefab/MainInterface/Amulet/AmuletEquipPanel";
        // PlayerDepotPanel: depot
        public const string PlayerDepotPrefab = "UIPrefab/MainInterface/PlayerDepot/PlayerDepotPanel";
        // UserSuggestPanel: feedback
        public const string SuggestPanelPrefab = "UIPrefab/MainInterface/UserSuggestion/UserSuggestPanel";
        // BuyPowerPanel: buy stamina
        public const string BuyPowerPrefab = "UIPrefab/MainInterface/Power/BuyPowerPanel";
        // LocalPanel: local network battle
        public const string LocalPrefab = "UIPrefab/Near/LocalPanel";
        // LocalRoomPanel: local network room
        public const string LocalRoomPrefab = "UIPrefab/Near/LocalRoomPanel";
        #endregion

        #region Battle
        // atlas of the battle icons, loaded by DynamicAtlas
        public const string BattleDynamicAtlas = "UIPrefab/BattleView0613/BattleDynamicAtlas";
        // BattleShopPanel: item shop in battle
        public const string BattleShopPrefab = "UIPrefab/BattleView0613/BattleShopPanel";
        // Shop_SellConfirmPanel: confirm selling an item
        public const string Shop_SellConfirmPanelPrb = "UIPrefab/BattleView0613/Shop_SellConfirmPanel";
        // DetailInfoTipPanel: battle score board
        public const string DetailInfoTipPanelPrefab = "UIPrefab/BattleView0613/DetailInfoTipPanel";
        // DetailInfoTipPanel of a 2v2 battle
        public const string DetailInfoTipPanelPrefab2V2 = "UIPrefab/BattleView0613/DetailInfoTipPanel2V2";
        // DetailInfoTipPanel of a 3v3 battle
        public const string DetailInfoTipPanelPrefab3V3 = "UIPrefab/BattleView0613/DetailInfoTipPanel3V3";
        // CapitulatePanel: surrender vote
        public const string BattleCapitulatePrefab = "UIPrefab/BattleView0613/CapitulatePanel";
        // BattleEndPanel of a 1v1 battle
        public const string BattleEnd_1v1_Prefab = "UIPrefab/BattleView0613/BattleEndPanel_1v1";
        // BattleEndPanel of a 2v2 battle
        public const string BattleEnd_2v2_Prefab = "UIPrefab/BattleView0613/BattleEndPanel_2v2";
        // BattleEndPanel of a 3v3 battle
        public const string BattleEnd_3v3_Prefab = "UIPrefab/BattleView0613/BattleEndPanel_3v3";
        // BattleEndPanel of a god battle
        public const string GodBattleEndPrefab = "UIPrefab/BattleView0613/BattleEndPanel_God";
        // BattleEndRewardPanel: rewards after a battle
        public const string BattleEndRewardPrefab = "UIPrefab/BattleView0613/BattleEndRewardPanel";
        // ReportPanel: report a player after a battle
        public const string BattleReportPrefab = "UIPrefab/BattleView0613/ReportPanel";
        #endregion
    }
}
