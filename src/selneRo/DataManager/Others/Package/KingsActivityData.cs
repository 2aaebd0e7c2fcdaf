/*
 * Holds one row of the Kings activity table, keyed by ID through the XmlData base. Loading stores
 * the begin and end strings and their unshifted parsed times, and turns the Desc, Title and Menu
 * string IDs into UI text once. Every read of beginTime or endTime first calls UpdateTime.
 * UpdateTime re-derives both times from the stored strings whenever the server time-zone offset
 * differs from the offset it last applied.
 */
using System;
using System.Xml;
using xGameUtility.Helper;
using selneRo.GameLogic.UILogic;
using selneRo.GameLogic.GameStrategy;

namespace selneRo.DataManager.Others.Package
{
    /// <summary>
    /// 王者活动配置数据
    /// </summary>
    public class KingsActivityData : XmlData
    {
        #region Fields

        private DateTime mBeginTime;
        private DateTime mEndTime;
        /// <summary>
        /// Offset last applied to both times. It starts at 0, so while the server offset is 0 the
        /// times parsed at load are returned unchanged.
        /// </summary>
        private int mOffsetTimeZone;

        #endregion

        #region Properties

        public int ID { get; private set; }

        public string strBeginTime { get; private set; }

        public string strEndTime { get; private set; }

        public DateTime beginTime
        {
            get
            {
                UpdateTime();
                return mBeginTime;
            }
            private set
            {
                mBeginTime = value;
            }
        }

        public DateTime endTime
        {
            get
            {
                UpdateTime();
                return mEndTime;
            }
            private set
            {
                mEndTime = value;
            }
        }

        public int heroID { get; private set; }

        public int skinID { get; private set; }

        public int angelWeaponID { get; private set; }

        public int page { get; private set; }

        public string desc { get; private set; }

        public string title { get; private set; }

        public string menu { get; private set; }

        protected override string MainKeyName { get { return "ID"; } }

        #endregion

        public KingsActivityData()
        {
        }

        protected override bool LoadAttributesFromXMLNode(XmlNode node)
        {
            ID = XMLDataHelper.Parse(node, "ID", 0);
            strBeginTime = XMLDataHelper.Parse(node, "Begintime", string.Empty);
            // This stores the unshifted time. A string that does not parse leaves the field at
            // DateTime.MinValue.
            DateTime.TryParse(strBeginTime, out mBeginTime);
            strEndTime = XMLDataHelper.Parse(node, "Endtime", string.Empty);
            DateTime.TryParse(strEndTime, out mEndTime);
            heroID = XMLDataHelper.Parse(node, "Heroid", 0);
            skinID = XMLDataHelper.Parse(node, "Skinid", 0);
            angelWeaponID = XMLDataHelper.Parse(node, "GoldWeaponid", 0);
            page = XMLDataHelper.Parse(node, "Page", 0);
            // Desc, Title and Menu hold numeric string IDs, which are resolved to text here once
            // per load.
            desc = UIStringHelper.GetUIStringInfo(XMLDataHelper.Parse(node, "Desc", 0));
            title = UIStringHelper.GetUIStringInfo(XMLDataHelper.Parse(node, "Title", 0));
            menu = UIStringHelper.GetUIStringInfo(XMLDataHelper.Parse(node, "Menu", 0));
            return true;
        }

        /// <summary>
        /// 时区变化时按服务器时区偏移重新计算起止时间
        /// </summary>
        private void UpdateTime()
        {
            // Shifting always starts again from the original strings, not from the current values,
            // so offset changes never add up. A 10:00 entry with offset 8 reads 18:00, and after a
            // change to 9 it reads 19:00.
            if (mOffsetTimeZone == ServerTime.offsetTimeZone)
            {
                return;
            }

            DateTime time;
            bool beginParsed = DateTime.TryParse(strBeginTime, out time);
            if (beginParsed)
            {
                beginTime = GetActivityOffsetTime(time);
            }
            bool endParsed = DateTime.TryParse(strEndTime, out time);
            if (endParsed)
            {
                endTime = GetActivityOffsetTime(time);
            }
            // The offset is recorded only when both strings parse. If either time is unparsable,
            // the shift is recomputed on every read.
            if (beginParsed && endParsed)
            {
                mOffsetTimeZone = ServerTime.offsetTimeZone;
            }
        }

        private DateTime GetActivityOffsetTime(DateTime time)
        {
            // The server offset is added as whole hours.
            return time.AddHours(ServerTime.offsetTimeZone);
        }
    }
}
