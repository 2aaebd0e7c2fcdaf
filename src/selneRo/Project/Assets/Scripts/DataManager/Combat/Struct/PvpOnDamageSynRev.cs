/*
 * Carries one damage event into combat. Read fills a DamageInfo from TEventArgs AutoCreate field
 * by field in a fixed wire order. Invoke hands it to CombatStrategy.OnServerNotifyDamage and then
 * clears the reference.
 */
using System; 

using UnityEngine;
using selneRo.Project.Assets.Scripts.RemoteScript;

using selneRo.Project.Assets.Scripts.GameLogic.GameStrategy.Combat;
using selneRo.Project.Assets.Scripts.LevelScript.LevelUtility;
using xGameUtility;
namespace selneRo.Project.Assets.Scripts.DataManager.Combat.Struct
{
    class PvpOnDamageSynRev : AutoIReceriver<PvpOnDamageSynRev>, IReceriver
    {
        private DamageInfo info;

        public PvpOnDamageSynRev()
        {
        }

        public bool Read(BaseStructRev bev)
        {
            // A DamageInfo is created on every Read, before the try, so a failed read still leaves
            // a partly filled object in info.
            info = TEventArgs<DamageInfo>.AutoCreate();
            try
            {
                info.iAttackID = bev.ReadShort();
                info.iAttackTeamID = bev.ReadByte();
                info.eAttackerType = bev.ReadByte();
                info.iDefencerID = bev.ReadShort();
                info.iDefencerTeamID = bev.ReadByte();
                info.eDefencerType = bev.ReadByte();
                info.eSourceType = (EDamageSourceType)bev.ReadByte();
                info.iSourceID = bev.ReadInt();
                info.iDamage = bev.ReadInt();
                // Only byte 1 marks a critical hit.
                info.bCritical = bev.ReadByte() == 1;
                info.eSourceIDType = (EDamageType)bev.ReadByte();
                info.iSourceSkillID = bev.ReadInt();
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
            TSingleton<CombatStrategy>.GetInstance().OnServerNotifyDamage(info);
            // Because info is cleared after the hand-off, a second Invoke without a new Read
            // passes null.
            info = null;
        }

        public bool ShouldInvoke()
        {
            return true;
        }
    }
}
