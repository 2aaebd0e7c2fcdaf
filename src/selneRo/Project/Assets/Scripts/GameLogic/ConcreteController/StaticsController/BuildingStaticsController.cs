/*
 * Drives a static building charactor, such as a tower or king, on a throttled tick. Each tick it
 * recomputes whether the building may be selected as a target, and in PVE it scans for enemy
 * players in sight so that two attack decorators can switch between a physical and a magic bonus.
 * It also moves tower damage animations forward. For buildings off the player's team whose sub
 * role is not ActorAction_Tower, it drives a ground ring whose color and alpha show where the main
 * hero stands against the building's attack range. _OnSetContext builds the ring and registers the
 * decorators and listeners, and _OnRemoveContext removes them. _OnBattleStart fills
 * m_relatrolelist, which _CheckCanAttacked reads in ladder map modes. updateBlood sets
 * DestoryedStep to 1 or 3 at HP thresholds, and Update moves it to 2 or 4 once the hit clip stops.
 */
namespace selneRo.Project.Assets.Scripts.GameLogic.ConcreteController.StaticsController
{
    using System;
    using System.Collections.Generic;
    using UnityEngine;
    using UnityEngine.Events;
    using selneRo.GameLogic.Others.SceneMgr;
    using selneRo.GameLogic.SelectTarget;
    using selneRo.Project.Assets.Scripts.DataManager;
    using selneRo.Project.Assets.Scripts.DataManager.Combat;
    using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
    using selneRo.Project.Assets.Scripts.GameLogic.Helper;
    using selneRo.Project.Assets.Scripts.LevelScript.LevelConfig;
    using selneRo.Project.Assets.Scripts.LevelScript.LevelUtility;
    using xGameData.Charactor;
    using xGameEngine.Audio;
    using xGameEngine.DataComponet;
    using xGameEngine.FX;
    using xGameEngine.MemCache.GameObjectCachePool;
    using xGameUtility;
    using xGameUtility.Helper;

    public class BuildingStaticsController : CharactorStaticController
    {
        /// <summary>
        /// Bounded distance between the main hero and this building, recomputed each tick while the
        /// hero is valid.
        /// </summary>
        private float dis;
        /// <summary>
        /// Alpha handed to ShowEffect. It is 1 inside attack range and falls toward 0 across the
        /// AroundDistance band beyond it, and it keeps its last value when the hero lookup fails.
        /// </summary>
        private float color_avalue;
        private const float LEVELUPTIME = 60f;
        /// <summary>
        /// Countdown to the next scan. It starts at 1 second, so the first scan waits that long,
        /// and Update then resets it to 0.2 seconds.
        /// </summary>
        private float m_fTimeUpdateIv = 1f;
        /// <summary>
        /// Lazily created delegate for ActorFilterFun, kept so each PVE scan reuses one instance.
        /// </summary>
        private SceneMgr.TActorFilterFun m_ActorFilterFun;
        /// <summary>
        /// Lazily created delegate for ActorFun, reused by the ally scans in the ring logic.
        /// </summary>
        private SceneMgr.TActorFilterFun m_ActorFun;
        /// <summary>
        /// The main hero, looked up again on every ring tick.
        /// </summary>
        private DynamicCharactor m_host;
        protected GameObject m_dummyfootGO;
        protected GameObject m_dummyheadGO;
        protected GameObject m_dummymiddleGO;
        /// <summary>
        /// Last argument given to _CheckSelectDis. It starts true, so the first call with false
        /// already counts as a change.
        /// </summary>
        private bool lastflag = true;
        /// <summary>
        /// Decorator on ECHARACTORPROPERTY_ATTACK_PHY that wraps CalculateAttackAD.
        /// </summary>
        private DataValueComponet Ap_decorator;
        /// <summary>
        /// Decorator on ECHARACTORPROPERTY_ATTACK_MAG that wraps CalculateAttackAP.
        /// </summary>
        private DataValueComponet Ad_decorator;
        /// <summary>
        /// Set by ActorFilterFun when a living enemy player is in sight. Both attack calculators
        /// read it to pick which bonus applies.
        /// </summary>
        private bool m_NoEnmySolider;
        /// <summary>
        /// Value of m_NoEnmySolider after the previous scan, so the attack properties are refreshed
        /// only when it changes.
        /// </summary>
        private bool m_LastState;
        /// <summary>
        /// Cached result of _CheckCanAttacked, so CharactorState_EnableSelected is set only on a
        /// change.
        /// </summary>
        private bool CanAttacked = true;
        private GameObject AroundEffect;
        /// <summary>
        /// Ring state chosen during the current tick.
        /// </summary>
        private AROUNDEFFECT AroundEffectFalgs = AROUNDEFFECT.NULL_EFFECT;
        /// <summary>
        /// Ring state shown on the previous ShowEffect call, used to detect the move into
        /// DAM_EFFECT.
        /// </summary>
        private AROUNDEFFECT m_lasetAroundEffectFlags = AROUNDEFFECT.NULL_EFFECT;
        /// <summary>
        /// Width of the band beyond attack range in which the ring fades in. Its default is 3, and
        /// _OnSetContext replaces it with a global combat parameter when one is available.
        /// </summary>
        private float AroundDistance = 3f;
        /// <summary>
        /// Same-team towers and kings gathered at battle start that gate whether this building can
        /// be targeted.
        /// </summary>
        protected List<DynamicCharactor> m_relatrolelist = new List<DynamicCharactor>();
        /// <summary>
        /// Damage animation stage: 0 intact, 1 and 3 set by updateBlood when a hit clip starts, 2
        /// and 4 set by Update after the idle clip is crossfaded in.
        /// </summary>
        private int DestoryedStep;
        private Material[] m_AroundEffectmaterials;
        /// <summary>
        /// Padding added to the attack range plus collider radius when the ring is scaled.
        /// </summary>
        private float COLIDER = 1.25f;
        private Renderer[] renders;
        /// <summary>
        /// Scratch list for the ally scans. It is cleared before and after each use so no entries
        /// leak between ticks.
        /// </summary>
        private List<ObjInSceneNode> m_tempList = new List<ObjInSceneNode>();
        /// <summary>
        /// Cached main hero used by _CheckSelectDis. It is looked up again when missing or when the
        /// main hero ID changes.
        /// </summary>
        private DynamicCharactor m_Master;

        /// <summary>
        /// Clears this class's per-instance state, passes false to base.Dispose, and then returns
        /// the object to the BuildingStaticsController pool itself, but only when bShouldRecycle is
        /// true.
        /// </summary>
        public override void Dispose(bool bShouldRecycle)
        {
            this.dis = 0f;
            this.color_avalue = 0f;
            this.Ap_decorator = null;
            this.Ad_decorator = null;
            this.m_NoEnmySolider = false;
            this.m_LastState = false;
            this.AroundEffect = null;
            this.AroundEffectFalgs = AROUNDEFFECT.NULL_EFFECT;
            this.m_lasetAroundEffectFlags = AROUNDEFFECT.NULL_EFFECT;
            this.AroundDistance = 0f;
            this.DestoryedStep = 0;
            this.COLIDER = 1.25f;
            this.m_tempList.Clear();
            this.m_AroundEffectmaterials = null;
            this.renders = null;
            this.m_dummyfootGO = null;
            this.m_dummyheadGO = null;
            this.m_dummymiddleGO = null;
            base.Dispose(false);
            if (bShouldRecycle)
            {
                TPoolClass<BuildingStaticsController>.Recycle(this);
            }
        }

        /// <summary>
        /// PVE sight filter for ProcessNearObj. Objects without a DynamicCharactor, non-players,
        /// dead or out-of-sight players, and teammates all return 0. A living enemy player in sight
        /// sets m_NoEnmySolider and returns -1.
        /// </summary>
        private int ActorFilterFun(ObjInSceneNode obj)
        {
            DynamicCharactor dynamicCharactor = obj.GetDynamicCharactor();
            if (dynamicCharactor == null)
            {
                return 0;
            }
            bool isPlayerInSight = dynamicCharactor.Alive.Value && (dynamicCharactor.staticData.RoleType == CharactorDataDefine.EACTORROLETYPE.Actor_player) && Context.inSightRange(dynamicCharactor);
            if (!isPlayerInSight)
            {
                return 0;
            }
            if (dynamicCharactor.TeamID == Context.TeamID)
            {
                return 0;
            }
            if (!this.m_NoEnmySolider)
            {
                this.m_NoEnmySolider = true;
            }
            return -1;
        }

        /// <summary>
        /// Ally scan filter. It returns 2 for a living teammate of the main hero, other than the
        /// hero, who is inside this building's attack range, and 0 for anything else. Update calls
        /// it only after confirming m_host is valid.
        /// </summary>
        private int ActorFun(ObjInSceneNode obj)
        {
            DynamicCharactor dynamicCharactor = obj.GetDynamicCharactor();
            if (dynamicCharactor == null)
            {
                return 0;
            }
            bool isAllyInRange = ((dynamicCharactor.Alive.Value && (dynamicCharactor.TeamID == this.m_host.TeamID)) && (dynamicCharactor.InstanceID != this.m_host.InstanceID)) && Context.inAttackRange(dynamicCharactor);
            if (isAllyInRange)
            {
                return 2;
            }
            return 0;
        }

        /// <summary>
        /// Throttled tick that returns 0 on every path. Any work after the IsValid check runs only
        /// when the countdown reaches zero.
        /// </summary>
        public override int Update(float fElpaseTime)
        {
            // The base update runs on every frame, even while the throttle skips the rest.
            base.Update(fElpaseTime);
            if (!CharactorHelper.IsValid(Context))
            {
                return 0;
            }
            // Example: at a frame time of 0.016, the first pass waits about 63 frames, and later
            // passes come about every 13 frames (0.2 seconds).
            this.m_fTimeUpdateIv -= fElpaseTime;
            if (this.m_fTimeUpdateIv > 0f)
            {
                return 0;
            }
            this.m_fTimeUpdateIv = 0.2f;
            // Selectability is refreshed before the monster early return, so monsters still get
            // it. For them _CheckCanAttacked gives false.
            bool canAttackNow = this._CheckCanAttacked();
            if (this.CanAttacked != canAttackNow)
            {
                this.CanAttacked = canAttackNow;
                Context.SetState(ECHARACTORSTATES.CharactorState_EnableSelected, this.CanAttacked);
            }
            if (Context.staticData.RoleType == CharactorDataDefine.EACTORROLETYPE.Actor_monster)
            {
                return 0;
            }
            // m_NoEnmySolider is cleared before each scan so it ends true only if this scan found
            // an enemy player. The scan radius is the collider radius plus the sight range.
            if (TSingleton<CombatDataRemoteManager>.GetInstance().comBatModel == CombatModel.PVE)
            {
                this.m_NoEnmySolider = false;
                if (this.m_ActorFilterFun == null)
                {
                    this.m_ActorFilterFun = new SceneMgr.TActorFilterFun(this.ActorFilterFun);
                }
                float maxRange = Context.colliderRaidus + Context.staticData.SightRange;
                TSingleton<SceneMgr>.GetInstance().ProcessNearObj(Context.transform.position, null, maxRange, this.m_ActorFilterFun);
                // On a change, both attack properties are forced to recalculate so the decorators
                // pick up the new flag right away.
                if (this.m_NoEnmySolider != this.m_LastState)
                {
                    Context.DynamicData.ForceUpdateDecorate(ECHARACTORPROPERTY.ECHARACTORPROPERTY_ATTACK_PHY);
                    Context.DynamicData.ForceUpdateDecorate(ECHARACTORPROPERTY.ECHARACTORPROPERTY_ATTACK_MAG);
                }
                this.m_LastState = this.m_NoEnmySolider;
            }
            if (this.m_ActorFun == null)
            {
                this.m_ActorFun = new SceneMgr.TActorFilterFun(this.ActorFun);
            }
            // Tower stages move forward only after the hit clip started by updateBlood has stopped
            // playing: 1 leads to the stand_2 idle and 2, and 3 leads to stand_3 and 4.
            if (Context.staticData.SubRoleType == CharactorDataDefine.EACTORACTIONTYPE.ActorAction_Tower)
            {
                if ((this.DestoryedStep == 1) && !Context.transform.animation.isPlaying)
                {
                    Context.transform.animation.CrossFade("stand_2");
                    this.DestoryedStep = 2;
                }
                if ((this.DestoryedStep == 3) && !Context.transform.animation.isPlaying)
                {
                    Context.transform.animation.CrossFade("stand_3");
                    this.DestoryedStep = 4;
                }
            }
            // The ring is driven only for buildings off the player's team whose sub role is not
            // ActorAction_Tower. The flag resets to NULL_EFFECT each tick, so a dead building or a
            // far hero hides the ring.
            if ((Context.TeamID != TSingleton<LevelInfoManager>.GetInstance().PlayerTeamID) && (Context.staticData.SubRoleType != CharactorDataDefine.EACTORACTIONTYPE.ActorAction_Tower))
            {
                this.AroundEffectFalgs = AROUNDEFFECT.NULL_EFFECT;
                if (Context.Alive.Value)
                {
                    int mainHeroID = TSingleton<LevelInfoManager>.GetInstance().GetMainHeroID();
                    this.m_host = DynamicCharactorMgr.GetInstance().FindCharactor(mainHeroID);
                    // If the main hero is missing, has no transform, or is dead, ShowEffect runs
                    // with NULL_EFFECT, which hides the ring.
                    if (((this.m_host == null) || (this.m_host.transform == null)) || ((Context.transform == null) || !this.m_host.Alive.Value))
                    {
                        this.ShowEffect(this.color_avalue);
                        return 0;
                    }
                    // The distance accounts for both collider radii, so it measures roughly
                    // between the two bodies' edges.
                    this.dis = xGameObjectUtility.DistanceWithBound(this.m_host.transform.position, this.m_host.colliderRaidus, Context.transform.position, Context.colliderRaidus);
                    if (this.dis <= (Context.GetCharactorAttackRange() + this.AroundDistance))
                    {
                        // The hero is in the outer band: beyond attack range but within
                        // AroundDistance of it.
                        if (this.dis > Context.GetCharactorAttackRange())
                        {
                            this._CheckSelectDis(false);
                            // The building is already fighting someone other than the hero, so the
                            // ring shows safe (green).
                            if ((Context.CurrentEnemy != null) && (Context.CurrentEnemy.InstanceID != mainHeroID))
                            {
                                this.AroundEffectFalgs = AROUNDEFFECT.SAFE_EFFECT;
                            }
                            else
                            {
                                // Otherwise, if any of the hero's allies stands in the building's
                                // attack range the ring is green, and if none does it is yellow.
                                this.m_tempList.Clear();
                                float range = Context.colliderRaidus + Context.staticData.AttackRange;
                                TSingleton<SceneMgr>.GetInstance().ProcessNearObj(Context.transform.position, this.m_tempList, range, this.m_ActorFun);
                                if (this.m_tempList.Count > 0)
                                {
                                    this.AroundEffectFalgs = AROUNDEFFECT.SAFE_EFFECT;
                                }
                                else
                                {
                                    this.AroundEffectFalgs = AROUNDEFFECT.WARN_EFFECT;
                                }
                                this.m_tempList.Clear();
                            }
                            if (this.dis > Context.GetCharactorAttackRange())
                            {
                                // Example: with attack range 5, AroundDistance 3 and dis 6.5,
                                // alpha = 1 - 1.5 / 3 = 0.5. At dis 8 it is 0, and just past 5 it
                                // is near 1.
                                this.color_avalue = 1f - ((this.dis - Context.GetCharactorAttackRange()) / this.AroundDistance);
                            }
                        }
                        else
                        {
                            // The hero is inside attack range, so the ring is drawn at full alpha.
                            this._CheckSelectDis(true);
                            // With no current enemy, the ring is green if an ally of the hero is
                            // in range. If not, the hero would be the target, so it is red.
                            if (Context.CurrentEnemy == null)
                            {
                                this.m_tempList.Clear();
                                float scanRange = Context.colliderRaidus + Context.staticData.AttackRange;
                                TSingleton<SceneMgr>.GetInstance().ProcessNearObj(Context.transform.position, this.m_tempList, scanRange, this.m_ActorFun);
                                if (this.m_tempList.Count > 0)
                                {
                                    this.AroundEffectFalgs = AROUNDEFFECT.SAFE_EFFECT;
                                }
                                else
                                {
                                    this.AroundEffectFalgs = AROUNDEFFECT.DAM_EFFECT;
                                }
                                this.m_tempList.Clear();
                            }
                            else if (Context.CurrentEnemy.InstanceID == mainHeroID)
                            {
                                this.AroundEffectFalgs = AROUNDEFFECT.DAM_EFFECT;
                            }
                            else
                            {
                                this.AroundEffectFalgs = AROUNDEFFECT.SAFE_EFFECT;
                            }
                            this.color_avalue = 1f;
                        }
                    }
                    else
                    {
                        // The hero is beyond the band, so the flag stays NULL_EFFECT and the ring
                        // is hidden. Only the select-distance change is reported.
                        this._CheckSelectDis(false);
                    }
                }
                this.ShowEffect(this.color_avalue);
            }
            return 0;
        }

        /// <summary>
        /// Decides whether this building can be selected as a target. An invalid Context or any map
        /// mode other than the three ladder modes gives true, and monsters always give false. In
        /// ladder modes the answer depends on m_relatrolelist.
        /// </summary>
        private bool _CheckCanAttacked()
        {
            if (!CharactorHelper.IsValid(Context))
            {
                return true;
            }
            if (Context.staticData.RoleType == CharactorDataDefine.EACTORROLETYPE.Actor_monster)
            {
                return false;
            }
            if ((TSingleton<CombatDataRemoteManager>.GetInstance().MapMode != CombatMapMode.MapMode_Lad) && (TSingleton<CombatDataRemoteManager>.GetInstance().MapMode != CombatMapMode.MapMode_LadMatch) && (TSingleton<CombatDataRemoteManager>.GetInstance().MapMode != CombatMapMode.MapMode_LadRoom))
            {
                return true;
            }
            int relatedIndex = 0;
            // A king becomes targetable only when every related building is dead. An empty list
            // gives true.
            if (Context.staticData.RoleType == CharactorDataDefine.EACTORROLETYPE.Actor_king)
            {
                for (relatedIndex = 0; relatedIndex < this.m_relatrolelist.Count; relatedIndex++)
                {
                    if (this.m_relatrolelist[relatedIndex].Alive.Value)
                    {
                        return false;
                    }
                }
                return true;
            }
            // A tower on road 0 becomes targetable as soon as any related tower is dead. An empty
            // list gives false.
            if ((Context.staticData.RoleType == CharactorDataDefine.EACTORROLETYPE.Actor_tower) && (Context.RoadID == 0))
            {
                for (relatedIndex = 0; relatedIndex < this.m_relatrolelist.Count; relatedIndex++)
                {
                    if (!this.m_relatrolelist[relatedIndex].Alive.Value)
                    {
                        return true;
                    }
                }
                return false;
            }
            // Towers on other roads need all related buildings dead, and an empty list gives true.
            // Every other role type is always targetable.
            if (Context.staticData.RoleType == CharactorDataDefine.EACTORROLETYPE.Actor_tower)
            {
                for (relatedIndex = 0; relatedIndex < this.m_relatrolelist.Count; relatedIndex++)
                {
                    if (this.m_relatrolelist[relatedIndex].Alive.Value)
                    {
                        return false;
                    }
                }
                return true;
            }
            return true;
        }

        /// <summary>
        /// Shows the ring for the current flag: hidden for NULL_EFFECT, yellow for WARN_EFFECT, red
        /// for DAM_EFFECT, and green for SAFE_EFFECT and any other value.
        /// </summary>
        private void ShowEffect(float color_a)
        {
            // The warning sound plays only on the tick the flag changes into DAM_EFFECT, and only
            // if the building's audio source exists and is idle, so it does not repeat while the
            // ring stays red.
            if (((this.m_lasetAroundEffectFlags != this.AroundEffectFalgs) && (this.AroundEffectFalgs == AROUNDEFFECT.DAM_EFFECT)) && ((Context.audio != null) && !Context.audio.isPlaying))
            {
                Context.PlayAudio(0x453);
            }
            this.m_lasetAroundEffectFlags = this.AroundEffectFalgs;
            // Alpha is capped at 1. Values from Update stay at or above 0 because the band branch
            // runs only while dis is within AroundDistance of the attack range.
            color_a = Mathf.Min(color_a, 1f);
            switch (this.AroundEffectFalgs)
            {
                case AROUNDEFFECT.NULL_EFFECT:
                    this.AroundEffect.SetActive(false);
                    break;

                case AROUNDEFFECT.WARN_EFFECT:
                    this.SetColor(Color.yellow, color_a);
                    break;

                case AROUNDEFFECT.DAM_EFFECT:
                    this.SetColor(Color.red, color_a);
                    break;

                default:
                    this.SetColor(Color.green, color_a);
                    break;
            }
        }

        /// <summary>
        /// Shows the ring with the given color and alpha. The first child is shown only for red.
        /// Every material on every cached renderer is tinted, and without a ring or renderers it
        /// returns early.
        /// </summary>
        public void SetColor(Color key, float color_a)
        {
            if (null == this.AroundEffect)
            {
                return;
            }
            this.AroundEffect.SetActive(true);
            if (key == Color.red)
            {
                this.AroundEffect.transform.GetChild(0).gameObject.SetActive(true);
            }
            else
            {
                this.AroundEffect.transform.GetChild(0).gameObject.SetActive(false);
            }
            if (this.renders == null)
            {
                return;
            }
            for (int i = 0; i < this.renders.Length; i++)
            {
                // Renderer.materials returns that renderer's own material instances, so the tint
                // applies to this ring only.
                this.m_AroundEffectmaterials = this.renders[i].materials;
                for (int j = 0; j < this.m_AroundEffectmaterials.Length; j++)
                {
                    // Color is a struct, so setting the alpha here changes only the local copy.
                    key.a = color_a;
                    this.m_AroundEffectmaterials[j].color = key;
                }
            }
        }

        /// <summary>
        /// Acts only when the in-range state flips between true (inside attack range) and false.
        /// The build target list is then cleared, but only if a valid main hero is found.
        /// </summary>
        protected void _CheckSelectDis(bool type)
        {
            if (this.lastflag != type)
            {
                this.lastflag = type;
                if ((this.m_Master == null) || (this.m_Master.InstanceID != TSingleton<LevelInfoManager>.GetInstance().GetMainHeroID()))
                {
                    this.m_Master = DynamicCharactorMgr.GetInstance().FindCharactor(TSingleton<LevelInfoManager>.GetInstance().GetMainHeroID());
                }
                if (CharactorHelper.IsValid(this.m_Master))
                {
                    SelectTargetHelper.ClearBuildTargetList();
                }
            }
        }

        /// <summary>
        /// Wires up every building that is not a monster. Monsters get no ring, no decorators and
        /// no listeners.
        /// </summary>
        protected override void _OnSetContext(DynamicCharactor context)
        {
            base._OnSetContext(context);
            if (context != null)
            {
                if (context.staticData.RoleType != CharactorDataDefine.EACTORROLETYPE.Actor_monster)
                {
                    // The out value replaces iData either way, but AroundDistance changes only
                    // when the global parameter is found.
                    int iData = 2;
                    if (TSingleton<LevelInfoManager>.GetInstance().GetCombatGloableParam(GlobalDefine.LUA_PARAM_EFFECT_SHOW_DIS, out iData))
                    {
                        this.AroundDistance = iData;
                    }
                    this.CanAttacked = true;
                    // The ring comes from the object cache, and every material is switched to the
                    // Unlit/Additive shader so the color tint draws additively.
                    this.AroundEffect = TSingleton<GameObjectCacheMgr>.GetInstance().GetObject("Effect/SkillSelectEffect/skillplane_ta1", Vector3.zero, true) as GameObject;
                    this.renders = this.AroundEffect.GetComponentsInChildren<Renderer>();
                    for (int i = 0; i < this.renders.Length; i++)
                    {
                        this.m_AroundEffectmaterials = this.renders[i].materials;
                        for (int j = 0; j < this.m_AroundEffectmaterials.Length; j++)
                        {
                            this.m_AroundEffectmaterials[j].shader = Shader.Find("Unlit/Additive");
                        }
                    }
                    this.AroundEffect.SetActive(false);
                    // The ring is attached to the foot transform if the model has one, and
                    // otherwise to the building's root.
                    Transform transform = Context.findUserTransform(GlobalDefine.PLAYER_FOOT_NAME);
                    if (transform != null)
                    {
                        this.AroundEffect.transform.parent = transform;
                        this.AroundEffect.transform.localPosition = Vector3.zero;
                        this.AroundEffect.transform.localRotation = Quaternion.identity;
                        this.AroundEffect.transform.localScale = Vector3.one;
                    }
                    else
                    {
                        this.AroundEffect.transform.parent = Context.transform;
                    }
                    // The parent's world scale is divided out so the ring's size stays in world
                    // units. A zero axis uses 100 instead of dividing by zero.
                    Vector3 lossyScale = (this.AroundEffect.transform.parent != null) ? this.AroundEffect.transform.parent.lossyScale : Vector3.one;
                    lossyScale.x = (lossyScale.x != 0f) ? (1f / lossyScale.x) : 100f;
                    lossyScale.y = (lossyScale.y != 0f) ? (1f / lossyScale.y) : 100f;
                    lossyScale.z = (lossyScale.z != 0f) ? (1f / lossyScale.z) : 100f;
                    // Example: attack range 5, collider 0.5 and COLIDER 1.25 give a diameter of (5
                    // + 0.5 + 1.25) * 2 = 13.5. Under a parent with lossy scale 2, the local x and
                    // z become 6.75 and y becomes 0.5.
                    this.AroundEffect.transform.localScale = Vector3.Scale(new Vector3(((Context.GetCharactorAttackRange() + Context.colliderRaidus) + this.COLIDER) * 2f, 1f, ((Context.GetCharactorAttackRange() + Context.colliderRaidus) + this.COLIDER) * 2f), lossyScale);
                    this.AroundEffect.transform.localPosition = new Vector3(0f, 0.1f, 0f);
                    // m_relatrolelist is filled only when the battle-start event fires, so
                    // _CheckCanAttacked sees an empty list until then.
                    TSingleton<LevelInfoManager>.GetInstance().m_BattleStarted.AddListener(new UnityAction<bool, bool>(this._OnBattleStart));
                    this.Ap_decorator = DataValueComponet.AutoCreate(new TCalulatorI3(this.CalculateAttackAD), 0, 0);
                    Context.DynamicData.AddDataDecorate(ECHARACTORPROPERTY.ECHARACTORPROPERTY_ATTACK_PHY, this.Ap_decorator);
                    this.Ad_decorator = DataValueComponet.AutoCreate(new TCalulatorI3(this.CalculateAttackAP), 0, 0);
                    Context.DynamicData.AddDataDecorate(ECHARACTORPROPERTY.ECHARACTORPROPERTY_ATTACK_MAG, this.Ad_decorator);
                    // Both HP and max HP changes go to updateBlood, so the damage stage is
                    // rechecked whenever either value moves.
                    Context.DynamicData.AddDataChangeListener(ECHARACTORPROPERTY.ECHARACTORPROPERTY_HP, new UnityAction<int, int>(this.updateBlood));
                    Context.DynamicData.AddDataChangeListener(ECHARACTORPROPERTY.ECHARACTORPROPERTY_MAXHP, new UnityAction<int, int>(this.updateBlood));
                    // The death listener is added only in PVP. _OnRemoveContext removes it under
                    // the same check.
                    if (TSingleton<CombatDataRemoteManager>.GetInstance().comBatModel == CombatModel.PVP)
                    {
                        TSingleton<LevelEventManager>.GetInstance().AddEventListener(LevelEventDefine.ELE_ACTOR_NOTIFYDEAD, new EventHandler<EventArgs>(this._OnActorDead));
                    }
                    // Only the first SkinnedMeshRenderer found gets a CameraVisible. An existing
                    // component is initialized again rather than duplicated.
                    SkinnedMeshRenderer componentInChildren = context.transform.GetComponentInChildren<SkinnedMeshRenderer>();
                    if (componentInChildren != null)
                    {
                        CameraVisible visible = componentInChildren.gameObject.GetComponent<CameraVisible>();
                        if (visible == null)
                        {
                            componentInChildren.gameObject.AddComponent<CameraVisible>().Init(context, context.SimpleShadow);
                        }
                        else
                        {
                            visible.Init(context, context.SimpleShadow);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Rebuilds the related-building list when the battle starts, that is, when cur is true. A
        /// false value leaves the list as it is.
        /// </summary>
        private void _OnBattleStart(bool cur, bool last)
        {
            if (cur)
            {
                this.m_relatrolelist.Clear();
                DynamicCharactorMgr.GetInstance().GetActorByFilterFun((DynamicCharactor charactor) => {
                    // Candidates must have a degree of 0 or more, be on the same team, be a
                    // different instance, and be a king or a tower.
                    if (charactor.DeGreeID < 0)
                    {
                        return false;
                    }
                    if (charactor.TeamID != Context.TeamID)
                    {
                        return false;
                    }
                    if (charactor.InstanceID == Context.InstanceID)
                    {
                        return false;
                    }
                    if ((charactor.staticData.RoleType != CharactorDataDefine.EACTORROLETYPE.Actor_king) && (charactor.staticData.RoleType != CharactorDataDefine.EACTORROLETYPE.Actor_tower))
                    {
                        return false;
                    }
                    // On road 0, a tower relates to every same-team tower on any road that is not
                    // an ice tower, and a king relates to towers of degree 4.
                    if (Context.RoadID == 0)
                    {
                        if ((Context.staticData.RoleType == CharactorDataDefine.EACTORROLETYPE.Actor_tower) && ((charactor.staticData.RoleType == CharactorDataDefine.EACTORROLETYPE.Actor_tower) && (charactor.staticData.SubRoleType != CharactorDataDefine.EACTORACTIONTYPE.ActorAction_IceTower)))
                        {
                            return true;
                        }
                        if (((Context.staticData.RoleType == CharactorDataDefine.EACTORROLETYPE.Actor_king) && (charactor.DeGreeID == 4)) && (charactor.staticData.RoleType == CharactorDataDefine.EACTORROLETYPE.Actor_tower))
                        {
                            return true;
                        }
                    }
                    else
                    {
                        // On other roads, only buildings of degree 1 or more on the same road
                        // count. A degree-0 tower relates to degree-3 towers, and any other degree
                        // relates to the degree just below it. For example, degree 2 relates to
                        // degree 1.
                        if (charactor.RoadID != Context.RoadID)
                        {
                            return false;
                        }
                        if (charactor.DeGreeID < 1)
                        {
                            return false;
                        }
                        if (Context.DeGreeID == 0)
                        {
                            if ((Context.staticData.RoleType == CharactorDataDefine.EACTORROLETYPE.Actor_tower) && (charactor.DeGreeID == 3))
                            {
                                return true;
                            }
                        }
                        else if (charactor.DeGreeID == (Context.DeGreeID - 1))
                        {
                            return true;
                        }
                    }
                    return false;
                }, this.m_relatrolelist);
            }
        }

        /// <summary>
        /// Handles death notices, which are registered only in PVP, and reacts only when the sender
        /// is this building itself.
        /// </summary>
        protected void _OnActorDead(object sender, EventArgs e)
        {
            DynamicCharactor charactor = sender as DynamicCharactor;
            if (CharactorHelper.IsValid(charactor) && CharactorHelper.IsValid(Context))
            {
                if (charactor.InstanceID == Context.InstanceID)
                {
                    // The building is marked dead, and the listed states are cleared before the
                    // death visuals run.
                    Context.Alive.Value = false;
                    Context.SetState(ECHARACTORSTATES.CharactorState_Invinciable, false);
                    Context.SetState(ECHARACTORSTATES.CharactorState_UnMoveable, false);
                    Context.SetState(ECHARACTORSTATES.CharactorState_ForbidSkill, false);
                    Context.SetState(ECHARACTORSTATES.CharactorState_CanHitBack, false);
                    Context.SetState(ECHARACTORSTATES.CharactorState_UnSelectable, false);
                    if (Context.staticData.RoleType != CharactorDataDefine.EACTORROLETYPE.Actor_tower)
                    {
                        // Buildings other than towers are moved to the Ignore_Physics layer.
                        Context.ImplGameObjectFunction(delegate (GameObject gameObject) {
                            gameObject.layer = LayerMask.NameToLayer("Ignore_Physics");
                        });
                    }
                    // The dummy objects are looked up only while the foot dummy is unset. Any that
                    // are found are hidden.
                    if (this.m_dummyfootGO == null)
                    {
                        Transform transform = Context.findUserTransform("Dummy_foot_0");
                        if (transform != null)
                        {
                            this.m_dummyfootGO = transform.gameObject;
                        }
                        transform = Context.findUserTransform("Dummy_Head_0");
                        if (transform != null)
                        {
                            this.m_dummyheadGO = transform.gameObject;
                        }
                        transform = Context.findUserTransform("Dummy_Middle_0");
                        if (transform != null)
                        {
                            this.m_dummymiddleGO = transform.gameObject;
                        }
                    }
                    if (null != this.m_dummyfootGO)
                    {
                        this.m_dummyfootGO.SetActive(false);
                    }
                    if (null != this.m_dummyheadGO)
                    {
                        this.m_dummyheadGO.SetActive(false);
                    }
                    if (null != this.m_dummymiddleGO)
                    {
                        this.m_dummymiddleGO.SetActive(false);
                    }
                    Context.SetConstraint(RigidbodyConstraints.FreezeAll);
                    if (Context.transform.animation != null)
                    {
                        // Buildings other than kings crossfade to battlehit_N, where N is the clip
                        // count capped at 3. For example, 2 clips give battlehit_2 and 5 clips
                        // give battlehit_3.
                        int clipCount = Context.transform.animation.GetClipCount();
                        if (Context.staticData.RoleType != CharactorDataDefine.EACTORROLETYPE.Actor_king)
                        {
                            if (clipCount < 3)
                            {
                                Context.transform.animation.CrossFade("battlehit_" + clipCount);
                            }
                            else
                            {
                                Context.transform.animation.CrossFade("battlehit_" + 3);
                            }
                        }
                        TSingleton<AudioController>.GetInstance().PlayAudio(0x454, Context.audio);
                    }
                    // A king also plays a death effect. Its FXParam carries the transform, audio
                    // source, scale, quality, team and skin.
                    if (Context.staticData.RoleType == CharactorDataDefine.EACTORROLETYPE.Actor_king)
                    {
                        FXParam param = TPoolClass<FXParam>.AutoCreate();
                        param.targetTrans = Context.transform;
                        param.audioSource = Context.audio;
                        param.iScale = Context.staticData.EffectScale;
                        param.iQuality = (int) TSingleton<QualityManager>.GetInstance().QualitySetter;
                        param.onAttachToParent = Context.GetAttachSfxHandler();
                        param.IsMian = TSingleton<LevelInfoManager>.GetInstance().GetMainHeroMasterID() == Context.OwnerID;
                        param.TargetType = (int) Context.staticData.RoleType;
                        param.teamId = Context.TeamID;
                        param.skinId = Context.SkinID;
                        float effectDuration = 1f;
                        FXActor actor = TSingleton<FXController>.GetInstance().PlayEffect(0x271A, param, out effectDuration);
                    }
                    // ELE_ACTOR_DEAD is raised only for DeadEventArgs that are not a reconnect.
                    // Other event argument types raise nothing.
                    DeadEventArgs args = e as DeadEventArgs;
                    if (args != null)
                    {
                        if (!args.isReconnect)
                        {
                            TSingleton<LevelEventManager>.GetInstance().RaiseEvent(LevelEventDefine.ELE_ACTOR_DEAD, Context, e);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Removes what _OnSetContext registered, but only if Context is still set after the base
        /// call. The new delegates match the registered ones because they have the same target and
        /// method, and the ring goes back to the object cache.
        /// </summary>
        protected override void _OnRemoveContext(DynamicCharactor context)
        {
            base._OnRemoveContext(context);
            if (Context != null)
            {
                TSingleton<LevelInfoManager>.GetInstance().m_BattleStarted.RemoveListener(new UnityAction<bool, bool>(this._OnBattleStart));
                Context.DynamicData.RemoveDataDecorate(ECHARACTORPROPERTY.ECHARACTORPROPERTY_ATTACK_PHY, this.Ap_decorator);
                Context.DynamicData.RemoveDataDecorate(ECHARACTORPROPERTY.ECHARACTORPROPERTY_ATTACK_MAG, this.Ad_decorator);
                Context.DynamicData.RemoveDataChangeListener(ECHARACTORPROPERTY.ECHARACTORPROPERTY_HP, new UnityAction<int, int>(this.updateBlood));
                Context.DynamicData.RemoveDataChangeListener(ECHARACTORPROPERTY.ECHARACTORPROPERTY_MAXHP, new UnityAction<int, int>(this.updateBlood));
                if (TSingleton<CombatDataRemoteManager>.GetInstance().comBatModel == CombatModel.PVP)
                {
                    TSingleton<LevelEventManager>.GetInstance().RemoveEventListener(LevelEventDefine.ELE_ACTOR_NOTIFYDEAD, new EventHandler<EventArgs>(this._OnActorDead));
                }
                if (this.AroundEffect != null)
                {
                    TSingleton<GameObjectCacheMgr>.GetInstance().RecycleObject(this.AroundEffect);
                }
            }
        }

        /// <summary>
        /// Physical attack decorator. It returns 3 times the base physical attack when no enemy
        /// player was found in the last PVE scan, for example base 100 gives 300, and 0 when one
        /// was. It also returns 0 when Context or the base value is unavailable.
        /// </summary>
        protected int CalculateAttackAD(int iBase, int iCalculate, int value)
        {
            if (Context == null)
            {
                return 0;
            }
            int refValue = 0;
            if (!Context.DynamicData.GetBaseValue(ECHARACTORPROPERTY.ECHARACTORPROPERTY_ATTACK_PHY, ref refValue))
            {
                return 0;
            }
            if (this.m_NoEnmySolider)
            {
                return 0;
            }
            return (3 * refValue);
        }

        /// <summary>
        /// Magic attack decorator, the mirror of CalculateAttackAD. It returns 2 times the base
        /// magic attack only when an enemy player was in sight, for example base 80 gives 160, and
        /// 0 otherwise or when the base value is missing.
        /// </summary>
        protected int CalculateAttackAP(int iBase, int iCalculate, int value)
        {
            if (Context == null)
            {
                return 0;
            }
            int refValue = 0;
            if (!Context.DynamicData.GetBaseValue(ECHARACTORPROPERTY.ECHARACTORPROPERTY_ATTACK_MAG, ref refValue))
            {
                return 0;
            }
            if (!this.m_NoEnmySolider)
            {
                return 0;
            }
            return (2 * refValue);
        }

        /// <summary>
        /// Moves the damage stage forward from the HP ratio. Changes from the listener arguments
        /// are ignored, and both values are read again here.
        /// </summary>
        protected override void updateBlood(int cur, int last)
        {
            int currentHp;
            int maxHp;
            if (!Context.DynamicData.GetValue(ECHARACTORPROPERTY.ECHARACTORPROPERTY_HP, out currentHp))
            {
                return;
            }
            if (!Context.DynamicData.GetValue(ECHARACTORPROPERTY.ECHARACTORPROPERTY_MAXHP, out maxHp))
            {
                return;
            }
            // A max HP of zero or less is treated as 1, which avoids division by zero.
            if (maxHp <= 0)
            {
                maxHp = 1;
            }
            float hpRatio = (1f * currentHp) / ((float) maxHp);
            // Example: 500 out of 1000 gives 0.5, which is in the middle band, so stage 0 becomes
            // 1. A ratio above 0.66 changes nothing, and healing never lowers the stage.
            if ((hpRatio <= 0.66f) && (hpRatio > 0.33f))
            {
                if (this.DestoryedStep <= 0)
                {
                    // The hit clip and sound play only when the model has at least 3 clips. The
                    // stage advances either way.
                    if ((Context.transform.animation != null) && (Context.transform.animation.GetClipCount() >= 3))
                    {
                        Context.transform.animation.CrossFade("battlehit_1");
                        Context.PlayAudio(0x454);
                    }
                    this.DestoryedStep = 1;
                }
            }
            else if (((hpRatio <= 0.33f) && (hpRatio > 0f)) && (this.DestoryedStep <= 2))
            {
                if ((Context.transform.animation != null) && (Context.transform.animation.GetClipCount() >= 3))
                {
                    Context.transform.animation.CrossFade("battlehit_2");
                    Context.PlayAudio(0x454);
                }
                this.DestoryedStep = 3;
            }
        }
    }
}
