using UnityEngine;

namespace selneRo.Project.Assets.Scripts.DataManager
{
    /// <summary>
    /// Names shared across the game: PlayerPrefs keys, the messages sent to the HUD text and
    /// character objects, the dummy transforms looked up on a character, and the names of the
    /// parameters read from the global and combat Lua parameter scripts.
    /// </summary>
    public static class GlobalDefine
    {
        //----------------PlayerPrefs keys----------------
        public const string GAME_USER_NAME_STRING = "GAME_USER_NAME";
        public const string GAME_USER_PSD_STRING = "GAME_USER_PSD";
        public const string GAME_USER_SID = "GAME_USER_SID";
        public const string GAME_UPDATELIST_URL = "GAME_UPDATELIST_URL";
        public const string GAME_UPDATELIST_URL2 = "GAME_UPDATELIST_URL2";
        public const string GAME_UPDATELIST_VER = "GAME_UPDATELIST_VER";
        public const string GAME_SPLASH_VER = "GAME_SPLASH_VER";
        /// <summary>
        /// The version the server announced last; GAME_SPLASH_VER holds the one downloaded.
        /// </summary>
        public const string GAME_SPLASH_VER_NEW = "GAME_SPLASH_VER_NEW";
        public const string GAME_SPLASH_LANGUAGE = "GAME_SPLASH_LANGUAGE";
        public const string OFFLINE_USERDATA_CRC = "OFFLINE_USERDATA_CRC";
        public const string OFFLINE_MODE_STATE = "OFFLINE_MODE_STATE";

        //----------------SendMessage names----------------
        /// <summary>
        /// Sent to a HUD text object with an STGameDelegateHUDTextAddParam to show one entry.
        /// </summary>
        public const string GAME_DELEGATE_HUDTEXT = "OnGameDelegateHUDText";
        /// <summary>
        /// Sent to a HUD text object with the Transform it follows.
        /// </summary>
        public const string GAME_DELEGATE_HUDTARGET = "OnGameDelegateHUDTarget";
        /// <summary>
        /// Sent to a character's GameObject with a bool when it is shown or hidden.
        /// </summary>
        public const string GAME_DELEGATE_PLAYER_VISIBLE = "OnGameDelegatePlayerVisible";

        //----------------Character dummies----------------
        public const string PLAYER_FOOT_NAME = "Dummy_foot_0";
        public const string PLAYER_ROOT_NAME = "Dummy_Root";

        //----------------Resources and scripts----------------
        /// <summary>
        /// Preload group loaded for every battle; the group of this name followed by the map
        /// mode number is added to it.
        /// </summary>
        public const string COMMON_RES_GROUP_NAME = "Common";
        public const string COMMON_LUA_ADDROLE_SC = "SelectAddRole";
        public const string COMMON_LUA_ADDROLE_FN = "GetAddRoleID";
        /// <summary>
        /// Hit effect played when the skill that hit configures none.
        /// </summary>
        public const int DEFALUT_DAMAGE_EFFECT = 1;

        //----------------Switches set from the system settings----------------
        public static bool IntelligentUseSkill;
        public static bool IntelligentUseSkillPriorHero;
        public static bool DragSwitchTarget;

        //----------------Global parameter script----------------
        public const string LUA_PARAM_NOTICE_START_ID = "NOTICE_START_ID";
        public const string LUA_PARAM_DOUBLE_KILL_INTERVAL_TIMS = "DOUBLE_KILL_INTERVAL_TIMS";
        public const string LUA_PARAM_JUMP_CHARGE = "JUMP_CHARGE";
        public const string LUA_PARAM_FRIENDS_DEFAULT_MAXFRIENDSCOUNT = "FRIENDS_DEFAULT_MAXFRIENDSCOUNT";
        public const string LUA_PARAM_MAX_INSCRIPTION_PAGE_NUM = "MAX_INSCRIPTION_PAGE_NUM";
        public const string LUA_PARAM_MAX_SCORE_PVE = "MAX_SCORE_PVE";
        public const string LUA_PARAM_MAX_SCORE_1V1 = "MAX_SCORE_1V1";
        public const string LUA_PARAM_MAX_SCORE_2V2 = "MAX_SCORE_2V2";
        public const string LUA_PARAM_MAX_SCORE_3V3 = "MAX_SCORE_3V3";
        public const string LUA_PARAM_MAX_SCORE_PRO = "MAX_SCORE_PRO";
        public const string LUA_PARAM_PUSHMESSAGETIME1 = "PUSHMESSAGETIME1";
        public const string LUA_PARAM_PUSHMESSAGETIME2 = "PUSHMESSAGETIME2";
        public const string LUA_PARAM_PUSHMESSAGEID1 = "PUSHMESSAGEID1";
        public const string LUA_PARAM_PUSHMESSAGEID2 = "PUSHMESSAGEID2";
        public const string LUA_PARAM_ACTIVATIONCODE = "ACTIVATIONCODE";

        //----------------Combat parameter script----------------
        public const string LUA_PARAM_SERVER_INVISIBLE = "SERVER_INVISIBLE";
        public const string LUA_PARAM_SERVER_ROLEVISIBLE = "SERVER_ROLEVISIBLE";
        public const string LUA_PARAM_SERVER_LEVELVISIBLE = "SERVER_LEVELVISIBLE";
        public const string LUA_PARAM_INDIRECT_KILL_INTERVAL_TIME = "INDIRECT_KILL_INTERVAL_TIME";
        public const string LUA_PARAM_KILL_SPREE_NUM = "KILL_SPREE_NUM";
        public const string LUA_PARAM_DOMINATING_NUM = "DOMINATING_NUM";
        public const string LUA_PARAM_WICKED_SICK_NUM = "WICKED_SICK_NUM";
        public const string LUA_PARAM_GOD_LIKE_NUM = "GOD_LIKE_NUM";
        public const string LUA_PARAM_HOLY_SHIT_NUM = "HOLY_SHIT_NUM";
        public const string LUA_PARAM_SELECTPURVIEW = "SELECTPURVIEW";
        public const string LUA_PARAM_BACKWARD_ANGLE = "BACKWARD_ANGLE";
        public const string LUA_PARAM_BATTLE_FIGHT_TIME = "BATTLE_FIGHT_TIME";
        public const string LUA_PARAM_HERO_ATTACK_SOUND_MAX_TIMES = "HERO_ATTACK_SOUND_MAX_TIMES";
        public const string LUA_PARAM_HERO_ATTACK_SOUND_RESET_TIME = "HERO_ATTACK_SOUND_RESET_TIME";
        public const string LUA_PARAM_CLIENT_DATASAFE = "CLIENT_DATASAFE";
        public const string LUA_PARAM_BEAR_CONTROLLER_DIS = "BEAR_CONTROLLER_DIS";
        public const string LUA_PARAM_POSITION_SYN_ANGLE = "POSITION_SYN_ANGLE";
        public const string LUA_PARAM_POSITION_SYN_TIME = "POSITION_SYN_TIME";
        public const string LUA_PARAM_STANDVOICE_TIME = "STANDVOICE_TIME";
        public const string LUA_PARAM_MOVEVOICE_TIME = "MOVEVOICE_TIME";
        public const string LUA_PARAM_ANIMLOOP_TIME = "ANIMLOOP_TIME";
        public const string LUA_PARAM_AUTOSTART_SONITEM = "AUTOSTART_SONITEM";
        public const string LUA_PARAM_PROSHOP_DISTANCE3V3 = "PROSHOP_DISTANCE3V3";
        public const string LUA_PARAM_SHOP_DISTANCE5V5 = "SHOP_DISTANCE5V5";
        public const string LUA_PARAM_PROSHOP_DISTANCE5V5 = "PROSHOP_DISTANCE5V5";
        public const string LUA_PARAM_DLDSHOP_DISTANCE5V5 = "DLDSHOP_DISTANCE5V5";
        public const string LUA_PARAM_RELAXSHOP_DISTANCE5V5 = "RELAXSHOP_DISTANCE5V5";
        public const string LUA_PARAM_SHOP_DISTANCE3V3 = "SHOP_DISTANCE3V3";
        public const string LUA_PARAM_SHOP_DISTANCE = "SHOP_DISTANCE";
        public const string LUA_PARAM_EFFECT_SHOW_DIS = "EFFECT_SHOW_DIS";
        public const string LUA_PARAM_AUTOLEARNSKILL_TIME = "AUTOLEARNSKILL_TIME";
        public const string LUZ_PARAM_ADD_MONEY_PERCENT = "ADD_MONEY_PERCENT";
        public const string LUA_PARAM_GOLD_STAGE = "GOLD_STAGE";
        public const string LUA_PARAM_VICTORY_KILLHERONUM = "VICTORY_KILLHERONUM";
        public const string LUA_PARAM_VICTORY_KILLSOLIDERNUM = "VICTORY_KILLSOLIDERNUM";
        public const string LUA_PARAM_HIT_SHOW_TIME = "HIT_SHOW_TIME";
        public const string LUA_PARAM_DEADADDTIEN_PERMIN_TIME = "DEADADDTIEN_PERMIN_TIME";
        public const string LUA_PARAM_DEADADDTIEN_LOOPTIME_TIME = "DEADADDTIEN_LOOPTIME_TIME";
        public const string LUA_PARAM_DEADADDTIEN_STARTTIME_TIME = "DEADADDTIEN_STARTTIME_TIME";
        public const string LUA_PARAM_FLASH_CD = "FLASH_CD";
        public const string LUA_PARAM_FLASH5V5_CD = "FLASH5V5_CD";
        public const string LUA_PARAM_FLASH5V5DLD_CD = "FLASH5V5DLD_CD";
        public const string LUA_PARAM_FLASH5V5RELAX_CD = "FLASH5V5RELAX_CD";
        public const string LUA_PARAM_TRANSMISSION_CD = "TRANSMISSION_CD";
        public const string LUA_PARAM_TRANSMISSIONDLD_CD = "TRANSMISSIONDLD_CD";
        public const string LUA_PARAM_TRANSMISSIONRELAX_CD = "TRANSMISSIONRELAX_CD";
        public const string LUA_PARAM_EXPOSETIME = "EXPOSETIME";
        public const string LUA_PARAM_EXPOSERATE = "EXPOSERATE";
        public const string LUA_PARAM_MVOESPEEDLIMIT = "MVOESPEEDLIMIT";
        public const string LUA_PARAM_REPAWNTIMEPER = "REPAWNTIMEPER";
        public const string LUA_PARAM_ADDATTACKSPEED = "ADDATTACKSPEED";
        public const string LUA_PARAM_ADDBASEATTACKSPEED = "ADDBASEATTACKSPEED";
        public const string LUA_PARAM_MOVE_ATTACK_ANGLE = "MOVE_ATTACK_ANGLE";

        /// <summary>
        /// One entry of floating text: what to show (a number or a string), its colour, how long
        /// it stays, and for damage the positions it flies between.
        /// </summary>
        public struct STGameDelegateHUDTextAddParam
        {
            public object obj;
            public Color c;
            public float stayDuration;
            public bool bOB;
            public Vector3 srcPos;
            public Vector3 destPos;
        }
    }
}
