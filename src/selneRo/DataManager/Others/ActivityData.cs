/*
 * Holds one activity entry (title, content, open flag and display sequence), read from one XML
 * node by the XmlData base and keyed by "ID".
 */
using selneRo.Project.Assets.Scripts.Prop.GameProp;
using System.Xml;

namespace selneRo.DataManager.Others
{
	/// <summary>
	/// 活动信息数据
	/// </summary>
	public class ActivityData : XmlData
	{
		public ActivityData()
		{
			
		}

		/// <summary>
		/// 活动ID
		/// </summary>
		public int ID
		{
			get;
			private set;
		}

		/// <summary>
		/// Title【标题】
		/// </summary>
		public string Title
		{
			get;
			private set;
		}

		/// <summary>
		/// Content【内容】
		/// </summary>
		public string Content
		{
			get;
			private set;
		}

		/// <summary>
		/// OpenState【开启状态】
		/// </summary>
		public bool OpenState
		{
			get;
			private set;
		}

		/// <summary>
		/// 后台配置，开启链接的顺序
		/// </summary>
		public int Sequence
		{
			get;
			private set;
		}


		
		protected override string MainKeyName
		{
			get
			{
				return "ID";
			}
		}

		protected override bool LoadAttributesFromXMLNode(XmlNode node)
		{
			ID = xGameUtility.Helper.XMLDataHelper.Parse(node, "ID", 1);
			Title = xGameUtility.Helper.XMLDataHelper.Parse(node, "Title", string.Empty);
			Content = xGameUtility.Helper.XMLDataHelper.Parse(node, "Content", string.Empty);
			// OpenState is true only when the attribute parses to 1. A missing attribute falls
			// back to 1 and so counts as open, while 0 or 2 both give false.
			OpenState = 1 == xGameUtility.Helper.XMLDataHelper.Parse(node, "OpenState", 1);
			// Like ID, Sequence falls back to 1 when absent.
			Sequence = xGameUtility.Helper.XMLDataHelper.Parse(node, "Sequence", 1);
			return true;
		}

	}
}
