/*
 * Finds which gem levels can be batch-fused from the player's unequipped gems, and applies the
 * server's answer to a batch fusion request. CheckBatchFusion collects the gems and groups them by
 * SpellLevel. It then runs one GemBatchFusionInfo per allowed target level and sets
 * batchFusionNotifier to whether any of them can produce a gem. RequestBatchFusion remembers the
 * target level and sends it. OnServerNotifyBatchFusionResult then removes the spent gems, adds the
 * new ones through InscriptionSystem, counts them in newGemsDict and raises onBatchFusionResult
 * with that level. SetValidBatchFusionLevel has to be called first, since levels not in its list
 * are skipped.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using xGameUtility;
using selneRo.GameLogic.Helper;
using selneRo.GameLogic.UILogic;
using selneRo.GameLogic.Others.Config;
using static selneRo.GameLogic.Others.Config.ConfigDefine;
using selneRo.Project.Assets.Scripts.Prop.GameProp.ConcreteProp;

namespace selneRo.GameLogic.Others.InscriptionSystem
{
    /// <summary>
    /// 铭刻合成管理器
    /// </summary>
    public class GemFusionMgr : System.IDisposable
    {
        /// <summary>
        /// Target level of the request in flight; set by RequestBatchFusion, then read and reset to
        /// 0 when the server answers.
        /// </summary>
        private int mTempBatchFusionLevel;
        private List<int> mBatchFusionValidLevelList = new List<int>();
        private List<InscriptionItem> mAllGemList = new List<InscriptionItem>();
        private Dictionary<int, List<InscriptionItem>> mGemsLvDict = new Dictionary<int, List<InscriptionItem>>();
        /// <summary>
        /// Slot i holds the info for target level i + 1, so only levels 1 to 5 exist; slots are
        /// created lazily.
        /// </summary>
        private GemBatchFusionInfo[] mBatchFusionInfoArray = new GemBatchFusionInfo[5];
        private TSimpleNotifier<bool> mBatchNotifier = new TSimpleNotifier<bool>(false);
        /// <summary>
        /// Item ID mapped to how many gems of that item the last successful batch fusion produced.
        /// </summary>
        private Dictionary<int, int> mNewGemsDict = new Dictionary<int, int>();

        /// <summary>
        /// Clears the grouping, each info's results and the allowed levels; the info objects and
        /// event subscribers stay.
        /// </summary>
        public void Dispose()
        {
            mGemsLvDict.Clear();
            ClearBatchFusionInfo();
            mBatchFusionValidLevelList.Clear();
        }

        #region batch fusion
        public event UnityEngine.Events.UnityAction<int> onBatchFusionResult;
        public TSimpleNotifier<bool> batchFusionNotifier
        {
            get
            {
                return mBatchNotifier;
            }
        }

        public Dictionary<int, int> newGemsDict
        {
            get
            {
                return mNewGemsDict;
            }
        }

        /// <summary>
        /// Maps a level to slot level - 1; a level outside 1..5 gives null, and with bCreate false
        /// an unfilled slot also gives null.
        /// </summary>
        public GemBatchFusionInfo GetBatchFusionInfoByLevel(int level, bool bCreate)
        {
            if (mBatchFusionInfoArray != null && level <= mBatchFusionInfoArray.Length && level > 0)
            {
                if (bCreate && mBatchFusionInfoArray[level - 1] == null)
                {
                    mBatchFusionInfoArray[level - 1] = new GemBatchFusionInfo(level);
                }
                return mBatchFusionInfoArray[level - 1];
            }
            return null;
        }

        /// <summary>
        /// Replaces the allowed target levels; duplicates are kept but do not change any check.
        /// </summary>
        public void SetValidBatchFusionLevel(int[] levels)
        {
            mBatchFusionValidLevelList.Clear();
            mBatchFusionValidLevelList.AddRange(levels);
        }

        /// <summary>
        /// Adds count onto the item's total, e.g. two new gems with the same itemID leave a value
        /// of 2.
        /// </summary>
        private void UpdateNewGemsDict(int itemID, int count)
        {
            if (!mNewGemsDict.ContainsKey(itemID))
            {
                mNewGemsDict.Add(itemID, count);
            }
            else
            {
                mNewGemsDict[itemID] += count;
            }
        }

        public void RequestBatchFusion(int newLevel)
        {
            // Stored because the reply handler reports this level through onBatchFusionResult.
            mTempBatchFusionLevel = newLevel;
            TSingleton<selneRo.Project.Assets.Scripts.RemoteScript.NetManager>.GetInstance().SendToSeverMainProtcol((byte)selneRo.Project.Assets.Scripts.RemoteScript.EPlayerSubProtcol.GEM_FUSION_BATCH, new object[] { (short)newLevel });
        }

        /// <summary>
        /// 批量合成成功
        /// </summary>
        /// <param name="result"></param>
        /// <param name="list"></param>
        /// <param name="costList"></param>
        internal void OnServerNotifyBatchFusionResult(int result, List<selneRo.RemoteScript.Struct.Inscription.Receive.GemIDParam> list, List<int> costList)
        {
            // Cleared even on failure, so newGemsDict is empty after an error reply.
            mNewGemsDict.Clear();
            if (result != 0)
            {
                TSingleton<UILogicManager>.GetInstance().ShowErrorMessage(result);
            }
            else
            {
                // costList holds instance IDs of the consumed gems; each is looked up and removed
                // from the player.
                if (costList != null)
                {
                    for(int i= 0;i<costList.Count;i++)
                    {
                        InscriptionItem item = TSingleton<InscriptionSystem>.GetInstance().GetInscriptionItemByInstanceID(costList[i]);
                        TSingleton<InscriptionSystem>.GetInstance()._RemoveInscriptionFromPlayer(item);
                    }
                }
                
                //删除原符文
                TSingleton<InscriptionSystem>.GetInstance()._OnNotifyPlayerOwnInscriptionChanged(false);
                //添加新符文
                if (list != null)
                {
                    // Each new gem is added and announced one at a time, with a change
                    // notification raised once per gem.
                    for (int i = 0; i < list.Count; i++)
                    {
                        selneRo.RemoteScript.Struct.Inscription.Receive.GemIDParam data = list[i];
                        UpdateNewGemsDict(data.itemID, 1);

                        InscriptionItem insItem = new InscriptionItem(data.instanceID, data.itemID);
                        TSingleton<InscriptionSystem>.GetInstance()._AddNewInscriptionToPlayer(insItem);
                        TSingleton<InscriptionSystem>.GetInstance()._OnNotifyPlayerOwnInscriptionChanged(true);
                    }
                }
                
                NotifyBatchFusionResult(mTempBatchFusionLevel);
            }
            // Reset on success and failure alike, so a later reply cannot report this level again.
            mTempBatchFusionLevel = 0;
        }

        private void ConsumeBatchFusionGem()
        {
        }

        public void CheckBatchFusion()
        {
            // Only unequipped gems count; any gem with EquipCount above zero is left out.
            mAllGemList.Clear();
            foreach (List<InscriptionItem> list in TSingleton<InscriptionSystem>.GetInstance().ownGemDict.Values)
            {
                if (list != null)
                {
                    for (int i = 0; i < list.Count; i++)
                    {
                        if (list[i].EquipCount > 0)
                        {
                            continue;
                        }
                        mAllGemList.Add(list[i]);
                    }
                }
            }
            // Order matters: the level grouping feeds the per-level infos, whose newCount values
            // then decide the notifier.
            UpdateGemsLvDict(mAllGemList);
            UpdateBatchFusionInfo(mGemsLvDict);
            UpdateBatchFusionState();
        }

        /// <summary>
        /// A null list leaves the previous grouping in place; gems with no ItemData are skipped.
        /// </summary>
        private void UpdateGemsLvDict(List<InscriptionItem> list)
        {
            if (list == null)
            {
                return;
            }
            mGemsLvDict.Clear();
            for (int i = 0; i < list.Count; i++)
            {
                if (list[i] != null)
                {
                    BattleProp propData = list[i].ItemData;
                    if (propData != null)
                    {
                        if (!mGemsLvDict.ContainsKey(propData.SpellLevel))
                        {
                            mGemsLvDict.Add(propData.SpellLevel, new List<InscriptionItem>());
                        }
                        mGemsLvDict[propData.SpellLevel].Add(list[i]);
                    }
                }
            }
        }

        private void UpdateBatchFusionInfo(Dictionary<int, List<InscriptionItem>> dict)
        {
            if (dict == null)
            {
                return;
            }
            // Every slot is reset first, so levels that are no longer allowed do not keep stale
            // results.
            ClearBatchFusionInfo();
            for (int i = 0; i < mBatchFusionInfoArray.Length; i++)
            {
                int level = i + 1;
                if (!IsValidBatchFusionLevel(level))
                {
                    continue;
                }
                if (mBatchFusionInfoArray[i] == null)
                {
                    mBatchFusionInfoArray[i] = new GemBatchFusionInfo(level);
                }
                if (mBatchFusionInfoArray[i] != null)
                {
                    // Each info gets the shared mGemsLvDict grouping and only reads it.
                    mBatchFusionInfoArray[i].ProcessAllGems(mGemsLvDict);
                }
            }
        }

        private void UpdateBatchFusionState()
        {
            // Starts false and turns true at the first allowed level with at least one fusible
            // gem.
            mBatchNotifier.Value = false;
            for (int i = 0; i < mBatchFusionInfoArray.Length; i++)
            {
                int level = i + 1;
                if (!IsValidBatchFusionLevel(level))
                {
                    continue;
                }
                if (mBatchFusionInfoArray[i] != null && mBatchFusionInfoArray[i].newCount > 0)
                {
                    mBatchNotifier.Value = true;
                    break;
                }
            }
        }

        /// <summary>
        /// List lookup; with no levels set, every level is rejected.
        /// </summary>
        private bool IsValidBatchFusionLevel(int level)
        {
            return mBatchFusionValidLevelList.Contains(level);
        }

        private void ClearBatchFusionInfo()
        {
            for (int i = 0; i < mBatchFusionInfoArray.Length; i++)
            {
                if (mBatchFusionInfoArray[i] != null)
                {
                    mBatchFusionInfoArray[i].Clear();
                }
            }
        }

        private void NotifyBatchFusionResult(int newlevel)
        {
            if (onBatchFusionResult != null)
            {
                onBatchFusionResult(newlevel);
            }
        }
        #endregion
    }
}
