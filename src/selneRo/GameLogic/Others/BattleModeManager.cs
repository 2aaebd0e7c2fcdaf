/*
 * Tracks which battle modes the server reports as open, and picks the ladder match category for
 * the regular PVP ladder and the 5v5 ladder. UpdateModeState unpacks a bit field into
 * mModeStateDic, which keeps the previous and the current flag for each mode, so
 * IsModeStateChanged can spot a mode that has just closed. SetLadderType turns the player's ladder
 * match count, a per-version grade limit from CommonLuaManager and the current promotion flag into
 * a LadderType. The promotion result arrays are first filled from server bit masks by the Set
 * methods and then appended to by the Update methods. The PVP and 5v5 arrays are both sized by the
 * same promotion count.
 */
using System;
using System.Collections.Generic;
using xGameUtility;
using selneRo.GameLogic.UILogic;
using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.Project.Assets.Scripts.DataManager.Combat;

namespace selneRo.GameLogic.Others
{
    public class BattleModeManager : xGameUtility.TSingleton<BattleModeManager>, IDisposable
    {
        /// <summary>
        /// The order of the members is the bit position that UpdateModeState reads: PVE_5V5 is bit
        /// 0 and Match_5v5 is bit 1. Max is never taken from the mask.
        /// </summary>
        public enum ActiveModeType
        {
            PVE_5V5,
            Match_5v5,
            Max
        }

        /// <summary>
        /// A zero in these cache fields means the value is not loaded yet; the properties below
        /// fill them from UILuaManager on their first read.
        /// </summary>
        private int mLadderMinHonor;
        private int mLadderMinHeroCount;
        private int mMaxLadderGradeNum;
        private int mMaxLadderPromotionNum;

        /// <summary>
        /// Maps each reported mode to its previous and current open flag. A mode that is absent
        /// here has never been reported.
        /// </summary>
        private Dictionary<ActiveModeType, ModeStateParam> mModeStateDic = new Dictionary<ActiveModeType, ModeStateParam>();

        public BattleModeManager()
        {
        }


        /// <summary>
        /// Reads one bit per mode, bit i for enum value i. Example: state 2 (binary 10) reports
        /// PVE_5V5 off and Match_5v5 on. Higher bits are ignored.
        /// </summary>
        internal void UpdateModeState(byte state)
        {
            byte mask = 1;
            for (int index = 0; index < 2; ++index)
            {
                ActiveModeType type = (ActiveModeType)index;
                UpdateModeDic(type, ((state >> index) & mask) == 1);
            }
        }

        private void UpdateModeDic(ActiveModeType key, bool value)
        {
            if (mModeStateDic.ContainsKey(key))
            {
                // The previous entry's currentState becomes the new lastState, so lastState always
                // holds the value from the report before this one.
                var ori = mModeStateDic[key].currentState;
                mModeStateDic[key] = new ModeStateParam(ori, value);

            }
            else
            {
                // The first report stores the value as both last and current, so
                // IsModeStateChanged stays false until a second report arrives.
                mModeStateDic.Add(key, new ModeStateParam(value, value));
            }
        }

        /// <summary>
        /// True only when the previous report had the mode on and the latest report has it off. Any
        /// other pair, or a mode never reported, gives false.
        /// </summary>
        public bool IsModeStateChanged(ActiveModeType key)
        {
            bool lastState = true;
            if (mModeStateDic.ContainsKey(key))
            {
                return !mModeStateDic[key].currentState && (mModeStateDic[key].lastState == lastState);
            }
            return false;
        }

        public ModeStateParam GetModeStateParam(ActiveModeType key)
        {
            if (mModeStateDic.ContainsKey(key))
            {
                return mModeStateDic[key];
            }
            // An unknown mode gets a fresh off/off value, which is not stored in the dictionary.
            return new ModeStateParam(false, false);
        }

        /// <summary>
        /// The default (800 here, 10 and 3 below) goes to GetParam. If the lookup returns 0, the
        /// cache stays 0, so the lookup repeats on every read.
        /// </summary>
        public int ladderMinHonor
        {
            get
            {
                if (mLadderMinHonor == 0)
                {
                    mLadderMinHonor = TSingleton<UILuaManager>.GetInstance().GetParam(UILuaManager.Param_RelieveTianTiHonor, 800);
                }
                return mLadderMinHonor;
            }
        }

        public int ladderMinHeroCount
        {
            get
            {
                if (mLadderMinHeroCount == 0)
                {
                    mLadderMinHeroCount = TSingleton<UILuaManager>.GetInstance().GetParam(UILuaManager.Param_RelieveTianTiHeroCount, 10);
                }
                return mLadderMinHeroCount;
            }
        }

        /// <summary>
        /// The limit depends on the player's ladder total, the given version and charLadderValue
        /// from UserData. It is fetched again on every call and never cached.
        /// </summary>
        public int GetMaxLadderGradeNum(int version)
        {
            return TSingleton<CommonLuaManager>.GetInstance().GetLadderMaxTimes(TSingleton<UserData>.GetInstance().ladderTotalNum, version, TSingleton<UserData>.GetInstance().charLadderValue);
        }

        public int Get5v5MaxLadderGradeNum(int version)
        {
            return TSingleton<CommonLuaManager>.GetInstance().GetLadderMaxTimes(TSingleton<UserData>.GetInstance().ladder5v5TotalCount, version, TSingleton<UserData>.GetInstance().charLadder5v5Value);
        }

        public int maxLadderPromotionNum
        {
            get
            {
                if (mMaxLadderPromotionNum == 0)
                {
                    mMaxLadderPromotionNum = TSingleton<UILuaManager>.GetInstance().GetParam(UILuaManager.Param_LadderPromotionCount, 3);
                }
                return mMaxLadderPromotionNum;
            }
        }

        /// <summary>
        /// The Next flags are set internally and become Current only when
        /// UpdateActivatePromotionState, or its 5v5 twin, copies them across. SetLadderType reads
        /// only the Current flags.
        /// </summary>
        public bool isCurrentActivateLadderPromotion { get; internal set; }
        public bool isNextActivateLadderPromotion { get; internal set; }

        public bool isCurrentActivate5v5LadderPromotion { get; internal set; }
        public bool isNextActivate5v5LadderPromotion { get; internal set; }

        public LadderType ladderType { get; private set; }
        public LadderType ladderType5v5 { get; private set; }

        /// <summary>
        /// One entry per promotion slot: 0 is an unplayed slot, and 1 or 2 comes from the server
        /// bit mask (a set bit gives 1, a clear bit gives 2).
        /// </summary>
        public int[] ladderPromotionResult { get; private set; }
        public int[] ladder5v5PromotionResult { get; private set; }

        public bool IsRelieveLaddder()
        {
            return true;
        }

        /// <summary>
        /// Chooses the category for the given map mode. The grade limit and the promotion flag come
        /// from the PVP sources or the 5v5 sources, and the result goes to ladderType or
        /// ladderType5v5 to match.
        /// </summary>
        public void SetLadderType(int ladderTotalNum, int version, CombatMapMode mapMode)
        {
            var isRelieve = IsRelieveLaddder();
            LadderType type = LadderType.None;
            // The value 6 applies only to map modes other than the two ladders, and for those
            // modes the result is not stored anywhere.
            int maxLadderGradeNum = 6;
            bool isActivatePromotion = false;
            if (mapMode == CombatMapMode.CombatMapMode_PVP)
            {
                maxLadderGradeNum = GetMaxLadderGradeNum(version);
                isActivatePromotion = isCurrentActivateLadderPromotion;
            }
            else if (mapMode == CombatMapMode.CombatMapMode_5V5LADDER)
            {
                maxLadderGradeNum = Get5v5MaxLadderGradeNum(version);
                isActivatePromotion = isCurrentActivate5v5LadderPromotion;
            }
            if (!isRelieve)
            {
                ladderType = LadderType.None;
            }
            else if (ladderTotalNum > 0)
            {
                // Example: on PVP with a grade limit of 5, a ladderTotalNum of 3 gives Grade. A
                // total of 7 gives Promotion if the current promotion flag is on, and Regular if
                // it is off. A total of 0 or below gives Active.
                if (ladderTotalNum < maxLadderGradeNum)
                {
                    type = LadderType.Grade;
                }
                else if (isActivatePromotion)
                {
                    type = LadderType.Promotion;
                }
                else
                {
                    type = LadderType.Regular;
                }
            }
            else
            {
                type = LadderType.Active;
            }

            // Only PVP and the 5v5 ladder write a result; any other map mode leaves both
            // properties unchanged.
            if (mapMode == CombatMapMode.CombatMapMode_PVP)
            {
                ladderType = type;
            }
            else if (mapMode == CombatMapMode.CombatMapMode_5V5LADDER)
            {
                ladderType5v5 = type;
            }
        }

        /// <summary>
        /// Always replaces the array with maxLadderPromotionNum zeros, then fills the first total
        /// slots from reslut, lowest bit first. Example: with a max of 3, total 2 and reslut 1
        /// (binary 01), the array becomes [1, 2, 0]. If total exceeds the max, the array stays all
        /// zeros.
        /// </summary>
        internal void SetLadderPromotionResult(byte total, byte win, byte reslut)
        {
            if (maxLadderPromotionNum > 0)
            {
                ladderPromotionResult = new int[maxLadderPromotionNum];
                if (total <= maxLadderPromotionNum)
                {
                    byte mask = 1;
                    int count = (int)total;
                    for (int index = 0; index < count; ++index)
                    {
                        ladderPromotionResult[index] = ((reslut & mask) != 1) ? 2 : 1;
                        reslut = (byte)(reslut >> 1);
                    }
                }
            }
        }

        /// <summary>
        /// Writes result into the first slot that holds 0, then stops. If every slot is filled, or
        /// the array was never created, nothing changes.
        /// </summary>
        public void UpdateLadderPromotionResult(int result)
        {
            if (ladderPromotionResult != null)
            {
                int arrayLen = ladderPromotionResult.Length;
                if (arrayLen > 0)
                {
                    for (int index = 0; index < arrayLen; ++index)
                    {
                        if (ladderPromotionResult[index] == 0)
                        {
                            ladderPromotionResult[index] = result;
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Copies the pending PVP flag into the current one. SetLadderType only sees a new
        /// promotion state after this runs.
        /// </summary>
        public void UpdateActivatePromotionState()
        {
            isCurrentActivateLadderPromotion = isNextActivateLadderPromotion;
        }

        /// <summary>
        /// Decodes the same way as SetLadderPromotionResult. This array is also sized by
        /// maxLadderPromotionNum.
        /// </summary>
        internal void Set5v5LadderPromotionResult(byte total, byte win, byte reslut)
        {
            if (maxLadderPromotionNum > 0)
            {
                ladder5v5PromotionResult = new int[maxLadderPromotionNum];
                if (total <= maxLadderPromotionNum)
                {
                    byte mask = 1;
                    int count = (int)total;
                    for (int index = 0; index < count; ++index)
                    {
                        ladder5v5PromotionResult[index] = ((reslut & mask) != 1) ? 2 : 1;
                        reslut = (byte)(reslut >> 1);
                    }
                }
            }
        }

        /// <summary>
        /// Uses the same first-empty-slot rule as UpdateLadderPromotionResult, applied to the 5v5
        /// array.
        /// </summary>
        public void Update5v5LadderPromotionResult(int result)
        {
            if (ladder5v5PromotionResult != null)
            {
                int arrayLen = ladder5v5PromotionResult.Length;
                if (arrayLen > 0)
                {
                    for (int index = 0; index < arrayLen; ++index)
                    {
                        if (ladder5v5PromotionResult[index] == 0)
                        {
                            ladder5v5PromotionResult[index] = result;
                            break;
                        }
                    }
                }
            }
        }

        public void UpdateActivate5v5PromotionState()
        {
            isCurrentActivate5v5LadderPromotion = isNextActivate5v5LadderPromotion;
        }

        /// <summary>
        /// Clears only the mode dictionary. Cached parameters, ladder types and promotion arrays
        /// keep their values.
        /// </summary>
        public void Dispose()
        {
            mModeStateDic.Clear();
        }
    }
}
