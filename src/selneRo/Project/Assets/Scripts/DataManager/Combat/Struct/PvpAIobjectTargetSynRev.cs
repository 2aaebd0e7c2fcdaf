/*
 * Converts a server AI target sync into an AIObjectTargetEvent raised on LevelEventManager. Read
 * pulls the raiser and target as 16-bit IDs, the AI role ID, then the state and type bytes,
 * followed by optional trailing target coordinates. Invoke copies every field onto a fresh event
 * and raises it with no sender.
 */
using System;
using UnityEngine;
using selneRo.Project.Assets.Scripts.RemoteScript;
using xGameUtility;
using selneRo.Project.Assets.Scripts.LevelScript.LevelUtility;

namespace selneRo.Project.Assets.Scripts.DataManager.Combat.Struct
{
    class PvpAIobjectTargetSynRev : AutoIReceriver<PvpAIobjectTargetSynRev>, IReceriver
    {
        private int	 iRaiserID;
		private int	 iTargetID;
		private int	 iAIRoleID;
        private int iAIState;
        private int iAIType;
        private float iTargetx;
        private float iTargetz;
        public PvpAIobjectTargetSynRev()
        {

        }

        public bool Read(BaseStructRev mRev)
        {
            try
            {
                iRaiserID                       = mRev.ReadShort();
                iTargetID                       = mRev.ReadShort();
                iAIRoleID                       = mRev.ReadInt();
                iAIState                        = mRev.ReadByte();
                iAIType                         = mRev.ReadByte();
                // The X and Z target floats are read only when CheckEnded(8) returns true.
                // Otherwise they keep the values this instance already held and are still copied
                // onto the event.
                if (mRev.CheckEnded(8))
                {
                    iTargetx                    = mRev.ReadFloat();
                    iTargetz                    = mRev.ReadFloat();
                }
            }
            catch (Exception ex)
            {
                ConnectProtocoolHelper.ReadError(this, ex);
                return false;
            }
            return true;
        }

        public void Invoke()
        {
            // The event object comes from TEventArgs AutoCreate rather than from a constructor.
            AIObjectTargetEvent evnt = TEventArgs<AIObjectTargetEvent>.AutoCreate();
            evnt.iAIRoleID = iAIRoleID;
            evnt.iAIState = iAIState;
            evnt.iAIType = iAIType;
            evnt.iTargetID = iTargetID;
            evnt.iRaiserID = iRaiserID;
            evnt.iTargetx = iTargetx;
            evnt.iTargetz = iTargetz;
            TSingleton<LevelEventManager>.GetInstance().RaiseEvent(LevelEventDefine.ELE_AIOBJECT_TARGET, null, evnt);
        }

        public bool ShouldInvoke()
        {
            return true;
        }
    }
}
