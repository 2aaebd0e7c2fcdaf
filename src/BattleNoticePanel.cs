/*
 * Shows in-battle situation notices (kills, tower kills, special-equipment purchases) one at a
 * time, with attacker and defender portraits, team-coloured frames, an animation and a sound.
 * NotifyShow starts draining the pending list kept by BattleNoticeView, and each entry passes
 * through ShowNotice and _SetInfo, which fill the widgets and then start the animation and audio.
 * Update polls the playing animation. When it stops, Update hides the notice and _FinishAnimation
 * pulls the next entry, so the list empties as a chain. _bOnlyOne keeps NotifyShow from starting a
 * second chain while one is running. Awake copies configuration from an XDataBattleNoticePanel
 * component, when one is present, before caching the child widgets.
 */
using UnityEngine;
using xGameEngine.Charactor;
using System;
using xGameData.Charactor;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using selneRo.Project.Assets.Scripts.DataManager.CharactorData;
using selneRo.Project.Assets.Scripts.Prop.GameProp.ConcreteProp;
using selneRo.Project.Assets.Scripts.DataManager.Combat;
using selneRo.Project.Assets.Scripts.UIDataManager;
using selneRo.GameLogic.Others.BattleNoticeSystem;
using selneRo.Project.UIScript;
using System.Collections.Generic;
using selneRo.Project.BattleView;
using selneRo.Project.Assets.Scripts.LevelScript.LevelConfig;
using selneRo.Project.Assets.Scripts.DataManager;
using xGameUtility;

/// <summary>
/// Depends on a fixed child hierarchy under SituationNotice: Attack/AttackIcon, Defend/DefIcon and
/// Defend/DefIcon2, each with HeadFrame, OurFrame and EnemyFrame. Renaming any of these breaks the
/// lookups in _InitComponent.
/// </summary>
public class BattleNoticePanel :	NGUIBasePanel
{
	#region init parameters
	/// <summary>
	/// Clip names looked up on the SituationNotice Animation component; Awake may replace the first
	/// two with the values from XDataBattleNoticePanel.
	/// </summary>
	public string DefaultSituationAnim = "SituationNoticeAnimation";
	public string KillSituationAnim = "KilledAnimation";
	public string BuySituationAnim = "BuyEquipAnimation";
	#endregion

	#region notice Audio
	/// <summary>
	/// Sound ids handed to AudioController.PlayAudio by _PlayAudio; a value of 0 or less plays
	/// nothing for that notice.
	/// </summary>
	public int DestroyTowerAudioID;
	public int FirstBloodAudioID;			//一血
	public int DoubleKillAudioID;			//双杀
	public int NormalKillAudioID;			//击杀
	public int KillSpreeAudioID;			//连杀
	public int DominatingAudioID;			//主宰比赛
	public int WickedSickAudioID;			//超神
	public int GodLikeAudioID;				//无敌
	public int HolyShitAudioID;				//超神
	public int ShutDownAudioID;				//终结
	int AcedAudioID;						//团灭

	/// <summary>
	/// Overwritten at runtime with the bought item's SoundId in _SetInfo, before _PlayAudio reads
	/// it for the BuySuperEquip notice.
	/// </summary>
	int BuySuperEquipID;					//购买极品装备
	/// <summary>
	/// This and SuperEquiperKillID override the type-based sound in _PlayAudio when the defender or
	/// the attacker carries super equipment.
	/// </summary>
	int KillSuperEquiperID;					//击杀极品装备持有者
	int SuperEquiperKillID;					//极品装备被击杀

	int GodBossDropEquip;           		//神秘蓝BOSS掉落装备提示
	int GodBroadGetEquip;           		//恭喜拥有全界面广播装备

	#endregion


	#region init members
	/// <summary>
	/// Guards _Init so the widget lookups run once.
	/// </summary>
	bool m_bInit = false;
	/// <summary>
	/// True while no notice chain is running. NotifyShow clears it when it starts the chain, and
	/// PlayListQueue sets it again once the list is empty.
	/// </summary>
	private bool _bOnlyOne = true;
	#endregion

	/// <summary>
	/// Its alpha is set to 1 when a notice is shown and to 0 when one is hidden, so the whole panel
	/// appears and disappears with each notice.
	/// </summary>
	private UIPanel _cachedPanel = null;

	#region 定义变量
	
	private GameObject objSituationNotice;
	private Animation _animSituationNotice;
	/// <summary>
	/// Set when a clip starts; Update watches it to detect the end of the clip.
	/// </summary>
	bool _bAnimSituation = false;
	
	// Notice_ch
	private UILabel _lbSituationNoticeCH;
	private UILabel _lbSituationNoticeCH2;
	private UILabel _lbSituationNoticeCH3;
	
	

	//Ani_Attack
	private UISprite _spAttackIcon;

	// Ani_Defend
	private UISprite _spDefIcon;
	private UISprite _spDefIcon2;
	private UISprite _spItemIcon;

	private UITexture _texAttackerHeadFrame;
	private UITexture _texDefHeadFrame;
	private UITexture _texDefHeadFrame2;
	
	//SuperEquipFrame
	private UISprite _spAttackSEFrame;
	private UISprite _spDefSEFrame;
	private UISprite _spDefSEFrame2;
		
	// Frame
	private GameObject _objAttackFrameOfOur;
	private GameObject _objAttackFrameOfEnemy;
	private GameObject _objDefendFrameOfOur;
	private GameObject _objDefendFrameOfEnemy;
	private GameObject _objDefend2FrameOfOur;
	private GameObject _objDefend2FrameOfEnemy;
	
	//Auto Width for Label_1
	private int widthPreWord ;
	
	/// <summary>
	/// Local positions of the icon parents captured at init; _ResetIconPosition restores them
	/// before each notice so text offsets do not pile up.
	/// </summary>
	private Vector3 AttackIconPos;
	private Vector3 DefIconPos;
	#endregion

	#region 获取或管理数据类
	private BattleNoticeView m_NoticeView;

	/// <summary>
	/// Finds or adds the BattleNoticeView component on first access; its NoticeList is the queue
	/// this panel consumes.
	/// </summary>
	public BattleNoticeView NoticeView
	{
		get
		{ 
			if (m_NoticeView == null)
			{
				m_NoticeView = gameObject.GetComponent<BattleNoticeView>();
				if(m_NoticeView == null)
				{
					m_NoticeView = gameObject.AddComponent<BattleNoticeView>();
				}
			}

			return m_NoticeView;
		}
		
		private set
		{ 
			m_NoticeView = value; 
		}
	}
	#endregion


	#region 接口函数

	/// <summary>
	/// Does nothing while a chain is already running, because that chain keeps pulling entries
	/// through _FinishAnimation until the list is empty.
	/// </summary>
	public void NotifyShow()
	{
		if (_bOnlyOne == true)
		{
			PlayListQueue(NoticeView.NoticeList);
			_bOnlyOne = false;
		}
	}

	/// <summary>
	/// Shows the panel if it is hidden, then fills and starts the notice; a direct call bypasses
	/// the queue.
	/// </summary>
	public void ShowNotice(NoticeContent content, BattleNoticeType type)
	{
		if (IsShow == false)
		{
			Show();
		}
		
		_SetInfo(content, type);
	}
	#endregion
	
	/// <summary>
	/// Hide panel.
	/// </summary>
	public override  bool Hide()
	{
		return base.Hide();
	}

	#region Mono函数
	/// <summary>
	/// The configuration is copied before base.Awake and _Init run, so the inspector values are in
	/// place before any widget is set up.
	/// </summary>
	protected override void Awake()
	{
		XDataBattleNoticePanel cDataBattleNotice = GetComponent<XDataBattleNoticePanel>();
		if(cDataBattleNotice != null)
		{
			enabled = cDataBattleNotice.enabled;
			
			DefaultSituationAnim = cDataBattleNotice.DefaultSituationAnim;
			KillSituationAnim = cDataBattleNotice.KillSituationAnim;

			DestroyTowerAudioID = cDataBattleNotice.DestroyTowerAudioID;
			FirstBloodAudioID = cDataBattleNotice.FirstBloodAudioID;
			DoubleKillAudioID = cDataBattleNotice.DoubleKillAudioID;
			NormalKillAudioID = cDataBattleNotice.NormalKillAudioID;
			KillSpreeAudioID = cDataBattleNotice.KillSpreeAudioID;
			DominatingAudioID = cDataBattleNotice.DominatingAudioID;
			WickedSickAudioID = cDataBattleNotice.WickedSickAudioID;
			GodLikeAudioID = cDataBattleNotice.GodLikeAudioID;
			HolyShitAudioID = cDataBattleNotice.HolyShitAudioID;
			ShutDownAudioID = cDataBattleNotice.ShutDownAudioID;

			BuySuperEquipID = cDataBattleNotice.BuySuperEquipID;
			KillSuperEquiperID = cDataBattleNotice.KillSuperEquiperID;
			SuperEquiperKillID = cDataBattleNotice.SuperEquiperKillID;
			GodBossDropEquip = cDataBattleNotice.GodBossDropEquip;
			GodBroadGetEquip = cDataBattleNotice.GodBroadGetEquip;


		}
		
		base.Awake();
		{
			if (m_bInit == false)
			{
				_Init();
			}
		}
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
	}
	
	/// <summary>
	/// HideNotice sets the alpha to 0 before _FinishAnimation, which may show the next entry at
	/// once and set the alpha back to 1, so queued notices follow each other within the same frame.
	/// </summary>
	void Update()
	{
		if(_bAnimSituation && !_animSituationNotice.isPlaying)
		{
			_bAnimSituation = false;
			HideNotice(objSituationNotice);
			_FinishAnimation();
		}
	}
	#endregion

	#region 基础方法
	void _Init()
	{
		_InitComponent();//初始化组件
		m_bInit = true;
	}

	/// <summary>
	/// 初始化组件
	/// </summary>
	void _InitComponent()
	{
		// panel
		Transform trans = transform;
		// SituationNotice must exist: Find returns null for a missing child, and reading
		// .gameObject from null throws before the null check below is reached.
		_cachedPanel = GetComponent<UIPanel>();


		objSituationNotice = trans.Find ("SituationNotice").gameObject;
		if (objSituationNotice != null) 
		{
			Transform tranSituationNotice = objSituationNotice.transform;
			_animSituationNotice = tranSituationNotice.GetComponent<Animation>();
			_lbSituationNoticeCH = tranSituationNotice.FindChild("Notice_ch").GetComponent<UILabel>();
			if (_lbSituationNoticeCH != null) 
			{
				// Example: a 24-point font gives 24 pixels per character for the offset computed
				// in _SetInfo.
				widthPreWord = _lbSituationNoticeCH.fontSize;
			}

			// Notice_ch_2 holds the two-line text used for purchase notices. When it is absent,
			// both extra labels stay null, and _SetInfo tests _lbSituationNoticeCH2 before using
			// them.
			if (tranSituationNotice.FindChild("Notice_ch_2") != null) 
			{
				_lbSituationNoticeCH2 = tranSituationNotice.FindChild("Notice_ch_2/Label_1").GetComponent<UILabel>();
				_lbSituationNoticeCH3 = tranSituationNotice.FindChild("Notice_ch_2/Label_2").GetComponent<UILabel>();
			} 

			_spAttackIcon = tranSituationNotice.Find ("Attack/AttackIcon").GetComponent<UISprite>();
			if(_spAttackIcon != null)
			{
				// The parent's position is stored because the text offset moves the whole Attack
				// node, not only the sprite.
				AttackIconPos = _spAttackIcon.transform.parent.localPosition;
			}
			
			_spDefIcon = tranSituationNotice.Find ("Defend/DefIcon").GetComponent<UISprite>();
			_spDefIcon2 = tranSituationNotice.Find ("Defend/DefIcon2").GetComponent<UISprite>();

			_texAttackerHeadFrame = tranSituationNotice.Find("Attack/AttackIcon/HeadFrame").GetComponent<UITexture>();
			_texDefHeadFrame = tranSituationNotice.Find ("Defend/DefIcon/HeadFrame").GetComponent<UITexture>();
			_texDefHeadFrame2 = tranSituationNotice.Find ("Defend/DefIcon2/HeadFrame").GetComponent<UITexture>();

			if(_spDefIcon != null)
			{
				DefIconPos = _spDefIcon.transform.parent.localPosition;
			}

			// EquipFrame is optional; without it the super-equipment frames and the item icon stay
			// null.
			if( null != tranSituationNotice.Find ("Attack/AttackIcon/EquipFrame"))
			{
				_spAttackSEFrame = tranSituationNotice.Find ("Attack/AttackIcon/EquipFrame").GetComponent<UISprite>();
				_spDefSEFrame = tranSituationNotice.Find("Defend/DefIcon/EquipFrame").GetComponent<UISprite>();
				_spDefSEFrame2 = tranSituationNotice.Find ("Defend/DefIcon2/EquipFrame").GetComponent<UISprite>();
				_spItemIcon = tranSituationNotice.Find ("Defend/DefIcon/EquipIcon").GetComponent<UISprite>();
			}

			_objAttackFrameOfOur = tranSituationNotice.Find("Attack/AttackIcon/OurFrame").gameObject;
			_objAttackFrameOfEnemy = tranSituationNotice.Find ("Attack/AttackIcon/EnemyFrame").gameObject;
			_objDefendFrameOfOur = tranSituationNotice.Find ("Defend/DefIcon/OurFrame").gameObject;
			_objDefendFrameOfEnemy = tranSituationNotice.Find ("Defend/DefIcon/EnemyFrame").gameObject;
			_objDefend2FrameOfOur = tranSituationNotice.Find ("Defend/DefIcon2/OurFrame").gameObject;
			_objDefend2FrameOfEnemy = tranSituationNotice.Find ("Defend/DefIcon2/EnemyFrame").gameObject;

			// init component
			NoticeView = gameObject.GetComponent<BattleNoticeView>();
			// The NoticeView getter has already found or added the component, so this branch only
			// repeats that step.
			if(NoticeView == null)
			{
				NoticeView= gameObject.AddComponent<BattleNoticeView>();
			}
		}
	}
		
	/// <summary>
	/// Fills every widget for one notice, then starts the animation and audio. The team frames,
	/// text and position offset are set first, then the attacker slot, then the defender slot,
	/// which is reused to show the bought item on purchase notices.
	/// </summary>
	private void _SetInfo(NoticeContent content, BattleNoticeType type)
	{
		_SetShowNotice(type);

		int stringLength = 0;

		float offset = 0.0f;

		if(type == BattleNoticeType.Situation)
		{
			_SetNoticeTeam(content.AttackTeamID);
			
			// A positive BuySEId selects the two-label purchase layout; otherwise the single
			// Notice_ch label is used.
			if (content.BuySEId > 0) 
			{
				_lbSituationNoticeCH.enabled = false;
				if (_lbSituationNoticeCH2 != null) 
				{
					_lbSituationNoticeCH2.enabled = true;
					_lbSituationNoticeCH3.enabled = true;
				}

				if (_lbSituationNoticeCH2 != null) 
				{
					// For "A|B", Label_1 shows A and Label_2 shows B. Text after a second '|' is
					// dropped. Without '|', all of the text goes to Label_1 and Label_2 is
					// cleared.
					if (content.Info.Contains("|")) 
					{
						string[] strInfo = content.Info.Split('|');
						_lbSituationNoticeCH2.text = strInfo[0];
						_lbSituationNoticeCH3.text = strInfo[1];
					}
					else
					{
						_lbSituationNoticeCH2.text = content.Info;
						_lbSituationNoticeCH3.text = string.Empty;
					}

					// Integer division; widthPreWord must be nonzero. Example: width 120 and
					// widthPreWord 24 give 5 characters, so offset = (5-2)*0.5*24 = 36, moving the
					// attacker 36 left and the defender 36 right. Two characters give 0, and one
					// character gives -12, which pulls the icons inward.
					stringLength = _lbSituationNoticeCH2.width / widthPreWord;

					offset = ((stringLength - 2)*0.5f) * widthPreWord;
				}
			} 
			else 
			{
				_lbSituationNoticeCH.enabled = true;
				if (_lbSituationNoticeCH2 != null) 
				{
					_lbSituationNoticeCH2.enabled = false;
					_lbSituationNoticeCH3.enabled = false;
				}

				if (_lbSituationNoticeCH != null) 
				{
					_lbSituationNoticeCH.text = content.Info;

					stringLength = _lbSituationNoticeCH.width / widthPreWord;

					offset = ((stringLength - 2)*0.5f) * widthPreWord;
				}
			}

			// Restores the init positions so this notice's offset is applied from the base layout,
			// not added to the previous notice's offset.
			_ResetIconPosition();

			// The attacker portrait is shown only when AttackID is positive and an icon name
			// resolves; otherwise its parent node is hidden.
			if (content.AttackID > 0)
			{
				string attack_arrName = _GetHeadIconByInstanceID(content.AttackID);

				if (attack_arrName.CompareTo(string.Empty) != 0)
				{
					if (_spAttackIcon != null) 
					{
						GameObject goAttackIcon = _spAttackIcon.transform.parent.gameObject;

						// 作战地图模式不为BasicBoss时，需要计算文字偏移量
						var combatDataRemoteManager = TSingleton<CombatDataRemoteManager>.GetInstance();
                        // In the BasicBoss map mode the portraits stay at their init positions
                        // whatever the text length.
                        if (combatDataRemoteManager.MapMode != CombatMapMode.BasicBoss)
						{
							goAttackIcon.transform.localPosition = new Vector3(goAttackIcon.transform.localPosition.x - offset,
							                                                   goAttackIcon.transform.localPosition.y,
							                                                   goAttackIcon.transform.localPosition.z);
						}

						if(goAttackIcon.activeSelf == false)
						{
							goAttackIcon.SetActive(true);
						}

						_SetHeroIcon(_spAttackIcon, attack_arrName);

						// A super-equipment holder gets the equipment frame in place of the
						// head-frame texture.
						if (content.AttackSENum > 0)
						{
							if(_spAttackSEFrame)
							{
								_spAttackSEFrame.gameObject.SetActive(true);
							}

							_texAttackerHeadFrame.gameObject.SetActive(false);
						}
						else 
						{
							if(_spAttackSEFrame)
							{
								_spAttackSEFrame.gameObject.SetActive(false);
							}

							_texAttackerHeadFrame.gameObject.SetActive(true);

							_SetHeroHeadFrame(_texAttackerHeadFrame, content.AttackID);
						}
					}
				}
				else
				{
					if(_spAttackIcon != null)
					{
						GameObject attackIcon = _spAttackIcon.transform.parent.gameObject;
						if (attackIcon.activeSelf == true)
						{
							attackIcon.SetActive(false);
						}
					}
				}
			}
			else
			{
				if(_spAttackIcon != null)
				{
					GameObject attackIcon = _spAttackIcon.transform.parent.gameObject;
					if (attackIcon.activeSelf == true)
					{
						attackIcon.SetActive(false);
					}
				}
			}

			// The defender's sprite and head frame are copied into both DefIcon and DefIcon2.
			if (content.DefID > 0)
			{
				string defend_arrName = _GetHeadIconByInstanceID(content.DefID);
				
				if (defend_arrName.CompareTo(string.Empty) != 0)
				{
					if (_spDefIcon != null)
					{
						GameObject goDefIcon = _spDefIcon.transform.parent.gameObject;
						// 作战地图模式不为BasicBoss时，需要计算文字偏移量
						var combatDataRemoteManager = TSingleton<CombatDataRemoteManager>.GetInstance();
                        if (combatDataRemoteManager.MapMode != CombatMapMode.BasicBoss)
						{
							goDefIcon.transform.localPosition = new Vector3(goDefIcon.transform.localPosition.x + offset,
							                                                goDefIcon.transform.localPosition.y,
							                                                goDefIcon.transform.localPosition.z);
						}

						if(goDefIcon.activeSelf == false)
						{
							goDefIcon.SetActive(true);
						}						

						// Re-enabled here because the purchase branch below disables the sprite
						// and hides DefIcon2.
						_spDefIcon.enabled = true;
						_spDefIcon2.gameObject.SetActive(true);
						_SetHeroIcon(_spDefIcon, defend_arrName);
						_SetHeroIcon(_spDefIcon2, defend_arrName);
						
						if (content.DefSENum > 0)
						{
							if (_spDefSEFrame != null) 
							{
								_spDefSEFrame.gameObject.SetActive(true);
								_spDefSEFrame2.gameObject.SetActive(true);
								// The item icon belongs only to purchase notices, so it is hidden
								// in both kill branches.
								_spItemIcon.gameObject.SetActive(false);
							}
							
							_texDefHeadFrame.gameObject.SetActive(false);
							_texDefHeadFrame2.gameObject.SetActive(false);
						}
						else 
						{
							if (_spDefSEFrame != null) 
							{
								_spDefSEFrame.gameObject.SetActive(false);
								_spDefSEFrame2.gameObject.SetActive(false);
								_spItemIcon.gameObject.SetActive(false);
							}

							_texDefHeadFrame.gameObject.SetActive(true);
							_texDefHeadFrame2.gameObject.SetActive(true);
							
							_SetHeroHeadFrame(_texDefHeadFrame, content.DefID);
							_SetHeroHeadFrame(_texDefHeadFrame2, content.DefID);
						}
					}
				}
				else
				{
					if(_spDefIcon != null)
					{
						GameObject defIcon = _spDefIcon.transform.parent.gameObject;
						if (defIcon.activeSelf == true)
						{
							defIcon.SetActive(false);
						}
					}
				}

			} 
			else if( content.BuySEId > 0 )
			{
				// Purchase with no defender: the defender slot shows the bought item's icon inside
				// the equipment frame instead of a portrait.
				GameObject defIcon = _spDefIcon.transform.parent.gameObject;
				if(defIcon.activeSelf == false)
				{
					defIcon.SetActive(true);
				}

				BattleProp itemData = TSingleton<BattlePropManager>.GetInstance().GetData(content.BuySEId);
				if (itemData != null && _spItemIcon != null) 
				{
					_spItemIcon.spriteName = itemData.Icon;

					_spItemIcon.gameObject.SetActive(true);
					_spDefSEFrame.gameObject.SetActive(true);

					_texDefHeadFrame.gameObject.SetActive(false);
					_texDefHeadFrame2.gameObject.SetActive(false);
					
					_spDefIcon.enabled = false;
					_spDefIcon2.gameObject.SetActive(false);

					// Lets _PlayAudio use this item's own sound for the BuySuperEquip notice.
					BuySuperEquipID = itemData.SoundId;
				}
			}
			else
			{
				if(_spDefIcon != null)
				{
					GameObject defIcon = _spDefIcon.transform.parent.gameObject;
					if(defIcon.activeSelf == true)
					{
						defIcon.SetActive(false);
					}
				}
			}

		}
		else
		{
			// Only Situation notices fill the widgets. For other types _PlayAnimation does
			// nothing, but _PlayAudio still runs.
			Debug.LogError("The notice is Eorror");
		}


		// The buy flag comes from BuySEId, so a purchase takes precedence over the kill animation.
		_PlayAnimation(type, content.bPlayKillAnim, content.BuySEId > 0);

		_PlayAudio(content.NoticeType, content.AttackSENum, content.DefSENum);
	}

	/// <summary>
	/// The attacker counts as "ours" when its team id equals the player's team in LevelInfoManager.
	/// </summary>
	private void _SetNoticeTeam(int iAttackTeamId)
	{
		if (iAttackTeamId == TSingleton< LevelInfoManager>.GetInstance().PlayerTeamID) 
		{
			_SetNoticeFrame(true);
		} 
		else 
		{
			_SetNoticeFrame(false);
		}
	}

	/// <summary>
	/// With bSelf true, the attacker shows OurFrame and both defender slots show EnemyFrame; with
	/// false, every slot is reversed, so the defender always gets the side opposite the attacker.
	/// SetActive is called only when the state changes.
	/// </summary>
	private void _SetNoticeFrame(bool bSelf)
	{
		if (_objAttackFrameOfOur != null) 
		{
			if (_objAttackFrameOfOur.activeSelf != bSelf) 
			{
				_objAttackFrameOfOur.SetActive(bSelf);
			}
		}

		if (_objAttackFrameOfEnemy != null) 
		{
			if (_objAttackFrameOfEnemy.activeSelf == bSelf) 
			{
				_objAttackFrameOfEnemy.SetActive(!bSelf);
			}
		}

		if (_objDefendFrameOfOur != null) 
		{
			if (_objDefendFrameOfOur.activeSelf == bSelf) 
			{
				_objDefendFrameOfOur.SetActive(!bSelf);
			}
		}

		if (_objDefendFrameOfEnemy != null) 
		{
			if (_objDefendFrameOfEnemy.activeSelf != bSelf) 
			{
				_objDefendFrameOfEnemy.SetActive(bSelf);
			}
		}

		if (_objDefend2FrameOfOur != null) 
		{
			if (_objDefend2FrameOfOur.activeSelf == bSelf) 
			{
				_objDefend2FrameOfOur.SetActive(!bSelf);
			}
		}

		if (_objDefend2FrameOfEnemy != null) 
		{
			if (_objDefend2FrameOfEnemy.activeSelf != bSelf) 
			{
				_objDefend2FrameOfEnemy.SetActive(bSelf);
			}
		}
	}

	/// <summary>
	/// Other notice types activate nothing here.
	/// </summary>
	private void _SetShowNotice(BattleNoticeType type)
	{
		if (type == BattleNoticeType.Situation) 
		{
			objSituationNotice.SetActive(true);

			if(_cachedPanel)
			{
				_cachedPanel.alpha = 1.0f;
			}
		}
	}

	/// <summary>
	/// The clip is chosen as purchase first, then kill, then default. _bAnimSituation is set only
	/// when a clip starts, which is what lets Update advance the queue.
	/// </summary>
	private void _PlayAnimation(BattleNoticeType type, bool isKillAnim, bool buy)
	{
		if (type == BattleNoticeType.Situation && _animSituationNotice != null)
		{
			if (!buy)
			{
				if (!isKillAnim)
				{
					_animSituationNotice.Play(DefaultSituationAnim);
				}
				else
				{
					// The kill clip runs at half speed, so it lasts twice its authored length.
					_animSituationNotice.animation[KillSituationAnim].speed = 0.5f;
					_animSituationNotice.Play(KillSituationAnim);
				}
			}
			else
			{
				_animSituationNotice.Play(BuySituationAnim);
			}

			_bAnimSituation = true;
		}
	}

	/// <summary>
	/// The notice type selects a base sound. DefSENum then overrides it, and AttackSENum overrides
	/// last, so the attacker wins when both carry super equipment: Kill with both counts positive
	/// plays SuperEquiperKillID. Types not listed keep 0 and play nothing.
	/// </summary>
	private void _PlayAudio(BattleNoticeDefine.SubNoticeID type, int attackSENum, int defSENum)
	{    
		int audioId = 0;

		switch (type)
		{
		case BattleNoticeDefine.SubNoticeID.FirstBlood:
			audioId = FirstBloodAudioID;
			break;

		case BattleNoticeDefine.SubNoticeID.DoubleKill:
			audioId = DoubleKillAudioID;
			break;

		case BattleNoticeDefine.SubNoticeID.Kill:
			audioId = NormalKillAudioID;
			break;

		case BattleNoticeDefine.SubNoticeID.DestroyTower:
			audioId = DestroyTowerAudioID;
			break;

		case BattleNoticeDefine.SubNoticeID.KillSpree:
			audioId = KillSpreeAudioID;
			break;

		case BattleNoticeDefine.SubNoticeID.Dominating:
			audioId = DominatingAudioID;
			break;

		case BattleNoticeDefine.SubNoticeID.WickedSick:
			audioId = WickedSickAudioID;
			break;

		case BattleNoticeDefine.SubNoticeID.GodLike:
			audioId = GodLikeAudioID;
			break;

		case BattleNoticeDefine.SubNoticeID.HolyShit:
			audioId = HolyShitAudioID;
			break;

		case BattleNoticeDefine.SubNoticeID.ShutDown:
			audioId = ShutDownAudioID;
			break;

		case BattleNoticeDefine.SubNoticeID.Aced:
			audioId = AcedAudioID;
			break;

		case BattleNoticeDefine.SubNoticeID.BuySuperEquip:
			audioId = BuySuperEquipID;
			break;

		case BattleNoticeDefine.SubNoticeID.GodBossDropEquip:
			audioId = GodBossDropEquip;
			break;

		case BattleNoticeDefine.SubNoticeID.GodBroadGetEquip:
			audioId = GodBroadGetEquip;
			break;

		case BattleNoticeDefine.SubNoticeID.GodBossAppear:
			audioId = 3814;
			break;
		}

		if (defSENum > 0)
		{
			audioId = KillSuperEquiperID;
		}

		if (attackSENum > 0)
		{
			audioId = SuperEquiperKillID;
		}

		// Ids of 0 or less are skipped, including every type not listed above.
		if (audioId > 0)
		{
			xGameUtility.TSingleton<xGameEngine.Audio.AudioController>.GetInstance().PlayAudio(audioId);
		}
	}


	/// <summary>
	/// Finishs the animation.
	/// </summary>
	private void _FinishAnimation()
	{
		// Advances the chain: shows the next queued entry, or marks the panel idle when the list
		// is empty.
		PlayListQueue (NoticeView.NoticeList);
	}

	/// <summary>
	/// Zeroes the panel alpha even when obj is null or already inactive.
	/// </summary>
	private void HideNotice(GameObject obj)
	{
		if(obj != null)
		{	
			if(obj.activeSelf == true)
			{
				obj.SetActive(false);
			}
		}

		if (_cachedPanel) 
		{
			_cachedPanel.alpha = 0.0f;
		}
	}

	// notice list queue
	private void PlayListQueue(List<NoticeContent> list)
	{
		// A null list returns without touching _bOnlyOne.
		if(list == null){
			return;
		}

		if (list.Count > 0) 
		{
			// First in, first out: the head entry is shown first and only then removed from the
			// list.
			ShowNotice(list[0], BattleNoticeType.Situation);
			
			list.Remove(list[0]);
		}
		else
		{
			// Marks the chain finished so the next NotifyShow can start a new one.
			_bOnlyOne = true;
		}
	}

	#endregion

	#region common function
	
	/// <summary>
	/// Returns the role data Icon for an instance id, or an empty string when the character or its
	/// role data is not found.
	/// </summary>
	private string _GetHeroIconByInstanceID(int iInstanceID)
	{
		string retName = string.Empty;
		
		DynamicCharactor dyc = DynamicCharactorMgr.GetInstance().FindCharactor(iInstanceID);
		if (dyc == null)
		{
			return string.Empty;
		}
		
		xGameData.Charactor.ConcreteCharactor.DynamicCharactor.DynamicCharactorData xdc = TSingleton<DynamicCharactorDataMgr>.GetInstance().GetData(dyc.staticData.RoleID);
		if (xdc == null)
		{
			return string.Empty;
		}
		
		retName = xdc.Icon;
		
		return retName;
	}



	/// <summary>
	/// The local player's portrait comes from the skin head of its combat hero; other characters
	/// use their role data Icon. An empty result makes _SetInfo hide that portrait slot.
	/// </summary>
	private string _GetHeadIconByInstanceID(int instanceId)
	{
		string retName = string.Empty;
		
		DynamicCharactor dyc = DynamicCharactorMgr.GetInstance().FindCharactor (instanceId);
		if (dyc != null)
		{		
			if (dyc.staticData.RoleType == CharactorDataDefine.EACTORROLETYPE.RT_LocalPlayer)
			{					
				CombatCharInfo charInfo = TSingleton<CombatDataRemoteManager>.GetInstance ().GetCombatCharByHeroInstanceID (instanceId);
				if(charInfo != null)
				{
					retName = HeroPictureManager.GetSkinHeadName(charInfo.combatHero.heroSkin_id);
				}
			}
			else
			{
				xGameData.Charactor.ConcreteCharactor.DynamicCharactor.DynamicCharactorData dataInfo = TSingleton<DynamicCharactorDataMgr>.GetInstance().GetData(dyc.staticData.RoleID);
				if (dataInfo != null)
				{
					retName = dataInfo.Icon;
				}
			}
		}
		
		return retName;
	}

	/// <summary>
	/// The two defender sprites share one parent position, DefIconPos.
	/// </summary>
	private void _ResetIconPosition()
	{
		if (_spAttackIcon != null) 
		{
			_spAttackIcon.transform.parent.localPosition = AttackIconPos;
		}

		if(_spDefIcon != null)
		{
			_spDefIcon.transform.parent.localPosition = DefIconPos;
		}

		if(_spDefIcon2 != null)
		{
			_spDefIcon2.transform.parent.localPosition = DefIconPos;
		}
	}

	/// <summary>
	/// The battle dynamic atlas is assigned only when the sprite has no atlas yet; a null sprite is
	/// ignored.
	/// </summary>
	private void _SetHeroIcon(UISprite spr, string sprName)
	{
		if(spr)
		{
			if(null == spr.atlas)
			{
				spr.atlas = xGameUtility.TSingleton<DynamicAtlas>.GetInstance().GetAtlas(UIDefine.BattleDynamicAtlas);
			}
			spr.spriteName = string.Format("{0}", sprName);
		}
	}

	/// <summary>
	/// The main hero gets the player's equipped head frame, and others get HeadFrame from their
	/// combat info. When neither lookup applies, frame id 0 is passed to GetShapeFrameTex.
	/// </summary>
	private static void _SetHeroHeadFrame(UITexture texFrame, int instanceID)
	{
		if (null == texFrame)
		{
			return;
		}

		int iFrameId = 0;
		if (TSingleton<LevelInfoManager>.GetInstance().GetMainHeroID() == instanceID)
		{
			iFrameId = TSingleton<UserData>.GetInstance().ShapeFrameData.UsingHeadFrame.Value;
		}
		else
		{
			CombatCharInfo tCCI = TSingleton<CombatDataRemoteManager>.GetInstance().GetCombatCharByHeroInstanceID(instanceID);
			if(tCCI != null)
			{
				iFrameId = tCCI.HeadFrame;
			}
		}
		
		texFrame.mainTexture = TextureResMgr.Instance.GetShapeFrameTex(iFrameId);
	}
	#endregion
}
