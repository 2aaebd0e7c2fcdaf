using System.Collections.Generic;
using UnityEngine.Events;

namespace xGameUtility.Generic.DataComponet
{
    /// <summary>
    /// One value of a DecorateDataGroup: a base value plus what each decorator gives, in the order
    /// they were added, kept within [min, max]. The upper bound is the value of a paired limit
    /// when there is one (a current HP and its HP limit), raised by ModifyMaxValue. Listeners get
    /// (new value, old value) whenever a change here moves the value.
    /// </summary>
    public class RangedDecoratedData : IGetDataValue<int>, IClear
    {
        private int m_iBase;
        private int m_iMin = int.MinValue;
        private int m_iMax = int.MaxValue;
        private int m_iMaxAdd;
        private IGetDataValue<int> m_maxData;
        private readonly List<IGetDataValue<int>> m_listDecorates = new List<IGetDataValue<int>>();
        private UnityAction<int, int> m_listeners;
        private int m_iLastValue;

        public static RangedDecoratedData AutoCreate(int iBase)
        {
            return AutoCreate(iBase, int.MinValue, int.MaxValue, null);
        }

        public static RangedDecoratedData AutoCreate(int iBase, int iMin, int iMax)
        {
            return AutoCreate(iBase, iMin, iMax, null);
        }

        /// <summary>
        /// maxData, when given, is the paired limit whose value is the upper bound.
        /// </summary>
        public static RangedDecoratedData AutoCreate(int iBase, int iMin, int iMax, IGetDataValue<int> maxData)
        {
            RangedDecoratedData data = TPoolClass<RangedDecoratedData>.AutoCreate();
            data.m_iBase = iBase;
            data.m_iMin = iMin;
            data.m_iMax = iMax;
            data.m_maxData = maxData;
            data.m_iLastValue = data.Value;
            return data;
        }

        public int BaseValue
        {
            get { return m_iBase; }
        }

        /// <summary>
        /// The base value with every decorator's share, within the bounds.
        /// </summary>
        public int Value
        {
            get
            {
                int iValue = m_iBase;
                for (int i = 0; i < m_listDecorates.Count; ++i)
                {
                    iValue += m_listDecorates[i].Calculate(m_iBase, iValue);
                }
                return Clamp(iValue);
            }
        }

        /// <summary>
        /// As a source for another value: this value, whatever the other's base.
        /// </summary>
        public int Calculate(int iBase, int iCurrent)
        {
            return Value;
        }

        /// <summary>
        /// iValue kept within the bounds.
        /// </summary>
        public int Clamp(int iValue)
        {
            int iMax = (m_maxData != null ? m_maxData.Calculate(0, 0) : m_iMax);
            if (m_iMaxAdd != 0)
            {
                iMax = (int)System.Math.Min((long)iMax + m_iMaxAdd, int.MaxValue);
            }
            if (iValue > iMax)
            {
                iValue = iMax;
            }
            if (iValue < m_iMin)
            {
                iValue = m_iMin;
            }
            return iValue;
        }

        public void SetBaseValue(int iBase)
        {
            m_iBase = iBase;
            Notify();
        }

        /// <summary>
        /// Moves the base so that the value becomes iValue (within the bounds).
        /// </summary>
        public void SetValue(int iValue)
        {
            m_iBase += Clamp(iValue) - Value;
            Notify();
        }

        public void ModifyMaxValue(int iMaxAdd)
        {
            m_iMaxAdd = iMaxAdd;
            Notify();
        }

        public bool AddDecorator(IGetDataValue<int> decorator)
        {
            if (decorator == null)
            {
                return false;
            }
            m_listDecorates.Add(decorator);
            Notify();
            return true;
        }

        public bool RemoveDecorator(IGetDataValue<int> decorator)
        {
            if (!m_listDecorates.Remove(decorator))
            {
                return false;
            }
            Notify();
            return true;
        }

        public bool FindDecorates(IGetDataValue<int> decorator)
        {
            return m_listDecorates.Contains(decorator);
        }

        public void AddListener(UnityAction<int, int> listener)
        {
            m_listeners += listener;
        }

        public void RemoveListener(UnityAction<int, int> listener)
        {
            m_listeners -= listener;
        }

        /// <summary>
        /// Works the value out again and tells the listeners when it moved.
        /// </summary>
        public void Notify()
        {
            int iValue = Value;
            int iLast = m_iLastValue;
            m_iLastValue = iValue;
            if (iValue != iLast && m_listeners != null)
            {
                m_listeners(iValue, iLast);
            }
        }

        public void Clear()
        {
            m_iBase = 0;
            m_iMin = int.MinValue;
            m_iMax = int.MaxValue;
            m_iMaxAdd = 0;
            m_maxData = null;
            m_listDecorates.Clear();
            m_listeners = null;
            m_iLastValue = 0;
        }
    }
}
