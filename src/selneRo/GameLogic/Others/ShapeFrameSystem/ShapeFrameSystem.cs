/*
 * Tracks which head, rank and loading frames the player is using, and sends them to the server
 * only when they differ from the last saved set. SetUsingFrame writes a chosen frame ID into the
 * UserData frame data and, for head and rank frames, also updates PlayerHonorSystem for the
 * player's own character. RequestSaveFrameSetting compares the three current IDs with the saved
 * baselines and sends all three in one USER_SET_USING_FRAME message. OnNotifySaveFrameSuccess then
 * takes the current IDs as the new baselines. If InitFrameSetting has not run, the baselines stay
 * 0, so any nonzero frame counts as changed.
 */
using System;
using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.Project.Assets.Scripts.RemoteScript;
using selneRo.DataManager;
using xGameUtility;
using selneRo.Project.Assets.Scripts.Prop.GameProp;
using selneRo.GameLogic.Others.HonorSystem;

namespace selneRo.GameLogic.Others.ShapeFrameSystem
{
    public class ShapeFrameSystem : TSingleton<ShapeFrameSystem>,IDisposable
    {
        /// <summary>
        /// Baselines for change detection. They move only in InitFrameSetting and
        /// OnNotifySaveFrameSuccess, not when a request is sent, so repeating a request before the
        /// success notice sends again.
        /// </summary>
        private int mLastSavedHeadFrameID = 0; //上次保存时的设置状态
        private int mLastSavedRankFrameID = 0;//上次保存时的设置状态
        private int mLastSavedLoadingFrameID = 0;//上次保存时的设置状态

        //初始化框架设定，现用于默认数据同步，以免未和服务器作数据设置时本地默认数据像后台发多余的请求
        internal void InitFrameSetting(int headFrameID,int rankFrameID,int loadingFrameID)
        {
            mLastSavedHeadFrameID = headFrameID;
            mLastSavedRankFrameID = rankFrameID;
            mLastSavedLoadingFrameID = loadingFrameID;
        }

        //设置使用框架
        public void SetUsingFrame(PropSubClass_Decoration frameType,int frameID)
        {
            // Any decoration type other than these three falls through and changes nothing.
            // Nothing is sent to the server here; that waits for RequestSaveFrameSetting.
            switch (frameType)
            { 
                case PropSubClass_Decoration.HeadFrame:
                    TSingleton<UserData>.GetInstance().ShapeFrameData.UsingHeadFrame.Value = frameID;
                    //同时本地更新玩家头像框信息
                    TSingleton<PlayerHonorSystem>.GetInstance().ModifyPlayerHeadFrame(TSingleton<UserData>.GetInstance().charId,frameID);
                    break;
                case PropSubClass_Decoration.LoadingFrame:
                    TSingleton<UserData>.GetInstance().ShapeFrameData.UsingLoadingFrame.Value = frameID;
                    break;
                case PropSubClass_Decoration.RankFrame:
                    TSingleton<UserData>.GetInstance().ShapeFrameData.UsingRankFrame.Value = frameID;
                    //同时本地更新玩家头像框信息
                    TSingleton<PlayerHonorSystem>.GetInstance().ModifyPlayerRankFrame(TSingleton<UserData>.GetInstance().charId,frameID);
                    break;
            }
        }

        //请求保存框架设置
        public void RequestSaveFrameSetting()
        {
            // Example: saved head 3 and current head 5, with rank and loading unchanged, sends [5,
            // rank, loading]. When all three match, no message goes out.
            if (mLastSavedHeadFrameID != TSingleton<UserData>.GetInstance().ShapeFrameData.UsingHeadFrame.Value ||
                mLastSavedRankFrameID != TSingleton<UserData>.GetInstance().ShapeFrameData.UsingRankFrame.Value ||
                mLastSavedLoadingFrameID != TSingleton<UserData>.GetInstance().ShapeFrameData.UsingLoadingFrame.Value
                )
            {
                // The payload is always the full set in the order head, rank, loading, even when
                // only one frame changed.
                TSingleton<NetManager>.GetInstance().SendToSeverMainProtcol((short)EPlayerSubProtcol.USER_SET_USING_FRAME, new object[] { 
                    TSingleton<UserData>.GetInstance().ShapeFrameData.UsingHeadFrame.Value,
                    TSingleton<UserData>.GetInstance().ShapeFrameData.UsingRankFrame.Value,
                    TSingleton<UserData>.GetInstance().ShapeFrameData.UsingLoadingFrame.Value
                });
            }
        }

        //通知保存框架设置成功
        internal void OnNotifySaveFrameSuccess()
        {
            // Reads UserData when the notice arrives, so a frame changed between sending and this
            // notice also becomes part of the baseline.
            mLastSavedHeadFrameID = TSingleton<UserData>.GetInstance().ShapeFrameData.UsingHeadFrame.Value;
            mLastSavedRankFrameID = TSingleton<UserData>.GetInstance().ShapeFrameData.UsingRankFrame.Value;
            mLastSavedLoadingFrameID = TSingleton<UserData>.GetInstance().ShapeFrameData.UsingLoadingFrame.Value;
        }

        public void Dispose()
        {

        }
    }
}
