/*
 * Level-wide enums: why a battle ended and its result, camera adjustment axes, damage sources and
 * types, player move kinds, level event IDs and PVP end reasons, plus a joystick callback type.
 */
using UnityEngine;

namespace selneRo.Project.Assets.Scripts.LevelScript.LevelUtility
{
    /// <summary>
    /// Numbered from 1: Kill_Soldier is 1, Capitulate 6 and BattleEnd_Base_Others 7.
    /// </summary>
    public enum BattleEndReason
    {
        /// <summary>
        /// 杀死敌方精英怪
        /// </summary>
        BattleEnd_Kill_Soldier = 1, 

        /// <summary>
        /// 杀死敌方英雄
        /// </summary>
        BattleEnd_Kill_Hero, 

        /// <summary>
        /// 摧毁敌方主水晶
        /// </summary>
        BattleEnd_Base_Dead,

        /// <summary>
        /// 敌方拒绝重连
        /// </summary>
        BattleEnd_OffLine,

        /// <summary>
        /// 超时
        /// </summary>
        BattleEnd_OutTime,

        /// <summary>
        /// 对方强制投降
        /// </summary>
        Capitulate,

        /// <summary>
        /// 敌方基地被摧毁
        /// </summary>
        BattleEnd_Base_Others,

        /// <summary>
        /// BattleEnd_Max is 8, one past the last reason.
        /// </summary>
        BattleEnd_Max,
    }

    /// <summary>
    /// Win is 1 and Lose is 2, so a default 0 is neither result. The lowercase and uppercase
    /// aliases below share these two values.
    /// </summary>
    public enum Combat_Result
    {
        Combat_Win = 1,
        Combat_Lose,
        /// <summary>
        /// The spellings the battle-end screens use.
        /// </summary>
        player_win = Combat_Win,
        COMBAT_WIN = Combat_Win,
        player_lose = Combat_Lose,
        COMBAT_LOST = Combat_Lose,
    }

    /// <summary>
    /// Camera adjustment axes, with ECADT_NONE at 0 as the default.
    /// </summary>
    public enum ECameraAdjustType
    {
        ECADT_NONE,
        ECADT_X,
        ECADT_Z,
        ECADT_FOV,
    }

    /// <summary>
    /// Damage sources from 0; EDST_MAX is 5, a count that includes EDST_NONT.
    /// </summary>
    public enum EDamageSourceType
    {
        EDST_NONT = 0,
        EDST_ATTACK,
        EDST_SKILL,
        EDST_RETURN,
        EDST_ITEM,
        EDST_MAX,
    }

    /// <summary>
    /// Damage types from 1: AD 1, AP 2, real 3, all 4, with END_DAMAGE at 5, one past ALL_DAMAGE.
    /// </summary>
    public enum EDamageType
    {
        AD_DAMAGE = 1,
        AP_DAMAGE,
        REAL_DAMAGE,
        ALL_DAMAGE,
        END_DAMAGE,
    }

    /// <summary>
    /// Move kinds, with MoveType_Normal at 0 as the default.
    /// </summary>
    public enum EPlayerMoveType
    {
        MoveType_Normal = 0,
        MoveType_Skill,
        MoveType_Abnormal,
        MoveType_Tranport,
        MoveType_Collison,
    }

    /// <summary>
    /// A void callback that takes a single int.
    /// </summary>
    public delegate void ExactJoyStickFunc(int ty);

    /// <summary>
    /// Event IDs numbered implicitly from 0 in declaration order. Inserting or moving a member
    /// renumbers every event after it.
    /// </summary>
    public enum LevelEventDefine
    {
        /// <summary>
        /// 战斗开始
        /// </summary>
        ELE_COMBAT_START = 0,

        /// <summary>
        /// 个人战斗开始
        /// </summary>
        ELE_COMBATANMI_START,

        /// <summary>
        /// 战斗开始倒计时
        /// </summary>
        ELE_COMBAT_START_COUNT_DOWN,
        /// <summary>
        /// Value 3, directly after the countdown start at 2.
        /// </summary>
        ELE_COMBAT_START_COUNT_DOWN_END,

        /// <summary>
        /// 战斗结束
        /// </summary>
        ELE_COMBAT_END,

        /// <summary>
        /// ActorSpawn delay死亡复活
        /// </summary>
        ELE_ACTOR_SPAWN,

        /// <summary>
        /// Actor死亡
        /// </summary>
        ELE_ACTOR_NOTIFYDEAD,
        /// <summary>
        /// Value 7, distinct from ELE_ACTOR_NOTIFYDEAD at 6.
        /// </summary>
        ELE_ACTOR_DEAD,

        /// <summary>
        /// Actor完成死亡回调
        /// </summary>
        ELE_ACTOR_PROCESS_DEAD,

        /// <summary>
        /// Actor即将死亡，延迟播死亡表现
        /// </summary>
        ELE_ACTOR_DELAY_DEAD,

        /// <summary>
        /// 复活
        /// </summary>
        ELE_ACOTR_RESPAWN,

        /// <summary>
        /// 完成删除AIObject时回调
        /// </summary>
        ELE_AIOBJ_DESTORY,

        /// <summary>
        /// 相机参数参数调整
        /// </summary>
        ELE_CAMERA_ADJUEST,

        /// <summary>
        /// 相机绑定主角
        /// </summary>
        ELE_CAMERA_FOCUS_ACTOR,

        /// <summary>
        /// 完成摄像机跟随玩家
        /// </summary>
        ELE_CAMERA_FOCUS_ACTOR_DONE,

        /// <summary>
        /// 主角换人
        /// </summary>
        ELE_ACTIVE_ACTOR_CHANGED,

        /// <summary>
        /// 摄像机视角换人
        /// </summary>
        ELE_LOOKAT_ACTOR_CHANGED,

        /// <summary>
        /// Value 17, one past ELE_LOOKAT_ACTOR_CHANGED; from here most events have no description.
        /// </summary>
        ELE_ACTOR_EVENT_REQUESTDAMAGE,
        ELE_ACTOR_EVENT_PROCESSDAMAGE,
        ELE_ACTOR_EVENT_DAMAGE,
        ELE_CAMERA_ENEMY_ROOT,
        ELE_CAMERA_SHAKE,
        ELE_CAMERA_STOPMOVE,

        ELE_COMBAT_INIT_STARTE,

        ELE_CAMERA_UP,
        ELE_CAMERA_DOWN,

        ELE_DRAG_DOWN,
        ELE_CAN_NOT_PICK_ITEM,
        ELE_ACTOR_EVENT_ATK,

        ELE_ACTOR_RESPAWN_POS,

        ELE_ACTOR_EVENT_USESKILL,
        ELE_ACTOR_EVENT_REQSKILL,
        ELE_ACTOR_EVENT_USE_SUPER_SKILL,
        ELE_ACTOR_EVENT_REQSKILL_FAILED,
        ELE_ACTOR_EVENT_USE_SKILL_SUCCESS, //技能真正触发 等同ELE_ACTOR_EVENT_USESKILL
        ELE_ACTOR_EVENT_USE_SKILL_KEY, //等同ELE_ACTOR_EVENT_APPLY_SKILL_EFFECT
        ELE_ACTOR_EVENT_USE_SKILL_END,
        ELE_ACTOR_EVENT_CHANNEL_SKILL,

        ELE_ACTOR_EVENT_ADD_ABNORMAL,
        ELE_ACTOR_EVENT_REMOVE_ABNORMAL,
        ELE_ACTOR_EVENT_COLLSION_ENTER,
        ELE_ACTOR_EVENT_HEALED,

        ELE_EVENT_ADD_BUFF,
        ELE_EVENT_REMOVE_BUFF,
        ELE_EVENT_TAUNT_BUFF,

        ELE_ACTOR_EVENT_REQ_CHANGE_ACTION,
        ELE_ACTOR_EVENT_CHANGE_ACTION,

        ELE_ACTOR_EVENT_MISS,
        ELE_GAME_PAUSE,

        ELE_SERVER_NOTIFY_COMBAT_REPORTER,
        ELE_ACTOR_EVENT_REQ_CHANGE_TARGET,
        ELE_ACTOR_EVENT_CLICK_CHANGE_TARGET,
        ELE_JOYSTICK_MOVE,
        ELE_JOYSTICK_MOVE_END,
        ELE_JOYSTICK_MOVE_OUT,
        ELE_JOYSTICK_MOVE_ANY,
        ELE_MOVE_MiniMap,

        ELE_ADD_DEPOT_ITEM,
        ELE_REMOVE_DEPOT_ITEM,

        ELE_HIT_TARGET,
        ELE_SET_MOVE_TARGET,
        ELE_EARN_MONEY_FROM_ENEMY,
        ELE_ACTOR_INPUT_CONTEOLL,
        ELE_ACTOR_BUTTONINPUT_CONTEOLL,

        ELE_ACTOR_ADD_TAG,
        ELE_ACTOR_REMOVE_TAG,

        ELE_COMBAT_NOTIFY_MESSAGE,
        ELE_COMBAT_NOTICE_MESSAGE,
        ELE_COMBAT_NOTIFY_WAVENUM,
        ELE_COMBAT_NOTIFY_WAVETIME,
        ELE_PVNCOMBAT_END,

        ELE_AIOBJECT_SYC,
        ELE_AIOBJECT_TARGET,
        ELE_CHANGEMODEL_SYC,
        ELE_VISIBLECHANGE_SYC,
        ELE_AIOBJECT_SHOWINMAP,
        ELE_AIOBJECT_DIE,
        ELE_ACTOR_EVENT_SKILLEFFECT_ACTION,
        ELE_ACTOR_EVENT_SKILLEFFECT_SUCCEE,

        ELE_ACTOR_EVENT_FLASH_REV,

        ELE_ACTOR_ATTRIBUTE_ALL_REV,
        ELE_ACTOR_ATTRIBUTE_REV,
        ELE_ACTOR_ADDSHEILD,
        ELE_COMBAT_OPEN,
        
        ELE_BEGIN_BACK_HOME,
        ELE_VOICE_ROOM_REV,
        ELE_MUTE_VOICE,

        ELE_CLUSTER_ADD,
        ELE_CLUSTER_DISPEAR,
        ELE_CLUSTER_APPEAR,
        ELE_JOYSTICK_TURNNEL_DIR,

        /// <summary>
        /// The last event. New events appended after it leave every earlier value unchanged.
        /// </summary>
        ELE_OB_TARGET_SELECT,
    }

    /// <summary>
    /// Numbered 1 to 5, equal in value to BattleEnd_Kill_Soldier through BattleEnd_OutTime of
    /// BattleEndReason.
    /// </summary>
    public enum PVPEndReason
    {
       PVP_Win_Why_Soldier = 1, 
       PVP_Win_Why_Hero,		    
       PVP_Win_Why_Base, 	    
       PVP_Win_Why_OffLine, 
       PVP_Win_Why_OutTime   
    }
}
