/*
 * Parses one chat phrase row into its ID, the chat scene types it belongs to and its text.
 * LoadFromXMLNode fills the object and can be called again, replacing all three.
 */
namespace selneRo.Project.Assets.Scripts.DataManager.ChatData
{
    using System;
    using System.Collections.Generic;
    using System.Xml;
    using selneRo;
    using xGameUtility;
    using xGameUtility.Helper;

    public class ChatData
    {
        private List<ChatSceneType> m_listSceneType = new List<ChatSceneType>();

        public bool LoadFromXMLNode(XmlNode node)
        {
            if (node == null)
            {
                return false;
            }
            // A missing ID falls back to 1.
            this.ID = XMLDataHelper.Parse(node, "ID", 1);
            // Cleared so that a repeated load replaces the scene list rather than appending to it.
            this.m_listSceneType.Clear();
            string str = XMLDataHelper.Parse(node, "SceneType", string.Empty);
            // An empty or missing SceneType leaves the list empty, so GetDatasByType never returns
            // this phrase.
            if (str != string.Empty)
            {
                // SceneType holds integers separated by '|'; each bad part is logged and skipped,
                // the rest kept.
                string[] sceneTypeParts = str.Split(new char[] { '|' });
                for (int i = 0; i < sceneTypeParts.Length; i++)
                {
                    try
                    {
                        // For example "1|x|3" keeps 1 and 3 and logs the failure for x; the cast
                        // accepts numbers that have no defined enum member.
                        ChatSceneType item = (ChatSceneType) int.Parse(sceneTypeParts[i]);
                        this.m_listSceneType.Add(item);
                    }
                    catch (Exception exception)
                    {
                        DevDebug.LogError(string.Format("读取 {0} 战场道具 class 字段 失败 {1}", this.ID, exception));
                    }
                }
            }
            // A missing Content becomes an empty string, not null.
            this.Content = XMLDataHelper.Parse(node, "Content", string.Empty);
            return true;
        }

        public int ID { get; private set; }

        public IList<ChatSceneType> SceneTypeList
        {
            get
            {
                // Read-only view of the live list, so a later reload shows through it.
                return this.m_listSceneType.AsReadOnly();
            }
        }

        public string Content { get; private set; }
    }
}
