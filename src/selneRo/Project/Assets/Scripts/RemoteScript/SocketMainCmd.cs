/*
 * Lists, as short constants, the sub-commands sent on the public and main channels: the first four
 * come from EPubliSubProtcol, the rest from EPlayerSubProtcol. Because each value is also a
 * sender's slot, changing a member of either source enum moves the request to another sender.
 */
namespace selneRo.Project.Assets.Scripts.RemoteScript
{
    /// <summary>
    /// Sub-commands SeverMessageDelegate sends on the public (0) and main (1) channels; each is the
    /// slot of its sender in SocketSenderCreator.
    /// </summary>
    static class SocketMainCmd
    {
        // public channel
        public const short MAIN_POST_LOGIN = (short)EPubliSubProtcol.PUBLIC_LOGIN_SUB_LOGIN;
        /// <summary>
        /// MAIN_POST_SELECT_SERVER, MAIN_GET_RAND_ACCOUNT and MAIN_POST_REGISTER are public-channel
        /// numbers, so they may equal main-channel numbers below without clashing.
        /// </summary>
        public const short MAIN_POST_SELECT_SERVER = (short)EPubliSubProtcol.PUBLIC_LOGIN_SUB_SELECT_SERVER;
        public const short MAIN_GET_RAND_ACCOUNT = (short)EPubliSubProtcol.PUBLIC_LOGIN_SUB_GET_RAND_ACC;
        public const short MAIN_POST_REGISTER = (short)EPubliSubProtcol.PUBLIC_LOGIN_SUB_REGISTER;
        // main channel
        public const short MAIN_LOGIN = (short)EPlayerSubProtcol.LOGIN_SUB_COMMAND_LOGIN;
        /// <summary>
        /// MAIN_POST_CREATE takes LOGIN_SUB_CREATE_CHAR; like MAIN_LOGIN it is a main-channel
        /// number, not a public one.
        /// </summary>
        public const short MAIN_POST_CREATE = (short)EPlayerSubProtcol.LOGIN_SUB_CREATE_CHAR;
        public const short MAIN_FIRST_LOGIN_FINISH_GUIDE = (short)EPlayerSubProtcol.LOGIN_SUB_FRISTLOGIN;
        public const short MAIN_NOTIFY_AUXILIARY_STEP = (short)EPlayerSubProtcol.LOGIN_SUB_TEACH;
        public const short MAIN_POST_EQUIP_CHARID = (short)EPlayerSubProtcol.HERO_EQUIP_PROP;
        public const short MAIN_REQ_STRENGTHEN = (short)EPlayerSubProtcol.USER_STRENGTHEN_PROP;
        public const short MAIN_REQ_WASH = (short)EPlayerSubProtcol.USER_WASH_PROP;
        public const short MAIN_POST_UPDATE_MASTER_TASK = (short)EPlayerSubProtcol.USER_MISSION;
        public const short MAIN_POST_GET_MASTER_TASK_REWARD = (short)EPlayerSubProtcol.USER_MISSION_REWARD;
        public const short MAIN_POST_QUERY_STORE = (short)EPlayerSubProtcol.USER_STORE_CONFIG;
        public const short MAIN_REQ_BATTLE_REPORT = (short)EPlayerSubProtcol.BATTLE_REPORT;
        /// <summary>
        /// MAIN_HONG_BAO carries USER_SHARE_SUCCESS; go by the value, not the constant's name.
        /// </summary>
        public const short MAIN_HONG_BAO = (short)EPlayerSubProtcol.USER_SHARE_SUCCESS;
        public const short MAIN_POST_BUY_TIANTI_TICKET = (short)EPlayerSubProtcol.BUY_TIANTI_TICKET;
        public const short MAIN_REQ_GM = (short)EPlayerSubProtcol.UER_REQUSET_GM_CMD;
        public const short MAIN_REQ_UPDATE_SUMMONER_ICON = (short)EPlayerSubProtcol.UPDATE_SUMMONER_ICON;
        public const short MAIN_REQ_EXCHANGE_NAME = (short)EPlayerSubProtcol.USER_NAME_CHANGE;
        /// <summary>
        /// MAIN_GAME_ACTIVE comes from EPlayerSubProtcol despite the PUBLIC prefix of its source
        /// member, so it is a main-channel number.
        /// </summary>
        public const short MAIN_GAME_ACTIVE = (short)EPlayerSubProtcol.PUBLIC_LOGIN_SUB_GAMEACTIVE;
        public const short MAIN_POST_APP_STORE_STAR = (short)EPlayerSubProtcol.USER_NOTIFY_GOTOAPPSTAR;
        public const short MAIN_POST_YYB_LOGIN_USER_INFO = (short)EPlayerSubProtcol.YYB_USER_INFO;
        public const short MAIN_POST_YYB_TRANSACTION = (short)EPlayerSubProtcol.YYB_PAY_SUC;
        public const short MAIN_POST_YYB_PURCHASE = (short)EPlayerSubProtcol.YYB_PRE_PURCHASE_PRODUCT;
        /// <summary>
        /// MAIN_POST_YYB_COUNTRY carries COUNTRY_FLAG rather than a YYB_ member.
        /// </summary>
        public const short MAIN_POST_YYB_COUNTRY = (short)EPlayerSubProtcol.COUNTRY_FLAG;
        public const short MAIN_LANGUAGE_TYPE = (short)EPlayerSubProtcol.USER_LANGUAGE_TYPE;
        public const short MAIN_POST_GAIN_LUCKY_PACKAGE_BUY_ITEM = (short)EPlayerSubProtcol.STORE_GAIN_LUCKY_PACKAGE;
    }
}
