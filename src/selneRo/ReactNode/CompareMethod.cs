using System;

namespace selneRo.ReactNode
{
    /// <summary>
    /// 比较方法
    /// </summary>
    [Serializable]
    public enum CompareMethod
    {
        /// <summary>
        /// 等于
        /// </summary>
        Equal = 0,
        /// <summary>
        /// 小于
        /// </summary>
        Less,
        /// <summary>
        /// 小于等于
        /// </summary>
        LessEqual,
        /// <summary>
        /// 大于
        /// </summary>
        Greater,
        /// <summary>
        /// 大于等于
        /// </summary>
        GreaterEqual
    }
}
