/*
 * Reads camera actions from configs/Camera, one per skill, and finds them by skill ID. Times in
 * the file are milliseconds and are divided by 1000 into seconds, and the exit ratio is a
 * percentage turned into a fraction. The constructor fills the list once and lookups scan it
 * linearly.
 */
using System;
using System.Collections.Generic;
using selneRo.DataManager.BattleNotice;
using selneRo.Generic.Assets.Scripts.Utility;
using xGameUtility;
using xGameUtility.Helper;

namespace selneRo.Project.Assets.Scripts.DataManager
{
    /// <summary>
    /// Keyed by skill ID; after loading, the time values are in seconds and ExitRatio is a
    /// fraction.
    /// </summary>
    public class CameraActionData
    {
        public int ID;
        public string Animation;
        public float CrossFadeTime;
        public float ExitRatio;

        // 镜头视角调整
        public float TargetFOV;
        public float FOVTime;
        public float FOVPeriod;
        public float FOVExitTime;
        public float BlackTime;
        public CameraActionData()
        { }
    }

    public class CameraActionDataManager : TSingleton<CameraActionDataManager>, IDisposable
    {
        private List<CameraActionData> m_listData = new List<CameraActionData>();

        public CameraActionDataManager()
        {
            _Init();
        }

        private void _Init()
        {
            var nodeList = AssetFileReader.LoadConfigXmlNodeList("configs/Camera", "xml");
            if (nodeList == null)
            {
                return;
            }
            _LoadFromXML(nodeList[0]);
        }

        /// <summary>
        /// Returns the first entry with this ID, so with repeated SkillIDs the earlier record wins;
        /// null if none matches.
        /// </summary>
        public CameraActionData GetData(int id)
        {
            for (int i = 0; i < m_listData.Count; ++i)
            {
                if (m_listData[i].ID == id)
                {
                    return m_listData[i];
                }
            }
            return null;
        }

        public void Dispose()
        {
            m_listData.Clear();
        }

        private bool _LoadFromXML(System.Xml.XmlNode rootNode)
        {
            var childList = rootNode.ChildNodes;
            for (int i = 0; i < childList.Count; ++i)
            {
                // Nodes without a SkillID attribute, or with SkillID 0, are skipped.
                if (childList[i].Attributes["SkillID"] != null)
                {
                    var data = new CameraActionData();
                    data.ID = XMLDataHelper.Parse(childList[i], "SkillID", 0);
                    if (data.ID == 0)
                    {
                        continue;
                    }
                    data.Animation = XMLDataHelper.Parse(childList[i], "PlayAnimation", string.Empty);
                    // A Time of 250 becomes 0.25 seconds; when absent, the default of 1 gives
                    // 0.001 seconds.
                    data.CrossFadeTime = (float)XMLDataHelper.Parse(childList[i], "Time", 1f) / 1000.0f;
                    float ratio = (float)XMLDataHelper.Parse(childList[i], "ExitRatio", 99f);
                    // Zero, negative or missing ratios become 99, giving an ExitRatio of 0.99; a
                    // value of 50 gives 0.5.
                    if (ratio <= 0.0f)
                    {
                        ratio = 99;
                    }
                    data.ExitRatio = ratio / 100f;
                    // TargetFOV is kept as read with no scaling, and is 99 when absent.
                    data.TargetFOV = (float)XMLDataHelper.Parse(childList[i], "TargetFOV", 99f);

                    // Absent FOV times default to 99 ms, i.e. 0.099 s, while an absent BlackTime
                    // is 0.
                    data.FOVTime = (float)XMLDataHelper.Parse(childList[i], "FOVTime", 99f) / 1000f;
                    data.FOVPeriod = (float)XMLDataHelper.Parse(childList[i], "FOVPeriod", 99f) / 1000f;
                    data.FOVExitTime = (float)XMLDataHelper.Parse(childList[i], "FOVExitTime", 99f) / 1000.0f;
                    data.BlackTime = (float)XMLDataHelper.Parse(childList[i], "BlackTime", 0f) / 1000f;
                    m_listData.Add(data);
                }

            }
            return true;
        }
    }
}
