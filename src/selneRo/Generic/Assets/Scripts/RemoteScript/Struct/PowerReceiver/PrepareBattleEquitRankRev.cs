/*
 * Turns the server's gear ranking reply for one hero into rank data for the battle preparation
 * manager, or shows the server's error text. Read fills the result, type and rank data fields, and
 * Invoke then uses them, so Invoke relies on a Read of the same instance having run first.
 */
using System;
using selneRo.Project.Assets.Scripts.RemoteScript;
using xGameUtility;
using selneRo.GameLogic.UILogic;
using selneRo.Project.UIScript;
using selneRo.Project.Assets.Scripts.DataManager.Error;

namespace selneRo.Generic.Assets.Scripts.RemoteScript.Struct.PowerReceiver
{
    /// <summary>
    /// Page of gear rankings for one hero; the body after the result code is present only when the
    /// result is zero.
    /// </summary>
    class PrepareBattleEquitRankRev : IReceriver
    {
        /// <summary>
        /// Zero means success; any other value is an error code looked up in the error manager.
        /// </summary>
        private int result;

        /// <summary>
        /// The raw byte from the message, passed on as is rather than mapped to a client type.
        /// </summary>
        private byte type;

        /// <summary>
        /// Stays null on a failure code, but Invoke only passes it on when the result is zero.
        /// </summary>
        private PrepareBattleRankData rankData;

        public PrepareBattleEquitRankRev()
        { }

        public bool Read(BaseStructRev mRev)
        {
            try
            {
                result = mRev.ReadInt();

                if (result == 0)
                {
                    rankData = new PrepareBattleRankData();
                    // Read order matches the message layout: type byte, hero id, row count, then
                    // the rows.
                    type = mRev.ReadByte();
                    rankData.HeroId = mRev.ReadInt();
                    // A count of zero gives rank data with no rows, which is still passed on.
                    int length = mRev.ReadShort();
                    for (int i = 0;i < length;i ++)
                    {
                        PrepareBattleRankItemInfo info = new PrepareBattleRankItemInfo();
                        // Each row holds six item ids, then the win count, then the rank.
                        info.BagItems[0] = mRev.ReadInt(); 
                        info.BagItems[1] = mRev.ReadInt();
                        info.BagItems[2] = mRev.ReadInt();
                        info.BagItems[3] = mRev.ReadInt();
                        info.BagItems[4] = mRev.ReadInt();
                        info.BagItems[5] = mRev.ReadInt();
                        info.WinCount = mRev.ReadInt();
                        info.Rank = mRev.ReadInt();
                        rankData.PrepareBattleRankItemInfos.Add(info);
                    }
                }
            }
            catch (System.Exception e)
            {
                ConnectProtocoolHelper.ReadError(this, e);
                return false;
            }
            return true;
        }

        public void Invoke()
        {
            // An error code with no matching error data is ignored without telling the user.
            if (result != 0)
            {
                ErrorData errorData;
                TSingleton<ErrorManager>.GetInstance().GetData(result, out errorData);

                if (errorData != null)
                {
                    TSingleton<UILogicManager>.GetInstance().RaiseUIEvent(UILogicEventDefine.EUILogicEvent.UILogicEvent_NotifyServerInfoMsg, errorData.ErrorDesc);
                }
            }
            else
            {
                // The result passed here is always zero, since only that branch reaches this call.
                TSingleton<PrepareBattleManager>.GetInstance().InitPrepareBattleRankData(result, type, rankData);
            }

        }

        public bool ShouldInvoke()
        {
            return true;
        }
    }
}
