using xGameData.Charactor;

namespace selneRo.Generic.Assets.Scripts.RemoteScript.Struct.CombatRev
{
    /// <summary>
    /// One past the last actor role type.
    /// </summary>
    public enum ENTITY_TYPE
    {
        ENTITY_MAX = (int)CharactorDataDefine.EACTORROLETYPE.Role_Normal + 1,
    }
}
