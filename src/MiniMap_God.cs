/*
 * Shows a dragon marker on the battle minimap. On the birth event it finds the actor with role ID
 * 46030, adds a marker prefab under roleRoot, and places it from the actor's local position,
 * mirrored for the player's camp. It then plays a left or right head animation. Damage
 * notifications and qualifying damage callbacks hide the marker. Listeners are added in
 * Initilization and removed in OnDestroy, so the two must stay paired.
 */
using UnityEngine;
public class MiniMap_God : BaseBattleMap
{
    public const int godDragonRoleID = 46030;
    private selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor.DynamicCharactor mGodDragonActor;
    private Transform mActorTrans;

    /// <summary>
    /// 神龙的特效表现层
    /// </summary>
    private MiniMap_GodDragon mGodDragon;

    protected override void Initilization()
    {
        base.Initilization();
        InitListener();
    }

    protected override void OnDestroy()
    {
        RemoveListener();
        base.OnDestroy();
    }

    private void InitListener()
    {
        xGameUtility.TSingleton<selneRo.GameLogic.UILogic.UILogicManager>.GetInstance().AddEventListener(selneRo.GameLogic.UILogic.UILogicEventDefine.EUILogicEvent.BattleMap_GodDragonDamage, OnNotifyGodDragonDamage);
        xGameUtility.TSingleton<selneRo.GameLogic.UILogic.UILogicManager>.GetInstance().AddEventListener(selneRo.GameLogic.UILogic.UILogicEventDefine.EUILogicEvent.BattleMap_GodDragonBirth, OnNotifyGodDragonBirth);
    }

    private void RemoveListener()
    {
        xGameUtility.TSingleton<selneRo.GameLogic.UILogic.UILogicManager>.GetInstance().RemoveEventListener(selneRo.GameLogic.UILogic.UILogicEventDefine.EUILogicEvent.BattleMap_GodDragonDamage, OnNotifyGodDragonDamage);
        xGameUtility.TSingleton<selneRo.GameLogic.UILogic.UILogicManager>.GetInstance().RemoveEventListener(selneRo.GameLogic.UILogic.UILogicEventDefine.EUILogicEvent.BattleMap_GodDragonBirth, OnNotifyGodDragonBirth);
    }

    private void OnNotifyGodDragonBirth(object param)
    {
        // mGodDragonActor is overwritten on every birth event, even with null. _OnDamage later
        // compares damage senders against it.
        mGodDragonActor = GetActorByRoleID(godDragonRoleID);
        if (null != mGodDragonActor)
        {
            InitGodDragon();
        }
    }

    private void InitGodDragon()
    {
        // If the actor, its GameObject or the marker parent roleRoot is missing, no marker is
        // created.
        if (null == mGodDragonActor || null == roleRoot || null == mGodDragonActor.gameObject)
        {
            return;
        }
        GameObject RolePrefab = GetGodDragonPrefab();
        if (null == RolePrefab)
        {
            Debug.LogError("The Prefab is null");
            return;
        }
        // Each birth event adds a new marker instance under roleRoot; mGodDragon tracks the
        // component of the latest one.
        GameObject real = xGameUtility.Helper.xGameObjectUtility.xGameAddChild(roleRoot, RolePrefab);
        ShowGodDragon(real.transform, mGodDragonActor.transform);
    }

    private void ShowGodDragon(Transform dragon, Transform actorTrans)
    {
        if (null != dragon && null != actorTrans)
        {
            // Every camp gets the same fixed 320 degree Z rotation.
            dragon.localRotation = Quaternion.Euler(0, 0, 320);
            MiniMap_GodDragon.DirectionDefine dir = MiniMap_GodDragon.DirectionDefine.Left;

            if (xGameUtility.TSingleton<selneRo.Project.Assets.Scripts.LevelScript.LevelConfig.LevelInfoManager>.GetInstance().PlayerTeamCamp == selneRo.Project.Assets.Scripts.LevelScript.LevelConfig.CampType.CAMP_TYPE_RED)
            {
                // The y and z axes are swapped so that the ground plane (x,z) maps onto the
                // minimap plane (x,y), and the result is scaled by ZoomRate. Example: an actor at
                // (10,0,-4) with ZoomRate 2 gives (20,-8,0) for red. Blue multiplies by -1 and
                // gets (-20,8,0). Any other camp keeps the position the marker got when it was
                // added.
                dragon.localPosition = new Vector3(actorTrans.localPosition.x, actorTrans.localPosition.z, actorTrans.localPosition.y) * ZoomRate;
            }
            else if (xGameUtility.TSingleton<selneRo.Project.Assets.Scripts.LevelScript.LevelConfig.LevelInfoManager>.GetInstance().PlayerTeamCamp == selneRo.Project.Assets.Scripts.LevelScript.LevelConfig.CampType.CAMP_TYPE_BLUE)
            {
                dragon.localPosition = new Vector3(actorTrans.localPosition.x, actorTrans.localPosition.z, actorTrans.localPosition.y) * ZoomRate * -1;
            }

            // Direction follows the sign of the minimap y value. A y of exactly 0 keeps the Left
            // default. In the red example, y of -8 selects Right.
            if (dragon.localPosition.y > 0)
            {
                dir = MiniMap_GodDragon.DirectionDefine.Left;
            }
            else if (dragon.localPosition.y < 0)
            {
                dir = MiniMap_GodDragon.DirectionDefine.Right;
            }

            if (null == mGodDragon || mGodDragon.transform != dragon)
            {
                // The component is cached per marker; a later birth switches to the newly added
                // object.
                mGodDragon = dragon.GetComponent<MiniMap_GodDragon>() as MiniMap_GodDragon;
            }

            // If the marker prefab has no MiniMap_GodDragon component, the marker stays as added
            // and no animation is played.
            if (null != mGodDragon)
            {
                mGodDragon.Show(dir);
            }
        }
    }

    /// <summary>
    /// The base damage handling always runs first. The marker is hidden only when the sender is a
    /// DynamicCharactor, the param is DamageInfo, the defender is found and alive, and the sender
    /// is the current dragon actor.
    /// </summary>
    protected override void _OnDamage(object sender, System.EventArgs param)
    {
        base._OnDamage(sender, param);

        var sortActor = sender as selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor.DynamicCharactor;
        if (null == sortActor)
        {
            return;
        }

        var minfo = param as selneRo.Project.Assets.Scripts.LevelScript.LevelUtility.DamageInfo;
        if (null == minfo)
        {
            return;
        }

        var defender = selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor.DynamicCharactorMgr.GetInstance().FindCharactor(minfo.iDefencerID);

        if (null == defender || !defender.Alive.Value)
        {
            return;
        }

        // Matching uses InstanceID. Before any successful birth, mGodDragonActor is null and every
        // damage event returns here.
        if (null == mGodDragonActor || sortActor.InstanceID != mGodDragonActor.InstanceID)
        {
            return;
        }

        if (null != mGodDragon)
        {
            mGodDragon.Hide();
        }
    }

    /// <summary>
    /// Hides the latest marker on any dragon damage notification. The param is not read.
    /// </summary>
    private void OnNotifyGodDragonDamage(object param)
    {
        if (null != mGodDragon)
        {
            mGodDragon.Hide();
        }
    }
}
