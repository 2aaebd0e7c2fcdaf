using xGameData.Charactor;

namespace selneRo.Project.Assets.Scripts.GameLogic.GameStrategy
{
    /// <summary>
    /// Actor data ids a kill reward raises: the experience and the energy.
    /// </summary>
    public enum eATTRIBUTE
    {
        eATTR_CUREXP = (int)CharactorDataDefine.EACTORDATA.ACTORDATA2005,
        eATTR_ENERGY = (int)CharactorDataDefine.EACTORDATA.ACTORDATA2301,
    }
}
