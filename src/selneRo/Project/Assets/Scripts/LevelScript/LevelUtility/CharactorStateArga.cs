using xGameData.Charactor;

namespace selneRo.Project.Assets.Scripts.LevelScript.LevelUtility
{
    /// <summary>
    /// State flags the player's move controller reads and writes with Get/SetState.
    /// </summary>
    public enum CharactorStateArga
    {
        MoveControl = (int)CharactorDataDefine.EACTORDATA.CHARACTOR_STATE_MOVEABLE,
        CharacterMiddlePosition = (int)CharactorDataDefine.EACTORDATA.CHARACTOR_STATE_PHYSICSFIXED,
        WeaponHideState = 3028,
    }
}
