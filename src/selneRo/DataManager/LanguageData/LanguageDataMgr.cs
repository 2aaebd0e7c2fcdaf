/*
 * Loads key-to-text pairs from "configs/LanguageKeyMap" and serves them through a string indexer.
 * Nothing in this class assigns m_language after its initializer, so the indexer returns the key
 * itself. Only when m_language holds another value does it look the key up in the dictionary.
 */
namespace selneRo.DataManager.LanguageData
{
    using System;
    using System.Collections.Generic;
    using System.Xml;
    using selneRo.Generic.Assets.Scripts.Utility;
    using xGameUtility;

    public class LanguageDataMgr : TSingleton<LanguageDataMgr>, IDisposable
    {
        private Dictionary<string, string> m_dictLaguage;
        private LanguageEnum m_language = LanguageEnum.SimplifiedChinese;

        public LanguageDataMgr()
        {
            this.m_dictLaguage = new Dictionary<string, string>();
            this._Init();
        }

        private void _Init()
        {
            XmlNodeList list = AssetFileReader.LoadConfigXmlNodeList("configs/LanguageKeyMap", "xml");
            if (list != null)
            {
                XmlNodeList childNodes = list[0].ChildNodes;
                for (int i = 0; i < childNodes.Count; i++)
                {
                    // The check is on the ID attribute, but Key and Value are the attributes read.
                    // When a key appears more than once, the first value is kept and a warning is
                    // logged.
                    if (childNodes[i].Attributes["ID"] != null)
                    {
                        string key = childNodes[i].Attributes["Key"].Value.ToString();
                        DevDebug.Log(key);
                        if (this.m_dictLaguage.ContainsKey(key))
                        {
                            DevDebug.LogWarning("语言包中包含多个" + key);
                        }
                        else
                        {
                            this.m_dictLaguage[key] = childNodes[i].Attributes["Value"].Value.ToString();
                        }
                    }
                }
            }
        }

        public void Dispose()
        {
            this.m_dictLaguage.Clear();
        }

        /// <summary>
        /// Returns the live dictionary, so callers can change what the indexer reads.
        /// </summary>
        public Dictionary<string, string> LanguageValue
        {
            get
            {
                return this.m_dictLaguage;
            }
        }

        public string this[string key]
        {
            get
            {
                if (this.m_language == LanguageEnum.SimplifiedChinese)
                {
                    return key;
                }
                if (this.m_dictLaguage.ContainsKey(key))
                {
                    return this.m_dictLaguage[key];
                }
                // A key that is not in the map gives the literal "invalid" rather than null.
                return "invalid";
            }
        }
    }
}
