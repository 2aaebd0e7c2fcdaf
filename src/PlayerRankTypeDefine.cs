/// <summary>
/// Which ranking a rank or honor view shows: the honor ranking (Honor, also written Common,
/// Normal, HonorRank and Outstanding) or the god ranking (God, also GodRank and Legendary). The
/// default value is the honor ranking.
/// </summary>
public enum PlayerRankTypeDefine
{
    Honor = 0,
    God = 1,
    None = 2,
    RosterRank = 3,
    PlayerLevel = 4,
    Common = Honor,
    Normal = Honor,
    HonorRank = Honor,
    Outstanding = Honor,
    GodRank = God,
    Legendary = God,
}
