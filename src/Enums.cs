/// <summary>
/// Declares enums with explicit integer values: battle alarm and notice kinds, charge-award and
/// item-use states, EFowClientType player/enemy sides, gem pages, group player readiness, tip and
/// message styles, skill-press effect kinds and teach types. It also declares a struct pairing a
/// talent ID with its HeroTalentState.
/// </summary>
public enum BattleAlarmType
{
    Attack = 1,
    Defend = 2,
}

public enum BattleNoticeType
{
    Situation = 0,
    System = 1,
}

public enum ChargeAwardItemState
{
    CanGet = 0,
    CannotGet = 1,
    Got = 2,
}

public enum EFowClientType
{
    Player = 0,
    Enemy = 1,
}

public enum GemPage
{
    None = 0,
    Equip = 1,
    Fusion = 2,
    Polish = 3,
}

public enum GroupPlayerState
{
    None = 0,
    Waitting = 1,
    Ready = 2,
}

public enum ItemUseState
{
    Unused = 0,
    Used = 1,
}

public enum MessageTipType
{
    Default = 0,
    Long = 1,
}

public enum SkillPressEffect
{
    PRESS_NONE = 0,
    PRESS_LINE = 1,
    PRESS_SECTOR = 2,
    PRESS_RECT = 3,
    PRESS_CIRCLE = 4,
    PRESS_MOVE = 5,
    PRESS_GROUP = 6,
}

public enum SystemMessageType
{
    Default = 0,
    Special = 1,
}

public struct TalentItemInfo
{
    public int talentID;
    public selneRo.GameLogic.Others.TalentSystem.HeroTalentState talentItemState;
}

public enum TeachType
{
    None = 0,
    UnLock = 1,
    Goal = 2,
}
