/*
 * Maps UI component names to prefab paths read from the configs/UIPrefab XML, with a per-language
 * override. Init streams the file once and stores Name to Path for each RECORD element. The
 * indexer then resolves a name, preferring an entry suffixed with the current language.
 */
using System.Collections.Generic;
using System.Xml;
using System.IO;

using System;

using selneRo.Generic.Assets.Scripts.Utility;
using xGameUtility;

using selneRo.Project.UIScript;



namespace selneRo.Project.Assets.Scripts.DataManager
{
    public class UIPrefabManager : TSingleton<UIPrefabManager>, IDisposable
    {
        public UIPrefabManager()
        {
            Init();
        }

        bool m_bInit = false;

        public bool Init()
        {
            if (m_bInit)
                return true;

            XmlReader xmlr = CUpdateHelper.LoadConfigXmlReader("configs/UIPrefab", "xml");

            return _LoadFromXML(xmlr);
        }

        public void Dispose()
        {
            m_bInit = false;
            mDicUIPrefabData.Clear();
        }

        Dictionary<string, string> mDicUIPrefabData = new Dictionary<string, string>();

        /// <summary>
        /// Names must be unique, since Add throws on a repeat.
        /// </summary>
        bool _LoadFromXML(XmlReader xmlr)
        {
            while (xmlr.Read())
            {
                if (xmlr.NodeType == XmlNodeType.Element && xmlr.Name == "RECORD")
                {
                    string comKey = xmlr["Name"];
                    string path = xmlr["Path"];
                    mDicUIPrefabData.Add(comKey, path);
                }
            }

            m_bInit = true;
            return true;
        }

        public static UIPrefabManager UIDefine
        {
            get
            {
                return TSingleton<UIPrefabManager>.GetInstance();
            }
        }
        /// <summary>
        /// Example: if the language name is en, a lookup for Login tries Login_en first, then
        /// Login. It gives an empty string if neither exists.
        /// </summary>
        public string this[string comkey]
        {
            get
            {
                string key = comkey + "_" + TSingleton<LanguageManager>.GetInstance().GetCurLanguageName();

                //多语言版处理
                if (mDicUIPrefabData.ContainsKey(key))
                {
                    return mDicUIPrefabData[key];
                }
                if (mDicUIPrefabData.ContainsKey(comkey))
                {
                    return mDicUIPrefabData[comkey];
                }
                return string.Empty;
            }
        }

    }
}
