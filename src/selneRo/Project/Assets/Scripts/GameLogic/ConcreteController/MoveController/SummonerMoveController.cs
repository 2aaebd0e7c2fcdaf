/*
 * Drives a summoned unit's movement while keeping it tethered to the character that summoned it.
 * The pool's AutoCreate runs Init, which finds that source character by instance ID. When a
 * context is set, the tether radius is read from the combat globals. If the source is a
 * personnel-type character owned by the main hero's master, a pooled ring effect is attached at
 * its feet and the ring's mesh renderers are cached. Each Update runs the base movement, then
 * measures the unit's distance to the source, retints the ring, and zeroes the unit's velocity
 * when it is out of range. Dispose returns the ring to the object cache before recycling the
 * controller.
 */
using System.Collections.Generic;
using selneRo.Project.Assets.Scripts.LevelScript.LevelConfig;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using selneRo.Project.Assets.Scripts.DataManager;
using UnityEngine;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteController.ActionController;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteController.FSMController;
using selneRo.Project.Assets.Scripts.LevelScript.LevelUtility;
using selneRo.Project.Assets.Scripts.RemoteScript;
using System.Xml.Serialization;
using System.Security.Cryptography;
using UnityEngine.Events;
using xGameUtility;
using xGameUtility.Helper;
using xGameData.Charactor;
using xGameEngine.MemCache.GameObjectCachePool;
using selneRo.Project.Assets.Scripts.GameLogic.Helper;

namespace selneRo.Project.Assets.Scripts.GameLogic.ConcreteController.MoveController
{
    class SummonerMoveControllerPool : xGameUtility.TPoolClass<SummonerMoveController>
    {
        /// <summary>
        /// Takes a controller from the pool and initialises it. sourceid must be the instance ID of
        /// the summoning character, because Init looks it up to use as the tether anchor.
        /// </summary>
        public static SummonerMoveController AutoCreate(string animName, float fRate,int sourceid)
        {
            SummonerMoveController smc = xGameUtility.TPoolClass<SummonerMoveController>.AutoCreate();
            smc.Init(animName, fRate, sourceid);
            return smc;
        }
    }

    
	public class SummonerMoveController : PlayerMoveController
    {
        #region 召唤技能专用
        //召唤技能范围特效
        protected GameObject m_skillSelEffect;
        //召唤点位置
        private DynamicCharactor m_hloder;
        //特效材质球
        private Material[] m_skillSelEffectmaterials;
        //颜色是否改变
        private bool m_Lastcolor = true;
        //最大距离
        private float AroundDistance = 10;
        //存储特效绑定物体
        private List<Renderer[]> renders = new List<Renderer[]>();
        #endregion
        public SummonerMoveController()
        {

        }
        /// <summary>
        /// Runs the base animation setup, then resolves the anchor. If the lookup yields null,
        /// CheckDistance returns false on every Update and the unit is held still.
        /// </summary>
        public void Init(string animName, float fRate, int sourceid)
        {
            Init(animName, fRate);
            m_hloder = DynamicCharactorMgr.GetInstance().FindCharactor(sourceid);
        }
        public override void Dispose(bool bShouldRecycle)
        {
            // Passing false stops the base class from recycling this object into its own pool.
            // Recycling happens below, into the pool for this type, after the ring effect has been
            // released.
            base.Dispose(false);
            ResetEffect();
            Context = null;

            if (bShouldRecycle)
            {
                xGameUtility.TPoolClass<SummonerMoveController>.Recycle(this);
            }
        }
        #region 召唤技能方法
        //回收内存
        public void ResetEffect()
        {
            //回收内存
            if (null != m_skillSelEffect)
            {
                GameObjectCacheMgr.GetInstance().RecycleObject(m_skillSelEffect);
            }
            // The fields are cleared even when no effect existed, so ResetEffect can be called
            // repeatedly. It leaves renders empty, which turns later SetColor loops into no-ops.
            m_skillSelEffect = null;
            renders.Clear();
            m_skillSelEffectmaterials = null;
        }
        //改变材质球颜色
        public void SetColor(bool key)
        {
            // m_Lastcolor starts true, so a first call with true returns here without touching the
            // materials. Only a switch to false, and a later switch back, rewrites them.
            if(m_Lastcolor == key)
            {
                return;
            }
            if(renders == null)
            {
                return;
            }
            // Both branches apply the same particle shader, loaded from the asset bundle when
            // FS.IS_AB is set and found by name otherwise. They differ only in _TintColor: red, or
            // an amber of (160, 110, 50) out of 255.
            if (key == false)
            {
                for (int i = 0; i < renders.Count; ++i)
                {
                    for (int j = 0; j < renders[i].Length; ++j)
                    {
                        // Reading Renderer.materials returns per-renderer material instances, so
                        // these edits affect only this ring and not the shared material asset.
                        m_skillSelEffectmaterials = renders[i][j].materials;
                        for (int k = 0; k < m_skillSelEffectmaterials.Length; ++k)
                        {
                            if (FS.IS_AB)
                            {
                                m_skillSelEffectmaterials[k].shader = FS.LoadShader("ParticleCombinedBlend_ZAlways", typeof(Shader)) as Shader;
                            }
                            else
                            {
                                m_skillSelEffectmaterials[k].shader = Shader.Find("Custom/OffScreenParticle/ParticleCombinedBlend-ZAlways");
                            }
                            m_skillSelEffectmaterials[k].SetColor("_TintColor", Color.red);
                        }
                    }
                }
            }
            else
            {
                for (int i = 0; i < renders.Count; ++i)
                {
                    for (int j = 0; j < renders[i].Length; ++j)
                    {
                        m_skillSelEffectmaterials = renders[i][j].materials;
                        for (int k = 0; k < m_skillSelEffectmaterials.Length; ++k)
                        {
                            if(FS.IS_AB)
                            {
                                m_skillSelEffectmaterials[k].shader = FS.LoadShader("ParticleCombinedBlend_ZAlways", typeof(Shader)) as Shader;
                            }
                            else
                            {
                                m_skillSelEffectmaterials[k].shader = Shader.Find("Custom/OffScreenParticle/ParticleCombinedBlend-ZAlways");
                            }
                            m_skillSelEffectmaterials[k].SetColor("_TintColor", new Color(160f / 255, 110f / 255, 50f / 255, 1f));
                        }
                    }
                }
            }
            // The last applied tint is remembered, so repeated per-frame calls with the same key
            // cost nothing. The temporary array reference is dropped.
            m_Lastcolor = key;
            m_skillSelEffectmaterials = null;
        }
        //检测位置
        private bool CheckDistance()
        {
            if(m_context == null ||m_hloder == null)
            {
                return false;
            }
            // A dead unit releases its ring once. After that m_skillSelEffect is null, so later
            // frames skip this branch and go on to the distance test.
            if(!m_context.Alive.Value && m_skillSelEffect != null)
            {
                ResetEffect();
                return false;
            }
            // The measurement starts from a point half a unit ahead of the summon. The helper also
            // receives both collider radii, the same terms that size the ring in _OnSetContext.
            Vector3 Pos3 =  m_context.transform.position+0.5f*m_context.transform.forward;
            float distance = xGameObjectUtility.Vector3To2DistanceWithBound(m_hloder.transform.position, m_hloder.colliderRaidus, 0, Pos3, m_context.colliderRaidus, 0);
            // With AroundDistance 10: a distance of 8 gives the amber tint and returns true. A
            // distance of 9.5 falls in the outer tenth, turns the ring red and still returns true.
            // A distance of 10 or more turns it red and returns false, which makes Update stop the
            // unit.
            if (distance < AroundDistance)
            {
                if (distance > AroundDistance*0.9f)
                {
                    SetColor(false);
                }
                else
                {
                    SetColor(true);
                }
                return true;
            }
            else
            {
                SetColor(false);
                return false;
            }
        }
        #endregion
        #region 重载函数
        protected override void _OnSetContext(DynamicCharactor context)
        {
            if(context != null)
            {
                // The combat parameter is an integer. If it is not defined, the value already held
                // is kept: 10 for a new instance, or whatever an earlier context set.
                int distance = 0;
                if (TSingleton<LevelInfoManager>.GetInstance().GetCombatGloableParam(GlobalDefine.LUA_PARAM_BEAR_CONTROLLER_DIS, out distance))
                {
                    AroundDistance = distance;
                }
                if(CharactorHelper.IsValid(m_hloder)&& m_hloder.staticData.RoleType == CharactorDataDefine.EACTORROLETYPE.CHARACTORROLETYPE_PERSONNEL)
                {
                    // The ring is only built when the anchor belongs to the main hero's master.
                    // For any other owner no effect is created, renders stays empty and SetColor
                    // does nothing.
                    if (m_hloder.OwnerID != TSingleton<LevelInfoManager>.GetInstance().GetMainHeroMasterID())
                        return;
                    string filePath = "Effect/SkillSelectEffect/skillplane_c1";
                    m_skillSelEffect = (GameObject)GameObjectCacheMgr.GetInstance().GetObject(filePath, Vector3.zero, true);
                    if (null != m_skillSelEffect)
                    {
                        // The foot dummy is preferred so the ring sits under the anchor with a
                        // reset local transform. Without it, the ring is parented to the anchor's
                        // root and keeps its current world placement, since assigning parent
                        // preserves it.
                        Transform pt = m_hloder.findUserTransform("Dummy_foot_1");
                        if (pt != null)
                        {
                            m_skillSelEffect.transform.parent = pt;
                            m_skillSelEffect.transform.localPosition = Vector3.zero;
                            m_skillSelEffect.transform.localRotation = Quaternion.identity;
                            m_skillSelEffect.transform.localScale = Vector3.one;
                        }
                        else
                        {
                            m_skillSelEffect.transform.parent = m_hloder.transform;
                        }
                        // Inverting the parent's lossyScale cancels inherited scaling, so the
                        // child's size below is in world units. An axis with zero scale falls back
                        // to 100 instead of dividing by zero.
                        Vector3 scale = m_skillSelEffect.transform.parent != null ? m_skillSelEffect.transform.parent.lossyScale : Vector3.one;
                        scale.x = scale.x != 0 ? 1f / scale.x : 100;
                        scale.y = scale.y != 0 ? 1f / scale.y : 100;
                        scale.z = scale.z != 0 ? 1f / scale.z : 100;
                        // Child 0 gets a fixed world rotation and is lifted 0.2 above its parent.
                        // Its diameter is twice the tether radius plus both collider radii: with
                        // AroundDistance 10 and radii 0.5 and 0.5, it spans 22 units.
                        m_skillSelEffect.transform.GetChild(0).localScale = Vector3.Scale(new Vector3((AroundDistance + m_hloder.colliderRaidus +context.colliderRaidus) * 2, (AroundDistance + m_hloder.colliderRaidus + context.colliderRaidus) * 2, 1), scale);
                        m_skillSelEffect.transform.GetChild(0).localPosition = new Vector3(0,0.2f,0);
                        m_skillSelEffect.transform.GetChild(0).rotation = Quaternion.Euler(270, 0, 0);
                        // Renderers of every child are cached for SetColor. Only ResetEffect
                        // clears this list, so it must run before a new ring is built, or entries
                        // from the old ring remain.
                        for (int i = 0; i < m_skillSelEffect.transform.childCount; ++i)
                        {
                            renders.Add(m_skillSelEffect.transform.GetChild(i).GetComponentsInChildren<MeshRenderer>());
                        }
                    }
                }
            }
        }
        protected override void _OnRemoveContext(DynamicCharactor context)
        {
            if (context != null)
            {

            }
        }

        public override int Update(float fElpaseTime)
        {
            base.Update(fElpaseTime);
            // CheckDistance has already tinted the ring.
            if(!CheckDistance())
            {
                // This runs after the base update, so it overrides whatever velocity that update
                // chose this frame for an out-of-range or unanchored unit.
                m_context.SetVelocity(Vector3.zero);
            }
            return 0;
        }
        #endregion
    }
}
