/*
 * Works out the resource update root URL, switches it to a backup host, hashes files with CRC and
 * wraps config loading. GetUpdateRootUrl builds the root from the update list URL stored in
 * PlayerPrefs and caches it in C_TEST_URL. switchBackUrl rewrites that cached value, so it only
 * acts after a root has been set.
 */
using System;
using System.IO;
using System.Xml;
using SevenZip;

using UnityEngine;

using selneRo.Generic.Assets.Scripts.Utility;

using xGameUtility;
using selneRo.Project.Assets.Scripts.DataManager;

namespace selneRo.Project.UIScript
{
    public class CUpdateHelper
    {
        //仅测试阶段使用
        public static string C_TEST_URL;

        /// <summary>
        /// The stored URL must contain resource/, since only the prefix before it is kept. Example:
        /// .../game/resource/list.xml with platform directory android gives
        /// .../game/resource/android, or .../game/resource_lit/android for a lit update.
        /// </summary>
        static public string _UpdateRootUrl()
        {
            string strResListUrl = PlayerPrefs.GetString(GlobalDefine.GAME_UPDATELIST_URL);
            string resource = "resource";
            int end = strResListUrl.IndexOf("resource/");
            if (FS.IS_LitUpdate)
            {
                return strResListUrl.Substring(0, end) + resource + "_lit/" + FS.PLAT_DIR;
            }
            else
            {
                return strResListUrl.Substring(0, end) + resource + "/" + FS.PLAT_DIR;
            }
        }

        /// <summary>
        /// A non-empty C_TEST_URL wins, whether it was set by hand or by an earlier call.
        /// </summary>
        static public string GetUpdateRootUrl()
        {
            if (C_TEST_URL != null)
            {
                if (C_TEST_URL.Length > 0)
                {
                    return C_TEST_URL;
                }
            }

            C_TEST_URL = _UpdateRootUrl();
            return C_TEST_URL;
        }

        static public bool switchBackUrl()
        {
            if (C_TEST_URL != null)
            {
                string strURL2 = PlayerPrefs.GetString(GlobalDefine.GAME_UPDATELIST_URL2);
                if (strURL2 != null)
                {
                    if (strURL2.Length > 0)
                    {
                        int end = C_TEST_URL.IndexOf("/douwu");
                        C_TEST_URL = "http://" + strURL2 + C_TEST_URL.Substring(end);
                        DevDebug.Log("switchBackUrl: " + strURL2);
                        return true;
                    }
                }
            }

            return false;
        }
        /// <summary>
        /// Hashes the whole file and formats the CRC as uppercase hex without zero padding, so
        /// 0x0A1B gives A1B. A missing file is logged and gives an empty string.
        /// </summary>
        public static string GetCRCFullPath(string path)
        {
            byte[] byteCtx;
            if (File.Exists(path))
            {
                byteCtx = File.ReadAllBytes(path);
                return CRC.CalculateDigest(byteCtx, 0, (uint)(byteCtx.Length)).ToString("X");
            }
            else 
            {
                DevDebug.LogError("GetCRCFullPath: not found file:" + path);
            }

            return string.Empty;
        }

        /// <summary>
        /// Gives null when the loaded instance is not a ScriptableObject.
        /// </summary>
        public static ScriptableObject LoadConfigScriptableObject(string strFileName)
        {
            object instance = FS.LoadConfigInstance(strFileName);

            return instance as ScriptableObject;
        }

        public static XmlNodeList LoadConfigXmlNodeList(string strFileName, string strExtention)
        {
            MemoryStream stream = AssetFileReader.LoadFile(strFileName, strExtention);

            return AssetFileReader.LoadConfigXmlNodeList(stream);
        }

        public static XmlReader LoadConfigXmlReader(string strFileName, string strExtention)
        {
            MemoryStream stream = AssetFileReader.LoadFile(strFileName, strExtention);

            return AssetFileReader.LoadConfigXmlReader(stream);
        }
    }
}
