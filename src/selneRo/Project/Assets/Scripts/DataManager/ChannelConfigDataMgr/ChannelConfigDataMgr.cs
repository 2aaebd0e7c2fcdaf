/*
 * Answers whether a channel ID is listed under a feature type in ChannelConfig.xml from the
 * streaming assets. Each child of the root with a Type attribute becomes a set of the Id
 * attributes of its own children, stored as a dictionary whose values are all 1. The constants are
 * the type names callers pass to IsInDict.
 */
using System;
using System.Xml;
using System.Collections.Generic;

namespace selneRo.Project.Assets.Scripts.DataManager.ChannelConfigDataMgr
{
	public class ChannelConfigDataMgr : xGameUtility.TSingleton<ChannelConfigDataMgr>, IDisposable
	{
		public const string strKeyShowLogout = "ShowLogout";                            //是否支持登出
		public const string strKeyShowUserCenter = "ShowUserCenter";                    //是否支持用户中心
		public const string strKeyNoLogoutFun = "NoLogoutFun";                          //账号切换是否直接重启
		public const string strKeySubmitExtendData = "SubmitExtendData";                //是否传入扩展数据
		public const string strKeyNoShowLoginAfterInitFinished = "NoShowLoginAfterInitFinished";//初始化完成之后是否弹启动界面
		public const string strKeyUseGameExit = "UseGameExit";							//进入游戏后是否使用游戏内的退出

		private Dictionary<string, Dictionary<string, int>> m_dictDatas = new Dictionary<string, Dictionary<string, int>> ();

		public ChannelConfigDataMgr()
		{
			_Init();
		}
		
		public void Dispose()
		{
			m_dictDatas.Clear ();
		}

		private void _Init()
		{
			// Skips loading when data is already present, so a populated instance reads the file
			// only once.
			if (m_dictDatas.Count > 0)
				return;

			XmlNodeList nodeList = xGameUtility.FS.loadXmlNodeListFromStreamingAssetsPath ("ChannelConfig.xml");
			if(null == nodeList)
			{
				return;
			}
			
			XmlNodeList tyepNodes = nodeList[0].ChildNodes;
			for(int i=0; i<tyepNodes.Count; ++i)
			{
				XmlAttribute typeAttr = tyepNodes[i].Attributes["Type"];
				if(null != typeAttr)
				{
					string strType = typeAttr.Value;
					Dictionary<string, int> idDict = new Dictionary<string, int>();
					XmlNodeList channelNodes = tyepNodes[i].ChildNodes;
					for(int j=0; j<channelNodes.Count; ++j)
					{
						XmlAttribute idAttr = channelNodes[j].Attributes["Id"];
						if(null != idAttr)
						{
							// Dictionary.Add throws on a repeated Id within one type, and the Add
							// below throws on a repeated Type.
							idDict.Add(idAttr.Value, 1);
						}
					}
					m_dictDatas.Add(strType, idDict);
				}
			}

			global::DevDebug.LogWarning ("ChannelConfigDataMgr:_Init:" + m_dictDatas.Count);
		}
		
		/// <summary>
		/// True only when the type exists and lists this channel; for example,
		/// IsInDict(strKeyShowLogout, id) checks the children of the node whose Type is ShowLogout.
		/// </summary>
		public bool IsInDict(string type, string channelId)
		{
			if (m_dictDatas.ContainsKey (type)) {
				if(m_dictDatas[type].ContainsKey(channelId))
				{
					return true;
				}
			}
			return false;
		}
	}
}
