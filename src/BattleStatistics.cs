/*
 * Shows hero and soldier kill counts for the player's team and the enemy team in four labels.
 * Start looks up each team's statistics and subscribes to its hero-kill entry and its soldier-kill
 * counter. Each handler writes the new value as text. A team whose lookup fails gets no listeners,
 * so its labels keep their text. OnDestroy removes the same listeners with checks for missing
 * entries.
 */
using UnityEngine;
using selneRo.Project.Assets.Scripts.LevelScript.LevelConfig;
using xGameData.Charactor;

public class BattleStatistics : MonoBehaviour {
    public UILabel myKillHeroNum;  //己方杀英雄数
    public UILabel enmKillHeroNum; //敌方杀英雄数
    public UILabel myKillSoldierNum;  //己方杀小兵数
    public UILabel enmKillSoldierNum;  //敌方杀小兵数

    private TeamStatics myTeamStatis;
    private TeamStatics enmTeamStatis;
	void Start () {
        // A failed lookup leaves that team's statistics unbound, and OnDestroy later skips it
        // through its null check.
        bool suc = LevelInfoManager.GetInstance().GetTeamStatics(LevelInfoManager.GetInstance().PlayerTeamID, out myTeamStatis);
        if(suc)
        {
            myTeamStatis.m_KillRoles[CharactorDataDefine.EACTORROLETYPE.ACTORROLETYPE_HERO].AddListener(OnUpdateMyKillHeros);
            myTeamStatis.m_TeamHeroKillSoidler.AddListener(OnUpdateMyKillSoldiers);
        }
        suc = LevelInfoManager.GetInstance().GetTeamStatics(LevelInfoManager.GetInstance().EnmyTeamID, out enmTeamStatis);
        if (suc)
        {
            enmTeamStatis.m_KillRoles[CharactorDataDefine.EACTORROLETYPE.ACTORROLETYPE_HERO].AddListener(OnUpdateEnmKillHeros);
            enmTeamStatis.m_TeamHeroKillSoidler.AddListener(OnUpdateEnmKillSoldiers);
        }
	}
    /// <summary>
    /// Shows cur, the new total, and ignores last. A null label is skipped, so unassigned labels
    /// are allowed.
    /// </summary>
    private void OnUpdateMyKillHeros(int cur, int last)
    {
        if (myKillHeroNum != null)
        {
            myKillHeroNum.text = cur.ToString();
        }
    }
    private void OnUpdateMyKillSoldiers(int cur, int last)
    {
        if (myKillSoldierNum != null)
        {
            myKillSoldierNum.text = cur.ToString();
        }
    }
    private void OnUpdateEnmKillHeros(int cur, int last)
    {
        if (enmKillHeroNum != null)
        {
            enmKillHeroNum.text = cur.ToString();
        }
    }
    private void OnUpdateEnmKillSoldiers(int cur, int last)
    {
        if (enmKillSoldierNum != null)
        {
            enmKillSoldierNum.text = cur.ToString();
        }
    }
    void OnDestroy()
    {
        if (myTeamStatis != null)
        {
            // Checks the dictionary and the key before indexing, since a missing hero entry would
            // otherwise throw on removal.
            if(myTeamStatis.m_KillRoles!=null&&myTeamStatis.m_KillRoles.ContainsKey(CharactorDataDefine.EACTORROLETYPE.ACTORROLETYPE_HERO))
                myTeamStatis.m_KillRoles[CharactorDataDefine.EACTORROLETYPE.ACTORROLETYPE_HERO].RemoveListener(OnUpdateMyKillHeros);
            if (myTeamStatis.m_TeamHeroKillSoidler != null)
                myTeamStatis.m_TeamHeroKillSoidler.RemoveListener(OnUpdateMyKillSoldiers);
        }
        if (enmTeamStatis != null)
        {
            if (enmTeamStatis.m_KillRoles != null && enmTeamStatis.m_KillRoles.ContainsKey(CharactorDataDefine.EACTORROLETYPE.ACTORROLETYPE_HERO))
                enmTeamStatis.m_KillRoles[CharactorDataDefine.EACTORROLETYPE.ACTORROLETYPE_HERO].RemoveListener(OnUpdateEnmKillHeros);
            if (enmTeamStatis.m_TeamHeroKillSoidler != null)
                enmTeamStatis.m_TeamHeroKillSoidler.RemoveListener(OnUpdateEnmKillSoldiers);
        }
    }
    /// <summary>
    /// Runs before Start and replaces the labels and enabled state with those of
    /// XDataBattleItemStatistics when that component exists.
    /// </summary>
    void Awake()
    {
        XDataBattleStatistics dd = this.GetComponent<XDataBattleStatistics>();
        if (dd != null)
        {
            this.enabled = dd.enabled;
            this.myKillHeroNum = dd.myKillHeroNum;
            this.enmKillHeroNum = dd.enmKillHeroNum;
            this.myKillSoldierNum= dd.myKillSoldierNum;
            this.enmKillSoldierNum = dd.enmKillSoldierNum;
        }
    }
}
