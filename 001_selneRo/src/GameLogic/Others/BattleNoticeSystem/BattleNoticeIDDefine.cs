namespace selneRo.GameLogic.Others.BattleNoticeSystem
{
    /// <summary>
    /// Event notice ids under the names the god boss panel reads them with: the danger comes when
    /// the god boss is born and ends when it dies.
    /// </summary>
    public static class BattleNoticeIDDefine
    {
        public const BattleNoticeDefine.DefineID DangerComeNotice = BattleNoticeDefine.DefineID.GodBossBorn;
        public const BattleNoticeDefine.DefineID DangerNoticeEnd = BattleNoticeDefine.DefineID.GodBossDead;
    }
}
