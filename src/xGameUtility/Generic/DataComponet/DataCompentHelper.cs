using xGameEngine.DataComponet;

namespace xGameUtility.Generic.DataComponet
{
    /// <summary>
    /// Builds the decorator of one attribute modifier by its modify type
    /// (AttributeModifierData.MODIFIER_MODIFY_TYPE): 1 adds the value, 2 adds value percent of the
    /// base, 3 adds value ten-thousandths of the base, 4 adds value percent of a reference value;
    /// EDataComponetType.DataComponetType_Decorate adds value percent of the base. Null for any
    /// other type.
    /// </summary>
    public static class DataCompentHelper
    {
        public static DataValueComponet CreatDataComponet(int iType, int iValue)
        {
            return CreatDataComponet(iType, iValue, 0);
        }

        public static DataValueComponet CreatDataComponet(EDataComponetType type, int iValue)
        {
            return CreatDataComponet((int)type, iValue, 0);
        }

        /// <summary>
        /// iRefValue is the reference value of type 4.
        /// </summary>
        public static DataValueComponet CreatDataComponet(int iType, int iValue, int iRefValue)
        {
            TCalulatorI3 calculator;
            switch (iType)
            {
                case (int)AttributeModifierData.MODIFIER_MODIFY_TYPE.ADDVALUE:
                    calculator = (iBase, iCur, iCalculate) => iCalculate;
                    break;
                case (int)AttributeModifierData.MODIFIER_MODIFY_TYPE.PERCENT_BASE:
                case (int)EDataComponetType.DataComponetType_Decorate:
                    calculator = (iBase, iCur, iCalculate) => (int)((long)iBase * iCalculate / 100);
                    break;
                case (int)AttributeModifierData.MODIFIER_MODIFY_TYPE.TEN_BASE:
                    calculator = (iBase, iCur, iCalculate) => (int)((long)iBase * iCalculate / 10000);
                    break;
                case (int)AttributeModifierData.MODIFIER_MODIFY_TYPE.BONUS_RATIO:
                    calculator = (iBase, iCur, iCalculate) => (int)((long)iRefValue * iCalculate / 100);
                    break;
                default:
                    return null;
            }
            return DataValueComponet.AutoCreate(calculator, iValue, iType);
        }
    }
}
