using xGameUtility;
using xGameUtility.Generic.DataComponet;

namespace xGameEngine.DataComponet
{
    /// <summary>
    /// One decorator of a data value. Its calculator is called with the base value, the value
    /// reached so far and the decorator's own value, and returns the amount this decorator adds.
    /// </summary>
    public class DataValueComponet : IGetDataValue<int>, IClear
    {
        private TCalulatorI3 m_calculator = null;
        private int m_iValue = 0;

        public DataValueComponet()
        {
        }

        /// <summary>
        /// iValue is handed to the calculator as its third argument; iType (the modify type
        /// DataCompentHelper builds it for) is not needed by the decorator itself.
        /// </summary>
        public static DataValueComponet AutoCreate(TCalulatorI3 calculator, int iValue = 0, int iType = 0)
        {
            DataValueComponet data = TPoolClass<DataValueComponet>.AutoCreate();
            data.m_calculator = calculator;
            data.m_iValue = iValue;
            return data;
        }

        /// <summary>
        /// The amount added on top of iCurrent; 0 without a calculator.
        /// </summary>
        public int Calculate(int iBase, int iCurrent)
        {
            if (m_calculator == null)
            {
                return 0;
            }
            return m_calculator(iBase, iCurrent, m_iValue);
        }

        public void Clear()
        {
            m_calculator = null;
            m_iValue = 0;
        }
    }
}
