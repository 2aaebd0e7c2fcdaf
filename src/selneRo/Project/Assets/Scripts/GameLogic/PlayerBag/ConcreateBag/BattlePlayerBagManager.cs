/*
 * Holds each battle character's bag list, keyed by instance id, and serves lookups, additions and
 * slot-change listeners by BattleBagType index. AddPlayerBag builds a fixed six-entry list once
 * per character: depot, consumable, equipment, two null entries and a six-slot consumable bag. In
 * PVE the depot may be reused from the team's first member. Save writes the bags in dictionary
 * order, and Load reads that stream back into the bags already registered, checking the player and
 * list counts first.
 */
using selneRo.Project.Assets.Scripts.DataManager.Combat;
using selneRo.Project.Assets.Scripts.RemoteScript;

namespace selneRo.Project.Assets.Scripts.GameLogic.PlayerBag.ConcreateBag
{
    using System;
    using System.Collections.Generic;
    using System.IO;

    using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;

    using UnityEngine.Events;

    using xGameUtility;

    /// <summary>
    /// Instances are only created through AddPlayerBag and released by Dispose, which disposes each
    /// non-null bag and empties the map.
    /// </summary>
    public class BattlePlayerBagManager : TSingleton<BattlePlayerBagManager> , IDisposable
    {
        /// <summary>
        /// 战场玩家格子管理器键值对
        /// k -- 玩家对端id （instance id）
        /// v -- 玩家背包
        /// </summary>
        Dictionary<int, List<PlayerBag>> m_dicPlayersBags = new Dictionary<int, List<PlayerBag>>();

        /// <summary>
        /// Layout: player count, then per player the list count and, per bag, a byte flag of 1
        /// followed by the bag's data or 0 for a null entry; player ids are not written. A list
        /// from _CreatePlayerBags writes 6 and then flags 1,1,1,0,0,1.
        /// </summary>
        public void Save(BinaryWriter bw)
        {
            //玩家数量
            bw.Write(m_dicPlayersBags.Count);

            foreach (int id in m_dicPlayersBags.Keys)
            {
                bw.Write(m_dicPlayersBags[id].Count);
                for (int j = 0; j < m_dicPlayersBags[id].Count; ++j)
                {
                    if (m_dicPlayersBags[id][j] != null)
                    {
                        bw.Write((byte) 1);
                        m_dicPlayersBags[id][j].Save(bw);
                    }
                    else
                    {
                        bw.Write((byte) 0);
                    }
                }
            }
        }

        /// <summary>
        /// Data is read into existing bags, so the same players must already be registered and
        /// walked in the order Save used.
        /// </summary>
        public bool Load(BinaryReader br)
        {
            try
            {
                int playerNum = br.ReadInt32();
                // A count mismatch or any exception logs and returns false, and bags already read
                // before the failure keep their loaded state.
                if (m_dicPlayersBags.Count != playerNum)
                {
                    DevDebug.LogError("BattlePlayerBagManager Load error count mismatch");
                    return false;
                }

                foreach (int id in m_dicPlayersBags.Keys)
                {
                    int listCount = br.ReadInt32();
                    if (listCount != m_dicPlayersBags[id].Count)
                    {
                        DevDebug.LogError("BattlePlayerBagManager Load error list count mismatch");
                        return false;
                    }
                    for (int j = 0; j < m_dicPlayersBags[id].Count; ++j)
                    {
                        Byte isNull = br.ReadByte();
                        // A zero flag leaves the registered bag at that position untouched.
                        if (isNull > 0)
                        {
                            m_dicPlayersBags[id][j].Load(br);
                        }
                    }
                }
                return true;
            }
            catch (Exception e)
            {
                DevDebug.LogError(String.Format("BattlePlayerBagManager Load error {0}", e.ToString()));
                return false;
            }
        }

        public void Dispose()
        {
            foreach (KeyValuePair<int, List<PlayerBag>> keyValuePair in m_dicPlayersBags)
            {
                for (int iIndex = 0; iIndex < keyValuePair.Value.Count; iIndex++)
                {
                    if (keyValuePair.Value[iIndex] != null)
                    {
                        keyValuePair.Value[iIndex].Dispose();
                    }
                }

                keyValuePair.Value.Clear();
            }

            m_dicPlayersBags.Clear();
        }

        /// <summary>
        /// Null actors and instance ids already present are ignored, so a character's bags are
        /// built only once.
        /// </summary>
        public void AddPlayerBag(DynamicCharactor actor)
        {
            if (null == actor)
            {
                return;
            }

            if (m_dicPlayersBags.ContainsKey(actor.InstanceID))
            {
                return;
            }

            m_dicPlayersBags.Add(actor.InstanceID, _CreatePlayerBags(actor));
        }

        public PlayerBag GetPlayerBag(int iPlayerInstanceID, BattleBagType bagType)
        {
            if (!m_dicPlayersBags.ContainsKey(iPlayerInstanceID))
            {
                return null;
            }

            // BattleBagType values are used directly as list positions 0 to 5; positions 3 and 4
            // hold null, so those types return null.
            return m_dicPlayersBags[iPlayerInstanceID][(int) bagType];
        }

        public bool AddBattleBagSlotChangeListener(int iPlayerInstanceID, UnityAction<int> onBagSlotChanged)
        {
            if (!m_dicPlayersBags.ContainsKey(iPlayerInstanceID))
            {
                return false;
            }

            if (null == onBagSlotChanged)
            {
                return false;
            }

            // Listeners go on every slot of the equipment bag only, one per slot index up to
            // MaxCount.
            var bag = m_dicPlayersBags[iPlayerInstanceID][(int) BattleBagType.BattleEquip];
            if (null == bag)
            {
                return false;
            }

            for (int iSlotIndex = 0; iSlotIndex < bag.MaxCount; iSlotIndex++)
            {
                bag.getSlot(iSlotIndex).AddSlotChangeListener(onBagSlotChanged);
            }

            return true;
        }

        public void RemoveBattleBagSlotChangeListener(int iPlayerInstanceID, UnityAction<int> onBagSlotChanged)
        {
            if (!m_dicPlayersBags.ContainsKey(iPlayerInstanceID))
            {
                return;
            }

            if (null == onBagSlotChanged)
            {
                return;
            }

            var bag = m_dicPlayersBags[iPlayerInstanceID][(int)BattleBagType.BattleEquip];
            if (null == bag)
            {
                return;
            }

            // Mirrors the add loop so the same delegate is removed from each equipment slot.
            for (int iSlotIndex = 0; iSlotIndex < bag.MaxCount; iSlotIndex++)
            {
                bag.getSlot(iSlotIndex).RemoveSlotChangeListener(onBagSlotChanged);
            }
        }

        public bool AddItemToPlayerBag(int iPlayerInstanceID, BattleBagType bagType, int iItemID, int iCount)
        {
            PlayerBag bag = GetPlayerBag(iPlayerInstanceID, bagType);
            if (null == bag)
            {
                return false;
            }

            // The bag's own AddProp rules decide stacking and slot choice; unknown players or null
            // bag positions give false.
            return bag.AddProp(iItemID, iCount);
        }

        #region help function

        /// <summary>
        /// The list order is the index map used by GetPlayerBag: depot 0, consumable 1, equipment
        /// 2, null 3 and 4, summoner 5.
        /// </summary>
        List<PlayerBag> _CreatePlayerBags(DynamicCharactor actor)
        {
            List<PlayerBag> bags = new List<PlayerBag>();

            // 仓库背包
            DepotBag depot = null;
            // In PVE the depot is taken from the first member of the actor's team, so that bag
            // instance is the one the team data already holds.
            if (TSingleton<CombatDataRemoteManager>.GetInstance().comBatModel == CombatModel.PVE && actor != null)
            {
                CombatTeamInfo teamInfo = null;
                TSingleton<CombatDataRemoteManager>.GetInstance().GetTeamInfo(actor.TeamID,out teamInfo);
                if (teamInfo != null && teamInfo.teamCharList.Count > 0)
                {
                    depot = teamInfo.teamCharList[0].combatHero.mEquipDepot;
                }
            }

            if (depot == null)
            {
                // The fallback depot has six slots and bag index 0.
                depot = new DepotBag(6, 0);
            }

            bags.Add(depot);

            // 战斗消耗品背包
            BattleConsumeBag consumertBag = new BattleConsumeBag(1, 1);
            bags.Add(consumertBag);

            // 战斗装备背包
            BattleEquipBag equipBag = new BattleEquipBag(6, 2);
            bags.Add(equipBag);

            // Placeholders keep the summoner bag at position 5 so the BattleBagType casts line up.
            bags.Add(null);
            bags.Add(null);
            
            // 召唤师技能背包
            BattleConsumeBag summoerBag = new BattleConsumeBag(6, 5);
            // Position 5 holds a six-slot BattleConsumeBag with bag index 5.
            bags.Add(summoerBag);
            
            return bags;
        }

        #endregion
    }
}
