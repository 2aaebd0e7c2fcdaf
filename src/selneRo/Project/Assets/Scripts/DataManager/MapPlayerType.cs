namespace selneRo.Project.Assets.Scripts.DataManager
{
    /// <summary>
    /// Server map ids of the five match modes, as PrepareBattleManager.GetSerMapIdByMapType
    /// gives them: 3v3, 5v5, EST, 3v3 Pro and 5v5 Pro.
    /// </summary>
    public enum MapPlayerType
    {
        Battle3V3_1 = 0,
        Battle5V5_1 = 1,
        EST = 2,
        Battle3V3_Pro = 3,
        Battle5V5_Pro = 4,
    }
}
