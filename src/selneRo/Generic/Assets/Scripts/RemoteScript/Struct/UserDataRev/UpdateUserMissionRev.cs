/*
 * Receives progress counts for a batch of missions. Read builds a list of id and finished-count
 * pairs from an int-counted sequence. Invoke passes that list to the mission system and then
 * raises a UI event so views refresh. The list is nulled after dispatch, and Invoke does nothing
 * while it is null.
 */
using UnityEngine;
using selneRo.Project.Assets.Scripts.RemoteScript;
using selneRo.Project.Assets.Scripts.GameLogic.MasterMission;
using System.Collections.Generic;
using xGameUtility;
using static selneRo.GameLogic.UILogic.UILogicEventDefine;
using selneRo.GameLogic.UILogic;

namespace selneRo.Generic.Assets.Scripts.RemoteScript.Struct.UserDataRev
{
    class UpdateUserMissionRev : AutoIReceriver<UpdateUserMissionRev>
    {
        List<MissionParam> taskList;

        public bool Read(Project.Assets.Scripts.RemoteScript.BaseStructRev mRev)
        {
            try
            {
                int len = mRev.ReadInt();

                // A count of 0 still creates an empty list, so Invoke forwards an empty update and
                // raises the UI event; a negative count skips both allocation and reading.
                if (len >= 0)
                {
                    taskList = new List<MissionParam>();

                    for (int i = 0; i < len; ++i)
                    {
                        int id   = mRev.ReadInt();
                        // Each pair is read id first, then finished count; swapping them would
                        // mismatch every entry.
                        int count = mRev.ReadInt();

                        MissionParam param  = new MissionParam(){ MissionID = id, CurFinishCount = count };

                        taskList.Add(param);
                    }
                }
            }
            catch (System.Exception ex)
            {
                Project.Assets.Scripts.RemoteScript.ConnectProtocoolHelper.ReadError(this, ex);
                return false;
            }
            return true;
        }

        public void Invoke()
        {
            if (taskList == null)
                return;

            // The mission list is updated before the UI event, so handlers of the event see the
            // new counts.
            MasterMission.Instance.UpdateMissionList(taskList);
            
            TSingleton<UILogicManager>.GetInstance().RaiseUIEvent(EUILogicEvent.UILogicEvent_NotifyMissionsUpdated,null);
            
            // Nulling after dispatch makes a repeated Invoke without a new Read do nothing.
            taskList = null;
        }

        public bool ShouldInvoke()
        {
            return true;
        }
    }
}
