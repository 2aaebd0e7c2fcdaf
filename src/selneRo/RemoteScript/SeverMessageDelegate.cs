/*
 * Turns UI logic events into outgoing server requests. The constructor subscribes one handler per
 * request event on the UILogicManager singleton, and Dispose removes them again. Each handler
 * casts or converts its Object payload and packs the fields into an Object[] in a fixed order. It
 * hands that array, with a command constant, to one of NetManager's send methods for the public,
 * main, combat request, combat, rank, social, near-friend or PVP team channel. Some handlers also
 * read or write other singletons such as CombatDataRemoteManager, RemoteDataMgr, UserData, WashBag
 * and PlayerPrefs, and some check their input and return without sending; the position and boxed
 * type of each array value is what goes out, so reordering or retyping one changes the message.
 */
using System;
using System.Collections;
using xGameUtility;
using selneRo.GameLogic.UILogic;
using static selneRo.GameLogic.UILogic.UILogicEventDefine;
using selneRo.GameLogic.Others;
using UnityEngine;
using selneRo.Project.Assets.Scripts.RemoteScript;
using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.Project.Assets.Scripts.GameStates;
using selneRo.Project.Assets.Scripts.DataManager.Combat;
using selneRo.Project.Assets.Scripts.GameLogic.PlayerDepot;
using selneRo.Project.Assets.Scripts.Prop.GameProp;
using selneRo.Project.Assets.Scripts.Prop.GameProp.SpecialAttribute;
using selneRo.Project.Assets.Scripts.GameLogic.FriendSystem;
using selneRo.Project.Assets.Scripts.DataManager.Friend;

using selneRo.RemoteScript.DataMgr;
using selneRo.GameLogic.GameHallLogic.SelectHero;
using selneRo.RemoteScript.Struct.SocialSend;
using selneRo.Generic.Assets.Scripts.RemoteScript.Struct.UserDataSend;
using selneRo.Generic.Assets.Scripts.RemoteScript.Struct.CombatSend;
using selneRo.Generic.Assets.Scripts.RemoteScript.Struct.NearFriend.Send;
using selneRo.RemoteScript.Struct.RoomCommand.Send;
using selneRo.Generic.Assets.Scripts.RemoteScript.Struct.CombatRev;
using Object = System.Object;
using PlayerID = selneRo.Project.Assets.Scripts.GameLogic.FriendSystem.FriendSystem.PlayerID;

namespace selneRo.RemoteScript
{
    /// <summary>
    /// Singleton that turns UI logic events into server requests. Each handler casts its Object
    /// param to the type the raising side is expected to pass, so a wrong payload type throws
    /// InvalidCastException inside the event dispatch.
    /// </summary>
    class SeverMessageDelegate : TSingleton<SeverMessageDelegate>, IDisposable
    {

        /// <summary>
        /// The class keeps no fields of its own. Every piece of state a handler reads or writes
        /// lives in another singleton, reached through GetInstance at the moment the handler runs.
        /// </summary>
        public SeverMessageDelegate()
        {
            // Listeners are attached in the constructor, so they are live from the first
            // GetInstance call until Dispose, and handlers fire for any event raised after that.
            _RegistEvents();
        }

        public void Dispose()
        {
            // Removes the listeners that _RegistEvents attached. Every handler added there needs a
            // matching removal here or it stays attached to UILogicManager after Dispose.
            _UnRegistEvents();
        }

        /// <summary>
        /// Each call pairs one EUILogicEvent with one handler method. The UILogicManager singleton
        /// is fetched again on every line rather than held in a local, so all subscriptions go to
        /// whatever instance GetInstance returns during construction.
        /// </summary>
        private void _RegistEvents()
        {
            // The first four handlers take nothing from their payload. Their arguments, if any,
            // come from other singletons.
            TSingleton<UILogicManager>.GetInstance().AddEventListener(EUILogicEvent.UILogicEvent_RequestRandAccount, _OnRequestGetRandAccount);
            TSingleton<UILogicManager>.GetInstance().AddEventListener(EUILogicEvent.UILogicEvent_RequestJoinCombat, _OnRequestJoinCombat);
            TSingleton<UILogicManager>.GetInstance().AddEventListener(EUILogicEvent.UILogicEvent_RequestCancelCombatMatch, _OnRequestCancelCombatMatch);
            TSingleton<UILogicManager>.GetInstance().AddEventListener(EUILogicEvent.UILogicEvent_RequestCheckConnect, _OnRequestCheckConnect);
            // The two login events share one payload type, stLoginParam, which the registration
            // handler reuses as well.
            TSingleton<UILogicManager>.GetInstance().AddEventListener(EUILogicEvent.UILogicEvent_RequestLogin, _OnRequestLogin);          
            TSingleton<UILogicManager>.GetInstance().AddEventListener(EUILogicEvent.UILogicEvent_RequestLoginChannel, _OnRequestLoginChannel);          
            // The YYB events sit together. The user info and country handlers cast to their own
            // parameter structs, and the others pass the payload on without a cast.
            TSingleton<UILogicManager>.GetInstance().AddEventListener(EUILogicEvent.UILogicEvent_RequestYYBLoginUserInfo, _OnRequestYYBLoginUserInfo);          
            TSingleton<UILogicManager>.GetInstance().AddEventListener(EUILogicEvent.UILogicEvent_RequestYYBPrePurchaseProduct, _OnRequestYYBPrePurchaseProduct);          
            TSingleton<UILogicManager>.GetInstance().AddEventListener(EUILogicEvent.UILogicEvent_RequestContryFlag, _OnRequestCountryFlag);          
            TSingleton<UILogicManager>.GetInstance().AddEventListener(EUILogicEvent.UILogicEvent_RequestLanguageType, _OnRequestLanguageType);
            TSingleton<UILogicManager>.GetInstance().AddEventListener(EUILogicEvent.UILogicEvent_RequestYYBPaySuc, _OnRequestYYBPaySuc);          
            // Server selection and registration both go to the public channel, as the plain login
            // does.
            TSingleton<UILogicManager>.GetInstance().AddEventListener(EUILogicEvent.UILogicEvent_RequestSelectServer, _OnRequestSelectServer);
            TSingleton<UILogicManager>.GetInstance().AddEventListener(EUILogicEvent.UILogicEvent_RequestRegister, _OnRequestRegister);         
            // Logout goes through the same listener list as the requests, though its handler sends
            // no message.
            TSingleton<UILogicManager>.GetInstance().AddEventListener(EUILogicEvent.UILogicEvent_RequestLogout, _OnRequestLogiOut);            
            // Rank battle, player creation, hero selection and equipping cast the payload to their
            // own parameter types and throw on a mismatch. Strengthening uses as and returns
            // quietly instead.
            TSingleton<UILogicManager>.GetInstance().AddEventListener(EUILogicEvent.UILogicEvent_RequestRankBattle, _OnRequestRankBattle);
            TSingleton<UILogicManager>.GetInstance().AddEventListener(EUILogicEvent.UILogicEvent_RequestCreatePlayer, _OnRequestCreatePlayer);
            TSingleton<UILogicManager>.GetInstance().AddEventListener(EUILogicEvent.UILogicEvent_RequestConfirmSelectHero, _OnRequestConfirmSelectHero);
            TSingleton<UILogicManager>.GetInstance().AddEventListener(EUILogicEvent.UILogicEvent_RequestHeroEquipProp, _OnRequestEquipProp);
            TSingleton<UILogicManager>.GetInstance().AddEventListener(EUILogicEvent.UILogicEvent_RequestSellItemInDepot, _OnRequestSellItemInDepot);
            TSingleton<UILogicManager>.GetInstance().AddEventListener(EUILogicEvent.UILogicEvent_RequestUpdateRankRewardTime, _OnRequestUpdateRankRewardTime);
            TSingleton<UILogicManager>.GetInstance().AddEventListener(EUILogicEvent.UILogicEvent_RequestGetRankReward, _OnRequestGetRankReward);
            TSingleton<UILogicManager>.GetInstance().AddEventListener(EUILogicEvent.UILogicEvent_RequestStrengthenProp, _OnRequestStrengthenProp);

            // All four wash events go to MAIN_REQ_WASH with the item id taken from WashBag, not
            // from the payload, which none of them reads.
            TSingleton<UILogicManager>.GetInstance().AddEventListener(EUILogicEvent.UILogicEvent_Wash_RequestNormalWash, _Wash_OnRequestNormalWash);
            TSingleton<UILogicManager>.GetInstance().AddEventListener(EUILogicEvent.UILogicEvent_Wash_RequestSeniorWash, _Wash_OnRequestSeniorWash);
            TSingleton<UILogicManager>.GetInstance().AddEventListener(EUILogicEvent.UILogicEvent_Wash_RequestExchange, _Wash_OnRequestExchange);
            TSingleton<UILogicManager>.GetInstance().AddEventListener(EUILogicEvent.UILogicEvent_Wash_RequestCancelExchange, _Wash_OnRequestCancelExchange);

           

            // Mission update sends no arguments. Mission reward unboxes the payload as an int
            // mission id.
            TSingleton<UILogicManager>.GetInstance().AddEventListener(EUILogicEvent.UILogicEvent_RequestUpdateMasterMissions, _OnRequestUpdateMissions);
            TSingleton<UILogicManager>.GetInstance().AddEventListener(EUILogicEvent.UILogicEvent_RequestGetMissionReward, _OnRequestGetMissionReward);
            // Social events: search takes a string; add, delete, agree and refuse take a PlayerID;
            // sweep add takes SweepAddFriendSend.AddFriendData; and the two list requests ignore
            // the payload and send no arguments.
            TSingleton<UILogicManager>.GetInstance().AddEventListener(EUILogicEvent.UILogicEvent_RequestSearchPlayer, _OnRequestSearchPlayer);
            TSingleton<UILogicManager>.GetInstance().AddEventListener(EUILogicEvent.UILogicEvent_RequestAddFriend, _OnRequestAddFriend);
            TSingleton<UILogicManager>.GetInstance().AddEventListener(EUILogicEvent.UILogicEvent_RequestDeleteFriend, _OnRequestDeleteFriend);
            TSingleton<UILogicManager>.GetInstance().AddEventListener(EUILogicEvent.UILogicEvent_RequestFriendList, _OnRequestFriendList);
            TSingleton<UILogicManager>.GetInstance().AddEventListener(EUILogicEvent.UILogicEvent_RequestApplyList, _OnRequestApplyList);
            TSingleton<UILogicManager>.GetInstance().AddEventListener(EUILogicEvent.UILogicEvent_RequestAgreeApply, _OnRequestAgreeApply);
            TSingleton<UILogicManager>.GetInstance().AddEventListener(EUILogicEvent.UILogicEvent_RequestRefuseApply, _OnRequestRefuseApply);
            TSingleton<UILogicManager>.GetInstance().AddEventListener(EUILogicEvent.UILogicEvent_RequestSweepAddFriend, _OnRequestSweepAddFriend);
                        
            // The Gprs events go to the near-friend channel. Join and re-search need a
            // NearFriendData.GprsLocation, while quit forwards its payload unchanged as the only
            // argument.
            TSingleton<UILogicManager>.GetInstance().AddEventListener(EUILogicEvent.UILogicEvent_RequestJoinToGprs, _OnRequestJoinToGprs);
            TSingleton<UILogicManager>.GetInstance().AddEventListener(EUILogicEvent.UILogicEvent_RequestQuitGprs, _OnRequestQuitGprs);
            TSingleton<UILogicManager>.GetInstance().AddEventListener(EUILogicEvent.UILogicEvent_RequestReSearch, _OnRequestReSearch);
            // Summoner icon and name change both go on the main channel. The icon handler needs
            // ReqUpdateSummonerSend.SummonerSendData, while the rename handler forwards its
            // payload.
            TSingleton<UILogicManager>.GetInstance().AddEventListener(EUILogicEvent.UILogicEvent_RequestUpdateSummonerIcon, _OnRequestUpdateSummonerIcon);

            TSingleton<UILogicManager>.GetInstance().AddEventListener(EUILogicEvent.UILogicEvent_RequestChangeName, _OnRequstChangeName);
            
            // Team events go to the PVP team channel. Only the invite and the invite response
            // unpack a typed payload. Exit, ready, start, kick and exit-match each wrap the
            // payload as the single argument of their TEAM_ command.
            TSingleton<UILogicManager>.GetInstance().AddEventListener(EUILogicEvent.UILogicEvent_RequestInviteGroup, _OnRequestInviteGroup);
            TSingleton<UILogicManager>.GetInstance().AddEventListener(EUILogicEvent.UILogicEvent_RequestResponseInvite, _OnRequestResponseInvite);
            TSingleton<UILogicManager>.GetInstance().AddEventListener(EUILogicEvent.UILogicEvent_RequestExitGroup, _OnRequestExitGroup);
            TSingleton<UILogicManager>.GetInstance().AddEventListener(EUILogicEvent.UILogicEvent_RequestGroupReady, _OnRequestGroupReady);
            // The enum member here is spelled UILogicEvnet_RequestGroupStart, and its handler
            // sends TEAM_START.
            TSingleton<UILogicManager>.GetInstance().AddEventListener(EUILogicEvent.UILogicEvnet_RequestGroupStart, _OnRequestGroupStart);
            TSingleton<UILogicManager>.GetInstance().AddEventListener(EUILogicEvent.UILogicEvent_RequestGroupKick, _OnRequestGroupKick);
            TSingleton<UILogicManager>.GetInstance().AddEventListener(EUILogicEvent.UILogicEvent_RequestGroupExitMatch, _OnRequestGroupExitMatch);

            // Skin selection is registered among the team events but sends on the combat channel.
            TSingleton<UILogicManager>.GetInstance().AddEventListener(EUILogicEvent.UILogicEvent_RequestSetCurSkin, _OnRequestSetCurSkin);
            
            // Game activation and game server login go on the main channel, and combat server
            // login goes on the combat channel.
            TSingleton<UILogicManager>.GetInstance().AddEventListener(EUILogicEvent.UILogicEvent_RequestGameActive, _OnRequestGameActive);
            TSingleton<UILogicManager>.GetInstance().AddEventListener(EUILogicEvent.UILogicEvent_RequestGameServerLogin, _OnRequestGameServerLogin);
            TSingleton<UILogicManager>.GetInstance().AddEventListener(EUILogicEvent.UILogicEvent_RequestCombatServerLogin, _OnRequestCombatServerLogin);
            // UILogicEvent_UIRequest is routed to the same handler as a refused friend apply, so
            // its payload must be a PlayerID or the cast throws.
            TSingleton<UILogicManager>.GetInstance().AddEventListener(EUILogicEvent.UILogicEvent_UIRequest, _OnRequestRefuseApply);
            // The GM handler forwards the payload unchanged as the only argument of MAIN_REQ_GM on
            // the main channel.
            TSingleton<UILogicManager>.GetInstance().AddEventListener(EUILogicEvent.UILogicEvent_GMRequest, _OnRequestGM);

            // LoginFrist_SendServer is handled by _OnLoginGuideOver, which ignores its payload.
            TSingleton<UILogicManager>.GetInstance().AddEventListener(EUILogicEvent.LoginFrist_SendServer, _OnLoginGuideOver);

            // Teaching steps need a TeachParam payload, and minimap warnings need MiniMapWarnData.
            TSingleton<UILogicManager>.GetInstance().AddEventListener(EUILogicEvent.UILogicEvent_TeachStep, _OnNotifyTeachStep);
            TSingleton<UILogicManager>.GetInstance().AddEventListener(EUILogicEvent.UILogicEvent_RequestMiniMapWarn, _OnRequestMiniMapWarn);

            // Battle report needs a BattleReportParam. The ticket purchase, store query and share
            // events ignore their payload and send their command with no arguments.
            TSingleton<UILogicManager>.GetInstance().AddEventListener(EUILogicEvent.UILogicEvent_BattleReport, OnBattleReport);
            TSingleton<UILogicManager>.GetInstance().AddEventListener(EUILogicEvent.UILogicEvent_BuyTianTiTicket, OnBuyTianTiTicket);
            TSingleton<UILogicManager>.GetInstance().AddEventListener(EUILogicEvent.UILogicEvent_RequestStore, OnRequestUpdateStore);
            TSingleton<UILogicManager>.GetInstance().AddEventListener(EUILogicEvent.UILogicEvent_ReqShareSuccess, _OnRequestShareSuccess);

            // App store star is registered apart from the YYB events but handled the same way, by
            // forwarding the payload as one argument.
            TSingleton<UILogicManager>.GetInstance().AddEventListener(EUILogicEvent.UILogicEvent_SendAppStar, _OnSendAppStoreStar);

            // In-combat events: both swap events read stSwapHeroInfoParam, and team hero list
            // sends nothing. Chat, combat-start check and observe forward the payload unchanged as
            // the only argument.
            TSingleton<UILogicManager>.GetInstance().AddEventListener(EUILogicEvent.UILogicEvent_RequestApplySwapHero, _OnRequestApplySwapHero);
            TSingleton<UILogicManager>.GetInstance().AddEventListener(EUILogicEvent.UILogicEvent_RequestDealSwapHero, _OnRequestDealSwapHero);
            TSingleton<UILogicManager>.GetInstance().AddEventListener(EUILogicEvent.UILogicEvent_RequestTeamHeroList, _OnRequestTeamHeroList);
            TSingleton<UILogicManager>.GetInstance().AddEventListener(EUILogicEvent.UILogicEvent_RequestChatMessage, _OnRequestChatMessage);
            TSingleton<UILogicManager>.GetInstance().AddEventListener(EUILogicEvent.UILogicEvent_RequestCheckCombatStart, _OnRequestCheckCombatStart);

            // The lucky package event ignores its payload and sends
            // MAIN_POST_GAIN_LUCKY_PACKAGE_BUY_ITEM without arguments.
            TSingleton<UILogicManager>.GetInstance().AddEventListener(EUILogicEvent.UILogicEvent_RequestGainLuckyPackage, OnRequestGainLuckyPackage);

            TSingleton<UILogicManager>.GetInstance().AddEventListener(EUILogicEvent.UILogicEvent_RequestOBGameState, _OnRequestOBGameState);

            // Pre-battle ready ignores the payload and sends its command alone on the combat
            // channel.
            TSingleton<UILogicManager>.GetInstance().AddEventListener(EUILogicEvent.UILogicEvent_RequestPreBattlePrepare, _OnRequestPreBattlePrepare);

            // This match cancel goes to the PVP team channel as TEAM_CANCEL_ALONE_MATCH with no
            // arguments. It does not use the combat request channel that
            // _OnRequestCancelCombatMatch uses.
            TSingleton<UILogicManager>.GetInstance().AddEventListener(EUILogicEvent.UILogicEvent_RequestCancelGoOnMacth, _OnRequestCancelGoOnMacth);
        }

        /// <summary>
        /// Each removal names the same event and handler method as its addition in _RegistEvents. A
        /// handler that is renamed or rerouted there has to be changed here too.
        /// </summary>
        private void _UnRegistEvents()
        {
            TSingleton<UILogicManager>.GetInstance().RemoveEventListener(EUILogicEvent.UILogicEvent_RequestRandAccount, _OnRequestGetRandAccount);
            TSingleton<UILogicManager>.GetInstance().RemoveEventListener(EUILogicEvent.UILogicEvent_RequestJoinCombat, _OnRequestJoinCombat);
            TSingleton<UILogicManager>.GetInstance().RemoveEventListener(EUILogicEvent.UILogicEvent_RequestCancelCombatMatch, _OnRequestCancelCombatMatch);
            TSingleton<UILogicManager>.GetInstance().RemoveEventListener(EUILogicEvent.UILogicEvent_RequestCheckConnect, _OnRequestCheckConnect);
            TSingleton<UILogicManager>.GetInstance().RemoveEventListener(EUILogicEvent.UILogicEvent_RequestLogin, _OnRequestLogin);           
            TSingleton<UILogicManager>.GetInstance().RemoveEventListener(EUILogicEvent.UILogicEvent_RequestLoginChannel, _OnRequestLoginChannel);           
            TSingleton<UILogicManager>.GetInstance().RemoveEventListener(EUILogicEvent.UILogicEvent_RequestYYBLoginUserInfo, _OnRequestYYBLoginUserInfo);           
            TSingleton<UILogicManager>.GetInstance().RemoveEventListener(EUILogicEvent.UILogicEvent_RequestContryFlag, _OnRequestCountryFlag);
            TSingleton<UILogicManager>.GetInstance().RemoveEventListener(EUILogicEvent.UILogicEvent_RequestLanguageType, _OnRequestLanguageType);
            TSingleton<UILogicManager>.GetInstance().RemoveEventListener(EUILogicEvent.UILogicEvent_RequestYYBPrePurchaseProduct, _OnRequestYYBPrePurchaseProduct);          
            TSingleton<UILogicManager>.GetInstance().RemoveEventListener(EUILogicEvent.UILogicEvent_RequestYYBPaySuc, _OnRequestYYBPaySuc);          
            TSingleton<UILogicManager>.GetInstance().RemoveEventListener(EUILogicEvent.UILogicEvent_RequestRegister, _OnRequestRegister);   
            TSingleton<UILogicManager>.GetInstance().RemoveEventListener(EUILogicEvent.UILogicEvent_RequestLogout, _OnRequestLogiOut);      
            TSingleton<UILogicManager>.GetInstance().RemoveEventListener(EUILogicEvent.UILogicEvent_RequestRankBattle, _OnRequestRankBattle);
            TSingleton<UILogicManager>.GetInstance().RemoveEventListener(EUILogicEvent.UILogicEvent_RequestCreatePlayer, _OnRequestCreatePlayer);
            TSingleton<UILogicManager>.GetInstance().RemoveEventListener(EUILogicEvent.UILogicEvent_RequestConfirmSelectHero, _OnRequestConfirmSelectHero);
            TSingleton<UILogicManager>.GetInstance().RemoveEventListener(EUILogicEvent.UILogicEvent_RequestHeroEquipProp, _OnRequestEquipProp);
            TSingleton<UILogicManager>.GetInstance().RemoveEventListener(EUILogicEvent.UILogicEvent_RequestSellItemInDepot, _OnRequestSellItemInDepot);
            TSingleton<UILogicManager>.GetInstance().RemoveEventListener(EUILogicEvent.UILogicEvent_RequestUpdateRankRewardTime, _OnRequestUpdateRankRewardTime);
            TSingleton<UILogicManager>.GetInstance().RemoveEventListener(EUILogicEvent.UILogicEvent_RequestGetRankReward, _OnRequestGetRankReward);
            TSingleton<UILogicManager>.GetInstance().RemoveEventListener(EUILogicEvent.UILogicEvent_RequestStrengthenProp, _OnRequestStrengthenProp);

            TSingleton<UILogicManager>.GetInstance().RemoveEventListener(EUILogicEvent.UILogicEvent_Wash_RequestNormalWash, _Wash_OnRequestNormalWash);
            TSingleton<UILogicManager>.GetInstance().RemoveEventListener(EUILogicEvent.UILogicEvent_Wash_RequestSeniorWash, _Wash_OnRequestSeniorWash);
            TSingleton<UILogicManager>.GetInstance().RemoveEventListener(EUILogicEvent.UILogicEvent_Wash_RequestExchange, _Wash_OnRequestExchange);
            TSingleton<UILogicManager>.GetInstance().RemoveEventListener(EUILogicEvent.UILogicEvent_Wash_RequestCancelExchange, _Wash_OnRequestCancelExchange);

           
            TSingleton<UILogicManager>.GetInstance().RemoveEventListener(EUILogicEvent.UILogicEvent_RequestUpdateMasterMissions, _OnRequestUpdateMissions);
            TSingleton<UILogicManager>.GetInstance().RemoveEventListener(EUILogicEvent.UILogicEvent_RequestGetMissionReward, _OnRequestGetMissionReward);
            TSingleton<UILogicManager>.GetInstance().RemoveEventListener(EUILogicEvent.UILogicEvent_RequestSearchPlayer, _OnRequestSearchPlayer);
            TSingleton<UILogicManager>.GetInstance().RemoveEventListener(EUILogicEvent.UILogicEvent_RequestAddFriend, _OnRequestAddFriend);
            TSingleton<UILogicManager>.GetInstance().RemoveEventListener(EUILogicEvent.UILogicEvent_RequestDeleteFriend, _OnRequestDeleteFriend);
            TSingleton<UILogicManager>.GetInstance().RemoveEventListener(EUILogicEvent.UILogicEvent_RequestFriendList, _OnRequestFriendList);
            TSingleton<UILogicManager>.GetInstance().RemoveEventListener(EUILogicEvent.UILogicEvent_RequestApplyList, _OnRequestApplyList);
            TSingleton<UILogicManager>.GetInstance().RemoveEventListener(EUILogicEvent.UILogicEvent_RequestAgreeApply, _OnRequestAgreeApply);
            TSingleton<UILogicManager>.GetInstance().RemoveEventListener(EUILogicEvent.UILogicEvent_RequestRefuseApply, _OnRequestRefuseApply);
            
            TSingleton<UILogicManager>.GetInstance().RemoveEventListener(EUILogicEvent.UILogicEvent_RequestJoinToGprs, _OnRequestJoinToGprs);
            TSingleton<UILogicManager>.GetInstance().RemoveEventListener(EUILogicEvent.UILogicEvent_RequestQuitGprs, _OnRequestQuitGprs);
            TSingleton<UILogicManager>.GetInstance().RemoveEventListener(EUILogicEvent.UILogicEvent_RequestReSearch, _OnRequestReSearch);

            TSingleton<UILogicManager>.GetInstance().RemoveEventListener(EUILogicEvent.UILogicEvent_RequestUpdateSummonerIcon, _OnRequestUpdateSummonerIcon);
            TSingleton<UILogicManager>.GetInstance().RemoveEventListener(EUILogicEvent.UILogicEvent_RequestChangeName, _OnRequstChangeName);

            TSingleton<UILogicManager>.GetInstance().RemoveEventListener(EUILogicEvent.UILogicEvent_RequestInviteGroup, _OnRequestInviteGroup);
            TSingleton<UILogicManager>.GetInstance().RemoveEventListener(EUILogicEvent.UILogicEvent_RequestGroupKick, _OnRequestGroupKick);
            TSingleton<UILogicManager>.GetInstance().RemoveEventListener(EUILogicEvent.UILogicEvent_RequestGroupExitMatch, _OnRequestGroupExitMatch);
            TSingleton<UILogicManager>.GetInstance().RemoveEventListener(EUILogicEvent.UILogicEvent_RequestSetCurSkin, _OnRequestSetCurSkin);

            TSingleton<UILogicManager>.GetInstance().RemoveEventListener(EUILogicEvent.UILogicEvent_RequestSweepAddFriend, _OnRequestSweepAddFriend);
            
            TSingleton<UILogicManager>.GetInstance().RemoveEventListener(EUILogicEvent.UILogicEvent_RequestGameActive, _OnRequestGameActive);
         

            TSingleton<UILogicManager>.GetInstance().RemoveEventListener(EUILogicEvent.LoginFrist_SendServer, _OnLoginGuideOver);

            TSingleton<UILogicManager>.GetInstance().RemoveEventListener(EUILogicEvent.UILogicEvent_TeachStep, _OnNotifyTeachStep);
            TSingleton<UILogicManager>.GetInstance().RemoveEventListener(EUILogicEvent.UILogicEvent_RequestMiniMapWarn, _OnRequestMiniMapWarn);
            TSingleton<UILogicManager>.GetInstance().RemoveEventListener(EUILogicEvent.UILogicEvent_BattleReport, OnBattleReport);

            TSingleton<UILogicManager>.GetInstance().RemoveEventListener(EUILogicEvent.UILogicEvent_BuyTianTiTicket, OnBuyTianTiTicket);
            TSingleton<UILogicManager>.GetInstance().RemoveEventListener(EUILogicEvent.UILogicEvent_RequestStore, OnRequestUpdateStore);

            TSingleton<UILogicManager>.GetInstance().RemoveEventListener(EUILogicEvent.UILogicEvent_ReqShareSuccess, _OnRequestShareSuccess);

            TSingleton<UILogicManager>.GetInstance().RemoveEventListener(EUILogicEvent.UILogicEvent_SendAppStar, _OnSendAppStoreStar);

            TSingleton<UILogicManager>.GetInstance().RemoveEventListener(EUILogicEvent.UILogicEvent_RequestApplySwapHero, _OnRequestApplySwapHero);
            TSingleton<UILogicManager>.GetInstance().RemoveEventListener(EUILogicEvent.UILogicEvent_RequestDealSwapHero, _OnRequestDealSwapHero);

            TSingleton<UILogicManager>.GetInstance().RemoveEventListener(EUILogicEvent.UILogicEvent_RequestTeamHeroList, _OnRequestTeamHeroList);
            TSingleton<UILogicManager>.GetInstance().RemoveEventListener(EUILogicEvent.UILogicEvent_RequestChatMessage, _OnRequestChatMessage);
           
            TSingleton<UILogicManager>.GetInstance().RemoveEventListener(EUILogicEvent.UILogicEvent_RequestCheckCombatStart, _OnRequestCheckCombatStart);

            TSingleton<UILogicManager>.GetInstance().RemoveEventListener(EUILogicEvent.UILogicEvent_RequestGainLuckyPackage, OnRequestGainLuckyPackage);

            TSingleton<UILogicManager>.GetInstance().RemoveEventListener(EUILogicEvent.UILogicEvent_RequestOBGameState, _OnRequestOBGameState);

            TSingleton<UILogicManager>.GetInstance().RemoveEventListener(EUILogicEvent.UILogicEvent_RequestPreBattlePrepare, _OnRequestPreBattlePrepare);

            TSingleton<UILogicManager>.GetInstance().RemoveEventListener(EUILogicEvent.UILogicEvent_RequestCancelGoOnMacth, _OnRequestCancelGoOnMacth);
        }

        private void _OnSendToServer(Object param)
        {
        }

        /// <summary>
        /// An empty argument array goes with MAIN_GET_RAND_ACCOUNT on the public channel.
        /// </summary>
        private void _OnRequestGetRandAccount(Object param)
        {
            TSingleton<NetManager>.GetInstance().SendToServerPublicProtcol(SocketMainCmd.MAIN_GET_RAND_ACCOUNT, new Object[0]);
        }

        /// <summary>
        /// Every value comes from SelectHeroSystem and CombatDataRemoteManager, read at send time.
        /// Whatever hero, mode, map and player count they hold when the event is raised is what
        /// goes out.
        /// </summary>
        private void _OnRequestJoinCombat(Object param)
        {
            // The hero chosen in the hero list is recorded as the current combat hero before the
            // join request, so it is set even if the join fails.
            TSingleton<CombatDataRemoteManager>.GetInstance().CurHeroId = TSingleton<SelectHeroSystem>.GetInstance().PlayerSelectMgr.GetUserSelectHeroId();
            // Array layout is [remote mode as int, map id, player number mode as byte]. The casts
            // set the boxed type of each enum value placed in the array.
            TSingleton<NetManager>.GetInstance().SendToServerReqCombatProtcol(SocketCombatCmd.COMBAT_JOIN_COMBATE,
                                                                                 new Object[] { (int)TSingleton<CombatDataRemoteManager>.GetInstance().RemoteMode,
                                                                                                    TSingleton<CombatDataRemoteManager>.GetInstance().mapId,
                                                                                                    (byte)TSingleton<CombatDataRemoteManager>.GetInstance().PlayerNumberMode });
        }

        /// <summary>
        /// No argument array is given. This overload of SendToServerReqCombatProtcol is called with
        /// the command alone.
        /// </summary>
        private void _OnRequestCancelCombatMatch(Object param)
        {
            TSingleton<NetManager>.GetInstance().SendToServerReqCombatProtcol(SocketCombatCmd.COMBAT_CANCEL_MATCH);
        }

        /// <summary>
        /// The message carries an empty argument array on the main channel.
        /// </summary>
        private void _OnLoginGuideOver(Object param)
        {
            TSingleton<NetManager>.GetInstance().SendToSeverMainProtcol(SocketMainCmd.MAIN_FIRST_LOGIN_FINISH_GUIDE, new Object[0]);
            // The guide is marked finished locally right after the request is sent.
            TSingleton<UserData>.GetInstance().LoginData.HasFinishedNewPlayerCourse = true;
            
        }

        /// <summary>
        /// TeachParam is cast without a check, so any other payload type throws. Array layout is
        /// [TeachStep, JumpOver, CostTime].
        /// </summary>
        private void _OnNotifyTeachStep(object param)
        {
            TeachParam teachStepParam = (TeachParam)param;
            TSingleton<NetManager>.GetInstance().SendToSeverMainProtcol(SocketMainCmd.MAIN_NOTIFY_AUXILIARY_STEP, new object[] { teachStepParam.TeachStep, teachStepParam.JumpOver, teachStepParam.CostTime });
        }

        /// <summary>
        /// Each socket is tested for null before Isconnected is called. A socket that was never
        /// created is left alone instead of triggering a reconnect.
        /// </summary>
        private void _OnRequestCheckConnect(Object param)
        {
            // The publish socket is only reconnected while in the login state. The game socket is
            // checked in any state, so both checks can each call ReConnectServer within one
            // request.
            if (TSingleton<RemoteManager>.GetInstance().publishSocket != null && !TSingleton<RemoteManager>.GetInstance().publishSocket.Isconnected() && TSingleton<GameStateMgr>.GetInstance().CurrentState == GameState.GameState_Login)
            {
                // In PVP the player is shown a notice before the reconnect starts.
                if (TSingleton<CombatDataRemoteManager>.GetInstance().comBatModel == CombatModel.PVP)
                {
                    // Both branches raise the same UIStringHelper text id before reconnecting, and
                    // only in PVP. In other combat modes the reconnect starts without a notice.
                    TSingleton<UILogicManager>.GetInstance().RaiseUIEvent(EUILogicEvent.UILogicEvent_NotifyMessage, UIStringHelper.GetUIStringInfo(419));
                }
                TSingleton<RemoteManager>.GetInstance().ReConnectServer();
            }

            // This block does not depend on the game state, unlike the publish-socket block above.
            if (TSingleton<RemoteManager>.GetInstance().gameSocket != null && !TSingleton<RemoteManager>.GetInstance().gameSocket.Isconnected())
            {
                if (TSingleton<CombatDataRemoteManager>.GetInstance().comBatModel == CombatModel.PVP)
                {
                    TSingleton<UILogicManager>.GetInstance().RaiseUIEvent(EUILogicEvent.UILogicEvent_NotifyMessage, UIStringHelper.GetUIStringInfo(419));
                }
                TSingleton<RemoteManager>.GetInstance().ReConnectServer();
            }
        }

        private void _OnRequestLogin(Object param)
        {
            // stLoginParam is cast before the socket test, so a wrong payload type throws even
            // when the socket is down.
            stLoginParam loginParam = (stLoginParam)param;
            // Login is only sent while the publish socket is connected. Otherwise the request is
            // dropped without any notice.
            if (TSingleton<RemoteManager>.GetInstance().publishSocket != null && TSingleton<RemoteManager>.GetInstance().publishSocket.Isconnected())
            {
                // The selected index is always stored. The server id is only saved to prefs when
                // the index is zero or more.
                TSingleton<RemoteDataMgr>.GetInstance().CurrentSelectServerIndex.Value = loginParam.serverIndex;
                     // A negative index is still sent as the first argument of MAIN_POST_LOGIN
                     // below.
                     if (loginParam.serverIndex >= 0)
                    {
                        // GetServerIDByIndex looks up the id for the selected index, and ToString
                        // turns it into the text kept in prefs.
                        string serverID = TSingleton<RemoteDataMgr>.GetInstance().GetServerIDByIndex(loginParam.serverIndex).ToString();
                        // The id is written before the login request goes out, so it stays saved
                        // whether or not the login later succeeds.
                        PlayerPrefs.SetString(GlobalDefine.GAME_USER_SID, serverID);
                    }
                // Argument order (index, name, password, version) must match what MAIN_POST_LOGIN
                // expects. The channel login sends the same layout without checking the
                // connection.
                TSingleton<NetManager>.GetInstance().SendToServerPublicProtcol(SocketMainCmd.MAIN_POST_LOGIN, new Object[]{loginParam.serverIndex, loginParam.strName, loginParam.strPsw,loginParam.strVersion});              
            }
        }

        /// <summary>
        /// Unlike _OnRequestLogin, this sends without testing the publish socket. It also leaves
        /// CurrentSelectServerIndex and the saved server id untouched.
        /// </summary>
        private void _OnRequestLoginChannel(Object param)
        {
            stLoginParam loginParam = (stLoginParam)param;
            TSingleton<NetManager>.GetInstance().SendToServerPublicProtcol(SocketMainCmd.MAIN_POST_LOGIN, new Object[]{loginParam.serverIndex, loginParam.strName, loginParam.strPsw,loginParam.strVersion});
        }

        /// <summary>
        /// Seven fields go out in this order on the main channel: open id, type, open key, pay
        /// token, new-player flag, pf and pf key. The plain login uses the public channel instead.
        /// </summary>
        private void _OnRequestYYBLoginUserInfo(Object param)
        {
            stYYBUserInfoParam loginParam = (stYYBUserInfoParam)param;
            TSingleton<NetManager>.GetInstance().SendToSeverMainProtcol(SocketMainCmd.MAIN_POST_YYB_LOGIN_USER_INFO, 
                new Object[]{loginParam._yyb_openId,
                             loginParam._yyb_type,
                             loginParam._yyb_openkey,
                             loginParam._yyb_pay_token,       
                             loginParam._isNewPlayer,  
                              loginParam._yyb_pf,
                              loginParam._yyb_pfKey});
        } 

        /// <summary>
        /// The payload is boxed into a one-element array unchanged, whatever its type.
        /// </summary>
        private void _OnRequestYYBPrePurchaseProduct(Object param)
        {
            TSingleton<NetManager>.GetInstance().SendToSeverMainProtcol(SocketMainCmd.MAIN_POST_YYB_PURCHASE, new Object[] { param });
        }

        private void _OnSendAppStoreStar(Object param)
        {
            TSingleton<NetManager>.GetInstance().SendToSeverMainProtcol(SocketMainCmd.MAIN_POST_APP_STORE_STAR, new Object[] { param });
        }

        /// <summary>
        /// Only countryID and costType are sent, in that order. The local is named loginParam
        /// though it holds a stCountryInfoParam.
        /// </summary>
        private void _OnRequestCountryFlag(Object param)
        {
            stCountryInfoParam loginParam = (stCountryInfoParam)param;
            TSingleton<NetManager>.GetInstance().SendToSeverMainProtcol(SocketMainCmd.MAIN_POST_YYB_COUNTRY,new Object[] {  loginParam.countryID,loginParam.costType  });
        }

        private void _OnRequestLanguageType(Object param)
        {
            TSingleton<NetManager>.GetInstance().SendToSeverMainProtcol(SocketMainCmd.MAIN_LANGUAGE_TYPE, 
                                new Object[] { param});
        }

        /// <summary>
        /// as string yields null for a non-string payload, so a wrong type sends a null element
        /// rather than throwing here.
        /// </summary>
        private void _OnRequestYYBPaySuc(Object param)
        {
            TSingleton<NetManager>.GetInstance().SendToSeverMainProtcol(SocketMainCmd.MAIN_POST_YYB_TRANSACTION, new Object[] { param as string});
        }


        /// <summary>
        /// stSelectServerParam is cast without a check. Only its serverId is read and sent, on the
        /// public channel.
        /// </summary>
        private void _OnRequestSelectServer(Object param)
        {
            stSelectServerParam selectServerParam = (stSelectServerParam)param;
            TSingleton<NetManager>.GetInstance().SendToServerPublicProtcol(SocketMainCmd.MAIN_POST_SELECT_SERVER, new object[] { selectServerParam.serverId });
            // Login progress is marked as successful for server selection as soon as the request
            // is sent, before any server reply.
            TSingleton<UserData>.GetInstance().LoginData.OnServerNotifyLoginProcessResult(selneRo.DataManager.LoginProcess.SelectServer, true);
        }

        /// <summary>
        /// Registration reuses stLoginParam but sends only name and password. serverIndex and
        /// strVersion are not read.
        /// </summary>
        private void _OnRequestRegister(Object param)
        {
            stLoginParam registerParam = (stLoginParam)param;
            TSingleton<NetManager>.GetInstance().SendToServerPublicProtcol(SocketMainCmd.MAIN_POST_REGISTER, new Object[]{registerParam.strName, registerParam.strPsw});
        }

        /// <summary>
        /// Logout is carried out by disposing the RemoteManager singleton.
        /// </summary>
        private void _OnRequestLogiOut(Object param)
        {
            // The flag is set before Dispose, so the disposal sees this as a chosen logout.
            TSingleton<RemoteManager>.GetInstance().isLoginOut = true;
            TSingleton<RemoteManager>.GetInstance().Dispose();
        }

        /// <summary>
        /// RequestRankBattleParam is cast without a check. Array layout is [char id, rank, mode] on
        /// the combat request channel.
        /// </summary>
        private void _OnRequestRankBattle(Object param)
        {
            RequestRankBattleParam requestRankBattleParam = (RequestRankBattleParam)param;
            TSingleton<NetManager>.GetInstance().SendToServerReqCombatProtcol(SocketCombatCmd.COMBAT_REQ_JOIN_RANK_MATCH,
                new Object[] { requestRankBattleParam.charId, 
                                     requestRankBattleParam.charRank,
                                     requestRankBattleParam.mode });
        }

        /// <summary>
        /// Six fields are sent in this order: name, icon index, network type, device, language type
        /// and country id.
        /// </summary>
        private void _OnRequestCreatePlayer(Object param)
        {
            stCreatePlayerParam createPlayerParam = (stCreatePlayerParam)param;
            TSingleton<NetManager>.GetInstance().SendToSeverMainProtcol(SocketMainCmd.MAIN_POST_CREATE,
                new Object[] { createPlayerParam.name, createPlayerParam.iconIndex, createPlayerParam.networkType, createPlayerParam.device, createPlayerParam.languageType, createPlayerParam.countryID });
        }

        /// <summary>
        /// Only CharId is read from the payload. The mode test reads CombatDataRemoteManager at
        /// send time, so it follows whichever combat mode was set last.
        /// </summary>
        private void _OnRequestConfirmSelectHero(Object param)
        {
            stSelectHeroParam selectParam = (stSelectHeroParam)param;

            // PVE sends hero changes on the combat request channel. Other modes use the combat
            // channel with extra arguments 0, 0.
            if (TSingleton<CombatDataRemoteManager>.GetInstance().comBatModel == CombatModel.PVE)
            {
                // PVE sends just the hero id, with no extra arguments to the send method.
                TSingleton<NetManager>.GetInstance().SendToServerReqCombatProtcol(SocketCombatCmd.COMBAT_PVE_CHANGE_HERO, new Object[] { selectParam.CharId });
            }
            else
            {
                // The array is [hero id, 0], so the 0 is a fixed second element. The trailing 0, 0
                // are arguments of the send method itself.
                TSingleton<NetManager>.GetInstance().SendToServerCombatProtcol(SocketCombatCmd.COMBAT_CHANGE_SELECT_HERO, new Object[] { selectParam.CharId, 0 }, 0, 0);
            }
        }

        /// <summary>
        /// Array layout is [equipInstanceID, hero_instanceID, opp_type], each sent as
        /// stEquipPropParam types it.
        /// </summary>
        private void _OnRequestEquipProp(Object param)
        {
            stEquipPropParam equipPropParam = (stEquipPropParam)param;
            TSingleton<NetManager>.GetInstance().SendToSeverMainProtcol(SocketMainCmd.MAIN_POST_EQUIP_CHARID,
                new Object[] { equipPropParam.equipInstanceID, equipPropParam.hero_instanceID, equipPropParam.opp_type });
        }

        private void _OnRequestSellItemInDepot(Object param)
        {
        }

        /// <summary>
        /// The payload is ignored, and the rank channel gets the command alone.
        /// </summary>
        private void _OnRequestUpdateRankRewardTime(Object param)
        {
            TSingleton<NetManager>.GetInstance().SendToServerRankProtcol(SocketRankCmd.RANK_UPDATE_RANK_REWARD);
        }

        /// <summary>
        /// Same as the reward-time request, with RANK_GET_REWARD.
        /// </summary>
        private void _OnRequestGetRankReward(Object param)
        {
            TSingleton<NetManager>.GetInstance().SendToServerRankProtcol(SocketRankCmd.RANK_GET_REWARD);
        }

        private void _OnRequestStrengthenProp(Object param)
        {
            // This log runs before validation, so it appears even when the request is then
            // dropped. The second log marks an actual send.
            DevDebug.Log("发送强化 0");
            // as is used instead of a cast, so a payload of another type reads as null and hits
            // the early return rather than throwing.
            StrengthenPropParam strengthenParam = param as StrengthenPropParam;
            // A missing param, a main item id of zero or less, or a null consume list sends
            // nothing. An empty consume list still sends, with a count of 0.
            if (strengthenParam == null || strengthenParam.mainItemInstID <= 0 || strengthenParam.consumeItemList == null)
            {
                return;
            }

            // Layout is [main item id, consume count, consume ids...]. For example, main 10 with
            // consumes {4,5} gives {10, 2, 4, 5}, so the array length is 2 plus the number of
            // consumed items.
            object[] args = new object [2 + strengthenParam.consumeItemList.Length];
            args[0] = strengthenParam.mainItemInstID;
            args[1] = strengthenParam.consumeItemList.Length;
            // Copies the consume ids in list order starting at index 2, so every slot of args is
            // filled before the send.
            for (int i = 0; i < strengthenParam.consumeItemList.Length; i++)
            {
                args[i + 2] = strengthenParam.consumeItemList[i];
            }

            DevDebug.Log("发送强化 1");
            TSingleton<NetManager>.GetInstance().SendToSeverMainProtcol(SocketMainCmd.MAIN_REQ_STRENGTHEN, args);
        }

        private void _Wash_OnRequestNormalWash(Object param)
        {
            int washInstanceId = WashBag.Instance.WashItemInstanceID;
            // Zero or a negative id is treated as no selection, and nothing is sent.
            if (washInstanceId <= 0)
            {
                return;
            }

            // args is built before the item lookup and the quality check. When either stops the
            // request, the array is simply discarded.
            object[] args = new object[2];
            args[0] = washInstanceId;
            // The second argument picks the wash mode sent under MAIN_REQ_WASH. The four wash
            // handlers differ only in this value: 0, 1, 2 or 3.
            args[1] = 0;//0为随机洗练1为元宝洗练

			AbstractProp prop = null;
			// Only the first item whose InstanceID matches is used. If no item matches, nothing is
			// sent.
			IEnumerator enumerator = TSingleton<UserData>.GetInstance().FinderItemByFun((AbstractProp item) =>
			{
				return item.InstanceID == washInstanceId;
			});

			// MoveNext is called once, so only the first match is read and the rest of the search
			// is not walked.
			if (enumerator.MoveNext())
			{
				// as yields null when Current is not an AbstractProp, and that case then takes the
				// prop == null return below.
				prop = enumerator.Current as AbstractProp;
			}

            if (prop == null)
            {
                return;
            }

            // The lookup key is prop.ID, not the InstanceID used to find the item.
            SpecialAttrData specialAttrData = TSingleton<SpecialAttributeManager>.GetInstance().GetData(prop.ID);
            // Items whose special attribute data allows no attributes are refused locally with a
            // message. When there is no attribute data, the request is still sent.
            if (specialAttrData != null && specialAttrData.MinAttributeCount <= 0)
            {
                // The notice text is a literal string passed straight to the UI event, not a
                // UIStringHelper id.
                TSingleton<UILogicManager>.GetInstance().RaiseUIEvent(EUILogicEvent.UILogicEvent_NotifyMessage, "当前品质装备无法洗练");
                return;
            }

            // Logged only once every check has passed, right before the send.
            DevDebug.Log("发送洗练 1");
            TSingleton<NetManager>.GetInstance().SendToSeverMainProtcol(SocketMainCmd.MAIN_REQ_WASH, args);
        }

        private void _Wash_OnRequestSeniorWash(Object param)
        {
            // Same selection source and id check as the normal wash.
            int washInstanceId = WashBag.Instance.WashItemInstanceID;
            if (washInstanceId <= 0)
            {
                return;
            }


            object[] args = new object[2];
            args[0] = washInstanceId;
            // This is the only value that differs from _Wash_OnRequestNormalWash. The lookup and
            // quality check below repeat it unchanged.
            args[1] = 1;//0为随机洗练1为元宝洗练

			AbstractProp prop = null;
			// Same lookup as the normal wash: the first matching item, and nothing is sent if none
			// is found.
			IEnumerator enumerator = TSingleton<UserData>.GetInstance().FinderItemByFun((AbstractProp item) =>
			{
				return item.InstanceID == washInstanceId;
			});

			if (enumerator.MoveNext())
			{
				prop = enumerator.Current as AbstractProp;
			}

            if (prop == null)
            {
                return;
            }

            SpecialAttrData specialAttrData = TSingleton<SpecialAttributeManager>.GetInstance().GetData(prop.ID);
            // Same local quality check as the normal wash before any request is sent.
            if (specialAttrData != null && specialAttrData.MinAttributeCount <= 0)
            {
                TSingleton<UILogicManager>.GetInstance().RaiseUIEvent(EUILogicEvent.UILogicEvent_NotifyMessage, "当前品质装备无法洗练");
                return;
            }

            DevDebug.Log("发送洗练 1");
            TSingleton<NetManager>.GetInstance().SendToSeverMainProtcol(SocketMainCmd.MAIN_REQ_WASH, args);
        }

        /// <summary>
        /// Unlike the normal and senior wash, this does no item lookup and no quality check. Only
        /// the selected id is tested before sending.
        /// </summary>
        private void _Wash_OnRequestExchange(Object param)
        {
            int washInstanceId = WashBag.Instance.WashItemInstanceID;
            if (washInstanceId <= 0)
            {
                return;
            }

            object[] args = new object[2];
            args[0] = washInstanceId;
            args[1] = 2;//2为交换

            DevDebug.Log("发送洗练 1");
            TSingleton<NetManager>.GetInstance().SendToSeverMainProtcol(SocketMainCmd.MAIN_REQ_WASH, args);
        }

        /// <summary>
        /// Same as the exchange request apart from args[1], and it writes no log.
        /// </summary>
        private void _Wash_OnRequestCancelExchange(Object param)
        {
            int washInstanceId = WashBag.Instance.WashItemInstanceID;
            if (washInstanceId <= 0)
            {
                return;
            }

            object[] args = new object[2];
            args[0] = washInstanceId;
            args[1] = 3;//3为取消交换

            TSingleton<NetManager>.GetInstance().SendToSeverMainProtcol(SocketMainCmd.MAIN_REQ_WASH, args);
        }

        private void _OnRequestUpdateMissions(Object param)
        {
            TSingleton<NetManager>.GetInstance().SendToSeverMainProtcol(SocketMainCmd.MAIN_POST_UPDATE_MASTER_TASK);
        }

        private void _OnRequestGetMissionReward(Object param)
        {
            // Unboxing needs exactly a boxed int. A boxed short or long throws
            // InvalidCastException, and a null payload throws NullReferenceException.
            int missionId = (int)param;
            TSingleton<NetManager>.GetInstance().SendToSeverMainProtcol(SocketMainCmd.MAIN_POST_GET_MASTER_TASK_REWARD, new Object[]{missionId});
        }

        private void _OnRequestSearchPlayer(Object param)
        {
            string name = param as string;
            // A null or empty name sends nothing. A non-string param reads as null and is ignored.
            if (name == null || name == string.Empty)
            {
                return;
            }

            // The payload itself is sent. After the checks it is the same non-empty string as
            // name.
            TSingleton<NetManager>.GetInstance().SendToServerSocialProtcol(SocketSocialCmd.SOCIAL_SEARCH_FRIEND, new Object[] { param });
        }

        /// <summary>
        /// PlayerID is cast without a check. Array layout is [int char id, short server id].
        /// </summary>
        private void _OnRequestAddFriend(Object param)
        {
            PlayerID id = (PlayerID)param;
            int charId = id.CharID;
            // The server id is narrowed to short for the wire. Values outside the short range
            // wrap.
            short serverId = (short)id.ServerID;
            // In the default unchecked context, a ServerID of 40000 goes out as -25536.
            TSingleton<NetManager>.GetInstance().SendToServerSocialProtcol(SocketSocialCmd.SOCIAL_POST_ADD_FRIEND, new Object[]{charId, serverId});
        }

        private void _OnRequestSweepAddFriend(Object param)
        {
            // Unlike add friend, nothing is narrowed here. serverId and sumId are sent as
            // AddFriendData types them, server id first.
            SweepAddFriendSend.AddFriendData id = (SweepAddFriendSend.AddFriendData)param;
            TSingleton<NetManager>.GetInstance().SendToServerSocialProtcol(SocketSocialCmd.SOCIAL_POST_SWEEP_ADD_FRIEND, new Object[] { id.serverId, id.sumId });
        }

        /// <summary>
        /// The activation payload is forwarded unchanged as the only argument.
        /// </summary>
        private void _OnRequestGameActive(Object param)
        {
            TSingleton<NetManager>.GetInstance().SendToSeverMainProtcol(SocketMainCmd.MAIN_GAME_ACTIVE, new Object[] { param });
        }

        /// <summary>
        /// Twelve fields are sent in this order, ending with BJName. MAIN_LOGIN goes on the main
        /// channel, while MAIN_POST_LOGIN in _OnRequestLogin goes on the public channel.
        /// </summary>
        private void _OnRequestGameServerLogin (Object param)
        {
            LoginGameServerSend.LoginGameServerData GameServerData = (LoginGameServerSend.LoginGameServerData)param;
            TSingleton<NetManager>.GetInstance().SendToSeverMainProtcol(SocketMainCmd.MAIN_LOGIN, 
                                    new Object[]{GameServerData.accountId,
                                                 GameServerData.sign,
                                                 GameServerData.bback,
                                                 GameServerData.networkType,
                                                 GameServerData.version,
                                                 GameServerData.deviceId,
                                                 GameServerData.resVer,
                                                 GameServerData.deviceToken,
                                                 GameServerData.isPad,
                                                 GameServerData.deviceScore,
                                                 GameServerData.deviceType,
                                                 GameServerData.BJName
                                    });
        }

        /// <summary>
        /// The payload is ignored, and MAIN_HONG_BAO goes with no arguments.
        /// </summary>
        private void _OnRequestShareSuccess(Object param)
        {
            TSingleton<NetManager>.GetInstance().SendToSeverMainProtcol(SocketMainCmd.MAIN_HONG_BAO);
            // The count is raised locally after the request is sent, without waiting for any
            // server reply.
            ShareSuccess();
        }

        private void _OnRequestCombatServerLogin(Object param)
        {
            // LoginCombatServerData is cast without a check, so another payload type throws before
            // either branch runs.
            LoginCombatServerSend.LoginCombatServerData CombatServerData = (LoginCombatServerSend.LoginCombatServerData)param;
            // A positive gameid uses the default send. Zero or a negative value sends the same
            // fields with extra arguments 0, 1.
            if (CombatServerData.gameid > 0)
            {
                // The combat id is read from RemoteDataMgr at send time, not from the payload, so
                // whatever value it holds then is sent. gameid is the last field in both branches,
                // even when it is zero or negative.
                TSingleton<NetManager>.GetInstance().SendToServerCombatProtcol(SocketCombatCmd.COMBAT_COMBAT_LOGIN,
                                    new Object[]{CombatServerData.sign,
                                                 TSingleton<RemoteDataMgr>.GetInstance().CombatId,
                                                 CombatServerData.playerMod,
                                                 CombatServerData.networkType,
                                                 CombatServerData.platform,
                                                 CombatServerData.version,
                                                 CombatServerData.gameid
                                    });
            }
            else
            {
                TSingleton<NetManager>.GetInstance().SendToServerCombatProtcol(SocketCombatCmd.COMBAT_COMBAT_LOGIN,
                                    new Object[]{CombatServerData.sign,
                                                 TSingleton<RemoteDataMgr>.GetInstance().CombatId,
                                                 CombatServerData.playerMod,
                                                 CombatServerData.networkType,
                                                 CombatServerData.platform,
                                                 CombatServerData.version,
                                                 CombatServerData.gameid
                                    }, 0, 1);
            }
        }

        /// <summary>
        /// Same layout and short narrowing as _OnRequestAddFriend, under SOCIAL_POST_DEL_FRIEND.
        /// </summary>
        private void _OnRequestDeleteFriend(Object param)
        {
            PlayerID id = (PlayerID)param;
            int charId = id.CharID;
            short serverId = (short)id.ServerID;
            TSingleton<NetManager>.GetInstance().SendToServerSocialProtcol(SocketSocialCmd.SOCIAL_POST_DEL_FRIEND, new Object[] { charId, serverId });
        }

        private void _OnRequestFriendList(Object param)
        {
            TSingleton<NetManager>.GetInstance().SendToServerSocialProtcol(SocketSocialCmd.SOCIAL_POST_FRIEND_LIST);
        }

        private void _OnRequestApplyList(Object param)
        {
            TSingleton<NetManager>.GetInstance().SendToServerSocialProtcol(SocketSocialCmd.SOCIAL_POST_PROPOSER_LIST);
        }

        private void _OnRequestAgreeApply(Object param)
        {
            PlayerID id = (PlayerID)param;
            int charId = id.CharID;
            // serverId stays an int until it is placed in the array. There the cast narrows it to
            // short, as in the add-friend request.
            int serverId = id.ServerID;
            // Agree and refuse share the same command and differ only in the final bool.
            TSingleton<NetManager>.GetInstance().SendToServerSocialProtcol(SocketSocialCmd.SOCIAL_POST_REP_AGREE, new Object[] { charId, (short)serverId, true });
        }

        private void _OnRequestRefuseApply(Object param)
        {
            PlayerID id = (PlayerID)param;
            int charId = id.CharID;
            int serverId = id.ServerID;
            TSingleton<NetManager>.GetInstance().SendToServerSocialProtcol(SocketSocialCmd.SOCIAL_POST_REP_AGREE, new Object[] { charId, (short)serverId, false });
        }

        private void _OnRequestGM(Object param)
        {
            TSingleton<NetManager>.GetInstance().SendToSeverMainProtcol(SocketMainCmd.MAIN_REQ_GM, new Object[]{param});
        }

        private void _OnRequestJoinToGprs(Object param)
        {
            // The location is sent longitude first, then latitude.
            NearFriendData.GprsLocation location = (NearFriendData.GprsLocation)param;
            TSingleton<NetManager>.GetInstance().SendToServerNearFriendProtocal(SocketNearFriendCmd.NEAR_FRIEND_JOIN, new Object[] { location.longitude, location.latitude });
        }

        private void _OnRequestQuitGprs(Object param)
        {
            TSingleton<NetManager>.GetInstance().SendToServerNearFriendProtocal(SocketNearFriendCmd.NEAR_FRIEND_QUIT, new Object[] { param });
        }

        private void _OnRequestReSearch(Object param)
        {
            // Same layout as the join request, longitude then latitude, under NEAR_FRIEND_SEARCH.
            NearFriendData.GprsLocation location = (NearFriendData.GprsLocation)param;
            TSingleton<NetManager>.GetInstance().SendToServerNearFriendProtocal(SocketNearFriendCmd.NEAR_FRIEND_SEARCH, new Object[] { location.longitude, location.latitude });
        }

        private void _OnRequestUpdateSummonerIcon(Object param)
        {
            // Array layout is [path, icon id], with strPath sent before iconId.
            ReqUpdateSummonerSend.SummonerSendData sumInfo = (ReqUpdateSummonerSend.SummonerSendData)param;
            TSingleton<NetManager>.GetInstance().SendToSeverMainProtcol(SocketMainCmd.MAIN_REQ_UPDATE_SUMMONER_ICON, new Object[] { sumInfo.strPath, sumInfo.iconId });
        }

        private void _OnRequstChangeName(Object param)
        {
            // Unlike the player search, the new name is not checked for null or empty before
            // sending.
            TSingleton<NetManager>.GetInstance().SendToSeverMainProtcol(SocketMainCmd.MAIN_REQ_EXCHANGE_NAME, new Object[]{param});
        }

        private void _OnRequestInviteGroup(Object param)
        {
            // GroupModeInfo is cast without a check. MapMode and TeamMode are turned into
            // CombatMapMode and CombatTeamMode by plain enum casts, which accept any value without
            // a range check.
            GroupModeInfo modeInfo = (GroupModeInfo)param;
            int charId = modeInfo.CharID;
            // The UI map and team modes are combined into one remote mode value before the invite
            // is sent.
            int mapMode = (int)TSingleton<CombatDataRemoteManager>.GetInstance().GetRemoteMode((CombatMapMode)modeInfo.MapMode, (CombatTeamMode)modeInfo.TeamMode);
            int serverId = modeInfo.ServerID;
            // Array layout is [char id, combined mode, server id]. The server id stays an int
            // here, unlike the friend requests that narrow it to short.
            TSingleton<NetManager>.GetInstance().SendToSeverPvpGroupProtcol(SocketPvpTeamCmd.TEAM_INVITE, new Object[] { charId, mapMode, serverId });
        }

        private void _OnRequestGroupKick(Object param)
        {
            TSingleton<NetManager>.GetInstance().SendToSeverPvpGroupProtcol(SocketPvpTeamCmd.TEAM_KICK, new Object[] { param });
        }

        private void _OnRequestGroupExitMatch(Object param)
        {
            TSingleton<NetManager>.GetInstance().SendToSeverPvpGroupProtcol(SocketPvpTeamCmd.TEAM_CANCEL_MATCH, new Object[] { param });
        }

        private void _OnRequestSetCurSkin(Object param)
        {
            // The payload is the only array element, followed by the same trailing 0, 0 as the
            // non-PVE hero change.
            TSingleton<NetManager>.GetInstance().SendToServerCombatProtcol(SocketCombatCmd.COMBAT_SELECT_CUR_SKIN, new Object[] { param }, 0, 0);
        }

        private void _OnRequestResponseInvite(Object param)
        {
            // ResponseInviteData is cast without a check. Array layout is [team id, agree flag].
            RequestResponseInviteSend.ResponseInviteData response = (RequestResponseInviteSend.ResponseInviteData)param;
            TSingleton<NetManager>.GetInstance().SendToSeverPvpGroupProtcol(SocketPvpTeamCmd.TEAM_RESPONSE, new Object[] { response.teamId, response.isAgree });
        }

        private void _OnRequestExitGroup(Object param)
        {
            TSingleton<NetManager>.GetInstance().SendToSeverPvpGroupProtcol(SocketPvpTeamCmd.TEAM_QUIT, new Object[] { param });
        }

        private void _OnRequestGroupReady(Object param)
        {
            TSingleton<NetManager>.GetInstance().SendToSeverPvpGroupProtcol(SocketPvpTeamCmd.TEAM_READY, new Object[] { param });
        }

        private void _OnRequestGroupStart(Object param)
        {
            TSingleton<NetManager>.GetInstance().SendToSeverPvpGroupProtcol(SocketPvpTeamCmd.TEAM_START, new Object[] { param });
        }

        private void _OnRequestMiniMapWarn(Object param)
        {
            // MiniMapWarnData is cast without a check. teamID goes last in the array, as
            // MiniMapWarnData types it.
            MiniMapWarnData data = (MiniMapWarnData)param;
            // The type is cut to byte before sending; PvpMiniMapWarnPosSend takes the coordinates as floats.
            TSingleton<NetManager>.GetInstance().SendToServerCombatProtcol(SocketCombatCmd.COMBAT_MINIMAP_WARN, new Object[] { data.x, data.y, (byte)data.type, data.teamID });
        }

        private void OnBattleReport(Object param)
        {
            BattleReportParam brp = (BattleReportParam)param;
            // BattleReportParam is cast without a check. Array layout is [char id, reason].
            TSingleton<NetManager>.GetInstance().SendToSeverMainProtcol(SocketMainCmd.MAIN_REQ_BATTLE_REPORT, new Object[]{ brp.CharID, brp.Reason});
        }

        private void OnBuyTianTiTicket(Object param)
        {
            TSingleton<NetManager>.GetInstance().SendToSeverMainProtcol(SocketMainCmd.MAIN_POST_BUY_TIANTI_TICKET);
        }

        private void OnRequestUpdateStore(Object param)
        {
            TSingleton<NetManager>.GetInstance().SendToSeverMainProtcol(SocketMainCmd.MAIN_POST_QUERY_STORE);
        }

        private void _OnRequestApplySwapHero(Object param)
        {
            // The apply request sends swapType, then dealCharID.
            stSwapHeroInfoParam swapParam = (stSwapHeroInfoParam)param;
            TSingleton<NetManager>.GetInstance().SendToServerCombatProtcol(SocketCombatCmd.COMBAT_APPLY_SWAP_HERO,
                                            new Object[] { swapParam.swapType, swapParam.dealCharID});
        }

        private void _OnRequestDealSwapHero(Object param)
        {
            // The deal request reads the same type but sends applyCharID after swapType, where the
            // apply request sends dealCharID.
            stSwapHeroInfoParam swapParam = (stSwapHeroInfoParam)param;
            TSingleton<NetManager>.GetInstance().SendToServerCombatProtcol(SocketCombatCmd.COMBAT_DEAL_SWAP_HERO,
                                            new Object[] { swapParam.swapType, swapParam.applyCharID});
        }

        private void _OnRequestTeamHeroList(Object param)
        {
            TSingleton<NetManager>.GetInstance().SendToServerCombatProtcol(SocketCombatCmd.COMBAT_SHOW_TEAM_HEROLIST);
        }

        private void _OnRequestChatMessage(Object param)
        {
            TSingleton<NetManager>.GetInstance().SendToServerCombatProtcol(SocketCombatCmd.COMBAT_CHAT,
                                            new Object[] { param });
        }

        private void _OnRequestCheckCombatStart(Object param)
        {
            TSingleton<NetManager>.GetInstance().SendToServerCombatProtcol(SocketCombatCmd.COMBAT_CHECK_COMBAT_START,
                                            new Object[] { param});
        }

        private void _OnRequestOBGameState(Object param)
        {
            TSingleton<NetManager>.GetInstance().SendToServerCombatProtcol(SocketCombatCmd.COMBAT_OB_BYGAMEID, new Object[] { param});
        }

        private void OnRequestGainLuckyPackage(Object param)
        {
            TSingleton<NetManager>.GetInstance().SendToSeverMainProtcol(SocketMainCmd.MAIN_POST_GAIN_LUCKY_PACKAGE_BUY_ITEM);
        }

        private void _OnRequestPreBattlePrepare(Object param)
        {
            TSingleton<NetManager>.GetInstance().SendToServerCombatProtcol(SocketCombatCmd.COMBAT_PREPARATION_BATTLE_READY);
        }

        private void _OnRequestCancelGoOnMacth(Object param)
        {
            TSingleton<NetManager>.GetInstance().SendToSeverPvpGroupProtcol(SocketPvpTeamCmd.TEAM_CANCEL_ALONE_MATCH);
        }

        /// <summary>
        /// Public, and called here by _OnRequestShareSuccess after the share message is sent. It
        /// updates only PlayerPrefs and sends nothing itself.
        /// </summary>
        public void ShareSuccess()
        {
            // The share count is stored as a float preference and truncated to int. A missing key
            // reads as 0.
            int ShareTime = (int)PlayerPrefs.GetFloat(SettingDefine.prefsShareTime);
            // The count stops at 3, so the stored value stays in the range 0 to 3 however many
            // shares succeed. For example, a stored 2 becomes 3, and a stored 3 stays 3.
            if (ShareTime >= 3)
            {
                return;
            }
            ShareTime++;
            // The int is widened to float for storage. Whole numbers 0 to 3 are stored exactly, so
            // the truncation on the next read gives back the same count.
            PlayerPrefs.SetFloat(SettingDefine.prefsShareTime, ShareTime);
        }
    }
}
