/*
 * Holds a lower and upper bound for one data type, read from the Type, min and max attributes of
 * an XML node. The setters are private, so LoadFromXML is the only way these values change after
 * construction.
 */
using System;
using UnityEngine;
using xGameUtility.Helper;
using selneRo.Generic.Assets.Scripts.Utility;
using System.Xml;
using selneRo.DataManager.BattleNotice;

namespace selneRo.Project.Assets.Scripts.DataManager.CharactorData
{
    /// <summary>
    /// Min and max bounds for one data type; missing attributes give 0.
    /// </summary>
    public class CHaractorDataStrict
    {
        public CHaractorDataStrict()
        { }

        public int DataType
        { get; private set; }
        public int MinValue
        { get; private set; }
        public int MaxValue
        { get; private set; }

        public bool LoadFromXML(XmlNode node)
        {
            // A null node reports failure and leaves the values from any earlier load in place.
            if (node == null)
            {
                return false;
            }
            this.DataType = XMLDataHelper.Parse(node, "Type", 0);
            this.MinValue = XMLDataHelper.Parse(node, "min", 0);
            this.MaxValue = XMLDataHelper.Parse(node, "max", 0);
            return true;
        }
    }
}
