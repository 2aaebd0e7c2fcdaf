/*
 * Builds one charge reward entry from an XML node. ID, Name, Icon and Amount are read through
 * XMLDataHelper.Parse, with 0 or an empty string as the default. The Item field is a '|'-separated
 * run of alternating item IDs and counts, and it is parsed into a dictionary keyed by item ID.
 * AwardItem hands out that same dictionary instance, so any change a caller makes to it is seen by
 * every holder of this entry.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using xGameUtility.Helper;
using xGameUtility;
using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.Generic.Assets.Scripts.Utility;
namespace selneRo.DataManager.RewardData
{
    public class ChargeAwardData
    {
        private Dictionary<int, int> mAwardsDic = new Dictionary<int, int>();

        public ChargeAwardData(XmlNode rootNode)
        {
            ID = (int) XMLDataHelper.Parse(rootNode, "ID", 0);

            Name = (string) XMLDataHelper.Parse(rootNode, "Name", string.Empty);

            Icon = (string) XMLDataHelper.Parse(rootNode, "Icon", string.Empty);

            Amount = (int) XMLDataHelper.Parse(rootNode, "Amount", 0);

            string strAward = (string) XMLDataHelper.Parse(rootNode, "Item", string.Empty);

            InitAwardsDic(strAward);
        }

        public int ID { get; private set; }

        public string Name { get; private set; }

        public string Icon { get; private set; }

        public int Amount { get; private set; }

        public Dictionary<int, int> AwardItem
        { 
            get
            {
                return mAwardsDic;
            }
        }

        /// <summary>
        /// Fields pair up as id|count, so "101|2|205|1" yields {101: 2, 205: 1}. A pair where
        /// either part fails int.TryParse is dropped, and a repeated ID keeps the count from its
        /// last pair.
        /// </summary>
        private void InitAwardsDic(string strAward)
        {
            // The check is an exact match. A string of spaces still goes through Split and gives a
            // single field, so the loop adds nothing.
            if (strAward == string.Empty)
            {
                return;
            }
            mAwardsDic.Clear();



            string[] strMonsterID = strAward.Split('|');

            for (int i = 0, imax = strMonsterID.Length; i + 1 < imax; i += 2)
            {
                int itemid = 0;
                int itemcount = 0;
                bool isSp = int.TryParse(strMonsterID[i], out itemid);
                // With an odd number of fields the last unpaired field is skipped by the loop
                // condition.
                bool isSp2 = int.TryParse(strMonsterID[i + 1], out itemcount);

                if (isSp == true)
                {
                    if (isSp2 == true)
                    {
                        if (mAwardsDic.ContainsKey(itemid) == true)
                        {
                            mAwardsDic[itemid] = itemcount;
                        }
                        else
                        {
                            mAwardsDic.Add(itemid, itemcount);
                        }
                    }
                }
            }

        }
    }


}
