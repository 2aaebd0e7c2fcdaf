namespace selneRoCommand.BattleCmd
{
    /// <summary>
    /// Named by the alias in ModePanel1; the tree uses no member of it.
    /// </summary>
    public static class cmd_combat
    {
    }
}
