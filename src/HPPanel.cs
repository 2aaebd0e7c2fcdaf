/*
 * Drives the overhead bar shown above one DynamicCharactor: HP, MP or energy, experience, level,
 * name and star rank. Init binds the panel to an actor, fills the sliders from the actor's stored
 * values, subscribes to its data-change, alive and visibility events, and raises every child
 * widget's depth by an amount based on team and instance id. The update callbacks then re-read the
 * actor's values, not the event arguments, to refresh each bar. ResetPanel and OnDestroy drop the
 * subscriptions, and ResetPanel also subtracts the depth offset and detaches the panel. That lets
 * one panel be bound again with Init later, and Update hides any panel that has no parent.
 */
using System.Collections.Generic;
using UnityEngine;

using xGameEngine.Audio;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using xGameData.Charactor;
using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.Project.Assets.Scripts.DataManager.Combat;
using xGameUtility;
using selneRo.Project.Assets.Scripts.LevelScript.LevelConfig;
using selneRo.Project.Assets.Scripts.DataManager.Actor;
using EACTORROLETYPE = xGameData.Charactor.CharactorDataDefine.EACTORROLETYPE;

/// <summary>
/// 头顶血条面板
/// </summary>
public class HPPanel : NGUIBasePanel
{
    //主控制器引用
    private DynamicCharactor m_actor;

    //【主人】你的血
    private UISlider                                    m_HPSlider = null;

    /// <summary>
    /// Used for MP or for energy, depending on the actor's consume type; the sprite is switched
    /// between "Yellow_Bar" and "Blue_Bar" to match.
    /// </summary>
    private UISlider                                    m_MPSlider = null;

    private UISlider                                    m_EXPSlider = null;

    private UISprite                                    m_ExpFore = null;

    private UILabel m_Name = null;

    private UILabel m_Level = null;

    /// <summary>
    /// Tiled sprite whose tile width is OneHP divided by max HP, so each tile stands for OneHP
    /// health points.
    /// </summary>
    public UISprite                                     unitOne = null;

    public float                                        OneHP = 100.0f;

    public UISprite                                     unitTwo = null;

    public float                                        TwoHP = 1000.0f;

    /// <summary>
    /// Every child widget, inactive ones included, collected once on the first Init and reused for
    /// all later depth, enable and gray changes.
    /// </summary>
    private UIWidget[]                                  uiWidgets = null;

    /// <summary>
    /// Depth amount last added to every widget by Init; ResetPanel subtracts the same amount so the
    /// depths return to their base values before the next bind.
    /// </summary>
    private int                                         _depthAdd = 0;

    /// <summary>
    /// Set for heroes on the player's team; Update then waits for the main hero id to be known and
    /// raises this panel by a further 400 if it belongs to the main hero.
    /// </summary>
    public bool                                         _ResetMainAcotrDepth = false;

    /// <summary>
    /// Static, so the enemy hero list is built by the first panel that needs it and then shared by
    /// every panel; its order decides each enemy hero's experience bar color.
    /// </summary>
    private static List<DynamicCharactor>               mCachedEnemyHeroList = null;
	
    public GameObject                                   StarGo = null;

    /// <summary>
    /// One x offset per star slot, indexed by star count minus one; its length also sets how many
    /// children of StarGo are toggled.
    /// </summary>
    public int[]                                        StarOffset;

    // Use this for initialization
	private void Start () 
    {
        // The collider is switched off so the overhead bar does not take input.
        if ( base.collider != null )
        {
            base.collider.enabled = false;
        }

        LevelInfoManager.GetInstance().m_BattleStarted.AddListener(OnBattleStateChange);
    }
    
    void OnBattleStateChange(bool cur, bool last)
    {
        // Runs once, on the first change to a started battle, and unsubscribes itself; the enemy
        // hero list is only complete after the battle has started.
        if(cur)
        {
            LevelInfoManager.GetInstance().m_BattleStarted.RemoveListener(OnBattleStateChange);
            InitExpForegroundColor();
        }
    }

    public void ResetPanel()
    {
        // Must run while m_actor is still set, because RemoveListener uses the actor to find the
        // events it subscribed to.
        RemoveListener();

        m_actor = null;

        if(null != base.gameObject && null != base.gameObject.transform && null != base.gameObject.transform.parent)
        {
            base.gameObject.transform.parent = null;
        }
        
        // Undoes the depth raise and disables the widgets; the object is only deactivated when
        // Init has already collected the widgets.
        if (uiWidgets != null)
        {
            foreach (UIWidget widget in uiWidgets)
            {
                widget.enabled = false;
                widget.depth -= _depthAdd;
            }

            if (base.gameObject != null)
            {
                base.gameObject.SetActive(false);
            }
        }
    }
    
	public void Init(DynamicCharactor actor) 
	{
        // Drops subscriptions held for any previously bound actor before m_actor is replaced.
        RemoveListener();

		this.m_actor = actor;

        m_HPSlider  = GetWidget<UISlider>("HPSlider");
        m_MPSlider  = GetWidget<UISlider>("MPSlider");

        if(m_HPSlider != null)
        {
            int now;
            // If either HP value is missing, Init returns here and skips the name, the listeners,
            // the follow target and the depth setup, so the panel stays unbound to events.
            if (!this.m_actor.DynamicData.GetValue((int)CharactorDataDefine.ECONDITIONTYPE.CONDITIONTYPEHP, out now))  //当前血
            {
                return;
            }

            int total;
            if (!this.m_actor.DynamicData.GetValue((int)CharactorDataDefine.ECONDITIONTYPE.CONDITIONTYPEHPMAX, out total))    //上限
            {
                return;
            }

            // Guards against division by zero. For example, HP 350 of 700 gives a slider value of
            // 0.5, and a max of 0 is treated as 1.
            if (total <= 0)
            {
                total = 1;
            }
            
            m_HPSlider.value    = 1.0f * now / total;
        }

        if(m_MPSlider != null)
        {
            m_MPSlider.value = 1.0f;        //默认满的
        }

        if (this.m_MPSlider != null)
        {
            // ACONSUM_TYPE_NONE keeps the bar but leaves it empty; energy and MP only change the
            // sprite here, and OnEnable or the listeners fill in the value.
            if (actor.staticData.ConsumeType == EACTORCONSUMTYPE.ACONSUM_TYPE_ENERGY)
            {
                (this.m_MPSlider.foregroundWidget as UISprite).spriteName = "Yellow_Bar";
            }
			else if( actor.staticData.ConsumeType == EACTORCONSUMTYPE.ACONSUM_TYPE_MP)
            {
                (this.m_MPSlider.foregroundWidget as UISprite).spriteName = "Blue_Bar";
            }
			else if( actor.staticData.ConsumeType == EACTORCONSUMTYPE.ACONSUM_TYPE_NONE)
			{
				this.m_MPSlider.value = 0.0f;
			}
        }
        
        m_Name = GetWidget<UILabel>("Name");

        // Labels are only written when the player has a character name.
        if (m_Name != null && UserData.GetInstance().charName != string.Empty)
        {    
            int roleId = m_actor.staticData.RoleID;
            
            // For a unit whose instance id differs from its owner's id, the owner's RoleID is
            // used, so the name is looked up through the owning hero.
            if (m_actor.InstanceID != m_actor.OwnerID)
            {
                DynamicCharactor owner = DynamicCharactorMgr.GetInstance().FindCharactor(m_actor.OwnerID);
                
                if(null != owner && null != owner.staticData)
                {
                    roleId = owner.staticData.RoleID;
                }
            }

            // Name priority: the remote combat record for this team and role, then the player's
            // own name for the player's team, then the static name.
            CombatCharInfo info = CombatDataRemoteManager.GetInstance().GetComBatCharByHero(m_actor.TeamID, roleId);

            if (info != null)
            {
                m_Name.text = string.Format("{0}", info.charName);
            }
            else
            {
                if (m_actor.TeamID == LevelInfoManager.GetInstance().PlayerTeamID)
                {
                    m_Name.text = string.Format("{0}", UserData.GetInstance().charName);
                }
                else
                {
                    m_Name.text = string.Format("{0}", m_actor.staticData.Name);
                }
            }
        }

        m_Level = GetWidget<UILabel>("Level");

        if (GetWidget<UISlider>("EXPSlider") != null)
        {
            m_EXPSlider = GetWidget<UISlider>("EXPSlider");
        }

        m_ExpFore = GetWidget<UISprite>("EXPSlider/Foreground");

        AddListener();

        HPFollowTarget hpFollow = base.GetComponent<HPFollowTarget>();

        // The bar follows the "Dummy_Head_0" transform; without that transform or the
        // HPFollowTarget component the panel is hidden and Init stops.
        Transform target = actor.findUserTransform("Dummy_Head_0");

        if (target == null || hpFollow == null)
        {
            base.gameObject.SetActive(false);

            return;
        }

        hpFollow.target = target;
        // The panel is placed at y 2000 before it is shown; updateAlive sets the same position on
        // revive.
        this.gameObject.transform.localPosition = new Vector3(0, 2000, 0);

        if (actor.Alive.Value == true)
        {
            this.gameObject.SetActive(true);
        }
        else
        {
            this.gameObject.SetActive(false);
        }

        // Depth by team: a player-team hero with InstanceID 3 gets 3*10+200 = 230, and an enemy
        // hero with InstanceID 3 gets 30. Player heroes therefore draw above enemy heroes, and a
        // higher id draws above a lower one. Non-hero actors leave _depthAdd unchanged.
        if (actor.TeamID == LevelInfoManager.GetInstance().PlayerTeamID)
        {
            if (actor.staticData.RoleType == EACTORROLETYPE.ACTORROLETYPE_HERO)
            {
                _depthAdd = actor.InstanceID * 10 + 200;
                _ResetMainAcotrDepth = true;
            }
        }
        else
        {
            if (actor.staticData.RoleType == EACTORROLETYPE.ACTORROLETYPE_HERO)
            {
                _depthAdd = actor.InstanceID * 10;
            }
        } 

        if(StarGo != null)
        {
            SetStarLevel(actor.staticData.RoleStarLevel);
        }

        if (uiWidgets == null)
        {
            uiWidgets = base.GetComponentsInChildren<UIWidget>(true);
        }

        // The offset is added on top of the widgets' current depths, which is why ResetPanel must
        // subtract it before this panel is bound again.
        foreach (UIWidget widget in uiWidgets)
        {
            widget.depth += _depthAdd;

            widget.enabled = true;

            widget.Gary = HPRoot.Gray;
        }
       
	}

    private void InitExpForegroundColor()
    {
        // Only enemy heroes get a colored experience bar.
        if (null == this.m_actor || this.m_actor.staticData.RoleType != EACTORROLETYPE.ACTORROLETYPE_HERO || this.m_actor.TeamID == LevelInfoManager.GetInstance().PlayerTeamID)
        {
            return;
        }

        if (null == mCachedEnemyHeroList)
        {
            mCachedEnemyHeroList = new List<DynamicCharactor>();
            DynamicCharactorMgr charactorMgr = DynamicCharactorMgr.GetInstance();
			charactorMgr
                .GetActorByFilterFun(actor => actor.staticData.RoleType == EACTORROLETYPE.ACTORROLETYPE_HERO && actor.TeamID == LevelInfoManager.GetInstance().EnmyTeamID, mCachedEnemyHeroList);
        }

        if (null == mCachedEnemyHeroList)
        {
            return;
        }

        int index = -1;

        for (int i = 0; i < mCachedEnemyHeroList.Count; i++)
        {
            if (mCachedEnemyHeroList[i].InstanceID == this.m_actor.InstanceID)
            {
                index = i;
                break;
            }
        }

        // The actor was not in the cached enemy hero list; an error is logged with its instance id
        // and no color is set.
        if (index < 0)
        {
            Debug.LogError(UIHelper.getString(228) + this.m_actor.InstanceID);
            return;
        }

        if (m_ExpFore)
        {
            // The position in the enemy hero list picks the color: 0 is red, 1 is yellow, 2 is
            // blue. A fourth or later enemy hero keeps the sprite's existing color.
            switch (index)
            {
                case 0:
                    {
                        this.m_ExpFore.color = new Color(1, (29.0f / 255.0f), 20.0f / 255);

                        break;
                    }
                case 1:
                    {
                        this.m_ExpFore.color = new Color(253.0f / 255, 1, 19.0f / 255);

                        break;
                    }
                case 2:
                    {
                        this.m_ExpFore.color = new Color(20.0f / 255, 163.0f / 255, 1);

                        break;
                    }
                default:
                    {
                        break;
                    }
            }
        }
    }

	private void AddListener()
	{
        // The branches here must match RemoveListener exactly; the consume type and team chosen
        // here decide which handlers are removed later.
        if (this.m_actor != null)
        {
            // HP and max HP both call updateBlood, which reads both values again, so a change to
            // either one refreshes the same bar.
            this.m_actor.DynamicData.AddDataChangeListener((int)CharactorDataDefine.ECONDITIONTYPE.CONDITIONTYPEHP, updateBlood);
            this.m_actor.DynamicData.AddDataChangeListener((int)CharactorDataDefine.ECONDITIONTYPE.CONDITIONTYPEHPMAX, updateBlood);
            if (m_actor.staticData.ConsumeType == EACTORCONSUMTYPE.ACONSUM_TYPE_ENERGY)
            {
                this.m_actor.DynamicData.AddDataChangeListener((int)CharactorDataDefine.ECONDITIONTYPE.CONDITIONTYPEXP, updateXP);
                this.m_actor.DynamicData.AddDataChangeListener((int)CharactorDataDefine.ECONDITIONTYPE.CONDITIONTYPEXPMAX, updateXP);
            }
            else if (m_actor.staticData.ConsumeType == EACTORCONSUMTYPE.ACONSUM_TYPE_MP)
            {
                this.m_actor.DynamicData.AddDataChangeListener((int)CharactorDataDefine.ECONDITIONTYPE.CONDITIONTYPEMP, updateMagic);
                this.m_actor.DynamicData.AddDataChangeListener((int)CharactorDataDefine.ECONDITIONTYPE.CONDITIONTYPEMPMAX, updateMagic);
            }
            
            this.m_actor.DynamicData.AddDataChangeListener((int)CharactorDataDefine.ECONDITIONTYPE.CONDITIONTYPENOWEXP, updateHeroExp);
            this.m_actor.DynamicData.AddDataChangeListener((int)CharactorDataDefine.ECONDITIONTYPE.CONDITIONTYPELEVEL, updateHeroLevel);

            this.m_actor.Alive.AddListener(updateAlive);

            // Visibility changes are only followed for actors that are not on the player's team.
            if (m_actor.TeamID != LevelInfoManager.GetInstance().PlayerTeamID)
            {
                 
                this.m_actor.mVisibleMask.AddListener(updateVisible);
            }
        }
	}

    /// <summary>
    /// Recomputes the bars from the actor's current values each time the panel becomes active. The
    /// same early returns as elsewhere apply, so a missing HP value also skips the MP or energy
    /// refresh.
    /// </summary>
    void OnEnable()
    {
        if (this.m_actor == null)
        {
            return;
        }
        if (m_HPSlider != null)
        {
            int now;
            if (!this.m_actor.DynamicData.GetValue((int)CharactorDataDefine.ECONDITIONTYPE.CONDITIONTYPEHP, out now))  //当前血
            {
                return;
            }

            int total;
            if (!this.m_actor.DynamicData.GetValue((int)CharactorDataDefine.ECONDITIONTYPE.CONDITIONTYPEHPMAX, out total))    //上限
            {
                return;
            }

            if (total <= 0)
            {
                total = 1;
            }

            m_HPSlider.value = 1.0f * now / total;
        }

        if (m_MPSlider != null)
        {
            if (m_actor.staticData.ConsumeType == EACTORCONSUMTYPE.ACONSUM_TYPE_ENERGY)
            {
                (this.m_MPSlider.foregroundWidget as UISprite).spriteName = "Yellow_Bar";

                int now;
                if (!this.m_actor.DynamicData.GetValue((int)CharactorDataDefine.ECONDITIONTYPE.CONDITIONTYPEXP, out now))
                {
                    return;
                }

                int total;
                if (!this.m_actor.DynamicData.GetValue((int)CharactorDataDefine.ECONDITIONTYPE.CONDITIONTYPEXPMAX, out total))
                {
                    return;
                }

                if (total <= 0)
                {
                    total = 1;
                }

                m_MPSlider.value = 1.0f * now / total;
            }
            else if (m_actor.staticData.ConsumeType == EACTORCONSUMTYPE.ACONSUM_TYPE_MP)
            {
                (this.m_MPSlider.foregroundWidget as UISprite).spriteName = "Blue_Bar";

                int now;
                if (!this.m_actor.DynamicData.GetValue((int)CharactorDataDefine.ECONDITIONTYPE.CONDITIONTYPEMP, out now))
                {
                    return;
                }

                int total;
                if (!this.m_actor.DynamicData.GetValue((int)CharactorDataDefine.ECONDITIONTYPE.CONDITIONTYPEMPMAX, out total))
                {
                    return;
                }

                if (total <= 0)
                {
                    total = 1;
                }

                m_MPSlider.value = 1.0f * now / total;
            }
            else if (m_actor.staticData.ConsumeType == EACTORCONSUMTYPE.ACONSUM_TYPE_NONE)
            {
                m_MPSlider.value = 0.0f;
            }
        }
    }

	protected override void OnDestroy ()
	{
        // Subscriptions are removed before the reference is cleared, because RemoveListener needs
        // the actor.
        RemoveListener();

		this.m_actor = null;

        base.OnDestroy();
    }

    private void RemoveListener()
    {
        if (null != this.m_actor && this.m_actor.DynamicData != null)
        {
            this.m_actor.DynamicData.RemoveDataChangeListener((int)CharactorDataDefine.ECONDITIONTYPE.CONDITIONTYPEHP, updateBlood);
            this.m_actor.DynamicData.RemoveDataChangeListener((int)CharactorDataDefine.ECONDITIONTYPE.CONDITIONTYPEHPMAX, updateBlood);
            if (m_actor.staticData.ConsumeType == EACTORCONSUMTYPE.ACONSUM_TYPE_ENERGY)
            {
                this.m_actor.DynamicData.RemoveDataChangeListener((int)CharactorDataDefine.ECONDITIONTYPE.CONDITIONTYPEXP, updateXP);
                this.m_actor.DynamicData.RemoveDataChangeListener((int)CharactorDataDefine.ECONDITIONTYPE.CONDITIONTYPEXPMAX, updateXP);
            }
            else if (m_actor.staticData.ConsumeType == EACTORCONSUMTYPE.ACONSUM_TYPE_MP)
            {
                this.m_actor.DynamicData.RemoveDataChangeListener((int)CharactorDataDefine.ECONDITIONTYPE.CONDITIONTYPEMP, updateMagic);
                this.m_actor.DynamicData.RemoveDataChangeListener((int)CharactorDataDefine.ECONDITIONTYPE.CONDITIONTYPEMPMAX, updateMagic);
            }

            this.m_actor.DynamicData.RemoveDataChangeListener((int)CharactorDataDefine.ECONDITIONTYPE.CONDITIONTYPENOWEXP, updateHeroExp);
            this.m_actor.DynamicData.RemoveDataChangeListener((int)CharactorDataDefine.ECONDITIONTYPE.CONDITIONTYPELEVEL, updateHeroLevel);

            this.m_actor.Alive.RemoveListener(updateAlive);

            if (m_actor.TeamID != LevelInfoManager.GetInstance().PlayerTeamID)
            {
                
                this.m_actor.mVisibleMask.RemoveListener(updateVisible);
            }
        }
    }

    /// <summary>
    /// The arguments are ignored; HP and max HP are read again so both parts of the ratio are
    /// current.
    /// </summary>
    private void updateBlood(int cur, int last)
    {
        if (null == this.m_actor || null == this.m_actor.DynamicData)
        {
            return;
        }
        int now;
        if (!this.m_actor.DynamicData.GetValue((int)CharactorDataDefine.ECONDITIONTYPE.CONDITIONTYPEHP, out now))  //当前血
        {
            return;
        }

        int total;
        if (!this.m_actor.DynamicData.GetValue((int)CharactorDataDefine.ECONDITIONTYPE.CONDITIONTYPEHPMAX, out total))    //上限
        {
            return;
        }

        if (total <= 0)
        {
            total = 1;
        }

        m_HPSlider.value = 1.0f * now / total;

        // Tile width falls as max HP rises, with a minimum of 0.02. For example, at max HP 2000
        // the first tile width is 100/2000 = 0.05, and at 10000 it would be 0.01, so it is raised
        // to 0.02. The second tile width, TwoHP/total, has no minimum.
        if (unitOne != null)
        {
            unitOne.TileWidth = OneHP / total;

            if (unitOne.TileWidth < 0.02f)
            {
                unitOne.TileWidth = 0.02f;
            }

            if (unitTwo != null)
            {
                unitTwo.TileWidth = TwoHP / total;
            }
        }
    }

    private void updateMagic(int cur, int last)
    {
        if (m_MPSlider == null)
        {
            return;
        }

        int now;
        if (!this.m_actor.DynamicData.GetValue((int)CharactorDataDefine.ECONDITIONTYPE.CONDITIONTYPEMP, out now))
        {
            return;
        }

        int total;
        if (!this.m_actor.DynamicData.GetValue((int)CharactorDataDefine.ECONDITIONTYPE.CONDITIONTYPEMPMAX, out total))
        {
            return;
        }

        if (total <= 0)
        {
            total = 1;
        }

        m_MPSlider.value = 1.0f * now / total;
    }

    void updateXP(int cur, int last)
    {
        if (m_MPSlider == null)
        {
            return;
        }

        int now;
        if (!this.m_actor.DynamicData.GetValue((int)CharactorDataDefine.ECONDITIONTYPE.CONDITIONTYPEXP, out now))
        {
            return;
        }

        int total;
        if (!this.m_actor.DynamicData.GetValue((int)CharactorDataDefine.ECONDITIONTYPE.CONDITIONTYPEXPMAX, out total))
        {
            return;
        }

        if (total <= 0)
        {
            total = 1;
        }

        m_MPSlider.value = 1.0f * now / total;
    }

    private void updateHeroLevel( int curValue, int lastValue)
    {
        if (m_Level != null)
        {
            // A level change also moves the experience bounds, so the experience bar is redrawn
            // with the current experience.
            m_Level.text = string.Empty + curValue;

            int expValue = 0;

            if (m_actor.DynamicData.GetValue((int)CharactorDataDefine.ECONDITIONTYPE.CONDITIONTYPENOWEXP, out expValue))
            {
                updateHeroExp(expValue, expValue);
            }
        }        
    }

    /// <summary>
    /// curValue is treated as accumulated experience, and the bar shows progress between the
    /// previous level's threshold and this level's. For example, at level 3 with thresholds 300 and
    /// 700 and 500 experience, the bar shows (500-300)/(700-300) = 0.5.
    /// </summary>
    private void updateHeroExp(int curValue, int lastValue)
    {
        if (m_EXPSlider == null)
        {
            return;
        }

        int level = 0;

        if (!m_actor.DynamicData.GetValue((int)CharactorDataDefine.ECONDITIONTYPE.CONDITIONTYPELEVEL, out level))
        {
            Debug.LogError("Can not get hero level. ");
            return;
        }

       

        xGameData.Charactor.ConcreteCharactor.DynamicCharactor.DynamicCharactorCombatData levelData = null;

        // Looks up the level data for the actor's weapon first; if that fails, it falls back to
        // the hero's level weapon id taken from its RoleID.
        if (!ActorLevelDataManager.GetInstance().GetDataByWeaponID(m_actor, level, ref levelData))
        {
            if (m_actor.staticData != null)
            {
                int heroLevelWeaponID = selneRo.DataManager.WeaponData.WeaponHelper.GetHeroLevelWeaponID(m_actor.staticData.RoleID);

                if (!ActorLevelDataManager.GetInstance().GetData(heroLevelWeaponID, level, ref levelData))
                {
                    return;
                }
            }
        }

        int lastLevelExp = 0;

        // Level 1 has a base of 0. For higher levels, the previous threshold comes only from the
        // weapon-based lookup, and 0 is used if that lookup fails.
        if (level > 1)
        {
            xGameData.Charactor.ConcreteCharactor.DynamicCharactor.DynamicCharactorCombatData lastLevelData = null;

            if (ActorLevelDataManager.GetInstance().GetDataByWeaponID(m_actor, level - 1, ref lastLevelData))
            {
                lastLevelExp = lastLevelData.EXP;
            }
        }
        
        if (levelData.EXP > 0)
        {
            m_EXPSlider.value = (float)(curValue - lastLevelExp) / (float)(levelData.EXP - lastLevelExp);
        }
    }

    private void updateAlive(bool cur, bool last)
    {
        // When the actor revives, the panel is placed back at y 2000, shown, and its sliders are
        // forced to redraw. Death hides the panel, and the gray state is refreshed in both cases.
        if (cur == true)
        {
            this.gameObject.transform.localPosition = new Vector3(0, 2000, 0);
            this.Show();

            if (m_HPSlider != null)
            {
                m_HPSlider.ForceUpdate();
            }

            if (m_MPSlider != null)
            {
                m_MPSlider.ForceUpdate();
            }

            if (m_EXPSlider != null)
            {
                m_EXPSlider.ForceUpdate();
            }        
        }
        else
        {
            this.Hide();
        }

        if (uiWidgets != null)
        {
            foreach (UIWidget widget in uiWidgets)
            {
                widget.Gary = HPRoot.Gray;
            }
        }
    }

    private void updateVisible(int cur, int last)
    {
        // A mask value of 0 means shown, but only while the actor is alive; any nonzero value
        // hides the panel.
        if (cur == 0)
        {
            if (m_actor.Alive.Value == true)
            {
                this.Show();

                if (m_HPSlider != null)
                {
                    m_HPSlider.ForceUpdate();
                }

                if (m_MPSlider != null)
                {
                    m_MPSlider.ForceUpdate();
                }

                if (m_EXPSlider != null)
                {
                    m_EXPSlider.ForceUpdate();
                }  
            }
        }        
        else
        {
            this.Hide();
        }
    }

    void Update()
    {
        // A panel that has lost its parent is switched off, so detached panels do not stay
        // visible.
        if (null != _cachedTransform && null == _cachedTransform.parent && base.gameObject.activeSelf)
        {
            base.gameObject.SetActive(false);
        }

        // Runs once after the main hero id becomes known, and the flag is cleared whether or not
        // this actor is the main hero. For example, a main hero with InstanceID 1 goes from depth
        // offset 210 to 610 above its base depths.
        if (_ResetMainAcotrDepth && LevelInfoManager.GetInstance().GetMainHeroID() >= 0)
        {
            _ResetMainAcotrDepth = false;

            if (m_actor.InstanceID == LevelInfoManager.GetInstance().GetMainHeroID())
            {
                foreach (UIWidget widget in uiWidgets)
                {
                    widget.depth += 400;
                }
            }
        }
    }

    /// <summary>
    /// Turns on the first star children of StarGo and turns off the rest, then moves StarGo to the
    /// x offset for that star count. Star must be between 1 and StarOffset.Length. For example,
    /// star 2 with five offsets shows children 0 and 1 and uses StarOffset[1].
    /// </summary>
    void SetStarLevel(int star)
    {
        for (int i = 0; i < StarOffset.Length; i++)
        {
            if (i < star)
            {
                StarGo.transform.GetChild(i).gameObject.SetActive(true);
            }
            else
            {                
                StarGo.transform.GetChild(i).gameObject.SetActive(false);
            }
        }  
        
        StarGo.transform.localPosition = new Vector3(StarOffset[star - 1], StarGo.transform.localPosition.y, 0);
    }

    /// <summary>
    /// Copies settings from an XDataHPPanel on the same object, if there is one, including whether
    /// this component is enabled, before the base Awake runs.
    /// </summary>
    protected override void Awake()
    {
        XDataHPPanel _data = base.GetComponent<XDataHPPanel>();

        if (_data != null)
        {
            base.enabled = _data.enabled;
            unitOne = _data.unitOne;
            OneHP = _data.OneHP;
            unitTwo = _data.unitTwo;
            TwoHP = _data.TwoHP;
            _ResetMainAcotrDepth = _data._ResetMainAcotrDepth;
            StarGo = _data.StarGo;
            StarOffset = _data.StarOffset;
        }

        base.Awake();
    }
}
