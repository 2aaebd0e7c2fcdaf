/*
 * Loads the notice texts for the current language into a dictionary keyed by ID and hands them out
 * by ID. The constructor calls Init, which reads a start ID from the level globals and keeps only
 * notices at or above it. ReInit clears the data and runs the load again, so a changed current
 * language takes effect.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using xGameUtility.Helper;
using selneRo.Generic.Assets.Scripts.Utility;
using selneRo.DataManager.BattleNotice;
using selneRo.Project.Assets.Scripts.LevelScript.LevelConfig;
using selneRo.Project.Assets.Scripts.DataManager;

namespace selneRo.DataManager.BattleNotice
{
    public class NoticeData
    {
        public NoticeData(XmlNode node)
        {
            ID = XMLDataHelper.Parse(node, "ID", 0);
            ContentDesc = XMLDataHelper.Parse(node, "Contents", string.Empty);
        }

        public int ID { get; private set; }
        public string ContentDesc { get; private set; }

    }

    public class NoticeDataManager : xGameUtility.TSingleton<NoticeDataManager>, IDisposable
    {
        private bool m_bInit = false;
        private int m_iNoticeStartID = 0;
        private Dictionary<int, NoticeData> m_dicNoticeData = new Dictionary<int, NoticeData>();

        public NoticeDataManager()
        {
            Init();
        }

        /// <summary>
        /// Returns true at once when already loaded. For a language name L the file read is
        /// configs/L/Notice_L. A missing file returns false and leaves m_bInit false, so a later
        /// Init tries again.
        /// </summary>
        public bool Init()
        {
            if (m_bInit)
            {
                return true;
            }
            // Lua脚本设置
            xGameUtility.TSingleton<LevelInfoManager>.GetInstance().GetGloableParam(GlobalDefine.LUA_PARAM_NOTICE_START_ID, out m_iNoticeStartID);
            var curLanguage = xGameUtility.TSingleton<LanguageManager>.GetInstance().GetCurLanguageName();
            XmlNodeList nodeList = AssetFileReader.LoadConfigXmlNodeList("configs/" + curLanguage + "/Notice_" + curLanguage, "xml");
            if (nodeList == null)
            {
                return false;
            }
            return _LoadFromXML(nodeList[0]);
        }

        public bool ReInit()
        {
            m_bInit = false;
            m_dicNoticeData.Clear();
            return Init();
        }

        /// <summary>
        /// Returns false with null data when the ID was filtered out or never present.
        /// </summary>
        public bool GetData(int id, out NoticeData data)
        {
            return m_dicNoticeData.TryGetValue(id, out data);
        }

        public void Dispose()
        {
            m_dicNoticeData.Clear();
        }

        private bool _LoadFromXML(XmlNode rootNode)
        {
            XmlNodeList childList = rootNode.ChildNodes;
            for (int i = 0; i < childList.Count; ++i)
            {
                // Only children with an ID attribute count. Convert.ToInt32 throws on a
                // non-numeric ID and Dictionary.Add throws on a repeated one, either of which
                // stops the load before m_bInit is set.
                if (childList[i].Attributes["ID"] != null)
                {
                    int id = System.Convert.ToInt32(childList[i].Attributes["ID"].Value);
                    // With a start ID of 100, a notice with ID 99 is dropped and one with ID 100
                    // is kept.
                    if (id >= m_iNoticeStartID)
                    {
                        var data = new NoticeData(childList[i]);
                        m_dicNoticeData.Add(id, data);
                    }
                }
            }
            m_bInit = true;
            return true;
        }
    }
}
