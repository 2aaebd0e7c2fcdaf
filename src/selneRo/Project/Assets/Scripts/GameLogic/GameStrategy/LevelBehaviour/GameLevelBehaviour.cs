/*
 * Per-level component that decides which actors in hiding areas gain the AVT_FRIEND visibility
 * bit. Start reads the hit display time as a shared attack cooldown and subscribes to attack
 * events, and _OnAttackOthersEvent stamps that cooldown on the attacker and the defender. Each
 * FixedUpdate, _ProcessVisible refreshes visibility through DynamicCharactorMgr, splits the
 * hiding-area actors by the player's team and sets the bit on those that qualify. _InitLevelRiver
 * attaches trigger components to River-tagged objects, which also serve GetNearstGrassLocation.
 */
using UnityEngine;
using xGameUtility;
using System.Collections.Generic;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using selneRo.Project.Assets.Scripts.GameLogic.LevelTrigger;
using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.Project.Assets.Scripts.LevelScript.LevelUtility;
using selneRo.Project.Assets.Scripts.DataManager.Combat;
using selneRo.Project.Assets.Scripts.LevelScript.LevelConfig;

namespace selneRo.Project.Assets.Scripts.GameLogic.GameStrategy.LevelBehaviour
{
    public class GameLevelBehaviour : MonoBehaviour
    {
        /// <summary>
        /// The field is static, so all instances share one value, and each Start resets it to 2
        /// seconds before reading the configured time.
        /// </summary>
        private static float DEFAULT_DAMAGE_CD = 2f;

        private GameObject[] m_listGrass;

        private List<DynamicCharactor> m_teamCache = new List<DynamicCharactor>();
        private List<DynamicCharactor> m_enemyCache = new List<DynamicCharactor>();
        private List<DynamicCharactor> m_targetList = new List<DynamicCharactor>();

        void Start()
        {
            int ms = 2;
            DEFAULT_DAMAGE_CD = 2f;
            //读取平砍CD时间
            if (TSingleton<LevelInfoManager>.GetInstance().GetCombatGloableParam(GlobalDefine.LUA_PARAM_HIT_SHOW_TIME, out ms))
            {
                // The config value is in milliseconds, so 1500 becomes a 1.5 second cooldown. When
                // the lookup fails, the 2 second default stays.
                DEFAULT_DAMAGE_CD = ms / 1000f;
            }

            TSingleton<LevelEventManager>.GetInstance().AddEventListener(LevelEventDefine.ELE_ACTOR_EVENT_ATK, _OnAttackOthersEvent);
        }

        void OnDestroy()
        {
            this.m_teamCache.Clear();
            this.m_enemyCache.Clear();
            TSingleton<LevelEventManager>.GetInstance().RemoveEventListener(LevelEventDefine.ELE_ACTOR_EVENT_ATK, _OnAttackOthersEvent);
        }

        void FixedUpdate()
        {
            _ProcessVisible();
        }
        
        public Vector3 GetNearstGrassLocation(Vector3 pos)
        {
            Vector3 ret = new Vector3();
            // Only objects closer than 1000 units count. With none, or before _InitLevelRiver has
            // filled the array, the zero vector is returned.
            float minDis = 1000.0f;
            for (int i = 0; m_listGrass != null && i < m_listGrass.Length; i++)
            {
                float dis = Vector3.Distance(m_listGrass[i].transform.position,pos);
                if(dis < minDis)
                {
                    minDis = dis;
                    ret = m_listGrass[i].transform.position;
                }
            }
            return ret;
        }

        private void _InitLevelRiver()
        {
            m_listGrass = GameObject.FindGameObjectsWithTag("River");

            for (int i = 0; i < m_listGrass.Length; i++)
            {
                LevelTriggerEvent triggerEvent = m_listGrass[i].AddComponent<LevelTriggerEvent>();
                int instanceID  = 0;
                // The object's name is parsed as the trigger's instance ID; a name that is not a
                // whole number leaves the ID at 0.
                int.TryParse(m_listGrass[i].name,out instanceID);
                triggerEvent.InstanceID = instanceID;
            }
        }

        class DamgeCDInfo
        {
            public float fTime;
            public int InstanceID;
        }
        private void _ProcessVisible()
        {
            //PvE中所有玩家可见
            DynamicCharactorMgr.GetInstance().processVisible(TSingleton<CombatDataRemoteManager>.GetInstance().comBatModel != CombatModel.PVP, TSingleton<LevelInfoManager>.GetInstance().PlayerTeamID);
            DynamicCharactorMgr.GetInstance().getActorByFilter_HideAeraInstanceID(m_targetList);

            // Both caches are rebuilt from scratch each physics step from m_targetList as passed
            // to the manager above. An actor whose TeamID differs from the player's team lands in
            // the enemy cache.
            m_teamCache.Clear();
            m_enemyCache.Clear();
            //区分阵营
            for (int i = 0; i < m_targetList.Count; ++i)
            {
                DynamicCharactor target = m_targetList[i];
                if (target.TeamID == TSingleton<LevelInfoManager>.GetInstance().PlayerTeamID)
                {
                    m_teamCache.Add(target);
                }
                else 
                { 
                    m_enemyCache.Add(target);
                }
            }

            //进入潜伏区: 玩家可见性处理
            for (int t_cache = 0; t_cache < m_teamCache.Count; ++t_cache)
            {
                //死亡状态不处理
                if (!m_teamCache[t_cache].Alive.Value) continue;
                //攻击状态不处理
                if (m_teamCache[t_cache].AttackOthersCoolDown > 0) continue;
                //有效处理对象
                if (m_teamCache[t_cache].HideAeraInstanceID != -1)
                {
                    // vis marks that some enemy shares this actor's hiding-area ID. Only when none
                    // does is the AVT_FRIEND bit OR-ed into its VisibleMask, which leaves the
                    // other bits untouched.
                    bool vis = false;
                    for (int e_cache = 0; e_cache < m_enemyCache.Count; ++e_cache)
                    {
                        //同阵营:阵营内攻击或者进入同潜伏区
                        if (m_teamCache[t_cache].HideAeraInstanceID == m_enemyCache[e_cache].HideAeraInstanceID)
                        {
                            vis = true;
                            break;
                        }
                    }

                    if (vis) continue;

                    m_teamCache[t_cache].SetActorVisible(m_teamCache[t_cache].VisibleMask | (int)ActorVisibleMask.AVT_FRIEND);
                }
            }

            //仅PVE中:进入潜伏区:非玩家可见性处理
            if (TSingleton<CombatDataRemoteManager>.GetInstance().comBatModel == CombatModel.PVE)
            {
                // The same rule is mirrored for non-player actors, only in PvE, checking each one
                // against the player's team cache.
                for (int e_cache = 0; e_cache < m_enemyCache.Count; ++e_cache)
                {
                    //死亡状态不处理
                    if (!m_enemyCache[e_cache].Alive.Value) continue;
                    //攻击状态不处理
                    if (m_enemyCache[e_cache].AttackOthersCoolDown > 0) continue;
                    //有效处理对象
                    if (m_enemyCache[e_cache].HideAeraInstanceID != -1)
                    {
                        bool vis = false;
                        for (int t_cache = 0; t_cache < m_teamCache.Count; ++t_cache)
                        {
                            //同阵营:阵营内攻击或者进入同潜伏区
                            if (m_enemyCache[e_cache].HideAeraInstanceID == m_teamCache[t_cache].HideAeraInstanceID)
                            {
                                vis = true;
                                break;
                            }
                        }

                        if (vis) continue;

                        m_enemyCache[e_cache].SetActorVisible(m_enemyCache[e_cache].VisibleMask | (int)ActorVisibleMask.AVT_FRIEND);
                    }
                }
            }
            // Runs after both passes every step, in every combat mode.
            DynamicCharactorMgr.GetInstance().SetActorAllAera();
        }

        private void _OnAttackOthersEvent(object sender, System.EventArgs e)
        {
            DynamicCharactor self = sender as DynamicCharactor;
            if (self == null) return;

            DamageInfo info = e as DamageInfo;
            if (info == null) return;

            //施法双方设置CD状态
            self.AttackOthersCoolDown = DEFAULT_DAMAGE_CD;
            // With an iDefencerID of 0, only the attacker is stamped. Stamped actors are skipped
            // by both hiding-area passes while AttackOthersCoolDown is above 0.
            if (info.iDefencerID != 0)
            {
                DynamicCharactor target = DynamicCharactorMgr.GetInstance().FindCharactor(info.iDefencerID);
                if (target != null)
                {
                    target.AttackOthersCoolDown = DEFAULT_DAMAGE_CD;
                }
            }
        }
    }
}
