/*
 * Serializable row describing one map resource area: its ID, its map, a radius, and cooldown,
 * reset and interval times plus a percentage, all filled from the attributes of one XML node.
 */
using System;
using System.Xml;
using xGameUtility.Helper;
namespace selneRo.Project.Assets.Scripts.DataManager.DomainResource
{
	[Serializable]
	public class DomainResourceData
	{
		public int ID
		{
			get;
			private set;
		}

		public int MapID
		{
			get;
			private set;
		}

		public float Radius
		{
			get;
			private set;
		}

		public float CDTime
		{
			get;
			private set;
		}

		public float ResetTime
		{
			get;
			private set;
		}

		public float IntervalTime
		{
			get;
			private set;
		}

		public float Percentage
		{
			get;
			private set;
		}

		/// <summary>
		/// Each attribute is read through XMLDataHelper.Parse with 0 or 0f as the default argument,
		/// and the float reads are cast to float. IntervalTime comes from the attribute named
		/// "Interval".
		/// </summary>
		public DomainResourceData(XmlNode node)
		{
			this.ID = XMLDataHelper.Parse(node, "ID", 0);
			this.MapID = XMLDataHelper.Parse(node, "MapID", 0);
			this.Radius = (float)XMLDataHelper.Parse(node, "Radius", 0f);
			this.CDTime = (float)XMLDataHelper.Parse(node, "CDTime", 0f);
			this.ResetTime = (float)XMLDataHelper.Parse(node, "ResetTime", 0f);
			this.IntervalTime = (float)XMLDataHelper.Parse(node, "Interval", 0f);
			this.Percentage = (float)XMLDataHelper.Parse(node, "Percentage", 0f);
		}
	}
}
