/*
 * Routes buff operations on a character, identified by instance ID, to the buff manager that holds
 * that character's buffs. Every public entry first looks the character up through
 * DynamicCharactorMgr and returns false, null or nothing when it is absent. With TEST_BUFF_INCHAR
 * true, as initialized, each call forwards to the character's own BuffMgr, and Update, Dispose and
 * DelCharacterIntanceID do nothing. When the flag is false, the class keeps its own per-character
 * BuffActionMgr table instead. In that mode AddBuff stages new managers in BuffListtmp, and only
 * Update merges them into BuffListAll, so the other lookups miss a new target until the next
 * Update.
 */
using System;
using System.Collections.Generic;
using selneRo.Project.Assets.Scripts.GameLogic.Buff;
using xGameData.Charactor;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using selneRo.Project.Assets.Scripts.LevelScript.LevelUtility;
using System.Collections;
using xGameData.Level;


namespace selneRo.Generic.Assets.Scripts.GameLogic.Buff.Action
{
    /// <summary>
    /// One shared instance is reached through
    /// TSingleton&lt;CharactorBuffActionMgr&gt;.GetInstance(), so both tables are common to every
    /// caller.
    /// </summary>
    public class CharactorBuffActionMgr : xGameUtility.TSingleton<CharactorBuffActionMgr>, IDisposable
    {

        /// <summary>
        /// Selects the routing mode. It is assigned only here, and every method branches on it.
        /// </summary>
        bool TEST_BUFF_INCHAR = true;

        /// <summary>
        /// Main table keyed by target instance ID. Only managers in this table are ticked by Update
        /// and consulted by the removals and queries.
        /// </summary>
        Dictionary<int, BuffActionMgr> BuffListAll = new Dictionary<int, BuffActionMgr>();
        /// <summary>
        /// Staging table for managers that AddBuff creates in table mode. Update moves its entries
        /// into BuffListAll and then empties it.
        /// </summary>
        Dictionary<int, BuffActionMgr> BuffListtmp = new Dictionary<int, BuffActionMgr>();

        /// <summary>
        /// Returns the target manager's result, or false when no character has param.TargetID. The
        /// lookup runs in both modes, so a buff is never attached to an unregistered target.
        /// </summary>
        public bool AddBuff(int iBuffDataID, CharactorDataDefine.EACTORROLETYPE eCreatorType, int iCreatorTeam, BaseBuffParam param)
        {
            DynamicCharactor cha = DynamicCharactorMgr.GetInstance().FindCharactor(param.TargetID);
            if (cha == null)
            {
                return false;
            }

            if (!TEST_BUFF_INCHAR)
            {
                if (BuffListAll.ContainsKey(param.TargetID))
                {
                    return BuffListAll[param.TargetID].AddBuff(iBuffDataID, eCreatorType, iCreatorTeam, param);
                }
                else
                {
                    // Reuses a manager already staged for this target since the last Update, so
                    // repeated adds before the merge share one manager.
                    if (!BuffListtmp.ContainsKey(param.TargetID))
                    {
                        BuffListtmp.Add(param.TargetID, new BuffActionMgr(param.TargetID));
                    }
                    return BuffListtmp[param.TargetID].AddBuff(iBuffDataID, eCreatorType, iCreatorTeam, param);
                }
            }
            else
            {
                return cha.BuffMgr.AddBuff(iBuffDataID, eCreatorType, iCreatorTeam, param);
            }
        }

        /// <summary>
        /// Returns false when the character is missing or, in table mode, has no merged manager. A
        /// target that is still only in the staging table is not searched.
        /// </summary>
        public bool RemoveBuff(int TargetID, int iBuffDataID, int CreatorID)
        {
            DynamicCharactor cha = DynamicCharactorMgr.GetInstance().FindCharactor(TargetID);
            if (cha == null)
            {
                return false;
            }

            if (!TEST_BUFF_INCHAR)
            {
                if (BuffListAll.ContainsKey(TargetID))
                {
                    return BuffListAll[TargetID].RemoveBuff(TargetID, iBuffDataID, CreatorID);
                }
                else
                {
                    return false;
                }
            }
            else
            {
                return cha.BuffMgr.RemoveBuff(TargetID, iBuffDataID, CreatorID);
            }
        }

        /// <summary>
        /// Same routing as the three-argument overload, with the extra instance ID passed unchanged
        /// to the four-argument RemoveBuff of the target manager.
        /// </summary>
        public bool RemoveBuff(int IntanceID, int TargetID, int iBuffDataID, int CreatorID)
        {
            DynamicCharactor cha = DynamicCharactorMgr.GetInstance().FindCharactor(TargetID);
            if (cha == null)
            {
                return false;
            }

            if (!TEST_BUFF_INCHAR)
            {
                if (BuffListAll.ContainsKey(TargetID))
                {
                    return BuffListAll[TargetID].RemoveBuff(IntanceID, TargetID, iBuffDataID, CreatorID);
                }
                else
                {
                    return false;
                }
            }
            else
            {
                return cha.BuffMgr.RemoveBuff(IntanceID, TargetID, iBuffDataID, CreatorID);
            }
        }

        /// <summary>
        /// InstanceID here is the target character's ID, used both for the character lookup and as
        /// the table key.
        /// </summary>
        public bool HasBuff(int InstanceID, int iBuffDataID, int CreatorID)
        {
            DynamicCharactor cha = DynamicCharactorMgr.GetInstance().FindCharactor(InstanceID);
            if (cha == null)
            {
                return false;
            }

            if (!TEST_BUFF_INCHAR)
            {
                if (BuffListAll.ContainsKey(InstanceID))
                {
                    return BuffListAll[InstanceID].HasBuff(iBuffDataID, CreatorID);
                }
                else
                {
                    return false;
                }
            }
            else
            {
                return cha.BuffMgr.HasBuff(iBuffDataID, CreatorID);
            }
        }

        /// <summary>
        /// Has no return value, so a missing character or manager is silently ignored.
        /// </summary>
        public void EditBuffPastTime(int InstanceID, int iBuffDataID, float pastTime)
        {
            DynamicCharactor cha = DynamicCharactorMgr.GetInstance().FindCharactor(InstanceID);
            if (cha == null)
            {
                return;
            }

            if (!TEST_BUFF_INCHAR)
            {
                if (BuffListAll.ContainsKey(InstanceID))
                {
                    BuffListAll[InstanceID].EditEffectPastTime(iBuffDataID, pastTime);
                }
                else
                {
                    return;
                }
            }
            else
            {
                cha.BuffMgr.EditEffectPastTime(iBuffDataID, pastTime);
            }
        }

        /// <summary>
        /// Returns the manager's enumerator, or null when the character or table entry is missing.
        /// Callers must null-check before iterating.
        /// </summary>
        public IEnumerator GetBuff(int InstanceID, int iBuffDataID, int CreatorID)
        {
            DynamicCharactor cha = DynamicCharactorMgr.GetInstance().FindCharactor(InstanceID);
            if (cha == null)
            {
                return null;
            }

            if (!TEST_BUFF_INCHAR)
            {
                if (BuffListAll.ContainsKey(InstanceID))
                {
                    return BuffListAll[InstanceID].GetBuff(iBuffDataID, CreatorID);
                }
                else
                {
                    return null;
                }
            }
            else
            {
                return cha.BuffMgr.GetBuff(iBuffDataID, CreatorID);
            }

        }

        /// <summary>
        /// In table mode, a missing manager falls through to the final return null.
        /// </summary>
        public IEnumerator GetHeroListBuff(int InstanceID)
        {
            DynamicCharactor cha = DynamicCharactorMgr.GetInstance().FindCharactor(InstanceID);
            if (cha == null)
            {
                return null;
            }

            if (!TEST_BUFF_INCHAR)
            {
                if (BuffListAll.ContainsKey(InstanceID))
                {
                    return BuffListAll[InstanceID].GetHeroListBuff(InstanceID);
                }
            }
            else
            {
                return cha.BuffMgr.GetHeroListBuff(InstanceID);
            }
            return null;

        }

        public bool HasEffectByType(int InstanceID, int iBuffType)
        {
            DynamicCharactor cha = DynamicCharactorMgr.GetInstance().FindCharactor(InstanceID);
            if (cha == null)
            {
                return false;
            }

            if (!TEST_BUFF_INCHAR)
            {
                if (BuffListAll.ContainsKey(InstanceID))
                {
                    return BuffListAll[InstanceID].HasEffectByType(iBuffType);
                }
                else
                {
                    return false;
                }
            }
            else
            {
                return cha.BuffMgr.HasEffectByType(iBuffType);
            }
        }

        public bool HasEffect(int InstanceID, int iBuffDataID)
        {
            DynamicCharactor cha = DynamicCharactorMgr.GetInstance().FindCharactor(InstanceID);
            if (cha == null)
            {
                return false;
            }

            if (!TEST_BUFF_INCHAR)
            {
                if (BuffListAll.ContainsKey(InstanceID))
                {
                    return BuffListAll[InstanceID].HasEffect(iBuffDataID);
                }
                else
                {
                    return false;
                }
            }
            else
            {
                return cha.BuffMgr.HasEffect(iBuffDataID);
            }
        }

        public IEnumerator GetCharactorEffectByID(int InstanceID, int iBuffDataID)
        {
            DynamicCharactor cha = DynamicCharactorMgr.GetInstance().FindCharactor(InstanceID);
            if (cha == null)
            {
                return null;
            }

            if (!TEST_BUFF_INCHAR)
            {
                if (BuffListAll.ContainsKey(InstanceID))
                {
                    return BuffListAll[InstanceID].GetEffectByID(iBuffDataID);
                }
                else
                {
                    return null;
                }
            }
            else
            {
                return cha.BuffMgr.GetEffectByID(iBuffDataID);
            }

        }

        /// <summary>
        /// Acts only in table mode. It first ticks every merged manager with the elapsed seconds,
        /// then merges the staged ones.
        /// </summary>
        public void Update(float fElapseTime)
        {
            if (!TEST_BUFF_INCHAR)
            {
                //处理计时相关.
                foreach (KeyValuePair<int, BuffActionMgr> kv in BuffListAll)
                {
                    kv.Value.Update(fElapseTime);
                }

                // Merging happens after the tick loop, so BuffListAll is never changed while it is
                // being enumerated. A newly merged manager is first ticked on the following
                // Update. Add throws if the key is already present.
                foreach (KeyValuePair<int, BuffActionMgr> kv in BuffListtmp)
                {
                    BuffListAll.Add(kv.Key, kv.Value);
                }
                BuffListtmp.Clear();
            }
        }
        /// <summary>
        /// In table mode, disposes each merged manager and empties the table. In character mode,
        /// buffs live in each character's BuffMgr and are left alone.
        /// </summary>
        public void Dispose()
        {
            if (!TEST_BUFF_INCHAR)
            {
                foreach (KeyValuePair<int, BuffActionMgr> kv in BuffListAll)
                {
                    kv.Value.Dispose();
                }
                BuffListAll.Clear();
            }
        }

        /// <summary>
        /// Drops the character's manager from the main table without disposing it. It is a no-op in
        /// character mode or for an unknown ID.
        /// </summary>
        public void DelCharacterIntanceID(int intanceID)
        {
            if (!TEST_BUFF_INCHAR)
            {
                if (BuffListAll.ContainsKey(intanceID))
                    BuffListAll.Remove(intanceID);
            }
        }



        /// <summary>
        /// Returns true whenever the call reaches a manager, whatever DispleBuff did. It returns
        /// false only when the character or its table entry is missing. displeType is forwarded
        /// unchanged.
        /// </summary>
        internal bool Displebuff(int iActorID, int displeType)
        {
            DynamicCharactor cha = DynamicCharactorMgr.GetInstance().FindCharactor(iActorID);
            if (cha == null)
            {
                return false;
            }

            if (!TEST_BUFF_INCHAR)
            {
                if (BuffListAll.ContainsKey(iActorID))
                {
                    BuffListAll[iActorID].DispleBuff(displeType);
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else
            {
                cha.BuffMgr.DispleBuff(displeType);
                return true;
            }
        }
    }
}
