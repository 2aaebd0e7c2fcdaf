/*
 * Keeps one pooled panel object on screen for an ItemUnit and ties its life to the Context
 * property. Assigning a unit fetches "UIPrefab/Itempanel" from GameObjectCacheMgr, parents it
 * under HPRoot.sOtherGo, and calls the panel component's Init(ItemUnit) through reflection.
 * Replacing or clearing the unit first calls the panel's ResetPanel through reflection, then
 * returns the UI objects to the cache. Dispose clears the context and can put the controller back
 * into its own pool. Save, Load, Update, FixedUpdate, Reset and Clear do no work here.
 */
namespace selneRo.GameLogic.ItemUnit
{
    using System.IO;
    using System.Reflection;
    using UnityEngine;
    using xGameUtility;
    using xGameUtility.Helper;
    using xGameEngine.MemCache.GameObjectCachePool;

    public class ItemUIController : TPoolClass<ItemUIController>, IClear, IDisposable2, IController<ItemUnit>
    {
        /// <summary>
        /// Transform of the current panel object. It is cleared at the start of every creation and
        /// set only when the cache hands back an object, so showHpPanel reads null as a failed
        /// creation.
        /// </summary>
        Transform hpPanelT;

        ItemUnit m_context;

        //血条
        protected GameObject m_uiObject = null;
        protected GameObject m_uiEnemyArrow = null;

        public void Save(BinaryWriter bw)
        {
        }

        public bool Load(BinaryReader br)
        {
            return true;
        }

        #region properties

        public ItemUnit Context
        {
            get { return m_context; }
            // The old unit's panel is torn down before the field changes. Assigning the same unit
            // again therefore hides its panel and then shows it anew.
            set
            {
                if (null != m_context)
                {
                    _OnRemoveContext(m_context);
                }

                m_context = value;

                if (null != m_context)
                {
                    _OnSetContext(m_context);
                }
            }
        }

        public bool Enable
        {
            get;
            set;
        }

        /// <summary>
        /// Showing reuses a live panel, because createHpPanel returns early when one exists. Hiding
        /// returns the panel to the cache.
        /// </summary>
        public void onCVisible(bool bCVisible)
        {
            if (bCVisible)
                showHpPanel();
            else
                hideHpPanel();
        }

        #endregion

        #region methods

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
        /// Clearing Context first sends the panel objects back to the cache. A controller that is
        /// recycled afterwards holds no UI.
        /// </summary>
        public void Dispose(bool bShouldRecycle)
        {
            Context = null;
            if (bShouldRecycle)
            {
                Recycle(this);
            }
        }

        //回收成功的时候调用
        public void Clear()
        {
        }

        protected virtual void _OnSetContext(ItemUnit context)
        {
            showHpPanel();
        }

        protected virtual void _OnRemoveContext(ItemUnit context)
        {
            hideHpPanel();
        }

        void hideHpPanel()
        {
            if (null != m_uiObject)
            {
                // The panel component is found by its type name as a string, and its parameterless
                // ResetPanel is called through reflection. If either is missing, the object is
                // still recycled.
                Component panelComponent = m_uiObject.GetComponent("ItemNamePanel");
                if (panelComponent != null)
                {
                    MethodInfo method = panelComponent.GetType().GetMethod("ResetPanel", System.Type.EmptyTypes);
                    if (method != null)
                    {
                        method.Invoke(panelComponent, null);
                    }
                }

                TSingleton<xGameEngine.MemCache.GameObjectCachePool.GameObjectCacheMgr>.GetInstance().RecycleObject(m_uiObject);
                // The field is cleared after recycling, so a later show builds a fresh panel
                // instead of touching an object the cache owns again.
                m_uiObject = null;
            }

            if (null != m_uiEnemyArrow)
            {
                TSingleton<xGameEngine.MemCache.GameObjectCachePool.GameObjectCacheMgr>.GetInstance().RecycleObject(m_uiEnemyArrow);
                m_uiEnemyArrow = null;
            }
        }

        void showHpPanel()
        {
            //创建HP面板
            createHpPanel();

            // A null transform means the cache returned nothing. Any object is recycled and the
            // field is reset, so the next show tries again from scratch.
            if (null == hpPanelT)
            {
                DevDebug.LogError("查找HPPanel失败");

                if (null != m_uiObject)
                {
                    TSingleton<GameObjectCacheMgr>.GetInstance().RecycleObject(m_uiObject);
                }
                m_uiObject = null;

                return;
            }

            Component panelComponent = hpPanelT.GetComponent("ItemNamePanel");
            if (panelComponent != null)
            {
                // Only an Init overload taking exactly one ItemUnit matches. When this runs from
                // _OnSetContext, Context is already the newly assigned unit.
                MethodInfo method = panelComponent.GetType().GetMethod("Init", new System.Type[] { typeof(ItemUnit) });
                if (method != null)
                {
                    method.Invoke(panelComponent, new object[] { Context });
                }
            }
        }

        void createHpPanel()
        {
            // Each controller has at most one panel: an existing panel stops a second creation.
            if (null != m_uiObject)
            {
                return;
            }

            hpPanelT = null;

            m_uiObject = TSingleton<GameObjectCacheMgr>.GetInstance().GetObjectUI("UIPrefab/Itempanel", Vector3.zero, true) as GameObject;
            if (null != m_uiObject)
            {
                hpPanelT = m_uiObject.transform;
                xGameObjectUtility.xGameAddChildImp(HPRoot.sOtherGo, m_uiObject);

            }
        }
        #endregion
    }
}
