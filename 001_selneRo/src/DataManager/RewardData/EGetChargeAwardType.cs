namespace selneRo.DataManager.RewardData
{
    /// <summary>
    /// Top-up reward tiers by ChargeAwardData ID: the accumulated-charge award is tier 2, as
    /// ChargeAwardPage reads it.
    /// </summary>
    public enum EGetChargeAwardType
    {
        ECT_ACCUMULATE_CHARGE = 2,
    }
}
