/*
 * Shows short coloured battle tips through a HUDText and limits how often each kind of tip can
 * appear. Start subscribes to level events: skill use, tower or camp death and respawn, combat
 * messages and failed item pickups. Each handler decides whether the event concerns the player and
 * picks the text and colour. OutputTips then checks the per-source minimum interval in
 * sendInterval against the last send time kept in tipsSourceLastSendTime. OnDestroy removes the
 * level-event subscriptions.
 */
using UnityEngine;
using System.Collections;
using System;
using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.Project.Assets.Scripts.DataManager.Combat;
using selneRo.Project.Assets.Scripts.LevelScript.LevelConfig;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using selneRo.Project.Assets.Scripts.LevelScript.LevelUtility;
using selneRo.Project.Assets.Scripts.LevelScript.LevelModule;
using xGameData.Charactor;
using selneRo.Project.Assets.Scripts.LevelScript.Actor;
using Actor = selneRo.Project.Assets.Scripts.LevelScript.Actor.Actor;

public class BattleViewTips : MonoBehaviour{
	public struct TipsInfo
    {
        public TipsSource sourceType;
        public string content;
        public float sendTime;
    }
    /// <summary>
    /// Each value indexes both sendInterval and tipsSourceLastSendTime. Max is not a real source;
    /// it only sizes the send-time array, so a new source must be added before Max and get a
    /// matching entry in sendInterval.
    /// </summary>
    public enum TipsSource
    {
        Default = 0,
        SkillDescription,
		UseSkillError,
		ChangeTargetToHero,
		ChangeTargetToBuilding,
		ChangeTargetToSoldier,
        TowerReSpawnTips,
		CannotPickItem,
        Max
    }
	public HUDText hudText;
	private DynamicCharactor actor1;
	private DynamicCharactor actor2;
	/// <summary>
	/// Minimum seconds between two tips of the same source, indexed by TipsSource. The three
	/// ChangeTarget sources wait 5 seconds and every other source is never throttled; the 8 entries
	/// match Max.
	/// </summary>
	private static int[] sendInterval = new int[]{0,0,0,5,5,5,0,0};
	/// <summary>
	/// Level-relative time each source last showed a tip. Entries start at 0, so a 5-second source
	/// is held back during the first 5 seconds after the level loads.
	/// </summary>
	private float[] tipsSourceLastSendTime = new float[(int)TipsSource.Max];

	/// <summary>
	/// Set in Awake, so it stays null until some BattleViewTips wakes, and the latest one to wake
	/// replaces any earlier one.
	/// </summary>
	private static BattleViewTips instance = null;
	public static BattleViewTips Instance
	{
		get
		{
			return instance;
		}
	}
	
	/// <summary>
	/// The send time is stamped only when hudText exists, so with no hudText nothing is shown and
	/// the throttle for that source is left untouched.
	/// </summary>
	public void OutputTips(TipsSource tipsSource,string info,Color c)
	{
		if(!CheckCanOutput(tipsSource))
		{
			return;
		}
		if(null != hudText)
		{
			hudText.Add(info,c,2.0f);
			tipsSourceLastSendTime[(int)tipsSource] = Time.timeSinceLevelLoad;
		}
	}

	/// <summary>
	/// Skips the interval check but still stamps the send time, so it also delays later throttled
	/// tips from the same source.
	/// </summary>
	public void OutputTipsWithoutCheck(TipsSource tipsSource,string info,Color c)
	{
		if(null != hudText)
		{
			hudText.Add(info,c,2.0f);
			tipsSourceLastSendTime[(int)tipsSource] = Time.timeSinceLevelLoad;
		}
	}

	/// <summary>
	/// Example: a ChangeTargetToHero tip last shown at 12.0 s is refused at 15.0 s because 3.0 &lt;
	/// 5, and is allowed again at 17.5 s.
	/// </summary>
	public bool CheckCanOutput(TipsSource tipsSource)
	{
		// Guards the array index: TipsSource.Max (8), or any source with no interval entry, logs
		// an error and is refused.
		if(sendInterval.Length < (int)tipsSource + 1)
		{
			Debug.LogError("array length false. ");
			return false;
		}
		if((Time.timeSinceLevelLoad - tipsSourceLastSendTime[(int)tipsSource]) < sendInterval[(int)tipsSource]) 
		{
			return false;
		}

		return true;
	}

	void Awake()
	{
		// Settings from an XDataBattleViewTips on the same object override this component's
		// enabled flag and hudText.
		XDataBattleViewTips _src = GetComponent<XDataBattleViewTips>();
		if(null != _src)
		{
			enabled = _src.enabled;
			hudText = _src.hudText;
		}

		instance = this;
	}
	// Use this for initialization
	void Start () {	
		// Without a hudText no tip can be shown, so no battle events are subscribed at all.
		if(hudText == null)
			return;
		LevelEventManager.GetInstance().AddEventListener(BattleEvent.ACTOR_EVENT_USE_SKILL_SUCCESS,OnUseSkillSuccess);
		LevelEventManager.GetInstance().AddEventListener(BattleEvent.LEVEL_EVENT_ACTOR_RESPAWN,_OnActorRepawn);
		LevelEventManager.GetInstance().AddEventListener(BattleEvent.LEVEL_EVENT_ACTOR_SPAWN,OnSpawnActor);
        LevelEventManager.GetInstance().AddEventListener(BattleEvent.LEVEL_EVENT_ACTOR_DEAD, _OnActorDead);
		LevelEventManager.GetInstance().AddEventListener(BattleEvent.LEVEL_EVENT_COMBAT_NOTIFY_MESSAGE,_OnMessageRev);
        LevelEventManager.GetInstance().AddEventListener(BattleEvent.LEVEL_EVENT_CANNOT_PICK_ITEM, _OnNotifyCannotPickItem);
	}

	/// <summary>
	/// Shows the used skill's short review only when the caster is the hero that BvEventProcess
	/// holds as the player's active hero. SkillDescription has no interval, so every cast produces
	/// a tip.
	/// </summary>
	private void OnUseSkillSuccess(System.Object raiser, EventArgs e)
	{
		if(BvEventProcess.Instance.CurActiveHero == null)
			return;
		DynamicCharactor dynamicChar = raiser as DynamicCharactor;
		if(dynamicChar == null)
			return;
		if(dynamicChar != BvEventProcess.Instance.CurActiveHero)
			return;
		UseSkillSuccessArgs skillArgs = e as UseSkillSuccessArgs;
		if(skillArgs == null)
			return;
		Actor.HeroSkillModel hsm = dynamicChar.GetSkillModelBySkillID(skillArgs.SkillID);
		if(hsm != null)
		{
			OutputTips(TipsSource.SkillDescription, hsm.LevelModel.ShortReview, Color.cyan);
		}		
	}

    /// <summary>
    /// Watches the relive countdown of actor1 and fires once when the value drops below 10. For
    /// example, a tick from last 10 to cur 9 shows the tip, while a tick from 9 to 8 does nothing.
    /// The handler then unsubscribes itself so the tip is not repeated.
    /// </summary>
    private void _OnTimeTip1(int cur, int last)
    {
        if (cur < 10 && last >= 10)
        {
            OutputTips(TipsSource.TowerReSpawnTips, UIHelper.getString(178), Color.green);

            actor1.ReliveCD.RemoveListener(_OnTimeTip1);
        }
    }
    /// <summary>
    /// Counterpart of _OnTimeTip1 for a tower held in actor2, which is not on the player's team,
    /// shown in red.
    /// </summary>
    private void _OnTimeTip2(int cur, int last)
    {
        if (cur < 10 && last >= 10)
        {
            OutputTips(TipsSource.TowerReSpawnTips, UIHelper.getString(179), Color.red);

            actor2.ReliveCD.RemoveListener(_OnTimeTip2);
        }
    }
    /// <summary>
    /// Like _OnTimeTip1, but with the text for a camp of the player's team.
    /// </summary>
    private void _OnTimeTip3(int cur, int last)
    {
        if (cur < 10 && last >= 10)
        {
            OutputTips(TipsSource.TowerReSpawnTips, UIHelper.getString(180), Color.green);

            actor1.ReliveCD.RemoveListener(_OnTimeTip3);
        }
    }
    /// <summary>
    /// Like _OnTimeTip2, but with the text for a camp that is not on the player's team.
    /// </summary>
    private void _OnTimeTip4(int cur, int last)
    {
        if (cur < 10 && last >= 10)
        {
            OutputTips(TipsSource.TowerReSpawnTips, UIHelper.getString(181), Color.red);

            actor2.ReliveCD.RemoveListener(_OnTimeTip4);
        }
    }
	
	private void OnSpawnActor(System.Object raiser,EventArgs e)
	{
        DynamicCharactor actor = raiser as DynamicCharactor;
        if (null == actor)
        {
            return;
        }
	}
	
    /// <summary>
    /// Arms a countdown tip when a tower or camp dies. The building is stored in actor1 if it
    /// belongs to the player's team and in actor2 otherwise. The listener matching its team and
    /// role is then attached to its ReliveCD.
    /// </summary>
    private void _OnActorDead(System.Object sender, EventArgs e)
    {
        DynamicCharactor actor = sender as DynamicCharactor;
        if (null == actor)
        {
            return;
        }
        if (actor.staticData.RoleType != CharactorDataDefine.EACTORROLETYPE.TOWER && actor.staticData.RoleType != CharactorDataDefine.EACTORROLETYPE.CAMP)
        {
            return;
        }

        if (actor.TeamID == LevelInfoManager.GetInstance().PlayerTeamID)
        {
            actor1 = actor;
            if (actor.staticData.RoleType == CharactorDataDefine.EACTORROLETYPE.TOWER)
            {
                actor1.ReliveCD.AddListener(_OnTimeTip1);
            }
            else
            {
                actor1.ReliveCD.AddListener(_OnTimeTip3);
            }
        }
        else
        {
            actor2 = actor;
            if (actor.staticData.RoleType == CharactorDataDefine.EACTORROLETYPE.TOWER)
            {
                actor2.ReliveCD.AddListener(_OnTimeTip2);
            }
            else
            {
                actor2.ReliveCD.AddListener(_OnTimeTip4);
            }
        }
    }

    /// <summary>
    /// Announces a tower or camp coming back. Buildings not on the player's team get red text and
    /// the player's own get green, with separate strings for towers and camps.
    /// </summary>
    private void _OnActorRepawn(System.Object sender, EventArgs e)
    {
        DynamicCharactor actor = sender as DynamicCharactor;
        if (null == actor)
        {
            return;
        }
        if (actor.staticData.RoleType != CharactorDataDefine.EACTORROLETYPE.TOWER && actor.staticData.RoleType != CharactorDataDefine.EACTORROLETYPE.CAMP)
        {
            return;
        }
        if(actor.TeamID != LevelInfoManager.GetInstance().PlayerTeamID)
        {
            if (actor.staticData.RoleType == CharactorDataDefine.EACTORROLETYPE.TOWER)
            {
                OutputTips(TipsSource.TowerReSpawnTips, UIHelper.getString(182), Color.red);
            }
            else
            {
                OutputTips(TipsSource.TowerReSpawnTips, UIHelper.getString(183), Color.red);
            }
        }
        else
        {
            if (actor.staticData.RoleType == CharactorDataDefine.EACTORROLETYPE.TOWER)
            {
                OutputTips(TipsSource.TowerReSpawnTips, UIHelper.getString(184), Color.green);
            }
            else
            {
                OutputTips(TipsSource.TowerReSpawnTips, UIHelper.getString(185), Color.green);
            }
        }
    }

	private void _OnMessageRev(System.Object sender,EventArgs e)
	{
		// Relays the text of a combat message. TowerReSpawnTips has a zero interval, so these
		// messages are never throttled.
		OutputTips(TipsSource.TowerReSpawnTips,(e as NotifyMsgArgs).Msg,Color.green);
	}

    /// <summary>
    /// Shows the tip only when the hero that failed the pickup belongs to the local user, looked up
    /// in the combat data by team and hero ID.
    /// </summary>
    private void _OnNotifyCannotPickItem(System.Object sender, EventArgs e)
    {
        DynamicCharactor dChar = sender as DynamicCharactor;
        int teamID = dChar.TeamID;
        int heroID = dChar.staticData.RoleID;
        CombatCharInfo playerChar = CombatDataRemoteManager.GetInstance().GetComBatCharByHero(teamID, heroID);
        if (null == playerChar)
        {
            return;
        }
        if (playerChar.charId == UserData.GetInstance().charId)
        {
            OutputTips(TipsSource.CannotPickItem, UIHelper.getString(186), Color.red);
            // Unsubscribing here and resubscribing after 5 seconds limits this tip to one per 5
            // seconds, even though CannotPickItem has no interval in sendInterval.
            LevelEventManager.GetInstance().RemoveEventListener(BattleEvent.LEVEL_EVENT_CANNOT_PICK_ITEM, _OnNotifyCannotPickItem);
            StartCoroutine(_WaitAddListener(5));
        }
    }

    private IEnumerator _WaitAddListener(float s)
    {
        yield return new WaitForSeconds(s);
        LevelEventManager.GetInstance().AddEventListener(BattleEvent.LEVEL_EVENT_CANNOT_PICK_ITEM, _OnNotifyCannotPickItem);
    }

	/// <summary>
	/// Detaches every handler Start may have added, so the level event manager stops calling into
	/// the destroyed object.
	/// </summary>
	void OnDestroy()
	{
		LevelEventManager.GetInstance().RemoveEventListener(BattleEvent.ACTOR_EVENT_USE_SKILL_SUCCESS,OnUseSkillSuccess);
		LevelEventManager.GetInstance().RemoveEventListener(BattleEvent.LEVEL_EVENT_ACTOR_RESPAWN,_OnActorRepawn);
		LevelEventManager.GetInstance().RemoveEventListener(BattleEvent.LEVEL_EVENT_ACTOR_DEAD,_OnActorDead);
		LevelEventManager.GetInstance().RemoveEventListener(BattleEvent.LEVEL_EVENT_COMBAT_NOTIFY_MESSAGE,_OnMessageRev);
		LevelEventManager.GetInstance().RemoveEventListener(BattleEvent.LEVEL_EVENT_ACTOR_SPAWN, OnSpawnActor);
        LevelEventManager.GetInstance().RemoveEventListener(BattleEvent.LEVEL_EVENT_CANNOT_PICK_ITEM, _OnNotifyCannotPickItem);
	}
}
