namespace selneRo.DataManager.RewardData
{
    /// <summary>
    /// Charge award rows: row 2 is the accumulated charge award, which ChargeActivityMgr and
    /// ChargeAwardPage also read.
    /// </summary>
    public enum EGetChargeAwardType
    {
        ECT_ACCUMULATE_CHARGE = 2,
    }
}
