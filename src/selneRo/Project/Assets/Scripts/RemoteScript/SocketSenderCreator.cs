/*
 * Turns a numeric command ID into a new ISender message object, picked from one protocol area such
 * as login, main server, combat, rank, social, rooms or corps. Each public Create method either
 * forwards to a private switch for its area or holds its own switch. Every matching case builds a
 * fresh instance with new, and an ID with no case falls through to null, so callers must check the
 * result. IDs are only unique within one area: 14 gives GetServerListSend from CreatePulicSender
 * but UserEndFristLoginSend from CreateMainSender. No fields exist, so calls share no state and
 * may come in any order.
 */
using System;
using selneRo.RemoteScript;
using selneRo.RemoteScript.Struct;
using selneRo.Generic.Assets.Scripts.RemoteScript.Struct.PowerSend;
using selneRo.Generic.Assets.Scripts.RemoteScript.Struct.ReqCombatSend;
using selneRo.Generic.Assets.Scripts.RemoteScript.Struct.ActivitySend;
using selneRo.Generic.Assets.Scripts.RemoteScript.Struct.NearSend;
using selneRo.Generic.Assets.Scripts.RemoteScript.Struct.SocialSend;
using selneRo.Generic.Assets.Scripts.RemoteScript.Struct.RankSend;
using selneRo.Generic.Assets.Scripts.RemoteScript.Struct.UserDataSend;
using selneRo.RemoteScript.Struct.Honor.Send;
using selneRo.Generic.Assets.Scripts.RemoteScript.Struct.PowerSend;
using selneRo.Generic.Assets.Scripts.RemoteScript.Struct;
using selneRo.Generic.Assets.Scripts.RemoteScript.Struct.CombatSend;
using selneRo.Generic.Assets.Scripts.RemoteScript.Struct.NearRev;
using selneRo.Generic.Assets.Scripts.RemoteScript.Struct.InscriptionSend;
using selneRo.Generic.Assets.Scripts.RemoteScript.Struct.NearFriend.Send;
using selneRo.Generic.Assets.Scripts.RemoteScript.Struct.TalentSend;
using selneRo.RemoteScript.Struct.RoomCommand.Send;
using selneRo.Generic.Assets.Scripts.RemoteScript.Struct.RoomCommand.Send;
using selneRo.RemoteScript.Struct.Chat.Rev;
using selneRo.RemoteScript.Struct.UserDataSend;
using selneRo.RemoteScript.Struct.Corps.CorpsSend;
using selneRo.RemoteScript.Struct.MailAndNoticeSend;



namespace selneRo.Project.Assets.Scripts.RemoteScript
{
    /// <summary>
    /// 协议管理类
    /// </summary>
    public static class SocketSenderCreator
    {
        #region 创建发送协议类

        /// <summary>
        /// Entry point for the login-side group. The result of _CreatePublicSender is returned
        /// unchanged, which includes null for any ID other than 13, 14, 15, 20 and 21.
        /// </summary>
        public static ISender CreatePulicSender(Int32 stComandID)
        {
            return _CreatePublicSender(stComandID);
        }

        /// <summary>
        /// Forwards to _CreateCombatSender, the table of in-match messages. Its numbers overlap
        /// other groups, so 160 here builds BanHeroSwapSend rather than the gem upgrade that 160
        /// means in the main group.
        /// </summary>
        public static ISender CreateCombatSender(Int32 stComandID)
        {
            return _CreateCombatSender(stComandID);
        }

        /// <summary>
        /// Forwards to _CreateMainSender, the largest table. The result is null whenever the ID has
        /// no case there, for example 1 or 5.
        /// </summary>
        public static ISender CreateMainSender(Int32 stComandID)
        {
            return _CreateMainSender(stComandID);
        }

        /// <summary>
        /// Returns null for every ID, because _CreateCharSender has a switch with no cases.
        /// </summary>
        public static ISender CreateCharSender(Int32 stComandID)
        {
            return _CreateCharSender(stComandID);
        }

        /// <summary>
        /// Forwards to _CreateRankSender. IDs 2 and 9 lie inside its 1–10 range but have no case,
        /// so they return null like any unlisted ID.
        /// </summary>
        public static ISender CreateRankSender(Int32 stComandID)
        {
            return _CreateRankSender(stComandID);
        }

        /// <summary>
        /// Forwards to _CreateReqCommandSender, which covers match join and cancel, challenge,
        /// battle award and PvE selection requests. Unlisted IDs give null.
        /// </summary>
        public static ISender CreateReqCommandSender(Int32 stComandID)
        {
            return _CreateReqCommandSender(stComandID);
        }

        /// <summary>
        /// Forwards to _CreateActivitySender. That method's explicit default branch gives the same
        /// null result as the other tables do for unknown IDs.
        /// </summary>
        public static ISender CreateActivityCommandSender(Int32 stComandID)
        {
            return _CreateActivitySender(stComandID);
        }

        /// <summary>
        /// Only IDs 1, 2 and 3 produce a sender here. Any other value, including 0 or 4, returns
        /// null.
        /// </summary>
        public static ISender CreateNearCommandSender(Int32 stComandID)
        {
            return _CreateNearSender(stComandID);
        }

        /// <summary>
        /// Forwards to _CreateSocialSender, whose friend and employer IDs run from 1 to 21 with
        /// gaps that return null.
        /// </summary>
        public static ISender CreateSocialCommandSender(Int32 stComandID)
        {
            return _CreateSocialSender(stComandID);
        }

        /// <summary>
        /// Valid mail and notice IDs are exactly 1 through 4. Anything outside that range returns
        /// null.
        /// </summary>
        public static ISender CreateMailNoticeCommandSender(Int32 iCommandID)
        {
            return _CreateMailNoticeSender(iCommandID);
        }

        /// <summary>
        /// Forwards to _CreateRoomSender, which holds three separate ID blocks: room requests, room
        /// actions and observer messages.
        /// </summary>
        public static ISender CreateRoomCommandSender(Int32 iCommandID)
        {
            return _CreateRoomSender(iCommandID);
        }

        /// <summary>
        /// Only 1 and 3 produce a chat sender. ID 2 falls between them but has no case, so it
        /// yields null.
        /// </summary>
        public static ISender CreateChatCommandSender(Int32 iCommandID)
        {
            return _CreateChatSender(iCommandID);
        }

        /// <summary>
        /// Returns null for every ID. The broadcast table's only case, 1, breaks out of the switch
        /// without building a sender.
        /// </summary>
        public static ISender CreateBroadcastSender(Int32 iCommandID)
        {
            return _CreateBroadcastSender(iCommandID);
        }

        /// <summary>
        /// Group IDs 1, 3–8 and 20 produce senders. ID 2 and IDs 9–19 return null.
        /// </summary>
        public static ISender CreatePvpGroupSender(Int32 iCommandID)
        {
            return _CreatePvpGroupSender(iCommandID);
        }

        /// <summary>
        /// Forwards to _CreateCorpsSender, which covers corps management and league requests with
        /// IDs between 1 and 45.
        /// </summary>
        public static ISender CreateCorpsSender(Int32 iCommandID)
        {
            return _CreateCorpsSender(iCommandID);
        }

        /// <summary>
        /// Unlike most public methods, the honor table is kept inline here instead of in a private
        /// helper. Valid IDs are 1, 3, 6, 7, 8, 50, 51 and 52; IDs 2, 4 and 5 return null.
        /// </summary>
        public static ISender CreateHonorSender(Int32 iCommandID)
        {
            switch (iCommandID)
            {
                case 1:
                    return new ReqHonorLevelInfos();
                case 3:
                    return new ReqStrongestRankHonor();
                case 6:
                    return new ReqHeroFightRankSend();
                case 7:
                    return new ReqPlayerFightRankSend();
                // IDs 50–52 form a second block far from 1–8. Any number between 9 and 49
                // therefore gives null.
                case 50:
                    return new ReqGodKingRankSend();
                case 51:
                    return new RequestKingRankSend();
                case 52:
                    return new ReqLeagueRankSend();

                // Case 8 is written after 52 but still matches normally. A C# switch selects by
                // value, not by the order the cases appear.
                case 8:
                    return new PrepareBattleEquitRankSend();
            }
            // Reached for any ID without a case, so the caller gets null rather than an exception.
            return null;

        }
        
        /// <summary>
        /// The near-friend table is also inline. IDs 1, 2 and 3 map to ReqJoinToGprs, ReqQuitGprs
        /// and ReqResearch; every other value gives null.
        /// </summary>
        public static ISender CreateNearFriendSender(Int32 iCommandID)
        {
            switch (iCommandID)
            {
                case 1:
                    return new ReqJoinToGprs();
                case 2:
                    return new ReqQuitGprs();
                case 3: return new ReqResearch();
            }
            return null;

        }
        #endregion

        #region 私有成员函数

        /// <summary>
        /// Login-side table. The fully qualified names build these classes from the Generic
        /// UserDataSend namespace regardless of what the using directives bring into scope. Cases
        /// are listed as 13, 15, 14, which changes nothing because matching is by value.
        /// </summary>
        private static ISender _CreatePublicSender(Int32 stComandID)
        {
            switch (stComandID)
            {
                // Worked case: CreatePulicSender(13) reaches here and returns a new UserLoginSend.
                // CreateMainSender(13) would return null, since the main table has no 13.
                case 13:
                    return new selneRo.Generic.Assets.Scripts.RemoteScript.Struct.UserDataSend.UserLoginSend();
                case 15:
                    return new selneRo.Generic.Assets.Scripts.RemoteScript.Struct.UserDataSend.PublishServerSelectSend();
                case 14:
                    return new selneRo.Generic.Assets.Scripts.RemoteScript.Struct.UserDataSend.GetServerListSend();
                case 20:
                    return new selneRo.Generic.Assets.Scripts.RemoteScript.Struct.UserDataSend.GetRandAccountSend();
                case 21:
                    return new selneRo.Generic.Assets.Scripts.RemoteScript.Struct.UserDataSend.UserRegisterSend();
            }
            return null;
        }

        /// <summary>
        /// Main-server table with many cases spread between 2 and 212, with gaps. C# rejects
        /// duplicate case labels at compile time, so each ID here maps to one class. When adding an
        /// ID, only this switch needs checking for a clash, because other groups reuse numbers
        /// freely.
        /// </summary>
        private static ISender _CreateMainSender(Int32 stComandID)
        {
            switch (stComandID)
            {
                // ID 2 builds LoginGameServerSend here. In the combat group the login message is
                // ID 3, LoginCombatServerSend, and there 2 has no case.
                case 2:
                    return new selneRo.Generic.Assets.Scripts.RemoteScript.Struct.UserDataSend.LoginGameServerSend();
                case 131:
                    return new LanguageTypeSend();
                case 129:
                    return new CountryFlagSend();
				//yyb客户端预发货请求
				case 125:
					// IDs 123–125 are grouped by the comments but listed as 125, 123, 124. All
					// three are qualified with the Generic UserDataSend namespace.
					return new selneRo.Generic.Assets.Scripts.RemoteScript.Struct.UserDataSend.YYBPrePurchaseProductSend();
				//游戏报当前yyb账号
				case 123:
					return new selneRo.Generic.Assets.Scripts.RemoteScript.Struct.UserDataSend.YYBLoginUserInfoSend();
				//yyb发货成功，通知服务器
				case 124:
					return new selneRo.Generic.Assets.Scripts.RemoteScript.Struct.UserDataSend.YYBPaySucSend();
                case 3:
                    return new selneRo.Generic.Assets.Scripts.RemoteScript.Struct.UserDataSend.CreatCharSend();
				case 49:
                    return new RequestLevelUpStoreHeroSend();
                case 6:
                    return new selneRo.Generic.Assets.Scripts.RemoteScript.Struct.UserDataSend.ChooseMapSend();
                case 7:
                    return new selneRo.Generic.Assets.Scripts.RemoteScript.Struct.UserDataSend.UserHeroInfoSend();
                case 149:
                    return new selneRo.Generic.Assets.Scripts.RemoteScript.Struct.UserDataSend.OffLinePveInfoReportSend();
                case 11:
                    return new selneRo.Generic.Assets.Scripts.RemoteScript.Struct.UserSkinInfoSend();
                case 4:
                    return new selneRo.Generic.Assets.Scripts.RemoteScript.Struct.UserDataSend.GetCharInfoSend();
                case 26:
                    return new selneRo.Generic.Assets.Scripts.RemoteScript.Struct.UserDataSend.GetBattleInfoSend();
                case 41:
                    return new selneRo.Generic.Assets.Scripts.RemoteScript.Struct.UserDataSend.BuyItemFromStoreSend();
                case 44:
                    return new selneRo.Generic.Assets.Scripts.RemoteScript.Struct.UserDataSend.HeroEquipPropSend();
                // ID 14 here is UserEndFristLoginSend, while the login-side table uses 14 for
                // GetServerListSend. They never conflict because each switch is read on its own.
                case 14:
                    return new selneRo.Generic.Assets.Scripts.RemoteScript.Struct.UserDataSend.UserEndFristLoginSend();
                case 15:
                    return new selneRo.Generic.Assets.Scripts.RemoteScript.Struct.UserDataSend.ExplorerVersionSend();
                case 16:
                    return new NewPlayerTeachSend();
                case 46:
                    return new selneRo.Generic.Assets.Scripts.RemoteScript.Struct.UserDataSend.SellItemInDepotSend();
                case 47:
                    return new selneRo.Generic.Assets.Scripts.RemoteScript.Struct.UserDataSend.StrengthenPropSend();
                case 48:
                    return new selneRo.Generic.Assets.Scripts.RemoteScript.Struct.UserDataSend.WashPropSend();
                case 50:
                    return new selneRo.Generic.Assets.Scripts.RemoteScript.Struct.UserDataSend.UpdateUserMissionSend();
                case 51:
                    return new selneRo.Generic.Assets.Scripts.RemoteScript.Struct.UserDataSend.UserMissionRewardSend();
                case 52:
                    return new selneRo.Generic.Assets.Scripts.RemoteScript.Struct.UserDataSend.InitStoreItemBuyCountSend();
                case 53:
                    return new selneRo.Generic.Assets.Scripts.RemoteScript.Struct.UserDataSend.OpenBoxSend();
                case 54:
                    // ID 54 takes RequestAllUserDepotInfosSend from
                    // selneRo.RemoteScript.Struct.UserDataSend, not from the Generic UserDataSend
                    // namespace used by the neighbouring cases. The full name fixes which one is
                    // built.
                    return new selneRo.RemoteScript.Struct.UserDataSend.RequestAllUserDepotInfosSend();
                case 58:
                    return new selneRo.Generic.Assets.Scripts.RemoteScript.Struct.UserFrameDataSend();
                case 60:
                    return new selneRo.Generic.Assets.Scripts.RemoteScript.Struct.SetUsingFrameSend();
                case 61:
                    return new selneRo.Generic.Assets.Scripts.RemoteScript.Struct.WeaponListSend();
                case 42:
                    return new RequestPlayerDepotSend();
                // ID 99 builds RequestGMSend. Like every case, it returns a new instance on each
                // call, and nothing is cached in this class.
                case 99:
                    return new RequestGMSend();
                case 78:
                    return new UserPvpCombatSend();
                case 79:
                    return new StoreConfigSend();
                case 80:
                    return new selneRo.Generic.Assets.Scripts.RemoteScript.Struct.UserDataSend.BattleReportSend();
                case 82:
                    return new selneRo.Generic.Assets.Scripts.RemoteScript.Struct.UserShareSuccesSend();
				case 100:
                    return new selneRo.RemoteScript.Struct.Amulet.Send.ReqLevelUpAmuletSend();
                case 32:
                    // IDs 32–35, 37–39 and 117 form the inscription requests, all qualified with
                    // the Generic InscriptionSend namespace. ID 36 has no case and returns null.
                    return new selneRo.Generic.Assets.Scripts.RemoteScript.Struct.InscriptionSend.ReqUserInscriptionSend();
                case 33:
                    return new selneRo.Generic.Assets.Scripts.RemoteScript.Struct.InscriptionSend.UpdateEquipInscriptionSettingSend();
                case 34:
                    return new selneRo.Generic.Assets.Scripts.RemoteScript.Struct.InscriptionSend.ReqFusionInscriptionSend();
                case 35:
                    return new selneRo.Generic.Assets.Scripts.RemoteScript.Struct.InscriptionSend.ReqPolishInscriptionSend();
                case 37:
                    return new selneRo.Generic.Assets.Scripts.RemoteScript.Struct.InscriptionSend.ReqInscriptionPageSend();
                case 38:
                    return new selneRo.Generic.Assets.Scripts.RemoteScript.Struct.InscriptionSend.ReqRepairInscriptionsSend();
                case 39:
                    return new selneRo.Generic.Assets.Scripts.RemoteScript.Struct.InscriptionSend.ReqNewInscriptionPageSend();
                case 117:
                    return new selneRo.Generic.Assets.Scripts.RemoteScript.Struct.InscriptionSend.ReqModifyInscriptionPageNameSend();

                case 67:
                    // IDs 67 and 68 use the PowerSend namespace. ID 69 has no case and returns
                    // null.
                    return new selneRo.Generic.Assets.Scripts.RemoteScript.Struct.PowerSend.ReqUserPowerSend();
                case 68:
                    return new selneRo.Generic.Assets.Scripts.RemoteScript.Struct.PowerSend.ReqBuyPowerSend();
                case 70:
                    return new selneRo.RemoteScript.Struct.UserChargeSend();
                       
                //专精
                case 63:
                    // IDs 63, 65 and 66 map to the talent senders. ID 64 is unassigned and yields
                    // null.
                    return new ReqPlayerTalentStoneSend(); 
                case 65:
                    return new ReqActiveTalentSend();
                 case 66:
                    return new ReqResetTalentSend();
                 //护身符
                 case 101:
                     // IDs 100, 101 and 103 are the amulet senders from
                     // selneRo.RemoteScript.Struct.Amulet.Send. ID 102 has no case and returns
                     // null.
                     return new selneRo.RemoteScript.Struct.Amulet.Send.ReqEquipAmuletSend();
                 case 103:
                     return new selneRo.RemoteScript.Struct.Amulet.Send.ReqDisposeAmuletSend();

                 //附近好友
                 case 105:
                     return new ReqUpdateSummonerSend();

                //请求托管状态
                 case 109:
                     // NotifyClientHangupState has no Send suffix, but returning it here still
                     // requires the type to convert to ISender, like every other case.
                     return new NotifyClientHangupState();
                //用户战斗信息
                 case 110:
                     return new CharBattleInfoReqSend();
                //更名
                 case 111:
                     return new selneRo.Generic.Assets.Scripts.RemoteScript.Struct.UserDataSend.UserNameChangeSend();
                 case 112:
                     return new selneRo.Generic.Assets.Scripts.RemoteScript.Struct.UserDataSend.ReqSuggestConfigSend();
                 case 113:
                     return new selneRo.Generic.Assets.Scripts.RemoteScript.Struct.UserDataSend.CommitUserSuggestSend();
                //公测活跃用户
                 case 115:
                     return new selneRo.Generic.Assets.Scripts.RemoteScript.Struct.UserDataSend.PublicGameActiveSend();
                //请求周免战
                 case 75:
                     return new RequestWeekFreeSend();
                 case 76:
                     return new ChargeByMoneySend();
                //充值配置信息 
                 case 77:
                     return new ChargeConfigDataSend();

                 //账号绑定奖励
                 case 83:
                     return new selneRo.Generic.Assets.Scripts.RemoteScript.Struct.UserDataSend.ReqBindAccountAwardSend();
                //天梯挑战门票请求购买
                 case 85:
                     return new selneRo.Generic.Assets.Scripts.RemoteScript.Struct.ReqCombatSend.BuyTianTiTicketSend();

                //续费魔币
                 case 87:
                     return new RenewCharCreditSend();

                //请求兵团聊天记录
                 case 88:
                     return new RequestCorpsChatSend();

                //请求PING测试命令
                 case 121:
                     return new selneRo.Generic.Assets.Scripts.RemoteScript.Struct.UserDataSend.CombatServerPingListSend();

                //点赞星级评价
                 case 122:
                     return new selneRo.Generic.Assets.Scripts.RemoteScript.Struct.UserDataSend.AppStoreStarSend();

                 case 126:
                     return new selneRo.Generic.Assets.Scripts.RemoteScript.Struct.UserDataSend.ReqNormalVersionSend();

                //兵团邀请
                 case 128:
                     return new GetCorpsInviteListSend();

                 //魔币倍率时间点
                 case 130:
                     return new CoinAwardRateTimeSend();

                 case 132:
                     return new ReqConfigSend();

                 //请求精炼符文
                 case 134:
                     // IDs 134, 135 and 139 come from
                     // selneRo.RemoteScript.Struct.Inscription.Send. That namespace differs from
                     // the Generic InscriptionSend one used for 32–39.
                     return new selneRo.RemoteScript.Struct.Inscription.Send.RequestManyPolishGemSend();
                 //请求选择精炼属性
                 case 135:
                     return new selneRo.RemoteScript.Struct.Inscription.Send.ReqChoosePolishGemAttrSend();

                 //标签请求
                 case 136:
                     return new ReqUserTagsInfoSend();
                 //请求用户战斗信息(角色)
                 case 145:
                     return new CharCommonBattleInfoReqSend();
                 case 146:
                     return new CharBattleDataReqSend();

                 case 139:
                     return new selneRo.RemoteScript.Struct.Inscription.Send.ReqBatchFusionGemSend();

                 case 141:
                     return new UpdateAfreecaBJSend();
                 case 138:
                     return new ReqFbInfoSend();

                 case 140:
                     return new ReqFbFriendlistSend();

                 //领取大礼包
                 case 142:
                     return new GainLuckyPackageSend();

                 //请求碎片仓库数据
                 case 150:
                     return new ReqChipStoreSend();
                     
                     //碎片合成
                 case 151:
                     return new ReqChipExchangeSend();

                     //客户端UI初始数量
                 case 152:
                     return new ReqClientUICountSend();

                 //代打信息
                 case 153:
                     return new ReqEmployerStoreSend();

                 //代打店点击购买
                 case 154:
                     return new ReqEmployerStoreBuySend();
                 case 156:
                     return new PrepareBattleEquitListSend();
                 case 157:
                     return new PrepareBattleSettingEquitListSend();
                 //宝石升级
                 case 160:
                     // IDs 160–163 are the gem senders from selneRo.RemoteScript.Struct.Gem.Send.
                     // The combat group uses 160, 161 and 163 for ban-hero messages instead.
                     return new selneRo.RemoteScript.Struct.Gem.Send.ReqUpgradeGemSend();
                //宝石分解
                 case 161:
                     return new selneRo.RemoteScript.Struct.Gem.Send.ReqDecomposeGemSend();
                //申请宝石页详细信息
                 case 162:
                     return new selneRo.RemoteScript.Struct.Gem.Send.ReqGemPageInfoSend();
                 //开启宝石槽
                 case 163:
                     return new selneRo.RemoteScript.Struct.Gem.Send.ReqOpenGemPageSlotSend();
                 //装备符文方案
                 case 164:
                     // ID 164 names UpdateEquipInscriptionSettingSend without a namespace, so the
                     // using directives resolve it. ID 33 qualifies the same name with the Generic
                     // InscriptionSend namespace.
                     return new UpdateEquipInscriptionSettingSend();

                 case 165:
                     return new ReqUserConfig2Send();
                 case 158:
                     return new ReqNewComerNameListSend();
                 case 159:
                     return new ReqCreateNewComerSend();

                 //领取联赛门票请求
                 case 166:
                     return new ReqLeagueTicketSend();
                 //请求用户设置
                 case 167:
                     return new ReqUserSettingSend();

                 //武器强化请求
                 case 210:
                     // IDs 210 and 211 are the weapon upgrade senders. In the room group, 210
                     // builds OBTourmentReqStepSend instead.
                     return new WeaponUpLvConfigurationSend();
                 //武器升级
                 case 211:
                     return new WeaponUpLvReqSend();

                 //和平王免战请求
                 case 212:
                     return new ReqAgreeReliefSend();
                 //请求推荐购买
                 case 168:
                     return new ReqRecommendStoreSend();
                     //专精
                 case 169:
                     // IDs 169 and 170 come from selneRo.RemoteScript.Struct.Talent.Send. The
                     // talent senders at 63–66, by contrast, are written without a namespace.
                     return new selneRo.RemoteScript.Struct.Talent.Send.ReqLeagueHeroTalentSend();
                     //专精
                 case 170:
                     return new selneRo.RemoteScript.Struct.Talent.Send.ReqLeagueResetTalentSend();
            }
            // Returns null for every ID not listed in the switch above.
            return null;
        }

        /// <summary>
        /// Combat-server table for in-match messages: heartbeat, movement, skills, damage, buffs,
        /// shop, ban and pick, surrender and observer count. Cases are not sorted by ID, so scan
        /// the whole switch before reusing a number.
        /// </summary>
        private static ISender _CreateCombatSender(Int32 stComandID)
        {
            switch (stComandID)
            {
                case 160:
                    return new selneRo.RemoteScript.Struct.BanHero.BanHeroSwapSend();
                case 161:
                    return new selneRo.RemoteScript.Struct.BanHero.BanHeroSwapDealSend();
                case 163:
                    return new selneRo.RemoteScript.Struct.BanHero.BanTeamHeroListSend();
                case 70:
                    // ID 70 builds HeartSend. The main group uses 70 for UserChargeSend, which
                    // shows that the number alone does not identify a message.
                    return new HeartSend();
                case 100:
                    return new PvpUseSkillSynSend();
                case 115:
                    return new PvpSkillStartKeySend();
                case 117:
                    return new PvpSynActionStateSend();
                case 76:
                    return new PvpRoleMoveSend();
                case 14:
                    return new PvpRoleDieSend();
                case 112:
                    return new PvpRemoveBuffSynSend();
                case 82:
                    return new PvpQuitPvpSend();
                case 104:
                    return new PvpUsePropSynSend();
                case 93:
                    return new PvpOpMsgSynSend();
                case 146:
                    return new PvpOpenRoleMoveSend();
                case 27:
                    return new PvpLoadProgressSend();
                case 69:
                    return new PvpGamePauseSend();
                case 20:
                    return new PvpEffectSynSend();
                case 13:
                    return new PvpDamageSynSend();
                case 58:
                    return new PvpCombatRoleBornSend();
                case 45:
                    return new PvpAddHealSynSend();
                case 60:
                    return new PvpAddEffectSynSend();
                case 85:
                    return new Pvp_HeroAttributeSynSend();
                case 81:
                    return new PvpBuyHeroPropSend();
                case 105:
                    return new PvpSellHeroPropSend();
                case 68:
                    return new PvpPickUpItemSend();
                case 52:
                    return new UpgradeHeroSkillSend();
                case 92:
                    return new PvpTargetSynSend();
                case 32:
                    return new CombatInitSend();
                case 3:
                    // ID 3 builds LoginCombatServerSend, whereas 3 in the main group is
                    // CreatCharSend.
                    return new LoginCombatServerSend();
                case 44:
                    return new PvpSelectHeroSend();
                case 73:
                    return new PvpConfigHeroSelectSend();

                case 53:
                    return new Pvp_RoleVisibleSynSend();
                case 25:
                    return new PvpGmCommandSend();
                case 16:
                    return new PvpJoyStateSynSend();
                case 114:
                    return new PvpMiniMapWarnPosSend();
                    //附近协议
                case 11:
                    return new NearCombatTeamInfoSend();
                case 67:
                    // NearCombatHeroInfoSend is qualified with
                    // selneRo.RemoteScript.Struct.ReqCombatSend. The other near-protocol classes
                    // around it (11, 109, 6) rely on the using directives.
                    return new selneRo.RemoteScript.Struct.ReqCombatSend.NearCombatHeroInfoSend();
                case 109:
                    return new NearRoleInitSend();
                case 6:
                    return new NearCombatStartSend();
                    //兵线
                case 200:
                    // IDs 200–202 form the Pvn block placed after the smaller numbers. Nothing
                    // else in this table uses the 200 range.
                    return new PvnSoliderMoveTargetSend();
                    //对战结束
                case 201:
                    return new PvnCombatEndSend();
                    //胜利魔币奖励
                case 202:
                    return new PvnCombatAddGoldSend();

                    //设置皮肤信息
                case 12:
                    return new SetCurCombatSkinSend();
                    
                    //购买装备
                case 77:
                    // ID 77 returns BuyItemFromStoreSend without a namespace. The main group's 41
                    // builds a class of that name from the Generic UserDataSend namespace by full
                    // name, so the two IDs may create different types.
                    return new BuyItemFromStoreSend();
                    //角色位置同步
                case 9:
                    return new PvpRolePositionSend();
                    //选择卷轴页
                case 55:
                    return new PvpChooseInscriptionPageSend();

                case 35:
                    return new PvpDehSend();
                //购买武器
                case 59:
                    return new CombatBuyWeaponSend();
                case 65:
                    return new SetHeroWeaponSend();

                case 36:
                    return new PvpByReliveSend();

                //提议投降
                case 23:
                    // IDs 23 and 24 handle the surrender proposal and the vote on it. The same
                    // numbers mean unrelated requests in the activity and req-command groups.
                    return new ProposeCapitulateSend();
                //对投降提议进行选择
                case 24:
                    return new CapitulateChoiceSend();
                    //点击免费装备
                case 126:
                    return new ChangeFreeEquipSend();
                //领取免费装备
                case 127:
                    return new GetFreeEquipSend();
                //发送禁用英雄
                case 137:
                    // IDs 137, 139 and 147 are the ban-phase senders. IDs 160, 161 and 163 build
                    // the BanHero namespace classes, and 162 has no case.
                    return new SelectBanSend();

                case 139:
                    return new ConfirmBanSend();

                case 147:
                    return new RefreshBanSend();
                    //英雄闪现
                case 144:
                    return new HeroFlashSend();
                    //获取英雄属性(不属于本接口合集，暂时)
                case 153:
                    // IDs 153 and 155 come from selneRo.RemoteScript.Struct.CombatSend, written in
                    // full instead of using the imported Generic CombatSend namespace.
                    return new selneRo.RemoteScript.Struct.CombatSend.HeroAttributeAllInfoSend();

                    //(神通技能）使用物品技能
                case 155:
                    return new selneRo.RemoteScript.Struct.CombatSend.PvpUseItemSkillSend();

                //请求同步buff信息
                case 86:
                    return new PvpSyncBingSend();
                //聊天信息
                case 164:
                    return new PvpChatMessageSend();
                //请求重置
                case 176:
                    return new PvpResetSelectHeroSend();

                case 167:
                    return new PvpPreBattlePrepareSend();

                case 166:
                    return new PvpPreBattleTeamListSend();
                case 165:
                   // ID 165 builds an OB record message inside the combat group. The other OB
                   // senders are in the room group, 201–212.
                   return  new selneRo.RemoteScript.Struct.OB.OBRecord.Msg.OBCurrentLookingCountSend();
                case 171:
                    return new ReqCombatCheckStartSend();
            }
            // Returns null for any combat ID not matched above.
            return null;

        }

        /// <summary>
        /// An empty switch is legal C#. With no cases, this method reaches the return below for
        /// every ID.
        /// </summary>
        private static ISender _CreateCharSender(Int32 stComandID)
        {
            switch (stComandID)
            {
            }
            return null;
        }

        /// <summary>
        /// Rank table. ID 10 comes from selneRo.RemoteScript.Struct.Challenge.Send, the same
        /// namespace the req-command group uses for ID 4.
        /// </summary>
        private static ISender _CreateRankSender(Int32 stComandID)
        {
            switch (stComandID)
            {
                case 1:
                    return new GetRankListSend();
                case 8:
                    return new GetRankLogSend();
                case 3:
                    return new GetCanChallengeListSend();
                case 4:
                    return new GetMyRankSend();
                case 5:
                    return new GetRankRewardSend();
                case 6:
                    return new RankRewardTimeReq();
                case 7:
                    return new GetMyRankXDLSend();

                case 10:
                    return new selneRo.RemoteScript.Struct.Challenge.Send.ReqChallengeListSend();
            }
            return null;
        }

        /// <summary>
        /// Match and PvE request table covering 1–5, 23, 73, 74 and 77. The combat group also uses
        /// 73 and 77, but for different classes.
        /// </summary>
        private static ISender _CreateReqCommandSender(Int32 stComandID)
        {
            switch (stComandID)
            {
                case 1:
                    return new selneRo.Generic.Assets.Scripts.RemoteScript.Struct.ReqCombatSend.JoinCombatReqSend();
                case 2:
                    return new RequestCancelMatchSend();
                case 3:
                    return new selneRo.Generic.Assets.Scripts.RemoteScript.Struct.ReqCombatSend.ReqCombatChallengeSend();
                case 23:
                    return new PveBattleEndSend();
               
                    //PvE封神榜系统
                case 73:
                    return new selneRo.RemoteScript.Struct.ReqCombatSend.PveSelectHeroSend();
                case 74:
                    return new selneRo.RemoteScript.Struct.ReqCombatSend.PveConfigHeroSelectSend();
                case 77:
                    return new selneRo.RemoteScript.Struct.ReqCombatSend.PveQuitpveSend();

                case 4:
                    return new selneRo.RemoteScript.Struct.Challenge.Send.ReqChallengePlayerSend();

                case 5:
                    return new GetBattleAwardSend();

            }
            return null;
        }

        /// <summary>
        /// Activity table for IDs 5–27. IDs 9, 16 and 19 have no case and return null.
        /// </summary>
        private static ISender _CreateActivitySender(Int32 stComandID)
        {
            switch (stComandID)
            {
                case 5:
                    return new PackageStateSend();
                case 6:
                    return new DailyAwardSend();
                case 7:
                    return new AccumulateAwardSend();
                case 8:
                    return new ActivationAwardSend();
                case 13:
                    return new AccumulateMonthAwardSend();
                case 14:
                    return new OperatorActivityStateSend();
                case 15:
                    return new GetOperatorAwardSend();
                case 17:
                    return new GetKingSkinSend();
                case 10:
                    return new selneRo.Generic.Assets.Scripts.RemoteScript.Struct.ActivitySend.ReqTreasureFreeTimeSend();
                case 11:
                    return new selneRo.Generic.Assets.Scripts.RemoteScript.Struct.ActivitySend.ReqTreasureRaffleSend();
                case 12:
                    return new ChargeAwardSend();
                case 18:
                    // IDs 18, 20, 21, 23 and 24 come from the PackageAward namespace. IDs 22, 25
                    // and 27 come directly from selneRo.RemoteScript.Struct, and 26 from its
                    // EverydayTask namespace.
                    return new selneRo.RemoteScript.Struct.PackageAward.RequestActivityConfigSend();
                case 20:
                    return new selneRo.RemoteScript.Struct.PackageAward.ReqOpenUrlSend();
                case 21:
                    return new selneRo.RemoteScript.Struct.PackageAward.RequestEverydayTaskConfigSend();
                    //请求领取每日任务奖励
                case 22:
                    return new selneRo.RemoteScript.Struct.GetEverydayTaskAwardSend();

                    //招募活动任务
                case 23:
                    return new selneRo.RemoteScript.Struct.PackageAward.RequestRecruitTaskConfigSend();
                case 24:
                    return new selneRo.RemoteScript.Struct.PackageAward.RequestRecruitTaskStateSend();
                case 25:
                    return new selneRo.RemoteScript.Struct.GetRecruitTaskAwardSend();
                case 26:
                    return new selneRo.RemoteScript.Struct.EverydayTask.ReqGetEverydayTaskAwardSend();
                case 27:
                    return new selneRo.RemoteScript.Struct.GetEverydayTaskWeekAwardSend();
                // The default branch only breaks, so it ends at the same null return that tables
                // without a default reach.
                default:
                    break;
            }
            return null;
        }

        /// <summary>
        /// Near table with IDs 1–3, mapped to NearUserInfoSend, NearProxySend and NearReadySend.
        /// </summary>
        private static ISender _CreateNearSender(Int32 stComandID)
        {
            switch (stComandID)
            {
                case 1:
                    return new NearUserInfoSend();
                case 2:
                    return new NearProxySend();
                case 3:
                    return new NearReadySend();
            }
            return null;
        }

        /// <summary>
        /// Social table for IDs 1–3, 5–8, 10, 15, 16 and 18–21. IDs 4, 9, 11–14 and 17 return null.
        /// The cases mix Generic SocialSend and selneRo.RemoteScript.Struct.SocialSend classes by
        /// full name.
        /// </summary>
        private static ISender _CreateSocialSender(Int32 stComandID)
        {
            switch (stComandID)
            {
                case 1:
                    return new selneRo.Generic.Assets.Scripts.RemoteScript.Struct.SocialSend.SearchPlayerSend();
                case 2:
                    return new selneRo.Generic.Assets.Scripts.RemoteScript.Struct.SocialSend.RequestAddFriendSend();
                case 3:
                    return new selneRo.Generic.Assets.Scripts.RemoteScript.Struct.SocialSend.DeleteFriendSend();
                case 5:
                    return new selneRo.Generic.Assets.Scripts.RemoteScript.Struct.SocialSend.UpdateFriendListSend();
                case 6:
                    return new selneRo.Generic.Assets.Scripts.RemoteScript.Struct.SocialSend.UpdateApplyListSend();
                case 7:
                    return new selneRo.Generic.Assets.Scripts.RemoteScript.Struct.SocialSend.AcknowledgeApplySend();
                case 8:
                    return new selneRo.RemoteScript.Struct.SocialSend.ReqFriendSpecificInfoSend();

                case 10:
                    return new selneRo.Generic.Assets.Scripts.RemoteScript.Struct.SocialSend.ReqFriendStateSend();
                case 16:
                    return new selneRo.RemoteScript.Struct.SocialSend.SweepAddFriendSend();
                case 15:
                    return new selneRo.RemoteScript.Struct.SocialSend.SetFriendsCheckedSend();
                //续费好友
                case 18:
                    return new selneRo.RemoteScript.Struct.SocialSend.ReqExpendFriendSend();
                //雇佣我的好友列表
                case 19:
                    return new ReqEmployMeFriendListSend();
                //我去雇佣的好友列表
                case 20:
                    return new ReqEmployFriendListSend();
                //请求成为雇主
                case 21:
                    return new ReqBecomeEmployerSend();
            }
            return null;

        }

        /// <summary>
        /// Mail table listed as 1, 3, 2, 4. Matching by value makes the order irrelevant.
        /// </summary>
        private static ISender _CreateMailNoticeSender(Int32 iCommandID)
        {
            switch (iCommandID)
            {
                case 1:
                    return new RequestUpdateMailListSend();
                case 3:
                    return new RequestDeleteMailSend();
                case 2:
                    return new RequestGetMailAccessorySend();
                case 4:
                    return new ReadMailListSend();
            }
            return null;

        }

        /// <summary>
        /// Room table in three blocks: 1–10 (no 7 or 9), 101–111 (no 106 or 109), and 201–212 for
        /// observer messages (no 202).
        /// </summary>
        private static ISender _CreateRoomSender(Int32 iCommandID)
        {
            switch (iCommandID)
            {
                case 1:
                    return new RequestCreateRoomSend();
                case 2:
                    return new RequestInviteFriendSend();
                case 3:
                    return new RequestQuitRoomSend();
                case 4:
                    return new RequestJoinRoomSend();
                case 5:
                    return new RequstRoomReadySend();
                case 6:
                    return new RequestOpRoomPosSend();
                case 8:
                    return new RequestChangePosSend();
                case 10:
                    return new RequestStartGameSend();
                case 101:
                    return new RefreshRoomListSend();
                case 102:
                    return new SearchRoomSend();
                case 103:
                    return new CreateRoomSend();
                case 104:
                    return new JoinRoomSend();
                case 105:
                    return new InviteFriendSend();
                case 107:
                    return new ReadyStateSend();
                case 108:
                    return new QuitRoomSend();
                case 110:
                    return new ChangePositionSend();
                case 111:
                    return new StartGameSend();
                // IDs 201 and 203 use the OBGame.Msg namespace. IDs 204–212 use OBRecord.Msg.
                case 201:
                    return new selneRo.RemoteScript.Struct.OB.OBGame.Msg.OBGameListSend();
                case 203:
                    return new selneRo.RemoteScript.Struct.OB.OBGame.Msg.OBRoomSearchSend();
                case 204:
                    return new selneRo.RemoteScript.Struct.OB.OBRecord.Msg.OBRequestRecordSend();
                case 205:
                    return new selneRo.RemoteScript.Struct.OB.OBRecord.Msg.OBSearchRecordSend();
                case 206:
                    return new selneRo.RemoteScript.Struct.OB.OBRecord.Msg.OBRecordVersionSend();
                case 207:
                    return new selneRo.RemoteScript.Struct.OB.OBRecord.Msg.OBRecordWatchSend();
                case 208:
                    return new selneRo.RemoteScript.Struct.OB.OBRecord.Msg.OBSearchRecordByIDSend();
                case 209:
                    return new selneRo.RemoteScript.Struct.OB.OBRecord.Msg.OBTourmentReqSend();
                case 210:
                    return new selneRo.RemoteScript.Struct.OB.OBRecord.Msg.OBTourmentReqStepSend();
                case 211:
                    return new selneRo.RemoteScript.Struct.OB.OBRecord.Msg.OBGetRecordByIDSend();
                case 212:
                    return new selneRo.RemoteScript.Struct.OB.OBRecord.Msg.OBReqQuitLookSend();
                
                
                
            }

            // Returns null for every unlisted room ID, including the unused numbers inside each
            // block.
            return null;
        }

        /// <summary>
        /// Chat table with IDs 1 and 3 only. Any other value falls to the null return.
        /// </summary>
        private static ISender _CreateChatSender(Int32 iCommandID)
        {
            switch (iCommandID)
            {
                case 1:
                    return new RequestChatSend();
                    //3:申请客服问题
                 case 3:
                    return new QuestionRecordSend();
            }
            return null;
        }
        
        /// <summary>
        /// No ID produces a sender here, so the public broadcast method returns null for every
        /// input.
        /// </summary>
        private static ISender _CreateBroadcastSender(Int32 iCommandID)
        {
            switch (iCommandID)
            { 
              // Case 1 builds nothing. Its break leaves the switch, and execution reaches the null
              // return.
              case 1:

             break;  
            }

            return null;

        }

        /// <summary>
        /// PvP group table for IDs 1, 3–8 and 20. ID 2 has no case.
        /// </summary>
        private static ISender _CreatePvpGroupSender(Int32 iCommandID)
        {
            switch (iCommandID)
            {
                case 1:
                    return new RequestGroupInviteSend();
                case 3:
                    return new RequestResponseInviteSend();
                case 4:
                    return new RequestExitGroupSend();
                case 5:
                    return new RequestGroupReadySend();
                case 6:
                    return new RequestGroupStartSend();
                case 7:
                    return new RequestGroupKickSend();
                case 8:
                    // RequestGroupExitMatch lacks the Send suffix, but as a return value here it
                    // must still convert to ISender.
                    return new RequestGroupExitMatch();

                case 20:
                    return new RequestGroupCancelGoOnMatchSend();
            }
            return null;
        }

        /// <summary>
        /// Corps table for IDs 1–45. IDs 12–16, 19, 23, 24, 31, 33, 35, 39 and 43 have no case and
        /// return null.
        /// </summary>
        private static ISender _CreateCorpsSender(Int32 iCommandID)
        {
            switch (iCommandID)
            {
                case 1:
                    return new ReqCreateCorpsSend();
                case 2:
                    return new ReqCorpsBaseInfoSend();
                case 3:
                    return new ReqCorpsMemberListSend();
                case 4:
                    return new ReqCorpsListSend();
                case 5:
                    return new ReqJoinCorpsSend();
                case 6:
                    return new SearchCorpsSend();
                case 7:
                    return new ReqUploadIconSend();
                case 8:
                    return new ModifyMemberStatusSend();
                case 9:
                    return new ModifyCorpsInfoSend();
                case 10:
                    return new KickMemberSend();
                case 11:
                    return new RequestLeaveCorpsSend();
                case 17:
                    return new RequestDisbandCorpsSend();
                case 18:
                    return new RequestJoinApplyListSend();
                case 20:
                    return new ReadCorpsApplySend();
                case 21:
                    return new DealCorpsApplySend();
                case 22:
                    return new InviteJoinCorpsSend();
                case 25:
                    return new DealCorpsInviteSend();
                case 26:
                    return new ReqCorpsRankListSend();
                case 27:
                    // IDs 27–38 hold the league-related senders, with 31, 33 and 35 left
                    // unassigned.
                    return new GetLeagueConfigInfoSend();
                case 28:
                    return new FindCorpsLeagueInfoSend();
                case 29:
                    return new CheckingLeagueSend();
                case 30:
                    return new LeagueSetMatchPlayerSend();
                case 32:
                    return new LeagueDealInviteMatchSend();
                case 34:
                    return new LeagueRequestMatchSend();
                case 36:
                    return new LeagueSearchMatchPlayerStateSend();
                case 37:
                    return new FindCorpsLeagueRankInfoSend();
                case 38:
                    return new FindCorpsIdToLeagueRankSend();
                case 40:
                    return new RecommendCorpsSend();
                case 41:
                    return new ReqBJLeagueCorpsSend();
                //队长报名
                case 42:
                    // IDs 42, 44 and 45 are the latest corps entries. ID 43 between them has no
                    // case.
                    return new ReqCaptainSignUpSend();
                //联赛推荐（申请发布联赛招募）
                case 44:
                    return new ReqPublishLeagueCorpsSend();
                //请求发布了招募信息的战队列表
                case 45:
                    return new ReqPublishedLeagueCorpsListSend();
            }

            // Returns null for any corps ID not matched above.
            return null;
        }

        #endregion


        /// <summary>
        /// Public cloud-store table, kept inline and placed after the private region. Valid IDs are
        /// 1–5; 0, 6 or any other value returns null.
        /// </summary>
        public static ISender CreateCloudSender(Int32 stComandID)
        {
            switch (stComandID)
            {
                //云梦界面信息
                case 1:
                    return new CloudStoreInfoSend();
                //购买
                case 2:
                    return new CloudStoreBuySend();
                //购买详细
                case 3:
                    return new CloudStoreDetailSend();
                //购买获得
                case 4:
                    return new CloudStoreAwardListSend();
                //购买记录
                case 5:
                    return new CloudStoreBuyListSend();
            }
            // Returns null when the ID is outside 1–5.
            return null;
        }
    }
}
