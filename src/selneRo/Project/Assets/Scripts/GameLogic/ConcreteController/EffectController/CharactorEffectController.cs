/*
 * Drives the visual and audio feedback for one DynamicCharactor. Setting Context hooks the
 * character's target, transmit-target and level-change listeners, and Init adds a level-wide miss
 * listener. The handlers then attach selection rings, play FX through FXController, float miss,
 * damage, heal and gold numbers on HUD text objects created on first use, shake the camera and
 * play kill voices. The damage, heal, death and money handlers are public and are hooked up by
 * other code. The three selection-ring objects are static, so every instance shares one set and
 * moves it between targets. Dispose hands the HUD objects back to the cache, drops the listeners
 * and can return the instance to the TPoolClass pool.
 */
using System;
using System.IO;
using UnityEngine;
using System.Collections.Generic;
using xGameUtility;
using xGameUtility.Helper;
using xGameEngine.FX;
using GameData_SkillEffect=xGameData.SkillEffect;
using GameData_Charactor=xGameData.Charactor;
using EACTORROLETYPE = xGameData.Charactor.CharactorDataDefine.EACTORROLETYPE;
using selneRo.Project.Assets.Scripts.DataManager;
using xGameData.Charactor;
using xGameData.FX;
using xGameData.SkillEffect;
using selneRo.Project.Assets.Scripts.LevelScript.LevelUtility;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using selneRo.Project.Assets.Scripts.GameLogic.Helper;
using xGameEngine.MemCache.GameObjectCachePool;
using xGameEngine.Audio;
using selneRo.Project.Assets.Scripts.LevelScript.LevelConfig;
using selneRo.Project.Assets.Scripts.LevelScript;
using selneRo.DataManager.FXConfig;
using selneRo.Project.Assets.Scripts.DataManager.SkillEffect;
using selneRo.Project.Assets.Scripts.Utility;

namespace selneRo.Project.Assets.Scripts.GameLogic.ConcreteController.EffectController
{
    /// <summary>
    /// Instances are pooled through TPoolClass and reused after Dispose(true), so Dispose resets
    /// the per-instance fields before the instance goes back to the pool.
    /// </summary>
    public class CharactorEffectController : IClear, IDisposable2, IController<DynamicCharactor>
	{
        public CharactorEffectController()
        { 
        }

        /// <summary>
        /// Writes nothing; the controller keeps no persisted state.
        /// </summary>
        public void Save(BinaryWriter bw)
        {
        }

        /// <summary>
        /// Reads nothing and always reports success, matching the empty Save.
        /// </summary>
        public bool Load(BinaryReader br)
        {
            return true;
        }

        /// <summary>
        /// Only the miss listener is registered here. Dispose removes the same listener, so each
        /// Init should be matched by one Dispose or the handler keeps getting miss events.
        /// </summary>
        public void Init()
        {                        
            LevelEventManager.GetInstance().AddEventListener(LevelEventDefine.ELE_ACTOR_EVENT_MISS, _OnActorMissAction); 
        }

        /// <summary>
        /// Character this controller serves. Assign it only through Context, so that listeners are
        /// added and removed in pairs.
        /// </summary>
        private DynamicCharactor m_context;
        /// <summary>
        /// Static, so it is shared by every controller instance. It is created from the object
        /// cache once and then re-parented to whichever target the main hero selects.
        /// </summary>
        private static GameObject m_targetSelEffect;
        /// <summary>
        /// Static marker shown on the main hero's current target, but only when that target has the
        /// NORMAL role; it is shared like m_targetSelEffect.
        /// </summary>
        private static GameObject m_targetHeroSelEffect;
        /// <summary>
        /// Static ring for the main hero's transmit target, driven by _setTRoundEffect.
        /// </summary>
        private static GameObject m_targetSelTEffect;
        private List<DynamicCharactor> m_listTmp = new List<DynamicCharactor>();
        /// <summary>
        /// Handed back to the object cache only in Dispose.
        /// </summary>
        private Transform m_rotateEffectTrans;
        /// <summary>
        /// Set to 3 when this tower's own death event arrives. Update counts it down by elapsed
        /// time every call, so it keeps falling below zero afterwards.
        /// </summary>
        private float m_lastDeadTime;
        //HUD根节点
        private GameObject m_ThisGo;
        /// <summary>
        /// Damage/miss/heal HUD text object. checkHudText creates it on first use, and Dispose
        /// returns it to the cache.
        /// </summary>
        private GameObject m_hudText;
        private GameObject m_hudGoldText;
        /// <summary>
        /// When set, the Context setter resets its _MultColor on a context swap; Dispose clears it.
        /// </summary>
        private SkinnedMeshRenderer m_skinedMeshRenderer;

        public DynamicCharactor Context
        {
            get
            {
                return m_context;
            }
            set 
            {
                // Unhook the old character before replacing it, so a reused controller gets no
                // target, transmit or level events from its previous character.
                if (null != m_context)
                {
                    m_context.RemovetargetChangeListener(_OnTargetChanged);
                    m_context.m_CurrentTransmits.RemoveListener(_OnTransTargetChanged);
                    m_context.DynamicData.RemoveDataChangeListener((int)EPlayerValue.PL_Level, _OnLevelChanged);

                    if (m_skinedMeshRenderer != null)
                    {
                        // Resets the multiply tint to white with all channels at 1, so the
                        // outgoing character is left untinted.
                        m_skinedMeshRenderer.material.SetColor("_MultColor", new Color(1.0f,1.0f,1.0f,1.0f));
                    }
                }
                
                m_context = value;
                
                // Assigning null, as Dispose does, only detaches. The HUD root is captured here
                // because checkHudText and checkAddGoldText parent new HUD objects under m_ThisGo.
                if(m_context != null)
                {
                    //得到HUDRoot
                    m_ThisGo = HUDRoot.go;
                	
                    m_context.AddTargetChangeListener(_OnTargetChanged);
                    m_context.m_CurrentTransmits.AddListener(_OnTransTargetChanged);
                    m_context.DynamicData.AddDataChangeListener((int)EPlayerValue.PL_Level, _OnLevelChanged);                    
                }
            }
        }

        /// <summary>
        /// Creates the damage HUD text once per controller, and only while the character is visible
        /// (CVisible). For a character that was never visible it returns null, so callers skip the
        /// message. Once created, the cached object is returned even if CVisible later turns false.
        /// </summary>
        private GameObject checkHudText()
        {
            // 不允许虚想角色生成HUDtext
            if (m_hudText == null && Context.CVisible)
            {
                Transform targetTF = m_context.findUserTransform(GlobalDefine.PLAYER_ROOT_NAME);
				
                // Taken from the object cache so that Dispose can hand it back with RecycleObject.
                m_hudText = GameObjectCacheMgr.GetInstance().GetObjectUI("UIPrefab/Prefab/Battle/DamageHUDText", Vector3.zero, true) as GameObject;
                xGameObjectUtility.xGameAddChildImp(m_ThisGo, m_hudText);
                // Sends the follow target to the HUD component by message name, so the text tracks
                // the character's root transform.
                m_hudText.SendMessage(GlobalDefine.GAME_DELEGATE_HUDTARGET, targetTF);
            }

            return m_hudText;
        }

        /// <summary>
        /// Same create-on-first-use rule as checkHudText, but it keeps a separate object, so gold
        /// numbers do not share the damage text instance.
        /// </summary>
        private GameObject checkAddGoldText()
        {
            // 不允许虚想角色生成HUDtext
            if (m_hudGoldText == null && Context.CVisible)
            {
				Transform targetTF = m_context.findUserTransform(GlobalDefine.PLAYER_ROOT_NAME);

                m_hudGoldText = GameObjectCacheMgr.GetInstance().GetObjectUI(
										"UIPrefab/Prefab/Battle/GoldHUDText",
                						Vector3.zero, true) as GameObject;
                xGameObjectUtility.xGameAddChildImp(m_ThisGo, m_hudGoldText);
                // Placed at (-1000, -1000, -1000) before the follow target is sent.
                m_hudGoldText.transform.position = new Vector3(-1000f, -1000f, -1000f);
                m_hudGoldText.SendMessage(GlobalDefine.GAME_DELEGATE_HUDTARGET, targetTF);
            }

            return m_hudGoldText;
        }
		
        /// <summary>
        /// Counts m_lastDeadTime down on every call, even without a context. For example, after a
        /// tower death sets it to 3, thirty calls of 0.1 s bring it to 0. Both paths return 0.
        /// </summary>
        public int Update(float fElpaseTime)
        {
            m_lastDeadTime -= fElpaseTime;
            if (m_context == null || m_context.ignoreThink)
            {
                return 0;
            }
            
            return 0;
        }

        /// <summary>
        /// Does nothing and returns 0.
        /// </summary>
        public int FixedUpdate(float fElpaseTime)
        {
            return 0;
        }

        public bool Enable { get; set; }

        public void onCVisible(bool bCVisible)
        {                                                
        }

        /// <summary>
        /// 
        /// 流程改变时的清理逻辑
        /// 
        /// </summary>
        public void Reset()
        { 
        } 

        /// <summary>
        /// Releases everything this controller owns. bShouldRecycle chooses whether the instance
        /// itself also goes back to the pool.
        /// </summary>
        public void Dispose(bool bShouldRecycle)
        {
            // The cached object is recycled only while both the transform and its GameObject still
            // exist.
            if (m_rotateEffectTrans != null &&
                m_rotateEffectTrans.gameObject != null)
            {
                GameObjectCacheMgr.GetInstance().RecycleObject(m_rotateEffectTrans.gameObject);
                m_rotateEffectTrans = null;
            }
			
            // HUD objects came from GameObjectCacheMgr, so they are returned there rather than
            // destroyed. Nulling the fields lets a pooled reuse create fresh ones.
            if (m_hudText != null)
            {
				GameObjectCacheMgr.GetInstance().RecycleObject(m_hudText);
                m_hudText = null;
            }
            if(m_hudGoldText != null)
            {
                GameObjectCacheMgr.GetInstance().RecycleObject(m_hudGoldText);
                m_hudGoldText = null;
            }

            // Removes the listener that Init added; without this a recycled instance would still
            // receive every miss event.
            LevelEventManager.GetInstance().RemoveEventListener(LevelEventDefine.ELE_ACTOR_EVENT_MISS, _OnActorMissAction); 
            // Goes through the setter rather than the field, so the target, transmit and level
            // listeners are taken off the old character.
            Context = null;
            m_rotateEffectTrans = null;
            m_lastDeadTime = 0;
            m_skinedMeshRenderer = null;
            m_listTmp.Clear();
            m_ThisGo = null;            
            // With true, the instance goes back to the TPoolClass pool and must not be touched by
            // the caller afterwards. With false, the caller keeps it.
            if (bShouldRecycle)
            {
                TPoolClass<CharactorEffectController>.Recycle(this);
            }
        }

        public void Clear()
        { 
        }

        /// <summary>
        /// Only the main hero's controller moves the shared rings. A null Cur hides them, because
        /// each setter treats null as "no target".
        /// </summary>
        private void _OnTargetChanged(DynamicCharactor Cur, DynamicCharactor Last)
        {
            
            if(m_context != null)
            {
                if (m_context.InstanceID==LevelInfoManager.GetInstance().GetMainHeroID())
                {
					//设置目标范围圈的头像
                    _setRoundEffect(Cur, "Effect/Common/arrows_red");
                    _setHeroRoundEffect(Cur, "Effect/Common/Pointing");
                }
            }
        }

        /// <summary>
        /// For the main hero only, the transmit target gets the blue ring. A null target hides it.
        /// </summary>
        private void _OnTransTargetChanged(DynamicCharactor Cur, DynamicCharactor Last)
        {
            if (m_context != null)
            {
                if (m_context.InstanceID == LevelInfoManager.GetInstance().GetMainHeroID())
                {
                    _setTRoundEffect(Cur, "Effect/Common/arrows_blue");
                }
            }
        }
				
        //设置头像（队友的设置）
        private void _setRoundEffect(DynamicCharactor Cur, string path)
        {
            if (m_targetSelEffect == null )
            {
                m_targetSelEffect = (GameObject)GameObjectCacheMgr.GetInstance()
                    .GetObject(path, Vector3.zero,true) as GameObject;
            }

            if (m_targetSelEffect != null)
            {
                if (Cur != null )
                {
                    m_targetSelEffect.SetActive(true);                    
                    // Turns back on any child renderer that was left disabled, so the reactivated
                    // ring is visible.
                    var renders = m_targetSelEffect.GetComponentsInChildren<Renderer>();             
                    for (var i = 0; i < renders.Length; i++)
                    {
                        if (!renders[i].enabled)
                        {
                            renders[i].enabled = true;
                        }                            
                    }
                    
					// Placement comes from FX data entry 10002. If that entry is missing, the ring
					// stays active but keeps its previous parent, scale and pose.
					FXData data = FXController.GetInstance().GetData(10002);
                    if (null == data)
                    {
                        return;
                    }
                    
                    Transform target = Cur.findUserTransform(data.BindNodeName);
                    // Parenting to the bind node makes the ring follow the target as it moves.
                    m_targetSelEffect.transform.parent = target;
					
                    // The configured percentage is scaled by the target's collider radius. For
                    // example, Scale 120 with radius 1.5 gives 1.2 × 1.5 = 1.8.
                    float scale = data.Scale / 100.0f * Cur.colliderRaidus;                    				
                    m_targetSelEffect.transform.localScale = new Vector3(scale, scale, scale);
                    // Resets local rotation and position so the ring sits on the bind node.
                    m_targetSelEffect.transform.localRotation = new Quaternion();
                    m_targetSelEffect.transform.localPosition = Vector3.zero;                                        
                }
                else
                {
                    // Detaching on clear keeps the shared ring from being destroyed or moved along
                    // with the old target's hierarchy. The camera event is raised with null sender
                    // and null args.
                    m_targetSelEffect.SetActive(false);

                    m_targetSelEffect.transform.parent = null;
                    
                    LevelEventManager.GetInstance().RaiseEvent(LevelEventDefine.ELE_CAMERA_ENEMY_ROOT, null, null);
                }
            }
        }
		
        //设置头像(自身)
        private void _setHeroRoundEffect(DynamicCharactor Cur, string path)
        {
            if (m_targetHeroSelEffect == null)
            {
                m_targetHeroSelEffect = (GameObject)GameObjectCacheMgr.GetInstance()
                    .GetObject(path, Vector3.zero,true) as GameObject;
            }

            if (m_targetHeroSelEffect != null)
            {
                if (CharactorHelper.IsValid(Cur) && Cur.staticData.RoleType == EACTORROLETYPE.NORMAL)
                {
                    m_targetHeroSelEffect.SetActive(true);
                    var renders = m_targetHeroSelEffect.GetComponentsInChildren<Renderer>();             
                    for (var i = 0; i < renders.Length; i++)
                    {
                        if (!renders[i].enabled)
                        {
                            renders[i].enabled = true;
                        }                            
                    }
                    FXData data = FXController.GetInstance().GetData(10002);
                    if (null == data)
                    {
                        return;
                    }                    
                    
                    Transform target = Cur.findUserTransform("Dummy_Middle_0");
                    m_targetHeroSelEffect.transform.parent = target; 					
                    float scale = data.Scale / 100.0f;                    
                    m_targetHeroSelEffect.transform.localScale = new Vector3(scale, scale, scale);
                    m_targetHeroSelEffect.transform.localRotation = new Quaternion();
                    m_targetHeroSelEffect.transform.localPosition = Vector3.zero;                        
                }
                else
                {
                    m_targetHeroSelEffect.SetActive(false);

                    m_targetHeroSelEffect.transform.parent = null;

                    LevelEventManager.GetInstance().RaiseEvent(LevelEventDefine.ELE_CAMERA_ENEMY_ROOT, null, null);
                }
            }
        }

        //设置头像
        private void _setTRoundEffect(DynamicCharactor Cur, string path)
        {
            if (m_targetSelTEffect == null )
            {
                m_targetSelTEffect = (GameObject)GameObjectCacheMgr.GetInstance()
                    .GetObject(path, Vector3.zero,true) as GameObject;
            }

            if (m_targetSelTEffect != null)
            {
                if (Cur != null )
                {
                    m_targetSelTEffect.SetActive(true);                    
                    var renders = m_targetSelTEffect.GetComponentsInChildren<Renderer>();
                    for (var i = 0; i < renders.Length; i++)
                    {
                        if (!renders[i].enabled)
                        {
                            renders[i].enabled = true;
                        }                            
                    }                    
					FXData data = FXController.GetInstance().GetData(10002);
                    if (null == data)
                    {
                        return;
                    }
                    
                    Transform target = Cur.findUserTransform(data.BindNodeName);
                    m_targetSelTEffect.transform.parent = target; 
                    float scale = data.Scale / 100.0f * Cur.colliderRaidus;                    
                    m_targetSelTEffect.transform.localScale = new Vector3(scale, scale, scale);
                    m_targetSelTEffect.transform.localRotation = new Quaternion();
                    m_targetSelTEffect.transform.localPosition = Vector3.zero ;
                }
                else
                {
                    m_targetSelTEffect.SetActive(false);
                    m_targetSelTEffect.transform.parent = null;
                }
            }
        }

        /// <summary>
        /// Assumes m_context is set. The Context setter removes this listener before it changes the
        /// context.
        /// </summary>
        private void _OnLevelChanged(int iCur, int iLast)
        {
            if (false == m_context.Alive.Value )
            {              
                return;
            }
            
            // Only the main hero's own level-up is shown.
            int iMasterID = LevelInfoManager.GetInstance().GetMainHeroID();
            if ( iMasterID != m_context.InstanceID )
            {
                return;
            }
            
            // The effect plays only above level 1, for NORMAL-role characters whose InstanceID
            // equals their OwnerID. So a first level-up from 1 to 2 plays it, and level 1 itself
            // does not.
            if (iCur > 1
                && m_context.staticData.RoleType == EACTORROLETYPE.NORMAL
                && m_context != null
                && m_context.InstanceID == m_context.OwnerID)
            {
                //是隐身单位且是敌方，不提示
                if (m_context.VisibleMask != 0 && m_context.TeamID != LevelInfoManager.GetInstance().PlayerTeamID)
                {
                    return;
                }

				// FXParam is taken from the pool.
				FXParam param =  TPoolClass<FXParam>.AutoCreate();
                param.targetTrans = m_context.transform;
                param.iPlayerInstID = m_context.InstanceID;

                param.iQuality = (int)QualityManager.GetInstance().QualitySetter;
                // IsMian compares the main hero's master ID with the character's OwnerID.
                param.IsMian = (LevelInfoManager.GetInstance().GetMainHeroMasterID() == m_context.OwnerID);
                param.TargetType = (int)m_context.staticData.RoleType;
                param.teamId = m_context.TeamID;
                param.skinId = m_context.SkinID;

                float duration = 0.0f;
                // A negative duration with an actor returned means a looping effect, which is
                // removed at once. A one-shot effect is left to finish.
                FXActor actor = FXController.GetInstance().PlayEffect(10001, param, out duration);
                if(duration < 0 && actor != null)
                {
                    FXController.GetInstance().RemoveLoopEffect(actor);
                }
            }
        }

        /// <summary>
        /// This is a level-wide event, so every controller receives every miss; the sender check
        /// keeps only this character's misses.
        /// </summary>
        protected void _OnActorMissAction(object sender, EventArgs e)
        {
            DynamicCharactor actor = sender as DynamicCharactor;
            if (actor == null ||
                actor != m_context ||
                m_context == null)
            {
                return;
            }
                        
            // Hidden enemies show no "miss" text.
            if (m_context.TeamID !=  LevelInfoManager.GetInstance().PlayerTeamID
                && m_context.VisibleMask != 0)
            {
                return;
            }            

            if(checkHudText() != null)
            {
                GlobalDefine.STGameDelegateHUDTextAddParam param = new GlobalDefine.STGameDelegateHUDTextAddParam();
                param.obj = "miss";
                param.c = Color.white;
                // A zero stay duration is the same setting used for the other HUD texts here.
                param.stayDuration = 0; //让伤害数字飘出屏幕,在不显示具体值下            
                m_hudText.SendMessage(GlobalDefine.GAME_DELEGATE_HUDTEXT, param);
            }
        }

        /// <summary>
        /// Hooked up by other code. It filters to this character, plays hit FX first and then the
        /// floating text and camera shake.
        /// </summary>
        public void _OnDamage(object sender, EventArgs param)
        {
            DynamicCharactor sourceActor = sender as DynamicCharactor;

            if (sourceActor == null
                || sourceActor != m_context
                || m_context == null)
            {
                return;
            }

            DamageInfo info = param as DamageInfo;
            if (info == null)
            {
                return;
            }          
            
            PlayAttackFx(info);
            
            ShowAttackNotice(info);
        }

        /// <summary>
        /// Picks the text and colour for one damage event, seen from the active hero of the
        /// player's team. It also shakes the camera on critical hits dealt by that hero's side.
        /// </summary>
        private void ShowAttackNotice(DamageInfo info)
        {
            //显示浮动文字
            int iPlayerTeamID = LevelInfoManager.GetInstance().PlayerTeamID;
            int iPlayerTeamActiveHeroID = LevelInfoManager.GetInstance().GetTeamActiveHeroID(iPlayerTeamID);

            DynamicCharactor attacker = DynamicCharactorMgr.GetInstance().FindCharactor(info.iAttackID);
            // Without a live attacker there is no text and no shake; the attacker's position is
            // the start point for the floating text.
            if (null == attacker)
            {
                return;
            }

            // Only positive damage produces text. The shake block below runs even when no text is
            // shown.
            if (info.iDamage > 0 && checkHudText() != null)
            {
                GlobalDefine.STGameDelegateHUDTextAddParam StHudText = new GlobalDefine.STGameDelegateHUDTextAddParam();
                StHudText.bOB = LevelInfoManager.GetInstance().m_bObserverMode;//是否是观战

                // AD damage is red (1,0,0), AP is blue (0.12,0.56,1), and any other type is
                // magenta (1,0,1).
                if (info.eSourceIDType == EDamageType.AD_DAMAGE)
                {
                    //对角色伤害颜色
                    StHudText.c = new Color(1, 0, 0);
                }
                else if (info.eSourceIDType == EDamageType.AP_DAMAGE)
                {
                    StHudText.c = new Color(0.12f, 0.56f, 1f);
                }
                else
                {
                    StHudText.c = new Color(1, 0, 1);
                }

                bool isShowText = false;//掉血通知条

                StHudText.stayDuration = 0; //让伤害数字飘出屏幕,在不显示具体值下            

                // This branch is taken when the victim is or belongs to the active hero, or in
                // observer mode. In observer mode only critical hits show, prefixed "#-", so a
                // critical 250 shows "#-250". Otherwise a critical shows "暴击-250" and a normal hit
                // shows the boxed int -250.
                if (m_context.OwnerID == iPlayerTeamActiveHeroID ||
                    m_context.InstanceID == iPlayerTeamActiveHeroID ||
                    LevelInfoManager.GetInstance().m_bObserverMode)//自己扣自己或观战
                {
                    if (LevelInfoManager.GetInstance().m_bObserverMode)
                    {
                        if (info.bCritical)
                        {
                            StHudText.obj = "#-" + info.iDamage;
                            StHudText.srcPos = attacker.transform.position;
                            StHudText.destPos = m_context.transform.position;
                            isShowText = true;
                        }
                        else
                        {
                            isShowText = false;
                        }
                    }
                    else
                    {
                        if (info.bCritical)
                        {                            
                            StHudText.obj = "暴击-" + info.iDamage;
                        }
                        else
                        {
                            StHudText.obj = info.iDamage * -1;
                        }
                        StHudText.srcPos = attacker.transform.position;
                        StHudText.destPos = m_context.transform.position;
                        isShowText = true;
                    }
                }
                else if (attacker.OwnerID == iPlayerTeamActiveHeroID ||
                    attacker.InstanceID == iPlayerTeamActiveHeroID ||
                    LevelInfoManager.GetInstance().m_bObserverMode)//他人扣自己或观战,显示掉血
                {
                    if (m_context.VisibleMask == 0)
                    {
                        if (LevelInfoManager.GetInstance().m_bObserverMode)
                        {
                            if (info.bCritical)
                            {
                                if (LevelInfoManager.GetInstance().m_bObserverMode)
                                {
                                    StHudText.obj = "#-" + info.iDamage;
                                }
                                StHudText.srcPos = attacker.transform.position;
                                StHudText.destPos = m_context.transform.position;
                                isShowText = true;
                            }
                            else
                            {
                                isShowText = false;
                            }

                        }
                        else
                        {
                            if (info.bCritical)
                            {
                                //设置暴击显示
                                StHudText.obj = "暴击-" + info.iDamage;
                            }
                            else
                            {
                                StHudText.obj = info.iDamage * -1;
                            }
                            StHudText.srcPos = attacker.transform.position;
                            StHudText.destPos = m_context.transform.position;
                            isShowText = true;
                        }
                    }
                }

                // When isShowText stays false, nothing is sent, even though the HUD object exists.
                if (isShowText)
                {
                    m_hudText.SendMessage(GlobalDefine.GAME_DELEGATE_HUDTEXT, StHudText);
                }
            }

            // Only hits by units owned by the active hero can shake the camera, and only critical
            // ones. The distance uses the victim's CruelShake: 200 gives 200 / 100 × 0.30 = 0.6.
            if (attacker.OwnerID == iPlayerTeamActiveHeroID)
            {
                DynamicCharactor TmpDefencer = DynamicCharactorMgr.GetInstance().FindCharactor(info.iDefencerID);
                DynamicCharactor TmpAttacker = DynamicCharactorMgr.GetInstance().FindCharactor(info.iAttackID);

                if ((null != TmpDefencer && null != TmpAttacker) &&
                    TmpAttacker.transform.rigidbody.velocity == Vector3.zero &&
                    info.eSourceType == EDamageSourceType.EDST_ATTACK)
                {
                }

                if (info.bCritical)
                {                    
                    ShakeArgs shakeArgs = new ShakeArgs();
                    shakeArgs.distance = m_context.CombateData.CruelShake / 100f * 0.30f;
                    LevelEventManager.GetInstance().RaiseEvent(LevelEventDefine.ELE_CAMERA_SHAKE, null, shakeArgs);

                }
            }            
        }

        /// <summary>
        /// Only skill or item damage with a SkillEffectData entry gets hit FX. Plain attacks play
        /// nothing here.
        /// </summary>
        private void PlayAttackFx(DamageInfo info)
        {
            // 表现特效问题
            int iPlayerTeamID = LevelInfoManager.GetInstance().PlayerTeamID;
            int iPlayerTeamActiveHeroID = LevelInfoManager.GetInstance().GetTeamActiveHeroID(iPlayerTeamID);

            if (info.eSourceType == EDamageSourceType.EDST_SKILL ||
                info.eSourceType == EDamageSourceType.EDST_ITEM)
            {
                SkillEffectData data;
                if (SkillEffectDataManager.GetInstance().GetData(info.iSourceID, out data))
                {
                    // FXConfig decides from the victim's role and from whether the attacker or the
                    // victim is the active hero.
                    bool bCanPlayDamageFx = FXConfig.GetInstance().IsPlayDmgFx(m_context.staticData.RoleType, info.iAttackID == iPlayerTeamActiveHeroID,m_context.InstanceID == iPlayerTeamActiveHeroID);
                    if(bCanPlayDamageFx)
                    {
                        // A critical hit plays every critical effect, and a normal hit plays every
                        // normal effect. A defender type of 1 with attacker type 0 and OtherEffect
                        // > 0 instead plays one effect chosen by _PlayEffect from the attacker's
                        // CommonEffect.
                        if (info.bCritical && data.AttackedCritEffects.Count > 0)
                        {
                            for (var i = 0; i < data.AttackedCritEffects.Count; i++)
                            {
                                _PlayEffect(data.AttackedCritEffects[i], info.iAttackID);
                            }
                        }
                        else if (!info.bCritical && data.AttackedEffects.Count > 0)
                        {
                            if (info.eDefencerType == 1)
                            {
                                if (info.eAttackerType == 0)
                                {
                                    if (data.OtherEffect > 0)
                                    {
                                        // effectID 0 is replaced by the attacker's CommonEffect
                                        // when the attacker is valid; if it is not valid, 0 is
                                        // passed through unchanged.
                                        _PlayEffect(0, info.iAttackID, true);
                                    }
                                    else
                                    {
                                        for (var i = 0; i < data.AttackedEffects.Count; i++)
                                        {
                                            _PlayEffect(data.AttackedEffects[i], info.iAttackID);
                                        }
                                    }
                                }
                                else
                                {
                                    for (var i = 0; i < data.AttackedEffects.Count; i++)
                                    {
                                        _PlayEffect(data.AttackedEffects[i], info.iAttackID);
                                    }
                                }
                            }
                            else
                            {
                                for (var i = 0; i < data.AttackedEffects.Count; i++)
                                {
                                    _PlayEffect(data.AttackedEffects[i], info.iAttackID);
                                }
                            }
                        }
                        else
                        {
                            //比较悲剧的默认特效，没有配置特效的技能
                            _PlayEffect(GlobalDefine.DEFALUT_DAMAGE_EFFECT, info.iAttackID);
                        }
                    }
                    // This shake does not depend on bCanPlayDamageFx. CameraShake 50 gives 50 /
                    // 100 × 0.30 = 0.15.
                    if(info.iDefencerID == iPlayerTeamActiveHeroID)
                    {
                        //相机跟随抖动
                        ShakeArgs shakeArgs = new ShakeArgs();
                        shakeArgs.distance = data.CameraShake / 100f * 0.30f;
                        LevelEventManager.GetInstance().RaiseEvent(LevelEventDefine.ELE_CAMERA_SHAKE, null, shakeArgs);
                    }
                }
            }
        }

        /// <summary>
        /// Handles only general heals received by the main hero. The number shows when the healed
        /// unit or the healer is the active hero, and life-steal effects play after that check.
        /// </summary>
        public void _OnHealed(object sender, EventArgs param)
        {
            DynamicCharactor sourceActor = sender as DynamicCharactor;
            if (sourceActor == null
                || sourceActor != m_context)
            {
                return;
            }

            // 是咱们控制的角色才显示伤害
            int iMasterID = LevelInfoManager.GetInstance().GetMainHeroID();
            if (iMasterID != m_context.InstanceID)
            {
                return;
            }

            HealEventArg healArg = param as HealEventArg;
            if (healArg == null)
            {
                return;
            }

            //获得玩家真正操作的英雄(麻痹\被遗忘\被恐惧情况下会改变）
            if (healArg.eHealType != (int)EHealType.EHT_GENERAL)
            {
                return;
            }
            int iPlayerTeamID = LevelInfoManager.GetInstance().PlayerTeamID;
            int iPlayerTeamActiveHeroID = LevelInfoManager.GetInstance().GetTeamActiveHeroID(iPlayerTeamID);
            if (m_context.InstanceID == iPlayerTeamActiveHeroID
                || healArg.iRaiserID == iPlayerTeamActiveHeroID)
            {
                    // Only positive heals float a green number; the value is sent as an int.
                    if (healArg.iHealValue > 0)
                    {
                        //显示屏显文字
                        if (checkHudText() != null)
                        {
                            GlobalDefine.STGameDelegateHUDTextAddParam param_hud = new GlobalDefine.STGameDelegateHUDTextAddParam();
                            param_hud.obj = healArg.iHealValue;
                            param_hud.c = new Color(0, 0.9f, 0);
                            param_hud.stayDuration = 0; //让伤害数字飘出屏幕,在不显示具体值下   
                            m_hudText.SendMessage(GlobalDefine.GAME_DELEGATE_HUDTEXT, param_hud);
                        }
                    }
            }
            // This runs whether or not a number was shown. Raiser ID 0 makes _PlayEffect keep the
            // healed character's team and skin.
            SkillEffectData data;
            if (SkillEffectDataManager.GetInstance().GetData(healArg.iSourceID, out data))
            {
                if (data.InstantType == SkillEffectDataDefine.EInstEffectType.EIT_SUCK_HP)
                {
                    if (data.AttackedEffects.Count > 0)
                    {
                        for (var i = 0; i < data.AttackedEffects.Count; i++)
                        {
                            _PlayEffect(data.AttackedEffects[i], 0);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Tower controllers only record their own death; every other role is handled only by the
        /// main hero's controller.
        /// </summary>
        public void _OnActorDead(object sender, EventArgs param)
        {
            DynamicCharactor actor;

            //塔的死亡
            if (m_context.staticData.RoleType == EACTORROLETYPE.TOWER)
            {
                actor = sender as DynamicCharactor;
                if (actor.InstanceID == m_context.InstanceID && actor.staticData.RoleType == EACTORROLETYPE.TOWER)
                {
                    // Update counts this 3-second value down.
                    m_lastDeadTime = 3;
                }
                return;
            }

            // 控制的角色才处理他人附近的死亡
            int iMasterID = LevelInfoManager.GetInstance().GetMainHeroID();
            if (iMasterID != m_context.InstanceID)
            {
                return;
            }
            DeadEventArgs dead = param as DeadEventArgs;
            if (dead == null)
            {
                DevDebug.LogError("ActorDead event failed param error!");
                return;
            }

            //处理击杀小兵的逻辑
            actor = sender as DynamicCharactor;
            if (actor == null)
            {
                return;
            }

            // When the main hero kills a NORMAL-role unit, the victim is marked dead and its death
            // animation runs at half speed. The kill voice plays only when no system audio is
            // playing and the last kill voice is not still playing; stand and move voices are
            // stopped first.
            if (dead.iAttackActorID == m_context.InstanceID &&
                actor.staticData.RoleType == EACTORROLETYPE.NORMAL &&
                dead.iAttackActorID == LevelInfoManager.GetInstance().GetMainHeroID())
            {
                actor.SetState((int)selneRoLogic.EActorStateBitType.kASB_Dead, true);
                float dieAniCold = UnityEngine.Random.Range(0.0f, 1.0f);
                actor.animation.SetAnimationSpeed("death", 0.5f);

                if (!AudioController.GetInstance().HasSystemAudio()
                    && !AudioController.GetInstance().HasAudio(m_context.GetLastVoice(VoiceType.Kill)))
            {
                AudioController.GetInstance().StopAudioSound(m_context.GetLastVoice(VoiceType.Stand));
                AudioController.GetInstance().StopAudioSound(m_context.GetLastVoice(VoiceType.Move)); 
                    AudioController.GetInstance().PlayAudio(m_context.GetVoice(VoiceType.Kill));
                }
            }
        }

        /// <summary>
        /// Shows gold gained by this character on the separate gold HUD object, so gold and damage
        /// numbers do not overwrite each other.
        /// </summary>
        public void _OnEarnMoney(object sender, EventArgs param)
        {        
            if (m_context == null)
            {
                return;
            }

            DynamicCharactor actor = sender as DynamicCharactor;
            if (actor == null
                || actor.transform == null)
            {
                return;
            }

            if (actor.InstanceID == m_context.InstanceID)
            {
                //display hud text
                AddMoneyEvent Add_Gold = param as AddMoneyEvent;
                if (Add_Gold == null)
                {
                    return;
                }
                if (checkAddGoldText() != null)
                {
                    GlobalDefine.STGameDelegateHUDTextAddParam param_hud = new GlobalDefine.STGameDelegateHUDTextAddParam();
                    // Concatenating with "" sends the amount as a string, for example "25", in
                    // yellow.
                    param_hud.obj = "" + Add_Gold.Add_num;
                    param_hud.c = new Color(0.992156f, 0.909803f, 0.003921f);
                    param_hud.stayDuration = 0; //让伤害数字飘出屏幕,在不显示具体值下
                    m_hudGoldText.SendMessage(GlobalDefine.GAME_DELEGATE_HUDTEXT, param_hud);
                }
            }   
        }

        /// <summary>
        /// Comparison for sorting characters. Within one team, the team's active hero comes first
        /// and NORMAL roles come before other roles; same-kind pairs compare equal. Across teams, a
        /// on the player's team returns 1, so in an ascending sort enemies come before the player's
        /// side.
        /// </summary>
        public static int CompareActor(DynamicCharactor a, DynamicCharactor b)
        {
            //自己队直接按ID
            if (a.TeamID == b.TeamID)
            {                
                if (a.InstanceID == b.InstanceID)
                {
                    return 0;
                }
                //获得自己队的英雄
                if (a.InstanceID == LevelInfoManager.GetInstance().GetTeamActiveHeroID(a.TeamID))
                {
                    return -1;
                }
                if (b.InstanceID == LevelInfoManager.GetInstance().GetTeamActiveHeroID(b.TeamID))
                {
                    return 1;
                }
                //英雄小兵塔
                if (a.staticData.RoleType == EACTORROLETYPE.NORMAL)
                {
                    if (b.staticData.RoleType == EACTORROLETYPE.NORMAL)
                    {
                        return 0;
                    }
                    else
                    {
                        return -1;
                    }
                }
                else
                {
                    if (b.staticData.RoleType == EACTORROLETYPE.NORMAL)
                    {
                        return 1;
                    }
                }
                //显示最上层
                return 0;
            }
            
            // 其他队
            if (a.TeamID == LevelInfoManager.GetInstance().PlayerTeamID)
            {
                return 1;
            }
            else
            {
                return -1;
            }

        }

        /// <summary>
        /// Builds FXParam from this character and plays the effect on it. A valid raiser overrides
        /// team, skin and raiser transform. With bChangeBySkin, the effectID argument is replaced
        /// by the raiser's CommonEffect.
        /// </summary>
        protected void _PlayEffect(int effectID, int rasierid, bool bChangeBySkin = false)
        {
			FXParam param =  TPoolClass<FXParam>.AutoCreate();
            param.targetTrans = m_context.transform;
            param.loc = m_context.transform.position;
            param.iPlayerInstID = m_context.InstanceID;
            param.audioSource = m_context.audio;
            // staticData is cast to CharactorData; any other runtime type throws
            // InvalidCastException.
            param.iScale = ((CharactorData)m_context.staticData).EffectScale;
            param.TargetType = (int)m_context.staticData.RoleType;
            param.iQuality = (int)QualityManager.GetInstance().QualitySetter;
            param.teamId = m_context.TeamID;
            param.skinId = m_context.SkinID;

            // A raiser ID of 0, as heals pass, skips the lookup, so this character's team and skin
            // stay.
            if(rasierid > 0)
            {
                DynamicCharactor target = DynamicCharactorMgr.GetInstance().FindCharactor(rasierid);
                if (CharactorHelper.IsValid(target))
                {
                    param.rasierTrans = target.transform;
                    param.teamId = target.TeamID;
                    param.skinId = target.SkinID;
                    if (bChangeBySkin)
                    {
                        effectID = target.CommonEffect;
                    }
                }
            }

            float duration;
            FXActor actor = FXController.GetInstance().PlayEffect(
                effectID, param, out duration);
            // Only a duration of exactly -1 is treated as a loop. It is logged and removed, so a
            // hit effect never keeps running on the character.
            if (actor != null && duration == -1)
            {
                DevDebug.LogError("Invalid loop blood effect");
                FXController.GetInstance().RemoveLoopEffect(actor);
            }
        }
    }
}
