/*
 * Shows and sizes the ground markers used while aiming a skill: a range ring around the hero and a
 * shape for the skill's area. Both come from the object pool and are cached by resource path. A
 * single shared instance is created on first access. init subscribes it to hero activation, and
 * OnActiveHero must run before the other methods because it sets curHero, the Lua state and the
 * default ring. ShowEffect picks a shape mode and a path from the skill model or a Lua override;
 * _Bindeffect then attaches the marker to the actor's foot and _RotationAndPosition scales it,
 * with ChangePostion moving it by a rate. SetColor and SetDisColor retint the marker and the ring.
 */
using System;
using System.Collections.Generic;

using UnityEngine;
using UniLua;

using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using selneRo.Project.Assets.Scripts.LevelScript.Actor.Actor;
using xGameEngine.MemCache.GameObjectCachePool;
using xGameUtility;
using xGameUtility.UniluaManager;
using xGameData.Skill;
using ESkillOperationType = xGameData.Skill.SkillModelDefine.ESkillOperationType;
using ESkillShowType = xGameData.Skill.SkillModelDefine.ESkillShowType;
using selneRo.Project.Assets.Scripts.LevelScript.LevelModule;

public class SkillButtonPressEffect : IDisposable
{
    /// <summary>
    /// Scratch list reused by SetColor: it is filled with one MeshRenderer array per child of
    /// m_skillSelEffect and cleared at the end of each call, so index i matches child i.
    /// </summary>
    private List<Renderer[]> renders = new List<Renderer[]>();
    /// <summary>
    /// Cache of pooled effect objects keyed by resource path, shared by the range rings and the
    /// skill markers; a path already in it is reused rather than fetched again until Reset or
    /// Dispose clears it.
    /// </summary>
    private Dictionary<string, GameObject> SkillList = new Dictionary<string, GameObject>();
    public int skillIndex;
    private static SkillButtonPressEffect instance;
    /// <summary>
    /// Holds the material array being retinted inside SetColor's loops, and is set back to null
    /// when that call ends.
    /// </summary>
    private Material[] m_skillSelEffectmaterials;
    /// <summary>
    /// Materials of the ring's first child, read once by SetDisColor and kept until Reset sets this
    /// to null.
    /// </summary>
    private Material[] materials;
    public bool isLuaeffect = false;
    [HideInInspector]
    public GameObject m_skillSelEffect;
    [HideInInspector]
    public GameObject m_SelEffect;
    [HideInInspector]
    public GameObject m_SelEffect1;//固定选怪范围
    [HideInInspector]
    public GameObject m_SelEffect2;
    /// <summary>
    /// Shape mode chosen by _selectSource, or fixed to PRESS_MOVE by the parameterless ShowEffect;
    /// _Bindeffect and _RotationAndPosition branch on it.
    /// </summary>
    private SkillPressEffect PressEffect;
    private DynamicCharactor curHero;
    private HeroSkillModel curSkillModel;
    private ILuaState state;
    private bool Colorflags = true;
    /// <summary>
    /// Last skill id passed to ShowEffect, kept so OnActiveHero can look the model up again on the
    /// new hero; zero means none has been shown yet.
    /// </summary>
    private int skillID;
    /// <summary>
    /// Added to a circle's radius before it is doubled into a diameter; for example, a radius of 5
    /// gives a plane scale of (5 + 1) * 2 = 12.
    /// </summary>
    private float COLLDER = 1.0f;
    /// <summary>
    /// Lua global called by _selectSourceLua with a skill id and a display type.
    /// </summary>
    string strFunName = "GetSkillEffect";                  //获取效果
    string strFunName_IsShowOnMiniMap = "IsShowOnMiniMap"; //是否显示在小地图

    public static SkillButtonPressEffect Instance
    {
        get
        {
            // Created lazily on first access, so every caller shares the same cache and effect
            // objects.
            if (instance == null)
            {
                instance = new SkillButtonPressEffect();
            }
            return instance;
        }
    }

    public void init()
    {
        // Must run before use, because OnActiveHero is the only place that assigns curHero and
        // state, which most other methods dereference. Each call adds another handler, so calling
        // it twice runs OnActiveHero twice per activation.
        BvEventProcess.Instance.onPlayerHeroActive += new BvEventProcess.OnHeroActivated(OnActiveHero);
    }
    
	/// <summary>
	/// Drops the references and empties the cache without destroying pooled objects or
	/// unsubscribing from hero activation. curHero is null afterwards, so a new activation must
	/// come before any other call.
	/// </summary>
	public void Dispose()
	{
		m_SelEffect = null;
        m_skillSelEffect = null;
        curHero = null;
        curSkillModel = null;
        SkillList.Clear();
	}


    /// <summary>
    /// Shows the default ring m_SelEffect1 sized to a radius given by the caller. It does nothing
    /// while the hero is dead and is skipped when the ring is still null, which is the case before
    /// OnActiveHero.
    /// </summary>
    public void ShowMaxDis(float dis)
    {
        if (!curHero.Alive.Value)
        {
            return;
        }
        m_SelEffect = m_SelEffect1;
        if (m_SelEffect != null)
        {
            m_SelEffect.SetActive(true);
            if (curHero.transform == null)
            {
                return;
            }
            // Attaching to the foot and zeroing the local transform centres the ring under the
            // hero; without a foot transform it falls back to the hero root and keeps whatever
            // local offset it had.
            Transform trans = curHero.findUserTransform(selneRo.Project.Assets.Scripts.DataManager.GlobalDefine.PLAYER_FOOT_NAME);
            if (trans != null)
            {
                m_SelEffect.transform.parent = trans;
                m_SelEffect.transform.localPosition = Vector3.zero;
                m_SelEffect.transform.localRotation = Quaternion.identity;
                m_SelEffect.transform.localScale = Vector3.one;
            }
            else
            {
                m_SelEffect.transform.parent = curHero.transform;
            }
            // Inverts the parent's world scale so that the child sizes below are in world units: a
            // parent lossyScale of 2 gives 0.5, and a zero axis uses 100 instead of dividing by
            // zero.
            Vector3 pScale = m_SelEffect.transform.parent == null ? Vector3.one : m_SelEffect.transform.parent.lossyScale;
            pScale.x = pScale.x == 0 ? 100 : 1 / pScale.x;
            pScale.y = pScale.y == 0 ? 100 : 1 / pScale.y;
            pScale.z = pScale.z == 0 ? 100 : 1 / pScale.z;

            // For example, dis = 5 under a parent scale of 2 gives (12, 12, 1) scaled to (6, 6,
            // 0.5), which still looks 12 units wide in the world.
            m_SelEffect.transform.GetChild(0).localScale = Vector3.Scale(new Vector3((dis + COLLDER) * 2, (dis + COLLDER) * 2, 1), pScale);
            m_SelEffect.transform.GetChild(0).localPosition = new Vector3(0, 0.2f, 0);
            // Uses a world rotation rather than a local one, so the ring keeps the same
            // orientation however the hero is turned.
            m_SelEffect.transform.GetChild(0).rotation = Quaternion.Euler(270f, 0, 0);
        }
    }

    /// <summary>
    /// Works like the float overload, but the radius is the skill level's MaxDistance and the ring
    /// may come from Lua. GetSkillEffect with type 0 returns a path that is fetched once and
    /// cached, while an empty answer or a Lua error falls back to m_SelEffect1. This also
    /// overwrites curSkillModel, which later sizing reads.
    /// </summary>
    public void ShowMaxDis(int skillid)
    {
        curSkillModel = curHero.GetSkillModelBySkillID(skillid);
        if (!curHero.Alive.Value || curSkillModel == null || curSkillModel.LevelModel == null)
        {
            return;
        }
        string SkilleffectName = _selectSourceLua(curSkillModel.ID, 0);
        if (SkilleffectName == string.Empty)
        {	
			m_SelEffect = m_SelEffect1;
        }
        else if (!SkillList.ContainsKey(SkilleffectName))
        {
            m_SelEffect = (GameObject)GameObjectCacheMgr.GetInstance().GetObject(SkilleffectName, Vector3.zero);
            SkillList.Add(SkilleffectName, m_SelEffect);
        }
        else
        {
            m_SelEffect = SkillList[SkilleffectName];
        }

        if (m_SelEffect != null)
        {
            m_SelEffect.SetActive(true);
            if (curHero.transform == null)
            {
                return;
            }
            Transform trans = curHero.findUserTransform(selneRo.Project.Assets.Scripts.DataManager.GlobalDefine.PLAYER_FOOT_NAME);
            if (trans != null)
            {
                m_SelEffect.transform.parent = trans;
                m_SelEffect.transform.localPosition = Vector3.zero;
                m_SelEffect.transform.localRotation = Quaternion.identity;
                m_SelEffect.transform.localScale = Vector3.one;
            }
            else
            {
                m_SelEffect.transform.parent = curHero.transform;
            }
            Vector3 pScale = m_SelEffect.transform.parent == null ? Vector3.one : m_SelEffect.transform.parent.lossyScale;
            pScale.x = pScale.x == 0 ? 100 : 1 / pScale.x;
            pScale.y = pScale.y == 0 ? 100 : 1 / pScale.y;
            pScale.z = pScale.z == 0 ? 100 : 1 / pScale.z;
            // For example, a MaxDistance of 7 gives a diameter of 16 before the inverse parent
            // scale is applied.
            m_SelEffect.transform.GetChild(0).localScale = Vector3.Scale(new Vector3((curSkillModel.LevelModel.MaxDistance + COLLDER) * 2, (curSkillModel.LevelModel.MaxDistance + COLLDER) * 2, 1), pScale);
            m_SelEffect.transform.GetChild(0).localPosition = new Vector3(0, 0.2f, 0);
            m_SelEffect.transform.GetChild(0).rotation = Quaternion.Euler(270f, 0, 0);
        }
    }

    /// <summary>
    /// Entry point for a skill press: it records the skill, lets _selectSource set PressEffect and
    /// the path, then binds the marker to the hero, or to the current enemy for PRESS_GROUP.
    /// </summary>
    public void ShowEffect(int skillid)
    {
        skillID = skillid;
        curSkillModel = curHero.GetSkillModelBySkillID(skillID);
        string SkilleffectName = _selectSource();
        // Sector mode hides the range ring, which assumes m_SelEffect is already set.
        if (PressEffect == SkillPressEffect.PRESS_SECTOR)
        {
            m_SelEffect.SetActive(false);
        }

        // A circle on a click-target skill shows no marker unless its path came from Lua.
        if (PressEffect == SkillPressEffect.PRESS_CIRCLE && curSkillModel.Model.OprationType == ESkillOperationType.ESOT_ClickTarget && isLuaeffect == false)
        {
            return;
        }
        if (PressEffect != SkillPressEffect.PRESS_GROUP)    //自身角色
        {
            _Bindeffect(SkilleffectName, true, curHero);
        }
        else if (curHero.CurrentEnemy != null)      //选中的怪被点击并释放技能
        {
            _Bindeffect(SkilleffectName, true, curHero.CurrentEnemy);
        }
        // Clears the Lua flag so it applies only to the press that set it.
        isLuaeffect = false;
    }

    /// <summary>
    /// Shows the generic circle plane in move mode, sized from the curSkillModel left by the last
    /// ShowMaxDis(int) or ShowEffect(int); with PressEffect forced to PRESS_MOVE, the hero branch
    /// below is the one taken.
    /// </summary>
    public void ShowEffect()
    {
        string SkilleffectName = "Effect/SkillSelectEffect/skillplane_c";
        PressEffect = SkillPressEffect.PRESS_MOVE;

        if (PressEffect == SkillPressEffect.PRESS_SECTOR)
        {
            m_SelEffect.SetActive(false);
        }

        if (PressEffect == SkillPressEffect.PRESS_CIRCLE && curSkillModel.Model.OprationType == ESkillOperationType.ESOT_ClickTarget && isLuaeffect == false)
        {
            return;
        }
        if (PressEffect != SkillPressEffect.PRESS_GROUP)
        {
            _Bindeffect(SkilleffectName, true, curHero);
        }
        else if (curHero.CurrentEnemy != null)
        {
            _Bindeffect(SkilleffectName, true, curHero.CurrentEnemy);
        }
        isLuaeffect = false;
    }

    /// <summary>
    /// Called on hero activation. Destroys the ring objects and clears the SkillList cache.
    /// </summary>
    public void Reset()
    {
        // Clearing materials makes SetDisColor read the next ring's materials afresh.
        renders.Clear();
        SkillList.Clear();
        materials = null;
        // Runs before the destroys so that m_skillSelEffect, which is not destroyed here, is left
        // inactive.
        HideEffect();
        if (m_SelEffect != null)
        {
            UnityEngine.Object.Destroy(m_SelEffect);
            m_SelEffect = null;
        }
        if (m_SelEffect1 != null)
        {
            UnityEngine.Object.Destroy(m_SelEffect1);
            m_SelEffect1 = null;
        }
        if (m_SelEffect2 != null)
        {
            UnityEngine.Object.Destroy(m_SelEffect2);
            m_SelEffect2 = null;
        }
    }

    public void HideEffect()
    {
        if (m_skillSelEffect != null)
        {
            m_skillSelEffect.SetActive(false);
        }
        if (m_SelEffect != null)
        {
            m_SelEffect.SetActive(false);
        }

    }

    #region private

    /// <summary>
    /// Order matters: curHero is set before the model lookup, Reset then destroys the previous
    /// hero's rings, and m_SelEffect1 is fetched again because Reset set it to null. The new ring
    /// starts hidden until ShowMaxDis.
    /// </summary>
    private void OnActiveHero(DynamicCharactor hero)
    {
        curHero = hero;
        if (skillID != 0)
        {
            curSkillModel = curHero.GetSkillModelBySkillID(skillID);
        }
        Reset();
        // Lua state from the SkillShowEffect package, used by _selectSourceLua and
        // IsShowOnMiniMap.
        state = UniluaManager.Instance.GetStateFromPackage("SkillShowEffect");
        if (m_SelEffect1 == null)
        {
            m_SelEffect1 = (GameObject)GameObjectCacheMgr.GetInstance().GetObject("Effect/SkillSelectEffect/skillplane_c1", Vector3.zero);
            m_SelEffect1.SetActive(false);
        }
    }


    /// <summary>
    /// 绑定技能效果
    /// </summary>
    /// <param name="key">是否显示</param>
    private void _Bindeffect(string SkilleffectName, bool key, DynamicCharactor actor)
    {
        // PRESS_NONE and PRESS_GROUP end here before the cache is touched, so no marker is bound
        // for them.
        if (PressEffect == SkillPressEffect.PRESS_NONE || PressEffect == SkillPressEffect.PRESS_GROUP)
        {
            return;
        }
        // Fetches and caches a path on first use. A null from the pool is not cached, so the same
        // path is tried again next time, and m_skillSelEffect stays null.
        if (!SkillList.ContainsKey(SkilleffectName))
        {
            Debug.Log(SkilleffectName);
            m_skillSelEffect = (GameObject)GameObjectCacheMgr.GetInstance().GetObject(SkilleffectName, Vector3.zero);
            if (m_skillSelEffect == null)
            {
                return;
            }
            else
                SkillList.Add(SkilleffectName, m_skillSelEffect);
        }
        else if (PressEffect != SkillPressEffect.PRESS_GROUP)
        {
            m_skillSelEffect = SkillList[SkilleffectName];
        }
        if (m_skillSelEffect != null)
        {
            // Every caller shown passes true for key.
            m_skillSelEffect.SetActive(key);
            Transform trans = actor.findUserTransform(selneRo.Project.Assets.Scripts.DataManager.GlobalDefine.PLAYER_FOOT_NAME);
            if (trans != null)
            {
                m_skillSelEffect.transform.parent = trans;
                m_skillSelEffect.transform.localPosition = Vector3.zero;
                m_skillSelEffect.transform.localRotation = Quaternion.identity;
                m_skillSelEffect.transform.localScale = Vector3.one;
            }
            else
            {
                m_skillSelEffect.transform.parent = actor.transform;
            }
            // Sizes and places the marker's children at rate 0, the start position.
            _RotationAndPosition(0f);
            if (!Colorflags)
            {
                // Renderer.material gives this renderer its own material instance, so the tint
                // does not spread to other users of the shared material.
                Renderer renderers = m_skillSelEffect.GetComponentInChildren<Renderer>();
                if (renderers != null)
                {
                    renderers.material.color = Color.red;
                }
            }
            else
            {
                Renderer renderers = m_skillSelEffect.GetComponentInChildren<Renderer>();
                if (renderers != null)
                { renderers.material.color = Color.white; }
            }
        }
    }

    /// <summary>
    /// Repositions the current marker for a new rate without rebinding it, relying on
    /// m_skillSelEffect and curSkillModel from the last bind.
    /// </summary>
    public void ChangePostion(float rate)
    {
        _RotationAndPosition(rate);
    }

    /// <summary>
    /// Sizes child 0 of m_skillSelEffect, and child 1 for rectangles, from the current skill level.
    /// rate only affects the rectangle and move modes.
    /// </summary>
    private void _RotationAndPosition(float rate)
    {
        if (PressEffect == SkillPressEffect.PRESS_NONE)
        {
            return;
        }
        // Uses the same inverse parent scale as ShowMaxDis.
        Vector3 pScale = m_skillSelEffect.transform.parent == null ? Vector3.one : m_skillSelEffect.transform.parent.lossyScale;
        pScale.x = pScale.x == 0 ? 100 : 1 / pScale.x;
        pScale.y = pScale.y == 0 ? 100 : 1 / pScale.y;
        pScale.z = pScale.z == 0 ? 100 : 1 / pScale.z;
        switch (PressEffect)
        {
            case SkillPressEffect.PRESS_RECT:
                // Two-child rectangle: child 0 stays where it is placed, while child 1 is moved
                // forward by 10 * rate, for example 5 at a rate of 0.5.
                if (m_skillSelEffect.transform.childCount > 1)
                {
                    // Width is RangeParam2 and length is half of RangeParam1: RangeParam2 = 3 and
                    // RangeParam1 = 10 with no parent scale give (3, 5, 1).
                    m_skillSelEffect.transform.GetChild(0).localScale = Vector3.Scale(new Vector3(curSkillModel.LevelModel.RangeParam2, (curSkillModel.LevelModel.RangeParam1) / 2, 1), pScale);
                    m_skillSelEffect.transform.GetChild(1).localScale = Vector3.Scale(new Vector3(curSkillModel.LevelModel.RangeParam2, (curSkillModel.LevelModel.RangeParam1) / 2, 1), pScale);
                    m_skillSelEffect.transform.GetChild(1).localPosition = new Vector3(0, 0.2f, 10.0f * rate);
                    // Shifts child 0 forward by half its own local y scale, which is 2.5 in that
                    // example.
                    m_skillSelEffect.transform.GetChild(0).localPosition = new Vector3(0, 0.2f, m_skillSelEffect.transform.GetChild(0).localScale.y / 2);
                    m_skillSelEffect.transform.GetChild(0).localRotation = Quaternion.Euler(270f, 180f, 0);
                    m_skillSelEffect.transform.GetChild(1).localRotation = Quaternion.Euler(270f, 180f, 0);
                }
                else
                {
                    m_skillSelEffect.transform.GetChild(0).localScale = Vector3.Scale(new Vector3(curSkillModel.LevelModel.RangeParam2, (curSkillModel.LevelModel.RangeParam1) / 2, 1), pScale);
                    m_skillSelEffect.transform.GetChild(0).localPosition = new Vector3(0, 0.2f, m_skillSelEffect.transform.GetChild(0).localScale.y / 2);
                    m_skillSelEffect.transform.GetChild(0).localRotation = Quaternion.Euler(270f, 180f, 0);
                }

                break;
            case SkillPressEffect.PRESS_SECTOR:
                _SetSector(pScale);
                break;

            case SkillPressEffect.PRESS_CIRCLE:
                m_skillSelEffect.transform.GetChild(0).localScale = Vector3.Scale(new Vector3((curSkillModel.LevelModel.RangeParam1 + COLLDER) * 2, (curSkillModel.LevelModel.RangeParam1 + COLLDER) * 2, 1), pScale);
                m_skillSelEffect.transform.GetChild(0).localPosition = new Vector3(0, 0.2f, 0);
                m_skillSelEffect.transform.GetChild(0).rotation = Quaternion.Euler(270f, 0, 0);
                break;

            // Only the size is set, so this case keeps the position and rotation the marker
            // already had.
            case SkillPressEffect.PRESS_GROUP:
                if (curHero.CurrentEnemy != null)
                {
                    m_skillSelEffect.transform.GetChild(0).localScale = Vector3.Scale(new Vector3((curSkillModel.LevelModel.RangeParam1 + COLLDER) * 2, (curSkillModel.LevelModel.RangeParam1 + COLLDER) * 2, 1), pScale);
                }
                break;
            case SkillPressEffect.PRESS_MOVE:
                if (curSkillModel != null)
                {
                    // Move circle: the diameter is 2 * RangeParam1 with no COLLDER, and the circle
                    // slides forward to MaxDistance * rate times the inverse parent y scale, so
                    // MaxDistance 6 at rate 0.5 puts it at z = 3 under a unit-scale parent.
                    m_skillSelEffect.transform.GetChild(0).localScale = Vector3.Scale(new Vector3((curSkillModel.LevelModel.RangeParam1) * 2, (curSkillModel.LevelModel.RangeParam1) * 2, 1), pScale);
                    m_skillSelEffect.transform.GetChild(0).localPosition = new Vector3(0, 0.2f, curSkillModel.LevelModel.MaxDistance * pScale.y * rate);
                }

                break;
        }
    }

    /// <summary>
    /// Places a fixed 2 x 2 marker 8 * rate ahead. Unlike _RotationAndPosition, it ignores
    /// PressEffect and the skill model, and it requires m_skillSelEffect to be set.
    /// </summary>
    public void ChangeEyePostion(float rate)
    {
        Vector3 pScale = m_skillSelEffect.transform.parent == null ? Vector3.one : m_skillSelEffect.transform.parent.lossyScale;
        pScale.x = pScale.x == 0 ? 100 : 1 / pScale.x;
        pScale.y = pScale.y == 0 ? 100 : 1 / pScale.y;
        pScale.z = pScale.z == 0 ? 100 : 1 / pScale.z;
        m_skillSelEffect.transform.GetChild(0).localScale = Vector3.Scale(new Vector3(2, 2, 1), pScale);
        m_skillSelEffect.transform.GetChild(0).localPosition = new Vector3(0, 0.2f, 8.0f * pScale.y * rate);
    }

    /// <summary>
    /// 设置颜色
    /// </summary>
    /// <param name="key">true 弹起 false 按下</param>
    public void SetColor(bool key)
    {
        if (null == m_skillSelEffect)
        {
            return;
        }
        // Rebuilds one renderer array per child so renders[i] lines up with child i in the loops
        // below.
        for (int i = 0; i < m_skillSelEffect.transform.childCount; i++)
        {
            renders.Add(m_skillSelEffect.transform.GetChild(i).GetComponentsInChildren<MeshRenderer>());
        }

        if (renders == null)
        {
            return;
        }

        if (!key)
        {
            // When key is false, every material of every MeshRenderer under the marker is switched
            // to the additive particle shader and tinted red.
            for (int i = 0; i < m_skillSelEffect.transform.childCount; i++)
            {
                for (int j = 0; j < renders[i].Length; j++)
                {
                    m_skillSelEffectmaterials = renders[i][j].materials;
                    for (int k = 0; k < m_skillSelEffectmaterials.Length; k++)
                    {
                        m_skillSelEffectmaterials[k].shader = Shader.Find("Particles/Additive");
                        m_skillSelEffectmaterials[k].SetColor("_TintColor", Color.red);
                    }
                }
            }
        }
        else
        {
            for (int i = 0; i < m_skillSelEffect.transform.childCount; i++)
            {
                for (int j = 0; j < renders[i].Length; j++)
                {

                    m_skillSelEffectmaterials = renders[i][j].materials;
                    for (int k = 0; k < m_skillSelEffectmaterials.Length; k++)
                    {
                        m_skillSelEffectmaterials[k].shader = Shader.Find("Particles/Additive");
                        // Tint (160, 110, 50) on a 0 to 255 scale.
                        m_skillSelEffectmaterials[k].SetColor("_TintColor", new Color(160f / 255, 110f / 255, 50f / 255));
                    }
                }
            }
        }
        m_skillSelEffectmaterials = null;
        // Empties the scratch list so the next call does not append to stale arrays and shift the
        // indices.
        renders.Clear();
    }
    /// <summary>
    /// Calls the Lua global IsShowOnMiniMap with the skill id and returns true only when it answers
    /// the integer 1; a Lua error or an exception is logged and yields false.
    /// </summary>
    public bool IsShowOnMiniMap(int skillid)
    {
        int reward = 0;
        try
        {
            state.GetGlobal(strFunName_IsShowOnMiniMap);
            state.PushInteger(skillid);
            state.Call(1, 1);
            if (state.Status == 0)
            {
                reward = state.ToInteger(-1);
                // Popping the result returns the shared Lua stack to its old depth for the next
                // call.
                state.Pop(1);
            }
            else
            {
                // On error, the message is taken from the stack top and used as the exception text.
                string err = state.ToString(-1);
                state.Pop(1);
                throw new Exception(err);
            }
        }
        catch (Exception ex)
        {
            Debug.LogError(string.Format("Fail to get rank reward data : {0}", ex));
        }
        return reward == 1 ? true : false;
    }
    /// <summary>
    /// 设置距离能量条颜色
    /// </summary>
    public void SetDisColor(bool key)
    {
        if (null == m_SelEffect)
        {
            return;
        }
        // The ring's materials are read only once and stay cached until Reset, so later calls
        // retint those same instances even if m_SelEffect now points at another ring.
        if (materials == null)
        {
            Renderer[] rs = m_SelEffect.transform.GetChild(0).GetComponentsInChildren<MeshRenderer>();
            for (int i = 0; i < rs.Length; i++)
            {
                materials = rs[i].materials;
            }
        }
        if (materials == null)
            return;
        // Here true means red, the opposite of SetColor, where false gives red.
        if (key)
        {
            for (int i = 0; i < materials.Length; i++)
            {
                materials[i].shader = Shader.Find("Particles/Additive");
                materials[i].SetColor("_TintColor", Color.red);
            }
        }
        else
        {
            for (int i = 0; i < materials.Length; i++)
            {
                materials[i].shader = Shader.Find("Particles/Additive");
                materials[i].SetColor("_TintColor", new Color(160f / 255, 110f / 255, 50f / 255));
            }
        }
    }
    #region 扇形特效判断
    /// <summary>
    /// Width grows with the model's RangeParam2, while length and forward offset come from the
    /// level's RangeParam1. With RangeParam1 = 6, a RangeParam2 of 90 gives (9, 6, 1), 180 or more
    /// gives (12, 6, 1) and 75 or less gives (6, 6, 1), each then scaled by pScale and placed 3
    /// ahead.
    /// </summary>
    private void _SetSector(Vector3 pScale)
    {
        if (curSkillModel.Model.RangeParam2 > 75f && curSkillModel.Model.RangeParam2 < 180f)
        {
            m_skillSelEffect.transform.GetChild(0).localScale = Vector3.Scale(new Vector3((curSkillModel.LevelModel.RangeParam1) * 1.5f, (curSkillModel.LevelModel.RangeParam1), 1), pScale);
        }
        else if (curSkillModel.Model.RangeParam2 >= 180f)
        {
            m_skillSelEffect.transform.GetChild(0).localScale = Vector3.Scale(new Vector3((curSkillModel.LevelModel.RangeParam1) * 2, (curSkillModel.LevelModel.RangeParam1), 1), pScale);
        }
        else
        {
            m_skillSelEffect.transform.GetChild(0).localScale = Vector3.Scale(new Vector3(curSkillModel.LevelModel.RangeParam1, curSkillModel.LevelModel.RangeParam1, 1), pScale);
        }
        m_skillSelEffect.transform.GetChild(0).localPosition = new Vector3(0, 0.2f, (curSkillModel.LevelModel.RangeParam1) / 2);
    }
    #endregion
    #region 技能UI选择
    /// <summary>
    /// 选择技能条显示效果
    /// </summary>
    /// <param name="skilltype">0.最大距离显示 1.技能显示</param>
    /// <returns></returns>
    private string _selectSourceLua(int skillid, int skilltype)
    {
        // An empty string doubles as the answer for no override.
        string sourcename = string.Empty;
        try
        {
            // Calls GetSkillEffect(skillid, skilltype). A non-empty name such as "abc" becomes
            // "Effect/SkillSelectEffect/abc", an empty name stays empty, and any error is logged
            // and returns empty so callers use their default.
            state.GetGlobal(strFunName);
            state.PushInteger(skillid);
            state.PushInteger(skilltype);
            state.Call(2, 1);
            if (state.Status == 0)
            {
                string item = state.ToString(-1);

                if (item != string.Empty)
                    sourcename = string.Format("Effect/SkillSelectEffect/{0}", item);
                state.Pop(1);
            }
            else
            {
                string err = state.ToString(-1);
                state.Pop(1);
                throw new Exception(err);
            }
        }
        catch (Exception ex)
        {
            Debug.LogError(string.Format("Fail to get rank reward data : {0}", ex));
            return string.Empty;
        }
        return sourcename;
    }

    private string _selectSource()
    {	//技能的范围类型，0不显示范围，1扇形InfernalBlast，2矩形Thunder，3圆形StormFly、技能的操作类型
        //0摇杆式，1指南针式，2圈圈类，3点击朝向类，4瞄准类，5直接释放类，6攻防自动，7永久buff无特效, 8灭神攻防, 9动画效果不显示范围
        if (curSkillModel == null)
        {
            // With no model there is no path, and PressEffect keeps its previous value.
            return string.Empty;
        }
        string SkilleffectName;
        // Forced skills show either nothing or a circle on the group branch; any other show type
        // is logged and treated as none.
        if (curSkillModel.Model.OprationType == ESkillOperationType.ESOT_Force)
        {
            if (curSkillModel.Model.ShowRangeType == ESkillShowType.ESST_None)
            {
                PressEffect = SkillPressEffect.PRESS_NONE;

                SkilleffectName = string.Empty;
            }
            else if (curSkillModel.Model.ShowRangeType == ESkillShowType.ESST_CircleSelf)
            {
                PressEffect = SkillPressEffect.PRESS_GROUP;
                SkilleffectName = "Effect/SkillSelectEffect/skillplane_c";
            }
            else
            {
                Debug.LogError("Skill OprationType error" + curSkillModel.Model.OprationType);
                PressEffect = SkillPressEffect.PRESS_NONE;
                SkilleffectName = string.Empty;
            }
        }
        else if (curSkillModel.Model.OprationType == ESkillOperationType.ESOT_Move)
        {
            PressEffect = SkillPressEffect.PRESS_MOVE;
            SkilleffectName = "Effect/SkillSelectEffect/skillplane_c";
        }
        else if (curSkillModel.Model.ShowRangeType == ESkillShowType.ESST_Sector)
        {
            PressEffect = SkillPressEffect.PRESS_SECTOR;
            SkilleffectName = SelectSource();
        }
        else if (curSkillModel.Model.ShowRangeType == ESkillShowType.ESST_Rectangle)
        {
            PressEffect = SkillPressEffect.PRESS_RECT;
            SkilleffectName = "Effect/SkillSelectEffect/skillplane_r";
        }

        else if (curSkillModel.Model.ShowRangeType == ESkillShowType.ESST_CircleSelf)
        {
            PressEffect = SkillPressEffect.PRESS_CIRCLE;
            SkilleffectName = "Effect/SkillSelectEffect/skillplane_c";
        }

        else
        {
            PressEffect = SkillPressEffect.PRESS_NONE;
            SkilleffectName = string.Empty;
        }
        // A Lua answer replaces the path but not PressEffect, and isLuaeffect lets ShowEffect show
        // a circle on click-target skills. The Lua function is called once to test the answer and
        // again to take the value.
        if (_selectSourceLua(curSkillModel.ID, 1) != string.Empty)
        {
            SkilleffectName = _selectSourceLua(curSkillModel.ID, 1);
            isLuaeffect = true;
        }
        return SkilleffectName;
    }

    /// <summary>
    /// 选择特效品质
    /// </summary>
    /// <returns></returns>
    private string SelectSource()
    {
        // Rounds RangeParam2 down to a multiple of 30 for the resource name, except that values
        // from 150 to 179 map to 120: both 90 and 100 give skillplane_90, and 160 gives
        // skillplane_120.
        int count = ((int)curSkillModel.Model.RangeParam2) / 30;
        return string.Format("Effect/SkillSelectEffect/skillplane_{0}", count != 5 ? 30 * count : 120);
    }
    #endregion
    #endregion
}
