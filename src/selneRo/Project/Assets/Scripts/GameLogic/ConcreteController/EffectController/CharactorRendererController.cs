/*
 * Controls how a DynamicCharactor's body meshes are drawn. When a context is assigned, it collects
 * the skinned mesh renderers and keeps their original materials. It also builds two outline copies
 * per renderer and subscribes to the character's alive, visibility and disappear values and to the
 * level damage, combat-end and observer target-select events. Those handlers, and the per-tick
 * UpdateVisible call from FixedUpdate, all lead into _SetRenderMode, which chooses a RenderMode,
 * switches renderers on or off and hands material selection to _SetMatsColor. Context must be set
 * before FixedUpdate or any handler runs. Dispose puts the original materials back, destroys the
 * copies and detaches the listeners before optional pooling.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using selneRo.Project.Assets.Scripts.LevelScript.LevelConfig;
using selneRo.Project.Assets.Scripts.LevelScript.LevelUtility;
using xGameData.Charactor;
using xGameEngine.FX;
using xGameEngine.GameObjectController.AnimationController;
using xGameUtility;

using selneRo.Project.Assets.Scripts.DataManager.Combat;
using selneRo.GameLogic.Setter;

namespace selneRo.Project.Assets.Scripts.GameLogic.ConcreteController.EffectController
{
    /// <summary>
    /// Pooled through TPoolClass, and Dispose(true) hands the instance back with Recycle, so one
    /// object can serve several characters in turn. For that reason Dispose resets every field it
    /// owns.
    /// </summary>
    public class CharactorRendererController : TPoolClass<CharactorRendererController>, IClear, IDisposable2, IController<DynamicCharactor>
    {
        /// <summary>
        /// Set by the observer target-select event when this character is the chosen one.
        /// UpdateVisible then prefers TargetSelect over Normal, and combat end clears it.
        /// </summary>
        private bool targetSelect = false;
        /// <summary>
        /// Built once by GetOnSfxAttach and reused, so every caller receives the same delegate
        /// instance.
        /// </summary>
        FXParam.OnAttachToParent m_OnSfxAttach = null;
        /// <summary>
        /// Last value passed to _EnableRender, read back through EnableRender.
        /// </summary>
        bool m_bEnableRender;

        /// <summary>
        /// Modes applied by _SetRenderMode. EnmyUnVisible switches rendering off, TeamUnVisible
        /// draws with the hide set, and Damage and TargetSelect draw with the ghost set. Normal
        /// uses the originals or the ghost set depending on the colour mask.
        /// </summary>
        enum RenderMode
        {
            Normal,
            TeamUnVisible,
            EnmyUnVisible,
            Damage,
			TargetSelect,
        }
      
        DynamicCharactor m_context;

        /// <summary>
        /// Holds only the SkinnedMeshRenderer components found by the Context setter. The three
        /// material arrays below are indexed in step with it.
        /// </summary>
        Renderer[] m_renders;

        /// <summary>
        /// Per-renderer copies of the original material with an outline shader. They are used by
        /// Normal when the colour mask is 1 or 2, and by Damage and TargetSelect. Dispose destroys
        /// them.
        /// </summary>
        Material[] m_ghostMats;

        /// <summary>
        /// Per-renderer copies used only by TeamUnVisible. Their shader depends on whether the
        /// character is the main player and whether it uses the base character shader. Dispose
        /// destroys them.
        /// </summary>
        Material[] m_hideMats;

        /// <summary>
        /// Each renderer's material as first read. Reset puts these back, and Dispose only releases
        /// them rather than destroying them.
        /// </summary>
        Material[] m_orgMats;

        /// <summary>
        /// Compared together with m_curMatColor so that repeating the same mode with the same
        /// colour mask does no work.
        /// </summary>
        RenderMode m_curRenderMode = RenderMode.Normal;

        bool m_Disflags = false;

        /// <summary>
        /// ShaderColorMask value that was last applied. If it changes, _SetRenderMode rebuilds the
        /// materials even when the mode is the same.
        /// </summary>
        int m_curMatColor = 0;


        /// <summary>
        /// Outline colour for Damage. Normal also uses it when the colour mask is 1.
        /// </summary>
        Color m_clrDamage = new Color(1, 0, 0);

        /// <summary>
        /// Damage flash countdown in seconds. It is set to 0.5 on entering Damage and lowered by
        /// FixedUpdate. While it is above zero, UpdateVisible will not switch back to Normal or
        /// TargetSelect.
        /// </summary>
        float m_fDamageElapseTime = 0.0f;

        /// <summary>
        /// Set on combat end. From then on FixedUpdate returns at once, which freezes the damage
        /// timer and visibility checks until Dispose clears the flag.
        /// </summary>
        bool m_battleEnd = false;

        /// <summary>
        /// Writes the two mask values in this order, and Load reads them back in the same order, so
        /// the two methods must change together.
        /// </summary>
        public void Save(System.IO.BinaryWriter bw)
        {
            bw.Write(m_context.mVisibleMask.Value);
            bw.Write(m_context.InVisibleMask.Value);
        }

        public bool Load(System.IO.BinaryReader br)
        {
            m_context.mVisibleMask.Value = br.ReadInt32();
            m_context.InVisibleMask.Value = br.ReadInt32();

            // Forced, so renderers and materials are reapplied from the restored masks even if the
            // mode is already Normal.
            _SetRenderMode(RenderMode.Normal, true);

            return true;
        }

        /// <summary>
        /// Assigning a value first detaches the listeners from the previous character. A non-null
        /// value then rebuilds all renderer and material state and attaches new listeners.
        /// Assigning null, as Dispose does, only detaches.
        /// </summary>
        public DynamicCharactor Context
        {
            get
            {
                return m_context;
            }
            set
            {
                // Unsubscribing before the swap stops the old character from calling into this
                // instance after it has moved on.
                if (m_context != null)
                {
                    m_context.Alive.RemoveListener(_OnAliveChange);
                    m_context.RemoveVisibleListener(_OnVisibleMaskChange);
                    m_context.DissappearFlag.RemoveListener(_OnDisappearChange);
                    m_context.InVisibleMask.RemoveListener(_OnVisibleMaskChange1);
                        
                }

                m_context = value;

                if (m_context != null)
                {
                    // Decides, together with SimpleShadow, which outline shader the hide materials
                    // get.
                    bool bIsHuman = (m_context.staticData.RoleType == CharactorDataDefine.EACTORROLETYPE.MainPlayer);
                    Renderer[] m_weapon1renders = null;
                    Renderer[] m_weapon2renders = null;
                    Renderer[] m_weapon3renders = null;
                    Renderer[] renders = null;

                    // Weapon renderers gathered here are skipped when choosing which renderer
                    // hosts CameraVisible. This list is used for nothing else.
                    List<Renderer> m_exclude = new List<Renderer>();

                    if (m_context.m_Weapon1 != null)
                    {
                        // Passing true includes inactive children, so hidden weapon parts are
                        // collected as well.
                        m_weapon1renders = m_context.m_Weapon1.GetComponentsInChildren<Renderer>(true);
                    }

                    if (m_context.m_Weapon2 != null)
                    {
                        m_weapon2renders = m_context.m_Weapon2.GetComponentsInChildren<Renderer>(true);
                    }
                    if (m_context.m_Weapon3 != null)
                    {
                        m_weapon3renders = m_context.m_Weapon3.GetComponentsInChildren<Renderer>(true);
                    }

                    if (m_weapon1renders != null && m_weapon1renders.Length > 0)
                    {
                        // Only at High effect quality is a weapon switched to the base character
                        // shader and given a ProjShadow component, and only its first renderer is
                        // changed. In asset-bundle builds the shader is loaded through FS,
                        // otherwise it is looked up by name.
                        if (xGameUtility.TSingleton<QualityManager>.GetInstance().QualityModel == EffectQuality.High)
                        {
                            //处理武器部分
                            // Set in project shdow

                            if (FS.IS_AB)
                            {
                                m_weapon1renders[0].material.shader = FS.LoadShader("NGCharShader_Base", typeof(Shader)) as Shader;
                            }
                            else
                            {
                                m_weapon1renders[0].material.shader = Shader.Find("Character/NGCharShader_Base");
                            }

                            Component component = m_weapon1renders[0].gameObject.GetComponent("ProjShadow");

                            if (component == null)
                            {
                                // ProjShadow is added by type name if it is absent. SetRootTrans
                                // is then sent by SendMessage, so any component on that object
                                // with that method receives the character root.
                                component = m_weapon1renders[0].gameObject.AddComponent("ProjShadow");
                            }

                            if (component != null)
                            {
                                component.SendMessage("SetRootTrans", m_context.transform);
                            }
                        }

                        // Every renderer of the weapon, not only the first, goes into the
                        // exclusion list.
                        for (int k = 0; k < m_weapon1renders.Length; k++)
                        {
                            m_exclude.Add(m_weapon1renders[k]);
                        }
                    }
                    // Handled like the first weapon, except the shader is always looked up by
                    // name.
                    if (m_weapon2renders != null && m_weapon2renders.Length > 0)
                    {
                        if (xGameUtility.TSingleton<QualityManager>.GetInstance().QualityModel == EffectQuality.High)
                        {
                            //处理武器部分
                            // Set in project shdow
                            m_weapon2renders[0].material.shader = Shader.Find("Character/NGCharShader_Base");
    

                            Component component = m_weapon2renders[0].gameObject.GetComponent("ProjShadow");

                            if (component == null)
                            {
                                component = m_weapon2renders[0].gameObject.AddComponent("ProjShadow");
                            }

                            if (component != null)
                            {
                                component.SendMessage("SetRootTrans", m_context.transform);
                            }
                        }

                        for (int k = 0; k < m_weapon2renders.Length; k++)
                        {
                            m_exclude.Add(m_weapon2renders[k]);
                        }
                    }

                    // Handled like the second weapon.
                    if (m_weapon3renders != null && m_weapon3renders.Length > 0)
                    {
                        if (xGameUtility.TSingleton<QualityManager>.GetInstance().QualityModel == EffectQuality.High)
                        {
                            //处理武器部分
                            // Set in project shdow
                            m_weapon3renders[0].material.shader = Shader.Find("Character/NGCharShader_Base");


                            Component component = m_weapon3renders[0].gameObject.GetComponent("ProjShadow");

                            if (component == null)
                            {
                                component = m_weapon3renders[0].gameObject.AddComponent("ProjShadow");
                            }

                            if (component != null)
                            {
                                component.SendMessage("SetRootTrans", m_context.transform);
                            }
                        }

                        for (int k = 0; k < m_weapon3renders.Length; k++)
                        {
                            m_exclude.Add(m_weapon3renders[k]);
                        }
                    }
                    // Only skinned renderers, including inactive ones, are tracked. A skinned
                    // weapon under the root would be tracked too, because the exclusion list only
                    // affects the CameraVisible choice.
                    renders = m_context.transform.GetComponentsInChildren<SkinnedMeshRenderer>(true);

                    int renderCont = renders.Length;
                    m_renders = new Renderer[renderCont];
                    for (int i = 0; i < renders.Length; i++)
                        m_renders[i] = renders[i];

                    if (m_renders.Length > 0)
                    {
                        m_orgMats = new Material[m_renders.Length];
                        m_ghostMats = new Material[m_renders.Length];
                        m_hideMats = new Material[m_renders.Length];

                        for (int i = 0; i < m_renders.Length; ++i)
                        {
                            // In Unity, reading .material gives the renderer its own material
                            // instance. That instance is what Reset later restores.
                            m_orgMats[i] = m_renders[i].material;

                             // Set in project shdow
                            if (m_orgMats[i].shader.name == "Character/NGCharShader_Base")
                            {
                                // Meshes already on the base character shader get a ProjShadow and
                                // set SimpleShadow to false, and any other shader sets it to true.
                                // Within one pass, the value chosen here picks this renderer's
                                // outline shaders. After the loop, the last renderer's shader
                                // decides what CameraVisible receives.
                                Component component = m_renders[i].gameObject.GetComponent("ProjShadow");

                                if (component == null)
                                {
                                    component = m_renders[i].gameObject.AddComponent("ProjShadow");
                                }

                                if (component != null)
                                {
                                    component.SendMessage("SetRootTrans", m_context.transform);
                                }

                                m_context.SimpleShadow = false;
                            }
                            else
                            {
                                m_context.SimpleShadow = true;
                            }

                            // 参考mat
                            // 隐藏轮廓
                            m_hideMats[i] = new Material(m_orgMats[i]) as Material;

                            // The main player, when not on simple shadow, gets the opacity outline
                            // shader for its hide material. Every other case gets the basic toon
                            // outline.
                            if (bIsHuman && !m_context.SimpleShadow)
                            {
                                m_hideMats[i].shader = Shader.Find("Character/NGCharShader_Outline_Opacity");
                            }
                            else
                            {
                                m_hideMats[i].shader = Shader.Find("Toon/Basic Outline");
                            }

                            // 显示轮廓
                            m_ghostMats[i] = new Material(m_orgMats[i]) as Material;
                            // The ghost shader follows SimpleShadow only, whatever the role.
                            if (m_context.SimpleShadow)
                            {
                                m_ghostMats[i].shader = Shader.Find("Toon/Basic Outline");
                            }
                            else
                            {
                                m_ghostMats[i].shader = Shader.Find("Character/NGCharShader_Outline");
                            }
                        }

                        // 保险处理..
                        Renderer renderer = m_renders[0];

                        // Picks the first tracked renderer that is not a weapon renderer, and
                        // falls back to the first one if all are weapons. Example: for [weaponA,
                        // body, hair], body is chosen.
                        for (int i = 0; i < m_renders.Length; i++)
                        {
                            if (m_exclude.Contains(m_renders[i]))
                            {
                                continue;
                            }

                            renderer = m_renders[i];

                            break;       
                        }

                        // CameraVisible is added at most once per object and re-initialised on
                        // every assignment with the final SimpleShadow value.
                        CameraVisible visible = renderer.gameObject.GetComponent<CameraVisible>();

                        if (visible == null)
                        {
                            visible = renderer.gameObject.AddComponent<CameraVisible>();
                            visible.Init(m_context, m_context.SimpleShadow);
                        }
                        else
                        {
                            visible.Init(m_context, m_context.SimpleShadow);
                        }
                    }
                    else
                    {
                        // With no skinned mesh at all, the first MeshRenderer under the root hosts
                        // CameraVisible instead. m_renders is then empty, so the material loops do
                        // nothing.
                        MeshRenderer mr = m_context.transform.GetComponentInChildren<MeshRenderer>();
                        CameraVisible visible = mr.gameObject.GetComponent<CameraVisible>();

                        if (visible == null)
                        {
                            visible = mr.gameObject.AddComponent<CameraVisible>();
                            visible.Init(m_context, m_context.SimpleShadow);
                        }
                        else
                        {
                            visible.Init(m_context, m_context.SimpleShadow);
                        }
                    }

                    // 加入侦听
                    m_context.Alive.AddListener(_OnAliveChange);
                    // The character listeners added here are removed by this setter on the next
                    // assignment. The event-manager subscriptions below are removed only in
                    // Dispose.
                    m_context.AddVisibleListener(_OnVisibleMaskChange);
                    m_context.DissappearFlag.AddListener(_OnDisappearChange);
                    m_context.InVisibleMask.AddListener(_OnVisibleMaskChange1);

                    // Target-select is only listened for in observer mode. Dispose checks the same
                    // flag when removing it.
                    if (LevelInfoManager.GetInstance().m_bObserverMode)
                    {
                        // 观战侦听
                        LevelEventManager.GetInstance().AddEventListener(LevelEventDefine.ELE_OB_TARGET_SELECT, _OnObTargetSelect);
                    }

                    // Damage flashes and combat-end cleanup are wired up only for the main player.
                    if (m_context.staticData.RoleType == CharactorDataDefine.EACTORROLETYPE.MainPlayer)
                    {
                        LevelEventManager.GetInstance().AddEventListener(LevelEventDefine.ELE_ACTOR_EVENT_DAMAGE, _OnDamage);
                        LevelEventManager.GetInstance().AddEventListener(LevelEventDefine.ELE_COMBAT_END, _OnBattleEnd);
                    }
                }
            }
        }

        /// <summary>
        /// Does nothing per frame; all the per-tick work happens in FixedUpdate.
        /// </summary>
        public int Update(float fElpaseTime)
        {
            return 0;
        }

        /// <summary>
        /// Chooses a visible mode or one of the two hidden modes from the visibility mask,
        /// disappear flag and team. When the disappear flag is set, the choice is always forced
        /// through.
        /// </summary>
        public void UpdateVisible(bool bForceUpdate=false)
        {
            int not_visible = 255;

            if (m_context == null)
            {
                return;
            }

            // bUnVisible is true when none of the low eight bits of VisibleMask are set. Example:
            // a mask of 0 or 256 takes the first branch below, while 1 takes the hidden branch.
            bool bUnVisible = ((m_context.VisibleMask & not_visible) == 0);

            // 只能本地隐藏
            if (m_context.staticData.RoleType == CharactorDataDefine.EACTORROLETYPE.HunPo)
            {
                // For this role the first branch's mask test always passes.
                bUnVisible = false;
            }

            // The first branch also needs the disappear flag to be clear or the character to be on
            // the local team. An enemy with the flag set falls through to the hidden branch.
            if (bUnVisible &&
                (!m_context.DissappearFlag.Value || 
                 LevelInfoManager.IsFriend(m_context.TeamID, LevelInfoManager.GetInstance().CurrentTeamID )))
            {
                // While the damage countdown is running, the Damage mode is left in place.
                if (m_fDamageElapseTime <= 0.0f)
                {
                    if (targetSelect)
                    {
                        _SetRenderMode(RenderMode.TargetSelect, m_context.DissappearFlag.Value ? true : bForceUpdate);
                    }
                    else
                    {
                        _SetRenderMode(RenderMode.Normal, m_context.DissappearFlag.Value ? true : bForceUpdate);
                    }
                }
            }
            else
            {
                int currentTeamID = LevelInfoManager.GetInstance().CurrentTeamID;

                // Friends keep rendering with the team-coloured hide outline, while enemies are
                // switched off.
                if (LevelInfoManager.IsFriend(m_context.TeamID, currentTeamID))
                {
                    _SetRenderMode(RenderMode.TeamUnVisible, m_context.DissappearFlag.Value ? true : bForceUpdate);
                }
                else
                {
                    _SetRenderMode(RenderMode.EnmyUnVisible, m_context.DissappearFlag.Value ? true : bForceUpdate);
                }
            }
        }

        /// <summary>
        /// Lowers the damage timer and then re-checks visibility every tick, unless combat has
        /// ended.
        /// </summary>
        public int FixedUpdate(float fElpaseTime)
        {
            if (m_battleEnd)
            {
                return 0;
            }

            // The timer only goes down while it is non-negative. It can end slightly below zero
            // and stays there until the next damage.
            if (m_fDamageElapseTime >= 0.0f)
            {
                m_fDamageElapseTime -= fElpaseTime;
            }

            // 是否忽略更新
            if (Context.ignoreThink)
            {
                // When the character ignores thinking, the damage timer still runs but visibility
                // is not re-checked.
                return 0;
            }

            // 根节点可视关系更新..
            UpdateVisible(false);

            return 0;
        }

        public bool Enable
        {
            get;
            set;
        }

        public void onCVisible(bool bCVisible)
        {

        }

        /// <summary>
        /// Puts each tracked renderer's original material back and enables it. This relies on
        /// m_orgMats having the same indices as m_renders.
        /// </summary>
        public void Reset()
        {
            if (m_renders != null)
            {
                for (int i = 0; i < m_renders.Length; ++i)
                {
                    if (m_renders[i] != null)
                    {
                        m_renders[i].material = m_orgMats[i];
                        m_renders[i].enabled = true;
                    }
                }
            }            
        }

        /// <summary>
        /// Clears every slot of the given array, destroying the materials first when bDestroy is
        /// true.
        /// </summary>
        void SafeDispose(Material[] mm, bool bDestroy)
        {
            if (mm == null)
            {
                return;
            }
            for (int i = 0; i < mm.Length; ++i)
            {
                if (bDestroy)
                {
                    UnityEngine.Object.Destroy(mm[i]);
                }
                mm[i] = null;
            }
            mm = null;
        }

        /// <summary>
        /// Reset runs first so the originals are back on the renderers before the ghost and hide
        /// copies are destroyed. The originals are only released, not destroyed.
        /// </summary>
        public void Dispose(bool bShouldRecycle)
        {
            Reset();
            m_renders = null;
            SafeDispose(m_ghostMats, true);
            m_ghostMats = null;
            SafeDispose(m_hideMats, true);
            m_hideMats = null;
            SafeDispose(m_orgMats, false);
            m_orgMats = null;
            m_curRenderMode = RenderMode.Normal;
            m_curMatColor = 0;
            m_curMatColor = 0;
            m_fDamageElapseTime = 0.0f;
            m_clrDamage = new Color(1, 0, 0);
            m_battleEnd = false;

            if (LevelInfoManager.GetInstance().m_bObserverMode)
            {
                // 观战侦听
                LevelEventManager.GetInstance().RemoveEventListener(LevelEventDefine.ELE_OB_TARGET_SELECT, _OnObTargetSelect);
            }

            // Removed whatever the role, to match the main-player-only subscriptions in the
            // Context setter.
            LevelEventManager.GetInstance().RemoveEventListener(LevelEventDefine.ELE_ACTOR_EVENT_DAMAGE, _OnDamage);
            LevelEventManager.GetInstance().RemoveEventListener(LevelEventDefine.ELE_COMBAT_END, _OnBattleEnd);
      
            
            // Going through the setter with null detaches the alive, visibility and disappear
            // listeners.
            Context = null;
            if (bShouldRecycle)
            {
                // Returns this instance to the pool only after all of its state has been reset
                // above.
                Recycle(this);
            }
        }
        public void Clear()
        {

        }

        /// <summary>
        /// The sender is the character selected by the observer. A null or non-character sender
        /// clears the selection for this instance.
        /// </summary>
        void _OnObTargetSelect(object sender, EventArgs param)
        {
            DynamicCharactor context = sender as DynamicCharactor;

            if (m_context == null)
            {
                DevDebug.LogError("none context");
                return;
            }
            if (context == null)
            {
                targetSelect = false;
                return;
            }
            // Matching is by InstanceID, so only one controller's character is marked as selected
            // at a time.
            if (context.InstanceID == m_context.InstanceID)
            {
                targetSelect = true;
            }
            else
            {
                targetSelect = false;
            }
        }

        protected void _OnDamage(object sender, EventArgs param)
        {
            if (m_context == null)
            {
                DevDebug.LogError("none context");
                return;
            }
            DamageInfo damageInfo = param as DamageInfo;
            if (damageInfo == null)
            {
                return;
            }

            if (damageInfo.iDefencerID == m_context.InstanceID)
            {
                // Not forced: a repeat hit while already in Damage with the same colour mask
                // returns early, so the 0.5-second timer is not restarted.
                _SetRenderMode(RenderMode.Damage);
            }
        }

        protected void _OnBattleEnd(object sender, EventArgs param)
        {
            if (m_context != null)
            {
                // Setting this first means FixedUpdate stops, so the Normal mode applied next
                // stays until Dispose.
                m_battleEnd = true;
                targetSelect = false;
                _SetRenderMode(RenderMode.Normal);

                // 取消底部特效
                GameObject foot = m_context.transform.FindChild("Dummy_root/Dummy_foot").gameObject;
                // These Dummy_root paths are expected to exist, because each FindChild result is
                // used without a null check.
                GameObject head = m_context.transform.FindChild("Dummy_root/Dummy_head").gameObject;
                GameObject middle = m_context.transform.FindChild("Dummy_root/Dummy_middle").gameObject;
                foot.SetActive(false);
                head.SetActive(false);
                middle.SetActive(false);

                // Each findUserTransform result is checked and skipped when it is the root itself,
                // so the character root is never deactivated.
                Transform bodyCenter = m_context.findUserTransform("Dummy_Center");

                if (bodyCenter != null && bodyCenter != m_context.transform)
                {
                    bodyCenter.gameObject.SetActive(false);
                }

                bodyCenter = m_context.findUserTransform("Dummy_RightFoot");
                if (bodyCenter != null && bodyCenter != m_context.transform)
                {
                    bodyCenter.gameObject.SetActive(false);
                }

                bodyCenter = m_context.findUserTransform("Dummy_LeftFoot");
                if (bodyCenter != null && bodyCenter != m_context.transform)
                {
                    bodyCenter.gameObject.SetActive(false);
                }

                bodyCenter = m_context.findUserTransform("Dummy_HeadM");
                if (bodyCenter != null && bodyCenter != m_context.transform)
                {
                    bodyCenter.gameObject.SetActive(false);
                }

            }
        }

        /// <summary>
        /// On death, rendering returns to Normal, which clears any hidden or damage look.
        /// </summary>
        void _OnAliveChange(bool bCur, bool bLast)
        {
            if (!bCur)
            {
                _SetRenderMode(RenderMode.Normal);
            }
        }

        /// <summary>
        /// Acts only in PVP and only when the mask drops to 0.
        /// </summary>
        void _OnVisibleMaskChange(int iCur, int iLast)
        {
            if ( iCur == 0 && CombatDataRemoteManager.GetInstance().comBatModel == CombatModel.PVP)
            {
                _SetRenderMode(RenderMode.Normal);
            }
        }

        /// <summary>
        /// Acts on the invisible mask reaching 0 or 4, again only in PVP.
        /// </summary>
        void _OnVisibleMaskChange1(int iCur, int iLast)
        {
            if (iCur == 0 || iCur ==4 )
            {
                if (CombatDataRemoteManager.GetInstance().comBatModel == CombatModel.PVP)
                {
                    _SetRenderMode(RenderMode.Normal);
                }
            }
        }

        /// <summary>
        /// Friendly characters ignore this. For enemies in PVP, the flag alone decides between a
        /// forced Normal and a forced EnmyUnVisible.
        /// </summary>
        void _OnDisappearChange(bool iCur, bool iLast)
        {
            int currentTeamID = LevelInfoManager.GetInstance().CurrentTeamID;

            if (LevelInfoManager.IsFriend(m_context.TeamID, currentTeamID))
            {
                return;
            }

            if (CombatDataRemoteManager.GetInstance().comBatModel == CombatModel.PVP)
            {
                if (!iCur)
                {
                    _SetRenderMode(RenderMode.Normal,true);
                }
                else
                {
                    _SetRenderMode(RenderMode.EnmyUnVisible,true);
                }
            }	
        }

        /// <summary>
        /// Matches a newly attached effect object to the current mode. It is hidden when the mode
        /// is EnmyUnVisible or the disappear flag is set, and shown for the other modes. In Damage
        /// mode with bit value 4 of VisibleMask set, the object is left as it is.
        /// </summary>
        private void OnSfxAttach(GameObject obj)
        {
            if (m_context == null)
            {
                return;
            }

            if (m_curRenderMode == RenderMode.EnmyUnVisible || m_context.DissappearFlag.Value)
            {
                enableRender(obj, false);
            }
            else if(m_curRenderMode == RenderMode.TeamUnVisible)
            {
                enableRender(obj, true);
            }
            else if (m_curRenderMode == RenderMode.Normal)
            {
                enableRender(obj, true);
            }
            else if (m_curRenderMode == RenderMode.Damage && (m_context.VisibleMask & 4) == 0)
            {
                enableRender(obj, true);
            }
            else if (m_curRenderMode == RenderMode.TargetSelect)
            {
                enableRender(obj, true);
            }

        }

        /// <summary>
        /// Creates the delegate on first call and returns the cached instance after that.
        /// </summary>
        public FXParam.OnAttachToParent GetOnSfxAttach()
        {
            if (m_OnSfxAttach == null)
            {
                m_OnSfxAttach = new FXParam.OnAttachToParent(OnSfxAttach);
            }
            return m_OnSfxAttach;
        }

        /// <summary>
        /// Rflags forces a reapply even when no renderers are tracked or nothing has changed.
        /// Unforced calls return early in both of those cases.
        /// </summary>
        void _SetRenderMode(RenderMode mode, bool Rflags = false)
        {
            if (m_renders == null && !Rflags)
            {
                return;
            }

            // 已经处于什么模式下了, 就不需要在重置了
            if (m_curRenderMode == mode && m_curMatColor == m_context.ShaderColorMask && !Rflags)
            {
                return;
            }

            // Read before any change, so every visible mode except TargetSelect honours the
            // character's graphics switch.
            bool bEnableRender = m_context.EnableGraphic;
            m_curRenderMode = mode;

            m_Disflags = Rflags;

            m_curMatColor = m_context.ShaderColorMask;
     
            // A set disappear flag overrides the requested mode: rendering goes off and the
            // visibility message carries false.
            if (mode == RenderMode.EnmyUnVisible || m_context.DissappearFlag.Value)
            {
                _EnableRender(false);
                // DontRequireReceiver keeps SendMessage silent when nothing on the object handles
                // it.
                m_context.gameObject.SendMessage(GlobalDefine.GAME_DELEGATE_PLAYER_VISIBLE, false, SendMessageOptions.DontRequireReceiver);
                m_fDamageElapseTime = 0.0f;
            }
            else if (mode == RenderMode.TeamUnVisible)
            {
                _EnableRender(bEnableRender);
                _SetMatsColor(m_context.ShaderColorMask, mode);
                m_context.gameObject.SendMessage(GlobalDefine.GAME_DELEGATE_PLAYER_VISIBLE, true, SendMessageOptions.DontRequireReceiver);
                m_fDamageElapseTime = 0.0f;
            }
            else if (mode == RenderMode.Normal)
            {
                _EnableRender(bEnableRender);
                _SetMatsColor(m_context.ShaderColorMask, mode);
                m_context.gameObject.SendMessage(GlobalDefine.GAME_DELEGATE_PLAYER_VISIBLE, true, SendMessageOptions.DontRequireReceiver);
                m_fDamageElapseTime = 0.0f;
            }
            else if (mode == RenderMode.Damage && (m_context.VisibleMask & 4) == 0) // 闪烁状态不显示
            {
                // When bit value 4 of VisibleMask is set, the mode is still recorded as Damage but
                // renderers, materials and the timer stay as they were.
                _EnableRender(bEnableRender);
                _SetMatsColor(m_context.ShaderColorMask, mode);
                m_fDamageElapseTime = 0.5f;
            }
            else if(mode == RenderMode.TargetSelect)
            {
                // Switches rendering on unconditionally, unlike the other visible modes, which
                // follow EnableGraphic.
                _EnableRender(true);
                m_context.gameObject.SendMessage(GlobalDefine.GAME_DELEGATE_PLAYER_VISIBLE, true, SendMessageOptions.DontRequireReceiver);
                _SetMatsColor(m_context.ShaderColorMask, mode);
                m_fDamageElapseTime = 0.0f;
            }
        }

        /// <summary>
        /// flags is the ShaderColorMask. In every mode, 2 gives a yellow outline, 1 gives the
        /// mode's outline with the material colour set to black, and any other value gives the
        /// mode's default. The material arrays must match m_renders in length.
        /// </summary>
        void _SetMatsColor(int flags, RenderMode mode)
        {
            switch (mode)
            {
                case RenderMode.Normal:
                    {
                        // Only with a colour mask of 0 or any value other than 1 and 2 does Normal
                        // put the original materials back.
                        if (flags == 2)
                        {
                            for (int i = 0; i < m_renders.Length; ++i)
                            {
                                m_ghostMats[i].SetColor("_OutlineColor", UnityEngine.Color.yellow);
                                m_renders[i].material = m_ghostMats[i];
                            }
                        }
                        else if (flags == 1)
                        {
                            for (int i = 0; i < m_renders.Length; ++i)
                            {
                                m_ghostMats[i].SetColor("_OutlineColor", m_clrDamage);
                                m_ghostMats[i].color = UnityEngine.Color.black;
                                m_renders[i].material = m_ghostMats[i];
                            }

                        }
                        else
                        {
                            for (int i = 0; i < m_renders.Length; ++i)
                            {
                                m_renders[i].material = m_orgMats[i];
                            }
                        }
                    }
                    break;
                case RenderMode.TeamUnVisible:
                    {
                        // Green by default. In observer mode, team 2 is outlined red and every
                        // other team blue.
                        Color enmyColor = Color.green;

                        // 观战处理
                        if (LevelInfoManager.GetInstance().m_bObserverMode)
                        {
                            if (Context.TeamID == 2)
                            {
                                enmyColor = Color.red;
                            }
                            else
                            {
                                enmyColor = Color.blue;
                            }
                        }


                        if (flags == 2)
                        {
                            for (int i = 0; i < m_renders.Length; ++i)
                            {
                                m_hideMats[i].SetColor("_OutlineColor", UnityEngine.Color.yellow);
                                m_renders[i].material = m_hideMats[i];
                            }
                        }
                        else if (flags == 1)
                        {
                            for (int i = 0; i < m_renders.Length; ++i)
                            {
                                m_hideMats[i].SetColor("_OutlineColor", enmyColor);
                                m_hideMats[i].color = UnityEngine.Color.black;
                                m_renders[i].material = m_hideMats[i];
                            }

                        }
                        else
                        {
                            for (int i = 0; i < m_renders.Length; ++i)
                            {
                                m_hideMats[i].SetColor("_OutlineColor", enmyColor);
                                m_renders[i].material = m_hideMats[i];
                            }

                        }
                    }
                    break;
                case RenderMode.Damage:
                    {
                        if (flags == 2)
                        {
                            for (int i = 0; i < m_renders.Length; ++i)
                            {
                                m_ghostMats[i].SetColor("_OutlineColor", UnityEngine.Color.yellow);
                                m_renders[i].material = m_ghostMats[i];
                            }
                        }
                        else if (flags == 1)
                        {
                            for (int i = 0; i < m_renders.Length; ++i)
                            {
                                m_ghostMats[i].SetColor("_OutlineColor", m_clrDamage);
                                m_ghostMats[i].color = UnityEngine.Color.black;
                                m_renders[i].material = m_ghostMats[i];
                            }

                        }
                        else
                        {
                            for (int i = 0; i < m_renders.Length; ++i)
                            {
                                m_ghostMats[i].SetColor("_OutlineColor", m_clrDamage);
                                m_renders[i].material = m_ghostMats[i];
                            }

                        }
                    }
                    break;
				case RenderMode.TargetSelect:
					{
                        Color sColor = Color.green;
                        // Outline width written into each ghost material's _Outline property for
                        // this mode only.
                        float outLine = 0.002f;
                        // Outline colour by team: team 2 is a light red, team 1 a sky blue, and
                        // any other team orange.
                        if (Context.TeamID == 2)
                        {
                            sColor = new Color(1f, 0.25f, 0.25f);
                        }
                        else if (Context.TeamID == 1)
                        {
                            sColor = new Color(0.0f, 0.75f, 1f);
                        }
                        else
                        {
                            sColor = new Color(0.92f, 0.56f, 0.13f);
                        }
                            if (flags == 2)
                        {
                            for (int i = 0; i < m_renders.Length; ++i)
                            {
                                m_ghostMats[i].SetColor("_OutlineColor", Color.yellow);
                                m_ghostMats[i].SetFloat("_Outline", outLine);
                                m_ghostMats[i].SetColor("_Color", Color.white);
                                m_renders[i].material = m_ghostMats[i];
                            }
                        }
                        else if (flags == 1)
                        {
                            for (int i = 0; i < m_renders.Length; ++i)
                            {
                                m_ghostMats[i].SetColor("_OutlineColor", sColor);
                                m_ghostMats[i].SetFloat("_Outline", outLine);
                                m_ghostMats[i].SetColor("_Color", Color.white);
                                m_ghostMats[i].color = UnityEngine.Color.black;
                                m_renders[i].material = m_ghostMats[i];
                            }
                        }
                        else
                        {
                            for (int i = 0; i < m_renders.Length; ++i)
                            {
                                m_ghostMats[i].SetColor("_OutlineColor", sColor);
                                m_ghostMats[i].SetFloat("_Outline", outLine);
                                m_ghostMats[i].SetColor("_Color", Color.white);
                                m_renders[i].material = m_ghostMats[i];
                            }
                        }
					}
					break;
            }
        }

        public bool EnableRender
        {
            get
            {
                return m_bEnableRender;
            }
        }

        /// <summary>
        /// Writes the flag to the character's mEnableRenderer even when no renderers are tracked.
        /// It then toggles the tracked renderers and every Renderer under the root, which includes
        /// effects.
        /// </summary>
        void _EnableRender(bool bEnable)
        {
            m_context.mEnableRenderer.Value = bEnable;
            m_bEnableRender = bEnable;
            if (m_renders == null)
            {
                return;
            }

            for (int i = 0; i < m_renders.Length; ++i)
            {
                m_renders[i].enabled = bEnable;
            }
			//添加处理下雾区中，其他玩家特效死关不掉的问题
			enableRender (m_context.gameObject,bEnable);
            // 使动态角色武器特效在下雾区中隐藏
            if (Context.staticData.RoleType != CharactorDataDefine.EACTORROLETYPE.MainPlayer)
            {
                // For characters other than the main player, the current animation controller is
                // enabled or disabled along with rendering.
                BasicAnimationController pAni = m_context.curanimation;
                if (pAni != null)
                { 
                    pAni.Enable(bEnable);
                }
            }
        }
		//添加处理下雾区中，其他玩家特效死关不掉的问题
		void enableRender(GameObject gameObject,bool bEnable)
		{
			// Passing true includes inactive children, so effects that are attached but not yet
			// active get the same setting.
			Renderer[] renders=gameObject.GetComponentsInChildren<Renderer>(true);
			foreach(Renderer rder in renders)
			{
				rder.enabled=bEnable;
			}
		}
    }
}
