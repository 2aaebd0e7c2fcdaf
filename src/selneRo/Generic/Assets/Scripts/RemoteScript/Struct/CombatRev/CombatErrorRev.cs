/*
 * Receives a combat error code and, if the error table knows it, may show its description as an
 * on-screen notification through a UI logic event. Read takes a single int; a read failure is
 * reported to ConnectProtocoolHelper.ReadError and returns false.
 */
using System;
using UnityEngine;
using selneRo.Project.Assets.Scripts.DataManager.Combat;
using selneRo.Project.Assets.Scripts.LevelScript;
using selneRo.Project.Assets.Scripts.LevelScript.LevelConfig;
using selneRo.Project.Assets.Scripts.LevelScript.LevelUtility;
using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.Project.Assets.Scripts.DataManager.Char;
using selneRo.Project.Assets.Scripts.DataManager.Combat;
using selneRo.Project.Assets.Scripts.GameLogic.PlayerBag;
using selneRo.Project.Assets.Scripts.DataManager.Error;
using xGameData;
using selneRo.GameLogic.UILogic;

namespace selneRo.Generic.Assets.Scripts.RemoteScript.Struct.CombatRev
{
    class CombatErrorRev : Project.Assets.Scripts.RemoteScript.AutoIReceriver<CombatErrorRev>
    {
        private int result = 0;

        public CombatErrorRev()
        {
        }

        public bool Read(Project.Assets.Scripts.RemoteScript.BaseStructRev mRev)
        {
            try
            {
                result = mRev.ReadInt();
            }
            catch (System.Exception e)
            {
                Project.Assets.Scripts.RemoteScript.ConnectProtocoolHelper.ReadError(this, e);
                return false;
            }

            return true;
        }

        public void Invoke()
        {
			ErrorData mail = null;
			// Codes that ErrorManager does not find are ignored.
			if (ErrorManager.GetInstance().GetData(result, out mail)) {
				// Only entries whose ErrorCode is 15 to 19 inclusive are shown. For example, code
				// 14 or 20 is found in the table but produces no message. The test uses the table
				// entry's ErrorCode, not result itself.
				if (mail.ErrorCode > 14 && mail.ErrorCode < 20) {
					UILogicManager.GetInstance().RaiseUIEvent(UILogicEventDefine.EUILogicEvent.UILogicEvent_NotifyMessage, mail.ErrorDesc);
				}
			}
        }

        public bool ShouldInvoke()
        {
            return true;
        }
    }
}
