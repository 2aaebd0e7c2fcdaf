/*
 * Routes game network traffic between callers and per-message handler objects, for both
 * directions, grouped by main protocol command. Incoming messages arrive through
 * OnNotifyRemoteEvent, are recorded when the OB record mode is on, and are passed to a receiver
 * picked by main command and sub command. Outgoing requests go through the public SendTo… wrappers
 * into _ComplSend, which asks _FindSender for a sender, lets it validate and serialize the data,
 * and then hands the packet to the near-field link or to RemoteManager. Senders and receivers are
 * created lazily by SocketSenderCreator and SocketReceiverCreator. They are kept in static
 * dictionaries keyed by sub command, so one instance per sub command is reused until Dispose
 * clears the caches.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using xGameUtility;
using selneRo.Project.Assets.Scripts.OB;
using selneRo.Project.Assets.Scripts.DataManager.Combat;

namespace selneRo.Project.Assets.Scripts.RemoteScript
{
    /// <summary>
    /// Singleton hub through which every send and every received message passes; all its caches are
    /// static, so they are shared by every instance and live until cleared.
    /// </summary>
    class NetManager : TSingleton<NetManager> , IDisposable
    {
        /// <summary>
        /// Sender caches, one dictionary per main protocol command, keyed by sub command. An entry
        /// is added only when the creator returns a non-null sender, so each key maps to exactly
        /// one reused sender object.
        /// </summary>
        static Dictionary<int, ISender> m_dicMainSenders = new Dictionary<int, ISender>();
        static Dictionary<int, ISender> m_dicPublicSenders = new Dictionary<int, ISender>();
        static Dictionary<int, ISender> m_dicCombatSenders = new Dictionary<int, ISender>();
        static Dictionary<int, ISender> m_dicRankSenders = new Dictionary<int, ISender>();
        static Dictionary<int, ISender> m_dicReqCombatSenders = new Dictionary<int, ISender>();
        static Dictionary<int, ISender> m_dicActivitySenders = new Dictionary<int, ISender>();
        /// <summary>
        /// Senders for NEAR_MAIN_COMMAND are found here, but their packets only go out while the
        /// near-field link is connected (see _ComplSend).
        /// </summary>
        static Dictionary<int, ISender> m_dicNearSenders = new Dictionary<int, ISender>();
        static Dictionary<int, ISender> m_dicSocialSenders = new Dictionary<int, ISender>();
        /// <summary>
        /// MAIL_GM_NOTIFY senders are cached here, while receivers for the same main command use
        /// m_dicGMReceriver.
        /// </summary>
        static Dictionary<int, ISender> m_dicMailSenders = new Dictionary<int, ISender>();
        static Dictionary<int, ISender> m_dicRoomSenders = new Dictionary<int, ISender>();
        static Dictionary<int, ISender> m_dicChatSenders = new Dictionary<int, ISender>();
        static Dictionary<int, ISender> m_dicHonorSenders = new Dictionary<int, ISender>();
        static Dictionary<int, ISender> m_dicNearFriendSender = new Dictionary<int, ISender>();
        static Dictionary<int, ISender> m_dicBroadcastSenders = new Dictionary<int, ISender>();
        static Dictionary<int, ISender> m_dicPvpGroupSenders = new Dictionary<int, ISender>();
        static Dictionary<int, ISender> m_dicCorpsSenders = new Dictionary<int, ISender>();
        static Dictionary<int, ISender> m_dicCloudSenders = new Dictionary<int, ISender>();

        /// <summary>
        /// Receiver caches, one per main protocol command and keyed by sub command, filled on the
        /// first message that a creator can build a receiver for. Because the same receiver object
        /// handles every later message with that key, any state it keeps carries over between
        /// messages.
        /// </summary>
        static Dictionary<int, IReceriver> m_dicMainReceriver = new Dictionary<int, IReceriver>();
        static Dictionary<int, IReceriver> m_dicPublicReceriver = new Dictionary<int, IReceriver>();
        static Dictionary<int, IReceriver> m_dicCombatReceriver = new Dictionary<int, IReceriver>();
        /// <summary>
        /// Holds the receivers for EMainProtcol.MAIL_GM_NOTIFY, which are built by
        /// CreateMailNoticReceriver.
        /// </summary>
        static Dictionary<int, IReceriver> m_dicGMReceriver = new Dictionary<int, IReceriver>();
        static Dictionary<int, IReceriver> m_dicRankReceriver = new Dictionary<int, IReceriver>();
        static Dictionary<int, IReceriver> m_dicReqCombatReceriver = new Dictionary<int, IReceriver>();
        static Dictionary<int, IReceriver> m_dicActivityReceriver = new Dictionary<int, IReceriver>();
        /// <summary>
        /// Receivers for CONNECT_MAIN_COMMAND; no sender dictionary exists for this command, so
        /// _FindSender returns null for it.
        /// </summary>
        static Dictionary<int, IReceriver> m_dicConnectReceriver = new Dictionary<int, IReceriver>();
        static Dictionary<int, IReceriver> m_dicNearReceriver = new Dictionary<int, IReceriver>();
        static Dictionary<int, IReceriver> m_dicSocialReceriver = new Dictionary<int, IReceriver>();
        static Dictionary<int, IReceriver> m_dicMailReceriver = new Dictionary<int, IReceriver>();
        static Dictionary<int, IReceriver> m_dicRoomReceriver = new Dictionary<int, IReceriver>();
        static Dictionary<int, IReceriver> m_dicChatReceriver = new Dictionary<int, IReceriver>();
        static Dictionary<int, IReceriver> m_dicHonorReceriver = new Dictionary<int, IReceriver>();
        static Dictionary<int, IReceriver> m_dicNearFriendReceive = new Dictionary<int, IReceriver>();
        static Dictionary<int, IReceriver> m_dicBroadcastReceiver = new Dictionary<int, IReceriver>();
        static Dictionary<int, IReceriver> m_dicPvpGroupReceiver = new Dictionary<int, IReceriver>();
        static Dictionary<int, IReceriver> m_dicCorpsReceiver = new Dictionary<int, IReceriver>();
        static Dictionary<int, IReceriver> m_dicCloudReceiver = new Dictionary<int, IReceriver>();

        //-------------------END-------------------
        public void Dispose()
        {
            // Emptying each cache listed here means the next send or receive for those commands
            // calls the creators again and gets fresh objects, so state kept in the old senders or
            // receivers is dropped.
            m_dicMainSenders.Clear();
            m_dicPublicSenders.Clear();
            m_dicCombatSenders.Clear();
            m_dicRankSenders.Clear();
            m_dicReqCombatSenders.Clear();
            m_dicActivitySenders.Clear();
            m_dicNearSenders.Clear();
            m_dicSocialSenders.Clear();
            m_dicMailSenders.Clear();
            m_dicRoomSenders.Clear();
            m_dicChatSenders.Clear();
            m_dicHonorSenders.Clear();
            m_dicNearFriendSender.Clear();
            m_dicBroadcastSenders.Clear();
            m_dicPvpGroupSenders.Clear();

            // The receiver caches are cleared the same way; a message arriving afterwards builds a
            // new receiver on demand.
            m_dicMainReceriver.Clear();
            m_dicPublicReceriver.Clear();
            m_dicCombatReceriver.Clear();
            m_dicGMReceriver.Clear();
            m_dicRankReceriver.Clear();
            m_dicReqCombatReceriver.Clear();
            m_dicActivityReceriver.Clear();
            m_dicConnectReceriver.Clear();
            m_dicNearReceriver.Clear();
            m_dicSocialReceriver.Clear();
            m_dicMailReceriver.Clear();
            m_dicRoomReceriver.Clear();
            m_dicChatReceriver.Clear();
            m_dicHonorReceriver.Clear();
            m_dicNearFriendReceive.Clear();
            m_dicBroadcastReceiver.Clear();
            m_dicPvpGroupReceiver.Clear();
        }

        /// <summary>
        /// Entry point for each decoded incoming message: records it when recording is on, resolves
        /// the receiver for (iMainCmd, iSubCmd), then lets it read the data and possibly invoke its
        /// handling. Unknown commands, and sub commands the creators return null for, are silently
        /// dropped.
        /// </summary>
        internal void OnNotifyRemoteEvent(BaseStructRev rev,int iMainCmd,int iSubCmd)
        {
            //record
            OBRecordSystem recordSystem = TSingleton<OBRecordSystem>.GetInstance();
            // Recording happens before any dispatch, so messages with no receiver, or whose Read
            // later throws, are still captured in the record.
            if (recordSystem.CheckMode(OBRecordSystem.eRecordMode.eRecordMode_Rec))
            {
                recordSystem.AddMsgRecord(rev);
            }

            // Stays null unless one of the cases below finds or creates a receiver; null means the
            // message is ignored after recording.
            IReceriver receriver = null;
            // The int is cast to the enum without validation; a value matching no case reaches
            // default and leaves receriver null.
            switch ((EMainProtcol)iMainCmd)
            {
                // Every case follows the same steps: look up the cache, and on a miss ask the
                // matching creator. Only a non-null result is cached. A sub command the creator
                // rejects is therefore retried on every message and returns null each time.
                case EMainProtcol.PUBLIC_LOGIN_MAIN:
                    {
                        // Example: the first PUBLIC_LOGIN_MAIN message with sub command 7 misses
                        // here, CreatorPublishReceriver(7) builds a receiver and it is stored.
                        // Every later message for (PUBLIC_LOGIN_MAIN, 7) reuses that same object.
                        if (!m_dicPublicReceriver.TryGetValue(iSubCmd, out receriver))
                        {
                            receriver = SocketReceiverCreator.CreatorPublishReceriver(iSubCmd);
                            if (receriver != null)
                            {
                                // Add cannot hit a duplicate key here, because the TryGetValue
                                // just above has already shown the key is absent.
                                m_dicPublicReceriver.Add(iSubCmd, receriver);
                            }
                        }
                    }
                    break;
                case EMainProtcol.LOGIN_MAIN_COMMAND:
                    {
                        if (!m_dicMainReceriver.TryGetValue(iSubCmd, out receriver))
                        {
                            receriver = SocketReceiverCreator.CreatorLoginReceriver(iSubCmd);

                            if (receriver != null)
                            {
                                m_dicMainReceriver.Add(iSubCmd, receriver);
                            }
                        }
                    }
                    break;


                case EMainProtcol.PVP_MAIN_COMMAND:
                    {
                        if (!m_dicCombatReceriver.TryGetValue(iSubCmd, out receriver))
                        {
                            receriver = SocketReceiverCreator.CreatorCombatReceriver(iSubCmd);
                            if (receriver != null)
                            {
                                m_dicCombatReceriver.Add(iSubCmd, receriver);
                            }
                        }
                    }
                    break;
                case EMainProtcol.CONNECT_MAIN_COMMAND:
                    {
                        if (!m_dicConnectReceriver.TryGetValue(iSubCmd, out receriver))
                        {
                            receriver = SocketReceiverCreator.CreatorConnectReceriver(iSubCmd);
                            if (receriver != null)
                            {
                                m_dicConnectReceriver.Add(iSubCmd, receriver);
                            }
                        }
                    }
                    break;
                case EMainProtcol.RANK_MAIN_COMMAND:
                    {
                        if (!m_dicRankReceriver.TryGetValue(iSubCmd, out receriver))
                        {
                            receriver = SocketReceiverCreator.CreatorRankReceriver(iSubCmd);

                            if (receriver != null)
                            {
                                m_dicRankReceriver.Add(iSubCmd, receriver);
                            }
                        }
                    }
                    break;
                case EMainProtcol.REQ_COMBAT_MAIN_COMMAND:
                    {
                        if (!m_dicReqCombatReceriver.TryGetValue(iSubCmd, out receriver))
                        {
                            receriver = SocketReceiverCreator.CreatorReqCombatReceriver(iSubCmd);

                            if (receriver != null)
                            {
                                m_dicReqCombatReceriver.Add(iSubCmd, receriver);
                            }
                        }
                    }
                    break;
                case EMainProtcol.ACTIVITY_MAIN_COMMAND:
                    {
                        if (!m_dicActivityReceriver.TryGetValue(iSubCmd, out receriver))
                        {
                            receriver = SocketReceiverCreator.CreatorActivityReceriver(iSubCmd);

                            if (receriver != null)
                            {
                                m_dicActivityReceriver.Add(iSubCmd, receriver);
                            }
                        }
                    }
                    break;
                case EMainProtcol.NEAR_MAIN_COMMAND:
                    {
                        if (!m_dicNearReceriver.TryGetValue(iSubCmd, out receriver))
                        {
                            receriver = SocketReceiverCreator.CreatorNearReceriver(iSubCmd);

                            if (receriver != null)
                            {
                                m_dicNearReceriver.Add(iSubCmd, receriver);
                            }
                        }
                    }
                    break;
                case EMainProtcol.SOCIAL_MAIN_COMMAND:
                    {
                        if (!m_dicSocialReceriver.TryGetValue(iSubCmd, out receriver))
                        {
                            receriver = SocketReceiverCreator.CreatorSocialReceriver(iSubCmd);

                            if (receriver != null)
                            {
                                m_dicSocialReceriver.Add(iSubCmd, receriver);
                            }
                        }
                    }
                    break;
                // MAIL_GM_NOTIFY messages go to m_dicGMReceriver and are built by
                // CreateMailNoticReceriver, not a Mail-named cache.
                case EMainProtcol.MAIL_GM_NOTIFY:
                    {
                        if (!m_dicGMReceriver.TryGetValue(iSubCmd, out receriver))
                        {
                            receriver = SocketReceiverCreator.CreateMailNoticReceriver(iSubCmd);

                            if (receriver != null)
                            {
                                m_dicGMReceriver.Add(iSubCmd, receriver);
                            }
                        }
                    }
                    break;
                case EMainProtcol.ROOM_MAIN_COMMAND:
                    {
                        if (!m_dicRoomReceriver.TryGetValue(iSubCmd, out receriver))
                        {
                            receriver = SocketReceiverCreator.CreateRoomReceiver(iSubCmd);

                            if (receriver != null)
                            {
                                m_dicRoomReceriver.Add(iSubCmd, receriver);
                            }
                        }
                    }
                    break;
                case EMainProtcol.CHAT_MAIN_COMMAND:
                    {
                        if (!m_dicChatReceriver.TryGetValue(iSubCmd, out receriver))
                        {
                            receriver = SocketReceiverCreator.CreateChatReceiver(iSubCmd);

                            if (receriver != null)
                            {
                                m_dicChatReceriver.Add(iSubCmd, receriver);
                            }
                        }
                    }
                    break;
                case EMainProtcol.HONOR_MAIN_COMMAND:
                    {
                        if (!m_dicHonorReceriver.TryGetValue(iSubCmd, out receriver))
                        {
                            receriver = SocketReceiverCreator.CreateHonorReceiver(iSubCmd);

                            if (receriver != null)
                            {
                                m_dicHonorReceriver.Add(iSubCmd, receriver);
                            }
                        }
                    }
                    break;
                case EMainProtcol.NEAR_FRIEND_COMMAND:
                    {
                        if (!m_dicNearFriendReceive.TryGetValue(iSubCmd, out receriver))
                        {
                            receriver = SocketReceiverCreator.CreateNearFriendReceive(iSubCmd);

                            if (receriver != null)
                            {
                                m_dicNearFriendReceive.Add(iSubCmd, receriver);
                            }
                        }
                    }
                    break;
                case EMainProtcol.BROADCAST_COMMAND:
                    {
                        if (!m_dicBroadcastReceiver.TryGetValue(iSubCmd, out receriver))
                        {
                            receriver = SocketReceiverCreator.CreateBroadcastReceriver(iSubCmd);

                            if (receriver != null)
                            {
                                m_dicBroadcastReceiver.Add(iSubCmd, receriver);
                            }
                        }
                    }
                    break;

                case EMainProtcol.PVPGROUP_MAIN_COMMAND:
                    {
                        if (!m_dicPvpGroupReceiver.TryGetValue(iSubCmd, out receriver))
                        {
                            receriver = SocketReceiverCreator.CreatePvpGroupReceriver(iSubCmd);

                            if (receriver != null)
                            {
                                m_dicPvpGroupReceiver.Add(iSubCmd, receriver);
                            }
                        }
                    }
                    break;
                // Corps and cloud-store receivers follow the same lazy lookup pattern as the other
                // cases.
                case EMainProtcol.CORPS_MAIN_COMMAND:
                {
                    if (!m_dicCorpsReceiver.TryGetValue(iSubCmd, out receriver))
                    {
                        receriver = SocketReceiverCreator.CreateCorpsReceriver(iSubCmd);

                        if (receriver != null)
                        {
                            m_dicCorpsReceiver.Add(iSubCmd, receriver);
                        }
                    }
                }
                    break;
                case EMainProtcol.CLOUD_STORE_COMMAND:
                {
                    if (!m_dicCloudReceiver.TryGetValue(iSubCmd, out receriver))
                    {
                        receriver = SocketReceiverCreator.CreateCloudStoreReceiver(iSubCmd);

                        if (receriver != null)
                        {
                            m_dicCloudReceiver.Add(iSubCmd, receriver);
                        }
                    }
                }
                    break;
                // Main commands with no case here are recorded but get no receiver.
                default:
                    break;
            }

            // Read and Invoke are split so the receiver first parses the message and then decides
            // on its own whether the parsed result should be acted upon.
            if (receriver != null)
            {
                // An exception from Read is swallowed by the catch and not rethrown, so one bad
                // message cannot break the caller's receive loop.
                try
                {
                    receriver.Read(rev);
                    return;
                }
                catch (System.Exception)
                {
                    // Even when this early return runs after a failed Read, the finally block
                    // below still runs. ShouldInvoke is therefore consulted whether Read succeeded
                    // or threw.
                    return;
                }
                finally
                {
                    // Invoke runs only when the receiver reports it should, after Read has run,
                    // including after a Read that threw.
                    if (receriver.ShouldInvoke())
                    {
                        receriver.Invoke();
                    }
                }
            }
        }
        //------------public function-----------------

        internal bool SendToServerCombatProtcol(short stProtcoolID, object[] datas, int senderTeamID, int AIType)
        {
            // Checked first, so outside PVP every sub command, including the three exempt ones,
            // returns false.
            if (TSingleton<CombatDataRemoteManager>.GetInstance().comBatModel != CombatModel.PVP)
            {
                return false;
            }
            // Example: with ArmyIsPause true, sub command 44 falls through to the send, while sub
            // command 10 hits default and returns false. With ArmyIsPause false, both are sent.
            switch (stProtcoolID)
            {
                case 3:
                case 44:
                case 73:
                    break;
                default:
                    if (TSingleton<CombatDataRemoteManager>.GetInstance().ArmyIsPause)
                    {
                        return false;
                    }
                    break;
            }

            return _ComplSend(EMainProtcol.PVP_MAIN_COMMAND, stProtcoolID, datas);
        }

        /// <summary>
        /// Unlike the overload above, this one skips the PVP-model and pause checks and goes
        /// straight to _ComplSend.
        /// </summary>
        internal bool SendToServerCombatProtcol(short stProtcoolID, params object[] datas)
        {
            return _ComplSend(EMainProtcol.PVP_MAIN_COMMAND, stProtcoolID, datas);
        }

        /// <summary>
        /// Each wrapper below only binds a main protocol command and forwards to _ComplSend. The
        /// bool result is false when no sender exists, the sender refuses or fails, or a near-only
        /// message has no near-field link.
        /// </summary>
        internal bool SendToSeverMainProtcol(short subCommand, params object[] datas)
        {
            return _ComplSend(EMainProtcol.LOGIN_MAIN_COMMAND, subCommand, datas);
        }

        // Some callers give the sub command as a uint or ushort.
        internal bool SendToSeverMainProtcol(uint subCommand, params object[] datas)
        {
            // The cast runs in an unchecked context by default, so a value above 32767 wraps. For
            // example, 40000 becomes -25536, which then selects a different sender key.
            return SendToSeverMainProtcol((short)subCommand, datas);
        }

        internal bool SendToSeverPvpGroupProtcol(short subCommand, params object[] datas)
        {
            return _ComplSend(EMainProtcol.PVPGROUP_MAIN_COMMAND, subCommand, datas);
        }

        internal bool SendToCloudProtcol(short subCommand, params object[] datas)
        {
            return _ComplSend(EMainProtcol.CLOUD_STORE_COMMAND, subCommand, datas);
        }

        internal bool SendToServerPublicProtcol(short subCommand, params object[] datas)
        {
            return _ComplSend(EMainProtcol.PUBLIC_LOGIN_MAIN, subCommand, datas);
        }

        internal bool SendToServerRankProtcol(short subCommand, params object[] datas)
        {
            return _ComplSend(EMainProtcol.RANK_MAIN_COMMAND, subCommand, datas);
        }

        internal bool SendToServerReqCombatProtcol(short subCommand, params object[] datas)
        {
            return _ComplSend(EMainProtcol.REQ_COMBAT_MAIN_COMMAND, subCommand, datas);
        }

        internal bool SendToServerActivityProtcol(short subCommand, params object[] datas)
        {
            return _ComplSend(EMainProtcol.ACTIVITY_MAIN_COMMAND, subCommand, datas);
        }

        // Some callers give the sub command as a uint or ushort.
        internal bool SendToServerActivityProtcol(uint subCommand, params object[] datas)
        {
            // Same narrowing as the main-protocol uint overload: the value is cast to short before
            // the lookup, so values above 32767 wrap.
            return SendToServerActivityProtcol((short)subCommand, datas);
        }

        internal bool SendToNearProtcol(short subCommand, params object[] datas)
        {
            return _ComplSend(EMainProtcol.NEAR_MAIN_COMMAND, subCommand, datas);
        }

        internal bool SendToHonorProtcol(short subCommand, params object[] datas)
        {
            return _ComplSend(EMainProtcol.HONOR_MAIN_COMMAND, subCommand, datas);
        }

        internal bool SendToServerSocialProtcol(short subCommand, params object[] datas)
        {
            return _ComplSend(EMainProtcol.SOCIAL_MAIN_COMMAND, subCommand, datas);
        }

        internal bool SendToServerMailNoticeProtcal(short subCommand, params object[] datas)
        {
            return _ComplSend(EMainProtcol.MAIL_GM_NOTIFY, subCommand, datas);
        }

        internal bool SendToServerRoomProtcal(short subCommand, params object[] datas)
        {
            return _ComplSend(EMainProtcol.ROOM_MAIN_COMMAND, subCommand, datas);
        }

        // Some callers give the sub command as a uint or ushort.
        internal bool SendToServerRoomProtcal(uint subCommand, params object[] datas)
        {
            // Forwards to the short overload after the same unchecked narrowing, so room sub
            // commands above 32767 wrap.
            return SendToServerRoomProtcal((short)subCommand, datas);
        }

        internal bool SendToServerChatProtcal(short subCommand, params object[] datas)
        {
            return _ComplSend(EMainProtcol.CHAT_MAIN_COMMAND, subCommand, datas);
        }

        internal bool SendToServerNearFriendProtocal(short subCommand, params object[] datas)
        {
            return _ComplSend(EMainProtcol.NEAR_FRIEND_COMMAND, subCommand, datas);
        }

        internal bool SendToServerBroadcastProtocal(short subCommand, params object[] datas)
        {
            return _ComplSend(EMainProtcol.BROADCAST_COMMAND, subCommand, datas);
        }

        /// <summary>
        /// Corps requests use the same path as the other wrappers.
        /// </summary>
        internal bool SendToServerCorpsProtocol(short subCommand, params object[] datas)
        {
            return _ComplSend(EMainProtcol.CORPS_MAIN_COMMAND, subCommand, datas);
        }
        //---------------END-----------------------

        //--------------private function----------- 
        bool _ComplSend(EMainProtcol protcolType,int subID,object []datas)
        {
            // Senders are cached, so the same object handles every send for this sub command and
            // keeps whatever state Init leaves in it.
            ISender sender = _FindSender(protcolType, subID);
            if (sender == null)
            {
                return false;
            }
            // Gate checked before Init, so a refused send leaves the sender as it was.
            if (!sender.ShouldSend(datas))
            {
                return false;
            }
            // Init loads the caller's data into the sender; it must succeed before Write can
            // serialize it.
            if (!sender.Init(datas))
            {
                return false;
            }

            // A fresh packet is built for each send, with both command ids narrowed to short.
            BaseStructSend send = new BaseStructSend((short)protcolType, (short)subID);
            // A failed Write drops the packet; nothing is sent and false is returned.
            if (!sender.Write(send))
            {
                return false;
            }

            // PVP combat packets prefer the near-field link when it is connected and otherwise go
            // through RemoteManager's combat channel. Either way the method reports true, because
            // delivery is not checked here.
            if (send.mCommand == (int)EMainProtcol.PVP_MAIN_COMMAND)
            {
                if (TSingleton<NearFieldManager>.GetInstance().IsConnected())
                {
                    TSingleton<NearFieldManager>.GetInstance().SendMessage(send);
                }
                else
                {
                    TSingleton<RemoteManager>.GetInstance().SendCombatMessage(send);
                }

                return true;
            }

            // Near packets have no fallback: without a near-field connection they are dropped and
            // false is returned, so callers can tell the difference.
            if (send.mCommand == (int)EMainProtcol.NEAR_MAIN_COMMAND)
            {
                if (TSingleton<NearFieldManager>.GetInstance().IsConnected())
                {
                    TSingleton<NearFieldManager>.GetInstance().SendMessage(send);
                    return true;
                }
                return false;
            }

            // Every other main command goes through RemoteManager's general channel and reports
            // true.
            TSingleton<RemoteManager>.GetInstance().SendMessage(send);
            return true;
        }

        /// <summary>
        /// Returns the cached sender for (protcolType, subID), creating and caching it on first
        /// use. Returns null when the creator yields nothing or the main command has no case, as
        /// with CONNECT_MAIN_COMMAND.
        /// </summary>
        ISender _FindSender(EMainProtcol protcolType,int subID)
        {
            ISender sender = null;
            // Each case follows the same pattern: return a cache hit at once, otherwise build
            // through SocketSenderCreator and cache only a non-null result. A failing sub command
            // is therefore re-created on every send.
            switch (protcolType)
            {
                case EMainProtcol.PUBLIC_LOGIN_MAIN :
                    {
                        // Example: the first SendToServerPublicProtcol(2, …) misses,
                        // CreatePulicSender(2) builds a sender and stores it under key 2, and
                        // later calls return that same instance here.
                        if (m_dicPublicSenders.TryGetValue(subID, out sender))
                        {
                            return sender;
                        }
                        // A null from the creator falls through to the break and then to the final
                        // return null, so _ComplSend reports false.
                        sender = SocketSenderCreator.CreatePulicSender(subID);
                        if (sender != null)
                        {
                            m_dicPublicSenders.Add(subID, sender);
                            return sender;
                        }
                    }
                    break;
                case EMainProtcol.LOGIN_MAIN_COMMAND :
                    {
                        if (m_dicMainSenders.TryGetValue(subID, out sender))
                        {
                            return sender;
                        }
                        sender = SocketSenderCreator.CreateMainSender(subID);
                        if (sender != null)
                        {
                            m_dicMainSenders.Add(subID, sender);
                            return sender;
                        }
                    }
                    break;
                case EMainProtcol.PVP_MAIN_COMMAND:
                    {
                        if (m_dicCombatSenders.TryGetValue(subID, out sender))
                        {
                            return sender;
                        }
                        sender = SocketSenderCreator.CreateCombatSender(subID);
                        if (sender != null)
                        {
                            m_dicCombatSenders.Add(subID, sender);
                            return sender;
                        }
                    }
                    break;
                case EMainProtcol.RANK_MAIN_COMMAND:
                    {
                        if (m_dicRankSenders.TryGetValue(subID, out sender))
                        {
                            return sender;
                        }
                        sender = SocketSenderCreator.CreateRankSender(subID);
                        if (sender != null)
                        {
                            m_dicRankSenders.Add(subID, sender);
                            return sender;
                        }
                    }
                    break;
                case EMainProtcol.REQ_COMBAT_MAIN_COMMAND:
                    {
                        if (m_dicReqCombatSenders.TryGetValue(subID, out sender))
                        {
                            return sender;
                        }
                        sender = SocketSenderCreator.CreateReqCommandSender(subID);
                        if (sender != null)
                        {
                            m_dicReqCombatSenders.Add(subID, sender);
                            return sender;
                        }
                    }
                    break;
                case EMainProtcol.ACTIVITY_MAIN_COMMAND:
                    {
                        if (m_dicActivitySenders.TryGetValue(subID, out sender))
                        {
                            return sender;
                        }
                        sender = SocketSenderCreator.CreateActivityCommandSender(subID);
                        if (sender != null)
                        {
                            m_dicActivitySenders.Add(subID, sender);
                            return sender;
                        }
                    }
                    break;
                case EMainProtcol.NEAR_MAIN_COMMAND:
                    {
                        if (m_dicNearSenders.TryGetValue(subID, out sender))
                        {
                            return sender;
                        }
                        sender = SocketSenderCreator.CreateNearCommandSender(subID);
                        if (sender != null)
                        {
                            m_dicNearSenders.Add(subID, sender);
                            return sender;
                        }
                    }
                    break;
                case EMainProtcol.SOCIAL_MAIN_COMMAND:
                    {
                        if (m_dicSocialSenders.TryGetValue(subID, out sender))
                        {
                            return sender;
                        }
                        sender = SocketSenderCreator.CreateSocialCommandSender(subID);
                        if (sender != null)
                        {
                            m_dicSocialSenders.Add(subID, sender);
                            return sender;
                        }
                    }
                    break;
                // MAIL_GM_NOTIFY senders are cached in m_dicMailSenders, built by
                // CreateMailNoticeCommandSender.
                case EMainProtcol.MAIL_GM_NOTIFY:
                    {
                        if (m_dicMailSenders.TryGetValue(subID, out sender))
                        {
                            return sender;
                        }
                        sender = SocketSenderCreator.CreateMailNoticeCommandSender(subID);
                        if (sender != null)
                        {
                            m_dicMailSenders.Add(subID, sender);
                            return sender;
                        }
                    }
                    break;
                case EMainProtcol.ROOM_MAIN_COMMAND:
                    {
                        if (m_dicRoomSenders.TryGetValue(subID, out sender))
                        {
                            return sender;
                        }
                        sender = SocketSenderCreator.CreateRoomCommandSender(subID);
                        if (sender != null)
                        {
                            m_dicRoomSenders.Add(subID, sender);
                            return sender;
                        }
                    }
                    break;
                case EMainProtcol.CHAT_MAIN_COMMAND:
                    {
                        if (m_dicChatSenders.TryGetValue(subID, out sender))
                        {
                            return sender;
                        }
                        sender = SocketSenderCreator.CreateChatCommandSender(subID);
                        if (sender != null)
                        {
                            m_dicChatSenders.Add(subID, sender);
                            return sender;
                        }
                    }
                    break;
                case EMainProtcol.HONOR_MAIN_COMMAND:
                    {
                        if (m_dicHonorSenders.TryGetValue(subID, out sender))
                        {
                            return sender;
                        }
                        sender = SocketSenderCreator.CreateHonorSender(subID);
                        if (sender != null)
                        {
                            m_dicHonorSenders.Add(subID, sender);
                            return sender;
                        }
                    }
                    break;
                case EMainProtcol.NEAR_FRIEND_COMMAND:
                    {
                        if (m_dicNearFriendSender.TryGetValue(subID, out sender))
                        {
                            return sender;
                        }
                        sender = SocketSenderCreator.CreateNearFriendSender(subID);
                        if (sender != null)
                        {
                            m_dicNearFriendSender.Add(subID, sender);
                            return sender;
                        }
                    }
                    break;
                case EMainProtcol.BROADCAST_COMMAND:
                    {
                        if (m_dicBroadcastSenders.TryGetValue(subID, out sender))
                        {
                            return sender;
                        }
                        sender = SocketSenderCreator.CreateBroadcastSender(subID);
                        if (sender != null)
                        {
                            m_dicBroadcastSenders.Add(subID, sender);
                            return sender;
                        }
                    }
                    break;
                case EMainProtcol.PVPGROUP_MAIN_COMMAND:
                    {
                        if (m_dicPvpGroupSenders.TryGetValue(subID, out sender))
                        {
                            return sender;
                        }
                        sender = SocketSenderCreator.CreatePvpGroupSender(subID);
                        if (sender != null)
                        {
                            m_dicPvpGroupSenders.Add(subID, sender);
                            return sender;
                        }
                    }
                    break;
                 // Corps and cloud-store senders follow the same lazy cache pattern as the other
                 // cases.
                 case EMainProtcol.CORPS_MAIN_COMMAND:
                 {
                     if (m_dicCorpsSenders.TryGetValue(subID, out sender))
                     {
                         return sender;
                     }
                     sender = SocketSenderCreator.CreateCorpsSender(subID);
                     if (sender != null)
                     {
                         m_dicCorpsSenders.Add(subID, sender);
                         return sender;
                     }
                 }
                     break;
                 case EMainProtcol.CLOUD_STORE_COMMAND:
                 {
                     if (m_dicCloudSenders.TryGetValue(subID, out sender))
                     {
                         return sender;
                     }
                     sender = SocketSenderCreator.CreateCloudSender(subID);
                     if (sender != null)
                     {
                         m_dicCloudSenders.Add(subID, sender);
                         return sender;
                     }
                 }
                     break;
                // Main commands without a case here, such as CONNECT_MAIN_COMMAND, have no sender.
                default:
                    break;
            }
            // Reached on an unhandled main command or when a creator returned null; the caller
            // treats null as a failed send.
            return null;
        }
        //---------------END-----------------------
    }
}
