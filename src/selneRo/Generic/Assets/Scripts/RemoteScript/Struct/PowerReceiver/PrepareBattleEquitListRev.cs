/*
 * Decodes the server's recommended-equipment lists into a dictionary keyed by
 * PrepareBattleRecomendType, then passes that dictionary to PrepareBattleManager in Invoke. Read
 * walks a byte count of groups. Each group has a byte server type, a short entry count and, for
 * each entry, a hero id followed by six item ints. The server type is mapped through
 * GetTypeBySerMapId before a group is stored. Invoke hands the filled dictionary to
 * InitPrepareBattleData.
 */
using System;
using System.Collections.Generic;
using selneRo.Project.Assets.Scripts.RemoteScript;
using xGameUtility;
using selneRo.GameLogic.UILogic;
using selneRo.Project.UIScript;

namespace selneRo.Generic.Assets.Scripts.RemoteScript.Struct.PowerReceiver
{
    class PrepareBattleEquitListRev : IReceriver
    {
        /// <summary>
        /// Keyed by the mapped type. When two groups map to the same type, only the first group's
        /// list is kept, because the add is skipped for a key that is already present.
        /// </summary>
        private Dictionary<PrepareBattleRecomendType, List<PrepareBattleRecommendEquipment>> PrepareBattleRecommentEquipments = new Dictionary<PrepareBattleRecomendType, List<PrepareBattleRecommendEquipment>>();

        private PrepareBattleRecomendType type;
        private int serType;

        public PrepareBattleEquitListRev()
        {
        }

        public bool Read(BaseStructRev mRev)
        {
            try
            {
                // The group count is a single byte, so one message can carry at most 255 groups.
                int length = mRev.ReadByte();
                for (int i = 0; i < length; i++)
                {
                    List<PrepareBattleRecommendEquipment> pbrecomments = new List<PrepareBattleRecommendEquipment>();
                    serType = mRev.ReadByte();
                    int  segmengtLength = mRev.ReadShort();
                    for (int j = 0; j < segmengtLength; j++)
                    {
                        PrepareBattleRecommendEquipment pbrecomment = new PrepareBattleRecommendEquipment();

                        // Each entry is exactly seven ints: the hero id, then BagItems slots 0 to
                        // 5 in order. The order of these reads is the layout of the record.
                        pbrecomment.HeroId = mRev.ReadInt();
                        pbrecomment.BagItems[0] = mRev.ReadInt();
                        pbrecomment.BagItems[1] = mRev.ReadInt();
                        pbrecomment.BagItems[2] = mRev.ReadInt();
                        pbrecomment.BagItems[3] = mRev.ReadInt();
                        pbrecomment.BagItems[4] = mRev.ReadInt();
                        pbrecomment.BagItems[5] = mRev.ReadInt();

                        pbrecomments.Add(pbrecomment);
                    }

                    // Mapping happens after the entries are read, so the whole group is consumed
                    // from the stream even when its list is later dropped as a duplicate.
                    type = TSingleton<PrepareBattleManager>.GetInstance().GetTypeBySerMapId(serType);
                    if (!PrepareBattleRecommentEquipments.ContainsKey(type))
                        PrepareBattleRecommentEquipments.Add(type , pbrecomments);
                }
            }
            catch (Exception ex)
            {
                // Any read exception is reported here and Read returns false. Groups added before
                // the failure stay in the dictionary.
                ConnectProtocoolHelper.ReadError(this, ex);
                return false;
            }
            return true;
        }

        public void Invoke()
        {
            TSingleton<PrepareBattleManager>.GetInstance().InitPrepareBattleData(PrepareBattleRecommentEquipments);
        }

        public bool ShouldInvoke()
        {
            return true;
        }
    }
}
