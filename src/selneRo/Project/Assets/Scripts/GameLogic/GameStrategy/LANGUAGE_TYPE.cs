using selneRo.DataManager.LanguageData;

namespace selneRo.Project.Assets.Scripts.GameLogic.GameStrategy
{
    /// <summary>
    /// Languages a level preview sets: Mandarin is simplified Chinese.
    /// </summary>
    public enum LANGUAGE_TYPE
    {
        MANDABIHUA = (int)LanguageEnum.SimplifiedChinese,
    }
}
