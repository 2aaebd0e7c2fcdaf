/*
 * Records one damage hit with attacker and defender ids, teams and types, the source and its
 * damage kind, the amount, whether it crit, and an appended attribute with its value. Clear
 * returns every field to the state of a new instance, including the two enum fields, which go back
 * to EDST_NONT and AD_DAMAGE.
 */
using xGameUtility;

namespace selneRo.Project.Assets.Scripts.LevelScript.LevelUtility
{
    /// <summary>
    /// One damage dealt: who hit whom, with what, and how much.
    /// </summary>
    public class DamageInfo : TEventArgs<DamageInfo>, IClear
    {
        public int iAttackID;
        public int iAttackTeamID;
        public int eAttackerType;
        public int iDefencerID;
        public int iDefencerTeamID;
        public int eDefencerType;
        public EDamageSourceType eSourceType = EDamageSourceType.EDST_NONT;
        public EDamageType eSourceIDType = EDamageType.AD_DAMAGE;
        public int iSourceID;
        public int iSourceSkillID;
        public int iDamage;
        public bool bCritical;
        public int iappendattribute;
        public int iappendattributevalue;

        public DamageInfo() { }

        /// <summary>
        /// A negative source skill marks a critical skill release, as SkillParam.IsSkillCri.
        /// </summary>
        public bool IsSkillCri
        {
            // Example: -1203 gives true, while 1203 or 0 gives false, so the sign carries the flag
            // instead of a separate field.
            get { return iSourceSkillID < 0; }
        }

        public void Clear()
        {
            iAttackID = 0;
            iAttackTeamID = 0;
            eAttackerType = 0;
            iDefencerID = 0;
            iDefencerTeamID = 0;
            eDefencerType = 0;
            eSourceType = EDamageSourceType.EDST_NONT;
            eSourceIDType = EDamageType.AD_DAMAGE;
            iSourceID = 0;
            iSourceSkillID = 0;
            iDamage = 0;
            bCritical = false;
            iappendattribute = 0;
            iappendattributevalue = 0;
        }
    }
}
