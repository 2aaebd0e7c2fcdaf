#if !LOGIC_SERVER
using System.Collections.Generic;
using UnityEngine;
using xGameData.Charactor;
using xGameEngine.Charactor;
using selneRo.Project.Assets.Scripts.AIObject;
using selneRo.Project.Assets.Scripts.DataManager.Combat;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using selneRo.Project.Assets.Scripts.LevelScript.LevelUtility;
using selneRo.Project.Assets.Scripts.LevelScript.LevelConfig;
using selneRo.Project.UIScript;
using xGameUtility;
/// <summary>
/// 基础战斗地图类
/// </summary>
public class BaseBattleMap : MonoBehaviour
{
    /// <summary>
    /// 地图真实大小
    /// </summary>
    public int mapRealSize { get; private set; }
    /// <summary>
    /// 小地图大小
    /// </summary>
    public int mapMiniSize { get; private set; }
    /// <summary>
    /// 缩放比例
    /// </summary>
    public float ZoomRate { get; set; }
    public GameObject roleRoot
    {
        get 
        {
            return mRoleRoot;
        }
    }
    /// <summary>
    /// 战斗动态图集
    /// </summary>
    public UIAtlas BattleDynamicAtlas
    {
        get;
        set;
    }
    /// <summary>
    /// 获取塔倒塌效果预设
    /// </summary>
    public GameObject TowerDeadPrefab
    {
        get
        {
            return objTowerDead;
        }
    }
    /// <summary>
    /// 获取小地图警告预设
    /// </summary>
    public GameObject MiniMapWarnPrefab
    {
        get
        {
            return objWarn;
        }
    }
    /// <summary>
    /// 获取技能指向物预设
    /// </summary>
    public GameObject SkillDirectionPrefab
    {
        get
        {
            return objAIObject;
        }
    }

    private GameObject objHero = null;// 英雄角色预设
    private GameObject objTower = null;// 塔预设
    private GameObject objTowerDead = null;// 塔倒塌预设
    private GameObject objWarn = null;// 小地图警告预设
    private GameObject objAIObject = null;// AI对象预设
    private GameObject mGodDragonObj = null;// 反杀龙图标对象
    private GameObject mRoleRoot = null;//角色的Root	

    string path = "UIPrefab/MiniMapRole/";

    private List<DynamicCharactor> mActorList = new List<DynamicCharactor>();

    protected virtual void Awake()
    {
        XDataBaseBattleMap baseBattleMap = GetComponent<XDataBaseBattleMap>();
        if (null != baseBattleMap)
        {
            enabled = baseBattleMap.enabled;
            mapRealSize = baseBattleMap.mapRealSize;
            mapMiniSize = baseBattleMap.mapMiniSize;
            mRoleRoot = baseBattleMap.roleRoot;
        }

        _Init();
    }
    /// <summary>
    /// 根据ActorData获取地图角色的预设
    /// </summary>
    /// <param name="actor">角色数据</param>
    /// <returns></returns>
    public GameObject GetMapElementPrefab(DynamicCharactor actor)
    {
        GameObject obj = null;

        if (null == actor)
        {
            Debug.LogError("The actor is null");
            return null;
        }

        if (actor.staticData.RoleType == xGameData.Charactor.CharactorDataDefine.EACTORROLETYPE.PLAYER)
        {
            obj = objHero;
        }
        else if (actor.staticData.RoleType == xGameData.Charactor.CharactorDataDefine.EACTORROLETYPE.COUNT)
        {
            obj = objTower;
        }

        return obj;
    }

    public GameObject GetMapAIObjectPrefab(AICharactor aiActor)
    {
        GameObject obj = null;

        if (null == aiActor)
        {
            Debug.LogError("The actor is null");
            return null;
        }

        obj = objAIObject;

        return obj;
    }

    public GameObject GetGodDragonPrefab()
    {
        return mGodDragonObj;
    }

    private void _Init()
    {
        _InitComponent();
        _InitListener();
        Initilization();
    }
    private void _InitComponent()
    {
        //加载英雄预设
        objHero = (GameObject)FS.LoadUI(path + "Hero", typeof(GameObject));
        //加载塔预设
        objTower = (GameObject)FS.LoadUI(path + "Tower", typeof(GameObject));
        //加载塔倒塌预设
        objTowerDead = (GameObject)FS.LoadUI(path + "TowerDead", typeof(GameObject));
        //加载小地图警告预设
        objWarn = (GameObject)FS.LoadUI(path + "MiniMapPrompt", typeof(GameObject));
        //加载AI对象预设
        objAIObject = (GameObject)FS.LoadUI(path + "AIObject", typeof(GameObject));

        if (TSingleton<CombatDataRemoteManager>.GetInstance().MapMode == selneRo.Project.Assets.Scripts.DataManager.Combat.CombatMapMode.Killdragon)
        {
            mGodDragonObj = (GameObject)FS.LoadUI(path + "DragonHead", typeof(GameObject));
        }

        ZoomRate = mapRealSize * 1.0f / mapMiniSize;
    }
    private void _InitListener()
    {
        TSingleton<LevelEventManager>.GetInstance().AddEventListener("level_event_combat_start", OnBattleStart);
        TSingleton<LevelEventManager>.GetInstance().AddEventListener("level_event_actor_dead", _OnActorDead);
        TSingleton<LevelEventManager>.GetInstance().AddEventListener("actor_event_damage", _OnDamage);
        DynamicAtlas dynamicAtlas = TSingleton<DynamicAtlas>.GetInstance();
        dynamicAtlas.DynamicAtlasCallback = (UnityEngine.Events.UnityAction<bool>)System.Delegate.Combine(dynamicAtlas.DynamicAtlasCallback, new UnityEngine.Events.UnityAction<bool>(OnNotifyDynamicAtalsSuccess));
    }

    private void _RemoveListener()
    {
        TSingleton<LevelEventManager>.GetInstance().RemoveEventListener("level_event_combat_start", OnBattleStart);
        TSingleton<LevelEventManager>.GetInstance().RemoveEventListener("level_event_actor_dead", _OnActorDead);
        TSingleton<LevelEventManager>.GetInstance().RemoveEventListener("actor_event_damage", _OnDamage);

        DynamicAtlas dynamicAtlas = TSingleton<DynamicAtlas>.GetInstance();
        dynamicAtlas.DynamicAtlasCallback = (UnityEngine.Events.UnityAction<bool>)System.Delegate.Remove(dynamicAtlas.DynamicAtlasCallback, new UnityEngine.Events.UnityAction<bool>(OnNotifyDynamicAtalsSuccess));
    }

    protected virtual void Initilization()
    {

    }

    protected virtual void OnDestroy()
    {
        _RemoveListener();
    }

	void Start () 
    {
	}

    protected virtual void _OnActorDead(System.Object sender, System.EventArgs param)
    { 
    
    }

    protected virtual void _OnDamage(System.Object sender, System.EventArgs param)
    { 
    
    }

    private void OnNotifyDynamicAtalsSuccess(bool bSuccess)
    {
        BattleDynamicAtlas = TSingleton<DynamicAtlas>.GetInstance().GetAtlas(UIDefine.BattleDynamicAtlas);
    }

	protected virtual void OnBattleStart(System.Object sender, System.EventArgs param)
	{
        List<DynamicCharactor> dynamicCharactor = new List<DynamicCharactor>();
        DynamicCharactorMgr.GetInstance().GetAllCharactors(dynamicCharactor);

		mActorList.Clear();
		for(int index=0; index<dynamicCharactor.Count; ++index)
		{
			if(null == dynamicCharactor[index] 
				|| null == dynamicCharactor[index].staticData)
			{
				continue;
			}
			if(dynamicCharactor[index].staticData.RoleType == CharactorDataDefine.EACTORROLETYPE.PLAYER
				|| dynamicCharactor[index].staticData.RoleType == CharactorDataDefine.EACTORROLETYPE.COUNT)
			{
                if (null != dynamicCharactor[index].gameObject && false == mActorList.Contains(dynamicCharactor[index]))
				    mActorList.Add(dynamicCharactor[index]);
			}
		}
	}

	//subType=-1 means that don't check it.
	public List<DynamicCharactor> GetActorListByType(CharactorDataDefine.EACTORROLETYPE type, int subType = -1)
	{
		List<DynamicCharactor> actorList = new List<DynamicCharactor>();
		if(null != mActorList)
		{
			for(int index=0, len=mActorList.Count; index<len; ++index)
			{
				DynamicCharactor dynamicCharactor = mActorList[index];
				if(null != dynamicCharactor && null != dynamicCharactor.staticData)
				{
					if(subType>=0)
					{
						if(dynamicCharactor.staticData.RoleType == type 
							&& (int)dynamicCharactor.staticData.SubRoleType == subType)
						{
							actorList.Add(dynamicCharactor);
						}
					}
					else if(dynamicCharactor.staticData.RoleType == type)
					{
						actorList.Add(dynamicCharactor);
					}
				}
			}
            
		}

		if(actorList.Count == 0)
		{
			List<DynamicCharactor> dynamicCharactor = new List<DynamicCharactor>();
			DynamicCharactorMgr.GetInstance().GetAllCharactors(dynamicCharactor);
			for(int index=0; index<dynamicCharactor.Count; ++index)
			{
				if(null == dynamicCharactor[index] 
				   || null == dynamicCharactor[index].staticData)
				{
					continue;
				}
				if(subType>=0)
				{
					if(dynamicCharactor[index].staticData.RoleType == type 
					   && (int)dynamicCharactor[index].staticData.SubRoleType == subType)
					{
                        if (null != dynamicCharactor[index].gameObject && false == mActorList.Contains(dynamicCharactor[index]))
                            mActorList.Add(dynamicCharactor[index]);
                        actorList.Add(dynamicCharactor[index]);
					}
				}
				else if(dynamicCharactor[index].staticData.RoleType == type)
				{
                    if (null != dynamicCharactor[index].gameObject && false == mActorList.Contains(dynamicCharactor[index]))
                        mActorList.Add(dynamicCharactor[index]);
                    actorList.Add(dynamicCharactor[index]);
				}
			}
		}
		
		return actorList;
	}

    public DynamicCharactor GetActorByRoleID(int roleId)
    {
        DynamicCharactor actor = null;
        if (null != mActorList)
        {
            for (int index = 0, len = mActorList.Count; index < len; ++index)
            {
                DynamicCharactor dynamicCharactor = mActorList[index];
                if (null != dynamicCharactor && null != dynamicCharactor.staticData)
                {
                    if (dynamicCharactor.staticData.RoleID == roleId)
                    {
                        actor = dynamicCharactor;
                        break;
                    }
                }
            }

        }

        if (null == actor)
        {
            List<DynamicCharactor> dynamicCharactor = new List<DynamicCharactor>();
            DynamicCharactorMgr.GetInstance().GetAllCharactors(dynamicCharactor);
            for (int index = 0; index < dynamicCharactor.Count; ++index)
            {
                if (null == dynamicCharactor[index]
                   || null == dynamicCharactor[index].staticData)
                {
                    continue;
                }

                if (dynamicCharactor[index].staticData.RoleID == roleId)
                {
                    if (null != dynamicCharactor[index].gameObject && false == mActorList.Contains(dynamicCharactor[index]))
                        mActorList.Add(dynamicCharactor[index]);
                    actor = dynamicCharactor[index];
                }
            }
        }

        return actor;
    }    
}
#endif
