/*
 * Keeps four kill-count labels in step with the player's team and the enemy team, and plays a
 * short two-stage particle effect when the player's team kills soldiers. Awake may first replace
 * the serialized references from a sibling data component. Start looks up both teams by the
 * level's player and enemy team IDs and subscribes one handler per counter. Each handler writes
 * the new value it receives and ignores the previous one. OnDestroy removes the same
 * subscriptions, and a click on bg creates the details panel or toggles it.
 */
using System.Collections;
using PlayerUIManager;
using UnityEngine;
using selneRo.Project.Assets.Scripts.DataManager.Combat;
using selneRo.Project.Assets.Scripts.LevelScript.LevelConfig;
using selneRo.Project.UIScript;
using xGameData.Charactor;
using xGameUtility;

namespace selneRo.Project.UIScript
{
    /// <summary>
    /// Shows hero and soldier kill totals for the player's team and the enemy team. Clicking bg
    /// toggles the match details panel.
    /// </summary>
    public class TeamScoreDisplay : MonoBehaviour
    {
        public UILabel lbOurKillHeroNum;

        public UILabel lbEnemyKillHeroNum;
        public UILabel lbOurKillSoldierNum;

        public UILabel lbEnemyKillSoldierNum;

        /// <summary>
        /// Both p1 and p2 must be assigned before a positive soldier-kill count arrives, because
        /// the burst uses them without a null check.
        /// </summary>
        public GameObject p1;

        public GameObject p2;

        /// <summary>
        /// GetTeamStatics fills these in Start, and OnDestroy reads them to undo the subscriptions,
        /// so they must keep pointing at the objects that were subscribed to.
        /// </summary>
        private TeamStatics myTeamStatis;

        private TeamStatics enmTeamStatis;

        public GameObject bg;

        private void Start()
        {
            // Each team is subscribed only if its statistics are found. OnDestroy checks for null
            // before unsubscribing.
            bool teamStatics = LevelInfoManager.GetInstance().GetTeamStatics(LevelInfoManager.GetInstance().PlayerTeamID, out myTeamStatis);
            // When the lookup succeeds, the HERO entry of m_KillRoles must already exist, because
            // it is indexed directly here.
            if (teamStatics)
            {
                myTeamStatis.m_KillRoles[CharactorDataDefine.EACTORROLETYPE.HERO].AddListener(OnUpdateOurKillHeros);
                myTeamStatis.m_TeamHeroKillSoidler.AddListener(OnUpdateOurKillSoldiers);
            }
            teamStatics = LevelInfoManager.GetInstance().GetTeamStatics(LevelInfoManager.GetInstance().EnmyTeamID, out enmTeamStatis);
            if (teamStatics)
            {
                enmTeamStatis.m_KillRoles[CharactorDataDefine.EACTORROLETYPE.HERO].AddListener(OnUpdateEnemyKillHeros);
                enmTeamStatis.m_TeamHeroKillSoidler.AddListener(OnUpdateEnemyKillSoldiers);
            }
            // bg must be assigned. The plain assignment replaces any onClick handler already set
            // on that listener.
            UIEventListener.Get(bg).onClick = OnClick;
        }

        void OnUpdateOurKillHeros(int cur, int last)
        {
            if (lbOurKillHeroNum != null)
            {
                // cur is the new total and last is unused, so the label shows whichever value was
                // notified most recently.
                lbOurKillHeroNum.text = cur.ToString();
            }
        }

        void OnUpdateOurKillSoldiers(int cur, int last)
        {

            if (lbOurKillSoldierNum != null)
            {
                // For example, a change from 3 to 4 writes "4" and starts a burst, while a reset
                // to 0 writes "0" and plays nothing.
                lbOurKillSoldierNum.text = cur.ToString();
                // The particle burst plays only for the player's own soldier kills, and only above
                // zero.
                if (cur > 0)
                {
                    // This call sits inside the label check, so no burst plays when
                    // lbOurKillSoldierNum is unassigned.
                    ShowParticle();
                }
            }
        }

        void OnUpdateEnemyKillHeros(int cur, int last)
        {
            if (lbEnemyKillHeroNum != null)
            {
                lbEnemyKillHeroNum.text = cur.ToString();
            }
        }

        void OnUpdateEnemyKillSoldiers(int cur, int last)
        {
            if (lbEnemyKillSoldierNum != null)
            {
                lbEnemyKillSoldierNum.text = cur.ToString();
            }
        }

        /// <summary>
        /// The guards here allow for a team that was never found or a HERO entry that was never
        /// added.
        /// </summary>
        void OnDestroy()
        {
            if (myTeamStatis != null)
            {
                if (myTeamStatis.m_KillRoles != null && myTeamStatis.m_KillRoles.ContainsKey(CharactorDataDefine.EACTORROLETYPE.HERO))
                {
                    myTeamStatis.m_KillRoles[CharactorDataDefine.EACTORROLETYPE.HERO].RemoveListener(OnUpdateOurKillHeros);
                }
                if (myTeamStatis.m_TeamHeroKillSoidler != null)
                {
                    myTeamStatis.m_TeamHeroKillSoidler.RemoveListener(OnUpdateOurKillSoldiers);
                }
            }
            if (enmTeamStatis != null)
            {
                if (enmTeamStatis.m_KillRoles != null && enmTeamStatis.m_KillRoles.ContainsKey(CharactorDataDefine.EACTORROLETYPE.HERO))
                {
                    enmTeamStatis.m_KillRoles[CharactorDataDefine.EACTORROLETYPE.HERO].RemoveListener(OnUpdateEnemyKillHeros);
                }
                if (enmTeamStatis.m_TeamHeroKillSoidler != null)
                {
                    enmTeamStatis.m_TeamHeroKillSoidler.RemoveListener(OnUpdateEnemyKillSoldiers);
                }
            }
        }

        /// <summary>
        /// The burst runs as p1 on, p2 on after 0.5s, then both off after another 0.5s. Overlapping
        /// kills start overlapping chains.
        /// </summary>
        void ShowParticle()
        {
            p1.SetActive(true);
            StartCoroutine(HideParticle());
        }

        private IEnumerator HideParticle()
        {
            yield return new WaitForSeconds(0.5f);
            p2.SetActive(true);
            // This is started as a separate coroutine rather than awaited, so HideParticle ends
            // here. Deactivating or destroying the GameObject stops any pending step.
            StartCoroutine(HideParticle1());
        }

        private IEnumerator HideParticle1()
        {
            yield return new WaitForSeconds(0.5f);
            p1.SetActive(false);
            p2.SetActive(false);
        }

        private void OnClick(GameObject go)
        {
            // Reuses an already created panel as a toggle. Otherwise it loads the prefab that
            // matches the player count and shows it.
            NGUIBasePanel basePanel = UIManager.Instance.GetPanelWithType<DetailInfoTipPanel>();
            if (basePanel != null)
            {
                if (basePanel.IsShow)
                {
                    basePanel.Hide();
                }
                else
                {
                    basePanel.Show();
                }
            }
            else
            {
                // 2V2 and 3V3 each have their own prefab. 1V1 and any other mode share
                // DetailInfoTipPanelPrefab, so an unlisted mode falls back to the 1V1 layout.
                if (TSingleton<CombatDataRemoteManager>.GetInstance().PlayerNumberMode == CombatPlayerNumberMode.PlayerNumber_2V2)
                {
                    basePanel = UIManager.Instance.GetPanel<DetailInfoTipPanel>(UIDefine.DetailInfoTipPanelPrefab2V2);
                }
                else if (TSingleton<CombatDataRemoteManager>.GetInstance().PlayerNumberMode == CombatPlayerNumberMode.PlayerNumber_1V1)
                {
                    basePanel = UIManager.Instance.GetPanel<DetailInfoTipPanel>(UIDefine.DetailInfoTipPanelPrefab);
                }
                else if (TSingleton<CombatDataRemoteManager>.GetInstance().PlayerNumberMode == CombatPlayerNumberMode.PlayerNumber_3V3)
                {
                    basePanel = UIManager.Instance.GetPanel<DetailInfoTipPanel>(UIDefine.DetailInfoTipPanelPrefab3V3);
                }
                else
                {
                    basePanel = UIManager.Instance.GetPanel<DetailInfoTipPanel>(UIDefine.DetailInfoTipPanelPrefab);
                }

                // The panel is shown right after GetPanel returns it, so the first click always
                // opens it.
                basePanel.Show();
            }
        }

        private void Awake()
        {
            XDataTeamScoreDisplay component = base.GetComponent<XDataTeamScoreDisplay>();
            if (component != null)
            {
                // The enabled flag is copied first. If the sibling is disabled this component is
                // too, and Unity then delays Start until it is enabled.
                base.enabled = component.enabled;
                // These copies overwrite values set on this component whenever the sibling exists.
                // They run in Awake, so Start binds bg and the labels to the copied objects.
                lbOurKillHeroNum = component.lbOurKillHeroNum;
                lbEnemyKillHeroNum = component.lbEnemyKillHeroNum;
                lbOurKillSoldierNum = component.lbOurKillSoldierNum;
                lbEnemyKillSoldierNum = component.lbEnemyKillSoldierNum;
                p1 = component.p1;
                p2 = component.p2;
                bg = component.bg;
            }
        }
    }
}
