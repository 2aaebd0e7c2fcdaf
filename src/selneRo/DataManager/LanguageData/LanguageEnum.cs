using UnityEngine;

#if TOOL_BUILD
namespace selneRo.DataManager.LanguageData
{
    public enum LanguageEnum
    {
        /// <summary>
        /// 简体中文
        /// </summary>
        SimplifiedChinese = 1,

        /// <summary>
        /// 繁体中文
        /// </summary>
        TraditionalChinese,
    } 
}
#endif
