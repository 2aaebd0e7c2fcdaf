/*
 * Draws a minimap overlay of tower markers and an alarm marker for the 3v3 battle map. On each
 * enable, UpdateShowBigMapInfo walks all characters, creates a child marker under RoleRoot for
 * each new tower, and caches it in mDicRole by InstanceID. Each marker is placed from the tower's
 * world position, flipped for the non-1 team, and shown only while the tower is alive and in
 * sight. Dead towers are hidden both by _OnActorDead and by the sweep that ends every refresh. A
 * UI logic event separately moves one alarm marker to a polar position on the map.
 */
using selneRo.Project.Assets.Scripts.GameLogic;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using xGameData.Charactor;
using xGameEngine.Charactor;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteController.SightController;
using selneRo.Project.Assets.Scripts.LevelScript.LevelConfig;
using xGameUtility.Helper;
using System;
using System.Collections.Generic;
using UnityEngine;
using xGameUtility;
using selneRo.GameLogic.UILogic;
using static selneRo.GameLogic.UILogic.UILogicEventDefine;
using EACTORROLETYPE = xGameData.Charactor.CharactorDataDefine.EACTORROLETYPE;

public class BattleBigMap_3V3 : BaseBattleMap
{
	/// <summary>
	/// Scale for the alarm marker distance; tower placement uses ZoomRate instead.
	/// </summary>
	private const int DEFAULT_ZOOM_RATE = 180;

	private GameObject BattleMapSightPrefab;

	private GameObject objMapRoot = null;

	private Transform transSight = null;

	private List<DynamicCharactor> mListActor = new List<DynamicCharactor>();

	// key:roleID
	private Dictionary<int, GameObject> mDicRole = new Dictionary<int, GameObject>();

	public float zoomRate { get; private set; }

	protected override void Awake()
	{
		base.Awake();

        XDataBattleBigMap_3V3 bigMap = GetComponent<XDataBattleBigMap_3V3>();
        if (bigMap != null)
        {
            enabled = bigMap.enabled;
			BattleMapSightPrefab = bigMap.BattleMapSightPrefab;
        }
        // Ends by deactivating the map, so it starts hidden.
        _Init();
	}

	/// <summary>
	/// Refreshes the markers each time the map is shown.
	/// </summary>
	void OnEnable()
    {
        UpdateShowBigMapInfo();
    }

    protected override void OnDestroy()
    {     
		_RemoveListener();
		base.OnDestroy();
    }

	private void _Init()
	{
		Initilization();
		_InitListener();
		Transform thisTransform = transform;
        objMapRoot = thisTransform.Find("RoleRoot").gameObject;
		zoomRate = DEFAULT_ZOOM_RATE;
		gameObject.SetActive(false);
	}

	private void _InitListener()
	{
		TSingleton<UILogicManager>.GetInstance().AddEventListener(EUILogicEvent.BattleUI_AlarmPosition, 
			_OnNotifyUpdateAlarmPosition);
	}

	private void _RemoveListener()
	{
		TSingleton<UILogicManager>.GetInstance().RemoveEventListener(EUILogicEvent.BattleUI_AlarmPosition,
			_OnNotifyUpdateAlarmPosition);
	}

	public void UpdateShowBigMapInfo()
	{
		DynamicCharactorMgr.GetInstance().GetAllCharactors(mListActor);

		for(int i = 0; i < mListActor.Count; i++)
		{
			DynamicCharactor actor = mListActor[i];

			if(actor == null)
				continue;

			if(actor.staticData.RoleType != EACTORROLETYPE.MAPROLE_TOWER)
				continue;

			GameObject role = null;
			// A cached marker whose GameObject has been destroyed is dropped and skipped this
			// pass; the next refresh creates a new one.
			if(mDicRole.ContainsKey(actor.InstanceID))
			{
				role = mDicRole[actor.InstanceID];

				if(role == null || role.transform == null)
				{
					mDicRole.Remove(actor.InstanceID);
					continue;
				}

			}
			else if(actor.gameObject != null)
			{
                GameObject prefab = GetMapElementPrefab(actor);
                // A missing prefab skips only this tower.
                if (prefab == null)
                    continue;
                role = xGameObjectUtility.xGameAddChild(objMapRoot, prefab);
                _InitSetRoleInfo(actor, role);
				// Only markers that were actually created are cached, so a failed creation is
				// retried on the next refresh.
				if(role != null)
				{
					mDicRole.Add(actor.InstanceID, role);
				}
			}

			if(role != null && role.transform != null)
			{
				if(actor.transform != null)
				{
					Transform mapRoleTrans = role.transform;
					Transform actorTrans = actor.transform;
					EACTORROLETYPE roleType = actor.staticData.RoleType;
					_SetActorInfo(actorTrans, mapRoleTrans, roleType);

					bool isInSight = TSingleton<RoleInOneSightMgr>.GetInstance().IsInSight(actor.InstanceID);
					// A live tower outside the player's sight stays hidden on the map.
					role.SetActive(isInSight && actor.Alive.Value);
				}
				else
				{
					continue;
				}
			}
		}

		// Catches towers that are dead or no longer found, including ones skipped above.
		_HideDeadRole();
	}

	private void _InitSetRoleInfo(DynamicCharactor actor,GameObject role)
	{
		if(actor.staticData.RoleType == EACTORROLETYPE.MAPROLE_TOWER)
		{
			// Expects the tower prefab to carry a MiniMap_Tower component.
			role.GetComponent<MiniMap_Tower>().SetTeam(actor.TeamID);

            Transform roleTrans = role.transform;
		    if(roleTrans != null)
			{   
			    roleTrans.localScale = Vector3.one;
		    }

			role.transform.localRotation = Quaternion.Euler(0,0,320);
		}
		
	}

	private void _SetActorInfo(Transform actorTrans,Transform mapRoleTrans,EACTORROLETYPE roleType)
	{
		int playerSide = TSingleton<LevelInfoManager>.GetInstance().PlayerTeamID;
		// Team 1 maps world (x, z) to map (x, y); any other team negates the vector, turning the
		// map 180 degrees so both sides see their own base in the same place.
		if(playerSide == 1)
		{
			if(roleType == EACTORROLETYPE.MAPROLE_TOWER)
			{
				// World y (height) goes into the marker's local z.
				mapRoleTrans.localPosition = new Vector3(actorTrans.position.x, actorTrans.position.z, actorTrans.position.y) * ZoomRate; 
			}
		}
		else
		{
			if(roleType == EACTORROLETYPE.MAPROLE_TOWER)
			{
				// enemy camp
				mapRoleTrans.localPosition = new Vector3(actorTrans.position.x, actorTrans.position.z, actorTrans.position.y) * ZoomRate * -1.0f;
			}
		}
	}

	private void _HideDeadRole()	
	{
		// Only toggles active state, so enumerating the dictionary here is not disturbed.
		foreach(KeyValuePair<int,GameObject> pair in mDicRole)
		{
			DynamicCharactor actor = DynamicCharactorMgr.GetInstance().FindCharactor(pair.Key);
			if(actor == null || actor.Alive.Value == false)
			{
				pair.Value.SetActive(false);
			}
		}
	}

	private void _OnNotifyUpdateAlarmPosition(object param)
	{
		// The event payload must be a boxed Vector2, or the cast throws.
		Vector2 pos = (Vector2)param;
		float rad = _GetRad(pos.x, pos.y);
		if(transSight != null)
		{
			transSight.gameObject.SetActive(true);
			// Length of pos times zoomRate gives the distance, and _GetRad gives the direction;
			// e.g. pos (0, 1) gives 60 degrees and (90, 155.9, 0).
			transSight.localPosition = new Vector3(Mathf.Cos(rad), Mathf.Sin(rad), 0) * zoomRate * Mathf.Sqrt(pos.x*pos.x + pos.y*pos.y);
		}
		else if (transSight == null)
		{
			GameObject sight = NGUITools.AddChild(objMapRoot, BattleMapSightPrefab);
			if(sight != null)
			{
				sight.transform.localRotation = Quaternion.Euler(0, 0, -35);
				transSight = sight.transform;
			}
		}
	}
	
	private float _GetRad(float x,float y)
	{
		float angle = 0;
		if(x != 0 || y != 0)
		{
			// Acos gives the unsigned angle from +x, 57.295782 converts it to degrees, and Sign(y)
			// puts it below the axis for negative y. Then 30 degrees are subtracted: (1, 0) gives
			// -30, (0, -1) gives -120. A zero vector skips this step and returns 0.
			angle = Mathf.Acos(x/Mathf.Sqrt(x*x+y*y))*57.295782f*Mathf.Sign(y) - 30;
		}
		return angle * Mathf.Deg2Rad;
	}

	protected override void _OnActorDead(object sender, EventArgs param)
	{
		DynamicCharactor actor = sender as DynamicCharactor;
		if (actor == null)
		{
			return;
		}
		if(actor.staticData.RoleType == EACTORROLETYPE.MAPROLE_TOWER && 
			mDicRole.ContainsKey(actor.InstanceID))
		{
			// Hides the marker as soon as the tower dies, without waiting for the next refresh.
			mDicRole[actor.InstanceID].SetActive(false);
		}    
	}
}
