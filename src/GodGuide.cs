/*
 * Shows a one-time pointer from the main hero to a fixed spot on the map when combat starts, and
 * records its progress in PlayerPrefs. When the combat-start level event fires, OnCombatStart
 * checks two stored keys, reuses or fetches the arrow and marker objects from the cache pool,
 * places the marker by the player's camp, finds the hero's transform and sets mIsGuide. Update
 * then keeps the arrow under the hero and turned toward the marker. Once the hero comes near the
 * marker, Update hides both objects and writes the count and finish flag. The listener added in
 * Awake is removed in OnDestroy.
 */
using System;
using UnityEngine;
using xGameUtility;
using xGameEngine.Audio;
using xGameData.Charactor;
using selneRo.Project.Assets.Scripts.LevelScript.LevelUtility;
using selneRo.Project.Assets.Scripts.LevelScript.LevelConfig;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using xGameEngine.MemCache.GameObjectCachePool;

public class GodGuide : MonoBehaviour
{
    /// <summary>
    /// Upper bound checked against the stored "GodGuideCount"; when the stored value reaches 3 or
    /// more, OnCombatStart skips the guide.
    /// </summary>
    public const int godGuideCount  = 3;

    /// <summary>
    /// Half-width, in world units, of the square around the marker that counts as arrival; each
    /// axis is tested on its own, so this is a box and not a circle.
    /// </summary>
    public const int markRadius     = 2;

    public const string directionPrefabPath     = "Effect/newplayer_arrow";

    public const string positionPrefabPath      = "Effect/newplayer_arrow2";

    private bool                                mIsGuide;
    private int                                 godCount;

    private Transform                           mActorTrans;

    private GameObject                          mArrowObj;
    private GameObject                          mMarkObj;

    private Transform                           mMarkTrans;
    private Transform                           mArrowTrans;

    /// <summary>
    /// Only x and z are written each frame, so the arrow keeps whatever y this vector already
    /// holds, which is 0 unless changed elsewhere.
    /// </summary>
    private Vector3                             mArrowVec;
    private Vector3                             mMarkVec;

    private void Awake()
    {
        this.Init();
    }

    private void OnDestroy()
    {
        this.RemoveListener();
    }

    void Update()
    {
        if (this.mIsGuide)
        {
            // Nothing runs while the arrow is hidden, so a finished guide stops all per-frame work
            // without clearing mIsGuide.
            if (null != this.mArrowObj && this.mArrowObj.activeSelf)
            {
                if (null != this.mArrowTrans)
                {
                    this.mArrowVec.x = this.mActorTrans.position.x;
                    this.mArrowVec.z = this.mActorTrans.position.z;

                    this.mArrowTrans.position = this.mArrowVec;

                    this.mArrowTrans.LookAt(this.mMarkVec);
                }

                // Arrival test on the x/z plane. For example, an arrow at (-13, 0, -18) and a
                // marker at (-14, 0, -19) differ by 1 on each axis, which is under 2, so the guide
                // completes.
                if (Mathf.Abs(mArrowVec.x - mMarkVec.x) < GodGuide.markRadius && Mathf.Abs(mArrowVec.z - mMarkVec.z) < GodGuide.markRadius)
                {
                    this.mMarkObj.SetActive(false);
                    this.mArrowObj.SetActive(false);

                    SetGodGuideCount(this.godCount++);

                    // Writes "IsGodGuide" = 0, so IsNeedGodGuide returns false on later combats
                    // and OnCombatStart exits early.
                    this.SetFinishThisGuide();
                }
            }
        }
    }

    private void Init()
    {
        this.InitListener();
    }

    private void InitListener()
    {
        LevelEventManager.GetInstance().AddEventListener("level_event_combat_start", OnCombatStart);
    }

    private void RemoveListener()
    {
        LevelEventManager.GetInstance().RemoveEventListener("level_event_combat_start", OnCombatStart);
    }

    private void OnCombatStart(object raiser, EventArgs e)
    {
        
        // A missing "IsGodGuide" key reads as 1, so a fresh install shows the guide.
        if (!this.IsNeedGodGuide())
        {
            this.mIsGuide = false;
            return;
        }

        this.godCount = GetGodGuideCount();

        if (this.godCount >= godGuideCount)
        {
            mIsGuide = false;
            return;
        }

        // The arrow and marker are fetched once and kept, so a later combat reuses the same
        // objects instead of taking new ones from the pool.
        if (null == this.mArrowObj)
        {
            this.mArrowObj = CreateObject(GodGuide.directionPrefabPath);
        }


        if (null != this.mArrowObj)
        {
            this.mArrowTrans = this.mArrowObj.transform;
			// Each object is hidden right after it is fetched and shown again further down, so it
			// only appears after all of the earlier checks have passed.
			this.mArrowObj.SetActive(false);

        }

        if (null == this.mMarkObj)
        {
            this.mMarkObj = CreateObject(GodGuide.positionPrefabPath);

            if(this.mMarkObj)
            {
                this.mMarkTrans = this.mMarkObj.transform;
				this.mMarkObj.SetActive(false);
            }
        }

        if (null != this.mMarkObj)
        {
			this.mMarkObj.SetActive(true);

        }

        if (null != this.mArrowObj)
        {
			this.mArrowObj.SetActive(true);

        }

        // The marker target is stored in mMarkVec only when the marker transform exists; Update
        // aims the arrow and tests arrival against this vector.
        if (null != this.mMarkTrans)
        {
            mMarkVec = this.GetMarkPosition();
            this.mMarkTrans.position = mMarkVec;
        }

        // The hero transform is looked up only once; if the hero is not found, the field stays
        // null and the lookup is tried again on the next combat start.
        if (null == this.mActorTrans)
        {
            DynamicCharactor mainHero = DynamicCharactorMgr.GetInstance().FindCharactor(LevelInfoManager.GetInstance().GetMainHeroMasterID());
            if (null != mainHero)
            {
                this.mActorTrans = mainHero.transform;
            }
        }

        mIsGuide = true;
    }

    private bool IsNeedGodGuide()
    {
        int isNeedGodGuide = PlayerPrefs.GetInt("IsGodGuide", 1);

        return 1 == isNeedGodGuide ? true : false;
    }

    private void SetFinishThisGuide()
    {
        PlayerPrefs.SetInt("IsGodGuide", 0);
    }

    private int GetGodGuideCount()
    {
        return PlayerPrefs.GetInt("GodGuideCount", 0);
    }

    private void SetGodGuideCount(int count)
    {
        PlayerPrefs.SetInt("GodGuideCount", count);
    }

    
    /// <summary>
    /// 获取目标坐标，取决于哪方是玩家
    /// </summary>
    private Vector3 GetMarkPosition()
    {
        if(CampType.CAMP_TYPE_LEFT == LevelInfoManager.GetInstance().PlayerTeamCamp)
        {
            return new Vector3(-14, 0, -19);
        }
        else if(CampType.CAMP_TYPE_RIGHT == LevelInfoManager.GetInstance().PlayerTeamCamp)
        {
            return new Vector3(11, 0, 17);
        }
        
        return Vector3.zero;
    }


    /// <summary>
    /// Takes an instance for the given path from the game object cache pool and places it at the
    /// origin; callers treat a null result as "no object".
    /// </summary>
    public GameObject CreateObject(string path)
    {
        return (GameObject)GameObjectCacheMgr.GetInstance().GetObject(path, Vector3.zero, true);
    }
}
