/*
 * Holds one corps level read from an XML node: the level number, its icon name and the inclusive
 * Min/Max value range that CorpsDataManager uses to map a value to a level.
 */
using System;
using System.Xml;
namespace selneRo.DataManager.Corps
{
	public class CorpsData
	{
		public int level
		{
			get;
			private set;
		}

		public string levelIcon
		{
			get;
			private set;
		}

		public int minLimitation
		{
			get;
			private set;
		}

		public int maxLimitation
		{
			get;
			private set;
		}

		/// <summary>
		/// Each of the four attributes must be present, because a missing one makes the attribute
		/// indexer return null and the .Value read throw.
		/// </summary>
		public CorpsData(XmlNode node)
		{
			this.level = Convert.ToInt32(node.Attributes["Level"].Value);
			this.levelIcon = node.Attributes["LevelIcon"].Value.ToString();
			this.minLimitation = Convert.ToInt32(node.Attributes["Min"].Value);
			this.maxLimitation = Convert.ToInt32(node.Attributes["Max"].Value);
		}
	}
}
