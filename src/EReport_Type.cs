/// <summary>
/// Kind of a battle report line: score, kill, or king tower.
/// </summary>
public enum EReport_Type
{
    EReport_Score = 0,
    EReport_Kill,
    EReport_KingTower,
}
