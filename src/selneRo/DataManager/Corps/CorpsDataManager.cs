/*
 * Loads the corps level table once from the "configs/Corps" XML into a dictionary keyed by level,
 * then answers lookups by level or by value. The constructor runs the load, so creating the
 * singleton loads the table. Value lookups test each level's inclusive Min/Max range.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using selneRo.Generic.Assets.Scripts.Utility;
using xGameUtility;
namespace selneRo.DataManager.Corps
{
	public class CorpsDataManager : TSingleton<CorpsDataManager>, IDisposable
	{
		private bool mInit;

		private Dictionary<int, CorpsData> mCorpsDataDic = new Dictionary<int, CorpsData>();

		public CorpsDataManager()
		{
			this.Init();
		}

		public CorpsData GetCorpsDataByLevel(int level)
		{
			if (this.mCorpsDataDic.ContainsKey(level))
			{
				return this.mCorpsDataDic[level];
			}
			return null;
		}

		/// <summary>
		/// Scans every entry without stopping, so when ranges overlap the last match in dictionary
		/// order wins; for example, value 150 with a 100–199 row gives that row's level. It returns
		/// 0 when nothing matches, and stored levels are always above 0.
		/// </summary>
		public int GetCorpsLevelByValue(int value)
		{
			int result = 0;
			if (this.mCorpsDataDic != null)
			{
				foreach (CorpsData current in this.mCorpsDataDic.Values)
				{
					if (current != null && value >= current.minLimitation && value <= current.maxLimitation)
					{
						result = current.level;
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Returns the first matching row instead of the last, so with overlapping ranges this can
		/// disagree with GetCorpsLevelByValue.
		/// </summary>
		public CorpsData GetCorpsDataByValue(int value)
		{
			if (this.mCorpsDataDic != null)
			{
				foreach (CorpsData current in this.mCorpsDataDic.Values)
				{
					if (current != null && value >= current.minLimitation && value <= current.maxLimitation)
					{
						return current;
					}
				}
			}
			return null;
		}

		public string GetLevelIcon(int level)
		{
			CorpsData corpsDataByLevel = this.GetCorpsDataByLevel(level);
			return (corpsDataByLevel == null) ? string.Empty : corpsDataByLevel.levelIcon;
		}

		private void Init()
		{
			if (this.mInit)
			{
				return;
			}
			XmlNodeList xmlNodeList = AssetFileReader.LoadConfigXmlNodeList("configs/Corps", "xml");
			// A missing config leaves mInit false and the dictionary empty, so every lookup
			// returns null, 0 or an empty icon.
			if (xmlNodeList == null)
			{
				return;
			}
			// Only the first returned node is treated as the root whose children are the level
			// rows.
			this.LoadFromXML(xmlNodeList[0]);
		}

		private void LoadFromXML(XmlNode rootNode)
		{
			XmlNodeList childNodes = rootNode.ChildNodes;
			for (int i = 0; i < childNodes.Count; i++)
			{
				if (childNodes[i].Attributes["Level"] != null)
				{
					int key = Convert.ToInt32(childNodes[i].Attributes["Level"].Value);
					// Rows with Level 0 or below are skipped, and a repeated Level makes
					// Dictionary.Add throw.
					if (key > 0)
					{
						CorpsData value = new CorpsData(childNodes[i]);
						this.mCorpsDataDic.Add(key, value);
					}
				}
			}
			this.mInit = true;
		}

		public void Dispose()
		{
			// mInit stays true, so Init would not reload after this.
			this.mCorpsDataDic.Clear();
		}
	}
}
