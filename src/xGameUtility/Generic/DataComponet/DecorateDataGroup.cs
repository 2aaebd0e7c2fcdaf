using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace xGameUtility.Generic.DataComponet
{
    /// <summary>
    /// The values of one character by key (actor data id): each a RangedDecoratedData with its
    /// base value, decorators, bounds and change listeners. A key the group does not hold reads
    /// as missing (false) and changes nothing.
    /// </summary>
    public class DecorateDataGroup : IClear, IDisposable
    {
        private readonly Dictionary<int, RangedDecoratedData> m_dicDatas = new Dictionary<int, RangedDecoratedData>();

        public bool AddData(int iKey, RangedDecoratedData data)
        {
            if (data == null || m_dicDatas.ContainsKey(iKey))
            {
                return false;
            }
            m_dicDatas.Add(iKey, data);
            return true;
        }

        public bool HasData(int iKey)
        {
            return m_dicDatas.ContainsKey(iKey);
        }

        public RangedDecoratedData GetData(int iKey)
        {
            RangedDecoratedData data;
            m_dicDatas.TryGetValue(iKey, out data);
            return data;
        }

        public bool GetValue(int iKey, out int iValue)
        {
            RangedDecoratedData data = GetData(iKey);
            if (data == null)
            {
                iValue = 0;
                return false;
            }
            iValue = data.Value;
            return true;
        }

        public bool GetBaseValue(int iKey, ref int iValue)
        {
            RangedDecoratedData data = GetData(iKey);
            if (data == null)
            {
                return false;
            }
            iValue = data.BaseValue;
            return true;
        }

        /// <summary>
        /// The value of iKey with iAddValue more when iAddKey is that key (a temporary bonus to one
        /// attribute), else its value.
        /// </summary>
        public bool GetAddValue(int iKey, int iAddKey, int iAddValue, out int iValue)
        {
            RangedDecoratedData data = GetData(iKey);
            if (data == null)
            {
                iValue = 0;
                return false;
            }
            iValue = data.Value;
            if (iAddKey == iKey)
            {
                iValue = data.Clamp(iValue + iAddValue);
            }
            return true;
        }

        public bool ModifyBaseValue(int iKey, int iBase)
        {
            RangedDecoratedData data = GetData(iKey);
            if (data == null)
            {
                return false;
            }
            data.SetBaseValue(iBase);
            return true;
        }

        /// <summary>
        /// The base becomes what calculator makes of it.
        /// </summary>
        public bool ModifyBaseValue(int iKey, TCalulatorI1 calculator)
        {
            RangedDecoratedData data = GetData(iKey);
            if (data == null || calculator == null)
            {
                return false;
            }
            data.SetBaseValue(calculator(data.BaseValue));
            return true;
        }

        /// <summary>
        /// The value becomes iValue (within its bounds).
        /// </summary>
        public bool ModifyCurrentValue(int iKey, int iValue)
        {
            RangedDecoratedData data = GetData(iKey);
            if (data == null)
            {
                return false;
            }
            data.SetValue(iValue);
            return true;
        }

        /// <summary>
        /// The value becomes what calculator makes of the current value (within its bounds).
        /// </summary>
        public bool ModifyCurrentValue(int iKey, TCalulatorI1 calculator)
        {
            RangedDecoratedData data = GetData(iKey);
            if (data == null || calculator == null)
            {
                return false;
            }
            data.SetValue(calculator(data.Value));
            return true;
        }

        /// <summary>
        /// Raises the upper bound of iKey by iMaxAdd (0 takes the raise away).
        /// </summary>
        public bool ModifyMaxValue(int iKey, int iMaxAdd)
        {
            RangedDecoratedData data = GetData(iKey);
            if (data == null)
            {
                return false;
            }
            data.ModifyMaxValue(iMaxAdd);
            return true;
        }

        public bool AddDataDecorate(int iKey, IGetDataValue<int> decorator)
        {
            RangedDecoratedData data = GetData(iKey);
            if (data == null)
            {
                return false;
            }
            return data.AddDecorator(decorator);
        }

        public bool RemoveDataDecorate(int iKey, IGetDataValue<int> decorator)
        {
            RangedDecoratedData data = GetData(iKey);
            if (data == null)
            {
                return false;
            }
            return data.RemoveDecorator(decorator);
        }

        /// <summary>
        /// Works the value of iKey out again, for decorators whose share changed by itself.
        /// </summary>
        public void ForceUpdateDecorate(int iKey)
        {
            RangedDecoratedData data = GetData(iKey);
            if (data != null)
            {
                data.Notify();
            }
        }

        public bool AddDataChangeListener(int iKey, UnityAction<int, int> listener)
        {
            RangedDecoratedData data = GetData(iKey);
            if (data == null)
            {
                return false;
            }
            data.AddListener(listener);
            return true;
        }

        public bool RemoveDataChangeListener(int iKey, UnityAction<int, int> listener)
        {
            RangedDecoratedData data = GetData(iKey);
            if (data == null)
            {
                return false;
            }
            data.RemoveListener(listener);
            return true;
        }

        /// <summary>
        /// Puts every value back into its pool and empties the group.
        /// </summary>
        public void Dispose()
        {
            foreach (RangedDecoratedData data in m_dicDatas.Values)
            {
                TPoolClass<RangedDecoratedData>.Recycle(data);
            }
            m_dicDatas.Clear();
        }

        public void Clear()
        {
            Dispose();
        }
    }
}
