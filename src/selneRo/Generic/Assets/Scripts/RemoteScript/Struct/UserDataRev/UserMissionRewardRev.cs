/*
 * Reads a two-int reply, a result code and then a mission id, and in Invoke turns it into a
 * mission reward result event. A successful claim also removes the mission from the master mission
 * list. Read fills both fields, and Invoke uses them, so Invoke depends on an earlier successful
 * Read.
 */
using System;
using selneRo.Project.Assets.Scripts.RemoteScript;
using selneRo.Project.Assets.Scripts.RemoteScript.Struct;
using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.Project.Assets.Scripts.DataManager.Char;
using UnityEngine;
using xGameUtility;
using static selneRo.GameLogic.UILogic.UILogicEventDefine;
using selneRo.GameLogic.UILogic;
using selneRo.Project.Assets.Scripts.DataManager.Error;
using selneRo.Project.Assets.Scripts.GameLogic.MasterMission;
using selneRo.Project.Assets.Scripts.DataManager.Stroe;
using selneRo.GameLogic.Store;
using selneRo.Project.Assets.Scripts.GameStates;

namespace selneRo.Generic.Assets.Scripts.RemoteScript.Struct.UserDataRev
{
    /// <summary>
    /// Receives the result of claiming a mission reward.
    /// </summary>
    class UserMissionRewardRev : selneRo.Project.Assets.Scripts.RemoteScript.AutoIReceriver<UserMissionRewardRev>
    {
        /// <summary>
        /// Set only by Read. On the wire the result comes first, then the mission id.
        /// </summary>
        private int result;
        private int missionID;

        public bool Read(selneRo.Project.Assets.Scripts.RemoteScript.BaseStructRev mRev)
        {
	        try
	        {
		        result = mRev.ReadInt();
                missionID = mRev.ReadInt();
	        }
	        //异常处理
	        catch (Exception ex)
	        {
		        // A short or broken packet is reported and Read returns false. A result read
		        // before the failure keeps its new value.
		        selneRo.Project.Assets.Scripts.RemoteScript.ConnectProtocoolHelper.ReadError(this, ex);
		        return false;
	        }
	        return true;
        }

        public void Invoke()
        {
            ErrorData data = null;
            // A result code with error data is shown as an error. Without data, only 0 removes the
            // mission. Any other code without data is silently ignored.
            TSingleton<ErrorManager>.GetInstance().GetData(result, out data);
            if (data != null)
            {
                // The error payload goes out on the same event used for success, so listeners tell
                // the two apart by the argument.
                TSingleton<UILogicManager>.GetInstance().RaiseUIEvent(selneRo.GameLogic.UILogic.UILogicEventDefine.EUILogicEvent.UILogicEvent_NotifyGetMissionRewardResult, data);
            }
            else
            {
                if (0 == result)
                {
                    selneRo.Project.Assets.Scripts.GameLogic.MasterMission.MasterMission.Instance.RemoveMission(missionID);
                    // A null payload on this event marks a successful claim.
                    TSingleton<UILogicManager>.GetInstance().RaiseUIEvent(selneRo.GameLogic.UILogic.UILogicEventDefine.EUILogicEvent.UILogicEvent_NotifyGetMissionRewardResult, null);
                }
            }
        }

        /// <summary>
        /// Returns true unconditionally, so this reply has no condition that skips Invoke.
        /// </summary>
        public bool ShouldInvoke()
        {
            return true;
        }
    }
}
