/*
 * Holds the fields of one charge result; unset numbers are zero and unset strings null.
 */
namespace selneRo.GameLogic.Others.ChargeSystem
{
    /// <summary>
    /// 充值结果
    /// </summary>
    public struct ChargeResult
    {
        public string orderID;
        public int configId;
        public int resultCode;
        public int gotDiamond;
        public int gotDiamondAdd;
        public int keepTime;
        public int spendCash;
        public string endTime;
    }
}
