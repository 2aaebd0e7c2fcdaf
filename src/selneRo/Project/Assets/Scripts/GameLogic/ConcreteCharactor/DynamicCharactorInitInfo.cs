/*
 * Carries everything a DynamicCharactor is initialised from: instance ID, static data, the scene
 * object with its cache pool, dynamic and extra data groups, state notifiers, spawn and
 * destination positions, and team, AI level and skin. Instances come from the TPoolClass pool, and
 * Clear leaves every field as it is. DecoratorTime is a small countdown that switches itself off
 * when its time runs out.
 */
using System.Collections.Generic;

using UnityEngine;
using xGameEngine.MemCache.GameObjectCachePool;
using xGameData.Charactor;
using xGameUtility;

namespace selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor
{
    using xEnum = System;
    using xObject = System;
    using DynamicCharactorData = xGameData.Charactor.ConcreteCharactor.DynamicCharactor.DynamicCharactorData;
    using DecorateDataGroup = xGameUtility.Generic.DataComponet.DecorateDataGroup;

    // 角色属性缓存
    /// <summary>
    /// v 基本类型
    /// v 类类型，类对象中的类型需要重新定义
    /// v 应该按照位置进行排序，保证读取数据的量可控   ==》高效率的核心
    /// </summary>
    public class DynamicCharactorInitInfo : xGameUtility.TPoolClass<DynamicCharactorInitInfo>,  xGameUtility.IClear
    {
        public int InstanceID;
        public DynamicCharactorData staticData;
        public GameObject gameObject;
        public GameObjectCachPool gameObjectPool;
        public DecorateDataGroup dynamicData;
        public List<xGameUtility.TSimpleNotifier<bool>> dicState;
        public Vector3 initRotate;
        public Vector3 spawnPos;
        public Vector3 destPos;

        /// <summary>
        /// 额外数据表，暂时就只用了章节功能，所以局限性很大
        /// </summary>
        public DecorateDataGroup extraData; 

        public int ThinkLevel;
        public int TeamId;
        public int skinId = 0;
        /// <summary>
        /// Clear resets nothing, so code filling an instance should set every field it relies on.
        /// </summary>
        public void Clear()
        {
            ;
        }
    }

    /// <summary>
    /// 装饰器，简易的带时间值的定时器
    /// </summary>
    public class DecoratorTime
    {
        public float LoopTime;
        public bool Enable;
        public xGameUtility.Generic.DataComponet.IGetDataValue<int> decorator;

        public DecoratorTime(xGameUtility.Generic.DataComponet.IGetDataValue<int> dec, float looptime)
        {
            this.LoopTime = looptime;
            this.decorator = dec;
            this.Enable = true;
        }

        /// <summary>
        /// Subtracts elapsed time until LoopTime reaches zero or below, then disables itself, and
        /// later calls do nothing. Example: 1.0 with two updates of 0.6 gives 0.4, then -0.2, and
        /// Enable becomes false. The decorator field is not read here.
        /// </summary>
        public void Update(float fElpaseTime)
        {
            if (!this.Enable)
                return;

            this.LoopTime -= fElpaseTime;
            if (this.LoopTime <= 0)
            {
                this.Enable = false;
            }
        }
    }
}
