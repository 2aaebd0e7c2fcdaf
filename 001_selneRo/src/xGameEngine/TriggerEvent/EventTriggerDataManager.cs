using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;
using selneRo.Generic.Assets.Scripts.Utility;
using xGameData.TriggerEvent;
using xGameUtility;

namespace xGameEngine.TriggerEvent
{
    /// <summary>
    /// The event trigger table (configs/EventTrigger) and a level's extra table that overrides it
    /// by id. A RECORD carries ID, TriggerEvent and Params ("1;2;3"), with Condition and Action
    /// child elements whose attributes are the fields of TriggerConditionData and TriggerAction.
    /// </summary>
    public class EventTriggerDataManager : TSingleton<EventTriggerDataManager>, IDisposable
    {
        private Dictionary<int, TriggerData> m_dicData = new Dictionary<int, TriggerData>();
        private Dictionary<int, TriggerData> m_dicDataEx = new Dictionary<int, TriggerData>();

        public void Init()
        {
            m_dicData.Clear();
            _Load("configs/EventTrigger", m_dicData);
        }

        public void LoadExData(string strDataFile)
        {
            m_dicDataEx.Clear();
            _Load(string.Format("configs/{0}_EventTrigger", strDataFile), m_dicDataEx);
        }

        public void RemoveExData()
        {
            m_dicDataEx.Clear();
        }

        public TriggerData GetData(int id)
        {
            TriggerData data;
            if (m_dicDataEx.TryGetValue(id, out data))
            {
                return data;
            }
            m_dicData.TryGetValue(id, out data);
            return data;
        }

        public void Dispose()
        {
            m_dicData.Clear();
            m_dicDataEx.Clear();
        }

        private static void _Load(string path, Dictionary<int, TriggerData> map)
        {
            XmlNodeList list = AssetFileReader.LoadConfigXmlNodeList(path, "xml");
            if (list == null)
            {
                return;
            }
            XmlNodeList records = list[0].ChildNodes;
            for (int i = 0; i < records.Count; i++)
            {
                XmlNode node = records[i];
                if (node.NodeType != XmlNodeType.Element || node.Attributes["ID"] == null)
                {
                    continue;
                }
                TriggerData data = new TriggerData();
                data.ID = XmlValue.Int(node, "ID");
                data.TriggerEvent = (TriggerDefine.TriggerEvent)XmlValue.Int(node, "TriggerEvent");
                data.Params = XmlValue.IntList(node, "Params");
                foreach (XmlNode child in node.ChildNodes)
                {
                    if (child.Name == "Condition")
                    {
                        TriggerConditionData condition = new TriggerConditionData();
                        condition.SourceType = (TriggerConditionSourceType)XmlValue.Int(child, "SourceType");
                        condition.SourceValue = XmlValue.Int(child, "SourceValue");
                        condition.CompareType = (TriggerDefine.TriggerConditionCompareType)XmlValue.Int(child, "CompareType");
                        condition.TargetType = (TriggerDefine.TriggerConditionTargetType)XmlValue.Int(child, "TargetType");
                        condition.TargetValue = XmlValue.Int(child, "TargetValue");
                        data.Conditions.Add(condition);
                    }
                    else if (child.Name == "Action")
                    {
                        TriggerAction action = new TriggerAction();
                        action.ActionType = (TriggerDefine.TriggerActionType)XmlValue.Int(child, "ActionType");
                        action.TargetType = (TriggerDefine.TriggerActionTargetType)XmlValue.Int(child, "TargetType");
                        action.ActionParam = XmlValue.Int(child, "ActionParam");
                        data.Actions.Add(action);
                    }
                }
                map[data.ID] = data;
            }
        }
    }
}
