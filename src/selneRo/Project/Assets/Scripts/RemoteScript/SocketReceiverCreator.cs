/*
 * Turns a numeric message id into the receiver object that handles that message. There is one
 * public method per message group, and the caller picks the group before passing the id. The
 * combat group reads from a 256-slot array filled once when the class initializes, so its handlers
 * are shared objects. Every other group runs a switch and constructs a new handler on each call.
 * Any id a group does not map comes back as null, except that a combat id outside 0 to 255 throws
 * instead. Ids only mean something inside their group, so the same number gives unrelated handlers
 * from different creators.
 */
using selneRo.Generic.Assets.Scripts.RemoteScript.Struct;
using selneRo.Generic.Assets.Scripts.RemoteScript.Struct.ActivityRev;
using selneRo.Generic.Assets.Scripts.RemoteScript.Struct.Broadcast.Receive;
using selneRo.Generic.Assets.Scripts.RemoteScript.Struct.CombatRev;
using selneRo.Generic.Assets.Scripts.RemoteScript.Struct.ConnectRev;
using selneRo.Generic.Assets.Scripts.RemoteScript.Struct.InscriptionRev;
using selneRo.Generic.Assets.Scripts.RemoteScript.Struct.NearRev;
using selneRo.Generic.Assets.Scripts.RemoteScript.Struct.OffLinePveInfoReportRev;
using selneRo.Generic.Assets.Scripts.RemoteScript.Struct.PowerReceiver;
using selneRo.Generic.Assets.Scripts.RemoteScript.Struct.RankRev;
using selneRo.Generic.Assets.Scripts.RemoteScript.Struct.ReqCombatRev;
using selneRo.Generic.Assets.Scripts.RemoteScript.Struct.RoomCommand.Rev;
using selneRo.Generic.Assets.Scripts.RemoteScript.Struct.SocialRev;
using selneRo.Generic.Assets.Scripts.RemoteScript.Struct.TalentRev;
using selneRo.Generic.Assets.Scripts.RemoteScript.Struct.UserDataRev;
using selneRo.Project.Assets.Scripts.DataManager.Combat;
using selneRo.Project.Assets.Scripts.DataManager.Combat.ReqCombatRev;
using selneRo.Project.Assets.Scripts.DataManager.Combat.Struct;
using selneRo.Project.Assets.Scripts.RemoteScript.Struct;
using selneRo.Project.Assets.Scripts.RemoteScript.Struct.UserDataRev;
using selneRo.RemoteScript.Struct;
using selneRo.RemoteScript.Struct.Amulet.Receive;
using selneRo.RemoteScript.Struct.BanHero;
using selneRo.RemoteScript.Struct.Challenge.Rev;
using selneRo.RemoteScript.Struct.Chat.Rev;
using selneRo.RemoteScript.Struct.Chat.Send;
using selneRo.RemoteScript.Struct.CloudStore.Rev;
using selneRo.RemoteScript.Struct.CombatRev;
using selneRo.RemoteScript.Struct.Corps.CorpsRev;
using selneRo.RemoteScript.Struct.EverydayTask;
using selneRo.RemoteScript.Struct.Gem.Receive;
using selneRo.RemoteScript.Struct.Honor.Receive;
using selneRo.RemoteScript.Struct.Inscription.Receive;
using selneRo.RemoteScript.Struct.MailAndNoticeRev;
using selneRo.RemoteScript.Struct.NearFriend.Recv;
using selneRo.RemoteScript.Struct.OB.OBGame.Msg;
using selneRo.RemoteScript.Struct.OB.OBRecord.Msg;
using selneRo.RemoteScript.Struct.PackageAward;
using selneRo.RemoteScript.Struct.ReqCombatRev;
using selneRo.RemoteScript.Struct.RoomCommand.Rev;
using selneRo.RemoteScript.Struct.SocialRev;
using selneRo.RemoteScript.Struct.UserDataRev;

namespace selneRo.Project.Assets.Scripts.RemoteScript {
    /// <summary>
    /// As a static class it has no instances, and the combat array is its only stored state. The
    /// switch-based creators read nothing but their argument, so they can be called in any order
    /// and need no setup call first.
    /// </summary>
    public static class SocketReceiverCreator {
        /// <summary>
        /// Built once when the class is first used. Every combat message id maps to one shared
        /// handler instance for the life of the program, so a handler returned from this table is
        /// reused across messages and must not keep per-message state that callers depend on.
        /// </summary>
        private static IReceriver[] _CombatReceriver = _CreateCombatRecerivers();

        /// <summary>
        /// Every combat handler is built eagerly here. All of the constructors below run during
        /// type initialization, before the first combat message is looked up, even for ids that
        /// never arrive. The returned array is the whole lookup table, so adding a combat message
        /// needs one more slot assignment here and no change to CreatorCombatReceriver.
        /// </summary>
        private static IReceriver[] _CreateCombatRecerivers() {
            // The table has 256 slots, so valid combat ids run from 0 to 255. Any slot not
            // assigned below stays null, and the lookup returns null for it. A new combat id above
            // 255 needs this size raised, or the assignment itself throws IndexOutOfRangeException
            // while the class initializes.
            var CombatReceriver = new IReceriver[256];
            // Assignment order does not matter because each line writes its own slot. If two lines
            // named the same id, the later one would silently replace the earlier handler.
            CombatReceriver[13] = new PvpOnDamageSynRev();
            // No line assigns low ids such as 0 to 3, 5, 7, 8 and 10, so those slots keep the
            // default null. CreatorCombatReceriver(0) therefore returns null, while
            // CreatorCombatReceriver(13) returns the PvpOnDamageSynRev built on the line above.
            CombatReceriver[32] = new PVPInitRev();
            CombatReceriver[6] = new PvpCombatStartetRev();
            CombatReceriver[100] = new PvpUseSkillSynRev();
            CombatReceriver[60] = new PvpAddEffectSynRev();
            CombatReceriver[112] = new PvpRemoveEffectSynRev();
            CombatReceriver[45] = new PvpAddHealSynRev();
            CombatReceriver[17] = new PvpAIobjectTargetSynRev();
            CombatReceriver[93] = new PvpOpMsgsynRev();
            // CombatEndRev in slot 39 and PvnCombatEndRev in slot 201 are separate objects in
            // separate slots, so each of those ids reaches only its own handler.
            CombatReceriver[39] = new CombatEndRev();
            CombatReceriver[104] = new PvpUsePropSynRev();
            CombatReceriver[76] = new PvpRoleMoveRev();
            CombatReceriver[117] = new PvpRoleSysActionStateRev();
            CombatReceriver[69] = new PvpGamePauseRev();
            CombatReceriver[58] = new PvpRoleBornRev();
            CombatReceriver[27] = new PvpLoadProgressRev();
            CombatReceriver[21] = new CombatHeroReviveRev();
            CombatReceriver[14] = new PvpRoleDieRev();
            CombatReceriver[107] = new CombatErrorRev();
            CombatReceriver[67] = new CombatHeroInfoRev();
            CombatReceriver[11] = new CombatTeamInfoRev();
            CombatReceriver[81] = new PvpBuyHeroPropRev();
            CombatReceriver[105] = new PvpSellHeroPropRev();
            CombatReceriver[74] = new CombatTeamAttrSynRev();
            CombatReceriver[68] = new PvpPickUpItemRev();
            CombatReceriver[31] = new UpdateBackPackItemRev();
            CombatReceriver[52] = new UpgradeHeroSkillRev();
            CombatReceriver[92] = new PvpTargetSynRev();
            CombatReceriver[109] = new PvpRoleInitRev();
            // This PvpCombatResultRev instance is separate from the ones CreatorLoginReceriver
            // builds for login id 78. The combat table always hands back this one object, while
            // the login path makes a new one on every call.
            CombatReceriver[62] = new PvpCombatResultRev();
            CombatReceriver[73] = new PvpConfigHeroSelectRev();
            CombatReceriver[80] = new Pvp_soldiesMoveTargetRev();
            CombatReceriver[15] = new PvpTestPostion();
            CombatReceriver[53] = new Pvp_RoleVisibleSynRev();
            CombatReceriver[16] = new PvpJoyStateSynRev();
            CombatReceriver[114] = new PvpMiniMapWarnPosRev();
            CombatReceriver[51] = new PvpEnemySelectHeroConfirmRev();
            CombatReceriver[85] = new Pvp_HeroAttributeSynRev();
            CombatReceriver[44] = new NearSelectHeroRev();
            CombatReceriver[26] = new pvpRoleBeastBornRev();
            CombatReceriver[9] = new pvpHeropostionRev();
            CombatReceriver[115] = new PvpSkillStartKeyRev();
            CombatReceriver[4] = new pvpPartnerInfoRev();
            CombatReceriver[49] = new pvpPartnerConfirmSel();
            CombatReceriver[75] = new PVPBattleNoticeRev();
            // The 200 to 202 block starts a higher numbering range inside the same 256-slot table.
            // Ids from 203 to 255 are still free.
            CombatReceriver[200] = new Pvn_SoldiesMoveTargetRev();
            CombatReceriver[201] = new PvnCombatEndRev();
            CombatReceriver[202] = new PvnCombatAddGoldRev();
            CombatReceriver[87] = new CombatReconnectRev();
            CombatReceriver[90] = new CombatReSyncSoliderRev();
            CombatReceriver[91] = new CombatReSyncOthersRev();
            CombatReceriver[84] = new CombatResetRev();
            CombatReceriver[79] = new PvpChangeTeamLeader();
            CombatReceriver[12] = new NotifySetCurCombatSkinRev();
            // Slot 77 holds one shared BuyItemFromStoreRev, while login id 41 builds a new
            // BuyItemFromStoreRev per call. The two paths therefore never hand out the same
            // object.
            CombatReceriver[77] = new BuyItemFromStoreRev();
            CombatReceriver[72] = new PvpConfirmSelHeroAll();
            CombatReceriver[55] = new PvpChooseInscriptionPageRev();
            CombatReceriver[59] = new CombatBuyWeaponRev();
            CombatReceriver[65] = new SetHeroWeaponRev();
            CombatReceriver[19] = new PvpBroadCastRev();
            CombatReceriver[97] = new CombatIdleRev();
            CombatReceriver[34] = new CombatKillBossRev();
            CombatReceriver[119] = new PvpHeroResetPos();
            // Slot 120 is filled further down the list rather than here, yet 119 through 145 all
            // end up assigned. Reading the list from top to bottom is not enough to tell whether
            // an id is already taken.
            CombatReceriver[121] = new PvpBoxBornRecv();
            CombatReceriver[122] = new PvpBoxDestroyRecv();
            CombatReceriver[22] = new CapitulateActiveRev();
            CombatReceriver[28] = new UpdateCapitulateVoteRev();
            CombatReceriver[29] = new PvpSyncConnectNumRev();
            CombatReceriver[123] = new PvpSuperEquiperKillNoticeRev();
            CombatReceriver[124] = new PvpBuySuperEquipRev();
            CombatReceriver[125] = new FreeEquipListRev();
            CombatReceriver[126] = new ChangeFreeEquipRev();
            CombatReceriver[127] = new GetFreeEquipRev();
            CombatReceriver[128] = new BattleCanNotBuyItemRev();
            CombatReceriver[129] = new BattleTipsRev();
            CombatReceriver[130] = new BattleCanBuyGodItemRev();
            CombatReceriver[131] = new GodBossBornRev();
            CombatReceriver[132] = new PvpNotifyWarningRev();
            CombatReceriver[133] = new BattleUpdateCharInfoRev();
            CombatReceriver[134] = new PvpShopExInitRev();
            CombatReceriver[135] = new NotifyBattleChatRev();
            CombatReceriver[136] = new PlayerToBanRev();
            CombatReceriver[137] = new SelectBanRev();
            CombatReceriver[138] = new NotifySelectBanRev();
            CombatReceriver[139] = new ConfirmBanRev();
            CombatReceriver[140] = new NotifyConfirmBanRev();
            CombatReceriver[141] = new PlayerToSelectRev();
            CombatReceriver[142] = new NotifyBanHeroListRev();
            // From here on the assignments jump around: 148 and 149 come before 147, and 143 to
            // 145 are set later. Once the whole list has run, the only empty slots between 119 and
            // 176 are 146, 157 and 159, and 177 to 199 are empty too.
            CombatReceriver[148] = new ResetBanRev();
            CombatReceriver[149] = new PvpCombatDelayDeadRev();
            CombatReceriver[147] = new RefreshBanRev();
            CombatReceriver[143] = new NotifySelectHeroRev();
            CombatReceriver[144] = new HeroFlashRev();
            CombatReceriver[120] = new PvpCombatRoleDispRev();
            CombatReceriver[150] = new OBAllDataRev();
            CombatReceriver[151] = new OBTeamAttrRev();
            CombatReceriver[152] = new OBPlayerAttrRev();
            CombatReceriver[145] = new CommonBattleTipsRev();
            CombatReceriver[153] = new HeroAttributeAllInfoRev();
            CombatReceriver[154] = new HeroAttributeInfoRev();
            CombatReceriver[155] = new PvpUseItemSkillRev();
            // Slots 160 to 163 are filled before 156 and 164. As everywhere in this table, only
            // the index written on each line decides which id reaches which handler.
            CombatReceriver[160] = new BanHeroSwapRev();
            CombatReceriver[161] = new BanHeroSwapDealRev();
            CombatReceriver[162] = new BanHeroSwapNotifyRev();
            CombatReceriver[163] = new BanTeamHeroListRev();
            CombatReceriver[156] = new BossBornTimeRev();
            CombatReceriver[164] = new PvpChatMessageRev();
            CombatReceriver[165] = new OBCurrentLookingCountRev();
            CombatReceriver[170] = new CombatServerChangeRev();
            CombatReceriver[171] = new CombatCheckStartRev();
            CombatReceriver[172] = new CombatModelParamSyc();
            CombatReceriver[158] = new CombatOBGameStateRev();
            CombatReceriver[173] = new CombatTargetStateRev();
            CombatReceriver[174] = new BattleTipsClientRev();
            CombatReceriver[175] = new BattleTipsParamClientRev();
            CombatReceriver[176] = new PvpResetSelectHeroRev();
            CombatReceriver[167] = new PvpPreBattlePrepareRev();
            CombatReceriver[166] = new PvpPreBattleTeamListRev();
            CombatReceriver[168] = new PvpBeginRemoveEyeRev();
            // This line completes the run from 164 to 176, and every slot in that run is now
            // filled.
            CombatReceriver[169] = new PvpEndRemoveEyeRev();

            // The array goes straight into the static field, and no other code in the class writes
            // to it, so every later combat lookup only reads this filled table. If any assignment
            // above throws, the field is never set, and reading it then fails with a
            // TypeInitializationException that wraps the original error.
            return CombatReceriver;
        }

        /// <summary>
        /// Unlike the other creators, this returns a cached instance rather than a new object on
        /// each call. Two calls with the same id therefore return the same object.
        /// </summary>
        public static IReceriver CreatorCombatReceriver(int strMsgID) {
            // No bounds check here, so an id below 0 or above 255 throws IndexOutOfRangeException.
            // An id inside the range with no handler returns null, the same as the switch-based
            // creators.
            return _CombatReceriver[strMsgID];
        }

        /// <summary>
        /// Each call below constructs a fresh handler, so instances are never shared between
        /// messages. Ids not listed return null, and callers must treat null as "no handler for
        /// this message".
        /// </summary>
        public static IReceriver CreatorPublishReceriver(int strMsgID) {
            // Example: CreatorPublishReceriver(14) returns a new PublishServerListRev. Ids 16 to
            // 19 fall to default and return null, because this group maps only 13, 14, 15, 20 and
            // 21.
            switch (strMsgID) {
                case 14:
                    return new PublishServerListRev();
                case 15:
                    return new PublishServerSelectRev();
                case 13:
                    return new PublishLoginRev();
                case 21:
                    return new UserRegisterRev();
                case 20:
                    return new GetRandAccountRev();
                default:
                    return null;
            }
        }

        /// <summary>
        /// Maps 1 and 3 to 10, and id 2 is not listed so it returns null. Placing 8 right after 1
        /// has no effect, because a switch selects its case by value and not by position.
        /// </summary>
        public static IReceriver CreatorRankReceriver(int strMsgID) {
            switch (strMsgID) {
                case 1:
                    return new RankListRev();
                case 8:
                    return new RankLogRev();
                case 3:
                    return new GetCanChallengeListRev();
                case 4:
                    return new GetMyRankRev();
                case 5:
                    return new GetRankRewardRev();
                case 6:
                    return new RankRewardRemainTimeNotify();
                case 7:
                    return new GetMyRankXDLRev();
                case 9:
                    return new NotifyChallengeCostRev();
                case 10:
                    return new NotifyChallengeListRev();
                default:
                    return null;
            }
        }

        /// <summary>
        /// Ids in this group are sparse, with 42 and 72 to 76 far from 1 to 5. Only the listed
        /// values produce a handler.
        /// </summary>
        public static IReceriver CreatorReqCombatReceriver(int strMsgID) {
            // For example, 42 returns a new PVEInitRev, 73 a PveHeroSelectRev and 76 a
            // PveHeroInfoRev. Ids 3, 4, 6 to 22 and 24 to 41 match no case and return null.
            switch (strMsgID) {
                case 1:
                    return new JoinCombatReqRev();
                case 2:
                    return new NotifyCancelMatchResult();
                case 72:
                    return new CombatServerInfoRev();
                case 5:
                    return new GetBattleAwardRev();
                case 42:
                    return new PVEInitRev();
                case 75:
                    return new PveTeamInfoRev();
                case 76:
                    return new PveHeroInfoRev();
                case 74:
                    return new PveConfigHeroSelectRev();
                case 73:
                    return new PveHeroSelectRev();
                case 23:
                    return new BattleEndPveRev();
                default:
                    return null;
            }
        }

        /// <summary>
        /// Covers 5 to 8, 10 to 15 and 17 to 27. Ids 9 and 16, and anything below 5 or above 27,
        /// return null, so a new activity id can fill one of those gaps as a new case without
        /// touching existing ones.
        /// </summary>
        public static IReceriver CreatorActivityReceriver(int strMsgID) {
            switch (strMsgID) {
                case 5:
                    return new PackageStateRev();
                case 6:
                    return new DailyAwardRev();
                case 7:
                    return new AccumulateAwardRev();
                case 8:
                    return new ActivationAwardRev();
                case 10:
                    return new TreasureFreeTimeRev();
                case 11:
                    return new TreasureRaffleRev();
                case 12:
                    return new ChargeAwardRev();
                case 13:
                    return new AccumulateMonthAwardRev();
                case 14:
                    return new OperatorActivityStateRev();
                case 15:
                    return new GetOperatorAwardRev();
                case 17:
                    return new GetKingSkinRev();
                case 18:
                    return new NotifyActivityConfigRev();
                case 19:
                    return new NotifyActivityConfigChangeRev();
                case 20:
                    return new NotifyOpenUrlRev();
                case 21:
                    return new NotifyEverydayTaskConfigRev();
                case 22:
                    return new GetEverydayTaskAwardRev();
                case 23:
                    return new NotifyRecruitTaskConfigRev();
                case 24:
                    return new NotifyRecruitTaskStateRev();
                case 25:
                    return new GetRecruitTaskAwardRev();
                case 26:
                    return new NotifyGetEverydayTaskAwardRev();
                case 27:
                    return new GetEverydayTaskWeekAwardRev();
                default:
                    return null;
            }
        }

        /// <summary>
        /// This is the largest group, and its ids are not in numeric order, so check every case for
        /// a duplicate before adding one. C# rejects a repeated case label at compile time. Any id
        /// not listed returns null.
        /// </summary>
        public static IReceriver CreatorLoginReceriver(int strMsgID) {
            // Beyond the gaps noted at individual cases, whole stretches such as 6, 8 to 10 and 89
            // to 101 have no case and reach default.
            switch (strMsgID) {
                case 26:
                    return new BattleInfoRev();
                case 2:
                    return new LoginGameServerRev();
                case 125:
                    return new YYBPrePurchaseProductRev();
                case 129:
                    return new CountryFlagRev();
                case 131:
                    return new LanguageTypeRev();

                case 3:
                    return new CreatChartRev();
                case 4:
                    return new UserDataCharInfoRev();
                case 1:
                    // Id 1 returns a new HeartRev every time, so a steady stream of these messages
                    // costs one allocation per message.
                    return new HeartRev();
                case 7:
                    return new UserHeroInfoRev();
                case 149:
                    return new OffLinePveInfoReportRev();
                case 11:
                    return new UserSkinInfoRev();
                case 16:
                    return new TeachStepRev();
                case 17:
                    return new TeachFinishRewardRev();
                case 27:
                    return new BattleInfoUpdateRev();
                case 5:
                    return new UpdateCharInfoRev();
                case 32:
                    // Ids 32 to 39 form an unbroken run of inscription handlers. Ids 117, 118 and
                    // 164 add further inscription cases far away from that run.
                    return new ReqUserInscriptionRev();
                case 33:
                    return new EquipInscriptionSettingRev();
                case 34:
                    return new FusionInscriptionRev();
                case 35:
                    return new PolishInscriptionRev();
                case 36:
                    return new BuyInscriptionsRev();
                case 37:
                    return new UserInscriptionPagesRev();
                case 38:
                    return new RepairInscriptionsRev();
                case 39:
                    return new NewInscriptionPageRev();
                case 117:
                    return new ModifyInscriptionPageNameRev();
                case 118:
                    return new UpdateInscriptionDurationRev();
                case 67:
                    // Ids 63 to 68 and 70 to 82 are all mapped, though their cases are spread
                    // across the switch. Between 63 and 88, only 69, 83 and 86 have no case.
                    return new GetUserPowerRev();
                case 68:
                    return new BuyPowerRev();
                case 70:
                    return new UserChargeRev();
                case 75:
                    return new RequestWeekFreeRev();
                case 76:
                    return new ChargeByMoneyRev();
                case 77:
                    return new ChargeConfigDataRev();
                case 78:
                    // Handler types are not unique to one group. PvpCombatResultRev is also built
                    // for combat id 62, so the same message type can arrive through either
                    // channel.
                    return new PvpCombatResultRev();
                case 81:
                    return new UnreadChatMsgRev();
                case 85:
                    return new BuyTianTiTickedRev();
                case 87:
                    return new RenewCharCreditRev();
                case 88:
                    return new CorpsChatMsgRev();
                case 79:
                    return new StoreConfigRev();
                case 80:
                    return new BattleReportRev();
                case 82:
                    return new WeChatShareSuccessRev();
                case 71:
                    return new UpdateChargeBuyCountRev();
                case 72:
                    return new MonthCardServiceTimeRev();
                case 73:
                    return new SyncServerTimeRev();
                case 74:
                    return new NotifyRefreshWeekFreeRev();
                case 63:
                    return new GetTalentStoneRev();
                case 64:
                    return new UpdateTalentStoneRev();
                case 65:
                    return new ActiveTalentRev();
                case 66:
                    return new ResetTalentRev();
                // Ids 40 to 43, 46 to 53 and 55 to 62 are all mapped, while 44, 45 and 54 return
                // null.
                case 40:
                    return new CharStatusRev();
                // Id 13 here yields ServerOfflineRev. The same number gives PublishLoginRev from
                // CreatorPublishReceriver and the PvpOnDamageSynRev table entry from the combat
                // group, so the creator the caller picks, not the id, decides the handler.
                case 13:
                    return new ServerOfflineRev();
                case 41:
                    // BuyItemFromStoreRev is also registered for combat id 77, so it is handled
                    // through both the login group and the combat table.
                    return new BuyItemFromStoreRev();
                case 42:
                    return new UpdatePlayerDepotRev();
                case 43:
                    return new UpdateUserHeroRev();
                case 46:
                    return new SellItemInDepotRev();
                case 47:
                    return new StrengthenPropRev();
                case 48:
                    return new WashPropRev();
                case 49:
                    return new RequestLevelUpStoreHeroRev();
                case 50:
                    return new UpdateUserMissionRev();
                case 51:
                    return new UserMissionRewardRev();
                case 52:
                    return new InitStoreItemBuyCountRev();
                case 53:
                    return new OpenBoxRev();
                case 55:
                    return new NotifyErrorRev();
                case 56:
                    return new UpdateUserSkinRev();
                case 57:
                    return new ServerMessageRev();
                case 58:
                    return new UserFrameDataRev();
                case 59:
                    return new UpdateShapeFrameRev();
                case 60:
                    return new SetUsingFrameRev();
                case 61:
                    return new WeaponListRev();
                case 62:
                    return new UpdateWeaponRev();
                // Ids 102 and 105 sit near the run from 110 to 122, which is fully mapped. Ids
                // 103, 104 and 106 to 109 are not mapped and return null.
                case 102:
                    return new NotifyUpdateAmuletRev();
                case 110:
                    return new CharBattleInfoReqRev();
                case 105:
                    return new NotifyUpdateSummonerRev();
                case 111:
                    return new NotifyUserNameChageRev();
                case 112:
                    return new ReqSuggestConfigRev();
                case 113:
                    return new CommitUserSuggestRev();
                case 114:
                    return new PublicNotifyActive();
                case 115:
                    return new PublicGameActiveRev();
                case 116:
                    return new PublicNotifyUpdateRev();
                case 119:
                    return new PublicNotifyDeh();
                case 120:
                    return new ServerIconPathListRev();
                case 121:
                    return new CombatServerPingListRev();
                case 122:
                    return new AppStoreStarRev();
                case 84:
                    return new UpdateStoreRev();
                case 126:
                    return new ReqNormalVersionRev();
                case 128:
                    return new GetCoprsInviteListRev();
                case 130:
                    return new CoinAwardRateTimeRev();
                case 132:
                    return new UserConfigRev();
                case 134:
                    return new NotifyManyPolishGemResultRev();
                case 135:
                    return new NotifyChoosePolishGemAttrResultRev();
                case 136:
                    return new NotifyUserTagsInfoRev();
                case 137:
                    return new NotifyUser5v5PvEOrPvPRev();
                // Cases 145 and 146 are written between 137 and 139. Ids 138, 140, 143, 144, 147
                // and 148 have no case and return null.
                case 145:
                    return new CharCommonBattleInfoReqRev();
                case 146:
                    return new CharBattleDataReqRev();
                case 139:
                    return new NotifyBatchFusionGemRev();
                case 141:
                    return new NotifyUpdateAfreecaBJRev();
                case 142:
                    return new GainLuckyPackageRev();
                case 150:
                    return new NotifyChipStoreRev();
                case 151:
                    return new NotifyChipExchangeRev();
                case 153:
                    return new NotifyEmployerStoreRev();
                case 154:
                    return new NotifyEmployerStoreBuyRev();
                case 156:
                    return new PrepareBattleEquitListRev();
                case 157:
                    return new PrepareBattleSettingEquitListRev();
                // Ids 156 to 166 are all mapped even though the cases are out of order. Id 167
                // returns null.
                case 160:
                    return new NotifyUpgradeGemRev();
                case 161:
                    return new NotifyDecomposeGemRev();
                case 162:
                    return new NotifyGemPageInfoRev();
                case 163:
                    return new NotifyOpenGemPageSlotRev();
                case 164:
                    // Both 33 and 164 build EquipInscriptionSettingRev, so two different message
                    // ids are decoded by the same handler type.
                    return new EquipInscriptionSettingRev();
                case 165:
                    return new NotifyUserConfig2Rev();
                case 159:
                    return new ReqCreateNewComerRev();
                case 158:
                    return new ReqNewComerNameListRev();
                case 166:
                    return new NotifyLeagueTicketRev();
                case 168:
                    return new NotifyRecommendStoreRev();
                case 169:
                    // The fully qualified name is needed because the using list imports several
                    // Struct namespaces, and the short name alone would be ambiguous or would
                    // resolve to a different type.
                    return new selneRo.RemoteScript.Struct.Talent.Receive.NotifyLeagueHeroTalentRev();
                // Placing 210 and 211 between 169 and 170 changes nothing about dispatch, since
                // the switch matches by value. The group's highest mapped id is 211, and 172 to
                // 209 return null.
                case 210:
                    return new WeaponUpLvConfigurationRev();
                case 211:
                    return new WeaponUpLvReqRev();
                case 170:
                    // This uses the same fully qualified form as case 169, and shortening it would
                    // bring back the name clash described there.
                    return new selneRo.RemoteScript.Struct.Talent.Receive.NotifyLeagueResetTalentRev();
                case 171:
                    return new NotifyOverlapPropExchangeRev();
                default:
                    return null;
            }
        }

        /// <summary>
        /// No ids are mapped yet, so every id returns null.
        /// </summary>
        public static IReceriver CreatorCharReceriver(int strMsgID) {
            // With only a default label, every argument returns null, including 0 and negative
            // values. Adding a case here is the only change needed for this group to start
            // producing handlers.
            switch (strMsgID) {
                default:
                    return null;
            }
        }

        /// <summary>
        /// Id 0 is a valid message here and maps to the connected event, so a zero id must not be
        /// treated as "no message".
        /// </summary>
        public static IReceriver CreatorConnectReceriver(int strMsgID) {
            switch (strMsgID) {
                case 1:
                    // Case order does not matter here, and 1 is listed before 0. Ids 0 to 3 are
                    // the only ones that produce a handler, and each event gets a newly built
                    // object.
                    return new SocketDisconnectRev();
                case 0:
                    return new SocketConnectedRev();
                case 2:
                    return new SocketTimeOutRev();
                case 3:
                    return new SocketDisposeRev();
                default:
                    return null;
            }
        }

        /// <summary>
        /// Maps 1 to 3, each to a newly built handler. Id 0 and anything above 3 return null.
        /// </summary>
        public static IReceriver CreatorNearReceriver(int strMsgID) {
            switch (strMsgID) {
                case 1:
                    return new NearUserInfoRev();
                case 2:
                    return new NearProxyRev();
                case 3:
                    return new NearReadyRev();
                default:
                    return null;
            }
        }

        /// <summary>
        /// Maps 1 to 4. Id 3 is written before 2, but the switch matches by value, and the blank
        /// line after the default return changes nothing.
        /// </summary>
        public static IReceriver CreateMailNoticReceriver(int iMsgID) {
            switch (iMsgID) {
                case 1:
                    return new NotifyUpdateMailListRev();
                case 3:
                    return new NotifyDeleteMailRev();
                case 2:
                    return new NotifyGetMailAccessoriesRev();
                case 4:
                    return new NotifyReadMailListRev();
                default:
                    return null;

            }
        }


        /// <summary>
        /// The ids fall into separate bands: 1 to 10, 101 to 111, 122, and 201 to 211. Gaps inside
        /// a band, such as 9, 112 to 121, or 202, return null.
        /// </summary>
        public static IReceriver CreateRoomReceiver(int iMsgID) {
            // In the last band, ids 203, 205 and 208 also return null, as do all ids from 123 to
            // 200.
            switch (iMsgID) {
                case 1:
                    return new NotifyCreateRoomRev();
                case 2:
                    return new NotifyInviteFriendRev();
                case 3:
                    return new NotifyQuitRoomRev();
                case 4:
                    return new NotifyJoinRoomRev();
                case 7:
                    return new NotifyUpdateRoomMemberRev();
                case 5:
                    return new NotifyReadyRev();
                case 6:
                    return new NotifyOpRoomPosRev();
                case 8:
                    return new NotifyChangePostionRev();
                case 10:
                    return new NotifyStartGameRev();
                // The band from 101 to 111 has no gaps, so every id in it produces a new handler.
                case 101:
                    return new RefreshRoomListRev();
                case 102:
                    return new SearchRoomRev();
                case 103:
                    return new CreateRoomRev();
                case 104:
                    return new JoinRoomRev();
                case 105:
                    return new InviteFriendRev();
                case 106:
                    return new NotifyBeInvitedRev();
                case 107:
                    return new ReadyStateRev();
                case 108:
                    return new QuitRoomRev();
                case 109:
                    return new NotifyRoomSeatUpdateRev();
                case 110:
                    return new ChangePositionRev();
                case 111:
                    return new StartGameRev();
                case 122:
                    // Fully qualified for the same reason as the talent handlers: the short type
                    // name would be ambiguous among the imported namespaces.
                    return new selneRo.RemoteScript.Struct.CombatRev.RoomGetVoiceRoomRev();
                // Ids 201 to 211 build the OB-prefixed handler types. Each call here returns a new
                // instance, unlike the OB-prefixed entries in the combat table, which are shared
                // objects.
                case 201:
                    return new OBGameListRev();
                case 204:
                    return new OBRequestRecordRev();
                case 206:
                    return new OBRecordVersionRev();
                case 207:
                    return new OBRecordWatchRev();
                case 209:
                    return new OBTourmentReqRev();
                case 210:
                    return new OBTourmentReqStepRev();
                case 211:
                    return new OBGetRecordByIDRev();

                default:
                    return null;


            }

        }

        /// <summary>
        /// Maps 1 to 3 to newly built handlers, and any other id returns null.
        /// </summary>
        public static IReceriver CreateChatReceiver(int iMsgID) {
            switch (iMsgID) {
                case 1:
                    return new NotifyChatRev();
                case 2:
                    return new QuestionNewReplyRev();
                case 3:
                    return new QuestionRecordRev();
                default:
                    return null;
            }
        }

        /// <summary>
        /// There are two bands: 1, 3, 6, 7 and 8 at the low end, and 50 to 52 above. Ids 2, 4, 5
        /// and 9 to 49 return null, and case 8, though written last, matches like any other.
        /// </summary>
        public static IReceriver CreateHonorReceiver(int iMsgID) {
            switch (iMsgID) {
                case 1:
                    return new NotifyHonorRev();
                case 3:
                    return new NotifyStrongestRankRev();
                case 6:
                    return new NotifyHeroFightRankRev();
                case 7:
                    return new NotifyPlayerFightRankRev();
                case 50:
                    return new GodKingRankRev();
                case 51:
                    return new NotifyKingRankRev();
                case 52:
                    return new NotifyLeagueRankRev();
                case 8:
                    return new PrepareBattleEquitRankRev();
                default:
                    return null;
            }
        }


        /// <summary>
        /// Only 1 and 3 are mapped, so 2 returns null even though it lies between them.
        /// </summary>
        public static IReceriver CreateNearFriendReceive(int iMsgID) {
            switch (iMsgID) {
                case 1:
                    return new NotifyJoinToGprs();
                case 3:
                    return new NotifyResearch();
                default:
                    return null;
            }
        }


        /// <summary>
        /// There is no default label. Unmatched ids fall out of the switch to the final return,
        /// which gives the same null result as the other creators.
        /// </summary>
        public static IReceriver CreatorSocialReceriver(int strMsgID) {
            // Mapped ids are 1 to 8, 10, 14 to 16 and 18 to 21, each built anew on every call.
            switch (strMsgID) {
                case 1:
                    return new SearchPlayerRev();
                case 2:
                    return new RequestAddFriendRev();
                case 3:
                    return new DeleteFriendRev();
                case 4:
                    return new UpdateFriendStateInfoRev();
                case 5:
                    return new UpdateFriendListRev();
                case 6:
                    return new UpdateApplyListRev();
                case 7:
                    return new AcknowledgeApplyRev();
                case 8:
                    return new NotifyFriendSpecificInfoRev();
                case 10:
                    return new NotifyFriendStateRev();
                case 14:
                    return new NotifyFriendNameChangedRev();
                case 15:
                    return new NotifyFriendsCheckedRev();
                case 16:
                    return new NotifySweepAddFriendRev();
                case 18:
                    return new NotifyExpendFriendRev();
                case 19:
                    return new ReqEmployMeFriendRev();
                case 20:
                    return new ReqEmployerFriendListRev();
                case 21:
                    return new ReqBecomeEmployerRev();

            }
            // The ids that reach this line are 9, 11 to 13, 17, and any value below 1 or above 21.
            return null;
        }

        /// <summary>
        /// Only id 1 is recognised. Every other id returns null.
        /// </summary>
        public static IReceriver CreateBroadcastReceriver(int strMsgID) {
            switch (strMsgID) {
                case 1:
                    return new NotifyBroadcastRev();
            }
            return null;
        }



        /// <summary>
        /// Id 9 is skipped, so it returns null along with every other unlisted value.
        /// </summary>
        public static IReceriver CreatePvpGroupReceriver(int strMsgID) {
            // Mapped ids are 1 to 8 and 10. Id 0, negatives and anything above 10 skip every case
            // and reach the null return below.
            switch (strMsgID) {
                case 1:
                    return new NotifyGroupInviteRev();
                case 2:
                    return new NotifyBeGroupInviteRev();
                case 3:
                    return new NotifyGroupInviteResponseRev();
                case 4:
                    return new NotifyGroupExitRev();
                case 5:
                    return new NotifyGroupReadyRev();
                case 6:
                    return new NotifyGroupStartRev();
                case 7:
                    return new NotifyGroupKickRev();
                case 8:
                    return new NotifyGroupExitMatch();
                case 10:
                    return new NotifyInTeamPlayerInfo();
            }
            return null;
        }

        /// <summary>
        /// Ids 20, 24, 30 and 36 are unmapped and return null. Id 99 sits apart from the rest as
        /// the shared error reply for this group.
        /// </summary>
        public static IReceriver CreateCorpsReceriver(int strMsgID) {
            // Apart from the gaps the summary lists, the mapped ids run from 1 to 45 without a
            // break. Cases 37 and 38 are written after 99, which has no effect because the switch
            // matches by value. Ids 46 to 98 and anything above 99 return null.
            switch (strMsgID) {
                case 1:
                    return new CreateCorpsRev();
                case 2:
                    return new GetCorpsBaseInfoRev();
                case 3:
                    return new CorpsMemberListRev();
                case 4:
                    return new CorpsListRev();
                case 5:
                    return new JoinCorpsRev();
                case 6:
                    return new SearchCorpsRev();
                case 7:
                    return new UploadIconRev();
                case 8:
                    return new ModifyMemberStatusRev();
                case 9:
                    return new ModifyCorpsInfoRev();
                case 10:
                    return new KickMemberRev();
                case 11:
                    return new LeaveCorpsRev();
                case 12:
                    return new NotifyCorpsInfoUpdateRev();
                case 13:
                    return new NotifyAddMemberRev();
                case 14:
                    return new NotifyRemoveMemberRev();
                case 15:
                    return new NotifyMemberInfoUpdateRev();
                case 16:
                    return new NotifyCorpsDisbandRev();
                case 17:
                    return new DisbandCorpsRev();
                case 18:
                    return new CorpsApplyListRev();
                case 19:
                    return new NotifyJoinCorpsApplyRev();
                case 21:
                    return new DealCorpsApplyRev();
                case 22:
                    return new InviteJoinCoprsRev();
                case 23:
                    return new NotifyInvitJoinRev();
                case 25:
                    return new DealCorpsInviteRev();
                case 26:
                    return new CorpsRankListRev();
                case 27:
                    return new GetLeagueConfigInfoRev();
                case 28:
                    return new FindCorpsLeagueInfoRev();
                case 29:
                    return new CheckingLeagueRev();
                case 31:
                    return new LeagueInviteMatchRev();
                case 32:
                    return new LeagueDealInviteMatchRev();
                case 33:
                    return new LeagueNotifyMatchPlayerStateRev();
                case 34:
                    return new LeagueRequestMatchResultRev();
                case 35:
                    return new LeagueNotifyMatchOverRev();
                case 39:
                    return new NotifyLeagueMatchingRev();
                case 40:
                    return new RecommendCorpsRev();
                case 41:
                    return new NotifyBJLeagueCorpsRev();
                case 99:
                    return new CorpsCommonErrorRev();
                case 37:
                    return new FindCorpsLeagueRankInfoRev();
                case 38:
                    return new FindCorpsIdToLeagueRankRev();
                case 42:
                    return new NotifyCaptainSignUpRev();
                case 43:
                    return new NotifyLeagueLogoRev();
                case 44:
                    return new NotifyPublishLeagueCorpsRev();
                case 45:
                    return new NotifyPublishedLeagueCorpsListRev();
                default:
                    return null;
            }
        }

        /// <summary>
        /// Maps 1 to 5 to newly built handlers. Id 0, negatives and values above 5 return null.
        /// </summary>
        public static IReceriver CreateCloudStoreReceiver(int strMsgID) {
            switch (strMsgID) {
                case 1:
                    return new CloudStoreInfoRev();
                case 2:
                    return new CloudStoreBuyRev();
                case 3:
                    return new CloudStoreDetailRev();
                case 4:
                    return new CloudStoreAwardListRev();
                case 5:
                    return new CloudStoreBuyListRev();
                default:
                    return null;
            }
        }
    }
}
