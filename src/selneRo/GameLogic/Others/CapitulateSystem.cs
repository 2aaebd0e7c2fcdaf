/*
 * Tracks the client side of a surrender vote in a singleton. ReqProposeCapitulate sends the
 * proposal and marks this player as the proposer. The server then reports activation with a
 * countdown length, stored together with the local time it arrived. It also reports each player's
 * vote, which is forwarded to the UI as an event and, for the proposer, puts surrender into
 * cooldown. The GM methods replay these two notices locally, while Dispose and ResetProposer clear
 * the state.
 */
using System;

using UnityEngine;
using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.Project.Assets.Scripts.RemoteScript;
using selneRo.RemoteModel;
using selneRo.GameLogic.UILogic;
using static selneRo.GameLogic.UILogic.UILogicEventDefine;

namespace selneRo.GameLogic.Others
{
    /// <summary>
    /// 投降系统
    /// </summary>
    public class CapitulateSystem : xGameUtility.TSingleton<CapitulateSystem>, IDisposable
    {
        /// <summary>
        /// Set when this client sends a proposal and cleared by ResetProposer or Dispose; it
        /// decides whether vote notices start the cooldown.
        /// </summary>
        private bool mIsProposer;

        public CapitulateSystem()
        {
            Init();
        }

        void Init()
        {
            // Only the cooldown flag is reset here; the other properties start at their type
            // defaults.
            isCD = false;
        }

        /// <summary>
        /// 投降入口ui界面是否激活
        /// </summary>
        public bool isActived
        {
            get;
            private set;
        }

        /// <summary>
        /// 倒计时获取的时间
        /// </summary>
        public byte CDTime
        {
            get;
            private set;
        }

        /// <summary>
        /// 倒计时获取当前时间
        /// </summary>
        public float GetServerNoticeTime
        {
            get;
            private set;
        }
        /// <summary>
        /// 是否是投降投票的发起玩家
        /// </summary>
        public bool isProposer
        {
            get { return mIsProposer; }
        }

        /// <summary>
        /// 投降是否在cd阶段
        /// </summary>
        public bool isCD
        {
            get;
            set;
        }

        /// <summary>
        /// 发起投降
        /// </summary>
        public void ReqProposeCapitulate()
        {
            NetManager.GetInstance().SendToServerCombatProtcol((short)ProtoCmdEnum.CMD_PROPOSE_CAPITULATE);
            // The flag is set as soon as the request is sent, before any server reply.
            mIsProposer = true; 
        }

        /// <summary>
        /// 发送自己的投票结果
        /// </summary>
        /// <param name="voteResult"></param>
        public void ReqSendCapitulateVote(CapitulateVoteResultDefine voteResult)
        {
            // Agree maps to 1 and any other result to 0; the value is sent as a single byte.
            int iResult = (voteResult==CapitulateVoteResultDefine.Agree)?1:0;

            NetManager.GetInstance().SendToServerCombatProtcol((short)ProtoCmdEnum.CMD_SEND_CAPITULATE_VOTERESULT, new object[] { (byte)iResult });
        }

        internal void OnServerNotifyActiveCapitulate(byte cdTime)
        {
            isActived = true;
            CDTime = cdTime;
            // Records the arrival time with Time.time, so CDTime can be counted down from that
            // moment.
            GetServerNoticeTime = Time.time;
            xGameUtility.TSingleton<UILogicManager>.GetInstance().RaiseUIEvent(EUILogicEvent.UILogicEvent_NotifyActiveCapitulate, null);
        }

        /// <summary>
        /// 各英雄投票结果通知
        /// </summary>
        /// <param name="charInstanceId">投票玩家</param>
        /// <param name="voteResult">投票结果</param>
        internal void OnServerNotifyCapitulateVote(int charInstanceId, byte voteResult)
        {
            // Any vote notice, including the proposer's own, puts the proposer into cooldown;
            // other players' isCD is left unchanged.
            if (mIsProposer)
                isCD = true;

            CapitulateVoteParam cvParam = new CapitulateVoteParam();
            cvParam.charInstanceID = charInstanceId;

            // Only a byte of 1 counts as agreement; every other value is a refusal.
            if (voteResult == 1)
                cvParam.isAgree = true;
            else
                cvParam.isAgree = false;

            xGameUtility.TSingleton<UILogicManager>.GetInstance().RaiseUIEvent(EUILogicEvent.UILogicEvent_NotifyCapitulateVote, cvParam);
        }

        public void GMNotifyActiveCapitulate()
        {
            // Simulates activation with a countdown of 0.
            OnServerNotifyActiveCapitulate(0);
        }

        public void GMNotifyCapitulateVote(int charInstanceId,byte voteResult)
        {
            OnServerNotifyCapitulateVote(charInstanceId,voteResult);  
        }

        public void ResetProposer()
        {
            mIsProposer = false;
        }

        public void Dispose()
        {
            // GetServerNoticeTime is not reset here and keeps its last value.
            isActived = false;
            CDTime = 0;
            mIsProposer = false;
            isCD = false;
        }
    }
}
