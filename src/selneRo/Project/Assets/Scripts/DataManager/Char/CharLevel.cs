/*
 * Holds one player-level table row, reading the level from the row's ID attribute and the required
 * experience from its RequireExp attribute.
 */
using System;
using System.Xml;
using selneRo.Generic.Assets.Scripts.Utility;
using xGameUtility;

namespace selneRo.Project.Assets.Scripts.DataManager.Char
{
	public class CharLevel
	{
		public CharLevel()
		{}
        private int _level;
        private int _needExp;

        /// <summary>
        /// 从XML文件中 加载 玩家等级数据
        /// </summary>
        /// <param name="node"></param>
        /// <returns></returns>
        public bool LoadFromXML(XmlNode node)
        {
            if (node.Attributes["ID"] == null)
                return false;
            _level = Convert.ToInt32(node.Attributes["ID"].Value);
            // With ID present but RequireExp missing, this line throws after _level is already
            // set; a non-numeric value also makes Convert.ToInt32 throw.
            _needExp = Convert.ToInt32(node.Attributes["RequireExp"].Value);
            return true;
        }


        public int level
        {
            get { return _level; }
        }

        public int needExp
        {
            get { return _needExp; }
        }
	}
}
