/*
 * Holds one pooled model object as a child and swaps it between a full model and the placeholder
 * model "Hero/Animations/dummy/emptychar". SetFullMdl records which full model to use, and
 * SwitchToModel decides whether a swap is due. A full request resets a 4-second countdown. A
 * placeholder request only goes through once that countdown, reduced by the passed time, reaches
 * zero. SwitchMdl does the swap through the shared GameObjectCacheMgr pool, and Init recycles the
 * current model and resets all state.
 */
using UnityEngine;

using xGameEngine.MemCache.GameObjectCachePool;
using xGameUtility;

using DynamicCharactor = selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor.DynamicCharactor;

/// 创建的对象，定义于unity界面
public class CharactorObj : UnityEngine.MonoBehaviour 
{
#region 变量
	public GameObject		m_CharObj;
    public DynamicCharactor m_CharLogic;
    /// <summary>
    /// Seconds left before a switch back to the placeholder is allowed; every full request sets it
    /// to 4.
    /// </summary>
    private float           m_fSwitchChacheTime = 0;
    private bool			m_bFullModel = false;
    /// <summary>
    /// True while the full model path has changed since the last switch to the full model.
    /// </summary>
    private bool            m_bFullMdlChanged = false;
    private string          m_strFullMdl = string.Empty;
#endregion

#region 成员函数

    void OnDestroy()
    {
        m_CharLogic = null;
    }

    /// <summary>
    /// Setting the same model again keeps the changed flag, so a pending reload still happens at
    /// the next switch to the full model.
    /// </summary>
    public void SetFullMdl(string strMdl)
    {
        if (m_strFullMdl != strMdl)
        {
            m_strFullMdl = strMdl;
            m_bFullMdlChanged = true;
        }
    }

    //显示主将的时候一定显示模型，所以每次调用这个函数需要传可能存在的问题就是当主角的模型切换的时候，需要清掉patch的临时资源
    public void Init()
    {
        m_CharLogic = null;
        if (m_CharObj != null)
        {
            // The model goes back to the shared pool before it is detached, so this component no
            // longer references it.
            GameObjectCacheMgr.GetInstance().RecycleObject(m_CharObj);
            m_CharObj.transform.parent = null;
            m_CharObj = null;
        }

        m_fSwitchChacheTime = 0;
        m_bFullModel = false;
        m_strFullMdl = string.Empty;
        m_bFullMdlChanged = false;
    }

	/// <summary>
    /// 在逻辑部分实现模型的切换
	/// </summary>
    public void SwitchToModel(bool bFull, float ftimepass = 0)
	{
		if (bFull) 
		{
            // Example: a full request sets 4, then placeholder calls passing 1.5 each leave 2.5,
            // then 1.0, then -0.5, so only the third call switches.
            m_fSwitchChacheTime = 4f;
		}

		// With no model object loaded, every early return is skipped, so the first call of either
		// kind always loads a model.
		if (m_CharObj  != null) 
		{
            if (bFull)
            {
                // A full request is skipped only if the full model is already shown and its path
                // has not changed.
                if (m_bFullModel && !m_bFullMdlChanged)
                    return;
            }
			else
			{
                if (!m_bFullModel)
                    return;

                // The countdown only advances on placeholder requests made while the full model is
                // shown.
                m_fSwitchChacheTime -= ftimepass;
                if (m_fSwitchChacheTime > 0)
                    return;
			}
		}

        if (bFull)
        {
            SwitchMdl(m_strFullMdl);
            m_bFullMdlChanged = false;
        }
        else
            SwitchMdl("Hero/Animations/dummy/emptychar");

        m_bFullModel = bFull;
	}
    #region modelSwitch

    protected void SwitchMdl(string strMdl)
    {
         xGameEngine.MemCache.GameObjectCachePool.GameObjectCachPool pool;
         // The new object is fetched before the old one is recycled. If the pool returns null, the
         // old model is still recycled and m_CharObj ends up null.
         GameObject newobj = (GameObject)TSingleton<xGameEngine.MemCache.GameObjectCachePool.GameObjectCacheMgr>.GetInstance().GetPoolObject(
             strMdl, gameObject.transform.position, out pool, true);

         if (m_CharObj != null)
         {
             GameObjectCacheMgr.GetInstance().RecycleObject(m_CharObj);
             m_CharObj.transform.parent = null;
             m_CharObj = null;
             
         }
         m_CharObj = newobj;
        
         if (m_CharObj != null)
         {
             // The model is placed at the local origin with no rotation under this object, so it
             // follows this object's transform.
             m_CharObj.transform.parent = gameObject.transform;
             m_CharObj.transform.localPosition = Vector3.zero;
             m_CharObj.transform.localRotation = Quaternion.identity;

             // DestroyImmediate removes the model's rigidbody and collider at once, not at the end
             // of the frame.
             DestroyImmediate(m_CharObj.rigidbody);
             DestroyImmediate(m_CharObj.collider);
         }
         
         
    }

    #endregion
#endregion
}
