/*
 * Keeps lists of character instance ids grouped by cluster id and answers whether a cluster is all
 * dead or has vanished, by looking up each id in DynamicCharactorMgr. AddClusterActor builds the
 * groups and raises an add event the first time a cluster id appears. SomeDeadExpose is called
 * with a character id; when every member of that character's cluster that can still be found is
 * dead, it marks them all DeadExpose and raises a disappear event. Both events send the same
 * shared args object. Dispose empties every group, after which all queries treat clusters as
 * absent.
 */
using System;
using System.Collections.Generic;

using xGameUtility;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;

using DynamicCharactorMgr = selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor.DynamicCharactorMgr;
using LevelEventManager = selneRo.Project.Assets.Scripts.LevelScript.LevelUtility.LevelEventManager;
using LevelEventDefine = selneRo.Project.Assets.Scripts.LevelScript.LevelUtility.LevelEventDefine;

namespace selneRo.GameLogic.ConcreteCharactor
{
    /// <summary>
    /// 群落管理器
    /// </summary>
    public class ClusterCharactorMgr : xGameUtility.TSingleton<ClusterCharactorMgr>, System.IDisposable
    {

        /// <summary>
        /// Ids are never removed from these lists; ids that FindCharactor no longer resolves are
        /// skipped by every query.
        /// </summary>
        private Dictionary<int, List<int>> ClusterListAll = new Dictionary<int, List<int>>();
        private Project.Assets.Scripts.LevelScript.LevelUtility.ClusterArgs m_cluArg = new Project.Assets.Scripts.LevelScript.LevelUtility.ClusterArgs();
        public ClusterCharactorMgr()
        {
        }
        /// <summary>
        /// 将角色添加的群落管理器中
        /// </summary>
        public bool AddClusterActor(int cluid, int intanceid)
        {
            if (ClusterListAll.ContainsKey(cluid))
            {
                // A duplicate id returns false and raises no event.
                if (ClusterListAll[cluid].Contains(intanceid))
                {
                    return false;
                }
                ClusterListAll[cluid].Add(intanceid);
            }
            else
            {
                // Only the first member of a new cluster raises the add event; later members are
                // added silently.
                ClusterListAll.Add(cluid, new List<int> { { intanceid } });
                m_cluArg.cluid = cluid;
                m_cluArg.insid = intanceid;
                // The same args object is reused for every event, so listeners must copy cluid and
                // insid if they keep them.
                TSingleton<LevelEventManager>.GetInstance().RaiseEvent(LevelEventDefine.ELE_CLUSTER_ADD, null, m_cluArg);
            }
            return true;
        }
        /// <summary>
        /// 检查当前温组所有角色的生死状态
        /// </summary>
        public bool ClusterCharAliveState(int cluid)
        {
            if (!ClusterListAll.ContainsKey(cluid))//不存在该群落主动返回正确
            {
                return true;
            }
            for (int i = 0; i < ClusterListAll[cluid].Count; i++)
            {
                DynamicCharactor chara = DynamicCharactorMgr.GetInstance().FindCharactor(ClusterListAll[cluid][i]);
                if (chara == null)
                {
                    // A character that can't be found counts as dead, so a cluster whose members
                    // are all gone reads as all dead.
                    continue;
                }
                if (chara.Alive.Value)
                {
                    return false;
                }
            }
            return true;
        }
        /// <summary>
        /// 清空记录的群落管理器
        /// </summary>
        public void Dispose()
        {
            ClusterListAll.Clear();
        }
        /// <summary>
        /// 群落中的角色都完全消失
        /// </summary>
        /// <param name="cluid">群落id</param>
        public bool IsDisappear(int cluid)
        {
            if (!ClusterListAll.ContainsKey(cluid))//不存在该群落主动视为消失
            {
                return true;
            }
            for (int i = 0; i < ClusterListAll[cluid].Count; i++)
            {
                DynamicCharactor chara = DynamicCharactorMgr.GetInstance().FindCharactor(ClusterListAll[cluid][i]);
                if (chara != null)
                {
                    // Only the first character that is found decides the result; for ids [7, 9]
                    // with 7 gone, the answer is 9's DeadExpose and no later id is checked.
                    return chara.DeadExpose;
                }
            }
            return true;
        }
        /// <summary>
        /// 任选群落中的某个角色死亡
        /// </summary>
        /// <param name="id">角色id</param>
        public void SomeDeadExpose(int id)
        {
            DynamicCharactor chara = DynamicCharactorMgr.GetInstance().FindCharactor(id);
            if (chara != null)
            {
                int cluid = chara.ClusterID;
                if (ClusterListAll.ContainsKey(cluid) && ClusterCharAliveState(cluid))
                {
                    // Reached only when the cluster exists and all of its characters are dead.
                    for (int i = 0; i < ClusterListAll[cluid].Count; i++)
                    {
                        DynamicCharactor c = DynamicCharactorMgr.GetInstance().FindCharactor(ClusterListAll[cluid][i]);
                        if (c != null)
                        {
                            c.DeadExpose = true;
                        }
                    }
                    // insid carries the id of the character whose death completed the cluster, not
                    // the id of its first member.
                    m_cluArg.cluid = cluid;
                    m_cluArg.insid = id;
                    TSingleton<LevelEventManager>.GetInstance().RaiseEvent(LevelEventDefine.ELE_CLUSTER_DISPEAR, null, m_cluArg);
                }
            }
        }
    }
}
