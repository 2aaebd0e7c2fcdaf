using xGameData.Charactor;

/// <summary>
/// Actor data ids an alert bar watches.
/// </summary>
public static class CharacterRecord
{
    public const int CHARACTER_RECORD_HP = (int)CharactorDataDefine.EACTORDATA.ACTORDATA2101;
    public const int CHARACTER_RECORD_MAXHP = (int)CharactorDataDefine.EACTORDATA.ACTORDATA2105;
}
