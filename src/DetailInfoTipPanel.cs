/*
 * Drives the battle's top HUD panel: a countdown clock, the name and head icon of each fighter on
 * both teams, and revive countdowns shown as numbers and radial fill sprites. Awake copies the
 * scene references from a sibling XDataDetailInfoTipPanel. Initialize then finds the labels, wires
 * the buttons and listens to battle time, and calls _SetInfo, which looks up up to three actors
 * per side and subscribes to their ReliveCD and Alive values. OnDestroy removes every one of those
 * subscriptions. Show plays the clip forward, while Hide plays it backward, and the real hide
 * happens in _AnimFinish once Update sees that backward play has ended.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using selneRo.Project.UIScript;
using xGameEngine.Charactor;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using selneRo.Project.Assets.Scripts.GameLogic;
using selneRo.Project.Assets.Scripts.GameLogic.GameStrategy;
using xGameData.Charactor;
using xGameData.Charactor.ConcreteCharactor;
using selneRo.Project.Assets.Scripts.DataManager.Combat;
using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.Project.Assets.Scripts.Utility;
using xGameUtility;
using selneRo.Project.Assets.Scripts.LevelScript.LevelConfig;
using selneRo.Project.Assets.Scripts.DataManager.CharactorData;
using selneRo.Project.Assets.Scripts.UIDataManager;

/// <summary>
/// 顶部信息UI
/// 包括时间、敌我双方复活时间、详细信息按钮
/// </summary>
public class DetailInfoTipPanel : NGUIBasePanel
{	
	/// <summary>
	/// Default length of the four partner label arrays; when the XDataDetailInfoTipPanel component
	/// exists, Awake replaces them with its arrays, so their real length comes from there.
	/// </summary>
	const int MaxMyPartnerNum = 3;
	
	Transform TransCached;

    UILabel _lbSysTime;					//时间
    UILabel _lbMyCharName;				//我方角色名
    UILabel _lbMyReliveCD;				//我方CD时间

    GameObject _objButtonSwitch;		//开关主按钮
    GameObject _objButtonReturn;		//返回按钮
    GameObject _objExitButton;			//退出按钮
	GameObject _objCapitulateBtn;		//认输按钮
	
    Animation _animation;
    public string str_AnimationClipName;

    /// <summary>
    /// Set by Show and cleared by _AnimFinish; _OnClickSwitch reads it to choose between Show and
    /// Hide, and Start only moves the panel to StartPos while it is false.
    /// </summary>
    bool b_Open;						//debug模式打开并且显示

	DynamicCharactor MyActor;			//我方英雄
	DynamicCharactor MyPartnerActor;	//我方僚机
	DynamicCharactor MyPartnerActor2 = null;
	bool bShowMyHeroReliveCD;			//我方显示复活时间
	bool bShowMyPartnerReliveCD;		//我方僚机显示复活时间
	bool bShowMyPartnerReliveCD2 = false;

	DynamicCharactor EnemyActor;		//敌方英雄
	DynamicCharactor EnemyPartnerActor;	//敌方僚机
	DynamicCharactor EnemyPartnerActor2 = null;
	bool bShowEnemyHeroReliveCD;		//敌方显示复活时间
	bool bShowEnemyPartnerReliveCD;		//敌方僚机显示复活时间
	bool bShowEnemyPartnerReliveCD2 = false;

	/// <summary>
	/// Applied in Start while the panel is closed; Initialize changes it to 450 and Start to 600 in
	/// three-player mode.
	/// </summary>
	Vector3 StartPos = new Vector3(0f, 380f, 0f);//起始初始化位置
	
	/// <summary>
	/// Slot 0 is the hero, 1 the first partner and 2 the second partner. The max arrays keep the
	/// longest countdown seen for a slot and the time arrays keep the latest value; the fill
	/// coroutines read both.
	/// </summary>
	int[] myMaxTime = new int[3];
	int[] enemyMaxTime = new int[3];
	int[] myTime = new int[3];
	int[] enemyTime = new int[3];

	/// <summary>
	/// True only for a swipe that began on a finger neither joystick owns; On_SwipeEnd reads and
	/// clears it.
	/// </summary>
	bool bSwipe = false;
	
	UISprite[] MyReliveCD;
    UISprite[] EnemyReliveCD;
	public UILabel[] LbMyPartnerName = new UILabel[MaxMyPartnerNum];
	public UILabel[] LbEnemyPartnerName = new UILabel[MaxMyPartnerNum];
	public UILabel[] LbMyPartnerReliveCD = new UILabel[MaxMyPartnerNum];
	public UILabel[] LbEnemyPartnerReliveCD = new UILabel[MaxMyPartnerNum];
	
	public UISprite[] MyHeadIcon;          //头像
    public UISprite[] EnemyHeadIcon;          //头像

    public override void Show()
    {
        base.Show();
		b_Open = true;

        if (_animation != null)
        {
            // Rewinding to 0 at speed 1 plays the clip forward; Hide plays the same clip backward
            // from its end.
            _animation[str_AnimationClipName].time = 0;
            _animation[str_AnimationClipName].speed = 1.0f;
            //播放动画
            _animation.Play();
        }

		// The particle camera stays off while the panel is open and is turned back on in
		// _AnimFinish.
		BattleViewManager.SetActiveUIParticleCamera(false);
		// Hide stopped all coroutines, so the fill coroutines have to be started again on every
		// Show.
		UpdateCD();
	}

    /// <summary>
    /// Only starts the reverse animation and reports success; the panel is really hidden later,
    /// when Update calls _AnimFinish after the backward clip has stopped.
    /// </summary>
    public override bool Hide()
    {
        //rotate动画
        if (_animation != null)
        {
            // Starting at the clip's length with speed -1 plays it backward; Update relies on the
            // negative speed to tell this from opening.
            _animation[str_AnimationClipName].time = _animation[str_AnimationClipName].length;
            _animation[str_AnimationClipName].speed = -1.0f;
            //播放动画
            _animation.Play();
        }
		// This also stops the revive fill coroutines; Show restarts them through UpdateCD.
		StopAllCoroutines();
        return true;
    }

    //动画结束
    void _AnimFinish()
    {
		BattleViewManager.SetActiveUIParticleCamera(true);
		
		base.Hide();
		
        // b_Open is still true here when the panel was open and has just closed, so the switch
        // button reappears and the flag is cleared.
        if (b_Open)
        {			
            _objButtonSwitch.SetActive(true);
            b_Open = false;
        }
    }

    void Start()
	{
		if(!b_Open)
		{
			if (TSingleton<CombatDataRemoteManager>.GetInstance().PlayerNumberMode == CombatPlayerNumberMode.Three)
			{
				StartPos = new Vector3(0f, 600f, 0f);
			}
			gameObject.transform.localPosition = StartPos;
		}

		// The EasyTouch events are static and keep this panel as a target until OnDestroy removes
		// the same three handlers.
		EasyTouch.On_SwipeStart += On_SwipeStart;
		EasyTouch.On_Swipe += On_Swipe;
		EasyTouch.On_SwipeEnd += On_SwipeEnd;	

		PlayerUIManager.UIManager.Instance.AddPanel(this.GetType().ToString(), this);
    }

    void Update()
    {
        if (IsShow)
        {
            if (_animation != null)
            {
                // A stopped clip with negative speed means the backward play started by Hide has
                // finished.
                if (!_animation.isPlaying && _animation[str_AnimationClipName].speed < 0)
                {
                    _AnimFinish();
                }
            }
        }
    }

	protected override void Initialize()
    {
        base.Initialize();
		TransCached = transform;
		//时间相关的
		_lbSysTime = TransCached.Find("Time").GetComponent<UILabel>();
		
		//复活时间
        _lbMyCharName = TransCached.Find("Left/Play/CharName").GetComponent<UILabel>();
        _lbMyReliveCD = TransCached.Find("Left/Play/ReliveTime").GetComponent<UILabel>();

		//切换按钮
		_objButtonSwitch = GetObj("Button_Switch");
		_objButtonReturn = GetObj("Btn_Return");

		//退出按钮
		_objExitButton = GetObj("Button_Exit");

		//认输按钮
		_objCapitulateBtn = GetObj("Button_GiveUp");

		_objButtonReturn.SetActive(true);
		// Only CombatTollgate battles get the exit button with its confirm dialog; every other
		// mode hides it and shows the give-up button instead.
		if (CombatDataRemoteManager.GetInstance().comBatModel == CombatModel.CombatTollgate)
		{
			UIEventListener.Get(_objExitButton).onClick = _OnClickExit;

            _objCapitulateBtn.SetActive(false);
		}
		else
		{
            _objExitButton.SetActive(false);

            _objCapitulateBtn.SetActive(true);
        }

		// The return button and the switch button share one toggle handler.
		UIEventListener.Get(_objButtonReturn).onClick = _OnClickSwitch;

        //开关按钮
        UIEventListener.Get(_objButtonSwitch).onClick = _OnClickSwitch;
		
        _animation = animation;
		
		if (TSingleton<CombatDataRemoteManager>.GetInstance().PlayerNumberMode == CombatPlayerNumberMode.Three)
		{
			StartPos = new Vector3(0f, 450f, 0f);
		}

		//战斗时间
		TSingleton<LevelInfoManager>.GetInstance().m_BattleTime.AddListener(_OnBattleTimeUpdate);
		
		// Called last because _SetInfo writes to the labels found above.
		_SetInfo();		
    }
	
	/// <summary>
	/// Partner names are only filled when the team lists more than one character. Label i pairs
	/// with ListMyPartnerInstance[i + 1] and with head icon i + 1, because entry 0 and icon 0 are the player's hero.
	/// </summary>
	void _SetMyPartnerName()
	{
		CombatTeamInfo teaminfo;
		
		//玩家队伍
		int teamid = TSingleton<LevelInfoManager>.GetInstance().PlayerTeamID;

		if(TSingleton<CombatDataRemoteManager>.GetInstance().GetTeamInfo(teamid, out teaminfo))
		{	
			if(teaminfo.teamCharList.Count > 1)
			{
				for(int i = 0; i < LbMyPartnerName.Length; i++)
				{
					if(LbMyPartnerName[i] != null && TSingleton<LevelInfoManager>.GetInstance().ListMyPartnerInstance.Count > i + 1)
					{								
						// If the instance id is not found, actor stays null and this slot keeps
						// its old name and icon.
						var actor = DynamicCharactorMgr.GetInstance().FindCharactor(TSingleton<LevelInfoManager>.GetInstance().ListMyPartnerInstance[i + 1]);
												
						for(int j = 0; j < teaminfo.teamCharList.Count; j++)
						{
							//都得循环，避免英雄有死亡的情况，显示没问题
							if(actor != null && actor.staticData.RoleID == teaminfo.teamCharList[j].combatHero.hero_id)
							{
								LbMyPartnerName[i].text = teaminfo.teamCharList[j].charName;
							}
						}
						
						string sprName = actor != null ? _GetHeadIconByInstanceID(actor.InstanceID) : string.Empty;
						if (sprName.CompareTo(string.Empty) != 0)
						{
							_SetHeroIcon(MyHeadIcon[i + 1], sprName);
						}
					}
				}
			}
		}
	}
	
	void _SetEnemyPartnerName()
	{
		CombatTeamInfo teaminfo;

		//敌对队伍
		int teamid = TSingleton<LevelInfoManager>.GetInstance().EnmyTeamID;

		if(TSingleton<CombatDataRemoteManager>.GetInstance().GetTeamInfo(teamid, out teaminfo))
		{			
			// Bounded by both the label count and the enemy instance list, so a short list leaves
			// later labels unchanged.
			for(int i = 0; i < LbEnemyPartnerName.Length && i < TSingleton<LevelInfoManager>.GetInstance().ListEnemyPartnerInstance.Count; i++)
			{
				var actor = DynamicCharactorMgr.GetInstance().FindCharactor(TSingleton<LevelInfoManager>.GetInstance().ListEnemyPartnerInstance[i]);
		        // The null check guards only the name; the head icon below is still set for this
		        // slot.
		        if (LbEnemyPartnerName[i] != null)
				{
                    for (int j = 0; j < teaminfo.teamCharList.Count; j++)
                    {
                        //都得循环，避免英雄有死亡的情况，显示没问题
                        if (actor != null && actor.staticData.RoleID == teaminfo.teamCharList[j].combatHero.hero_id)
                        {
                            LbEnemyPartnerName[i].text = teaminfo.teamCharList[j].charName;
                        }
                    }
                }
					
				string sprName = actor != null ? _GetHeadIconByInstanceID(actor.InstanceID) : string.Empty;
				if (sprName.CompareTo(string.Empty) != 0)
				{
					// Unlike the player's side, enemy labels and icons pair with list entry i with
					// no offset.
					_SetHeroIcon(EnemyHeadIcon[i], sprName);
				}
			}
		}
	}
	
	void _SetInfo()
	{
		// The partners are read from list entries 1 and 2 only when the list is long enough;
		// otherwise the field stays null and no listeners are attached for that slot.
		MyActor = DynamicCharactorMgr.GetInstance().FindCharactor(TSingleton<LevelInfoManager>.GetInstance().
            GetMainHeroMasterID());
		if(TSingleton<LevelInfoManager>.GetInstance().ListMyPartnerInstance.Count > 1)
        	MyPartnerActor = DynamicCharactorMgr.GetInstance().FindCharactor(TSingleton<LevelInfoManager>.GetInstance().
            ListMyPartnerInstance[1]);
		if (TSingleton<LevelInfoManager>.GetInstance().ListMyPartnerInstance.Count > 2)
			MyPartnerActor2 = DynamicCharactorMgr.GetInstance().FindCharactor(TSingleton<LevelInfoManager>.GetInstance().
				ListMyPartnerInstance[2]);

		// Enemy actors are looked up by tag; the list count only decides how many tags are
		// queried. For example, with two entries only enemy and enemy_partner1 are looked up, and
		// EnemyPartnerActor2 stays null.
		if(TSingleton<LevelInfoManager>.GetInstance().ListEnemyPartnerInstance.Count > 0)
        	EnemyActor = DynamicCharactorMgr.GetInstance().FindCharactor(TSingleton<LevelInfoManager>.GetInstance().
            	GetPlayerInstanceIDByTag(PlayerTag.enemy));
		if (TSingleton<LevelInfoManager>.GetInstance().ListEnemyPartnerInstance.Count > 1)
			EnemyPartnerActor = DynamicCharactorMgr.GetInstance().FindCharactor(TSingleton<LevelInfoManager>.GetInstance().
				GetPlayerInstanceIDByTag(PlayerTag.enemy_partner1));
		if (TSingleton<LevelInfoManager>.GetInstance().ListEnemyPartnerInstance.Count > 2)
			EnemyPartnerActor2 = DynamicCharactorMgr.GetInstance().FindCharactor(TSingleton<LevelInfoManager>.GetInstance().
                GetPlayerInstanceIDByTag(PlayerTag.enemy_partner3));

		if(_lbMyCharName != null)
		{
			// The hero's name comes from UserData, while partner names come from the team info.
			_lbMyCharName.text = TSingleton<UserData>.GetInstance().charName;
			
			string sprName = _GetHeadIconByInstanceID(MyActor.InstanceID);
			if (sprName.CompareTo(string.Empty) != 0)
			{
				_SetHeroIcon(MyHeadIcon[0], sprName);
			}
		}
		
		_SetMyPartnerName();
		
		if(MyActor != null)
		{
			// OnDestroy removes these listeners through the same fields, so each field must still
			// hold the actor it was subscribed to.
			MyActor.ReliveCD.AddListener(this._ShowMyReliveCD);
			MyActor.Alive.AddListener(_OnMyHeroAliveState);	
		}

		if (MyPartnerActor != null)
		{
			Debug.Log("_ShowMyPartnerReliveCD");
            MyPartnerActor.ReliveCD.AddListener(this._ShowMyPartnerReliveCD);
			MyPartnerActor.Alive.AddListener(_OnMyPartnerAliveState);
		}

		if (MyPartnerActor2 != null)
		{
			Debug.Log("_ShowMyPartnerReliveCD2");
			MyPartnerActor2.ReliveCD.AddListener(this._ShowMyPartnerReliveCD2);
			MyPartnerActor2.Alive.AddListener(_OnMyPartnerAliveState2);
		}

		_SetEnemyPartnerName();
		
		if(EnemyActor != null)
		{
			EnemyActor.ReliveCD.AddListener(this._ShowEnemyReliveCD);
			EnemyActor.Alive.AddListener(_OnEnemyHeroAliveState);	
		}

        if (EnemyPartnerActor != null)
		{
			EnemyPartnerActor.ReliveCD.AddListener(this._ShowEnemyPartnerReliveCD);
			EnemyPartnerActor.Alive.AddListener(_OnEnemyPartnerAliveState);
		}

		if (EnemyPartnerActor2 != null)
		{
			EnemyPartnerActor2.ReliveCD.AddListener(this._ShowEnemyPartnerReliveCD2);
			EnemyPartnerActor2.Alive.AddListener(_OnEnemyPartnerAliveState2);
		}
	}

    void _OnClickExit(GameObject go)
    {
		// Opens a confirm dialog with text 229 and disables both joysticks while it is shown.
		PlayerUIManager.UIManager.Instance.GetPanel<MessageCheckPanel>(UIDefine.MessageCheckPrefab).ShowMessage(UIHelper.getString(229), 
            _OnClickConfirm, _OnClickCancel, MessageTipType.Default);
		EasyJoystickNGUI.Instance("0").enabled = false;
		EasyJoystickNGUI.Instance("1").enabled = false;
    }

    void _OnClickConfirm()
    {
		// RequestQuitCombat is only called when a GameStrategyPVE instance exists; the panel hides
		// either way.
		if(GameStrategyPVE.GetInstance())
		{
			GameStrategyPVE.GetInstance().RequestQuitCombat();
		}

		Hide();
    }

    void _OnClickCancel()
    {
		EasyJoystickNGUI.Instance("0").enabled = true;
    }

	void _OnClickSwitch(GameObject go)
	{
		if(b_Open)
		{
			Hide();
			// Both buttons are hidden while the panel closes; _AnimFinish brings the switch button
			// back.
			_objButtonSwitch.SetActive(false);
            _objButtonReturn.SetActive(false);
		}
		else
		{
			Show();
		}
	}

    void _OnBattleTimeUpdate(int iCur, int iLast)
    {
		//2小时(单位：秒）秒表
		int time = (7200 - iCur);
        _lbSysTime.text = TimerFun.getStopwatchString((double)(time * 1000));
    }

	/// <summary>
	/// Negative values are ignored. The number is shown only while the hero is dead. A value at or
	/// above the stored max starts a new fill coroutine, and a smaller value only updates the
	/// current time. For example, with a max of 8, a value of 10 sets the max to 10 and starts a
	/// coroutine; a following 9 only stores myTime[0] = 9.
	/// </summary>
	void _ShowMyReliveCD(int iCur, int iLast)
	{		
		if(iCur >= 0)
		{	
			if(bShowMyHeroReliveCD && _lbMyReliveCD != null)
			{				
				_lbMyReliveCD.text = iCur.ToString();
			}

			if (iCur >= myMaxTime[0])
			{
				myMaxTime[0] = iCur;
				myTime[0] = iCur;
				if(this.gameObject.activeSelf)
					StartCoroutine(_ShowMyReliveCDUI(myMaxTime[0], 0));
			}
			else
			{
				myTime[0] = iCur;
			}
		}
	}

	/// <summary>
	/// Same steps for slot 1. The label index is 0 because partner labels do not include the hero.
	/// </summary>
	void _ShowMyPartnerReliveCD(int iCur, int iLast)
	{			
		if(iCur >= 0)
		{	
			if(bShowMyPartnerReliveCD && LbMyPartnerReliveCD != null)
			{				
				LbMyPartnerReliveCD[0].text = iCur.ToString();
			}
			if (iCur >= myMaxTime[1])
			{
				myMaxTime[1] = iCur;
				myTime[1] = iCur;
				if(this.gameObject.activeSelf)
					StartCoroutine(_ShowMyReliveCDUI(myMaxTime[1], 1));
			}
			else
			{
				myTime[1] = iCur;
			}
		}
	}

	/// <summary>
	/// Slot 2, written to partner label 1.
	/// </summary>
	void _ShowMyPartnerReliveCD2(int iCur, int iLast)
	{			
		if(iCur >= 0)
		{	
			if(bShowMyPartnerReliveCD2 && LbMyPartnerReliveCD != null)
			{				
				LbMyPartnerReliveCD[1].text = iCur.ToString();
			}
			if (iCur >= myMaxTime[2])
			{
				myMaxTime[2] = iCur;
				myTime[2] = iCur;
				if(this.gameObject.activeSelf)
					StartCoroutine(_ShowMyReliveCDUI(myMaxTime[2], 2));
			}
			else
			{
				myTime[2] = iCur;
			}
		}
	}
	
	void _OnMyHeroAliveState(bool bCur, bool bLast)
	{
		// The countdown text shows only while the actor is not alive; on revival the label is
		// cleared.
		bShowMyHeroReliveCD = !bCur;

		if(bCur && _lbMyReliveCD != null)
		{			
			_lbMyReliveCD.text = string.Empty;
		}
	}

 	void _OnMyPartnerAliveState(bool bCur, bool bLast)
	{
		bShowMyPartnerReliveCD = !bCur;

		if(bCur && LbMyPartnerReliveCD != null)
		{
			LbMyPartnerReliveCD[0].text = string.Empty;
		}
	}

	private void _OnMyPartnerAliveState2(bool bCur, bool bLast)
	{
		bShowMyPartnerReliveCD2 = !bCur;

		if (bCur && LbMyPartnerReliveCD != null)
		{
			LbMyPartnerReliveCD[1].text = string.Empty;
		}
	}

    void _ShowEnemyReliveCD(int iCur, int iLast)
	{		
		if(iCur >= 0)
		{		
			// The enemy hero uses LbEnemyPartnerReliveCD[0], so enemy labels line up with slots 0
			// to 2 directly.
			if(bShowEnemyHeroReliveCD && LbEnemyPartnerReliveCD[0] != null)
			{				
				LbEnemyPartnerReliveCD[0].text = iCur.ToString();
			}
			if (iCur >= enemyMaxTime[0])
			{
				enemyMaxTime[0] = iCur;
				enemyTime[0] = iCur;
				if(this.gameObject.activeSelf)
					StartCoroutine(_ShowEnemyReliveCDUI(enemyMaxTime[0], 0));
			}
			else
			{
				enemyTime[0] = iCur;
			}
		}
	}
	
	void _ShowEnemyPartnerReliveCD(int iCur, int iLast)
	{			
		if(iCur >= 0)
		{	
			if(bShowEnemyPartnerReliveCD && LbEnemyPartnerReliveCD[1] != null)
			{				
				LbEnemyPartnerReliveCD[1].text = iCur.ToString();
			}
			if (iCur >= enemyMaxTime[1])
			{
				enemyMaxTime[1] = iCur;
				enemyTime[1] = iCur;
				if(this.gameObject.activeSelf)
					StartCoroutine(_ShowEnemyReliveCDUI(enemyMaxTime[1], 1));
			}
			else
			{
				enemyTime[1] = iCur;
			}
		}
	}

	void _ShowEnemyPartnerReliveCD2(int iCur, int iLast)
	{
		if (iCur >= 0)
		{
			if (bShowEnemyPartnerReliveCD2 && LbEnemyPartnerReliveCD[2] != null)
			{
				LbEnemyPartnerReliveCD[2].text = iCur.ToString();
			}
			if (iCur >= enemyMaxTime[2])
			{
				enemyMaxTime[2] = iCur;
				enemyTime[2] = iCur;
				if (this.gameObject.activeSelf)
					StartCoroutine(_ShowEnemyReliveCDUI(enemyMaxTime[2], 2));
			}
			else
			{
				enemyTime[2] = iCur;
			}
		}
	}
	
	void _OnEnemyHeroAliveState(bool bCur, bool bLast)
	{
		bShowEnemyHeroReliveCD = !bCur;

		if(bCur && LbEnemyPartnerReliveCD[0] != null)
		{			
			LbEnemyPartnerReliveCD[0].text = string.Empty;
		}
	}
	
	void _OnEnemyPartnerAliveState(bool bCur, bool bLast)
	{
		bShowEnemyPartnerReliveCD = !bCur;

		if(bCur && LbEnemyPartnerReliveCD[1] != null)
		{
			LbEnemyPartnerReliveCD[1].text = string.Empty;
		}
	}

	void _OnEnemyPartnerAliveState2(bool bCur, bool bLast)
	{
		bShowEnemyPartnerReliveCD2 = !bCur;

		if (bCur && LbEnemyPartnerReliveCD[2] != null)
		{
			LbEnemyPartnerReliveCD[2].text = string.Empty;
		}
	}

    /// <summary>
    /// Undoes each subscription made in _SetInfo, Start and Initialize, using the same actor fields
    /// and null checks.
    /// </summary>
    protected override void OnDestroy()
    {
		if(MyActor != null)
		{
			MyActor.ReliveCD.RemoveListener(this._ShowMyReliveCD);
			MyActor.Alive.RemoveListener(_OnMyHeroAliveState);	
		}
		
		if (MyPartnerActor != null)
		{      
            MyPartnerActor.ReliveCD.RemoveListener(this._ShowMyPartnerReliveCD);		
			MyPartnerActor.Alive.RemoveListener(_OnMyPartnerAliveState);
		}

		if (MyPartnerActor2 != null)
		{
			MyPartnerActor2.ReliveCD.RemoveListener(this._ShowMyPartnerReliveCD2);
			MyPartnerActor2.Alive.RemoveListener(_OnMyPartnerAliveState2);
		}
		
		if(EnemyActor != null)
		{
			EnemyActor.ReliveCD.RemoveListener(this._ShowEnemyReliveCD);
			EnemyActor.Alive.RemoveListener(_OnEnemyHeroAliveState);			
		}

        if (EnemyPartnerActor != null)
		{			
			EnemyPartnerActor.ReliveCD.RemoveListener(this._ShowEnemyPartnerReliveCD);			
			EnemyPartnerActor.Alive.RemoveListener(_OnEnemyPartnerAliveState);
		}

        if (EnemyPartnerActor2 != null)
        {
            EnemyPartnerActor2.ReliveCD.RemoveListener(this._ShowEnemyPartnerReliveCD2);
            EnemyPartnerActor2.Alive.RemoveListener(_OnEnemyPartnerAliveState2);
        }

		EasyTouch.On_SwipeStart -= On_SwipeStart;
		EasyTouch.On_Swipe -= On_Swipe;
		EasyTouch.On_SwipeEnd -= On_SwipeEnd;
		
		TSingleton<LevelInfoManager>.GetInstance().m_BattleTime.RemoveListener(this._OnBattleTimeUpdate);

        base.OnDestroy();
    }
	
	void On_SwipeStart(Gesture gesture)
	{
		// Swipes made with a joystick finger are ignored, so steering does not close the panel.
		if(gesture.fingerIndex != EasyJoystickNGUI.Instance("0").joystickIndex && gesture.fingerIndex != EasyJoystickNGUI.Instance("1").joystickIndex)
			bSwipe = true;
	}
	
	void On_Swipe(Gesture gesture)
	{
	}
	
	void On_SwipeEnd(Gesture gesture)
	{
		if(bSwipe)
		{
			bSwipe = false;
			
			// When NGUI has already used the gesture as a drag, the flag is reset and the swipe is
			// dropped.
			if(UICamera.UsedDrag)
			{
				UICamera.UsedDrag = false;
				return;
			}
			
			// Only an upward swipe longer than 100 closes the panel.
			if(gesture.swipeLength > 100 && gesture.swipe == EasyTouch.SwipeType.Up)
			{
				Hide();			
			}
		}
	}

	/// <summary>
	/// The fill starts at 1. Each step compares it with (time + 1) / max and snaps down to that
	/// when the fill is above it; otherwise it lowers by deltaTime / value, so it takes about value
	/// seconds to go from 1 to 0. For example, with max 10 and time 10 the check is 1.1, so the
	/// fill eases down; at time 4 the check is 0.5, and a fill still at 0.7 snaps to 0.5. The loop
	/// runs while the stored time is not negative.
	/// </summary>
	IEnumerator _ShowMyReliveCDUI(float value,int index)
	{
		float _f = 1f;

		while(myTime[index] >= 0)
		{
			float _checkValue = (myTime[index] + 1f) / myMaxTime[index];
		 
			if(_f > _checkValue)
			{
				_f = _checkValue;
			}
			else
			{
				_f -= (Time.deltaTime / value);
			}
			
			// Waits about one frame before writing the fill to the sprite.
			yield return new WaitForSeconds(Time.deltaTime);	
			
			if(MyReliveCD[index] != null)
			{
				MyReliveCD[index].fillAmount = _f;
			}

			
			if(myTime[index] > 0 && _f == 0f)
			{
				// This puts the raw seconds into the fill rather than a fraction; the next check
				// then snaps it down. For example, time 3 with max 10 gives 0.4.
				_f = myTime[index];
			}
		}
	}
	
	/// <summary>
	/// Same as _ShowMyReliveCDUI, but reads the enemy arrays and writes to EnemyReliveCD.
	/// </summary>
	IEnumerator _ShowEnemyReliveCDUI(float value,int index)
	{
		float _f = 1f;
		
		while(enemyTime[index] >= 0)
		{
			float _checkValue = (enemyTime[index] + 1f) / enemyMaxTime[index];
			
			if(_f > _checkValue)
			{
				_f = _checkValue;
			}
			else
			{
				_f -= (Time.deltaTime / value);
			}
			
			yield return new WaitForSeconds(Time.deltaTime);	
			
			if(EnemyReliveCD[index] != null)
			{
				EnemyReliveCD[index].fillAmount = _f;
			}

			if(enemyTime[index] > 0.0f && _f == 0.0f)
			{
				_f = enemyTime[index];
			}

		}
	}
	
	void _SetHeroIcon(UISprite spr,string sprName)
	{
		if (spr)
        {
            // A sprite with no atlas gets the battle dynamic atlas before its sprite name is set.
            if (null == spr.atlas)
            {
                spr.atlas = TSingleton<DynamicAtlas>.GetInstance().GetAtlas(UIDefine.BattleDynamicAtlas);
            }
			spr.spriteName = string.Format("{0}", sprName);
        }
	}

	/// <summary>
	/// Heroes take the head of their skin from the combat data, and other roles take the Icon of
	/// their dynamic data. The result is an empty string when nothing is found, and callers then
	/// skip the icon.
	/// </summary>
	string _GetHeadIconByInstanceID(int instanceId)
	{
		string headIcon = string.Empty;
		
		var _actor = DynamicCharactorMgr.GetInstance().FindCharactor(instanceId);

		if(_actor != null)
		{
			if(_actor.staticData.RoleType == CharactorDataDefine.EACTORROLETYPE.E_ACTOR_TYPE_HERO)
			{
				var combatChar = TSingleton<CombatDataRemoteManager>.GetInstance().GetCombatCharByHeroInstanceID(instanceId);

				if (combatChar != null)
				{
					headIcon = HeroPictureManager.GetSkinHeadName(combatChar.combatHero.heroSkin_id);
				}					
			}
			else
			{
				var dynamicData = TSingleton<DynamicCharactorDataMgr>.GetInstance().GetData(_actor.staticData.RoleID);
				
				if (dynamicData != null)
				{
					headIcon = dynamicData.Icon;
				}
			}
		}

        return headIcon;
	}

	void UpdateCD()
	{
		for (int i = 0; i < MyHeadIcon.Length; i++)
		{
			// The slot count comes from MyHeadIcon.Length for both sides, and the current time is
			// passed as the duration.
			StartCoroutine(_ShowMyReliveCDUI(myTime[i], i));
			StartCoroutine(_ShowEnemyReliveCDUI(enemyTime[i], i));
		}
		
	}
	
	protected override void Awake()
	{
		// These copies replace the inline array defaults and must happen before base.Awake runs.
		var xDataDetailInfoTipPanelScript = GetComponent<XDataDetailInfoTipPanel>();
		
		if(xDataDetailInfoTipPanelScript != null)
		{
			// The panel's enabled state follows the data component's.
			enabled = xDataDetailInfoTipPanelScript.enabled;
			
			LbMyPartnerName = xDataDetailInfoTipPanelScript.LbMyPartnerName;
			LbEnemyPartnerName = xDataDetailInfoTipPanelScript.LbEnemyPartnerName;
			LbMyPartnerReliveCD = xDataDetailInfoTipPanelScript.LbMyPartnerReliveCD;
			LbEnemyPartnerReliveCD = xDataDetailInfoTipPanelScript.LbEnemyPartnerReliveCD;
			str_AnimationClipName = xDataDetailInfoTipPanelScript.str_AnimationClipName;

			MyReliveCD = xDataDetailInfoTipPanelScript.MyReliveCD;
	        EnemyReliveCD = xDataDetailInfoTipPanelScript.EnemyReliveCD;

			MyHeadIcon = xDataDetailInfoTipPanelScript.MyHeadIcon;
            EnemyHeadIcon = xDataDetailInfoTipPanelScript.EnemyHeadIcon;
		}
		
		base.Awake();
	}
}
