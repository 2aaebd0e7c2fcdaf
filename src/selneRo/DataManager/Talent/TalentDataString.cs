/*
 * Holds one talent's localized name and description from an XML row; TalentDataManager copies Name
 * and Des onto the matching TalentData while it builds its ability table.
 */
using System.Xml;

using xGameUtility.Helper;

using selneRo;

namespace selneRo.DataManager.Talent 
{
	/// <summary>
	/// One row of the per-language talent string table; missing attributes default to 0 or empty.
	/// </summary>
	public class TalentDataString
	{
		public TalentDataString(XmlNode node)
		{
            HeroID = XMLDataHelper.Parse(node, "HeroId", 0);
			// TalentDataManager keys these entries by the row's TalentId attribute, not by this
			// parsed value, and skips rows that lack it.
			TalentID = XMLDataHelper.Parse(node, "TalentId", 0);
			Name = XMLDataHelper.Parse(node, "Name", string.Empty);
			Des = XMLDataHelper.Parse(node, "Des", string.Empty);
		}
		#region Property
		public int HeroID 
        { 
            get; 
            set; 
        }
		public int TalentID
        { 
            get; 
            set; 
        }

		public string Name 
        { 
            get; 
            set; 
        }
		
		public string Des 
        { 
            get; 
            set; 
        }
		
		#endregion
	}
}
