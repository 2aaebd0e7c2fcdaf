using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using xGameEngine.Charactor;
using xGameUtility;
using selneRo;
using selneRo.Project.Assets.Scripts.LevelScript.Actor;
using selneRo.Project.Assets.Scripts.LevelScript.LevelConfig;
using xGameEngine.FX;
using xGameEngine.Audio;
using xGameData.Charactor;
using xGameData.Charactor.ConcreteCharactor.DynamicCharactor;
using xGameUtility.Generic.DataComponet;

using UnityEngine;
using React;
using UnityEngine.Events;
using xGameData.Skill;
using selneRo.Project.Assets.Scripts.DataManager.Combat;
using selneRo.Project.Assets.Scripts.LevelScript;
using selneRo.DataManager.CharCluster;
using selneRo.GameLogic.ConcreteCharactor;
using selneRo.GameLogic.ConcreteCharactor.BattleEffect;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteController.MoveController;
using xGameUtility.Helper;
using xGameEngine.GameObjectController.AnimationController;
using selneRo.Project.Assets.Scripts.GameLogic.Helper;
using xGameEngine.MemCache.GameObjectCachePool;
using selneRo.Project.Assets.Scripts.GameLogic.Skill;
using selneRo.Project.Assets.Scripts.LevelScript.LevelUtility;
using selneRo.Project.Assets.Scripts.GameLogic.Buff;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteController.FSMController;
using selneRo.Project.Assets.Scripts.GameLogic.Buff.Action.ConcreteBuff;
using selneRo.DataManager.HeroSkins;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteController.EffectController;
using selneRo.GameLogic.Others.SceneMgr;
using HeroSkillModel = selneRo.Project.Assets.Scripts.LevelScript.Actor.Actor.HeroSkillModel;
using HeroSkillModelPool = selneRo.Project.Assets.Scripts.LevelScript.Actor.Actor.HeroSkillModelPool;
using EACTORROLETYPE = xGameData.Charactor.CharactorDataDefine.EACTORROLETYPE;
using EACTORROLEMODE = xGameData.Charactor.CharactorDataDefine.EACTORROLEMODE;
using EACTORAITYPE = xGameData.Charactor.CharactorDataDefine.EACTORAITYPE;
using ActionFSM = selneRo.Project.Assets.Scripts.LevelScript.Actor.ActionFSM;
using REACTOR_TYPE = React.Reactor.ReactorType;

namespace selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor
{
	public class DynamicCharactor : xGameEngine.Charactor.Charactor, xGameUtility.IClear
	{
		public List<ActorAttributeInfo> attributeInfoList = new List<ActorAttributeInfo>();
		public Dictionary<int, int> actorAttributeInfo = new Dictionary<int, int>();

		public bool bFresState		= true;

		private const		string 				 Walk_1				 = "Walk_1";
		private const		string				 Walk_2				 = "Walk_2";

		private static		int					 iWalkLayer1		 = -2;
		private static		int					 iWalkLayer2		 = -2;

		private 			bool		m_bEnableGraphic    = true;

		public GameObject  m_Weapon1                        = null;
		public GameObject  m_Weapon2                        = null;
		public GameObject  m_Weapon3                        = null;

		public GameObject  m_MinimapObj                     = null;


		[NonSerialized] private 			MonoBehaviour shadow			= null;
	
		public List<GameObject>   m_lstDefParticle			= null;
		//保存刚体的状态以便恢复
		private 			bool		  m_bRecKineEnable		= false;
		private 			bool		  m_bRecGEnable			= false;
		private 			bool		  m_bRecPause			= false;

		public Dictionary<int, float> BuffOverTime = new Dictionary<int, float>();
		public TSimpleNotifier<AddShield> ShielD = new TSimpleNotifier<AddShield>(null);
		public TSimpleNotifier<int> ExposeTime = new TSimpleNotifier<int>(0);
		public TSimpleNotifier<bool> Alive = new TSimpleNotifier<bool>(true);
		public TSimpleNotifier<int> ReliveCD = new TSimpleNotifier<int>(0);
		public TSimpleNotifier<int> SkillPoint = new TSimpleNotifier<int>(0);
		public TSimpleNotifier<bool> MoveControl = new TSimpleNotifier<bool>(false);
		public TSimpleNotifier<bool> NormalAttackCD = new TSimpleNotifier<bool>(false);
		public bool normalAttackControl = true;
		public TSimpleNotifier<int> mVisibleMask = new TSimpleNotifier<int>(0);
		public TSimpleNotifier<bool> mEnableRenderer = new TSimpleNotifier<bool>(true);
		public TSimpleNotifier<int> VisibleGrassMask = new TSimpleNotifier<int>(0);
		public TSimpleNotifier<int> InVisibleMask = new TSimpleNotifier<int>(255);
		public TSimpleNotifier<bool> DissappearFlag = new TSimpleNotifier<bool>(false);
		public SimpleNotifier LockedCount = new SimpleNotifier(0);
		public float MaxLife = 1f;
		public TSimpleNotifier<int> AnimationIndex = new TSimpleNotifier<int>(0);

		private 			Dictionary<String, Transform>					m_dicUserTransform			= new Dictionary<string, Transform>();
		private 			TControllerManager<DynamicCharactor>			m_controllerMgr				= new TControllerManager<DynamicCharactor>();
		private 			TControllerManager<DynamicCharactor>			m_NoSkipcontrollerMgr		= new TControllerManager<DynamicCharactor>();
		private				PathFindingMoveController					    m_moveController			= null;
		private 			Dictionary<int, List<DecoratorTime>> 			m_dicDatas					= new Dictionary<int, List<DecoratorTime>>();
		private 			DecorateDataGroup								m_dynamicData				= null;
		private 			DecorateDataGroup								m_extraData					= null;
		private 			List<TSimpleNotifier<bool>>						m_dicState					= null;
		private 			List<UnityAction<int>>							m_skillbarchangelistener	= new List<UnityAction<int>>();
		protected			List<int>										m_childidList				= new List<int>();
		protected 			List<SkillShield>								m_sheildlist				= new List<SkillShield>();
		protected 			List<SkillShield>								m_removesheildlist			= new List<SkillShield>();
		protected 			List<SkillShield>								m_addsheildlist				= new List<SkillShield>();
		private 			DynamicCharactorEffectData						m_beffectdata				= null;
		private 			List<HeroSkillModel>							m_Skills					= new List<HeroSkillModel>();

		private 			BuffActionMgr									m_BufMgr					= null;

		private				Vector3											m_initRotation				= new Vector3();
		private				Vector3											m_spawnPos					= new Vector3();
		private				Vector3											m_destPos					= new Vector3(-1000, 0, 0);

		//返回复活位置
		public int m_iSpawnPt = 0;
		public int m_iRespawnPt = 0;

		public bool InitiativeChangeTarget = false;		//是否主动改变目标	走向被攻击的人

		public float      SoliderControllerTime          = 0;
		
		public   bool   IsReliving = false;

		public   bool   IsDeadDelay = false;

		public      TSimpleNotifier<DynamicCharactor>					                m_CurrentEnemy				= new TSimpleNotifier<DynamicCharactor>(null);
		public		TSimpleNotifier<DynamicCharactor>									m_CurrentScapegoat			= new TSimpleNotifier<DynamicCharactor>(null);
		public		TSimpleNotifier<DynamicCharactor>									m_CurrentTransmits			= new TSimpleNotifier<DynamicCharactor>(null);

		public static		Type[]													DynamicCharactorTypes		= new Type[] { typeof(DynamicCharactor) };
		public 				Dictionary<int, int>									m_SkillEnemy				= new Dictionary<int, int>();

		private 			BasicAnimationController								m_animController			= null;
		private				List<int>												m_listStandVoice			= new List<int>();
		private				List<int>												m_listMoveVoice				= new List<int>();
		private				int														m_standVoiceIndex			= 0;
		private				int														m_moveVoiceIndex			= 0;
		private				int														m_appearVoice				= 0;
		private				int														m_killVoice					= 0;

		private				int														m_iFrameSkipped				= 0;		///帧跳过

		private				float													m_fTimeElapse				= 0;

		private				bool													m_Collision					= false;
		private				float													m_life						= 0;
		private				bool													m_DeadExpose				= false;
		private				int														m_way						= 0;
		private				int														m_commonEffect				= -1;

		private				DynamicCharSceneObjInNode								m_objInSceneNode			= new DynamicCharSceneObjInNode();
		private				Vector2													m_vLastSceneNodeCheck		= new Vector2(1.7014117e+38f, 1.7014117e+38f);
		private				Vector2													m_vCurLastSceneNodeCheck	= new Vector2(0, 0);

		private				List<xGameEngine.FX.FXActor>							m_lstFX						= new List<xGameEngine.FX.FXActor>();

		private				Vector3													m_vLogicPos					= new Vector3();
		private				bool													m_bValidLogicPos			= false;

		//是否是简化阴影----------------------------------------------
		private				bool													m_bSimpleShadow = true;

		public DynamicCharactor()
		{

		}

		public void SetActorAttribute(ActorAttributeInfo list)
		{
			if ( !actorAttributeInfo.ContainsKey(list.id) )
			{
				actorAttributeInfo.Add(list.id,list.attributteNum);
			}else
			{
				actorAttributeInfo[list.id] = list.attributteNum;
			}
		}

		public void SetActorAttributeAll( List<ActorAttributeInfo> list)
		{
			attributeInfoList.Clear();
			for( int i=0; i<list.Count; ++i )
			{
				attributeInfoList.Add(list[i]);	
			}
		}

		public DynamicCharactorData staticData
		{ 
			get 
			{
                return (DynamicCharactorData)m_staticData;
			} 
		}

		public void RotateToPosistion(Vector3 targetPos)
		{
			CharactorHelper.RotateToPosistion(this, targetPos);
		}

		public float  GetCharactorAttackRange()
		{
			return CharactorHelper.GetCharactorAttackRange(this);
		}
		public float  GetCharactorAttackRange(float  modifyRate)
		{
			return CharactorHelper.GetCharactorAttackRange(this, modifyRate);
		}

		public void DisableDefParticle()
		{
			if (null == m_lstDefParticle)
				return;
			for (int i = 0; i < m_lstDefParticle.Count; ++ i)
			{
				if (m_lstDefParticle[i] != null)
				{
					m_lstDefParticle[i].SetActive(false);
				}
			}
		}

		public void Init(DynamicCharactorInitInfo info)
		{
            Alive.setDefault(true);
			setParam(info.staticData, info.gameObject, info.gameObject, info.gameObjectPool);
			normalAttackControl = true;
			ThinkLevel = info.ThinkLevel;
			DissappearFlag.Value = false;
			m_controllerMgr.Context = this;
			m_NoSkipcontrollerMgr.Context = this;
			m_dynamicData = info.dynamicData;
			m_extraData = info.extraData;
			m_dicState = info.dicState;
			m_initRotation = info.initRotate;
			m_spawnPos = info.spawnPos;
			m_destPos = info.destPos;
			InstanceID = info.InstanceID;
			OwnerID = InstanceID;
			transform.rotation = Quaternion.identity;
			transform.Rotate(m_initRotation);
			RotateMove(transform.rotation, true);
			transform.position = m_spawnPos;
			m_bValidLogicPos = false;
			RoleMode = EACTORROLEMODE.Mode_Normal;
			Skilltransform = TPoolClass<SkillEffectTransform>.AutoCreate();
			Skilltransform.position = Vector3.zero;
			Skilltransform.rotation = Quaternion.identity;
			if( ShielD.Value == null ) 
			{
				ShielD.Value = new AddShield();
			}else 
			{
				ShielD.Value.Reset();
			}
			HideAeraInstanceID = -1;
			ShaderColorMask = 0;
			IsReliving = false;
			IsDeadDelay = false;
			TeamID = info.TeamId;
			SkinID = info.skinId;
			m_animController = info.gameObject.GetComponent<BasicAnimationController>();
			AnimationIndex.Value = 0;

			_InitSkills();
			_InitEffect();
			_InitVoice();
			_CheckData();

			m_objInSceneNode.m_char = this;
			SyncReliveCD = 0;
			m_vLastSceneNodeCheck = new Vector2(1.7014117e+38f, 1.7014117e+38f);

		}
	 
		public int ThinkLevel { get; set; }

		public bool ignoreThink {
			get {
				if(LevelInfoManager.GetInstance().m_bObserverMode)
					return false;
				return ThinkLevel > 0 && !CVisible && !EnableGraphic;
			}
		}

		public static void ActivePaticleSystem(GameObject go, bool bActive)
		{
			if (go != null)
			{
				Component[] cs = go.GetComponentsInChildren(typeof(ParticleSystem), true);
				if (cs != null)
				{
					foreach (Component c in cs)
					{
						((ParticleSystem)c).active = bActive;						
					}
				}
				go.active = bActive;
			}
		}

		public int ClusterID {get; set;}
		public int DeGreeID {get; set;}

		public int RoadID {get; set;}
		public int SpawnPointID
		{
			get;
			set;
		}

		public int SpawnPoint 
		{
			get ;
			set;
		}

		public int ReSpawnPoint
		{
			get ;
			set;
		}

		public int BornType
		{
			get;
			set;
		}


		//复活点
		public Vector3 RespawnPostion
		{ 
			get;
			set;
		}

		//出生点----
		public Vector3 SpawnPostion
		{
			get;
			set;
		}

		public int MasterID
		{
			get;
			set;
		}

		public ReleaseSkillController SkillController
		{
			get;
			set;
		}

		public int Way
		{
			get { return m_way; }
			set { m_way = value; }
		}

		protected override void onCVisible(bool bCVisible)
		{
			if (gameObject != null)
			{
				if (gameObject.audio != null)
					gameObject.audio.enabled = bCVisible;
				if (shadow != null)
				{
					shadow.enabled = bCVisible;
				}
				else
				{
					shadow = gameObject.GetComponent("FS_ShadowSimple") as MonoBehaviour;
					if (shadow != null)
						shadow.enabled = bCVisible;
				}
				if (m_Weapon1 != null)
					m_Weapon1.SetActive(bCVisible);
				if (m_Weapon2 != null)
					m_Weapon2.SetActive(bCVisible);
				if (m_Weapon3 != null)
					m_Weapon3.SetActive(bCVisible);
			}
			m_controllerMgr.onCVisible(bCVisible);
			m_NoSkipcontrollerMgr.onCVisible(bCVisible);
		}

		//出生点位置
		private void SetCluster()
		{
            if (CombatDataRemoteManager.GetInstance().MapMode != CombatMapMode.NEWTESTMAP &&
                CombatDataRemoteManager.GetInstance().MapMode != CombatMapMode.WALL &&
                CombatDataRemoteManager.GetInstance().MapMode != CombatMapMode.CUTSCENE)
		    {
			    ClusterID = -1;
				return ;
			}

			ClusterID = CharClusterDataMgr.GetInstance().GetCluID(staticData.RoleID, SpawnPointID);
			if (ClusterID < 1)
				return;
			ClusterCharactorMgr.GetInstance().AddClusterActor(ClusterID, InstanceID);
		}

		private void SetDeGree()
		{
            if (CombatDataRemoteManager.GetInstance().MapMode != CombatMapMode.NEWTESTMAP &&
                CombatDataRemoteManager.GetInstance().MapMode != CombatMapMode.WALL &&
                CombatDataRemoteManager.GetInstance().MapMode != CombatMapMode.CUTSCENE)
			{
				DeGreeID = -1;
				return;
			}
			DeGreeID = CharClusterDataMgr.GetInstance().GetDegree(staticData.RoleID, TeamID);

		    RoadID = CharClusterDataMgr.GetInstance().GetRoadID(staticData.RoleID, TeamID);
		}

		public void Pause(bool bPause)
		{
			if (gameObject == null)
				return;
			if (bPause)
			{
				if (!m_bRecPause)
				{
					if ( gameObject.rigidbody != null)
					{
						m_bRecKineEnable = gameObject.rigidbody.isKinematic;
						m_bRecGEnable = gameObject.rigidbody.useGravity;
						gameObject.rigidbody.isKinematic = false;
						gameObject.rigidbody.useGravity = false;
						gameObject.rigidbody.velocity = Vector3.zero;
					}
					else
					{
						m_bRecKineEnable = false;
						m_bRecGEnable = false;
					}
				}
			}
			else if (m_bRecPause && gameObject.rigidbody != null)
			{
				if (m_bRecKineEnable)
					gameObject.rigidbody.isKinematic = true;
				if (m_bRecGEnable)
					gameObject.rigidbody.useGravity = true;
			}
			m_bRecPause = bPause;
		}

		public bool IsSkipMode()
		{
			return m_iFrameSkipped > 0;
		}

		public void UpdateSkip(float fTime, float fElapseTime)
		{
			m_fTimeElapse += fElapseTime;
			m_iFrameSkipped ++;
			m_NoSkipcontrollerMgr.Update(fElapseTime);
			base.UpdateMove(fElapseTime);
		} 

		public bool CaculateNeedFrameSkip(float fTime, float fElapseTime, float fPriorty)
		{
			int fSkip = (int)(((1 - fPriorty) * SceneMgr.GetInstance().m_iFrameSkip + 1) * 0.016f / fElapseTime);
			fSkip -= m_iFrameSkipped;
			return fSkip > 0;
		}

		public override void Update(float fTime, float fElapseTime)
		{
			m_iFrameSkipped = 0;
			m_fTimeElapse += fElapseTime;
			m_life -= m_fTimeElapse;
			if (m_dicDatas.Count > 0)
			{
				Dictionary<int, List<DecoratorTime>>.Enumerator e = m_dicDatas.GetEnumerator();
				while (e.MoveNext())
				{
					KeyValuePair<int, List<DecoratorTime>> d = e.Current;
					for (int i = 0; i < d.Value.Count; i ++)
					{
						if (d.Value[i] == null)
							continue;
						d.Value[i].Update(m_fTimeElapse);
						if (!d.Value[i].Enable)
							RemoveDecorate(d.Key, d.Value[i]);
					}
				}
			}

			m_NoSkipcontrollerMgr.Update(fElapseTime);
			m_controllerMgr.Update(m_fTimeElapse);
			BuffMgr.Update(m_fTimeElapse);

			//技能都在这里update了
			for (int i = 0; i < m_Skills.Count; i ++)
			{
				m_Skills[i].Update(m_fTimeElapse);
			}

			SoliderControllerTime = Mathf.Max(SoliderControllerTime - m_fTimeElapse, 0);

			FixUpdate(fTime, m_fTimeElapse);
			if (BEffectData != null)
				BEffectData.Update(m_fTimeElapse);
			m_fTimeElapse = 0;

		    UpdataSheild();
			base.Update(fTime, m_fTimeElapse);
			base.UpdateMove(fElapseTime);
		}
		
		public float CaculatePriority(float fTime, float fElapseTime)
		{
			if (!Enable)
			{
				m_bEnableGraphic = false;
				return -1;
			}
			if (transform == null)
				return -1;
			//同一桢中只有一次情况会进入此if，满足参数为最接近相机中心的英雄节点，开销巨大
			DynamicCharSceneObjInNode sceneobj = null;
			if( m_iFrameSkipped == 0 )
			{
				sceneobj = m_objInSceneNode;
			}

			Vector3 logicposition;
			GetLogicPosition(out logicposition);
			m_vCurLastSceneNodeCheck.Set(logicposition.x, logicposition.z);
			Vector2 diff = m_vLastSceneNodeCheck - m_vCurLastSceneNodeCheck;
			float score = 0;
			float delta = selneRo.GameLogic.Others.SceneMgr.SceneMgr.GetInstance().GetStep() * 0.5f;
			if (sceneobj == null || Mathf.Abs(diff.x) > delta || Mathf.Abs(diff.y) > delta) 
			{
				
				score = selneRo.GameLogic.Others.SceneMgr.SceneMgr.GetInstance().GetPriority(m_vCurLastSceneNodeCheck, sceneobj);
				if( score > 0 && sceneobj != null)
				{
					m_vLastSceneNodeCheck = m_vCurLastSceneNodeCheck;
				}
			}else
			{
				score = selneRo.GameLogic.Others.SceneMgr.SceneMgr.GetInstance().GetPriority(m_vCurLastSceneNodeCheck, null);
			}
            if(CombatDataRemoteManager.GetInstance().comBatModel == CombatModel.PVE){
                EnableGraphic = true;
                return 1;
            }

			if (InstanceID == LevelInfoManager.GetInstance().GetMainHeroMasterID())
			{
				EnableGraphic = true;
				return 1;
			}
            if (staticData.RoleType == EACTORROLETYPE.Role_Monster || staticData.RoleType == EACTORROLETYPE.Role_Solider || staticData.RoleType == EACTORROLETYPE.Role_Tower)
            {
                EnableGraphic = true;
            }else 
            {
                if (score >= 0.8 || score < 0f)
                {
                    EnableGraphic = true;
                }
                else
                {
                    EnableGraphic = false;
                }   
            }
            return score;
		}

		public bool EnableGraphic
		{
			get
			{
				return m_bEnableGraphic;
			}
			set
			{
				if (m_bEnableGraphic != value)
				{
					m_bEnableGraphic = value;
					CharactorRendererController rendererController = GetController<CharactorRendererController>();
					if (rendererController != null)
						rendererController.UpdateVisible(true);
				}
			}
		}

        //计算护盾
        protected void UpdataSheild() 
        {
            for(int i=0;i<m_addsheildlist.Count;i++)
            {
                if( m_addsheildlist[i] == null )
                    continue;
                if( m_sheildlist.Contains(m_addsheildlist[i]) )
                    continue;
                    m_sheildlist.Add(m_addsheildlist[i]);
            }
            m_addsheildlist.Clear();
            for( int i=0;i<m_removesheildlist.Count;i++ )
            {
                if( m_removesheildlist[i] == null )
                    continue;
                if( !m_sheildlist.Contains(m_removesheildlist[i]) )
                    continue;
                m_sheildlist.Remove(m_removesheildlist[i]);
            }
            m_removesheildlist.Clear();
        }

		public override void FixUpdate(float fTime, float fElapseTime)
		{
			if (!Enable)
				return;

			if (AttackOthersCoolDown > 0)
			{
				AttackOthersCoolDown -= fElapseTime;
			}

			if (!ignoreThink)
			{
				m_controllerMgr.FixedUpdate(fElapseTime);
			}
			
			m_NoSkipcontrollerMgr.FixedUpdate(fElapseTime);
		}

		public override bool OnAddToSecne(object[] paramters)
		{
			SetCluster();
			SetDeGree();
			Enable = true;
			m_controllerMgr.Enable = true;
			m_NoSkipcontrollerMgr.Enable = true;
			m_bEnableGraphic = false;
			EnableGraphic = true;

			if( CombatDataRemoteManager.GetInstance().comBatModel == CombatModel.PVP )
			{

			}

			for( int i=0;i<m_Skills.Count;i++ )
			{
				if( m_Skills[i].Model != null )
				{
					m_Skills[i].level.Value = m_Skills[i].Model.BasicLevel;
					UseHeroSkillHelper.RequestLevelPassiveSkill(staticData.PositiveSkill, this);
				}
			}

			return true;
		}

		public void InitPassiveSkill()
		{
			if ( m_Skills == null )
				return;
			for( int i=0;i<m_Skills.Count;i++ )
			{
				if( m_Skills[i].Model != null )
				{
					m_Skills[i].level.Value = m_Skills[i].Model.BasicLevel;
					UseHeroSkillHelper.RequestLevelPassiveSkill(staticData.PositiveSkill, this);
				}
			}
		}

		public void Clear()
		{
			
		}

		private void disposechild()
		{
			m_childidList.Clear();
			if (OwnerID == InstanceID)
				return;
			DynamicCharactor ac = DynamicCharactorMgr.GetInstance().FindCharactor(OwnerID);
			if (ac != null)
				ac.RemoveChildID(InstanceID);

		}


		public override void Dispose(bool bShouldRecycle)
		{
			m_moveController = null;
			m_dicUserTransform.Clear();
			disposechild();
			m_sheildlist.Clear();
            m_removesheildlist.Clear();
            m_addsheildlist.Clear();
            m_SkillEnemy.Clear();
			int i = 0;
			for (i = 0; i < m_Skills.Count; i ++)
			{
				TPoolClass<HeroSkillModel>.Recycle(m_Skills[i]);
			}
			if (m_BufMgr != null)
			{
				m_BufMgr.Dispose();
			}
			m_Skills.Clear();
			
			if (m_beffectdata != null)
				m_beffectdata.Dispose();
			ResetCommon();

			if (gameObject != null)
			{
				resetReactor(gameObject);
			}

			m_controllerMgr.Dispose(true);
			m_NoSkipcontrollerMgr.Dispose(true);

			if (m_dynamicData != null)
			{
				m_dynamicData.Dispose();
				TPoolClass<DecorateDataGroup>.Recycle(m_dynamicData);
				m_dynamicData = null;
			}
			if (m_extraData != null)
			{
				m_extraData.Dispose();
				TPoolClass<DecorateDataGroup>.Recycle(m_extraData);
				m_extraData = null;
			}

			TPoolClass<SkillEffectTransform>.Recycle(Skilltransform);

			if (m_animController != null)
			{
				m_animController.ClearAllCallbacks();
				m_animController = null;
			}

			if (m_dicState.Count > 0)
			{
				for (i = 0; i < m_dicState.Count; i ++)
				{
					m_dicState[i].Clear();
				}
				m_dicState.Clear();
			}
			m_dicDatas.Clear();

			if (m_Weapon1 != null)
			{
				TSingleton<GameObjectCacheMgr>.GetInstance().RecycleObject(m_Weapon1);
				m_Weapon1 = null;
			}
			if (m_Weapon2 != null)
			{
				TSingleton<GameObjectCacheMgr>.GetInstance().RecycleObject(m_Weapon2);
				m_Weapon2 = null;
			}
			if (m_Weapon3 != null)
			{
				TSingleton<GameObjectCacheMgr>.GetInstance().RecycleObject(m_Weapon3);
				m_Weapon3 = null;
			}
			
			m_objInSceneNode.Remove();
			
			ClearFX();
			m_Collision = false;
			m_life = 0;
			m_DeadExpose = false;
			m_vLogicPos = new Vector3();
			m_bValidLogicPos = false;
			m_bSimpleShadow = true;
			m_way = 0;
			m_commonEffect = -1;
			if( m_MinimapObj != null )
			{
				TSingleton<GameObjectCacheMgr>.GetInstance().RecycleObject(m_MinimapObj);
				m_MinimapObj = null;
			}
			shadow				= null;
			base.Dispose(false);
			TPoolClass<DynamicCharactor>.Recycle(this);
		}


        public void ResetCommon() 
        {
            m_CurrentEnemy.Clear();
			m_CurrentScapegoat.Clear();
			m_CurrentTransmits.Clear();
            if( ShielD.Value != null ) 
            {
                ShielD.Value.Reset();
            }
            ShielD.Clear();
			ExposeTime.Clear();
			AnimationIndex.Clear();
			Alive.Clear();
			ReliveCD.Clear();
			SkillPoint.Clear();
			MoveControl.Clear();
			mVisibleMask.Clear();
			mVisibleMask.Value = 0;
			mEnableRenderer.Clear();
			VisibleGrassMask.Clear();
			VisibleGrassMask.Value = 0;
			InVisibleMask.Clear();
			InVisibleMask.Value = 255;
			DissappearFlag.Clear();
			DissappearFlag.Value = false;
			LockedCount.Clear();
			LockedCount.ValueInt = 0;
        }

		//重用
		public override void Reset()
		{
			ResetCommon();
			transform.rotation = Quaternion.identity;
			transform.Rotate(m_initRotation);
			RotateMove(transform.rotation, true);
			transform.position = m_spawnPos;
			HideAeraInstanceID = -1;
			m_controllerMgr.Reset();
			m_NoSkipcontrollerMgr.Reset();
			for (int i = 0; i < m_Skills.Count; i ++)
			{
				m_Skills[i].Reset();
				m_Skills[i].level.Value = m_Skills[i].Model.BasicLevel;
			}
			DynamicCharactorDataHelper.ResetStateGroup(this);
			if (gameObject != null)
			{
				gameObject.SetActive(true);
				Reactor reactor = gameObject.GetComponent<Reactor>();
				if (reactor != null)
				{
					reactor.enabled = true;
				}
			}
		}


		private static void resetReactor(GameObject gameObject)
		{
			Reactor[] rs = gameObject.GetComponents<Reactor>();

			for (int i = 0; i < rs.Length; ++i)
			{
				if (rs[i].type == REACTOR_TYPE.RIGID)
				{
					rs[i].RestBehaviour(false);
					rs[i].reactable = null;
					break;
				}
			}
		}

		private static void removeFromScene(GameObject gameObject)
		{
			if (null == gameObject)
				return;
			gameObject.SetActive(false);
			Reactor reactor = gameObject.GetComponent<Reactor>();
			if (reactor != null)
			{
				reactor.enabled = false;
			}
		}

		public override int CompareTo(object obj)
		{
			if (obj is DynamicCharactor)
			{
				DynamicCharactor entity = obj as DynamicCharactor;
				return entity.InstanceID == InstanceID ? 0 : 1;
			}

			return 1;
		}
		
		public override void OnRemoveFromScene(object[] paramters)
		{
			removeFromScene(gameObject);
		}


		public bool SetBuffOverTime(int BuffID,float time)
		{
			lock (BuffOverTime)
			{
				if( BuffOverTime.ContainsKey(BuffID))
				{
					BuffOverTime[BuffID] = time;
				}else
				{
					BuffOverTime.Add(BuffID,time);
				}
			}
			return true;
		}



		
		public float GetBuffOverTime(int BuffID)
		{
			lock (BuffOverTime)
			{
				if( BuffOverTime.ContainsKey(BuffID))
				{
					return BuffOverTime[BuffID];
				}
			}
			return -1;
		}


		/************************/
		/*   动态数据接口       
		/************************/
		public bool AddController(IController<DynamicCharactor> controller, bool bNoSkip = false)
		{
			if (bNoSkip)
			{
				if (!m_NoSkipcontrollerMgr.AddController(controller))
				{
					return false;
				}
			}
			else
			{
				if (!m_controllerMgr.AddController(controller))
				{
					return false;
				}
			}
			return true;
		}
		
		public void SetPFMoveController(PathFindingMoveController moveController)
		{
			m_moveController = moveController;	
		}

		public void OnInputControllEvent(object sender, EventArgs param)
		{
			if(m_moveController==null) return;
			m_moveController._OnInputControllEvent(sender,param);
		}

		public T GetController<T>() where T : class, IController<DynamicCharactor>
		{
			T controller = m_controllerMgr.GetController<T>();
			if (controller != null)
			{
				return controller;
			}
			return m_NoSkipcontrollerMgr.GetController<T>();
		}

		/***********************************
		 *   状态
		 ***********************************/
		public bool GetState(int type, out bool result)
		{
			TSimpleNotifier<bool> notifier = _FindStateController(type);
			if (null == notifier)
			{
				result = false;
				return false;
			}
			result = notifier.Value;
			return true;
		}

		public bool SetState(int type, bool state = true)
		{
			TSimpleNotifier<bool> notifier = _FindStateController(type);
			if (null == notifier)
				return false;
			notifier.Value = state;
			return true;
		}

		public bool GetState(uint type, out bool result) { return GetState((int)type, out result); }


		public bool AddStateChangeListener(int type, UnityAction<bool, bool> listener)
		{
			TSimpleNotifier<bool> notifier = _FindStateController(type);
			if (null == notifier)
				return false;
			notifier.AddListener(listener);
			return true;
		}

		public void RemoveStateChangeListener(int type, UnityAction<bool, bool> listener)
		{
			TSimpleNotifier<bool> notifier = _FindStateController(type);
			if (null == notifier)
				return;
			notifier.RemoveListener(listener);
		}

		public HeroSkillModel GetSkillModelBySkillID(int iSkillID)
		{
			for (int i = 0; i < m_Skills.Count; i ++)
			{
				if (m_Skills[i].ID == iSkillID)
					return m_Skills[i];
			}
			return null;
		}


		public HeroSkillModel GetSkillModelByIndex(int Index)
		{
			for (int i = 0; i < m_Skills.Count; i ++)
			{
				if (m_Skills[i].index == Index)
					return m_Skills[i];
			}
			return null;
		}

		public IList<HeroSkillModel> GetSkillModelList()
		{
			return m_Skills.AsReadOnly();
		}

		public void AddTargetChangeListener(UnityAction<DynamicCharactor, DynamicCharactor> listener)
		{
			m_CurrentEnemy.AddListener(listener);
		}
		
		public void RemovetargetChangeListener(UnityAction<DynamicCharactor, DynamicCharactor> listener)
		{
			m_CurrentEnemy.RemoveListener(listener);
		}

		//主动设置
		public bool ChangeCurrentEnemy(DynamicCharactor charactor,bool bFource = true,bool changetarget = false)
		{
			bool bIsActive = false;

			if (!bFource)
			{
				bIsActive = false;
				//英雄不主动切换目标
				if(GetState(3024, out bIsActive)
				   && bIsActive)
				{
					if( charactor != null )
					{
						charactor.GetState(3025, out bIsActive);	
						if( ( !bIsActive ) || charactor.DissappearFlag.Value )
						{
							return false;
						}
					}

					//重新切换目标的时候，为原先索引的目标减少被索引的次数
					DynamicCharactor lastEnemy = m_CurrentEnemy.Value;
					m_CurrentEnemy.Value = charactor;

					if(staticData.RoleType == EACTORROLETYPE.Role_Hero)
					{
						if(null != lastEnemy && null != lastEnemy.staticData && lastEnemy.staticData.RoleType == EACTORROLETYPE.Role_Hero)
						{
							//减少被索引的次数
							lastEnemy.LockedCount.ValueInt = lastEnemy.LockedCount.ValueInt - 1;
						}
						
						if(null != charactor && null != charactor.staticData && charactor.staticData.RoleType == EACTORROLETYPE.Role_Hero)
						{
							//增加被索引的次数
							charactor.LockedCount.ValueInt = charactor.LockedCount.ValueInt + 1;
						}
					}
					
					this.InitiativeChangeTarget = changetarget;
					return true;
				}
				
				return false;
			}
			
			//装备套装说要强制改变攻击逻辑
			if( charactor != null )
			{
				this.InitiativeChangeTarget = changetarget;
			}

			//重新切换目标的时候，为原先索引的目标减少被索引的次数
			DynamicCharactor lastEnemy2 = m_CurrentEnemy.Value;
			m_CurrentEnemy.Value = charactor;

			if(staticData.RoleType == EACTORROLETYPE.Role_Hero)
			{
				if(null != lastEnemy2 && null != lastEnemy2.staticData && lastEnemy2.staticData.RoleType == EACTORROLETYPE.Role_Hero)
				{
					//减少被索引的次数
					lastEnemy2.LockedCount.ValueInt = lastEnemy2.LockedCount.ValueInt - 1;
				}
				
				if(null != charactor && null != charactor.staticData && charactor.staticData.RoleType == EACTORROLETYPE.Role_Hero)
				{
					//增加被索引的次数
					charactor.LockedCount.ValueInt = charactor.LockedCount.ValueInt + 1;
				}
			}
			
			return true;
		}


		public bool AddDecorate(int type, DecoratorTime decorate)
		{
			if (decorate == null)
				return false;
			if (!m_dicDatas.ContainsKey(type))
			{
				List<DecoratorTime> data = new List<DecoratorTime>();
				data.Add(decorate);
				DynamicData.AddDataDecorate(type, decorate.decorator);
				m_dicDatas.Add(type, data);
			}
			else if (!m_dicDatas[type].Contains(decorate))
			{
				if (DynamicData.AddDataDecorate(type, decorate.decorator))
				{
					m_dicDatas[type].Add(decorate);
				}
			}
			return true;
		}

		public bool SetDecorateTime(int type, DecoratorTime decorate, float time)
		{
			if (decorate == null)
				return false;
			if (!m_dicDatas.ContainsKey(type))
				return false;
			if (!m_dicDatas[type].Contains(decorate))
				return false;
			decorate.LoopTime = time;
			return true;
		}

		public bool RemoveDecorate(int type, DecoratorTime decorate)
		{
			if (decorate == null)
				return false;
			if (!m_dicDatas.ContainsKey(type))
				return false;
			if (!m_dicDatas[type].Contains(decorate))
				return false;
			lock (m_dicDatas[type])
			{
				m_dicDatas[type].Remove(decorate);
			}
			return DynamicData.RemoveDataDecorate(type, decorate.decorator);
		}

        public DecorateDataGroup DynamicData
        {
            get
            {
                    return m_dynamicData;
            }
        }

		public Vector3 RespawnPos {
			get {return m_spawnPos;}
		}
		public Vector3 InitRotation
		{
			get {return m_initRotation;}
		}

		public Vector3 DestPos
		{
			get{return m_destPos;}
		}

		public BuffActionMgr BuffMgr
		{
			get
			{
				if( m_BufMgr == null )
				{
					m_BufMgr = new BuffActionMgr(this);
				}
				return m_BufMgr;
			}
			
			set
			{
				m_BufMgr = value;
			}
		}

		public DecorateDataGroup ExtraData
		{
			get
			{
				return  m_extraData;
			}
		}

		public List<SkillShield>  SheildList
		{
			get
			{
				return m_sheildlist;
			}
		}

		public int TeamID
		{
			get;
			set;
		}

		public int SkinID
		{
			get;
			set;
		}

		public int OwnerID
		{
			get;
			set;
		}

		public List<int> ChildIDList
		{
			get
			{
				return m_childidList;
			}
		}


		public void EnablePhy(bool b)
		{
			EnableGravity(b);
		}

		public EACTORAITYPE AIType { get; set; }
		
		public EACTORROLEMODE RoleMode { get; set; }

		public void AddChildID(int intanceid)
		{
			if (m_childidList == null) return;
			if (m_childidList.Contains(intanceid)) return;
			m_childidList.Add(intanceid);
		}

		public void RemoveChildID(int intanceid)
		{
			if (m_childidList == null) return;
			if (!m_childidList.Contains(intanceid)) return;
			m_childidList.Remove(intanceid);
		}

		public void SetRoleRespwanPos(Vector3 pos)
		{
			m_spawnPos = pos;
		}

		/// <summary>
		/// 多目标技能
		/// </summary>
		public DynamicCharactor GetSkillEnemy(int skillid)
		{
			if (m_SkillEnemy == null || !m_SkillEnemy.ContainsKey(skillid)) return null;
			return DynamicCharactorMgr.GetInstance().FindCharactor(m_SkillEnemy[skillid]);
		}

		public void ClearSkillEnemy()
		{
			if (m_SkillEnemy == null) return;
			m_SkillEnemy.Clear();
		}

		public void SetSkillEmeny(int skillid, int intanceid)
		{
			if (m_SkillEnemy == null)
				m_SkillEnemy = new Dictionary<int, int>();
			if (m_SkillEnemy.ContainsKey(skillid))
				m_SkillEnemy[skillid] = intanceid;
			else
				m_SkillEnemy.Add(skillid, intanceid);
		}

		public void InitAnimChildController(GameObject animobj)
		{
			if (null == animobj)
				return;
			BasicAnimationController c = animobj.GetComponent<BasicAnimationController>();
			if (null == c || null == m_animController)
				return;
			m_animController.InitChildAnim(c);
		}

		public DynamicCharactor  CurrentEnemy
		{
			get
			{
				if (m_CurrentEnemy.Value != null && m_CurrentEnemy.Value.Alive.Value)
				{
					return m_CurrentEnemy.Value;
				}
				return null;
				
			}
		}

		public DynamicCharactor  CurrentScapegoat
		{
			get
			{
				if (m_CurrentScapegoat.Value != null && m_CurrentScapegoat.Value.Alive.Value)
				{
					return m_CurrentScapegoat.Value;
				}
				return null;
				
			}
			set
			{
				m_CurrentScapegoat.Value = value;
			}
		}

		public DynamicCharactor  CurrentTransmits
		{
			get
			{
				if (m_CurrentTransmits.Value != null && m_CurrentTransmits.Value.Alive.Value)
				{
					return m_CurrentTransmits.Value;
				}
				return null;			
			}
			set
			{
				m_CurrentTransmits.Value = value;
			}
		}


		public DynamicCharactorCombatData CombateData
		{
			get;
			set;
		}

		public int VisibleMask
		{
			get
			{
				//开了fog才有隐身效果
				if (SceneMgr.FogValid())
				{
					return mVisibleMask.Value & InVisibleMask.Value;
				}
				else
				{
					return (mVisibleMask.Value & ~4 & InVisibleMask.Value);
				}
			}
			set
			{
				mVisibleMask.Value = value;
			}
		}
		
		/// <summary>
		/// 隐身区id保存
		/// </summary>
		public int HideAeraInstanceID { get; set; }

		public float AttackOthersCoolDown { get; set; }
		

		public float Life
		{
			get
			{
				return m_life;
			}
			set
			{
				m_life = value;
			}
		}
		public int ShaderColorMask { get; set; }

		public SkillEffectTransform Skilltransform { get; set; }
		
		public BasicAnimationController animation
		{
			get
			{
				bool result;
				if (GetState(3026, out result))
				{
					if (result)
					{
						return m_animController;
					}
				}
				return null;
			}
		}
		
		public BasicAnimationController curanimation
		{
			get
			{
				return m_animController;
			}
		}

		public selneRo.GameLogic.ConcreteCharactor.BattleEffect.DynamicCharactorEffectData BEffectData
		{
			get
			{
				return m_beffectdata;
			}
			set
			{
				m_beffectdata = value;
			}
		}
		
		public bool Collision
		{
			get
			{
				return m_Collision;
			}
			set
			{
				m_Collision = value;
			}
		}
		
		public int  SyncReliveCD { get; set;}

		public int CommonEffect
		{
			get { return m_commonEffect; }
			set { m_commonEffect = value; }
		}

		public void AddVisibleListener(UnityAction<int,int> fun)
		{
			mVisibleMask.AddListener(fun);
		}
        
		public void RemoveVisibleListener(UnityAction<int,int> fun)
		{
			mVisibleMask.RemoveListener(fun);
		}

		public void SetActorVisible(int mask)
		{
			if( mVisibleMask.Value != mask )
			{
				mVisibleMask.Value = mask;
			}
		}
		
		public void SetActorInVisible(int mask)
		{
		
			if( InVisibleMask.Value != mask )
		    {
				InVisibleMask.Value = mask;
			}
		
		}

        public int setWalkLayer()
        {
            
            //设置阻挡层
            int ilayerNum = this.gameObject.layer;
            
            if (iWalkLayer1 == -2)
            {
                iWalkLayer1 = LayerMask.NameToLayer(Walk_1);
            }
            if (iWalkLayer2 == -2)
            {
                iWalkLayer2 = LayerMask.NameToLayer(Walk_2);
            }
            
            if (TeamID == (int)LevelInfoManager.TEAM_ID.BLUE)
            {
                if (this.gameObject.layer != iWalkLayer1)
                    this.gameObject.layer = iWalkLayer1;
            }
            else if (TeamID == (int)LevelInfoManager.TEAM_ID.RED)
            {
                if (this.gameObject.layer != iWalkLayer2)
                    this.gameObject.layer = iWalkLayer2;
            }
            return (ilayerNum);
        }
        public void setWalkLayer(int newLayer)
        {
            if (this.gameObject.layer != newLayer)
                this.gameObject.layer = newLayer;
            return ;
        }

        public void AddScapegoatlistener(UnityAction<DynamicCharactor, DynamicCharactor> listener)
		{
			m_CurrentScapegoat.AddListener(listener);
		}
		
		public void RemoveScapegoatlistener(UnityAction<DynamicCharactor, DynamicCharactor> listener)
		{
			m_CurrentScapegoat.RemoveListener(listener);
		}

        public bool inSightRange(DynamicCharactor ac)
        {
            if (!CharactorHelper.IsValid(ac))
                return false;

            Vector3 diff = ac.transform.position - transform.position;
            float r = ac.colliderRaidus + colliderRaidus + staticData.SightRange;

            //检查距离
            diff.x = System.Math.Abs(diff.x) - r;
            diff.y = System.Math.Abs(diff.y) - r;
            diff.z = System.Math.Abs(diff.z) - r;
            if (diff.x > 0 || diff.y > 0 || diff.z > 0)
                return false;

            return xGameObjectUtility.DistanceInScopeWithBound(ac.transform.position, ac.colliderRaidus, transform.position, colliderRaidus, staticData.SightRange);
        }

        public bool inAttackRange(DynamicCharactor ac)
        {
            Vector3 diff = ac.transform.position - transform.position;
            float r = ac.colliderRaidus + colliderRaidus + GetCharactorAttackRange();

            //检查距离
            diff.x = System.Math.Abs(diff.x) - r;
            diff.y = System.Math.Abs(diff.y) - r;
            diff.z = System.Math.Abs(diff.z) - r;
            if (diff.x > 0 || diff.y > 0 || diff.z > 0)
                return false;

            return xGameObjectUtility.DistanceInScopeWithBound(ac.transform.position, ac.colliderRaidus, transform.position, colliderRaidus, GetCharactorAttackRange());
        }

        public int		GetVoice(VoiceType type)
        {
            if (type == VoiceType.Appear)
            {
                return m_appearVoice;
            }
            else if (type == VoiceType.Kill)
            {
                return m_killVoice;
            }
		    else if(type == VoiceType.Stand)
            {
                if (m_listStandVoice.Count > 0)
                {
                    int id = m_standVoiceIndex;
                    ++m_standVoiceIndex;
                    m_standVoiceIndex %= m_listStandVoice.Count;

                    return m_listStandVoice[id];
                }

                return 0;
            }
			else if(type == VoiceType.Move)
			{
				if (m_listMoveVoice.Count > 0)
				{
					int id = m_moveVoiceIndex;
					++m_moveVoiceIndex;
					m_moveVoiceIndex %= m_listMoveVoice.Count;
					return m_listMoveVoice[id];
				}
				return 0;
			}
            else
            {
                return 0;
            }
            
        }
		
		public int		GetLastVoice(VoiceType type)
		{
			if (type == VoiceType.Appear)
			{
				return m_appearVoice;
			}
			else if (type == VoiceType.Kill)
			{
				return m_killVoice;
			}
			else if(type == VoiceType.Stand)
			{
				if (m_listStandVoice.Count > 0)
				{
					int id = m_standVoiceIndex - 1;
					if ( id < 0 )
					{
						id = m_listStandVoice.Count - 1;
					}
					
					return m_listStandVoice[id];
				}
				
				return 0;
			}
			else if(type == VoiceType.Move)
			{
				if (m_listMoveVoice.Count > 0)
				{
					int id = m_moveVoiceIndex - 1;
					if ( id < 0 )
					{
						id = m_listMoveVoice.Count - 1;
					}
					return m_listMoveVoice[id];
				}
				
				return 0;
			}
			else
			{
				return 0;
			}
			
		}

//		GetSheildValue gives how much sheild it is remained
		public int GetSheildValue(bool flag = true)
		{
			if (ShielD == null || ShielD.Value == null)
			{
				return 0;
			}

			//Only in Hero mode has sheild value
			if (staticData.RoleType != EACTORROLETYPE.Role_Hero)
			{
				return 0;
			}

			int value = 0;
			//sheild number may be more than one group
			for (int i=0;i<ShielD.Value.ShieldDataList.Count;i++)
			{
				if (ShielD.Value.ShieldDataList[i].m_DamagePercent == 100f) //only sheild for actor
				{
					if (flag)
					{
						value += ShielD.Value.ShieldDataList[i].m_MaxDamage;
					}
					else
					{
						value += ShielD.Value.ShieldDataList[i].m_StartDamage;
					}
				}
			}
			
			return value;
		}

//		Add the value to the sheild with the ShieldIndex
		public void AddSheildValue(int shieldindex, int value)
		{
			if (ShielD == null || ShielD.Value == null)
			{
				return;
			}

			if (shieldindex >= ShielD.Value.ShieldDataList.Count)
			{
				return;
			}

			if (ShielD.Value.ShieldDataList[shieldindex] == null)
			{
				return;
			}

			ShielD.Value.ShieldDataList[shieldindex].m_MaxDamage += value;

			LevelEventManager.GetInstance().RaiseEvent(LevelEventDefine.ELE_ACTOR_ADDSHEILD,this);
		}

		public void RemoveShieldByID(int ID)
		{
			if (ShielD != null)
			{
				ShielD.Value.RemoveDataByID (ID);

				LevelEventManager.GetInstance().RaiseEvent(LevelEventDefine.ELE_ACTOR_ADDSHEILD,this);
			}

		}

		public void AddShield(Shield data)
		{
			if (ShielD != null) 
			{
				ShielD.Value.AddData (data);
				
				LevelEventManager.GetInstance().RaiseEvent(LevelEventDefine.ELE_ACTOR_ADDSHEILD,this);
			}
		}

		public bool DeadExpose
		{
			set { m_DeadExpose = value;}
			get { return m_DeadExpose; }
		}

		public bool SimpleShadow
		{
			set { m_bSimpleShadow = value;}
			get { return m_bSimpleShadow; }
		}

		public override void PlayAudio(int audioID)
		{
			if (CVisible)
				TSingleton<AudioController>.GetInstance().PlayAudio(audioID, audio, TeamID);
		}

		public GameObject MiniMapGo
		{
			get { return m_MinimapObj; }
			set { m_MinimapObj = value; }
		}

		protected TSimpleNotifier<bool> _FindStateController(int type)
		{
			if (m_dicState == null)
				return null;
			TSimpleNotifier<bool> notifier = null;
			if (type >= 3001 && type < 3030)
			{
				int index = type - 3001;
				if (index < 0 || index >= m_dicState.Count)
					return notifier;
				notifier = m_dicState[index];
			}
			return notifier;
		}

		protected void _OnSkillIDChanged(int iCur, int iLast)
		{
			HeroSkillModel model = GetSkillModelBySkillID(iLast);
			if (model != null)
				model.ChangeID(iCur);
		}

		protected SkillShield _FindAddShield(int id)
		{
			if (m_sheildlist == null)
				return null;
			for (int i = 0; i < m_sheildlist.Count; i ++)
			{
				if (m_sheildlist[i].SourceID == id)
					return m_sheildlist[i];
			}
			return null;
		}

		protected void _InitEffect()
		{
			if (staticData.RoleType == EACTORROLETYPE.Role_Normal || staticData.RoleType == EACTORROLETYPE.Role_Solider || staticData.RoleType == EACTORROLETYPE.Role_Monster || staticData.RoleType == EACTORROLETYPE.Role_Tower)
				return;
			if (m_beffectdata == null)
			{
				m_beffectdata = new DynamicCharactorEffectData(this);
			}
			else
			{
				m_beffectdata.Init(this);
			}
			m_beffectdata[6].ID = 10501;
			m_beffectdata[6].EType = BATTLEEFFECTTYPE.Effect_Summoner;
		}

		protected void _InitSkills()
		{
			List<int> skillKeys = GlobalPool.getListInt_Clear();
			staticData.GetKeyExtraDataByFun(value => true, skillKeys);
			int index = 0;
			for (int i = 0; i < skillKeys.Count; i ++)
			{
				int skillId = skillKeys[i];
				if (m_extraData != null)
				{
					int key = 1 + index;
					if (m_extraData.GetValue(key, out skillId) && skillId != 0)
					{
						HeroSkillModel model = HeroSkillModelPool.AutoCreate(skillId, index, this);
						m_extraData.AddDataChangeListener(key, new UnityAction<int, int>(_OnSkillIDChanged));
						m_Skills.Add(model);
					}
				}
				else
				{
					HeroSkillModel model = HeroSkillModelPool.AutoCreate(skillId, index, this);
					m_Skills.Add(model);
				}
				index ++;
			}
			if (m_extraData != null)
			{
				int attackSkillId = 0;
				int key = 0;
				if (m_extraData.GetValue(key, out attackSkillId) && attackSkillId != 0)
				{
					HeroSkillModel model = HeroSkillModelPool.AutoCreate(attackSkillId, m_Skills.Count, this);
					m_extraData.AddDataChangeListener(key, new UnityAction<int, int>(_OnSkillIDChanged));
					m_Skills.Add(model);
				}
			}
			else if (staticData.AttackSkillID != 0)
			{
				HeroSkillModel model = HeroSkillModelPool.AutoCreate(staticData.AttackSkillID, m_Skills.Count, this);
				m_Skills.Add(model);
			}
			if (staticData.PositiveSkill != 0)
			{
				HeroSkillModel model = HeroSkillModelPool.AutoCreate(staticData.PositiveSkill, m_Skills.Count, this);
				m_Skills.Add(model);
			}
			_InitSkillBarListener();
		}

		protected void _InitVoice()
		{
			CombatCharInfo charInfo = CombatDataRemoteManager.GetInstance().GetComBatCharByHero(TeamID, staticData.RoleID);
			if (charInfo != null && charInfo.combatHero != null)
			{
				HeroSkinsData skin = HeroSkinsDataManager.GetInstance().GetDataByID(charInfo.combatHero.heroSkin_id);
				if (skin != null)
				{
					m_listStandVoice = skin.StandVoiceList;
					m_listMoveVoice = skin.MoveVoiceList;
					m_appearVoice = skin.AppearVoice;
					m_killVoice = skin.KillVoice;
					m_standVoiceIndex = 0;
					m_moveVoiceIndex = 0;
					m_commonEffect = skin.CommonEffect;
				}
			}
			else if (staticData.RoleType == EACTORROLETYPE.Role_Hero)
			{
				HeroSkinsData skin = HeroSkinsDataManager.GetInstance().GetDataByHeroID(staticData.RoleID);
				if (skin != null)
				{
					m_commonEffect = skin.CommonEffect;
				}
			}
		}

		private void _InitSkillBarListener()
		{
			m_skillbarchangelistener.Clear();
			for (int i = 0; i < 3; i ++)
			{
				m_skillbarchangelistener.Add(null);
			}
		}

		public void AddSkillBarListener(int idx, UnityAction<int> action)
		{
			if (idx < 0 || idx >= m_skillbarchangelistener.Count)
				return;
			if (m_skillbarchangelistener[idx] == null)
			{
				m_skillbarchangelistener[idx] = action;
				return;
			}
			m_skillbarchangelistener[idx] += action;
		}

		public void RemoveSkillListener(int idx, UnityAction<int> action)
		{
			if (idx < 0 || idx >= m_skillbarchangelistener.Count)
				return;
			m_skillbarchangelistener[idx] -= action;
		}

		public void SetSkillBarIdx(int idx, int itgtidx)
		{
			if (idx < 0 || itgtidx < 0 || idx >= m_skillbarchangelistener.Count || itgtidx >= m_Skills.Count)
				return;
			if (m_skillbarchangelistener[idx] != null)
				m_skillbarchangelistener[idx].Invoke(itgtidx);
		}

		public void RestoreSkillBarIdx(int idx)
		{
			if (idx < 0 || idx >= m_skillbarchangelistener.Count)
				return;
			if (m_skillbarchangelistener[idx] != null)
				m_skillbarchangelistener[idx].Invoke(idx);
		}

		protected void _CheckData()
		{
			if (staticData == null)
				return;
			LevelInfoManager.GetInstance().AddDataKiller("attackdis", staticData.AttackRange.ToString(), InstanceID);
		}

		public void cleaUserTransform()
		{
			m_dicUserTransform.Clear();
		}

		public void addUserTransform(string key, Transform tf)
		{
			m_dicUserTransform[key] = tf;
		}

		public Transform findUserTransform(string key)
		{
			Transform tf = null;
			if (m_dicUserTransform.TryGetValue(key, out tf) && tf != null)
				return tf;
			if (transform != null)
			{
				tf = xGameObjectUtility.FindTransform(transform, key);
				if (tf == null)
					tf = transform;
			}
			if (tf != null)
				m_dicUserTransform[key] = tf;
			return tf;
		}

		public int GetCharactorSkillCount()
		{
			if (m_Skills == null)
				return 0;
			return m_Skills.Count;
		}

		public bool AddSheilds(SkillShield sheild)
		{
			if (sheild == null || m_sheildlist == null)
				return false;
			if (m_addsheildlist.Contains(sheild))
				return false;
			m_addsheildlist.Add(sheild);
			return true;
		}

		public bool RemoveSheilds(SkillShield sheild)
		{
			if (sheild == null || m_sheildlist == null)
				return false;
			if (m_removesheildlist.Contains(sheild))
				return false;
			m_removesheildlist.Add(sheild);
			return true;
		}

		public Vector3 findTracePoint(string key)
		{
			Transform tf = findUserTransform(key);
			return tf != null ? tf.position : Vector3.zero;
		}

		//播放一个烧的特效
		public void PlayEquipEffect()
		{
			if (null == transform)
				return ;
			FXParam fxParam = TPoolClass<FXParam>.AutoCreate();
			fxParam.targetTrans = transform;
			fxParam.loc = transform.position;
			fxParam.iPlayerInstID = InstanceID;
			fxParam.iQuality = (int)TSingleton<QualityManager>.GetInstance().QualitySetter;
			fxParam.IsMian = LevelInfoManager.GetInstance().GetMainHeroMasterID() == OwnerID;
			fxParam.audioSource = audio;
			fxParam.iScale = staticData.EffectScale;
			fxParam.TargetType = (int)staticData.RoleType; 
			fxParam.teamId = TeamID;
			fxParam.skinId = SkinID;
			float duration = 1.0f;
			FXActor fxActor = TSingleton<FXController>.GetInstance().PlayEffect(10017, fxParam, out duration);
		}

		public FXParam.OnAttachToParent GetAttachSfxHandler()
		{
			CharactorRendererController rendererController = GetController<CharactorRendererController>();
			if (rendererController != null)
				return rendererController.GetOnSfxAttach();
			return null;
		}

		//播放一个闪烁的特效
		public void PlayFlashEffect()
		{
			if (null == transform)
				return ;
			FXParam fxParam = TPoolClass<FXParam>.AutoCreate();
			fxParam.targetTrans = transform;
			fxParam.loc = transform.position;
			fxParam.iPlayerInstID = InstanceID;
			fxParam.iQuality = (int)TSingleton<QualityManager>.GetInstance().QualitySetter;
			fxParam.audioSource = audio;
			fxParam.iScale = staticData.EffectScale;
			fxParam.TargetType = (int)staticData.RoleType; 
			fxParam.teamId = TeamID;
			fxParam.skinId = SkinID;
			fxParam.IsMian = LevelInfoManager.GetInstance().GetMainHeroMasterID() == OwnerID;
			float duration = 1.0f;
			FXActor fxActor = TSingleton<FXController>.GetInstance().PlayEffect(10020, fxParam, out duration);
		}

		public void PlayFX(int ID, FXParam fxparam)
		{
			float f;
			FXActor fxActor = TSingleton<FXController>.GetInstance().PlayEffect(ID, fxparam, out f);
			if (fxActor != null)
				m_lstFX.Add(fxActor);
		}

		public void ClearFX()
		{
			for (int i = 0; i < m_lstFX.Count; ++ i)
			{
				m_lstFX[i].Stop();
			}
			m_lstFX.Clear();
		}

		public void Save(BinaryWriter bw)
		{
			Vector3 vPos;
			GetLogicPosition(out vPos);
			bw.Write(vPos.x);
			bw.Write(vPos.y);
			bw.Write(vPos.z);
			bw.Write(transform.rotation.x);
			bw.Write(transform.rotation.y);
			bw.Write(transform.rotation.z);
			bw.Write(transform.rotation.w);
			Vector3 vel = GetVelocity();
			bw.Write(vel.x);
			bw.Write(vel.y);
			bw.Write(vel.z);
			bw.Write(m_Skills.Count);
			for (int i = 0; i < m_Skills.Count; ++ i)
			{
				bw.Write(m_Skills[i].ID);
				bw.Write(m_Skills[i].level.Value);
			}
			if (CurrentEnemy != null)
			{
				bw.Write(CurrentEnemy.InstanceID);
			}
			else
			{
				bw.Write(-1);
			}
			bw.Write(Life);
			bw.Write(MaxLife);

			m_controllerMgr.Save(bw);
			m_NoSkipcontrollerMgr.Save(bw);

			bw.Write(MoveControl.Value);

			TCharactorFSMController<DynamicCharactor> fsmController = GetController<TCharactorFSMController<DynamicCharactor> >();
			if (fsmController != null)
			{
				int iCurState = fsmController.CurrentState;

				bw.Write(iCurState);
			}
			else
			{
				bw.Write(-1);
			}

			bw.Write(Alive.Value);

			if (DynamicData != null)
			{
				int val = 0;
				DynamicData.GetValue(2101, out val);
				bw.Write(val);
				DynamicData.GetValue(2105, out val);
				bw.Write(val);
				DynamicData.GetValue(2205, out val);
				bw.Write(val);
				DynamicData.GetValue(2301, out val);
				bw.Write(val);
				DynamicData.GetValue(2303, out val);
				bw.Write(val);
				DynamicData.GetValue(2005, out val);
				bw.Write(val);
				DynamicData.GetValue(2541, out val);
				bw.Write(val);
				DynamicData.GetValue(2004, out val);
				bw.Write(val);
			}

			//buff data
			if (m_BufMgr == null)
			{
				m_BufMgr = new BuffActionMgr(this);
			}
			m_BufMgr.Save(bw);
		}

		public bool Load (BinaryReader br)
		{
			try
			{
				SetState(3026, true);
				Vector4 v = new Vector4();
				v.x = br.ReadSingle();
				v.y = br.ReadSingle();
				v.z = br.ReadSingle();
				transform.position = v;
				this.UnValidLogicPosition();
				Quaternion q;
                q = new Quaternion();
				q.x = br.ReadSingle();
				q.y = br.ReadSingle();
				q.z = br.ReadSingle();
				q.w = br.ReadSingle();
                transform.rotation = q;
				v.x = br.ReadSingle();
				v.y = br.ReadSingle();
				v.z = br.ReadSingle();
				SetVelocity(v);
				for (int i = br.ReadInt32(); i > 0; -- i)
				{
					int iID = br.ReadInt32();
					int iLevel = br.ReadInt32();
					HeroSkillModel model = GetSkillModelBySkillID(iID);
					if (model != null)
					{
						model.level.Value = iLevel;
					}
				}
				int iCurEnemyInstID = br.ReadInt32();
				if (iCurEnemyInstID >= 0)
				{
					ChangeCurrentEnemy(DynamicCharactorMgr.GetInstance().FindCharactor(iCurEnemyInstID), true);
				}
				Life = br.ReadSingle();
				MaxLife = br.ReadSingle();
				if (!m_controllerMgr.Load(br))
				{
					return false;
				}
				if (!m_NoSkipcontrollerMgr.Load(br))
				{
					return false;
				}
				MoveControl.Value = br.ReadBoolean();

				int iCurState = br.ReadInt32();
				if (iCurState >= 0)
				{
					//Actually change to the state, so the logic can run on
					ChangeActionArgs arg = TEventArgs<ChangeActionArgs>.AutoCreate();
					arg.actionStatus = iCurState;
					arg.source = ActionFSM.RequestSource.RS_SERVER;
					LevelEventManager.GetInstance().RaiseEvent(LevelEventDefine.ELE_ACTOR_EVENT_REQ_CHANGE_ACTION, this, arg);
				}

				Alive.Value = br.ReadBoolean();
				if (Alive.Value)
                    gameObject.SetActive(true);
                else
                    gameObject.SetActive(false);
				if (DynamicData != null)
				{
					int val = 0;
					val = br.ReadInt32();
					DynamicData.ModifyCurrentValue(2101, delegate(int iCurrent)
				    {
				        return val;
				    });
					val = br.ReadInt32();
					DynamicData.ModifyCurrentValue(2105, delegate(int iCurrent)
				    {
				        return val;
				    });
					val = br.ReadInt32();
					DynamicData.ModifyCurrentValue(2205, delegate(int iCurrent)
				    {
				        return val;
				    });
					val = br.ReadInt32();
					DynamicData.ModifyCurrentValue(2301, delegate(int iCurrent)
				    {
				        return val;
				    });
					val = br.ReadInt32();
					DynamicData.ModifyCurrentValue(2303, delegate(int iCurrent)
				    {
				        return val;
				    });
					val = br.ReadInt32();
					DynamicData.ModifyCurrentValue(2005, delegate(int iCurrent)
				    {
				        return val;
				    });
					val = br.ReadInt32();
					DynamicData.ModifyCurrentValue(2541, delegate(int iCurrent)
				    {
				        return val;
				    });
					val = br.ReadInt32();
					DynamicData.ModifyCurrentValue(2004, delegate(int iCurrent)
				    {
				        return val;
				    });
				}

				if (m_BufMgr == null)
				{
					m_BufMgr = new BuffActionMgr(this);
				}
				IEnumerator enumerator = m_BufMgr.GetHeroListBuff(InstanceID);
				while (enumerator != null && enumerator.MoveNext())
				{
					DynamicActorBuff db = enumerator.Current as DynamicActorBuff;
					if (db != null)
					{
						db.Stop();
					}
				}

				m_BufMgr.Load(br);
			}
			catch (Exception e)
			{
				DevDebug.LogError(string.Format("DynamicCharactor Load Error {0}", e.ToString()));
				return false;
			}
			
			return true;
		}

		public void ValidLogicPosition(Vector3 v, bool isvalid = true)
		{
			m_vLogicPos = v;
			if (isvalid)
				m_bValidLogicPos = true;
		}

		public void GetLogicPosition(out Vector3 v)
		{
			if (null == transform)
				v = m_vLogicPos;
			else if (m_bValidLogicPos)
				v = m_vLogicPos;
			else
				v = transform.position;
		}

		//直接应用逻辑位置将会有些计算误差
		public void ApplyLogicPosition(bool bAjust = true)
		{
			if (m_bValidLogicPos)
			{
				if (bAjust && CombatDataRemoteManager.GetInstance().MapMode == CombatMapMode.NEWTESTMAP)
					m_vLogicPos.y = 0.3f;
				transform.position = m_vLogicPos;
				m_bValidLogicPos = false;
			}
		}

		public void UnValidLogicPosition()
		{
			m_bValidLogicPos = false;
		}
	}
}
