namespace selneRo.Project.Assets.Scripts.RemoteScript
{
    /// <summary>
    /// Sub-commands of the pre-battle equipment requests (PrepareBattleManager).
    /// </summary>
    static class NetDefine
    {
        /// <summary>
        /// Main (1) channel.
        /// </summary>
        public enum ESeverMainProtocol
        {
            SeverMainProtocol_GetBattlePrepareEquipment = (int)EPlayerSubProtcol.PREPARE_BATTLE_LIST,
            SeverMainProtocol_SettingBattlePrepareEquipment = (int)EPlayerSubProtcol.SET_PREPARE_BATTLE_LIST,
        }

        /// <summary>
        /// Honor (31) channel.
        /// </summary>
        public enum EHonorProtocol
        {
            HonorProtocol_LookupRanklist = (int)EHonorSubProtcol.PrepareBattle_EquipmentPank,
        }
    }
}
