using xGameData.Charactor;
using xGameUtility;

namespace selneRo.DataManager.FXConfig
{
    /// <summary>
    /// Which kinds of effect are switched off to keep the frame rate up (see FXDisableInfo).
    /// Nothing is switched off until flags are popped.
    /// </summary>
    public class FXConfig : TSingleton<FXConfig>
    {
        private FXDisableInfo m_info = new FXDisableInfo();

        public void Init()
        {
            m_info.ResetDisable();
        }

        public void Dispose()
        {
            m_info.ResetDisable();
        }

        public bool IsDisable(FXDisableInfo.eDisableFlag flag)
        {
            return (m_info.m_iDisableFlag & (1 << ((int)flag - 1))) != 0;
        }

        /// <summary>
        /// Whether a hit effect shows on an actor of roleType. The *SELF flags cover hits that
        /// involve the player's active hero, as attacker or as target.
        /// </summary>
        public bool IsPlayDmgFx(CharactorDataDefine.EACTORROLETYPE roleType, bool bAttackerIsPlayer, bool bTargetIsPlayer)
        {
            bool bSelf = bAttackerIsPlayer || bTargetIsPlayer;
            FXDisableInfo.eDisableFlag flag;
            switch (roleType)
            {
                case CharactorDataDefine.EACTORROLETYPE.ACTORROLE_HERO:
                    flag = bSelf ? FXDisableInfo.eDisableFlag.eDisableFlag_HEROHITSELF : FXDisableInfo.eDisableFlag.eDisableFlag_HEROHIT;
                    break;
                case CharactorDataDefine.EACTORROLETYPE.ACTORROLE_SOLDIER:
                case CharactorDataDefine.EACTORROLETYPE.ACTORROLE_CREEP:
                    flag = bSelf ? FXDisableInfo.eDisableFlag.eDisableFlag_SOLDIERHITSELF : FXDisableInfo.eDisableFlag.eDisableFlag_SOLDIERHIT;
                    break;
                case CharactorDataDefine.EACTORROLETYPE.ACTORROLE_TOWER:
                case CharactorDataDefine.EACTORROLETYPE.ACTORROLE_HEROTOWER:
                case CharactorDataDefine.EACTORROLETYPE.ACTORROLE_EMBLEM:
                case CharactorDataDefine.EACTORROLETYPE.ACTORROLE_CRYSTAL:
                case CharactorDataDefine.EACTORROLETYPE.ACTORROLE_BASEBASE:
                    flag = bSelf ? FXDisableInfo.eDisableFlag.eDisableFlag_BULDINGHITSELF : FXDisableInfo.eDisableFlag.eDisableFlag_BULDINGHIT;
                    break;
                default:
                    flag = bSelf ? FXDisableInfo.eDisableFlag.eDisableFlag_NPCHITSELF : FXDisableInfo.eDisableFlag.eDisableFlag_NPCHIT;
                    break;
            }
            return !IsDisable(flag);
        }
    }
}
