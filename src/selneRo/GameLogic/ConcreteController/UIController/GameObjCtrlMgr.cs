/*
 * Drives the overhead HP bar of one DynamicCharactor and, for player-role heroes, a HUD text
 * display. CharactorUIController is a pooled object: assigning Context unhooks the previous
 * character and hooks the new one, and Dispose clears Context before optionally returning the
 * instance to the pool. For characters that are not player, building or summoner roles, unless
 * DefaultSettingDefine.AlwaysHP is set, the bar stays hidden at full HP and appears through HP
 * change listeners once HP differs from max while visible. Panels come from GameObjectCacheMgr,
 * chosen by team and ShowRoleType, are initialized by reflection, and go back to the cache when
 * hidden.
 */
using UnityEngine;
using xGameUtility;
using xGameUtility.Helper;
using selneRo.GameLogic.ConcreteController;
using xGameEngine.MemCache.GameObjectCachePool;
using xGameData.Charactor;
using selneRo.Project.Assets.Scripts.GameLogic;
using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using selneRo.Project.Assets.Scripts.LevelScript.LevelConfig;
using selneRo.Project.Assets.Scripts.LevelScript.LevelUtility;
using EACTORROLETYPE = xGameData.Charactor.CharactorDataDefine.EACTORROLETYPE;

namespace selneRo.GameLogic.ConcreteController.UIController
{
    class CharactorUIController : TPoolClass<CharactorUIController>, IClear, IDisposable2, IController<DynamicCharactor>
    {
        /// <summary>
        /// Transform of the current panel; showHpPanel treats null here as a failed fetch.
        /// </summary>
        Transform hpPanelT;
        DynamicCharactor m_context = null;
        /// <summary>
        /// Pooled HP panel instance; non-null means a panel is out, and createHpPanel will not
        /// fetch another while it is set.
        /// </summary>
        protected GameObject m_uiObject;
        /// <summary>
        /// Returned to the cache and cleared by hideHpPanel together with the panel.
        /// </summary>
        protected GameObject m_uiEnemyArrow;
        /// <summary>
        /// Last visibility passed to onCVisible; UpdateBlood only shows a bar while this is true.
        /// </summary>
        bool m_Visible;
        /// <summary>
        /// True once a panel has been shown for the current visible period, so UpdateBlood does not
        /// call showHpPanel again on every HP change.
        /// </summary>
        bool m_hasShowHp = false;

        public CharactorUIController()
        {
        }


#region IClear
        #region Object Pool

        /// <summary>
        /// Reusable argument array for the reflected HPPanel Init call, avoiding an allocation per
        /// call; showHpPanel clears the slot afterwards so this static array holds no character
        /// reference.
        /// </summary>
        static object[] DynamicCharactorObjects = new object[1];
        /// <summary>
        /// Empty parameter-type list so GetMethod matches the parameterless ResetPanel overload.
        /// </summary>
        static System.Type[] NullTypes = new System.Type[0];
        #endregion
        public void Save(System.IO.BinaryWriter bw)
        {

        }

        /// <summary>
        /// No state is persisted, so loading reports success without reading.
        /// </summary>
        public bool Load(System.IO.BinaryReader br)
        {
            return true;
        }
#endregion


        #region 功能模块
        /// <summary>
        /// The setter runs _OnRemoveContext while m_context still points at the old character, then
        /// stores and hooks the new one; assigning null only unhooks and hides.
        /// </summary>
        public DynamicCharactor Context
        {
            get{
                return m_context;
            }
            set
            {
                if(null != m_context)
                {
                    _OnRemoveContext(m_context);
                }
                m_context = value;
                if(null != m_context)
                {
                    _OnSetContext(m_context);
                }
            }
        }
        public bool Enable { get; set; }
        /// <summary>
        /// Records visibility first; then, for the filtered role types, a show request returns
        /// early without touching the panel when HP values are missing or HP equals max. For
        /// example, a monster at 100/100 becoming visible stays bar-less, while one at 60/100 gets
        /// the bar. Player, building and summoner roles, or AlwaysHP, bypass this gate.
        /// </summary>
        public void onCVisible(bool bCVisible)
        {
            this.m_Visible = bCVisible;
            if (bCVisible && !DefaultSettingDefine.AlwaysHP && null!=Context
                && Context.staticData.RoleType != (EACTORROLETYPE)ACTORTYPE.ACTOR_TYPE_PLAYER
                && Context.staticData.RoleType != (EACTORROLETYPE)ACTORTYPE.ACTOR_TYPE_BUILDING
                && Context.staticData.RoleType != (EACTORROLETYPE)ACTORTYPE.ACTOR_TYPE_SUMMONER)
            {
                int maxhp;
                if(!Context.DynamicData.GetValue((int)EEntityProp.EEntityProp_MaxHP, out maxhp))
                {
                    return;
                }

                int hp;
                if(!Context.DynamicData.GetValue((int)EEntityProp.EEntityProp_Current_HP, out hp))
                {
                    return;
                }

                if(hp == maxhp)
                {
                    return;
                }
            }
            
            // Reached for hide requests, for unfiltered roles, and for damaged filtered ones.
            if(bCVisible)
            {
                showHpPanel();
                m_hasShowHp = true;
            }
            else
            {
                hideHpPanel();
                m_hasShowHp = false;
            }
        }

        /// <summary>
        /// Update and FixedUpdate do no per-frame work; the panel reacts only to visibility calls
        /// and HP change events.
        /// </summary>
        public int FixedUpdate(float fElpaseTime)
        {
            return 0;
        }
        public void Reset()
        {

        }

        public int Update(float fElpaseTime)
        {
            return 0;
        }
        /// <summary>
        /// Clearing Context runs _OnRemoveContext, which removes listeners and returns the panel to
        /// the cache, before the instance goes back to the pool.
        /// </summary>
        public void Dispose(bool bShouldRecycle)
        {
            Context = null;
            if (bShouldRecycle)
            {
                TPoolClass<CharactorUIController>.Recycle(this);
            }
        }
        #endregion

        #region IClear implementation
        public void Clear()
        {
        }
        #endregion

        #region Set&Remove Context

        /// <summary>
        /// Listeners are added only under the same role filter that _OnRemoveContext uses. The two
        /// filters must stay identical so that every added UpdateBlood is removed again.
        /// </summary>
        protected virtual void _OnSetContext(DynamicCharactor context)
        {
            if(!DefaultSettingDefine.AlwaysHP && null!=Context 
                && Context.staticData.RoleType != (EACTORROLETYPE)ACTORTYPE.ACTOR_TYPE_PLAYER
                && Context.staticData.RoleType != (EACTORROLETYPE)ACTORTYPE.ACTOR_TYPE_BUILDING
                && Context.staticData.RoleType != (EACTORROLETYPE)ACTORTYPE.ACTOR_TYPE_SUMMONER)
            {
                Context.DynamicData.AddDataChangeListener((int)EEntityProp.EEntityProp_MaxHP, UpdateBlood);
                Context.DynamicData.AddDataChangeListener((int)EEntityProp.EEntityProp_Current_HP, UpdateBlood);
            }
        }

        /// <summary>
        /// Reads Context, which the setter has not replaced yet, so this unhooks the outgoing
        /// character; the panel is hidden for every role.
        /// </summary>
        protected virtual void _OnRemoveContext(DynamicCharactor context)
        {
            if (!DefaultSettingDefine.AlwaysHP && null!=Context
                && Context.staticData.RoleType != (EACTORROLETYPE)ACTORTYPE.ACTOR_TYPE_PLAYER
                && Context.staticData.RoleType != (EACTORROLETYPE)ACTORTYPE.ACTOR_TYPE_BUILDING
                && Context.staticData.RoleType != (EACTORROLETYPE)ACTORTYPE.ACTOR_TYPE_SUMMONER)
            {
                Context.DynamicData.RemoveDataChangeListener((int)EEntityProp.EEntityProp_MaxHP, UpdateBlood);
                Context.DynamicData.RemoveDataChangeListener((int)EEntityProp.EEntityProp_Current_HP, UpdateBlood);
            }
            hideHpPanel();
            m_hasShowHp = false;
        }
        /// <summary>
        /// Change callback for both max HP and current HP; it ignores its arguments and reads fresh
        /// values. It shows the bar once, while visible and not yet shown, when HP differs from
        /// max. For example, damage from 100 to 80 shows it, and later changes do nothing until it
        /// is hidden again. Healing back to max does not hide it.
        /// </summary>
        void UpdateBlood(int cur, int last)
        {
            if(m_Visible&&!DefaultSettingDefine.AlwaysHP && null!=Context && !m_hasShowHp)
            {
                int maxhp;
                if (!Context.DynamicData.GetValue((int)EEntityProp.EEntityProp_MaxHP, out maxhp))
                {
                    return;
                }

                int hp;
                if (Context.DynamicData.GetValue((int)EEntityProp.EEntityProp_Current_HP, out hp))
                {
                    if (hp != maxhp)
                    {
                        showHpPanel();
                        m_hasShowHp = true;
                    }
                }
            }
        }

        /// <summary>
        /// Calls the HPPanel component's parameterless ResetPanel through reflection before the
        /// instance goes back to the cache, then returns the panel and arrow objects and clears
        /// both references.
        /// </summary>
        void hideHpPanel()
        {
            if(null != m_uiObject)
            {
                var hpPanel = m_uiObject.GetComponent("HPPanel");

                if (null != hpPanel)
                {
                    var ResetPanelMethod = hpPanel.GetType().GetMethod("ResetPanel", NullTypes);

                    if (null != ResetPanelMethod)
                    {
                        ResetPanelMethod.Invoke(hpPanel, null);
                    }
                }

                TSingleton<GameObjectCacheMgr>.GetInstance().RecycleObject(m_uiObject);
                m_uiObject = null;
            }

            if(null != m_uiEnemyArrow)
            {
                TSingleton<GameObjectCacheMgr>.GetInstance().RecycleObject(m_uiEnemyArrow);
                m_uiEnemyArrow = null;
            }
        }

        /// <summary>
        /// Fetches or reuses a panel and calls its HPPanel Init, found by reflection with
        /// DynamicCharactorTypes, passing the current Context. For player-role characters it also
        /// attaches a CharactorUIMono to the hero object.
        /// </summary>
        void showHpPanel()
        {
            // Returns false when a panel already exists; hpPanelT still refers to that panel, so
            // Init runs again on it.
            bool finded = createHpPanel();

            // Null when no prefab matched the team and ShowRoleType, or the cache returned
            // nothing; any fetched object goes back to the cache and Init and the hero HUD step
            // are skipped.
            if(null == hpPanelT)
            {
                DevDebug.LogError("查找HPPanel失败");
                if (null != m_uiObject)
                {
                    TSingleton<GameObjectCacheMgr>.GetInstance().RecycleObject(m_uiObject);
                }
                m_uiObject = null;
                return;
            }

            var comp = hpPanelT.GetComponent("HPPanel");

            if (null != comp)
            {
                var HPPanelinitMethodInfo = comp.GetType().GetMethod("Init",
                       DynamicCharactor.DynamicCharactorTypes);

                if (HPPanelinitMethodInfo != null)
                {

                    DynamicCharactorObjects[0] = Context;
                    HPPanelinitMethodInfo.Invoke(comp, DynamicCharactorObjects);
                    DynamicCharactorObjects[0] = null;
                }
            }

            // Checks RoleType here, not ShowRoleType; the GetComponent check keeps one
            // CharactorUIMono, and so one HUD text, per hero object across repeated shows.
            if (m_context.staticData.RoleType == (EACTORROLETYPE)ACTORTYPE.ACTOR_TYPE_PLAYER)
            {
                GameObject heroGo = m_context.transform.gameObject;
                CharactorUIMono mono = heroGo.GetComponent<CharactorUIMono>();
                if(null == mono)
                {
                    mono = heroGo.AddComponent<CharactorUIMono>();
                    mono.Init(m_context);
                }
            }
        }

        /// <summary>
        /// Picks a prefab path from whether the character is on the player's team and from its
        /// ShowRoleType, then parents the instance under the matching HPRoot group. Show types
        /// without a branch leave m_uiObject and hpPanelT null. Returns false only when a panel
        /// already exists.
        /// </summary>
        bool createHpPanel()
        {
            if (m_uiObject != null)
            {
                return false;
            }

            // Cleared first so a failed fetch below leaves it null, which showHpPanel reads as
            // failure.
            hpPanelT = null;

            // Characters not on the player's team take the opposing prefab set; for example, an
            // opposing monster with RoleStarLevel 2 gets EBOSSHPPanel, and one with 0 gets
            // ESoliderHPPanel.
            if (Context.TeamID != TSingleton<LevelInfoManager>.GetInstance().PlayerTeamID)
            {   
                if(Context.staticData.ShowRoleType == (EACTORROLETYPE)ACTORTYPE.ACTOR_TYPE_PLAYER)
                {
                    m_uiObject = (TSingleton<GameObjectCacheMgr>.GetInstance().
                        GetObjectUI("UIPrefab/EHPPanel", Vector3.zero, true)) as GameObject;

                    if (null != m_uiObject) 
                    {
                        hpPanelT = m_uiObject.transform;
                        xGameObjectUtility.xGameAddChildImp(HPRoot.sHeroGo, m_uiObject);
                    }
                }
                else if (Context.staticData.ShowRoleType == (EACTORROLETYPE)ACTORTYPE.ACTOR_TYPE_MONSTER || Context.staticData.ShowRoleType == (EACTORROLETYPE)ACTORTYPE.ACTOR_TYPE_SUMMONER)
                {
                    // Summoners take the eye panel before the star-level check, so their
                    // RoleStarLevel is not consulted.
                    if (Context.staticData.ShowRoleType == (EACTORROLETYPE)ACTORTYPE.ACTOR_TYPE_SUMMONER)
                    {
                        m_uiObject = (TSingleton<GameObjectCacheMgr>.GetInstance().
                        GetObjectUI("UIPrefab/EyeHPPanel", Vector3.zero, true)) as GameObject;
                    }
                    else if(Context.staticData.RoleStarLevel > 0)
                    {   
                        m_uiObject = (TSingleton<GameObjectCacheMgr>.GetInstance().
                        GetObjectUI("UIPrefab/EBOSSHPPanel", Vector3.zero, true)) as GameObject;
                    }
                    else
                    {
                        m_uiObject = (TSingleton<GameObjectCacheMgr>.GetInstance().
                        GetObjectUI("UIPrefab/ESoliderHPPanel", Vector3.zero, true)) as GameObject;
                    }

					
                    if (null != m_uiObject) 
                    {
                        hpPanelT = m_uiObject.transform;
                        xGameObjectUtility.xGameAddChildImp(HPRoot.sSoliderGo, m_uiObject);
                    }
                }
                else if (Context.staticData.ShowRoleType == (EACTORROLETYPE)ACTORTYPE.ACTOR_TYPE_TRAP ||
                    Context.staticData.ShowRoleType == (EACTORROLETYPE)ACTORTYPE.ACTOR_TYPE_BUWEI)
                {   
                    m_uiObject = (TSingleton<GameObjectCacheMgr>.GetInstance().
                        GetObjectUI("UIPrefab/ESmallHPPanel", Vector3.zero, true)) as GameObject;

                    if (null != m_uiObject) 
                    {
                        hpPanelT = m_uiObject.transform;
                        xGameObjectUtility.xGameAddChildImp(HPRoot.sOtherGo, m_uiObject);
                    }
                }
                else if(Context.staticData.ShowRoleType == (EACTORROLETYPE)ACTORTYPE.ACTOR_TYPE_DRAGON)
                {
                    // Dragon panels are chosen only in this non-player-team branch and share the
                    // soldier root.
                    m_uiObject = (TSingleton<GameObjectCacheMgr>.GetInstance().
                        GetObjectUI("UIPrefab/DragonHPPanel", Vector3.zero, true)) as GameObject;

                    if (null != m_uiObject) 
                    {
                        hpPanelT = m_uiObject.transform;
                        xGameObjectUtility.xGameAddChildImp(HPRoot.sSoliderGo, m_uiObject);
                    }
                }
            }

            //-----------------友军---------------------
            else
            {
                if(Context.staticData.ShowRoleType == (EACTORROLETYPE)ACTORTYPE.ACTOR_TYPE_PLAYER)
                {
                    m_uiObject = (TSingleton<GameObjectCacheMgr>.GetInstance().
                        GetObjectUI("UIPrefab/HPPanel", Vector3.zero, true)) as GameObject;

                    if (null != m_uiObject) 
                    {
                        hpPanelT = m_uiObject.transform; 
                        xGameObjectUtility.xGameAddChildImp(HPRoot.sHeroGo, m_uiObject);
                    }
                }
                else if (Context.staticData.ShowRoleType == (EACTORROLETYPE)ACTORTYPE.ACTOR_TYPE_SUMMONER)
                {
                    // Friendly summoners use the same eye prefab as opposing ones but are parented
                    // under the other group instead of the soldier group.
                    m_uiObject = (TSingleton<GameObjectCacheMgr>.GetInstance().
                        GetObjectUI("UIPrefab/EyeHPPanel", Vector3.zero, true)) as GameObject;

                    if (null != m_uiObject) 
                    {
                        hpPanelT = m_uiObject.transform;
                        xGameObjectUtility.xGameAddChildImp(HPRoot.sOtherGo, m_uiObject);
                    }
                }
                else if (Context.staticData.ShowRoleType == (EACTORROLETYPE)ACTORTYPE.ACTOR_TYPE_MONSTER)
                {
                    if(Context.staticData.RoleStarLevel > 0)
                    {
                        m_uiObject = (TSingleton<GameObjectCacheMgr>.GetInstance().
                        GetObjectUI("UIPrefab/BOSSHPPanel", Vector3.zero, true)) as GameObject;    
                    }
                    else
                    {
                        m_uiObject = (TSingleton<GameObjectCacheMgr>.GetInstance().
                        GetObjectUI("UIPrefab/SoliderHPPanel", Vector3.zero, true)) as GameObject;
                    }
                    
                    if (null != m_uiObject) 
                    {
                        hpPanelT = m_uiObject.transform;
                        xGameObjectUtility.xGameAddChildImp(HPRoot.sSoliderGo, m_uiObject);
                    }
                }
                else if (Context.staticData.ShowRoleType == (EACTORROLETYPE)ACTORTYPE.ACTOR_TYPE_TRAP ||
                    Context.staticData.ShowRoleType == (EACTORROLETYPE)ACTORTYPE.ACTOR_TYPE_BUWEI)
                {
                    m_uiObject = (TSingleton<GameObjectCacheMgr>.GetInstance().
                        GetObjectUI("UIPrefab/SmallHPPanel", Vector3.zero, true)) as GameObject;

                    if (null != m_uiObject) 
                    {
                        hpPanelT = m_uiObject.transform;
                        xGameObjectUtility.xGameAddChildImp(HPRoot.sOtherGo, m_uiObject);
                    }
                }
            }
            return true;
        }

        #endregion  
    }

    /// <summary>
    /// 角色UI管理器
    /// </summary>
    public class CharactorUIMono : MonoBehaviour
    {
        /// <summary>
        /// HUD text instance created by Init; stays null if Init was not called or the prefab
        /// failed to load.
        /// </summary>
        GameObject m_hudText;

        // Use this for initialization
        void Start()
        {

        }

        /// <summary>
        /// Needed because the HUD text is parented under HUDRoot, not under this object, and would
        /// otherwise outlive the hero.
        /// </summary>
        void OnDestroy()
        {
            if (null != m_hudText)
            {
                Destroy(m_hudText);
                m_hudText = null;
            }
        }

        #region public functions
        //初始化角色上方特效，Buff状态数目等提示栏
        public void Init(DynamicCharactor acotr)
        {
            // A null actor or a missing prefab leaves m_hudText null, so the HUD text handlers
            // below do nothing.
            if (null != acotr)
            {
                GameObject go = FS.LoadUI("UIPrefab/Prefab/Battle/DebuffHUDText");
                if (null != go)
                {
                    m_hudText = xGameObjectUtility.xGameAddChild(HUDRoot.go, go);
                    Transform target = acotr.findUserTransform(GlobalDefine.PLAYER_ROOT_NAME);
                    // Tells the HUD text which transform to follow; RequireReceiver makes Unity
                    // log an error if nothing on the instance handles the message.
                    m_hudText.SendMessage(GlobalDefine.GAME_DELEGATE_HUDTARGET, target, SendMessageOptions.RequireReceiver);
                }
            }

        }

        /// <summary>
        /// Shows a given string as HUD text in white with zero stay duration; it is dropped if Init
        /// created no HUD text.
        /// </summary>
        void OnHUDTextEffect(string des)
        {
            if (null != m_hudText)
            {
                GlobalDefine.STGameDelegateHUDTextAddParam param = new GlobalDefine.STGameDelegateHUDTextAddParam();
                param.c = new Color(1, 1, 1);
                param.stayDuration = 0;
                param.obj = des;
                m_hudText.SendMessage(GlobalDefine.GAME_DELEGATE_HUDTEXT, param, SendMessageOptions.RequireReceiver);
            }

        }

        /// <summary>
        /// Same as OnHUDTextEffect, but the text is looked up from a UI string ID.
        /// </summary>
        void OnHUDTextEffectByID(int UIstringID)
        {
            if (null != m_hudText)
            {
                GlobalDefine.STGameDelegateHUDTextAddParam param = new GlobalDefine.STGameDelegateHUDTextAddParam();
                param.c = new Color(1, 1, 1);
                param.stayDuration = 0;
                param.obj = UILogic.UIStringHelper.GetUIStringInfo(UIstringID);
                m_hudText.SendMessage(GlobalDefine.GAME_DELEGATE_HUDTEXT, param, SendMessageOptions.RequireReceiver);
            }

        }
        #endregion
    }

}
