/*
 * Loads the current language's notice XML into a table from error code to message, once per Init,
 * and exposes lookup by code. ReInit clears the table and loads it again.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using selneRo.Generic.Assets.Scripts.Utility;
using xGameUtility;
namespace selneRo.Project.Assets.Scripts.DataManager.Error
{
	public class ErrorManager : TSingleton<ErrorManager>, IDisposable
	{
		private bool m_bInit;

		private Dictionary<int, ErrorData> m_dicAllData = new Dictionary<int, ErrorData>();

		public ErrorManager()
		{
			this.Init();
		}

		public bool Init()
		{
			if (this.m_bInit)
			{
				return true;
			}
			// The path depends on the current language name; for example, "en" gives
			// "configs/en/Notice_en".
			string curLanguageName = TSingleton<LanguageManager>.GetInstance().GetCurLanguageName();
			XmlNodeList xmlNodeList = AssetFileReader.LoadConfigXmlNodeList("configs/" + curLanguageName + "/Notice_" + curLanguageName, "xml");
			if (xmlNodeList == null)
			{
				// On failure m_bInit stays false, so a later Init or ReInit tries the load again.
				return false;
			}
			return this._LoadFromXML(xmlNodeList[0]);
		}

		/// <summary>
		/// Dispose resets m_bInit, and Init needs that reset to reload instead of returning early.
		/// </summary>
		public bool ReInit()
		{
			this.Dispose();
			return this.Init();
		}

		/// <summary>
		/// When the code is absent, this returns false and data is null.
		/// </summary>
		public bool GetData(int id, out ErrorData data)
		{
			return this.m_dicAllData.TryGetValue(id, out data);
		}

		public void Dispose()
		{
			this.m_dicAllData.Clear();
			this.m_bInit = false;
		}

		private bool _LoadFromXML(XmlNode rootNode)
		{
			XmlNodeList childNodes = rootNode.ChildNodes;
			for (int i = 0; i < childNodes.Count; i++)
			{
				// Rows without an ID are skipped, and a repeated ID makes Dictionary.Add throw.
				if (childNodes[i].Attributes["ID"] != null)
				{
					int key = Convert.ToInt32(childNodes[i].Attributes["ID"].Value);
					ErrorData value = new ErrorData(childNodes[i]);
					this.m_dicAllData.Add(key, value);
				}
			}
			this.m_bInit = true;
			return true;
		}

		/// <summary>
		/// Writes every code and its text to the debug log.
		/// </summary>
		private void _LogAllData()
		{
			foreach (KeyValuePair<int, ErrorData> errorEntry in this.m_dicAllData)
			{
				DevDebug.Log(string.Format("ErrorManager {0} has total level {1}", errorEntry.Key, errorEntry.Value.ErrorDesc));
			}
		}
	}
}
