/*
 * Decodes the gem page list and the slot unlock states from one message. Read first rebuilds
 * pageList, where each page is an int type, a name string and a short-counted list of slot
 * instance ids. It then reads a short count of slot-state records, registers each with the page
 * manager and calls UpdateSlotOpenType, all during Read. Invoke later passes pageList to
 * OnServeroNotifyGemPageList, so slot states are already registered before the pages are
 * delivered.
 */
using System;
using System.Collections.Generic;
using xGameUtility;
using selneRo.Project.Assets.Scripts.RemoteScript;
using selneRo.GameLogic.UILogic;
using selneRo.GameLogic.Others.GemSystem;
using static selneRo.Project.Assets.Scripts.DataManager.UserData;

namespace selneRo.RemoteScript.Struct.Gem.Receive
{
    class NotifyGemPageInfoRev : IReceriver
    {
        List<GemPageInfo> pageList = new List<GemPageInfo>();

        public NotifyGemPageInfoRev()
        { }

        public bool Read(BaseStructRev mRev)
        {
            try
            {
                // Cleared first so a reused instance does not carry pages over from an earlier
                // message.
                pageList.Clear();

                int iPageType = 0;
                GemPageInfo newPageInfo = null;
                GemPageSlotInfo newSlot = null;
                GemPageSlotStateInfo newSlotState = null;

                int count = mRev.ReadShort();
                for (int i = 0; i < count; ++i)
                {
                    iPageType = mRev.ReadInt();
                    newPageInfo = new GemPageInfo(iPageType);
                    newPageInfo.ModifyName(mRev.ReadBString());

                    int itemCount = mRev.ReadShort();
                    for (int j = 0; j < itemCount; ++j)
                    {
                        // Every slot id is read, but only those whose index fits slotArray are
                        // stored. For example, if slotArray holds 6 and itemCount is 8, indexes 6
                        // and 7 are read and dropped, which keeps the stream aligned for the next
                        // page.
                        newSlot = new GemPageSlotInfo(iPageType, j);

                        int iInsId = mRev.ReadInt();
                        newSlot.equipInstanceID = iInsId;
                        if (j < newPageInfo.slotArray.Length)
                        {
                            newPageInfo.slotArray[j] = newSlot;
                        }
                    }

                    pageList.Add(newPageInfo);
                }

                int slotCount = mRev.ReadShort();
                for (int i = 0; i < slotCount; ++i)
                {
                    // Each slot-state record is a byte id, a byte state, a short money type, an
                    // int money amount and an int honor, in that order.
                    byte iSlotId = mRev.ReadByte();
                    newSlotState = new GemPageSlotStateInfo(iSlotId);

                    newSlotState.state = (GemPageSlotStateInfo.SlotState)mRev.ReadByte();
                    int iMoneyType = mRev.ReadShort();
                    newSlotState.moneyType = (USERDATETYPE)iMoneyType;
                    int iMoneyNum = mRev.ReadInt();
                    newSlotState.moneyToOpen = iMoneyNum;
                    int iHonor = mRev.ReadInt();
                    newSlotState.honorToOpen = iHonor;

                    // Slot states go to the page manager immediately, not in Invoke. A read
                    // failure part way through leaves the earlier states registered.
                    TSingleton<GemSystem>.GetInstance().pageMgr.AddSlotStateInfo(iSlotId, newSlotState);
                }

                // Runs only after every slot state has been added, and is skipped if any read
                // throws.
                TSingleton<GemSystem>.GetInstance().pageMgr.UpdateSlotOpenType();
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
            TSingleton<GemSystem>.GetInstance().pageMgr.OnServeroNotifyGemPageList(pageList);
        }

        public bool ShouldInvoke()
        {
            return true;
        }
    }
}
