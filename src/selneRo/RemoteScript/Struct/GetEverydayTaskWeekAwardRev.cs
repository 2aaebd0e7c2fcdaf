/*
 * Parses the reply to a weekly task award claim. The reply is a status int; on success it is
 * followed by a one-byte id and a short-prefixed list of award items, each made of three ints. On
 * failure, Invoke turns the code into a message, using the ErrorManager description when one
 * exists and a plain code string otherwise. On success it passes the item list and id to the
 * everyday task manager.
 */
using System;
using System.Collections.Generic;
using selneRo.RemoteScript;
using selneRo.Project.Assets.Scripts.RemoteScript;
using selneRo.Project.Assets.Scripts.DataManager.Error;
using selneRo.GameLogic.Others.PackageSystem;
using selneRo.GameLogic.UILogic;
using selneRo.DataManager.Others;
using xGameUtility;

namespace selneRo.RemoteScript.Struct
{
    class GetEverydayTaskWeekAwardRev:IReceriver
    {
        private int result;
        private int ID;
        private List<WeekTaskAwardItemData> awardList = new List<WeekTaskAwardItemData>();
        public bool Read(BaseStructRev mRev)
        {
            try
            {
                // The list is cleared before the status is read, so a failed claim leaves an empty
                // list rather than items from an earlier message.
                awardList.Clear();
                result = mRev.ReadInt();
                if (result == 0)
                {
                    // The id is a single byte on the wire, widened into the int field.
                    ID = mRev.ReadByte();
                    int count = mRev.ReadShort();
                    for (int i = 0; i < count; i++)
                    {
                        WeekTaskAwardItemData itemData = new WeekTaskAwardItemData();
                        itemData.ItemID = mRev.ReadInt();
                        itemData.num = mRev.ReadInt();
                        itemData.endTime = mRev.ReadInt();
                        awardList.Add(itemData);
                    }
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
            if (result != 0)
            {
                ErrorData errorData;
                if (TSingleton<ErrorManager>.GetInstance().GetData(result, out errorData))
                {
                    TSingleton<UILogicManager>.GetInstance().RaiseUIEvent(GameLogic.UILogic.UILogicEventDefine.EUILogicEvent.UILogicEvent_NotifyMessage, errorData.ErrorDesc);
                }
                else
                {
                    // This is the fallback when ErrorManager has no entry. For result 12 the text
                    // shown is "Error Code = 12".
                    TSingleton<UILogicManager>.GetInstance().ShowUIMessage(string.Format("Error Code = {0}", result));
                }
                return;
            }
            TSingleton<PackageSystem>.GetInstance().everydayTaskMgr.OnServerNotifyGainWeekTaskAwardList(awardList,ID);
        }

        public bool ShouldInvoke()
        {
            return true;
        }
    }
}
