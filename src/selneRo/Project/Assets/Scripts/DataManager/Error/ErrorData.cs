/*
 * One error message row read from XML, holding its numeric code and its display text.
 */
using System;
using System.Xml;
using xGameUtility.Helper;
namespace selneRo.Project.Assets.Scripts.DataManager.Error
{
	public class ErrorData
	{
		public int ErrorCode
		{
			get;
			private set;
		}

		public string ErrorDesc
		{
			get;
			private set;
		}

		public ErrorData(XmlNode node)
		{
			this.ErrorCode = XMLDataHelper.Parse(node, "ID", 0);
			this.ErrorDesc = XMLDataHelper.Parse(node, "Contents", string.Empty);
			// Turns each two-character sequence of a backslash and n in the text into a real line
			// break, so "a\nb" shows as two lines.
			this.ErrorDesc = this.ErrorDesc.Replace("\\n", "\n");
		}
	}
}
