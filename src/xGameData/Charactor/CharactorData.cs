using System;
using System.Collections.Generic;

namespace xGameData.Charactor
{
    /// <summary>
    /// Static data every actor kind shares: its role id, ranges, effect scale, and the list of key
    /// extra data (skill ids for heroes, effect ids for AI objects).
    /// </summary>
    public class CharactorData
    {
        public int RoleID { get; set; }
        public float AttackRange { get; set; }
        public float SightRange { get; set; }
        public float SelectTargetRange { get; set; }
        public float EffectScale { get; set; }

        // The key extra data, in table order.
        public List<int> KeyExtraData { get; set; }

        public CharactorData(int iRoleID)
        {
            RoleID = iRoleID;
            EffectScale = 1.0f;
            KeyExtraData = new List<int>();
        }

        public int ExtraDataCount
        {
            get { return KeyExtraData.Count; }
        }

        /// <summary>
        /// The key extra datum at index, or -1 when there is none.
        /// </summary>
        public int GetExtraDataByIndex(int index)
        {
            if (index < 0 || index >= KeyExtraData.Count)
            {
                return -1;
            }
            return KeyExtraData[index];
        }

        /// <summary>
        /// Adds to result, in order, every key extra datum fun accepts.
        /// </summary>
        public void GetKeyExtraDataByFun(Func<int, bool> fun, List<int> result)
        {
            if (fun == null || result == null)
            {
                return;
            }
            for (int i = 0; i < KeyExtraData.Count; i++)
            {
                if (fun(KeyExtraData[i]))
                {
                    result.Add(KeyExtraData[i]);
                }
            }
        }
    }
}
