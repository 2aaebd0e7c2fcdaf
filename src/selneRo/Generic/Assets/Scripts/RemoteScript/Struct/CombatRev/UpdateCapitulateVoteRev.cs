/*
 * Reads a surrender vote, made of a short character instance id and a one-byte result, and passes
 * both to CapitulateSystem. This class implements IReceriver directly rather than through
 * AutoIReceriver. ShouldInvoke always allows the call.
 */
using System;
using System.Net.Sockets;
using selneRo.Project.Assets.Scripts.RemoteScript;

using selneRo.Project.Assets.Scripts.LevelScript.LevelUtility;
using xGameUtility;
using selneRo.GameLogic.Others;


namespace selneRo.Generic.Assets.Scripts.RemoteScript.Struct.CombatRev
{
    class UpdateCapitulateVoteRev : IReceriver
    {
        int charInstanceId;
        byte voteResult;

        public bool Read(BaseStructRev mRev)
        {
            try
            {
                // The id is a signed 16-bit value widened to int.
                charInstanceId = mRev.ReadShort();
                voteResult = mRev.ReadByte();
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
            CapitulateSystem.GetInstance().OnServerNotifyCapitulateVote(charInstanceId, voteResult);
        }

        public bool ShouldInvoke()
        {
            return true;
        }
    }
}
