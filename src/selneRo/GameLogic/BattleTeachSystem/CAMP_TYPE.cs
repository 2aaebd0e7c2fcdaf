namespace selneRo.GameLogic.BattleTeachSystem
{
    /// <summary>
    /// Team id of the enemy in the teaching battle.
    /// </summary>
    public enum CAMP_TYPE
    {
        CT_ENEMY = 2,
    }
}
