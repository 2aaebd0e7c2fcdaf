/*
 * Maps the attacker attributes a buff reads onto actor data ids, so casting a member to int gives
 * the id to look up.
 */
using xGameData.Charactor;

namespace selneRo.Project.Assets.Scripts.GameLogic.Buff.Action.ConcreteBuff
{
    /// <summary>
    /// Actor data ids a buff reads from the attacker.
    /// </summary>
    public enum CharactorAttribute
    {
        /// <summary>
        /// These are the maximum HP and MP, not the current values, which use other ids.
        /// </summary>
        CA_HPMax = (int)CharactorDataDefine.EACTORDATA.ACTORDATA2105,
        CA_MPMax = (int)CharactorDataDefine.EACTORDATA.ACTORDATA2205,
        CA_PHYSIC_ATK = (int)CharactorDataDefine.EACTORDATA.ACTORDATA2401,
        CA_MagicAtk = (int)CharactorDataDefine.EACTORDATA.ACTORDATA2411,
        CA_CritAttackHurtPercent = (int)CharactorDataDefine.EACTORDATA.ACTORDATA2511,
        CA_DamageHurtPercent = (int)CharactorDataDefine.EACTORDATA.ACTORDATA2572,
    }
}
