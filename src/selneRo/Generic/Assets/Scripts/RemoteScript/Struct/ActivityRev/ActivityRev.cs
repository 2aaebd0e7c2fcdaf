/*
 * Decodes server messages for activity states, notices, treasure free-time countdowns and treasure
 * raffle results. Each receiver's Read pulls fields from a BaseStructRev in a fixed order, keeps
 * them in instance fields, and on any exception reports through ConnectProtocoolHelper.ReadError
 * and returns false. Invoke then acts on those fields, so it relies on Read having finished first.
 * The two treasure receivers pass their data to the TreasureSystem singleton, and the raffle
 * receiver also turns failure codes into UI messages through ErrorManager and UILogicManager.
 */
using System;
using System.Collections.Generic;
using selneRo.Project.Assets.Scripts.RemoteScript;
using xGameUtility;
using selneRo.GameLogic.Others.TreasureSystem;
using selneRo.GameLogic.Others.ChargeSystem;
using selneRo.GameLogic.UILogic;

namespace selneRo.Generic.Assets.Scripts.RemoteScript.Struct.ActivityRev
{
    /// <summary>
    /// Decodes an int count followed by that many (id, status) int pairs.
    /// </summary>
    class ActivityStatesRev : AutoIReceriver<ActivityStatesRev>, IReceriver
    {
        public struct ActivityState
        {
            public int id;
            public int status;
        }
        /// <summary>
        /// Replaced with a new list at the start of every Read. If a read fails partway, the list
        /// holds only the pairs decoded before the exception.
        /// </summary>
        List<ActivityState> mList;








        public ActivityStatesRev()		{				}

		public bool Read(BaseStructRev mRev)
		{
            mList = new List<ActivityState>();
			try
			{

                // The count is a plain int. Zero or a negative value gives an empty list, because
                // the loop body never runs.
                int count = mRev.ReadInt();
                for (int i = 0; i < count; i++)
                {
                    // This is a struct local, and both fields are set before Add copies the value
                    // into the list. The id must be read before the status, or the two values
                    // swap.
                    ActivityState activity;
					activity.id = mRev.ReadInt();
					activity.status = mRev.ReadInt();
					mList.Add(activity);
                }



            }
			catch (Exception e)
			{
				ConnectProtocoolHelper.ReadError(this, e);
                return false;
			}

			return true;
		}

		public void Invoke()
		{
                mList = new List<ActivityState>();

			return;
		}

		public bool ShouldInvoke()
		{
			return true;
		}
    }

    class NoticeRev : AutoIReceriver<NoticeRev>, IReceriver
    {
        /// <summary>
        /// Each member occupies its own bit (1, 2, 4, 8).
        /// </summary>
        private enum AFFICHE
        {
            AFFICHE_MENU			=	1,
            AFFICHE_SYSTEM			=	2,
            AFFICHE_MAIL			=	4,
            AFFICHE_ALERT			=	8			
        }

        int type;
        int noticeLength;
        string noticeContent;









        public NoticeRev()		{				}

		public bool Read(BaseStructRev mRev)
		{
			try
			{

                type = mRev.ReadInt();
                noticeLength = mRev.ReadInt();
                // The preceding noticeLength is passed here, so that field sets how far the string
                // reaches on the wire.
                noticeContent = mRev.ReadFixedString(noticeLength);


            }
			catch (Exception e)
			{
				ConnectProtocoolHelper.ReadError(this, e);
                return false;
			}

			return true;
		}

		public void Invoke()
		{
			return;
		}

		public bool ShouldInvoke()
		{
			return true;
		}
    }

    /// <summary>
    /// Holds the two free-draw countdowns in the order the server sends them.
    /// </summary>
    class TreasureFreeTimeRev : IReceriver
    {
        int iCoinFreeTime;										//金币免费抽取该次数使用完后下一次抽取所需倒计时
        int iDiamondFreeTime;									//钻石免费抽取该次数使用完后下一次抽取所需倒计时





        public TreasureFreeTimeRev() { }

        public bool Read( BaseStructRev mRev )
        {
            try
            {
                iCoinFreeTime = mRev.ReadInt();
                iDiamondFreeTime = mRev.ReadInt();
            }
            catch( Exception e)
            {
                ConnectProtocoolHelper.ReadError(this, e);
                return false;
            }

            return true;
        }

        public void Invoke()
        {
            // Both values go out in one call, coin first and diamond second, matching the read
            // order.
            TSingleton<TreasureSystem>.GetInstance().OnServerNotifyFreeTime(iCoinFreeTime, iDiamondFreeTime);
        }

        public bool ShouldInvoke()
        {
            return true;
        }
    }

    class TreasureRaffleRev : IReceriver
    {
        int iResult;
        int iItemCount;
        /// <summary>
        /// The same list is reused for every message. It is cleared at the start of Read and again
        /// at the end of Invoke, so anything that keeps the reference passed in Invoke later sees
        /// it empty.
        /// </summary>
        List<TreasureResultItemData> mItemList = new List<TreasureResultItemData>();








        public TreasureRaffleRev() { }

        public bool Read( BaseStructRev mRev )
        {
            mItemList.Clear();

            try
            {
                iResult = mRev.ReadInt();

                // Item records follow only when the result is 0. For any other result the message
                // ends after the code.
                if( iResult == 0 )
                {
                    // The item count is a short here, unlike the int count in ActivityStatesRev.
                    iItemCount = mRev.ReadShort();

                    for( int i = 0;  i < iItemCount; ++i )
                    {
                        // Each item is read as int id, short count, int price, byte bind flag and
                        // short shown time. Changing this order would misalign every field that
                        // follows.
                        int iItemID = mRev.ReadInt();
                        int iItemNum = mRev.ReadShort();
                        int iPrice = mRev.ReadInt();
                        byte byteBind = mRev.ReadByte();
                        int iShownTime = mRev.ReadShort();

                        TreasureResultItemData data = new TreasureResultItemData( iItemID, iItemNum, iPrice, byteBind, iShownTime );

                        mItemList.Add( data );
                    }
                }
            }
            catch( Exception e)
            {
                ConnectProtocoolHelper.ReadError(this, e);
                return false;
            }

            return true;
        }

        public void Invoke()
        {
            // On a nonzero result the system receives null instead of a list, and the code is then
            // looked up as an error.
            if( iResult == 0 )
            {
                TSingleton<TreasureSystem>.GetInstance().OnServerNotifyRaffleResult( mItemList );
            }
            else
            {
                TSingleton<TreasureSystem>.GetInstance().OnServerNotifyRaffleResult( null );

                Project.Assets.Scripts.DataManager.Error.ErrorData Error = null;
                TSingleton<Project.Assets.Scripts.DataManager.Error.ErrorManager>.GetInstance().GetData(iResult, out Error);
                // If ErrorManager has no entry for the code, no message is raised.
                if (Error != null)
                {
                    // The code that ChargeSystem exposes as QuickJumpChargeErrorID raises its own
                    // event carrying the description. Every other known code raises the generic
                    // message event.
                    if (iResult == TSingleton<ChargeSystem>.GetInstance().QuickJumpChargeErrorID)
                    {
                        TSingleton<UILogicManager>.GetInstance().RaiseUIEvent(UILogicEventDefine.EUILogicEvent.UILogicEvent_NotifyQuickJumpCharge, Error.ErrorDesc);
                    }
                    else
                    {
                        TSingleton<UILogicManager>.GetInstance().RaiseUIEvent(UILogicEventDefine.EUILogicEvent.UILogicEvent_NotifyMessage, Error.ErrorDesc);
                    }
                }
            }

            mItemList.Clear();
        }

        public bool ShouldInvoke()
        {
            return true;
        }
    }

}
