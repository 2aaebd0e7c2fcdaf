/*
 * Handles a warning notice with no body fields. Read takes nothing from the buffer, and Invoke
 * calls BattleNoticePVP.OnServerNotifyBossInfo with 0 and ENTITY_MAX. WarnPosition is a plain pair
 * of floats declared next to it.
 */
using System; 

using UnityEngine;
using selneRo.Project.Assets.Scripts.RemoteScript;
using selneRo.GameLogic.Others.BattleNoticeSystem;
using xGameUtility;
namespace selneRo.Generic.Assets.Scripts.RemoteScript.Struct.CombatRev
{
    public class WarnPosition
    {
        public float x;
        public float y;
    }

    class PvpNotifyWarningRev : AutoIReceriver<PvpNotifyWarningRev>, IReceriver
    {
        public PvpNotifyWarningRev()
        {
        }

        public bool Read(BaseStructRev bev)
        {
            try
            {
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
            // Both arguments are fixed, so every message of this kind makes the same call.
            TSingleton<BattleNoticePVP>.GetInstance().OnServerNotifyBossInfo(0, (int)ENTITY_TYPE.ENTITY_MAX);
        }

        public bool ShouldInvoke()
        {
            return true;
        }
    }
}
