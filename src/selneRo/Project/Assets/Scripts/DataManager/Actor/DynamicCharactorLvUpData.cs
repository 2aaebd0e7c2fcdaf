using System;
using System.Xml;
using xGameData.Charactor.ConcreteCharactor.DynamicCharactor;

namespace selneRo.Project.Assets.Scripts.DataManager.Actor
{
    /// <summary>
    /// One row of a growth table: how much each value grows per level, read from the same
    /// attributes as the base values, and the highest level the growth applies to (MaxLevel).
    /// </summary>
    public class DynamicCharactorLvUpData : DynamicCharactorCombatData
    {
        public int iMaxLevel;

        public DynamicCharactorLvUpData(XmlNode node)
            : base(node)
        {
            XmlAttribute attr = node.Attributes["MaxLevel"];
            if (attr != null)
            {
                iMaxLevel = Convert.ToInt32(attr.Value);
            }
        }
    }
}
