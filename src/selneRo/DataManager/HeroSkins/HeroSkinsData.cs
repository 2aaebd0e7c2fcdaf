using System;
using System.Collections.Generic;
using System.Xml;
using xGameUtility.Helper;

namespace selneRo.DataManager.HeroSkins
{
    /// <summary>
    /// One row of configs/Skins: the hero a skin dresses, its model, the skills and voices it
    /// brings. SkinType 1 marks a hero's default skin.
    /// </summary>
    public class HeroSkinsData
    {
        public int ID { get; set; }
        public int HeroID { get; set; }
        public int SkinType { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public string HeroModel { get; set; }

        /// <summary>
        /// Skills the skin puts in place of the hero's; 0 (or an empty list) keeps the hero's own.
        /// </summary>
        public int AttackSkill { get; set; }
        public int DeadSkill { get; set; }
        public int PositiveSkill { get; set; }
        public List<int> HeroSkill { get; set; }

        /// <summary>
        /// Audio ids.
        /// </summary>
        public List<int> StandVoiceList { get; set; }
        public List<int> MoveVoiceList { get; set; }
        public int AppearVoice { get; set; }
        public int KillVoice { get; set; }
        public int SelectVoice { get; set; }

        /// <summary>
        /// Effect shown on the hero in battle, -1 for none.
        /// </summary>
        public int CommonEffect { get; set; }

        /// <summary>
        /// Lists are written as ids joined by '|', for example HeroSkill="21111|21112|21113".
        /// </summary>
        public void LoadFromXML(XmlNode node)
        {
            ID = XMLDataHelper.Parse(node, "Id", 0);
            HeroID = XMLDataHelper.Parse(node, "HeroID", 0);
            SkinType = XMLDataHelper.Parse(node, "SkinType", 0);
            Name = XMLDataHelper.Parse(node, "Name", string.Empty);
            Description = XMLDataHelper.Parse(node, "Des", string.Empty);
            HeroModel = XMLDataHelper.Parse(node, "HeroModel", string.Empty);
            AttackSkill = XMLDataHelper.Parse(node, "AttackSkill", 0);
            DeadSkill = XMLDataHelper.Parse(node, "DeadSkill", 0);
            PositiveSkill = XMLDataHelper.Parse(node, "PositiveSkill", 0);
            HeroSkill = _ParseList(XMLDataHelper.Parse(node, "HeroSkill", string.Empty));
            StandVoiceList = _ParseList(XMLDataHelper.Parse(node, "StandVoice", string.Empty));
            MoveVoiceList = _ParseList(XMLDataHelper.Parse(node, "MoveVoice", string.Empty));
            AppearVoice = XMLDataHelper.Parse(node, "AppearVoice", 0);
            KillVoice = XMLDataHelper.Parse(node, "KillVoice", 0);
            SelectVoice = XMLDataHelper.Parse(node, "SelectVoice", 0);
            CommonEffect = XMLDataHelper.Parse(node, "CommonEffect", -1);
        }

        private static List<int> _ParseList(string str)
        {
            List<int> list = new List<int>();
            string[] items = str.Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
            for (int i = 0; i < items.Length; i++)
            {
                int value;
                if (int.TryParse(items[i].Trim(), out value))
                {
                    list.Add(value);
                }
            }
            return list;
        }
    }
}
