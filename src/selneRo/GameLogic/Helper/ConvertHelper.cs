/*
 * Parses one string field, picked by index from a split array or given directly, into an int, a
 * float, a DateTime or the runtime type of a default value. The typed helpers follow the TryParse
 * pattern: they return false and leave the out value at zero or default when the array is null,
 * empty or shorter than index+1, or when parsing fails. The object helpers never throw from a
 * failed conversion; they log it through DevDebug and return the supplied default.
 */
using System;

namespace selneRo.GameLogic.Helper
{
    public class ConvertHelper
    {
        /// <summary>
        /// 转换为int
        /// </summary>
        /// <param name="datas"></param>
        /// <param name="index"></param>
        /// <returns></returns>
        public static bool ConvertToInt(string[] datas, int index, out int value)
        {
            value = 0;
            if (datas == null || datas.Length == 0)
            {
                return false;
            }
            else if (datas.Length > index)
            {
                // Example: datas = {"7","x"} with index 0 gives true and value 7; index 1 gives
                // false because "x" fails to parse, and value ends up 0.
                return int.TryParse(datas[index], out value);
            }
            return false;
        }

        /// <summary>
        /// 转换为float
        /// </summary>
        /// <param name="datas"></param>
        /// <param name="index"></param>
        /// <returns></returns>
        public static bool ConverToFloat(string[] datas, int index, out float value)
        {
            value = 0;
            if (datas == null || datas.Length == 0)
            {
                return false;
            }
            else if (datas.Length > index)
            {
                // float.TryParse follows the current culture's number format, so whether "1.5"
                // parses depends on that culture's decimal separator.
                return float.TryParse(datas[index], out value);
            }
            return false;
        }

        /// <summary>
        /// 转换为DateTime
        /// </summary>
        /// <param name="datas"></param>
        /// <param name="index"></param>
        /// <returns></returns>
        public static bool ConvertToDateTime(string[] datas, int index, out DateTime value)
        {
            value = default(DateTime);
            if (datas == null || datas.Length == 0)
            {
                return false;
            }
            else if (datas.Length > index)
            {
                return DateTime.TryParse(datas[index], out value);
            }
            return false;
        }

        public static object ConvertToObject(string[] datas, int index, object defaultValue)
        {
            if (datas == null || datas.Length == 0)
            {
                return defaultValue;
            }
            else if (datas.Length > index)
            {
                try
                {
                    // The target type is the runtime type of defaultValue, so defaultValue 0 (an
                    // int) turns "12" into a boxed 12. A null defaultValue throws inside the try,
                    // so the call logs and returns null.
                    return Convert.ChangeType(datas[index], defaultValue.GetType());
                }
                catch (Exception e)
                {
                    DevDebug.LogError("Convert To Object is Error :" + e);
                    return defaultValue;
                }
            }

            return defaultValue;
        }

        /// <summary>
        /// Same conversion for a single string, with no array or index checks.
        /// </summary>
        public static object ConvertToObject(string data, object defaultValue)
        {

            try
            {
                return Convert.ChangeType(data, defaultValue.GetType());
            }
            catch (Exception e)
            {
                DevDebug.LogError("Convert To Object is Error :" + e);
                return defaultValue;
            }

        }
    }
}
