/*
 * AutoCreate takes a DynamicCharactor from the shared TPoolClass pool and calls Init with the
 * given info before returning it. DynamicCharSceneObjInNode is a scene-manager node that hands
 * back whatever character is stored in m_char.
 */
using xGameUtility;
using UnityEngine;

namespace selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor
{
    ///////////////////////////////////////////////////////////////////////////////
    // 角色属性缓存
    /// <summary>
    /// v 基本类型
    /// v 类类型，类对象中的类型需要重新定义
    /// v 应该按照位置进行排序，保证读取数据的量可控   ==> 高效率的核心
    /// </summary>
    internal class DynamicCharactorPool : TPoolClass<DynamicCharactor>
    {
        public static DynamicCharactor AutoCreate(DynamicCharactorInitInfo info)
        {
            DynamicCharactor ret = TPoolClass<DynamicCharactor>.AutoCreate();
            ret.Init(info);

            return ret;
        }
    }
    /// <summary>
    /// 继承原有ObjInSceneNode的类型
    /// </summary>
    internal class DynamicCharSceneObjInNode : selneRo.GameLogic.Others.SceneMgr.ObjInSceneNode
    {
        /// <summary>
        /// Returned as is by GetDynamicCharactor, so it is null until a caller sets it.
        /// </summary>
        public DynamicCharactor m_char;

        public override DynamicCharactor GetDynamicCharactor()
        {
            return m_char;
        }
    }
}
