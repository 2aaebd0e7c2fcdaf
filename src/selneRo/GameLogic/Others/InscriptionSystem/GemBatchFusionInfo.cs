/*
 * Works out how many gems of one target level can be fused from a pool of gems grouped by level,
 * and which gems that fusion would use up. ProcessAllGems takes the pool and resets the results.
 * It then runs the recursive FusionResult, starting one level below the target and moving down,
 * and tells onCanBatchFusion listeners whether at least one gem can be made. Five gems of a level
 * count as one gem of the next level, so deeper levels are worth powers of five. needList and
 * newCount hold the latest result until Clear or the next ProcessAllGems.
 */
using UnityEngine;
using System.Security.Cryptography;
using System.Collections.Generic;
using xGameUtility;
using selneRo.GameLogic.Others.Config;
using static selneRo.GameLogic.Others.Config.ConfigDefine;

namespace selneRo.GameLogic.Others.InscriptionSystem
{
    /// <summary>
    /// 符文批量合成信息类
    /// </summary>
    public class GemBatchFusionInfo
    {
        public event UnityEngine.Events.UnityAction<bool> onCanBatchFusion
        {
            add
            {
                mCanBatchFusionCallback =(UnityEngine.Events.UnityAction<bool>)System.Delegate.Combine(mCanBatchFusionCallback, value);
            }
            remove
            {
                if (mCanBatchFusionCallback != null)
                {
                    mCanBatchFusionCallback =(UnityEngine.Events.UnityAction<bool>)System.Delegate.Remove(mCanBatchFusionCallback, value);
                }
            }
        }

        /// <summary>
        /// Last pool passed to ProcessAllGems, keyed by gem level; its lists are read here, never
        /// changed.
        /// </summary>
        private Dictionary<int, List<InscriptionItem>> mAllGemDict;
        private UnityEngine.Events.UnityAction<bool> mCanBatchFusionCallback;

        public int newLevel
        {
            get;
            private set;
        }
        public int newCount
        {
            get;
            internal set;
        }

        private List<InscriptionItem> mNeedList = new List<InscriptionItem>();
        public List<InscriptionItem> needList
        {
            get
            {
                return mNeedList;
            }
        }


        /// <summary>
        /// Gems from levels that could not finish a target gem on their own; they move into
        /// mNeedList only once a lower level supplies the rest.
        /// </summary>
        private List<InscriptionItem> mTempNeedList = new List<InscriptionItem>();

        public GemBatchFusionInfo(int newLv)
        {
            this.newLevel = newLv;
            mNeedList.Clear();
        }

        internal void ProcessAllGems(Dictionary<int, List<InscriptionItem>> dict)
        {
            if (dict != null)
            {
                mAllGemDict = dict;
                this.newCount = 0;
                mNeedList.Clear();
                mTempNeedList.Clear();
                // Starts one level below the target, asking for five gems there, with five as the
                // per-level ratio.
                FusionResult(newLevel - 1, 5, newLevel, mAllGemDict, 5);
                NotifyBatchFusionResult(this.newCount > 0);
            }
        }

        /// <summary>
        /// needCount is how many gems of level lv are still missing for the next target gem.
        /// Example with goalLv 3, 13 gems at level 2 and 10 at level 1: level 2 yields 1 + 1 gems
        /// using 10, its 3 leftovers go to the temp list, and 2 × 5 = 10 are asked of level 1,
        /// which has them, so newCount ends at 3.
        /// </summary>
        private void FusionResult(int lv, int needCount, int goalLv, Dictionary<int, List<InscriptionItem>> allGemDict, int unitCount)
        {
            // Recursion stops below level 1; anything still in mTempNeedList is then not added to
            // mNeedList.
            if (lv <= 0)
            {
                return;
            }
            if (allGemDict.ContainsKey(lv))
            {
                List<InscriptionItem> list = allGemDict[lv];
                if (list.Count >= needCount)//可以合成
                {
                    mNeedList.AddRange(mTempNeedList);
                    mTempNeedList.Clear();
                    for (int i = 0; i < needCount; i++)
                    {
                        mNeedList.Add(list[i]);
                    }
					newCount += 1;
                    int remainCount = list.Count - needCount;
                    // Gems of this level per target gem, e.g. 5^(3-1) = 25 level-1 gems for target
                    // level 3.
                    int need = Mathf.CeilToInt(Mathf.Pow(unitCount, goalLv - lv));
                    // Largest multiple of need within the leftovers; each whole block is one more
                    // target gem.
                    int remain = remainCount - remainCount % need;
                    for (int i = needCount, imax = needCount + remain; i < imax && i < list.Count; i++)
                    {
                        mNeedList.Add(list[i]);
                    }
                    newCount += (remainCount / need);
                    remainCount -= remain;
                    for (int i = list.Count - remainCount; i < list.Count; i++)
                    {
                        mTempNeedList.Add(list[i]);
                    }
                    // Leftovers count toward the next target gem; the shortfall is then scaled
                    // into the lower level's units.
                    needCount = need - remainCount;
                    lv--;
                    needCount *= unitCount;
                    FusionResult(lv, needCount, goalLv, allGemDict, unitCount);
                }
                else//当前等级不够合成，需要上递归，并且当前等级的符文需要缓存起来
                {
                    // The whole level is reserved and the shortfall is carried down, multiplied by
                    // unitCount.
                    mTempNeedList.AddRange(list);
                    needCount -= list.Count;
                    lv--;
                    needCount *= unitCount;
                    FusionResult(lv, needCount, goalLv, allGemDict, unitCount);
                }
            }
            else
            {
                // A missing level contributes nothing; the same shortfall is asked of the next
                // level down, scaled by unitCount.
                lv--;
                needCount *= unitCount;
                FusionResult(lv, needCount, goalLv, allGemDict, unitCount);
            }
        }

        private void NotifyBatchFusionResult(bool bCan)
        {
            if (mCanBatchFusionCallback != null)
            {
                mCanBatchFusionCallback(bCan);
            }
        }

        public void Clear()
        {
            mNeedList.Clear();
            mTempNeedList.Clear();
            newCount = 0;
        }
    }
}
