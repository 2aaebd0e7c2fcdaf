/*
 * Builds one hero talent from the attributes of a config XML node. It turns the pipe-separated
 * AttributeModifier text into a list of integers and the numeric IsOpen value into a bool.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using selneRo.Project.Assets.Scripts.Prop.GameProp;
using xGameUtility.Helper;

namespace selneRo.DataManager.Talent
{
	public class TalentData
	{
		public TalentData(XmlNode node)
		{
			HeroID = XMLDataHelper.Parse(node, "HeroId", 0);
			TalentID = XMLDataHelper.Parse(node, "TalentId", 0);
            Position = XMLDataHelper.Parse(node, "Position", 0);
			Icon = XMLDataHelper.Parse(node, "Icon", string.Empty);
			Condition = XMLDataHelper.Parse(node, "Condition", 0);
			string AttributeModifier = XMLDataHelper.Parse(node, "AttributeModifier", string.Empty);
			_GetAttributeModifierList(AttributeModifier);
			DepleteItemID = XMLDataHelper.Parse(node, "DepleteItemId", 0);
			DepleteCount = XMLDataHelper.Parse(node, "DepleteCount", 0);
            Cluster = XMLDataHelper.Parse(node, "Cluster", 0);
            iIsOpen = XMLDataHelper.Parse(node, "IsOpen", 0);
            // Any IsOpen value above 0 opens the talent, while 0 and negative values leave it
            // closed.
            IsOpen = ((iIsOpen <= 0) ? 0 : 1) != 0;
		}

		#region ==========属性定义==========

		public int HeroID { get; private set; }
	    public int TalentID { get; private set; }//天赋ID
		/// <summary>
		/// Name and Description are not read from the node. They stay null until a caller sets
		/// them.
		/// </summary>
		public string Name { get; set; }//天赋名称
		public string Description { get; set; }//天赋描述
        public int Position { get; private set; }////天赋显示位置
		public string Icon { get; private set; }//天赋图标
		public int Condition { get; private set; }//天赋激活条件-英雄等级
		public List<int> AttributeModifierList { get { return mAttributeModifierList; } }
		public int DepleteItemID { get; private set; }//学习天赋需消耗道具
        public int DepleteCount { get; private set; }//学习天赋需消耗道具数量（默认为1）
        public int Cluster { get; private set; }//属性天赋关联（每个分类只能激活一个属性天赋
        private int iIsOpen;
		public bool IsOpen { get; private set; }//是否开启
		#endregion

		private void _GetAttributeModifierList(string attributeModifier)
		{
			// Empty text leaves the list empty. Example: "2001|x|15" gives [2001, 15], because
			// pieces that fail int.TryParse are dropped.
			if (attributeModifier.CompareTo(string.Empty) != 0)
			{
				mAttributeModifierList.Clear();
				string[] arrayAttributeModifier = attributeModifier.Split('|');
				for (int i = 0,length = arrayAttributeModifier.Length; i < length; i++)
				{	
					int result = 0;
					if (int.TryParse(arrayAttributeModifier[i], out result))
					{
						mAttributeModifierList.Add(result);
                    }
                }
			}
		}
		/// <summary>
		/// Initialised at declaration, which runs before the constructor body calls the parser.
		/// </summary>
		private List<int> mAttributeModifierList = new List<int>();
	}
}
