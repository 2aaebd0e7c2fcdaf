namespace selneRo.Project.Assets.Scripts.LevelScript.LevelUtility
{
    /// <summary>
    /// Maps the test panels' event types to level events.
    /// </summary>
    public static class LevelDefine
    {
        /// <summary>
        /// LEVEVT_ACTIVEACTOR is the active-actor change and LEVEVT_FOCUSCAMERA the camera focusing an actor.
        /// </summary>
        public static LevelEventDefine EventTypeToName(LevelEventType type)
        {
            switch (type)
            {
                case LevelEventType.LEVEVT_ACTIVEACTOR:
                    return LevelEventDefine.ELE_ACTIVE_ACTOR_CHANGED;
                default:
                    return LevelEventDefine.ELE_CAMERA_FOCUS_ACTOR;
            }
        }
    }
}
