using xGameData.Charactor;

/// <summary>
/// Attribute a gem modifies: the critical rate actor data id.
/// </summary>
public enum ATTRIBUTE
{
    CRITICAL_RATE = (int)CharactorDataDefine.EACTORDATA.ACTORDATA2501,
}
