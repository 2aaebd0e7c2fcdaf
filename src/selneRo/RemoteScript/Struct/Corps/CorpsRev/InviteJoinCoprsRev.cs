/*
 * Decodes the reply to inviting a player into the corps. On a zero result the invited character id
 * goes to the invitation manager, and otherwise the code is shown as an error.
 */
using System;
using selneRo.GameLogic.Others.CorpsSystem;

namespace selneRo.RemoteScript.Struct.Corps.CorpsRev
{
    class InviteJoinCoprsRev : Project.Assets.Scripts.RemoteScript.IReceriver
    {
        int result;
        int charId;
        public bool Read(Project.Assets.Scripts.RemoteScript.BaseStructRev mRev)
        {
            try
            {
                result = mRev.ReadInt();
                if (result == 0)
                {
                    // The character id is present only on success. Otherwise charId keeps its
                    // previous value, which Invoke does not use.
                    charId = mRev.ReadInt();
                }
            }
            catch (Exception ex)
            {
                Project.Assets.Scripts.RemoteScript.ConnectProtocoolHelper.ReadError(this, ex);
                return false;
            }
            return true;
        }
        public void Invoke()
        {
            if (result == 0)
            {
                CorpsSystem.GetInstance().inviteMgr.OnServerNotifyInviteJoinResult(charId);
            }
            else
            {
                // The code goes straight to ShowErrorMessage here rather than through an
                // ErrorManager lookup.
                GameLogic.UILogic.UILogicManager.GetInstance().ShowErrorMessage(result);
            }
        }

        public bool ShouldInvoke()
        {
            return true;
        }
    }
}
