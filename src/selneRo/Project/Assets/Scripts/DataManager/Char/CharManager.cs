/*
 * Loads two hero tables from XML: icon entries go into CharData objects and level entries into
 * CharLevel objects, each keyed by the node's ID attribute. The constructor loads both. Each load
 * sets its flag only after a full pass, so a missing file leaves the flag false and a later call
 * tries again. Reloading needs the flags cleared first, which Dispose does, so ReInit calls it
 * before loading again. FightingCapacityData is a separate holder of type, win and battle counts,
 * updated one field at a time.
 */
using System;
using System.Xml;
using System.Collections.Generic;
using selneRo.Generic.Assets.Scripts.Utility;
using UnityEngine;
using selneRo.DataManager;
using xGameUtility;
using xGameUtility.Helper;
using String = System.String;


namespace selneRo.Project.Assets.Scripts.DataManager.Char
{
    public class CharManager : TSingleton<CharManager>, IDisposable
    {
        private Dictionary<int, CharData> _chatIconDic;
        private bool m_bInitCharIcon = false;
        private Dictionary<int, CharLevel> _charLevelDic;
        private bool m_bInitCharLevel = false;

        public CharManager()
        {
            _chatIconDic = new Dictionary<int, CharData>();
            initIconData();
            _charLevelDic = new Dictionary<int, CharLevel>();
            InitCharLevelData();
        }

        /// <summary>
        /// Exposes the live dictionary, so changes made by callers affect later lookups.
        /// </summary>
        public Dictionary<int, CharData> ChatIconDic
        {
            get { return _chatIconDic; }
        }

        public Dictionary<int, CharLevel> CharLevelDic
        {
            get { return _charLevelDic; }
        }

        // 清空所有导入数据并重新加载
        public void ReInit()
        {
            Dispose();
            initIconData();
            InitCharLevelData();
        }

        private void initIconData()
        {
            // Guards against a second load, since Dictionary.Add below would throw on the repeated
            // IDs.
            if (m_bInitCharIcon) return;

            XmlNodeList list = AssetFileReader.LoadConfigXmlNodeList("configs/CharIcon", "xml");
            if (list == null)
                return;
            _LoadIconFromXML(list[0]);
        }

        private void _LoadIconFromXML(XmlNode rootNode)
        {
            CharData _obect;
            XmlNode node;
            XmlAttribute att = null;
            XmlNodeList hersRootNode = rootNode.ChildNodes;
            for (int i = 0, imax = hersRootNode.Count; i < imax; i++)
            {
                node = hersRootNode[i];
                att = node.Attributes["ID"];
                int heroID = Convert.ToInt32(att.Value);
                _obect = new CharData();
                // Nodes whose LoadFromXML returns false are left out of the table.
                if (!_obect.LoadFromXML(node))
                    continue;
                // Add throws if two nodes share an ID.
                _chatIconDic.Add(heroID, _obect);
            }
            m_bInitCharIcon = true;
        }

        private void InitCharLevelData()
        {
            if (m_bInitCharLevel) return;

            XmlNodeList list = AssetFileReader.LoadConfigXmlNodeList("configs/CharLevel", "xml");
            if (list == null)
                return;
            _LoadLevelFromXML(list[0]);
        }

        private void _LoadLevelFromXML(XmlNode rootNode)
        {
            CharLevel _obect;
            XmlNode node;
            XmlAttribute att = null;
            XmlNodeList hersRootNode = rootNode.ChildNodes;
            for (int i = 0, imax = hersRootNode.Count; i < imax; i++)
            {
                node = hersRootNode[i];
                att = node.Attributes["ID"];
                int heroID = Convert.ToInt32(att.Value);
                _obect = new CharLevel();
                // Entries whose LoadFromXML reports failure are skipped, and the rest are keyed by
                // the ID read above.
                if (!_obect.LoadFromXML(node))
                    continue;
                _charLevelDic.Add(heroID, _obect);
            }
            m_bInitCharLevel = true;
        }

        /// <summary>
        /// Returns false and leaves _data at its default when the id is absent; the local flag only
        /// mirrors TryGetValue.
        /// </summary>
        public bool GetCharData(int id, out CharData _data)
        {
            bool _ok = true;
            if (!_chatIconDic.TryGetValue(id, out _data))
            {
                _ok = false;
            }
            return _ok;
        }

        public bool GetCharLevel(int id, out CharLevel _data)
        {
            bool _ok = true;
            if (!_charLevelDic.TryGetValue(id, out _data))
            {
                _ok = false;
            }
            return _ok;
        }

        /// <summary>
        /// Resetting both flags is what allows initIconData and InitCharLevelData to load again
        /// afterwards.
        /// </summary>
        public void Dispose()
        {
            m_bInitCharIcon = false;
            m_bInitCharLevel = false;
            _chatIconDic.Clear();
            _charLevelDic.Clear();
        }

    }


    /// <summary>
    /// 战斗力的Data
    /// </summary>
    public class FightingCapacityData
    {
        private Int32 _typeID;
        /// <summary>
        /// 胜利场次
        /// </summary>
        private Int32 _winTimes;
        /// <summary>
        /// 总的战斗场数
        /// </summary>
        private Int32 _battleTimes;


        public Int32 typeID
        {
            get { return _typeID; }
        }

        public Int32 winTimes
        {
            get { return _winTimes; }
        }

        public Int32 battleTimes
        {
            get { return _battleTimes; }
        }

        /// <summary>
        /// Sets exactly one counter, chosen by type, to the given value; a value outside the enum
        /// matches no case and changes nothing.
        /// </summary>
        public void UpdateInfo(UpdateType type, Int32 value)
        {
            switch (type)
            {
                case UpdateType.battleTimes:
                    this._battleTimes = value;
                    break;
                case UpdateType.typeid:
                    this._typeID = value;
                    break;
                case UpdateType.winTimes:
                    this._winTimes = value;
                    break;
            }
        }

        /// <summary>
        /// Values start at 1, so a cast 0 matches no case in UpdateInfo.
        /// </summary>
        public enum UpdateType
        {
            /// <summary>
            /// 类型ID
            /// </summary>
            typeid = 1,
            /// <summary>
            /// 获胜次数
            /// </summary>
            winTimes = 2,
            /// <summary>
            /// 总的战斗次数。
            /// </summary>
            battleTimes = 3,
        }

    }
}
