/*
 * Creates, drives and recycles an AI object that hands its movement and behaviour to a controller
 * manager. The pool's AutoCreate takes an instance from the generic pool and runs Init, which sets
 * up the base object and then binds the manager to it. Adding the object to the scene enables the
 * manager and turns the object to face along its context. It then passes the summon parameter to
 * the manager and subscribes to target-sync level events. Update and FixUpdate feed elapsed time
 * to the manager until the state is finished. Reset unsubscribes and resets the manager, and
 * Dispose tears both down and can return the instance to the pool.
 */
using UnityEngine;
using selneRo.AIObject.AICharactorController.ConcreteController;
using selneRo.Project.Assets.Scripts.AIObject;
using xGameData.Charactor;
using xGameData.Charactor.ConcreteCharactor.AICharactor;
using selneRo.Project.Assets.Scripts.LevelScript.LevelUtility;
using xGameEngine.MemCache.GameObjectCachePool;
using selneRo.Project.Assets.Scripts.GameLogic.Skill.SkillEffect.Invokers;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using selneRo.Project.Assets.Scripts.GameLogic.Helper;
using xGameUtility;
using selneRo.Project.Assets.Scripts.DataManager.AIObject;



namespace selneRo.AIObject.ConcreteAIObject
{
    class ControllerAICharactorPool : xGameUtility.TPoolClass<ControllerAICharactor>
    {
        #region function
        /// <summary>
        /// 根据数据自动创建一个控制器对象
        /// </summary>
        /// <param name="staticData"></param>
        /// <param name="gameObject"></param>
        /// <param name="gameObjectPool"></param>
        /// <returns></returns>
        public static ControllerAICharactor AutoCreate(AICharactorData staticData, GameObject gameObject,GameObjectCachPool gameObjectPool)
        {
            // A pooled instance may have been used before, so Init runs on every take to overwrite
            // whatever the previous use left behind.
            ControllerAICharactor aiCharactor = xGameUtility.TPoolClass<ControllerAICharactor>.AutoCreate();

            // 初始化物件类
            aiCharactor.Init(staticData, gameObject, gameObjectPool);
            return aiCharactor;
        }
        #endregion
    }


    /// <summary>
    /// AI物件类
    /// </summary>
    class ControllerAICharactor : selneRo.Project.Assets.Scripts.AIObject.AICharactor
    {
        // 控制器管理
        private AICharactorControllerMgr m_controllerMgr = new AICharactorControllerMgr();

        #region function
        public ControllerAICharactor()
            : base()
        {
            
        }

        public override void Init(AICharactorData staticData, GameObject go, GameObjectCachPool gameObjectPool)
        {
            // The base object is initialised first, so it is already set up when it becomes the
            // manager's Context.
            base.Init(staticData, go, gameObjectPool);

            // 初始化管理器
            m_controllerMgr.Context = this;
            // The manager is created once with the field and kept across pool reuse, so only its
            // Context and Init are refreshed here.
            m_controllerMgr.Init();

           
        }

        /// <summary>
        /// 更新
        /// </summary>
        /// <param name="fTime"></param>
        /// <param name="fElapseTime"></param>
        public override void Update(float fTime,float fElapseTime)
        {
            // Once finished, neither the manager nor the base update runs. The manager is given
            // only the elapsed time, and it runs before the base update.
            if (State == EAIObjectState.EAIOS_FINISHED) return;
            m_controllerMgr.Update(fElapseTime);
            base.Update(fTime,fElapseTime);
        }

        /// <summary>
        /// 固定更新
        /// </summary>
        /// <param name="fTime"></param>
        /// <param name="fElapseTime"></param>
        public override void FixUpdate(float fTime, float fElapseTime)
        {
            // Only the manager's fixed update runs; no base fixed update is called here.
            if (State == EAIObjectState.EAIOS_FINISHED) return;
            m_controllerMgr.FixedUpdate(fElapseTime);
        }

        public override bool OnAddToSecne(object[] paramters)
        {
            if (!base.OnAddToSecne(paramters)) return false;
            // 开启管理
            m_controllerMgr.Enable = true;

            // Only the first element of the parameter array is read; any other type makes the call
            // return false.
            SummonInstAIAddToSceneParam p = paramters[0] as SummonInstAIAddToSceneParam;
            if (p == null) return false;
            InitAIParam(p);
            if (GetContext() != null)
            {
                
                // The default facing is the context's forward. Unless the context is a bullet type
                // or the move type is one of the two master-direction types, the facing is
                // replaced by a flat direction built from the skill transform's yaw alone. For
                // example, a yaw of 90 rotates (0,0,1) about up to (1,0,0).
                Vector3 froward = GetContext().transform.forward;
                if (GetContext().AIType != CharactorDataDefine.EACTORAITYPE.AI_BULLT  &&
                    staticData.MoveType != (int)AICharactorController.AICharactorControllerDefine.MoveType.MoveType_MasterDir_Follow && staticData.MoveType != (int)AICharactorController.AICharactorControllerDefine.MoveType.MoveType_MasterDireMaxDistance )
                {
                    froward = Quaternion.AngleAxis(GetContext().Skilltransform.rotation.eulerAngles.y, Vector3.up) * new Vector3(0, 0, 1);
                }
                base.transform.rotation = Quaternion.LookRotation(froward);
                // The cached rotation is kept equal to the transform's new rotation.
                this.m_Rotation = this.transform.rotation;
            }
            m_controllerMgr.OnAddToSecne(p);
            // The skill parameter is only replaced when the summon parameter carries one;
            // otherwise the current value stays.
            if (p.skillParam != null)
                m_param = p.skillParam;
            // 初始化监听
            TSingleton<LevelEventManager>.GetInstance().AddEventListener(LevelEventDefine.ELE_AIOBJECT_TARGET, _OnAIObjectSyc);
            return true;
        }

        public override void Reset()
        {
            TSingleton<LevelEventManager>.GetInstance().RemoveEventListener(LevelEventDefine.ELE_AIOBJECT_TARGET, _OnAIObjectSyc);
            // 重置管理器
            m_controllerMgr.Reset();
            base.Reset();
        }

        public override void Dispose(bool bShouldRecycle)
        {
            // 销毁管理器
            m_controllerMgr.Dispose(true);
            base.Dispose(false);
            if (bShouldRecycle)
                TPoolClass<ControllerAICharactor>.Recycle(this);
        }
        #endregion


        #region override
        public override T GetController<T>()
        {
            return m_controllerMgr.GetController<T>();
        }
        #endregion

        #region event
        /// <summary>
        /// Acts only on sync events whose role ID matches this instance. A finished state resets
        /// the object. A summon state sets Target only when the target is valid and alive, the move
        /// type targets a character, and the first-target rule is neither of the two index rules.
        /// </summary>
        void _OnAIObjectSyc(object sender, System.EventArgs e)
        {
            if (State == EAIObjectState.EAIOS_FINISHED) return;
            AIObjectTargetEvent oEvent = e as AIObjectTargetEvent;
            if (oEvent == null) return;
            if (oEvent.iAIRoleID != this.AIIntanceID) return;
            if (oEvent.iAIState == (int)EAIObjectState.EAIOS_FINISHED)
            {
                Reset();
                return;
            }
            else if (oEvent.iAIState == (int)EAIObjectState.EAIOS_SUMMON)
            {
                var target = DynamicCharactorMgr.GetInstance().FindCharactor(oEvent.iTargetID);
                // Returning here keeps the listener subscribed, so a later event can still supply
                // a usable target.
                if (!CharactorHelper.IsValid(target) || !target.Alive.Value)
                    return;
                if (staticData != null && staticData.MoveType == (int)AICharactorController.AICharactorControllerDefine.MoveType.MoveType_TargetCharactor)
                {
                    if (staticData.FristTargetRule != AICharactorData.FristFindTargetRule.MuaualIndex
                        && staticData.FristTargetRule != AICharactorData.FristFindTargetRule.HeroTargetEnemyIndex)
                    {
                        this.Target.Value = target;
                    }
                }    
            }
            // Any matched event that reaches this point unsubscribes the handler, so only one such
            // event is applied.
            TSingleton<LevelEventManager>.GetInstance().RemoveEventListener(LevelEventDefine.ELE_AIOBJECT_TARGET, _OnAIObjectSyc);
        }
        #endregion
    }
}
