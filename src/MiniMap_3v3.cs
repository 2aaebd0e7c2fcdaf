/*
 * Draws the 3v3 minimap, showing icons for battle characters and for AI objects under the Map/Role
 * node. Every 0.1 seconds Update walks two lists and creates any missing icon from a prefab. It
 * then moves the icon and shows or hides it. The first list is the character list fixed at battle
 * start. The second is the AI list that grows from ELE_AIOBJECT_SHOWINMAP events. World positions
 * become icon positions through ZoomRate and are mirrored when the player's team ID is not 1.
 * Event handlers flash a warning on own-team towers when they take damage, light an overlay when
 * the main hero dies and clear it on revival, and show a skill-direction arrow while the joystick
 * moves. The listeners are added in Initilization and removed in OnDestroy.
 */
using UnityEngine;
using System.Collections.Generic;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using selneRo.Project.Assets.Scripts.LevelScript;
using selneRo.Project.Assets.Scripts.LevelScript.LevelConfig;
using xGameUtility;
using xGameUtility.Helper;
using selneRo.GameLogic.UILogic;
using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.Project.Assets.Scripts.LevelScript.LevelUtility;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteController.SightController;
using selneRo.Project.Assets.Scripts.DataManager.AIObject;
using selneRo.Project.Assets.Scripts.AIObject;
using selneRo.Project.Assets.Scripts.UIDataManager;
using xGameData.Charactor;
using selneRo.Project.Assets.Scripts.DataManager.Combat;
using xGameEngine.Charactor;
using EACTORROLETYPE = xGameData.Charactor.CharactorDataDefine.EACTORROLETYPE;


//小地图模块――3V3小地图
public class MiniMap_3v3 : BaseBattleMap
{
    #region  面板属性

    /// <summary>
    /// Update adds up deltaTime and refreshes only once this is reached, so icons move about ten
    /// times a second, not every frame.
    /// </summary>
    const float ELAPSE_TIME = 0.1f;    //刷新的间隔时间	
    /// <summary>
    /// Used only in the AI icon rotation together with CameraAngle. With the default CameraAngle of
    /// 25 and a world yaw of 0, the icon gets z = 0 + 25 - 40 = -15 degrees.
    /// </summary>
    const float MINIMAP_ANGLE = 40f;   //地图模拟预留偏移补偿，视角调查时候可灵活调节
    /// <summary>
    /// Reset to 0 at each refresh instead of having 0.1 subtracted, so any leftover time past the
    /// interval is dropped.
    /// </summary>
    private float fElapseTime = 0;

    /// <summary>
    /// Gates UpdateAICharactorList. Awake may overwrite it from the XDataMiniMap_3v3 component.
    /// </summary>
    private bool IsShowAIObj = true;
    /// <summary>
    /// In degrees. It is added to the joystick arrow rotation and to the AI icon rotation.
    /// </summary>
    private int CameraAngle = 25;

    /// <summary>
    /// Copied from the SmallPath widget in Initilization. If that widget is missing the value stays
    /// 0, and then _IsInMiniMap rejects every point, so no AI icon is shown.
    /// </summary>
    public int MiniMapWidth
    {
        get;
        private set;
    }
    public int MiniMapHeight
    {
        get;
        private set;
    }

    /// <summary>
    /// Main hero, found at battle start. Its Alive listener is added there and removed in
    /// OnDestroy.
    /// </summary>
    DynamicCharactor myActor;
    /// <summary>
    /// Icon per character, keyed by InstanceID. It is also looked up by GetMainHeroID in
    /// _GetActiveHeroTransform.
    /// </summary>
    private Dictionary<int, GameObject> mDicRole = new Dictionary<int, GameObject>();//主角、英雄、兵，塔列表
    /// <summary>
    /// Filled by GetAllCharactors at battle start. mTempListActor is the filtered copy that each
    /// refresh iterates, and it is filled only in OnBattleStart.
    /// </summary>
    private List<DynamicCharactor> mListActor = new List<DynamicCharactor>();
    private List<DynamicCharactor> mTempListActor = new List<DynamicCharactor>();

    /// <summary>
    /// Grows through _SetAIShowList. mDelListAIActor collects entries found invalid during a tick,
    /// and they are removed after the loop so the list is not changed while it is being indexed.
    /// </summary>
    private List<AICharactor> mListAIActor = new List<AICharactor>();               //AI野怪列表
    private List<AICharactor> mDelListAIActor = new List<AICharactor>();            //删除的AI野怪列表
    /// <summary>
    /// AI icons, keyed by staticData.RoleID rather than by instance, so each RoleID maps to a
    /// single icon.
    /// </summary>
    private Dictionary<int, GameObject> mDicAIRole = new Dictionary<int, GameObject>();

    /// <summary>
    /// Warning prompt per tower InstanceID. A tower's prompt is created on its first hit and reused
    /// after that.
    /// </summary>
    private Dictionary<int, Transform> mDicPrompt = new Dictionary<int, Transform>();

    GameObject objMapRoot;
    /// <summary>
    /// Created lazily on the first joystick-moving event.
    /// </summary>
    GameObject objSkillDirection;    //技能方向

    /// <summary>
    /// _InitSetDragon tints these according to the player's camp.
    /// </summary>
    UIWidget mUpDragon;
    UIWidget mDownDragon;
    UIWidget mMiniMap;

    Color BigDragonColor = new Color(244f / 255, 1f / 255, 253f / 255);   //大龙颜色
    Color LittleDragonColor = new Color(1, 144f / 255, 0);                //小龙颜色

    /// <summary>
    /// The SmallPath_glow node. It is turned on when the main hero dies and turned off when the
    /// hero revives.
    /// </summary>
    GameObject objMiniMapLight;
    
    #endregion

    /// <summary>
    /// Copies settings from an XDataMiniMap_3v3 on the same object if one exists, including its
    /// enabled flag, so the data component can switch this script off.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();
        /* 接收数据组件 */
        XDataMiniMap_3v3 data = GetComponent<XDataMiniMap_3v3>();
        if (data != null)
        {
            this.enabled = data.enabled;
            BigDragonColor = data.BigDragonColor;
            LittleDragonColor = data.LittleDragonColor;
            this.IsShowAIObj = data.IsShowAIObj;
            this.CameraAngle = data.CameraAngle;
        }
    }

    /// <summary>
    /// Looks up child nodes by fixed paths. A missing Role or SmallPath_glow node makes
    /// Transform.Find return null, and the .gameObject access then throws.
    /// </summary>
    protected override void Initilization()
    {
        base.Initilization();
        Transform currTrans = this.transform;
        objMapRoot = currTrans.Find("Map/Role").gameObject;
        objMiniMapLight = currTrans.Find("Map/SmallPath_glow").gameObject;
        mUpDragon = currTrans.Find("Map/UpDragon").GetComponent<UIWidget>();
        mDownDragon = currTrans.Find("Map/DownDragon").GetComponent<UIWidget>();
        mMiniMap = currTrans.Find("Map/SmallPath").GetComponent<UIWidget>();
        if (mMiniMap != null)
        {
            this.MiniMapWidth = mMiniMap.width;
            this.MiniMapHeight = mMiniMap.height;
        }
        // loadedLevelName is the name of the active scene. MiniMap_Move is attached only in the
        // scene named 3v3Pro.
        if (Application.loadedLevelName == "3v3Pro")
        {
            currTrans.Find("Map/SmallPath").gameObject.AddComponent<MiniMap_Move>();
        }
        this._InitListener();
        mDicRole.Clear();
    }

    private void _InitListener()
    {
        UILogicManager.GetInstance().AddEventListener(UILogicEventDefine.EUILogicEvent.EVENT_CHANGE_COMMON_PROPERTY, _OnNotifyPlayerStatus);
        UILogicManager.GetInstance().AddEventListener(UILogicEventDefine.EUILogicEvent.EVENT_JOYSTICK_MOVING, _OnNotifyJoyStickMove);
        LevelEventManager.GetInstance().AddEventListener("ELE_JOYSTICK_MOVE_END", _OnNotifyJoystickMoveEnd);
        LevelEventManager.GetInstance().AddEventListener("ELE_AIOBJECT_SHOWINMAP", _SetAIShowList);
    }

    /// <summary>
    /// Takes a snapshot of the characters to track. Parachute types and HERO_MY are skipped, as are
    /// actors without a GameObject and duplicates.
    /// </summary>
    protected override void OnBattleStart(object sender, System.EventArgs e)
    {
        mListAIActor.Clear();
        DynamicCharactorMgr.GetInstance().GetAllCharactors(mListActor);
        mTempListActor.Clear();
        for (int i = 0; i < mListActor.Count; i++)
        {
            DynamicCharactor actor = mListActor[i];
            if (actor == null)
            {
                continue;
            }

            //在此处过滤掉降落伞角色
            if (actor.staticData.RoleType == EACTORROLETYPE.PARACHUTE_EMOJI || actor.staticData.RoleType == EACTORROLETYPE.PARACHUTE_HERO
                || actor.staticData.RoleType == EACTORROLETYPE.PARACHUTE || actor.staticData.RoleType == EACTORROLETYPE.HERO_MY)
            {
                continue;
            }

            if (null != actor.gameObject && !mTempListActor.Contains(actor))
            {
                mTempListActor.Add(actor);
            }
        }
        // Looked up by the master ID. The same ID later decides whether a hero death lights the
        // overlay.
        myActor = DynamicCharactorMgr.GetInstance().FindCharactor(LevelInfoManager.GetInstance().GetMainHeroMasterID());
        if (myActor != null)
        {
            myActor.Alive.AddListener(_OnMyHeroAlive);
        }
    }

    /// <summary>
    /// Only the two named camps set colors. Any other camp leaves both dragons as they are.
    /// </summary>
    void _InitSetDragon()
    {
        if (LevelInfoManager.GetInstance().PlayerTeamCamp == CampType.CAMP_KARSUMEDU)
        {
            mDownDragon.color = LittleDragonColor;
            mUpDragon.color = BigDragonColor;
        }
        else if (LevelInfoManager.GetInstance().PlayerTeamCamp == CampType.CAMP_KUZIKIS)
        {
            mUpDragon.color = LittleDragonColor;
            mDownDragon.color = BigDragonColor;
        }
    }

    /// <summary>
    /// Clears the caches and removes the same four listeners that _InitListener added, plus the
    /// hero's Alive listener.
    /// </summary>
    protected override void OnDestroy()
    {
        base.OnDestroy();
        mDicRole.Clear();
        mListActor.Clear();
        mListAIActor.Clear();
        mDicPrompt.Clear();
        LevelEventManager.GetInstance().RemoveEventListener("ELE_JOYSTICK_MOVE_END", _OnNotifyJoystickMoveEnd);
        LevelEventManager.GetInstance().RemoveEventListener("ELE_AIOBJECT_SHOWINMAP", _SetAIShowList);
        UILogicManager.GetInstance().RemoveEventListener(UILogicEventDefine.EUILogicEvent.EVENT_CHANGE_COMMON_PROPERTY, _OnNotifyPlayerStatus);
        UILogicManager.GetInstance().RemoveEventListener(UILogicEventDefine.EUILogicEvent.EVENT_JOYSTICK_MOVING, _OnNotifyJoyStickMove);
        if (myActor != null)
        {
            myActor.Alive.RemoveListener(_OnMyHeroAlive);
        }
    }

    void Update()
    {
        fElapseTime += Time.deltaTime;
        if (fElapseTime < ELAPSE_TIME) { return; }
        fElapseTime = 0;
        UpdateCharactorList();
        if (IsShowAIObj)
        {
            UpdateAICharactorList();
        }
    }

    //更新角色列表
    void UpdateCharactorList()
    {
        // For each tracked actor, the loop reuses or creates its icon and places it. The icon is
        // shown only while the actor is in sight and alive.
        for (int i = 0; i < mTempListActor.Count; i++)
        {
            DynamicCharactor actor = mTempListActor[i];
            if (actor == null)
            {
                continue;
            }
            //在此处过滤掉降落伞角色
            if (actor.staticData.RoleType == EACTORROLETYPE.PARACHUTE_EMOJI || actor.staticData.RoleType == EACTORROLETYPE.PARACHUTE_HERO
                || actor.staticData.RoleType == EACTORROLETYPE.PARACHUTE || actor.staticData.RoleType == EACTORROLETYPE.HERO_MY)
            {
                continue;
            }

            GameObject role = null;
            // A cached icon that Unity has destroyed is dropped and skipped for this tick. The
            // next tick creates a new one if the actor still has a GameObject.
            if (mDicRole.ContainsKey(actor.InstanceID))
            {
                role = mDicRole[actor.InstanceID];
                if (role == null || role.transform == null)
                {
                    mDicRole.Remove(actor.InstanceID);
                    continue;
                }
            }
            else if (actor.gameObject != null)
            {
                // Actors whose type has no minimap prefab get no icon and are tried again on each
                // tick.
                GameObject prefabObj = GetMapElementPrefab(actor);
                if (prefabObj == null)
                {
                    continue;
                }
                role = objMapRoot.xGameAddChild(prefabObj);
                _InitSetRoleInfo(actor, role);
                if (role != null)
                {
                    mDicRole.Add(actor.InstanceID, role);
                }
            }
            //更新显示的地图坐标位置，跟显示判断
            if (role != null && role.transform != null && actor.transform != null)
            {
                Transform actorTrans = actor.transform;
                Transform mapRoleTrans = role.transform;
                //角色的类型
                EACTORROLETYPE roleType = actor.staticData.RoleType;
                _SetActorInfo(actorTrans, mapRoleTrans, roleType);
                // Visibility comes from RoleInOneSightMgr's sight check combined with the actor's
                // Alive value.
                bool isInSight = RoleInOneSightMgr.GetInstance().IsInSight(actor.InstanceID);
                role.SetActive(isInSight && actor.Alive.Value);
            }
        }
        // Runs after the loop to hide icons whose actors are gone or dead, which includes icons
        // not touched above.
        _HideDeadRole();
    }

    //初始化设置角色信息
    void _InitSetRoleInfo(DynamicCharactor actor, GameObject role)
    {
        if (actor == null)
        {
            return;
        }
        //目前只有塔才有区分就的预设
        if (actor.staticData.RoleType == EACTORROLETYPE.HERO)
        {
            // Hero icons are scaled to a fifth. The head image comes from the hero's skin in the
            // combat data.
            role.transform.localScale = new Vector3(0.2f, 0.2f, 1f);
            //英雄的图标，需要从数据中心读取
            CombatCharInfo hero = TSingleton<CombatDataRemoteManager>.GetInstance().GetCombatCharByHeroInstanceID(actor.InstanceID);
            // Stays empty when no combat record matches this instance ID.
            string heroSkinName = string.Empty;
            if (hero != null)
            {
                heroSkinName = HeroPictureManager.GetSkinHeadName(hero.combatHero.heroSkin_id);
            }
            role.GetComponent<MiniMap_Hero>().SetInfo(actor, BattleDynamicAtlas, string.Format("{0}", heroSkinName));
        }
        else if (actor.staticData.RoleType == EACTORROLETYPE.TOWER)
        {
            //塔的显示跟颜色强相关
            role.GetComponent<MiniMap_Tower>().SetTeam(actor.TeamID);
            // Tower icons are scaled non-uniformly and turned 320 degrees, which is -40 around z.
            role.transform.localScale = new Vector3(0.5f, 0.6f, 1f);
            role.transform.localRotation = Quaternion.Euler(0f, 0f, 320f);
        }
    }
    //设置角色地图图标显示的信息（角色的位置）
    void _SetActorInfo(Transform actorTrans, Transform mapRoleTrans, EACTORROLETYPE roleType)
    {
        //位置跟阵营强相关
        if (LevelInfoManager.GetInstance().PlayerTeamID == 1)
        {
            // World (x, y, z) maps to icon (x, z, y) * ZoomRate, so the ground plane becomes the
            // icon's x and y. For example, world (10, 0, 20) with a ZoomRate of 2 gives (20, 40,
            // 0). The tower and non-tower branches compute the same value.
            if (roleType != EACTORROLETYPE.TOWER)
            {
                //英雄和兵都这么处理
                mapRoleTrans.localPosition = new Vector3(actorTrans.position.x, actorTrans.position.z, actorTrans.position.y) * this.ZoomRate;
            }
            else
            {
                //塔的坐标处理数据不一致，或许塔的坐标戳需要修正，不过最好不要影响其他的坐标，让小地图这边调整看看效果
                mapRoleTrans.localPosition = new Vector3(actorTrans.position.x, actorTrans.position.z, actorTrans.position.y) * this.ZoomRate;
            }
        }
        else
        {
            // For team IDs other than 1 the result is negated, which turns the map 180 degrees
            // about its center. The example above gives (-20, -40, 0).
            if (roleType != EACTORROLETYPE.TOWER)
            {
                //英雄和兵都这么处理
                mapRoleTrans.localPosition = new Vector3(actorTrans.position.x, actorTrans.position.z, actorTrans.position.y) * this.ZoomRate * -1;
            }
            else
            {
                //塔的坐标处理数据不一致，或许塔的坐标戳需要修正，不过最好不要影响其他的坐标，让小地图这边调整看看效果
                mapRoleTrans.localPosition = new Vector3(actorTrans.position.x, actorTrans.position.z, actorTrans.position.y) * this.ZoomRate * -1;
            }
        }
    }


    //处理死亡的时候需要把拜访的gameObject都移除
    void _HideDeadRole()
    {
        // Looks up each cached icon's actor again by its key and hides the icon when the actor no
        // longer exists or is dead. The cache entry is kept.
        foreach (KeyValuePair<int, GameObject> key in mDicRole)
        {
            DynamicCharactor actor = DynamicCharactorMgr.GetInstance().FindCharactor(key.Key);
            if (actor == null || !actor.Alive.Value)
            {
                key.Value.SetActive(false);
            }
        }
    }

    //角色死亡：隐藏塔和英雄的图标，主角死亡时点亮小地图
    protected override void _OnActorDead(object sender, System.EventArgs param)
    {
        // Hides tower and hero icons at once. Other types wait for the next refresh to hide them.
        DynamicCharactor actor = sender as DynamicCharactor;
        if (actor == null)
        {
            return;
        }
        if (actor.staticData.RoleType == EACTORROLETYPE.TOWER && mDicRole.ContainsKey(actor.InstanceID))
        {
            mDicRole[actor.InstanceID].SetActive(false);
        }
        if (actor.staticData.RoleType == EACTORROLETYPE.HERO && mDicRole.ContainsKey(actor.InstanceID))
        {
            mDicRole[actor.InstanceID].SetActive(false);
            // The overlay lights only when the dead hero's InstanceID equals the main hero's
            // master ID.
            if (actor.InstanceID == LevelInfoManager.GetInstance().GetMainHeroMasterID() && objMiniMapLight != null)
            {
                objMiniMapLight.SetActive(true);
            }
        }
    }

    //每一帧更新AI角色列表
    void UpdateAICharactorList()
    {
        // Works like the character loop but for AI objects. Entries without static data are queued
        // for removal after the loop.
        for (int i = 0; i < mListAIActor.Count; i++)
        {
            AICharactor aiActor = mListAIActor[i];
            //确保对象的有效性
            if (aiActor == null || aiActor.staticData == null)
            {
                mDelListAIActor.Add(aiActor);
                continue;
            }
            //索引值缓存预处理
            GameObject aiRole = null;
            if (mDicAIRole.ContainsKey(aiActor.staticData.RoleID))
            {
                aiRole = mDicAIRole[aiActor.staticData.RoleID];
                if (aiRole == null || aiRole.transform == null)
                {
                    mDicAIRole.Remove(aiActor.staticData.RoleID);
                    continue;
                }
            }
            else
            {
                GameObject prefabObj = GetMapAIObjectPrefab(aiActor);
                if (prefabObj == null)
                {
                    continue;
                }
                aiRole = objMapRoot.xGameAddChild(prefabObj);
                if (aiRole != null)
                {
                    mDicAIRole.Add(aiActor.staticData.RoleID, aiRole);
                }
            }
            //更新显示的地图坐标位置，跟显示判断
            if (aiRole != null && aiRole.transform != null && aiActor.transform != null)
            {
                Transform aiRoleTrans = aiActor.transform;
                Transform mapRoleTrans = aiRole.transform;
                //设置角色地图图标显示的信息（角色的位置）
                _SetAIActorInfo(aiRoleTrans, mapRoleTrans);
                // An AI icon is shown only while its object is Idle and the icon's local position
                // lies inside the map rectangle.
                bool isInBox = _IsInMiniMap(mapRoleTrans.localPosition.x, mapRoleTrans.localPosition.y);
                aiRole.SetActive((aiActor.State == EAIObjectState.eAIObjectState_Idle) && isInBox);
            }
        }
        // Hides dead or unknown AI icons first, then removes the queued entries from the list.
        _HideDeadAIRole();
        for (int i = 0; i < mDelListAIActor.Count; i++)
        {
            if (mDelListAIActor[i] != null)
            {
                mListAIActor.Remove(mDelListAIActor[i]);
            }
        }
        mDelListAIActor.Clear();
    }

    //设置AI角色信息
    void _SetAIActorInfo(Transform aiRoleTrans, Transform mapRoleTrans)
    {
        //地图显示位置
        //位置跟阵营强相关
        if (LevelInfoManager.GetInstance().PlayerTeamID == 1)
        {
            // The position uses the same (x, z, y) * ZoomRate mapping as characters. The rotation
            // is -yaw + CameraAngle - MINIMAP_ANGLE, so a yaw of 90 with CameraAngle 25 gives -90
            // + 25 - 40 = -105 degrees.
            mapRoleTrans.localPosition = new Vector3(aiRoleTrans.position.x, aiRoleTrans.position.z, aiRoleTrans.position.y) * this.ZoomRate;
            //处理朝向角度（这个角度，既有摄像机的角度，也有模型的角度,模拟角度修正）
            mapRoleTrans.localRotation = Quaternion.Euler(0, 0, -aiRoleTrans.rotation.eulerAngles.y + this.CameraAngle - MINIMAP_ANGLE);
        }
        else
        {
            // The mirrored position adds 180 degrees to the rotation, so the example becomes 75
            // degrees.
            mapRoleTrans.localPosition = new Vector3(aiRoleTrans.position.x, aiRoleTrans.position.z, aiRoleTrans.position.y) * -1 * this.ZoomRate;
            //处理朝向角度（这个角度，既有摄像机的角度，也有模型的角度,模拟角度修正）
            mapRoleTrans.localRotation = Quaternion.Euler(0, 0, -aiRoleTrans.rotation.eulerAngles.y + this.CameraAngle - MINIMAP_ANGLE + 180f);
        }
    }




    //处理死亡的时候需要把拜访的gameObject都移除
    void _HideDeadAIRole()
    {
        // For each icon this searches mListAIActor by RoleID. The icon is hidden when no matching
        // entry with static data exists or when the match is in the Dead state.
        foreach (KeyValuePair<int, GameObject> key in mDicAIRole)
        {
            AICharactor tempAICharactor = mListAIActor.Find(find => (find != null && find.staticData != null && find.staticData.RoleID == key.Key));
            if (tempAICharactor == null || tempAICharactor.State == EAIObjectState.eAIObjectState_Dead)
            {
                key.Value.gameObject.SetActive(false);
            }
        }
    }

    //需要加一个单位被攻击的处理，如果是塔，则在小地图上面闪烁
    protected override void _OnDamage(object sender, System.EventArgs param)
    {
        // The sender is only null-checked. The unit that is drawn is the defender taken from
        // iDefencerID.
        DynamicCharactor attacker = sender as DynamicCharactor;
        if (attacker == null)
        {
            return;
        }
        DamageInfo damageInfo = param as DamageInfo;
        if (damageInfo == null)
        {
            return;
        }
        //根据ID获取相应的角色实体对象
        DynamicCharactor actor = DynamicCharactorMgr.GetInstance().FindCharactor(damageInfo.iDefencerID);
        // The warning passes only if the defender is alive, has an icon, is a tower and belongs to
        // the player's team.
        if (actor == null || !actor.Alive.Value)
        {
            return;
        }
        //根据角色的InstanceId可以获取相应的小地图上面的对象
        if (!mDicRole.ContainsKey(actor.InstanceID))
        {
            return;
        }

        GameObject miniMapObject = mDicRole[actor.InstanceID];
        if (miniMapObject == null)
        {
            return;
        }

        //再判定TargetCharactor是否为塔，不是则不处理了
        if (actor.staticData.RoleType != EACTORROLETYPE.TOWER)
        {
            return;
        }
        //只显示本阵营的
        if (actor.TeamID != LevelInfoManager.GetInstance().PlayerTeamID)
        {
            return;
        }
        //只有在受攻击且塔为本阵营的才显示
        Transform prompt = _GetPromptObject(actor.InstanceID);
        // An existing prompt is moved back onto the tower icon and its animation is replayed.
        // SendMessage with DontRequireReceiver raises no error when no script handles the message.
        if (prompt != null)
        {
            prompt.gameObject.SetActive(true);
            Transform tran = prompt.transform;
            //加入更新坐标的机制
            tran.localPosition = miniMapObject.transform.localPosition;
            prompt.SendMessage("PlayAnimation", SendMessageOptions.DontRequireReceiver);
        }
        else
        {
            // On a tower's first hit a prompt is created from MiniMapWarnPrefab. It is tilted -35
            // degrees, cached, and set to the Alarm type before playing.
            GameObject tempGo = NGUITools.AddChild(objMapRoot, this.MiniMapWarnPrefab);
            if (tempGo != null)
            {
                Transform tran = tempGo.transform;
                //加入角色对应的小地图上面的坐标位置
                tran.localPosition = miniMapObject.transform.localPosition;
                tran.localRotation = Quaternion.Euler(0, 0, -35f);
                mDicPrompt.Add(actor.InstanceID, tran);
                tempGo.SendMessage("SetPromptType", BattleMapPrompt_UI.PromptType.Alarm, SendMessageOptions.DontRequireReceiver);
                tempGo.SendMessage("PlayAnimation", SendMessageOptions.DontRequireReceiver);
            }
        }
    }

    /// <summary>
    /// 根据对象的InstanceId，获取对象的Battle的特效对象
    /// </summary>
    /// <returns></returns>
    Transform _GetPromptObject(int InstanceID)
    {
        // Returns null when the dictionary is empty or has no entry for the ID. The caller then
        // creates a new prompt.
        Transform prompt = null;
        if (mDicPrompt == null || mDicPrompt.Count <= 0)
        {
            return null;
        }
        if (!mDicPrompt.ContainsKey(InstanceID))
        {
            return null;
        }
        prompt = mDicPrompt[InstanceID];
        return prompt;
    }

    //判断坐标是否在小地图的范围内
    bool _IsInMiniMap(float x, float y)
    {
        // Half sizes come from integer division before the conversion to float, so a width of 101
        // gives 50. The bounds are strict and centered on the origin. With a width of 200, x = 99
        // is inside and x = 100 is outside.
        float xWidth = MiniMapWidth / 2;
        float yHeight = MiniMapHeight / 2;
        if (x > -xWidth && x < xWidth && y > -yHeight && y < yHeight)
        {
            return true;
        }
        return false;
    }

    //主角复活
    void _OnMyHeroAlive(bool bCur, bool bLast)
    {
        // Acts only when the new value is true, and then hides the glow. Turning it on is handled
        // in _OnActorDead.
        if (objMiniMapLight != null)
        {
            if (bCur)
            {
                objMiniMapLight.SetActive(!bCur);
            }
        }
    }

    void _SetAIShowList(object sender, System.EventArgs param)
    {
        // Accepts only an AICharactor sender that has a transform, and adds each object once.
        AICharactor aiActor = sender as AICharactor;
        if (aiActor == null || null == aiActor.transform)
        {
            return;
        }
        if (!mListAIActor.Contains(aiActor))
        {
            mListAIActor.Add(aiActor);
        }
    }

    #region 一些通知，并不是一直在执行的方法
    //玩家属性更新
    private void _OnNotifyPlayerStatus(object param)
    {
        // The param must be a boxed int, or the cast throws. The dragons are recolored only when
        // bit value 16 is set.
        int changeMask = (int)param;
        if ((changeMask & 16) == 16)
        {
            _InitSetDragon();
        }
    }
    //事件：更新摇杆方向
    private void _OnNotifyJoyStickMove(object param)
    {
        // The param must be a boxed float holding the joystick angle in degrees. The arrow object
        // is created once and then reused.
        float fRot = (float)param;
        if (objSkillDirection == null)
        {
            objSkillDirection = objMapRoot.xGameAddChild(SkillDirectionPrefab);
        }
        if (objSkillDirection != null)
        {
            objSkillDirection.SetActive(true);
            //至少0阵营的位置是正确的
            if (LevelInfoManager.GetInstance().PlayerTeamCamp == CampType.CAMP_KARSUMEDU)
            {
                // This sets the world rotation, not localRotation. The camp is chosen here, while
                // icon positions branch on PlayerTeamID. The other camp adds 180 degrees.
                objSkillDirection.transform.rotation = Quaternion.Euler(new Vector3(0, 0, -fRot + this.CameraAngle));
            }
            else
            {
                objSkillDirection.transform.rotation = Quaternion.Euler(new Vector3(0, 0, -fRot + this.CameraAngle + 180));
            }
            //更新位置
            if (_GetActiveHeroTransform() != null)
            {
                // The arrow sits on the main hero's icon. When no such icon is cached it keeps its
                // last position.
                objSkillDirection.transform.localPosition = _GetActiveHeroTransform().localPosition;
            }
        }
    }

    //事件：摇杆方向移动结束
    void _OnNotifyJoystickMoveEnd(object sender, System.EventArgs param)
    {
        // Hides the arrow without destroying it, so the next move event shows it again.
        if (objSkillDirection != null)
        {
            objSkillDirection.SetActive(false);
        }
    }

    /// <summary>
    /// Looks up mDicRole by GetMainHeroID and returns null when no icon is cached under that ID.
    /// </summary>
    Transform _GetActiveHeroTransform()
    {
        int ID = LevelInfoManager.GetInstance().GetMainHeroID();
        if (mDicRole.ContainsKey(ID))
        {
            return mDicRole[ID].transform;
        }
        return null;
    }
    #endregion
}
