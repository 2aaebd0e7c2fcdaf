/*
 * Localized text for one weapon entry, filled from a string XML node: the Id attribute goes into
 * HeroID and Name into Name, while TalentID and Des keep their defaults unless set later.
 */
using System.Xml;
using xGameUtility.Helper;

namespace selneRo.DataManager.WeaponData
{
    /// <summary>
    /// 武器字符串资源数据
    /// </summary>
    public class WeaponDataString
    {
        public WeaponDataString(XmlNode node)
        {
            HeroID = XMLDataHelper.Parse(node, "Id", 0);
            Name = XMLDataHelper.Parse(node, "Name", string.Empty);
        }

        public int HeroID
        {
            get;
            set;
        }

        public int TalentID
        {
            get;
            set;
        }

        public string Name
        {
            get;
            set;
        }

        public string Des
        {
            get;
            set;
        }
    }
}
