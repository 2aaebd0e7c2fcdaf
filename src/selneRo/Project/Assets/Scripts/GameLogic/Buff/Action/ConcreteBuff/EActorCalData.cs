using xGameData.Charactor;

namespace selneRo.Project.Assets.Scripts.GameLogic.Buff.Action.ConcreteBuff
{
    /// <summary>
    /// Actor data ids buffs read and decorate; the attack speed in frames is the base attack
    /// speed.
    /// </summary>
    public enum EActorCalData
    {
        EACD_MAX_HP = (int)CharactorDataDefine.EACTORDATA.ACTORDATA2105,
        EACD_AD = (int)CharactorDataDefine.EACTORDATA.ACTORDATA2401,
        EACD_AP = (int)CharactorDataDefine.EACTORDATA.ACTORDATA2411,
        EACD_ATTACKSPEED = (int)CharactorDataDefine.EACTORDATA.ACTORDATA2441,
        EACD_ATTACKSPEED_FRAME = (int)CharactorDataDefine.EACTORDATA.ACTORDATA2445,
        EACD_MOVESPEED = (int)CharactorDataDefine.EACTORDATA.ACTORDATA2451,
    }
}
