/*
 * Runs the battle screen's normal-attack button. When a player hero becomes active, a range ring
 * is attached under that hero's feet and sized to its attack range. A press shows the ring, and
 * release or idle time fades it out with crossfaded animations. A click asks the active hero to
 * pick a target and attack, unless WrongClickDetector rejects it; repeated rejected clicks vibrate
 * the device and show a tip. While the button is held, vertical drags call target selection, each
 * direction at most once per press. UpOrDownDrag records the last drag direction for the current
 * press.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

using xGameEngine.Charactor;
using selneRo.GameLogic.SelectTarget;
using TEngineGameObjectCachePool = xGameEngine.MemCache.GameObjectCachePool.GameObjectCacheMgr;

using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using selneRo.Project.Assets.Scripts.LevelScript.LevelConfig;

using selneRo.Project.Assets.Scripts;
using selneRo.Project.Assets.Scripts.LevelScript;
using selneRo.Project.Assets.Scripts.LevelScript.Actor.ActionFSM;

using selneRo.Project.Assets.Scripts.LevelScript.LevelUtility;

using selneRo.Project.Assets.Scripts.DataManager;
using xGameUtility;
using xGameUtility.Helper;
using xGameData.Charactor;
using xGameEngine.Audio;
using EACTORROLETYPE = xGameData.Charactor.CharactorDataDefine.EACTORROLETYPE;
using selneRo.Project.Assets.Scripts.LevelScript.LevelModule;

namespace selneRo.Project.UIScript
{
    public class NormalAttackButton : MonoBehaviour
    {
        /// <summary>
        /// Audio ids passed to AudioController.PlayAudio on drag up and drag down; Awake overwrites
        /// them from XDataNormalAttackButton when that component exists.
        /// </summary>
        public int UpSound = 0;
        public int DownSound = 0;
        /// <summary>
        /// Disabled while the battle shop panel is shown and enabled again when it hides, so the
        /// button cannot be pressed behind the shop.
        /// </summary>
        public SphereCollider buttonCollider;

        /// <summary>
        /// 在切换点击目标的时候会有碰撞的问题，这样会形成点击莫名其妙自动
        /// 移动到某个位置然后攻击的情况，这样是无法触发WrongClick,所以这里还要增加一个checkbound
        /// </summary>
        float COLLDER = 1.0f;
        /// <summary>
        /// Ring effect taken from the cache pool on the first hero activation and reused
        /// afterwards; OnDestroy destroys it.
        /// </summary>
        private GameObject m_attackEffectTrans = null;
        /// <summary>
        /// Animation on the ring's first child, which plays "skilleffect_show" and
        /// "skilleffect_hide"; CrossFadeMotion is its only driver.
        /// </summary>
        private Animation m_attackEffectMotion = null;
        /// <summary>
        /// Hero the ring was last attached to; Update and OnPress do nothing while it is null.
        /// </summary>
        private DynamicCharactor curHero = null;

        /// <summary>
        /// True from press-down to press-up; Update checks attack range only while this is set.
        /// </summary>
        private bool IsOnPress = false;
        /// <summary>
        /// These two locks let each drag direction fire once per press. OnPressDown clears both,
        /// and OnDragOut sets only the down lock.
        /// </summary>
        private bool mDragUpLock = false;
        private bool mDragDownLock = false;
        private WrongClickDetector mWrongClickDetector = null;
        private UpOrDownDrag mUpOrDownDrag = null;
        /// <summary>
        /// Cached lazily by SetDisColor and cleared by _OnActiveActorChanged, so the next
        /// SetDisColor call reads them again.
        /// </summary>
        private Material[] materials = null;
        /// <summary>
        /// Instance ids of minions already chosen by switching; cleared when no unchosen minion is
        /// left, so switching cycles through them again.
        /// </summary>
        List<int> cachedSwitchTargetList = new List<int>();
        /// <summary>
        /// False after a show crossfade is issued, and true again once OnRelease issues the hide;
        /// Update uses it to finish hiding after release.
        /// </summary>
        bool isRelease = true;
        void Start()
        {
            MoveAttackRule.Reset();

            // Hero activation sets curHero and attaches the ring; nothing in Update or OnPress
            // works before this first happens.
            BvEventProcess.Instance.onPlayerHeroActive += OnActiveHero;
            mWrongClickDetector = new WrongClickDetector();
            mUpOrDownDrag = new UpOrDownDrag(gameObject);
            UIEventManager.Instance.AddEventListener(UIEventDefine.NormalEvent.BattleShop_ShowPanel, _OnShowBattleShopPanel);
            UIEventManager.Instance.AddEventListener(UIEventDefine.NormalEvent.BattleShop_HidePanel, _OnHideBattleShopPanel);
            TSingleton<LevelEventManager>.GetInstance().AddEventListener("level_event_active_actor", _OnActiveActorChanged);
        }
        void OnDestroy()
        {
            if (m_attackEffectTrans != null)
            {
                GameObject.Destroy(m_attackEffectTrans);
            }
            UIEventManager.Instance.RemoveEventListener(UIEventDefine.NormalEvent.BattleShop_ShowPanel, _OnShowBattleShopPanel);
            UIEventManager.Instance.RemoveEventListener(UIEventDefine.NormalEvent.BattleShop_HidePanel, _OnHideBattleShopPanel);
            TSingleton<LevelEventManager>.GetInstance().RemoveEventListener("level_event_active_actor", _OnActiveActorChanged);
        }
        /// <summary>
        /// Seconds counted while the button is not pressed; reset whenever the ring is shown by
        /// SetDisColor or hidden by OnRelease.
        /// </summary>
        private float m_DisapperTime = 0f;
        void Update()
        {
            if (curHero == null)
                return;
            if (!IsOnPress)
            {
                m_DisapperTime += Time.deltaTime;
                // After a release whose hide was not issued, OnRelease is retried every frame
                // until it crossfades to hide and sets isRelease.
                if (!isRelease)
                {
                    OnRelease();
                    return;
                }
                else
                {
                    // Fallback for a ring left visible: after one unpressed second, with alpha
                    // still above 0.05 and show not playing, show is replayed and isRelease
                    // cleared, so the next frame's OnRelease hides it.
                    if (m_DisapperTime > 1f && materials != null && materials.Length > 0)
                    {
                        if (materials[0].GetColor("_TintColor").a > 0.05f && m_attackEffectMotion != null && !m_attackEffectMotion.IsPlaying("skilleffect_show"))
                        {
                            CrossFadeMotion(1, false);
                            isRelease = false;
                        }
                    }
                    return;
                }
            }
            if (curHero.staticData != null)
            {
                // Each pressed frame, the ring is hidden when an enemy is already in range and
                // shown otherwise.
                SetDisColor(CanAttackOther());
            }
        }
        /// <summary>
        /// Scratch list shared by CanAttackOther and SwitchAttackTarget; each clears it before
        /// filling it.
        /// </summary>
        private List<DynamicCharactor> m_listTmp = new List<DynamicCharactor>();
        /// <summary>
        /// Returns true at the first living enemy hero, attacker, tower or archer whose distance,
        /// taking both collider radii into account, is below the current hero's AttackRange. The
        /// filter also requires curHero itself to be alive, so a dead hero gets false.
        /// </summary>
        bool CanAttackOther()
        {
            m_listTmp.Clear();
            DynamicCharactorMgr.GetInstance().GetActorByFilterFun(
                ac => ac.Alive.Value
                && ac.TeamID != curHero.TeamID
                && curHero.Alive.Value
                && (ac.staticData.RoleType == EACTORROLETYPE.HERO
                || ac.staticData.RoleType == EACTORROLETYPE.ATTACKER
                || ac.staticData.RoleType == EACTORROLETYPE.TOWER
                || ac.staticData.RoleType == EACTORROLETYPE.ARCHER),
                m_listTmp);

            for (int i = 0; i < m_listTmp.Count; i++)
            {
                DynamicCharactor actor = m_listTmp[i];
                if (actor == null) continue;

                float dis = xGameObjectUtility.DistanceWithBound(actor.transform.position, actor.colliderRaidus,
                        curHero.transform.position, curHero.colliderRaidus);
                if (curHero.staticData != null && dis < curHero.staticData.AttackRange)
                {
                    m_listTmp.Clear();
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// A true key hides the ring because a target is already in reach. A false key shows it and
        /// replays the show animation when the ring is nearly transparent (alpha below 0.1) and a
        /// release has completed.
        /// </summary>
        public void SetDisColor(bool key)
        {
            if (null == m_attackEffectTrans) return;

            if (materials == null)
            {
                // The loop keeps only the last MeshRenderer's materials, and only element 0's
                // "_TintColor" alpha is read. With no renderers, materials stays null and the
                // method returns.
                Renderer[] meshRender = m_attackEffectTrans.transform.GetChild(0).GetComponentsInChildren<MeshRenderer>();
                for (int i = 0; i < meshRender.Length; i++)
                {
                    materials = meshRender[i].materials;
                }
            }
            if (materials == null) return;

            if (key)
            {
                m_attackEffectTrans.SetActive(false);
            }
            else
            {
                m_attackEffectTrans.SetActive(true);
                m_DisapperTime = 0f;
                if (materials.Length > 0)
                {
                    if (materials[0].GetColor("_TintColor").a < 0.1f && m_attackEffectMotion != null && !m_attackEffectMotion.IsPlaying("skilleffect_show") && isRelease)
                    {
                        CrossFadeMotion(1, false);
                    }
                }
            }
        }

        void OnClick()
        {
            // Raised before any check, so listeners hear every click, even one that is then
            // rejected or made with no active hero.
            UIEventManager.Instance.RaiseEvent(UIEventDefine.ButtonEvent.ClickNormalAttackButton, null);

            if (BvEventProcess.Instance.CurActiveHero == null)
                return;

            if (mWrongClickDetector != null && !mWrongClickDetector.CheckCanClick()) return;

            // Both events below go to the current active hero. The target request is raised before
            // the attack action request.
            CharactorTargetArg tacrg = new CharactorTargetArg();
            tacrg.targetType = TargetType.NORMAL_ATTACK;
            //让锁定目标的处理函数来Change Action

            //Attack
            ChangeActionArgs arg = TEventArgs<ChangeActionArgs>.AutoCreate();
            arg.actionStatus = (int)ActionTypeDefine.AT_ATTACK;

            //判断如果是移动攻击，则要中断移动
            if (DefaultSettingDefine.DefaultSetting_IsMoveAttack)
            {
                // With move-attack on, the press source is set only when the attack may interrupt
                // the hero's move; otherwise the value from AutoCreate is left as it is.
                if (MoveAttackRule.AttackCanInterruptMove(BvEventProcess.Instance.CurActiveHero))
                {
                    arg.operationt_changesource = OperationTypeSource.PLAYER_PRESS_ATTACKBUTTON;
                }
            }
            else
            {
                arg.operationt_changesource = OperationTypeSource.PLAYER_PRESS_ATTACKBUTTON;
            }

            TSingleton<LevelEventManager>.GetInstance().RaiseEvent("actor_event_change_target", BvEventProcess.Instance.CurActiveHero, tacrg);
            TSingleton<LevelEventManager>.GetInstance().RaiseEvent("actor_event_req_change_action", BvEventProcess.Instance.CurActiveHero, arg);
        }

        void OnPress(bool value)
        {
            // Cleared first so that both early returns below leave the button counted as not
            // pressed.
            IsOnPress = false;
            if (null == m_attackEffectTrans) return;

            if (curHero == null)
                return;

            IsOnPress = value;

            if (value)
            {         
                OnPressDown();
                m_attackEffectTrans.SetActive(true);
                if (m_attackEffectMotion != null && !m_attackEffectMotion.IsPlaying("skilleffect_show"))
                {
                    CrossFadeMotion(1, true);
                    isRelease = false;
                }
            }
            else
            {
                OnPressUp();   
                OnRelease();
            }
        }

        /// <summary>
        /// Hides the ring unless the hide animation is already playing; after more than two
        /// unpressed seconds, the hide is issued again regardless.
        /// </summary>
        private void OnRelease()
        {
            if (m_attackEffectMotion.animation != null)
            {
                if (!m_attackEffectMotion.animation.IsPlaying("skilleffect_hide") || m_DisapperTime > 2f)
                {
                    CrossFadeMotion(0, false);
                    m_DisapperTime = 0f;
                    isRelease = true;
                }
            }
        }
        /// <summary>
        /// Time of the last crossfade of either kind. A show request within 0.3 s of it is dropped:
        /// a hide at 5.0 s blocks a show at 5.2 s, while a show at 5.35 s plays.
        /// </summary>
        private float crossfadetime = 0.0f;
        private void CrossFadeMotion(int type, bool flags)
        {
            if (null == m_attackEffectMotion || null == m_attackEffectMotion.animation) return;
            // Type 0 is hide and type 1 is show; any other type only updates crossfadetime.
            if (type == 0)
            {
                m_attackEffectMotion.animation.CrossFade("skilleffect_hide");
            }
            else if (type == 1)
            {
                if (Time.time - crossfadetime < 0.3f)
                    return;

                m_attackEffectMotion.animation.CrossFade("skilleffect_show");
            }

            crossfadetime = Time.time;
        }

        private void OnActiveHero(DynamicCharactor hero)
        {
            if (hero == null) return;
            curHero = hero;
            _GetObject(hero);
        }

        private void _GetObject(DynamicCharactor hero)
        {
            // The ring is created once. Later heroes reuse it, re-parented and rescaled below.
            if (null == m_attackEffectTrans)
                m_attackEffectTrans = (GameObject)TSingleton<TEngineGameObjectCachePool>.GetInstance().GetObject("Effect/SkillSelectEffect/skillplane_c1", Vector3.zero, true);
            // Re-parents the ring to the hero's foot transform and undoes that parent's world
            // scale, so the child's size is in world units. Example: a foot lossyScale of (2,2,2)
            // inverts to 0.5, and AttackRange 3 with COLLDER 1 gives (8,8,1) scaled to (4,4,0.5),
            // a world diameter of 8. A zero scale axis uses 100 instead.
            if (null != m_attackEffectTrans && BvEventProcess.Instance.CurActiveHero != null)
            {
                m_attackEffectTrans.transform.parent = xGameObjectUtility.FindTransform(hero.transform, GlobalDefine.PLAYER_FOOT_NAME);
                m_attackEffectTrans.transform.localPosition = Vector3.zero;
                m_attackEffectTrans.transform.localRotation = Quaternion.identity;
                m_attackEffectTrans.transform.localScale = Vector3.one;
                Vector3 tmpScal = m_attackEffectTrans.transform.parent != null ? m_attackEffectTrans.transform.parent.lossyScale : Vector3.one;
                tmpScal.x = tmpScal.x != 0 ? 1 / tmpScal.x : 100;
                tmpScal.y = tmpScal.y != 0 ? 1 / tmpScal.y : 100;
                tmpScal.z = tmpScal.z != 0 ? 1 / tmpScal.z : 100;
                m_attackEffectTrans.transform.GetChild(0).localScale = Vector3.Scale(new Vector3((hero.staticData.AttackRange + COLLDER) * 2, (hero.staticData.AttackRange + COLLDER) * 2, 1), tmpScal);
                // Lifted 0.2 above the foot point.
                m_attackEffectTrans.transform.GetChild(0).localPosition = new Vector3(0, 0.2f, 0);
                m_attackEffectMotion = m_attackEffectTrans.transform.GetChild(0).animation;
                // Kept hidden until a press or Update shows it.
                m_attackEffectTrans.SetActive(false);
            }
        }

        /// <summary>
        /// Starts a new press: the drag tracker and both direction locks are reset.
        /// </summary>
        void OnPressDown()
        {
            if (mUpOrDownDrag != null)
            {
                mUpOrDownDrag.OnDragStart();
            }
            mDragUpLock = false;
            mDragDownLock = false;
        }

        /// <summary>
        /// Ignored unless GlobalDefine.DragSwitchTarget is set. Each event's vertical delta above
        /// 10 or below -10 fires that direction once; the other direction can still fire later in
        /// the same press.
        /// </summary>
        void OnDrag(Vector2 delta)
        {
            if (!GlobalDefine.DragSwitchTarget)
            {
                return;
            }

            if (mUpOrDownDrag != null)
            {
                mUpOrDownDrag.OnDrag(delta);
            }

            if (!mDragUpLock && delta.y > 10f)
            {
                mDragUpLock = true;
                OnDragUp();
            }
            if (!mDragDownLock && delta.y < -10f)
            {
                mDragDownLock = true;
                OnDragDown();
            }
        }
        /// <summary>
        /// The down lock stops a drag that has left the button from then triggering drag-down;
        /// drag-up stays possible.
        /// </summary>
        void OnDragOut()
        {
            if (mUpOrDownDrag != null)
            {
                mUpOrDownDrag.OnDragOut();
            }
            mDragDownLock = true;
        }

        void OnPressUp()
        {
            if (mUpOrDownDrag == null)
                return;

            if (mUpOrDownDrag.LastDrag == UpOrDownDrag.DragType.DragUp)
            {
            }
        }

        /// <summary>
        /// Up clears the soldier target list, down clears the hero target list; each plays its
        /// sound and then calls AutoSelectAttackTarget with its direction and flag.
        /// </summary>
        void OnDragUp()
        {
            SelectTargetHelper.ClearSoliderTargetList();
            TSingleton<AudioController>.GetInstance().PlayAudio(UpSound);
            SelectTargetHelper.AutoSelectAttackTarget(BvEventProcess.Instance.CurActiveHero, DragDirection.Up, false);
        }

        void OnDragDown()
        {
            SelectTargetHelper.ClearHeroTargetList();
            TSingleton<AudioController>.GetInstance().PlayAudio(DownSound);
            SelectTargetHelper.AutoSelectAttackTarget(BvEventProcess.Instance.CurActiveHero, DragDirection.Down, true);
        }

        /// <summary>
        /// Tries role types in the order hero, boss, archer, tower, minion and stops at the first
        /// success. If none succeeds, the hero's current enemy is cleared.
        /// </summary>
        void SwitchAttackTarget()
        {
            if (SwitchAttackTargetOnTurn(EACTORROLETYPE.HERO))
            {
                return;
            }
            if (SwitchAttackTargetOnTurn(EACTORROLETYPE.BOSS))
            {
                return;
            }
            if (SwitchAttackTargetOnTurn(EACTORROLETYPE.ARCHER))
            {
                return;
            }
            if (SwitchAttackTargetOnTurn(EACTORROLETYPE.TOWER))
            {
                return;
            }
            if (SwitchAttackTargetOnTurn(EACTORROLETYPE.ATTACKER))
            {
                return;
            }
            BvEventProcess.Instance.CurActiveHero.ChangeCurrentEnemy(null, false);
        }

        bool SwitchAttackTargetOnTurn(EACTORROLETYPE roleType)
        {
            if (BvEventProcess.Instance.CurActiveHero == null)
            {
                return false;
            }
            // 当最近怪物切换过的怪物，已经在列表里的情况，重置一次切换列表；
            if (roleType == EACTORROLETYPE.ATTACKER)
            {
                if (SwitchAttackTarget(roleType))
                {
                    return true;
                }
                else
                {
                    cachedSwitchTargetList.Clear();
                    return SwitchAttackTarget(roleType);
                }
            }
            else
            {
                return SwitchAttackTarget(roleType);
            }
        }

        /// <summary>
        /// Works only while the hero is in the RANGEATTACK_TARGETING state. Candidates are within
        /// SelectTargetRange by center distance, without collider radii as in CanAttackOther.
        /// </summary>
        bool SwitchAttackTarget(EACTORROLETYPE roleType)
        {
            if (BvEventProcess.Instance.CurActiveHero == null)
            {
                return false;
            }

            bool targetingState = false;
            BvEventProcess.Instance.CurActiveHero.GetState((int)PROPERTY_HOSTILITY.RANGEATTACK_TARGETING, out targetingState);
            if (!targetingState)
            {
                return false; ;
            }

            int lastTargetInstanceId = -1;
            DynamicCharactor curTarget = BvEventProcess.Instance.CurActiveHero.CurrentEnemy;
            if (curTarget != null)
            {
                lastTargetInstanceId = curTarget.InstanceID;
            }
            m_listTmp.Clear();
            DynamicCharactorMgr.GetInstance().GetActorByFilterFun(
                actor =>
                {
                    //敌方的、并且不是上次攻击目标、当前列表中没有、在攻击范围内的
                    if (actor.TeamID == BvEventProcess.Instance.CurActiveHero.TeamID)
                    {
                        return false;
                    }
                    if (actor.InstanceID == lastTargetInstanceId)
                    {
                        return false;
                    }
                    if (cachedSwitchTargetList.Contains(actor.InstanceID))
                    {
                        return false;
                    }
                    if (actor.staticData.RoleType != roleType)
                    {
                        return false;
                    }
                    if (!actor.Alive.Value)
                    {
                        return false;
                    }
                    if (actor.mVisibleMask.Value != (int)EHeroVisibleMaskState.HIDE_NONE)
                    {
                        return false;
                    }

                    float dis = Vector3.Distance(actor.transform.position, BvEventProcess.Instance.CurActiveHero.transform.position);
                    if (dis > BvEventProcess.Instance.CurActiveHero.staticData.SelectTargetRange)
                    {
                        return false;
                    }
                    return true;
                },
                m_listTmp);

            // 小兵优先选择距离最近的攻击；
            if (roleType == EACTORROLETYPE.ATTACKER)
            {
                // Nearest first: with minions at 4 and 2 units, the one at 2 is tried.
                m_listTmp.Sort(
                        (actor1, actor2) =>
                        {
                            float dis1 = Vector3.Distance(actor1.transform.position, BvEventProcess.Instance.CurActiveHero.transform.position);
                            float dis2 = Vector3.Distance(actor2.transform.position, BvEventProcess.Instance.CurActiveHero.transform.position);
                            return dis1.CompareTo(dis2);
                        });
                if (m_listTmp.Count > 0 && BvEventProcess.Instance.CurActiveHero.ChangeCurrentEnemy(m_listTmp[0], false))
                {
                    // The id is cached only when ChangeCurrentEnemy accepts the minion, so a
                    // refused minion can be tried again.
                    cachedSwitchTargetList.Add(m_listTmp[0].InstanceID);
                    m_listTmp.Clear();
                    return true;
                }
            }
            else
            {
                // Other role types take the first match in the order returned by the character
                // manager, without sorting, and are not cached.
                if (m_listTmp.Count > 0)
                {
                    bool bRet = BvEventProcess.Instance.CurActiveHero.ChangeCurrentEnemy(m_listTmp[0], false);
                    m_listTmp.Clear();
                    return bRet;
                }
            }
            m_listTmp.Clear();

            return false;
        }
        private void _OnActiveActorChanged(object raiser, EventArgs e)
        {
            // Reacts only to the player's team and a non-negative actor id that the manager can
            // find.
            ActiveActorChangeArgs args = e as ActiveActorChangeArgs;

            if (args == null)
            {
                return;
            }
            if (args.TeamID != TSingleton<LevelInfoManager>.GetInstance().PlayerTeamID)
                return;

            if (args.ActorInstID < 0) return;

            DynamicCharactor actor = DynamicCharactorMgr.GetInstance().FindCharactor(args.ActorInstID);
            if (actor != null)
            {
                // Clears the cached materials so SetDisColor reads them again. The ring and its
                // Animation must already exist from _GetObject, because they are used here without
                // a null check.
                materials = null;
                m_attackEffectMotion.enabled = false;
                m_attackEffectTrans.SetActive(false);
                m_attackEffectMotion.enabled = true;
            }
        }

        void _OnShowBattleShopPanel(object param)
        {
            if (buttonCollider)
            {
                buttonCollider.enabled = false;
            }
        }

        void _OnHideBattleShopPanel(object param)
        {
            if (buttonCollider)
            {
                buttonCollider.enabled = true;
            }
        }

        /// <summary>
        /// Copies the enabled state, sounds and collider from an XDataNormalAttackButton on the
        /// same object, if one is there; Awake runs before Start.
        /// </summary>
        void Awake()
        {
            XDataNormalAttackButton xButton = GetComponent<XDataNormalAttackButton>();  
            
            if (xButton != null)
            {
                base.enabled = xButton.enabled;
                UpSound = xButton.UpSound;
                DownSound = xButton.DownSound;
                buttonCollider = xButton.buttonCollider;
 
            }
        }
    }
    /// <summary>
    /// Tracks the last vertical drag direction within one press; OnDragStart resets it.
    /// </summary>
    public class UpOrDownDrag
    {
        public enum DragType
        {
            None,
            DragUp,
            DragDown,
        }

        private DragType mLastDrag = DragType.None;
        public DragType LastDrag
        {
            get { return mLastDrag; }
        }
        /// <summary>
        /// Set when the touch leaves the button for another object; further drags are ignored until
        /// the next OnDragStart.
        /// </summary>
        private bool mInvalidDrag = false;
        GameObject mMainButton = null;

        public UpOrDownDrag(GameObject dragButton)
        {
            mMainButton = dragButton;
        }
        public void OnDrag(Vector2 delta)
        {
            if (mInvalidDrag)
                return;
            if (delta.y > 10f)
            {
                mLastDrag = DragType.DragUp;
            }
            else if (delta.y < -10f)
            {
                mLastDrag = DragType.DragDown;
            }
        }
        public void OnDragStart()
        {
            mLastDrag = DragType.None;
            mInvalidDrag = false;
        }
        public void OnDragOut()
        {
            // UICamera.currentTouch.current is the object under the touch; leaving the button
            // clears the direction.
            if (mMainButton != null && UICamera.currentTouch.current != mMainButton)
            {
                mInvalidDrag = true;
                mLastDrag = DragType.None;
            }
        }
    }
    /// <summary>
    /// Decides whether a normal-attack click is allowed and counts rejected clicks; rejected clicks
    /// are only counted when move-attack is off.
    /// </summary>
    public class WrongClickDetector
    {
        private float lastLastWrongTime = 0.0f;
        private float lastWrongTime = 0.0f;
        private float lastShakeTime = 0.0f;

        public bool CheckCanClick()
        {
            if (CanClickNormalAttack())
            {
                return true;
            }
            else
            {
                if (!DefaultSettingDefine.DefaultSetting_IsMoveAttack)
                {
                    OnWrongClick();
                }
                return false;
            }
        }

        bool CanClickNormalAttack()
        {
            // Without the virtual joystick, every click is allowed.
            bool isVirtualJoystick = EasyJoystickNGUI.Instance("0").virtualJoystick;
            if (!isVirtualJoystick) return true;

            // 是否可以中断普通攻击移动；
            if (MoveAttackRule.AttackCanInterruptMove(BvEventProcess.Instance.CurActiveHero) && DefaultSettingDefine.DefaultSetting_IsMoveAttack)
            {
                return true;
            }
            //attack target null can attack
            if (BvEventProcess.Instance.CurActiveHero != null && BvEventProcess.Instance.CurActiveHero.CurrentEnemy == null)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Shakes when a rejected click comes within 6 s of the older stored rejection. Example:
        /// rejections at 10 and 13 store (10,13); one at 14 is 4 s after 10, so it shakes and
        /// resets both to 0. Because they start at 0, one rejection within the first 6 s of a level
        /// already shakes.
        /// </summary>
        void OnWrongClick()
        {
            float timeStamp = Time.timeSinceLevelLoad;
            if (timeStamp - this.lastLastWrongTime <= 6f)
            {
                ShakeDevice();
                lastLastWrongTime = 0.0f;
                this.lastWrongTime = 0.0f;
            }
            else
            {
                this.lastLastWrongTime = this.lastWrongTime;
                this.lastWrongTime = timeStamp;
            }
        }
        void ShakeDevice()
        {
            // Vibration and the tip happen at most once every 4 s, even if more shakes are
            // requested.
            if (Time.timeSinceLevelLoad - lastShakeTime > 4f)
            {
                UIHelper.SetHandheldVibrate();
                ShowWrongTips();
                lastShakeTime = Time.timeSinceLevelLoad;
            }
        }

        void ShowWrongTips()
        {
            if (BattleViewTips.Instance)
            {
                // Shows the string-table entry with id 256 in red, only when a BattleViewTips
                // instance exists.
                BattleViewTips.Instance.OutputTips(BattleViewTips.TipsSource.Default, UIHelper.getString(256), Color.red);
            }
        }
    }

}
