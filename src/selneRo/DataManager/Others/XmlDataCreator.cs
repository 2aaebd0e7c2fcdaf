/*
 * Maps a table enum value to a new, empty row object of the matching XmlData type. The loaders
 * call it once per XML row, so each row gets its own instance. For an unmapped value it returns
 * null, and the loaders then store nothing for that table.
 */
using selneRo.Generic.Assets.Scripts.Utility;
using xGameUtility.Helper;
using UnityEngine;
using selneRo.DataManager.Others.Package;
using selneRo.DataManager.League;
using selneRo.DataManager.Nationality;
using selneRo.DataManager.Afreeca;
using selneRo.DataManager.Gem;
using selneRo.DataManager.UI;

namespace selneRo.DataManager.Others
{
    /// <summary>
    /// XML数据创建器
    /// </summary>
    public class XmlDataCreator
    {
        /// <summary>
        /// 根据枚举创建XML数据
        /// </summary>
        /// <param name="fileName">枚举</param>
        /// <returns>XML数据</returns>
        public static XmlData CreateXmlData(XmlFileName fileName)
        {
            // Only the thirteen values listed here produce rows. Any other XmlFileName gives null,
            // and its table stays empty even when the file loads. A new table needs a case here as
            // well as its row class.
            switch (fileName)
            {
                case XmlFileName.EverydayAward:
                    return new EverydayAwardData();
                case XmlFileName.TotalLoginRewards:
                    return new AccumulateAwardData();
                case XmlFileName.Activity:
                    return new ActivityData();
                case XmlFileName.HeroSkillDesc:
                    return new SkillDescData();
                case XmlFileName.WeChatShare:
                    return new WeChatShareData();
                case XmlFileName.MonthLogin:
                    return new MonthAwardData();
                case XmlFileName.Kings:
                    return new KingsActivityData();
                case XmlFileName.Match:
                    return new LeagueMatchData();
                case XmlFileName.Flag:
                    return new NationalityData();
                case XmlFileName.CountryKey:
                    return new CountryKeyData();
                case XmlFileName.Chocolate:
                    return new AfreecaChocolateData();
                case XmlFileName.Spell:
                    return new GemData();
                case XmlFileName.UIMenu:
                    return new UIMenuData();
                default:
                    return null;
            }
        }

        /// <summary>
        /// 根据枚举创建XML数据
        /// </summary>
        /// <param name="fileName">枚举</param>
        /// <returns>XML数据</returns>
        public static XmlData CreateXmlData(XmlFileName2 fileName)
        {
            // XmlFileName2 tables, which XmlDataProcessor uses, have their own mapping, and
            // RareLevelIcon is the only one given a row type.
            switch (fileName)
            {
                case XmlFileName2.RareLevelIcon:
                    return new RareLevelData();               
                default:
                    return null;
            }
        }
    }
}
