/*
 * Keeps the logged-in character's state in the UserData singleton: numeric attributes in a table
 * of change notifiers, plus hero, skin, item, skill, weapon and battle-record collections. Server
 * messages enter through the OnServerNotify methods, which rebuild or merge these collections and
 * send attribute values through UpdateUserProperty, which stores them and raises
 * USER_DATA_UPDATECHARINFO; the properties read from the same store. WriteUserLocalData saves a
 * cache file of '0'/'1' characters and a CRC in PlayerPrefs, and ReadUserLocalData restores it
 * only when that CRC matches, so the two must be used as a pair. Feature flags are tested bitwise.
 */
using UnityEngine;
using System.Collections;
using xGameUtility;
using System.Collections.Generic;
using System;
using System.IO;
using System.Text;
using selneRo.Project.Assets.Scripts.DataManager.Char;
using selneRo.Project.Assets.Scripts.RemoteScript.Struct;
using selneRo.Project.Assets.Scripts.LevelScript.Actor.Actor;
using selneRo.Project.Assets.Scripts.GameLogic.PlayerDepot;
using selneRo.Project.Assets.Scripts.RemoteScript;
using selneRo.Project.Assets.Scripts.DataManager.Stroe;
using selneRo.Project.Assets.Scripts.Prop.GameProp;
using selneRo.Project.Assets.Scripts.GameLogic;
using selneRo.DataManager;
using selneRo.GameLogic.Others.InscriptionSystem;
using selneRo.DataManager.ShapeFrame;
using selneRo.DataManager.HeroSkins;
using selneRo.GameLogic.Others.GemSystem;
using selneRo.GameLogic.GameHallLogic.Chip;
using selneRo.DataManager.UserWeapon;
using selneRo.GameLogic.ConfigFile;
using selneRo.GameLogic.Store;
using selneRo.GameLogic.GameStrategy;
namespace selneRo.Project.Assets.Scripts.DataManager
{
	/*
	 * 玩家数据的管理类
	 * */
	public class UserData : TSingleton<UserData>, IDisposable
    {
        /// <summary>
        /// Member values count up from each explicit number: CHAR_NAME is 1001, so CHAR_GOLD is
        /// 1004, COUNTRY 1018 and CHANGE_COUNTRY_TIMES 1020. The second block starts at 5001, so
        /// CHAR_GOD_POWERMAX is 5011, and the chip types run from 5020 to 5024.
        /// OnServerNotifyUpdateUserProperty casts raw server ints to this type, so renumbering a
        /// member changes which value a server number lands in.
        /// </summary>
        public enum USERDATETYPE               // 玩家的属性值
        {
            CHAR_NAME = 1001,           //- 角色名
            CHAR_GENDER,                //- 角色性别
            CHAR_ICON,                  //- 角色头像
            CHAR_GOLD,                  //- 角色金币
            CHAR_CREDIT,                //- 角色点券
            CHAR_GOD_MONEY,             //- 角色神光币
            CHAR_GOD_POWER,             //- 角色的神力值
            CHAR_CREDIT_VALUE,          //- 声望值
            CHAR_CREATE_TIME,           //- 角色创建时间
            LADDER_LOSE_TIME,           //- 天梯连输的次数 -1胜利 -2战败 0无记录
            CHAR_MONEY_AS,                  //- 角色金价
            CHAR_WIN_DOUBLE_CARD,       //- 角色翻倍卡
            CHAR_LUCKY_STONE,           //- 角色幸运石数量
            CHAR_MONEY_COMMISSION,      //- 佣金数
            CHAR_ATTR_POINT,            //- 角色属性点
            CHAR_BATTLE_POINT,          //- 战斗非常胜利点数
            CHAR_BATTLE_SCORE,          //- 战斗功勋
            COUNTRY,                    //- 国家
            CHAR_LANGUAGE_TYPE,         //- 角色选择的语言种类
            CHANGE_COUNTRY_TIMES,//加入国家的次数

            // 非 msgid attribute
            CHAR_CURMAPID = 5001,       //- 当前所在地图ID
            CHAR_STATE,                 //- 当前状态
            CHAR_INSTID,                //- 战斗中角色基对象id
            CHAR_TOTAL_LOGIN_TIME,      //- 角色总共在线时间计数
            CHAR_CONTINUE_LOGIN_TIME,   //- 角色本次登陆在线时间计数
            CHAR_LAST_LOGIN_TIME,       //- 角色上次登陆下线时间
            CHAR_AMUET_EXP,             //- 符石经验值
            CHAR_HONOR,                 //- 角色荣誉值
            CHAR_LADDER_HONOR,          //- 天梯积分
            CHAR_LADDER_5V5_HONOR,     ///5v5天梯积分
            CHAR_GOD_POWERMAX,           //- 角色的神力值上限
            CHAR_HERO_CHIP = 5020,        ///武将碎片
            CHAR_SKIN_CHIP,       //皮肤碎片
            CHAR_WEAPON_CHIP,    ///锦囊碎片
            CHAR_TALENT_STONE_CHIP, //天赋石碎片
            CHAR_GEM_STONE,     //宝石点数

            CHAR_TASK_SCORE = 5030, // 成就点数
           CHAR_WEEK_TASK_SCORE=5031,//周成就点数
			
			/// <summary>
			/// CHAR_BATTLE_TIME sits apart at 100001, one below CHAR_ATTRIBUTE_END. The
			/// constructor's loop stops before CHAR_ATTRIBUTE_END, so CHAR_BATTLE_TIME is the last
			/// key that gets a notifier.
			/// </summary>
			CHAR_BATTLE_TIME = 100001,    ///<战斗次数
            CHAR_ATTRIBUTE_END = 100002, ///<属性结尾
            /// <summary>
            /// The spellings the price and reward screens use: gold coins, diamonds (the credit), god coins and the power.
            /// </summary>
            GOLD = CHAR_GOLD,
            /// <summary>
            /// Each alias shares its value with a CHAR_ member, so comparisons, dictionary lookups
            /// and listeners treat both names as one key. For a value that several names share,
            /// ToString may return any one of them, so names cannot tell the aliases apart.
            /// </summary>
            GAME_GOLD = CHAR_GOLD,
            USERDATATYPE_19 = CHAR_GOLD,
            DIAMOND = CHAR_CREDIT,
            CHAR_DIAMOND = CHAR_CREDIT,
            BIND_DIAMOND = CHAR_CREDIT,
            USERDATATYPE_18 = CHAR_CREDIT,
            GOD_COIN = CHAR_GOD_MONEY,
            PROPERTY_CHAR_POWER = CHAR_GOD_POWER,
        };

        /// <summary>
        /// The constructor fills this once, with one notifier for every integer from CHAR_GOLD
        /// (1004) to CHAR_BATTLE_TIME (100001). That is 98,998 entries, including numbers no member
        /// names, so any server type number in that range finds a slot. CHAR_NAME, CHAR_GENDER and
        /// CHAR_ICON lie below the range and have no entry.
        /// </summary>
        private Dictionary<USERDATETYPE, TSimpleNotifier<int>> m_dicAttributes = new Dictionary<USERDATETYPE, TSimpleNotifier<int>>();

        public bool char5v5IsPvP;
        public GuidePlayerStep GuideStep;
        public long mCombatServerTime;
        public long mServerTime;
        public float mTime;
        // 玩家等级,角色id,性别等属性----
        string _charName = string.Empty;			//角色名字
        int _charId = 0;                        //角色唯一id
        int _serverId = 0;                      //角色所在服务器唯一id
        int _charSex =0;                        //角色的性别
        int _charHead =0;                       //角色头像
        public string m_Deh = string.Empty;		//进度信息
        int _TaskScore = 0;                     //成就积分
        int _charBattleTimes = 0;               //战斗次数
        int prepareBattleIsOpen = 0;             //备战商店是否开启
        /// <summary>
        /// A seconds value that IsBackPlayer converts with ServerTime.GetServerTimeFromSeconds; it
        /// is filled from OnServerNotifyInitCharInfo.
        /// </summary>
        int _employerTime;
        /// <summary>
        /// Listeners are keyed by an event id string. UpdateUserProperty raises
        /// USER_DATA_UPDATECHARINFO through this dispatcher, so subscribing to that id hears about
        /// attribute changes in general, while AddUserPropertyListener targets one attribute.
        /// </summary>
        public void AddEventListener(string strEventID, System.EventHandler<System.EventArgs> function)
        {
            m_eventDispatcher.AddListener(strEventID, function);
        }

        public void RemoveEventListener(string strEventID, System.EventHandler<System.EventArgs> function)
        {
            m_eventDispatcher.RemoveListener(strEventID, function);
        }

        /// <summary>
        /// Public, so other code can raise any event id on this dispatcher; the sender and argument
        /// are passed through unchanged.
        /// </summary>
        public void RaiseEvent(string mEventStr, UserData sender, System.EventArgs param)
        {
            m_eventDispatcher.RaiseEvent(mEventStr, sender, param);
        }

        /// <summary>
        /// Created with the object and never reset. Dispose strips listeners from the attribute
        /// notifiers but not from this dispatcher, so string-keyed listeners survive Dispose.
        /// </summary>
        TEventDispatcher<UserData> m_eventDispatcher = new TEventDispatcher<UserData>();

        public UserData()
        {
            // Starts with no online status bit set.
            char_status = (int)CHARSTATUS.NONE;
            // Walks the enum's underlying ints, not its declared members. The increment steps
            // through every number from 1004 to 100001, so gaps such as 1021 to 5000 get notifiers
            // too, each starting at 0.
            for (USERDATETYPE i = USERDATETYPE.CHAR_GOLD; i < USERDATETYPE.CHAR_ATTRIBUTE_END; ++i)
            {
                m_dicAttributes.Add(i, new TSimpleNotifier<int>(0));
            }
        }

        /// <summary>
        /// 释放资源
        /// </summary>
        public void Dispose()
        {
            // Dispose resets id and name, disposes the skill models, removes the listeners from
            // every attribute notifier and empties the hero list. It then disposes the
            // inscription, depot and strengthen-bag singletons and marks the user logged out.
            // Attribute values, items, skins, weapon data, account id and login dates are not
            // reset here.
            _charId = 0;
            _charName = string.Empty;
            for (int i = 0; i < m_skillList.Count; i++)
            {
                // Each model is disposed before the list is cleared below, so none is dropped from
                // the list without being disposed.
                m_skillList[i].Dispose();
            }
            foreach (KeyValuePair<USERDATETYPE, TSimpleNotifier<int>> v in m_dicAttributes)
            {
                v.Value.RemoveAllListener();
            }
            m_skillList.Clear();
            _heroList.Clear();
            TSingleton<InscriptionSystem>.GetInstance().Dispose();
            TSingleton<PlayerDepot>.GetInstance().Dispose();
            StrengthenBag.Instance.Dispose();
            UserLoginState = false;
            strLoginNotice = string.Empty;
            
        }

        //<summary>
        // 每帧更新玩家数据
        //</summary>
       internal void Update(float fElpaseTime)
        {
            // Called with the frame's elapsed time, which goes to every skill model in list order;
            // with no skills it does nothing.
            for (int i = 0; i < m_skillList.Count; i++)
            {
                m_skillList[i].Update(fElpaseTime);
            }
        }

        /// <summary>
        /// Linear search by ID that returns the first match or null, so with duplicate IDs only the
        /// first entry is ever found.
        /// </summary>
        public HeroSkillModel GetSkillModel(int iSkillID)
        {
            for (int i = 0; i < m_skillList.Count; i++)
            {
                if (m_skillList[i].ID == iSkillID)
                {
                    return m_skillList[i];
                }
            }
            return null;
        }

        #region

        /// <summary>
        /// The setter writes the field directly and raises no USER_DATA_UPDATECHARINFO event,
        /// unlike values routed through UpdateUserProperty.
        /// </summary>
        public string charName
        {
            get
            {
                return _charName;
            }
            set { _charName = value; }
        }

        /// <summary>
        /// A bit set tested against VideoHallEnum by the video properties further down; a set bit
        /// makes the matching close property true. Filled from OnServerNotifyInitCharInfo.
        /// </summary>
        public byte VideoHallOff { get; set; }

        public int charId
        {
            get { return _charId; }
        }

        public int serverId
        {
            get { return _serverId; }
        }

        /// <summary>
        /// IsBackPlayer is true only for a player who is not new and whose current server time is
        /// still earlier than this value, once it is converted from seconds.
        /// </summary>
        public int employerTime { get { return _employerTime; } }

        /// <summary>
        /// Like the other attribute getters, this reads through GetUserProperty, which gives 0 for
        /// a type with no stored value; the bool that call returns is not looked at.
        /// </summary>
        public int commission
        {
            get
            {
                int value = 0;
                GetUserProperty(USERDATETYPE.CHAR_MONEY_COMMISSION, out value);
                return value;
            }
        }

        public int charSex
        {
            get { return _charSex; }
        }

        /// <summary>
        /// Reads the CHAR_GOLD entry, which the GOLD, GAME_GOLD and USERDATATYPE_19 aliases also
        /// name.
        /// </summary>
        public int charGold
        {
            get
            {
                int value = 0;
                GetUserProperty(USERDATETYPE.CHAR_GOLD, out value);
                return value;
            }

        }

        /// <summary>
        /// DIAMOND, CHAR_DIAMOND, BIND_DIAMOND and USERDATATYPE_18 all name this same entry, so a
        /// listener added under any of those names hears the same changes.
        /// </summary>
        public int charCredit
        {
            get
            {
                int value = 0;
                GetUserProperty(USERDATETYPE.CHAR_CREDIT, out value);
                return value;
            }
        }

        public int charGodMoney
        {
            get
            {

                int value = 0;
                GetUserProperty(USERDATETYPE.CHAR_GOD_MONEY, out value);
                return value;
            }
        }

        public int charMoneyAS
        {
            get
            {
                int value = 0;
                GetUserProperty(USERDATETYPE.CHAR_MONEY_AS, out value);
                return value;
            }
        }

        public int charGodPower
        {
            get
            {
                int value = 0;
                GetUserProperty(USERDATETYPE.CHAR_GOD_POWER, out value);
                return value;
            }
        }

        /// <summary>
        /// Read from the table. No method in this class sets it except
        /// OnServerNotifyUpdateUserProperty with its number, 5011.
        /// </summary>
        public int charGodPowerMax
        {
            get
            {
                int value = 0;
                GetUserProperty(USERDATETYPE.CHAR_GOD_POWERMAX, out value);
                return value;
            }
        }

        public int charCreditValue
        {
            get
            {
                int value = 0;
                GetUserProperty(USERDATETYPE.CHAR_CREDIT_VALUE, out value);
                return value;
            }
        }

        /// <summary>
        /// The ladder counters are plain properties filled from OnServerNotifyInitCharInfo. They
        /// are not in the attribute table, so no listener fires when they change.
        /// </summary>
        public int ladderTotalNum
        {
            get;
            internal set;
        }

        public int ladderWinTime
        {
            get;
            internal set;
        }
        public int ladder5v5TotalCount
        {
            get;
            internal set;
        }
        public int ladder5v5WinCount
        {
            get;
            internal set;
        }
        public int BuyPowerTime
        {
            get;
            internal set;
        }
        public int charWinDoubleCardCount
        {
            get
            {
                int value = 0;
                GetUserProperty(USERDATETYPE.CHAR_WIN_DOUBLE_CARD, out value);
                return value;
            }
        }

        /// <summary>
        /// The setter goes through UpdateUserProperty. Assigning a different value raises
        /// USER_DATA_UPDATECHARINFO; assigning the value already stored does nothing.
        /// </summary>
        public int charCountry
        {
            get
            {
                int value = 0;
                GetUserProperty(USERDATETYPE.COUNTRY, out value);
                return value;
            }
            set
            {
                UpdateUserProperty(USERDATETYPE.COUNTRY, value);
            }
        }

        //0表示该功能未开启，1表示备战商店已开启
        public int PrepareBattleIsOpen
        {
            get { return prepareBattleIsOpen; }
            set { prepareBattleIsOpen = value; }
        }

        //0表示不再向西域该变 1表示修改一次，需要给钱
        public int countryChangeTimes
        {
            get
            {
                int value = 0;
                GetUserProperty(USERDATETYPE.CHANGE_COUNTRY_TIMES, out value);
                return value;
            }
            // Works like charCountry's setter: an unchanged value raises no event.
            set
            {
                UpdateUserProperty(USERDATETYPE.CHANGE_COUNTRY_TIMES, value);
            }
        }

        public int charLuckyStone
        {
            get
            {
                int value = 0;
                GetUserProperty(USERDATETYPE.CHAR_LUCKY_STONE, out value);
                return value;
            }
        }

        public int charAttrPoint
        {
            get
            {
                int value = 0;
                GetUserProperty(USERDATETYPE.CHAR_ATTR_POINT, out value);
                return value;
            }
        }

        public int charHonorValue
        {
            get
            {
                int value = 0;
                GetUserProperty(USERDATETYPE.CHAR_HONOR, out value);
                return value;
            }
        }

        public int charGodValue
        {
            get
            {
                int value = 0;
                return value;
            }
        }

        public int charLadderValue
        {
            get
            {
                int value = 0;
                GetUserProperty(USERDATETYPE.CHAR_LADDER_HONOR, out value);
                return value;
            }
        }

        public int charLadder5v5Value
        {
            get
            {
                int value = 0;
                GetUserProperty(USERDATETYPE.CHAR_LADDER_5V5_HONOR, out value);
                return value;
            }
        }

        /// <summary>
        /// A seconds value. IsNewPlayer converts it to server time and counts a player as new while
        /// fewer than 7 whole days have passed: 6 days 23 hours gives Days 6 and so true, while
        /// exactly 7 days gives false.
        /// </summary>
        public int charCreateTime
        {
            get
            {
                int value = 0;
                GetUserProperty(USERDATETYPE.CHAR_CREATE_TIME, out value);
                return value;
            }
        }
        public int charAreaID
        {
            get;
            internal set;
        }
        public int charHead
        {
            get { return _charHead; }
        }
        /// <summary>
        /// 改变头像
        /// </summary>
        /// <param name="value"></param>
        public void setCharHead(int value)
        {
            // Writes the field directly, so no event is raised. UpdateUserProperty with CHAR_ICON
            // writes the same field and does raise one.
            _charHead = value;
        }

        //战斗次数
        public int charBattleTimes
        {
            get
            {
                // Stores the result in _charBattleTimes as well as returning it, so that field is
                // just a copy of the CHAR_BATTLE_TIME entry.
                GetUserProperty(USERDATETYPE.CHAR_BATTLE_TIME, out _charBattleTimes);
                return _charBattleTimes;
            }
        }

        public int charBattlePoint
        {
            get
            {
                int value = 0;
                GetUserProperty(USERDATETYPE.CHAR_BATTLE_POINT, out value);
                return value;
            }
        }

        public int charBattleScore
        {
            get
            {
                int value = 0;
                GetUserProperty(USERDATETYPE.CHAR_BATTLE_SCORE, out value);
                return value;
            }
        }

        //成就积分
        public int charTaskScore
        {
            get
            {
                // The starting 1 never survives. GetUserProperty first sets its out value to 0
                // and, for CHAR_TASK_SCORE, then to _TaskScore rather than to the table entry.
                int value = 1;
                GetUserProperty(USERDATETYPE.CHAR_TASK_SCORE, out value);
                return value;
            }
        }

        public int charWeekTaskScore
        {
            get
            {
                // As above, the 1 is overwritten. CHAR_WEEK_TASK_SCORE has no special case, so the
                // getter reads its table entry.
                int value = 1;
                GetUserProperty(USERDATETYPE.CHAR_WEEK_TASK_SCORE, out value);
                return value;
            }
            set
            {
                // Goes through UpdateUserProperty, so only a changed value raises
                // USER_DATA_UPDATECHARINFO.
                UpdateUserProperty(USERDATETYPE.CHAR_WEEK_TASK_SCORE, value);
            }
        }

        //宝石点数
        public int charGemStoneCount
        {
            get
            {
                int value = 0;
                GetUserProperty(USERDATETYPE.CHAR_GEM_STONE, out value);
                return value;
            }
        }
        #endregion

        #region 角色的动态数据
        /// <summary>
        /// Keyed by the id passed to OnServerNotifyUpdateBattleInfo, which each entry also stores
        /// as its typeID.
        /// </summary>
        private Dictionary<int, FightingCapacityData> _fightDic = new Dictionary<int, FightingCapacityData>();             //匹配时战斗力数据
        private List<CharHeroData> _heroList = new List<CharHeroData>();            //武将列表
        /// <summary>
        /// Maps a hero id to its skin ids. A hero with no skins has no key at all, and GetHeroSkins
        /// reports that as null. The server handlers and WriteUserLocalData add a skin id only if
        /// the list does not already hold it.
        /// </summary>
        private Dictionary<int, List<int>> _skinList = new Dictionary<int, List<int>>();                 //皮肤列表
        private UserShapeFrameData _shapeFrameData = new UserShapeFrameData();      //形象边框
        UserWeaponData _weaponData = new UserWeaponData();                      //锦囊列表
        private List<HeroSkillModel> m_skillList = new List<HeroSkillModel>();
        /// <summary>
        /// Bag items, matched by InstanceID when the server updates them and read through the
        /// finder and getter methods below.
        /// </summary>
        private List<AbstractProp> m_ItemList = new List<AbstractProp>();

        /// <summary>
        /// These arrays start as one-element arrays holding 0.
        /// </summary>
        public int[] selectedheroList = new int[1] ;
        public int[] selectedEnemyList = new int[1] ;
        public int[] selectedheroListskin = new int[1];
        public int[] selectedEnemyListSkin = new int[1];
        public Dictionary<int, FightingCapacityData> fightDic
        {
            get { return _fightDic; }
        }



        /// <summary>
        /// Returns the live list itself, so callers can change it; heroList gives a read-only view
        /// of the same list.
        /// </summary>
        public List<CharHeroData> heroDic
        {
            get { return _heroList; }
        }

        public UserShapeFrameData ShapeFrameData
        {
            get { return _shapeFrameData; }
        }

        public UserWeaponData WeaponData
        {
            get { return _weaponData; }
        }
        #endregion 角色的动态数据

        #region 设置玩家的动态数据
        private int _account_id = 0;
        private string _sign = string.Empty;
        private int _get_exp;
        private int _get_gold;

        /// <summary>
        /// Set by OnServerNotifyUpdateAccountInfo and by ReadUserLocalData, which takes it from the
        /// first field of the cache.
        /// </summary>
        public int accountId
        {
            get { return _account_id; }
        }
        public string sign
        {
            get { return _sign; }
        }
        public int battle_get_exp
        {
            get { return _get_exp; }
        }
        public int battle_get_gold
        {
            get { return _get_gold; }
        }

        public  int char_status { get; set; }

        public int cloudBuyTimes
        {
            get { return mBuyCloudStoreTimes; }
            set { mBuyCloudStoreTimes = value; }
        }
        private int mBuyCloudStoreTimes;            //记录云购次数

        /// <summary>
        /// 只读的武将列表
        /// </summary>
        public IList<CharHeroData> heroList
        {
            // AsReadOnly wraps the live list without copying, so the view shows later additions
            // and removals but cannot make changes itself.
            get { return _heroList.AsReadOnly(); }
        }

        /// <summary>
        /// 当前可使用的武将列表（离线时全部可用）
        /// </summary>
        public List<CharHeroData> CanUseHeroList
        {
            get
            {
                // Builds a new list on every call. Offline, every hero passes; online, each hero
                // id is checked with TimeLimitItemMgr as a hero-type item. A hero the check
                // rejects is left out here but stays in _heroList.
                List<CharHeroData> canUseList = new List<CharHeroData>();
                for (int i = 0; i < _heroList.Count; i++)
                {
                    if (TSingleton<RemoteManager>.GetInstance().OffLine || TSingleton<TimeLimitItemMgr>.GetInstance().CheckItemCanUse(StoreItem.BelongingType.Hero, _heroList[i].hero_id))
                    {
                        canUseList.Add(_heroList[i]);
                    }
                }
                return canUseList;
            }
        }

        /// <summary>
        /// 更新玩家账号关键信息
        /// </summary>
        /// <param name="accountID"></param>
        /// <param name="sign"></param>
        internal void OnServerNotifyUpdateAccountInfo(int accountID, string sign)
        {
            // Both values are overwritten together; accountId also becomes the first field of the
            // local cache.
            _account_id = accountID;
            _sign = sign;
        }

        /// <summary>
        /// 更新战斗信息 武将对应的战斗场次和战斗胜利场次
        /// </summary>
        /// <param name="id"></param>
        /// <param name="battleTimes"></param>
        /// <param name="wintimes"></param>
        internal void OnServerNotifyUpdateBattleInfo(int id, int battleTimes, int wintimes)
        {
            FightingCapacityData data;

            // For a new id, the id is stored with UpdateInfo(typeid) before the entry is added,
            // and the key is data.typeID, which is that same id. Both branches then pass the
            // battle and win counts to the one entry.
            if (!_fightDic.ContainsKey(id))
            {
                data = new FightingCapacityData();
                data.UpdateInfo(FightingCapacityData.UpdateType.typeid, id);
                _fightDic.Add(data.typeID, data);
            }
            else
            {
                data = _fightDic[id];
            }
            data.UpdateInfo(FightingCapacityData.UpdateType.battleTimes, battleTimes);
            data.UpdateInfo(FightingCapacityData.UpdateType.winTimes, wintimes);
        }

        internal void OnServerNotifyDeh(string s)
        {
            m_Deh = s;
        }
        /// <summary>
        /// 更新武将列表
        /// </summary>
        /// <param name="list"></param>
        internal void OnServerNotifyInitHero(List<CharHeroData> list)
        {
            // Copies the elements into the existing list object, so views taken from heroDic or
            // heroList stay valid. list must not be null, because list.Count is read directly.
            _heroList.Clear();
            for (int i = 0; i < list.Count; i++)
            {
                _heroList.Add(list[i]);
            }
        }
        /// <summary>
        /// Matches hero_instance_id, unlike GetHeroByHeroID, which matches hero_id. The first hit
        /// wins, and null is returned when there is none.
        /// </summary>
        CharHeroData getHeroByInstanceID(int InstanceID)
        {
            for (int i = 0; i < _heroList.Count; i++)
            {
                if (_heroList[i].hero_instance_id == InstanceID)
                    return _heroList[i];
            }

            return null;
        }
        /// <summary>
        /// 通过heroid获取武将数据
        /// </summary>
        /// <param name="heroId">武将ID</param>
        /// <returns>武将数据</returns>
        public CharHeroData GetHeroByHeroID(int heroId)
        {
            for (int i = 0; i < _heroList.Count; i++)
            {
                if (_heroList[i].hero_id == heroId)
                    return _heroList[i];
            }

            return null;
        }

        #region 天赋相关（此处缓存数据为了方便操作）

        /// <summary>
        ///修改缓存的“已激活天赋列表”（武将ID为KEY）
        /// </summary>
        /// <param name="list"></param>
        public void ModifyActivedTalentListByHeroID(int heroId, List<int> list)
        {
            // Does nothing when no hero has that id. Otherwise it replaces the talent list's
            // contents rather than the list object, so anything holding that list sees the change.
            var charHeroData = GetHeroByHeroID(heroId);
            if (charHeroData != null)
            {
                charHeroData.ActivedTalentList.Clear();
                charHeroData.ActivedTalentList.AddRange(list);
            }
        }

        #endregion

        /// <summary>
        /// 更新武将皮肤列表
        /// </summary>
        /// <param name="list"></param>
        internal void OnServerNotifyInitSkins(List<int> list)
        {
            // A null list leaves the old skins in place. A non-null list, even an empty one, first
            // clears them all.
            if (list == null)
                return;
            _skinList.Clear();
            for (int i = 0; i < list.Count; i++)
            {
                int skinID = list[i];
                // Each skin id is looked up in HeroSkinsDataManager to find its hero. Ids with no
                // config entry are dropped, and an id that appears twice is kept once.
                HeroSkinsData item = TSingleton<HeroSkinsDataManager>.GetInstance().GetDataByID(skinID);
                if (item == null)
                    continue;
                if (!_skinList.ContainsKey(item.HeroID))
                {
                    _skinList.Add(item.HeroID, new List<int>());
                }
                if (!_skinList[item.HeroID].Contains(skinID))
                {
                    _skinList[item.HeroID].Add(skinID);
                }
            }
        }

        /// <summary>
        /// 更新武将具体信息
        /// </summary>
        /// <param name="type"></param>
        /// <param name="instanceID"></param>
        internal void OnServerNotifyUpdateHero(ServerUpDataType type, int instanceID, int roleID, int position, int useTimes ,List<int> activeTalentList = null)
        {
            // add replaces any hero with the same hero id with a new object, keeping its position
            // in the list, and otherwise appends the hero. delete and update look the hero up by
            // instanceID and do nothing when it is missing.
            if (type == ServerUpDataType.add)
            {
                CharHeroData hero = new CharHeroData(roleID, instanceID);
                // When no talent list is passed, the new hero keeps whatever talents its
                // constructor gave it.
                if (activeTalentList != null)
                {
                    hero.ActivedTalentList.Clear();
                    hero.ActivedTalentList.AddRange(activeTalentList);
                }
                for (int i = 0; i < _heroList.Count; i++)
                {
                    if (_heroList[i].hero_id == roleID)
                    {
                        _heroList[i] = hero;
                        return;
                    }
                }
                _heroList.Add(hero);
            }
            else if (type == ServerUpDataType.delete)
            {
                CharHeroData data = getHeroByInstanceID(instanceID);
                
                if (data != null)
                {
                    _heroList.Remove(data);
                }
            }
            else if(type == ServerUpDataType.update)
            {
                CharHeroData data = getHeroByInstanceID(instanceID);
                if (data != null)
                {
                    // update changes only the use count; roleID, position and the talent list are
                    // not read in this branch.
                    data.hero_useTimes = useTimes;
                }
            }
        }



        /// <summary>
        /// 更新武将皮肤
        /// </summary>
        /// <param name="list"></param>
        internal void OnServerNotifyUpdateSkin(List<int> list)
        {
            // Merges into the skin map without clearing it, with the same null, unknown-id and
            // duplicate handling as OnServerNotifyInitSkins.
            if (list == null)
                return;
            for (int i = 0; i < list.Count; i++)
            {
                HeroSkinsData item = TSingleton<HeroSkinsDataManager>.GetInstance().GetDataByID(list[i]);
                if (item == null)
                    continue;
                if (!_skinList.ContainsKey(item.HeroID))
                {
                    _skinList.Add(item.HeroID, new List<int>());
                }
                if (!_skinList[item.HeroID].Contains(list[i]))
                {
                    _skinList[item.HeroID].Add(list[i]);
                }
            }
        }

        /*
         * 更新玩家道具列表
         * */
        internal void OnServerNotifyUpdateItemList(AbstractProp mItem)
        {
            // The lambda captures mItem. The finder yields lazily, so the first MoveNext runs the
            // comparison only until it reaches an item with the same InstanceID.
            IEnumerator mIter = FinderItemByFun(
                (AbstractProp item) => { return item.InstanceID == mItem.InstanceID; }
            );
            if (!mIter.MoveNext())
            {
                m_ItemList.Add(mItem);
            }
            else
            {
                // Replaces the stored object at the position found, keeping list order: an update
                // for instance 42 swaps out the old instance-42 object in place. IndexOf finds the
                // very reference the finder yielded.
                m_ItemList[m_ItemList.IndexOf(mIter.Current as AbstractProp)] = mItem;
            }
        }

        /*
         * 删除玩家道具列表
         * */
        internal void OnServerNotifyDeleteItemList(AbstractProp mItem)
        {
            // Matches with the list's own equality, not by InstanceID, so a different object with
            // the same InstanceID is removed only if its Equals says the two are equal.
            if (m_ItemList.IndexOf(mItem) >= 0)
            {
                m_ItemList.Remove(mItem);
            }
        }
        #endregion 设置玩家的动态数据

        #region 获取用户数据

        /*
         * 道具筛选委托
         * */
        public delegate bool TFinderItemByFun(AbstractProp arg0);

        /*
         * 用委托函数筛选背包道具
         * */
        public IEnumerator FinderItemByFun(TFinderItemByFun fun)
        {
            // The iterator body runs on the first MoveNext, not when this method is called. It
            // walks by index and checks Count at each step, so items added during iteration are
            // still reached.
            if (m_ItemList == null)
            {
                yield break;
            }
            int iIndex = 0;
            while (iIndex < m_ItemList.Count)
            {
                if (fun(m_ItemList[iIndex]))
                    yield return m_ItemList[iIndex];
                ++iIndex;
            }
        }

        /// <summary>
        /// 获取到指定类型的武器列表 武器 /道具/其他/
        /// </summary>
        /// <param name="type">PlayerDepot.DepotItemType</param>
        /// <returns></returns>
        public List<AbstractProp> GetItemTypeList(DepotItemType type)
        {
            // Equipment takes StoreEquipment, Prop takes both Prop and Box, and Other takes every
            // class outside those three, so each item falls into exactly one of the three lists. A
            // type value outside the three cases gives an empty list.
            List<AbstractProp> rev = new List<AbstractProp>();
            IEnumerator it = FinderItemByFun((prop) =>
                {
                    switch (type)
                    {
                        case DepotItemType.Equipment:
                            return prop.ClassType == PropClassType.StoreEquipment;
                        case DepotItemType.Prop:
                            return prop.ClassType == PropClassType.Prop || prop.ClassType == PropClassType.Box;
                        case DepotItemType.Other:
                            return prop.ClassType != PropClassType.StoreEquipment && 
                                prop.ClassType != PropClassType.Prop && 
                                prop.ClassType != PropClassType.Box;
                    }
                    return false;
                });

            while (it.MoveNext())
            {
                AbstractProp prop = it.Current as AbstractProp;
                rev.Add(prop);
            }
            return rev;
        }

        public AbstractProp GetPropItemByInstanceID(int iInstanceID)
        {
            // Returns the first item with that InstanceID, or null when none matches.
            return m_ItemList.Find(
                delegate(AbstractProp item)
                {
                    return item.InstanceID == iInstanceID;
                }
                );
        }
        /// <summary>
        /// 获取到指定装备类型的装备列表
        /// </summary>
        /// <param name="slotType">PlayerDepot.DepotItemType</param>
        /// <returns></returns>
        public List<AbstractProp> GetItemSlotList(int slotType)
        {
            // Only StoreEquipment items qualify, and their SubClass must equal slotType exactly.
            List<AbstractProp> rev = new List<AbstractProp>();
            IEnumerator it =  FinderItemByFun(
                    (prop) => {
                        if (prop.ClassType == PropClassType.StoreEquipment && prop.SubClass == slotType)
                        {
                            return true;
                        }
                        return false;
                    }
                );
            while (it.MoveNext())
            {
                AbstractProp prop = it.Current as AbstractProp;
                rev.Add(prop);
            }
            return rev;
        }

        /// <summary>
        /// 获取到指定类型的武器列表 武器 /道具/其他/ 指定副背包ID
        /// </summary>
        /// <param name="type">PlayerDepot.DepotItemType</param>
        /// <returns></returns>
        public List<AbstractProp> GetItemTypeList(DepotItemType type,int bagType)
        {
            // Applies the same three-way split as the one-argument overload, but only to items
            // whose BagType equals bagType; items in any other bag always give false.
            List<AbstractProp> rev = new List<AbstractProp>();
            IEnumerator it = FinderItemByFun((prop) =>
            {
                if (prop.BagType == bagType)
                {
                    switch (type)
                    {
                        case DepotItemType.Equipment:
                            return prop.ClassType == PropClassType.StoreEquipment;
                        case DepotItemType.Prop:
                            return prop.ClassType == PropClassType.Prop || prop.ClassType == PropClassType.Box;
                        case DepotItemType.Other:
                            return prop.ClassType != PropClassType.StoreEquipment &&
                                prop.ClassType != PropClassType.Prop &&
                                prop.ClassType != PropClassType.Box;
                    }

                }
                return false;
            });

            while (it.MoveNext())
            {
                AbstractProp prop = it.Current as AbstractProp;
                rev.Add(prop);
            }
            return rev;
        }


        public delegate bool TFinderHeroByFun(CharHeroData arg0);
        /// <summary>
        /// 用委托函数筛选武将
        /// </summary>
        /// <param name="fun"></param>
        /// <returns></returns>
        public IEnumerator FinderHeroByFun(TFinderHeroByFun fun)
        {
            // A lazy, index-based walk of _heroList like FinderItemByFun; the predicate runs
            // during MoveNext.
            if (_heroList == null)
            {
                yield break;
            }
            int iIndex = 0;
            while (iIndex < _heroList.Count)
            {
                if (fun(_heroList[iIndex]))
                    yield return _heroList[iIndex];
                ++iIndex;
            }
        }

        /// <summary>
        /// 获取指定武将的皮肤列表
        /// </summary>
        /// <param name="heroRoleID">武将的roleID唯一标志</param>
        /// <returns></returns>
        public IList<int> GetHeroSkins(int heroRoleID)
        {
            // Returns a read-only view over the stored list, so later merges show through it. It
            // returns null, not an empty list, when the hero has no skins.
            if (_skinList.ContainsKey(heroRoleID))
            {
                return _skinList[heroRoleID].AsReadOnly();
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// 获取所有皮肤列表
        /// </summary>
        /// <returns></returns>
        public List<int> GetAllSkins()
        {
            // Flattens the map into a new list in the dictionary's enumeration order and skips
            // null lists. A skin id appears once for each hero list that holds it.
            List<int> allSkinList = new List<int>();
            foreach (KeyValuePair<int, List<int>> tmp in _skinList)
            {
                if (tmp.Value == null)
                    continue;
                for (int i = 0; i < tmp.Value.Count; i++)
                {
                    allSkinList.Add(tmp.Value[i]);
                }
            }
            return allSkinList;
        }

        /// <summary>
        /// 判断是否是新注册玩家
        /// </summary>
        /// <returns></returns>
        public bool IsNewPlayer()
        {
            // 条件:玩家注册时间相差不足7天
            return (ServerTime.CurServerTime - ServerTime.GetServerTimeFromSeconds(charCreateTime)).Days < 7;
        }

        /// <summary>
        /// 返回是否是回归玩家
        /// </summary>
        /// <returns></returns>
        public bool IsBackPlayer()
        {
            // 1. 不是新注册玩家(7天内);
            // 2. 当前服务器时间早于employerTime
            return !IsNewPlayer() && ServerTime.CurServerTime.CompareTo(ServerTime.GetServerTimeFromSeconds(employerTime)) < 0;
        }

        /// <summary>
        /// 更新角色信息数据
        /// </summary>
        /// <param name="mRev"></param>
        internal void OnServerNotifyInitCharInfo(UserDataCharInfoRev mRev)
        {
            // A null message changes nothing. Otherwise identity fields are assigned directly,
            // with no event, and each attribute goes through UpdateUserProperty.
            // USER_DATA_UPDATECHARINFO is therefore raised for each value that differs from the
            // stored one and always for CHAR_TASK_SCORE, so one message can raise it many times.
            // CHAR_GENDER is not set here.
            if (mRev == null)
            {
                return;
            }
            _charId = mRev.mcharId;
            _serverId = mRev.mserverId;
            _employerTime = mRev.mEmployerTime;
            _charName = mRev.mcharName;
            VideoHallOff = mRev.mVideoHallOff;
            prepareBattleIsOpen = mRev.mPrepareBattleIsOpen;
            UpdateUserProperty(USERDATETYPE.CHAR_WIN_DOUBLE_CARD, mRev.mWinDoubleCardCount);
            _charHead = mRev.mcharHead;
            // The head frame id goes into the shape-frame data's UsingHeadFrame rather than the
            // attribute table.
            ShapeFrameData.UsingHeadFrame.Value = mRev.mHeadFrameID;
            isPlay5v5Match = mRev.mIsPlay5v5Match;
            UpdateUserProperty(USERDATETYPE.CHAR_GOLD, mRev.mcharGold);
            UpdateUserProperty(USERDATETYPE.CHAR_CREDIT, mRev.mcharCredit);
            UpdateUserProperty(USERDATETYPE.CHAR_GOD_MONEY, mRev.mGodMoney);
            UpdateUserProperty(USERDATETYPE.CHAR_CREDIT_VALUE, mRev.mcharCreditValue);
            UpdateUserProperty(USERDATETYPE.CHAR_LADDER_HONOR, mRev.mLadderHonor);
            UpdateUserProperty(USERDATETYPE.CHAR_CREATE_TIME, mRev.mCreateTime);
            UpdateUserProperty(USERDATETYPE.COUNTRY, mRev.mcountry);
            UpdateUserProperty(USERDATETYPE.CHANGE_COUNTRY_TIMES, mRev.mChangeCountryTimes);
            UpdateUserProperty(USERDATETYPE.CHAR_MONEY_AS, mRev.mCharMoneyAS);
            UpdateUserProperty(USERDATETYPE.CHAR_LUCKY_STONE, mRev.mLuckyStone);
            UpdateUserProperty(USERDATETYPE.CHAR_BATTLE_SCORE, mRev.mcharBattleScore);
            UpdateUserProperty(USERDATETYPE.CHAR_LANGUAGE_TYPE, mRev.mLanguageType);
            UpdateUserProperty(USERDATETYPE.CHAR_HONOR, mRev.mHonorValue);
            UpdateUserProperty(USERDATETYPE.CHAR_LADDER_5V5_HONOR, mRev.mLadder5v5Honor);
            UpdateUserProperty(USERDATETYPE.CHAR_BATTLE_TIME, mRev.mBattleTime);  //战斗次数
            
            
            // UpdateUserProperty also sends the four chip counts to ChipSystem, and does so even
            // when the stored value is unchanged.
            UpdateUserProperty(USERDATETYPE.CHAR_HERO_CHIP, mRev.mHeroChip);
            UpdateUserProperty(USERDATETYPE.CHAR_SKIN_CHIP, mRev.mSkinChip);
            UpdateUserProperty(USERDATETYPE.CHAR_WEAPON_CHIP, mRev.mWeaponChip);
            UpdateUserProperty(USERDATETYPE.CHAR_TALENT_STONE_CHIP, mRev.mTalentChip);
            UpdateUserProperty(USERDATETYPE.CHAR_TASK_SCORE, mRev.mTaskScore);
            UpdateUserProperty(USERDATETYPE.CHAR_WEEK_TASK_SCORE, mRev.mWeekTaskScore);
            UpdateUserProperty(USERDATETYPE.CHAR_MONEY_COMMISSION, mRev.mCommission);
            UpdateUserProperty(USERDATETYPE.CHAR_GEM_STONE, mRev.mGemStoneCount); ///宝石

            ladderTotalNum = mRev.mLadderTotalNum;
            ladderWinTime = mRev.mLadderWinNum;
            ladder5v5TotalCount = mRev.mLadder5v5TotalTimes;
            ladder5v5WinCount = mRev.mLadder5v5WinTimes;
            charAreaID = mRev.mAreaID;
            mBuyCloudStoreTimes = mRev.mBuyCloudStoreTimes;     //获取购买云购次数
        }

        /// <summary>
        /// 通知用户的神力
        /// </summary>
        /// <param name="power"></param>
        internal void OnServerNotifyUserPower(int power)
        {
            // Sets only the current power; the ceiling CHAR_GOD_POWERMAX is not touched here.
            UpdateUserProperty(USERDATETYPE.CHAR_GOD_POWER, power);
        }

        /// <summary>
        /// 通知玩家选择西域
        /// </summary>
        internal void OnServerNotifyUserCountry(int country)
        {
            // Has the same effect as assigning charCountry.
            UpdateUserProperty(USERDATETYPE.COUNTRY, country);
        }

        /// <summary>
        /// 当传递的key存在于服务器中时，设置value的值为具体值
        /// </summary>
        /// <param name="type">参考<see cref="UserData.USERDATETYPE"/></param>
        /// <param name="value"></param> 
        internal bool GetUserProperty(USERDATETYPE type, out int value)
        {
            // Returns true for every type, so the result cannot tell a stored 0 from a missing
            // entry. Gender, icon and task score come from fields and every other type from the
            // table; a type outside the table, such as CHAR_NAME, yields 0.
            value = 0;
            if (type == USERDATETYPE.CHAR_GENDER)
            {
                value = _charSex;
            }
            else if (type == USERDATETYPE.CHAR_ICON)
            {
                value = _charHead;
            }
            else if(type == USERDATETYPE.CHAR_TASK_SCORE)
            {
                value = _TaskScore;
            }
            else if (m_dicAttributes.ContainsKey(type))
            {
                value = m_dicAttributes[type].Value;
            }
            return true;
        }

        /// <summary>
        /// Succeeds for every table key, including CHAR_TASK_SCORE. However, UpdateUserProperty
        /// stores that type in _TaskScore and leaves its table entry alone, so a listener on it is
        /// not reached by updates from this class. Returns false for CHAR_NAME, CHAR_GENDER and
        /// CHAR_ICON.
        /// </summary>
        public bool AddUserPropertyListener(USERDATETYPE type, UnityEngine.Events.UnityAction<int, int> listener)
        {
            if (m_dicAttributes.ContainsKey(type))
            {
                m_dicAttributes[type].AddListener(listener);
                return true;
            }
            return false;
        }

        public void RemoveUserPropertyListener(USERDATETYPE type, UnityEngine.Events.UnityAction<int, int> listener)
        {
            // Types without an entry are ignored without any report.
            if (m_dicAttributes.ContainsKey(type))
            {
                m_dicAttributes[type].RemoveListener(listener);
            }
        }

        /// <summary>
        /// A negative value means there is no reward timer; 0 or more counts as running.
        /// </summary>
        int _rankRewardRemainTime = -1;     //胜场奖励还剩余时间
        DateTime _rewardTimeSyncSystemTime = new DateTime();    //当前胜场产生时间的系统时间

        /// <summary>
        /// 更新胜场剩余时间(每次连胜产生新剩余时间，在此设置)
        /// </summary>
        /// <param name="remainSeconds"></param>
        public void UpdateRankRewardRemainTime(int remainSeconds)
        {
            // Records the server's remaining seconds together with the local clock at that moment,
            // so later reads can subtract the local time that has passed since.
            _rankRewardRemainTime = remainSeconds;
            _rewardTimeSyncSystemTime = System.DateTime.Now;
        }

        /// <summary>
        /// 获取当前胜场奖励剩余时间
        /// </summary>
        /// <param name="remainSeconds">当前奖励剩余时间</param>
        /// <returns>玩家是否有处于胜场奖励状态</returns>
        public bool GetCurrentRankRewardRemianTime(out int remainSeconds)
        {
            // With 120 seconds stored and a read 30 seconds later, span is 30 and remainSeconds is
            // 90. After 150 seconds it is -30 and the method still returns true, because only the
            // stored value is tested. DateTime.Now is local, so changing the device clock shifts
            // the result.
            if (_rankRewardRemainTime < 0)
            {
                remainSeconds = 0;
                return false;
            }
            else
            {
                TimeSpan span = System.DateTime.Now - _rewardTimeSyncSystemTime;
                remainSeconds = _rankRewardRemainTime - (int)span.TotalSeconds;
                return true;
            }           
        }
        #endregion

		#region 本地用户数据的读写

        //写当前用户的账号，角色编号，头像和角色名
	    public void WriteUserLocalData()
	    {
            // The fields are joined with '_' and the name goes last. ReadUserLocalData splits on
            // '_' into at most five fields, so a name containing '_' reads back whole.
            string accountStr = accountId + "_" + charId + "_" + serverId + "_" + charHead + "_" + charName;

            // Hero ids joined with '/': heroes 3, 7 and 12 give "3/7/12". Order follows _heroList,
            // and an empty list gives an empty string, which ReadUserLocalData treats as nothing
            // to restore.
            string heroStr = string.Empty;

            int tid = 0;
            for (int i= 0;i < _heroList.Count;i ++)
            {
                tid = _heroList[i].hero_id;
                heroStr += tid.ToString();
                if(i <  _heroList.Count - 1)
                {
                    heroStr += "/";
                }
            }
            //保存玩家拥有的皮肤列表
            IList<StoreItem> skinList = TSingleton<GameStoreDataManager>.GetInstance().GetItemTypeList(StoreItem.BelongingType.Skin);
            // Before writing, permanent store skins are merged into _skinList, so this method also
            // changes in-memory state. The hero id is ItemID / 100 with integer division, so skin
            // 10305 maps to hero 103. The skin is added only when that hero already has a key, so
            // a hero with no skins gains none this way.
            if (skinList != null)
            {
                for (int j = 0; j < skinList.Count; j++)
                {
                    bool isPermanentItem = TSingleton<TimeLimitItemMgr>.GetInstance().IsPermanentItem(StoreItem.BelongingType.Skin , skinList[j].ItemID);
                    if (isPermanentItem)
                    {  
                        int roleId = skinList[j].ItemID / 100;
                        if (_skinList.ContainsKey(roleId) && !_skinList[roleId].Contains(skinList[j].ItemID))
                        {
                            _skinList[roleId].Add(skinList[j].ItemID);
                        }
                    }
                }
            }
            string skinStr = string.Empty;

            int k = 0;
            // Each hero becomes "heroId_skin_skin" and heroes are joined with '/': hero 103 with
            // skins 10301 and 10305 plus hero 7 with 701 gives "103_10301_10305/7_701". The
            // counter k is needed because a loop over Dictionary keys has no index to spot the
            // last entry.
            foreach (int key in _skinList.Keys)
            {
                skinStr += key.ToString();
                for (int i = 0; i < _skinList[key].Count; i++)
                {
                    skinStr += "_" + _skinList[key][i].ToString();
                }
                if (k < _skinList.Count - 1)
                {
                    skinStr += "/";
                }
                k++;
            }

            // Weapon ids from the weapon data, joined with '/'. ReadUserLocalData passes them back
            // through OnServerNotifyAddWeapon in one list.
            int[] weaponList = _weaponData.GetAllWeaponList();

            string weaponStr = string.Empty;
            for (int i = 0; i < weaponList.Length;i ++ )
            {
                weaponStr += weaponList[i].ToString();
                if(i < weaponList.Length - 1)
                {
                    weaponStr += "/";
                }
            }

            // Every hero is written, and a hero with no talents is written as its id alone, e.g.
            // "3_101_102/7". When reading, each leading id is looked up in the hero list, so this
            // section has to match heroStr.
            string talentStr = string.Empty;
            for (int i = 0; i < _heroList.Count; i++)
            {
                talentStr += _heroList[i].hero_id;
                for (int j = 0; j < _heroList[i].ActivedTalentList.Count; j++)
                {
                    talentStr += "_" + _heroList[i].ActivedTalentList[j];
                }
                if (i < _heroList.Count - 1)
                {
                    talentStr += "/";
                }
            }


            string inscriptionsStr = string.Empty;
            // Page order follows the gem system's pageList, which ReadUserLocalData clears and
            // refills in the same order.
            for (int i=0;i < TSingleton<GemSystem>.GetInstance().pageMgr.pageList.Count;i ++)
            {
                
                // Each page is written as "pageID_name", then "_" plus each slot instance id. The
                // name's '%', '_' and '/' are escaped so they cannot shift the fields when read back;
                // a page with no name is written with an empty one.
                inscriptionsStr += TSingleton<GemSystem>.GetInstance().pageMgr.pageList[i].pageID + "_" + (TSingleton<GemSystem>.GetInstance().pageMgr.pageList[i].name ?? string.Empty).Replace("%", "%25").Replace("_", "%5F").Replace("/", "%2F");
                for (int j = 0; j < TSingleton<GemSystem>.GetInstance().pageMgr.pageList[i].slotInstanceIDArray.Length; j++)
                {
                    // Slot ids are written in array order, so on reading the n-th number after the
                    // name goes back into slot n.
                    inscriptionsStr += "_" + TSingleton<GemSystem>.GetInstance().pageMgr.pageList[i].slotInstanceIDArray[j];
                }

                if (i < TSingleton<GemSystem>.GetInstance().pageMgr.pageList.Count - 1)
                {
                    inscriptionsStr += "/";
                }
            }

            // CheckUserLockData and ReadUserLocalData build the same folder and file name again;
            // changing one place without the others makes the cache unreadable.
            string dirPath = Application.persistentDataPath + "/ServerConfigFiles";
            string configFileName = "UserData";

            ConfigFileDocument mDoc = new ConfigFileDocument(dirPath, configFileName);
            // 写入道具数据
            // 每次写入时都会覆盖老数据
            string strData = GetBinaryData(accountStr, heroStr, skinStr, weaponStr, talentStr, inscriptionsStr);

            // The folder is created on the first write. The old file is removed and replaced in
            // full each time, never appended to.
            if (Directory.Exists(dirPath) == false)
            {
                Directory.CreateDirectory(dirPath);
            }
            string strFileDir = dirPath + "/" + configFileName;
            if (File.Exists(strFileDir))
            {
                File.Delete(strFileDir);
            }
            File.WriteAllText(strFileDir, strData);
        }

        /// <summary>
        /// Writes six length-and-string pairs in a fixed order that GetStrArr reads back field by
        /// field. It then takes a CRC over the written bytes and saves it as hex in PlayerPrefs
        /// under OFFLINE_USERDATA_CRC. Calling this on its own replaces the stored checksum, so an
        /// older file will then fail GetStrArr's check.
        /// </summary>
        public string GetBinaryData(string charStr, string herosStr, string skinsStr, string weaponsStr, string talentStr, string inscriptionsStr)
        {
            selneRo.Project.Assets.Scripts.RemoteScript.BaseStructSend mSend = new selneRo.Project.Assets.Scripts.RemoteScript.BaseStructSend(0, 0);
            // GetStrArr reads each of these ints and discards it, so for that reader only the
            // order of the six pairs matters.
            mSend.WriteInt(charStr.Length);
            mSend.WriteBString(charStr);

            mSend.WriteInt(herosStr.Length);
            mSend.WriteBString(herosStr);


            mSend.WriteInt(skinsStr.Length);
            mSend.WriteBString(skinsStr);


            mSend.WriteInt(weaponsStr.Length);
            mSend.WriteBString(weaponsStr);


            mSend.WriteInt(talentStr.Length);
            mSend.WriteBString(talentStr);


            mSend.WriteInt(inscriptionsStr.Length);
            mSend.WriteBString(inscriptionsStr);


            // The CRC covers exactly the mSend.Length bytes written so far, not the whole mByte
            // buffer; GetStrArr computes it over the same bytes after decoding.
            uint checkSum = SevenZip.CRC.CalculateDigest(mSend.mByte, 0, (uint)mSend.Length);
            string check = checkSum.ToString("X");
            PlayerPrefs.SetString(GlobalDefine.OFFLINE_USERDATA_CRC , check);
            // Copying trims the buffer to the written length before it is turned into bits.
            byte[] destinationArray = new byte[mSend.Length];
            System.Array.Copy(mSend.mByte, destinationArray, mSend.Length);
            // Each byte becomes eight '0' or '1' characters, so the file is eight times the byte
            // count; byte 5 is written as 00000101.
            string binaryString = ByteArrayToBinaryString(destinationArray);
            return binaryString;
        }

        public string[] GetStrArr(string data)
	    {
            // Returns the six strings only when decoding succeeds and the decoded bytes' CRC, as
            // uppercase hex, equals the one GetBinaryData saved. With no saved checksum, a
            // mismatch or any exception, such as a malformed bit string, it returns null, and it
            // logs only in the exception case.
            string[] arr = new string[6];
            try
            {
                selneRo.Project.Assets.Scripts.RemoteScript.BaseStructRev mRev = new selneRo.Project.Assets.Scripts.RemoteScript.BaseStructRev(0, 0, null);
                byte[] binaryData = BinaryStringToByteArray(data);

                mRev.data = binaryData;
                int len = mRev.ReadInt();
                arr[0] = mRev.ReadBString();

                len = mRev.ReadInt();
                arr[1] = mRev.ReadBString();

                len = mRev.ReadInt();
                arr[2] = mRev.ReadBString();

                len = mRev.ReadInt();
                arr[3] = mRev.ReadBString();

                len = mRev.ReadInt();
                arr[4] = mRev.ReadBString();

                len = mRev.ReadInt();
                arr[5] = mRev.ReadBString();

                // The checksum is taken after the fields are read, over the whole decoded array.
                // The string comparison is exact and case-sensitive, which works because both
                // sides use the same "X" format.
                uint checkSum = SevenZip.CRC.CalculateDigest(mRev.data, 0,(uint)binaryData.Length);
                string check = checkSum.ToString("X");

                string check2 = PlayerPrefs.GetString(GlobalDefine.OFFLINE_USERDATA_CRC,string.Empty);
                if(check2 != string.Empty && check2.Equals(check))
                {
                    return arr;
                }
            }
            catch(Exception)
            {
                DevDebug.LogError("getStrArr fail!");
            }
            return null;
	    }
        private string ByteArrayToBinaryString(byte[] byteArray)
        {
            // Capacity is set to the exact final length, eight characters per byte.
            int capacity = byteArray.Length * 8;
            StringBuilder sBuilder = new StringBuilder(capacity);
            for (int i = 0; i < byteArray.Length; i++)
            {
                sBuilder.Append(byte2BinString(byteArray[i]));
            }
            return sBuilder.ToString();
        }
        private string byte2BinString(byte b)
        {
            // Convert.ToString in base 2 drops leading zeros, so PadLeft restores a fixed width of
            // eight: 5 becomes "101" and then "00000101".
            return Convert.ToString(b, 2).PadLeft(8, '0');
        }

        private byte[] BinaryStringToByteArray(string binaryString)
        {
            // Spaces are removed first, so grouped text such as "00000101 00000011" still decodes.
            // Any remaining length that is not a multiple of eight throws, and GetStrArr catches
            // that.
            binaryString = binaryString.Replace(" ", string.Empty);
            if (binaryString.Length % 8 != 0)
            {
                throw new ArgumentException("二进制字符串长度不对");
            }
            byte[] byteArray = new byte[binaryString.Length / 8];
            for (int i = 0; i < byteArray.Length; i++)
            {
                // Each eight-character slice is parsed in base 2, and a character other than '0'
                // or '1' makes Convert.ToByte throw.
                byteArray[i] = Convert.ToByte((binaryString.Substring(i * 8, 8)).Trim(), 2);
            }
            return byteArray;
        }
        public bool CheckUserLockData()
        {
            string dirPath = Application.persistentDataPath + "/ServerConfigFiles";
            string configFileName = "UserData";

            string strFileDir = dirPath + "/" + configFileName;
            // Returns true only when the cache decodes and matches the saved CRC. File.ReadAllText
            // throws if the file is missing, and there is no catch here, so callers need the file
            // to exist.
            string data = File.ReadAllText(strFileDir);
            string[] arr = GetStrArr(data);
            if (arr == null)
            {
                return false;
            }
            return true;
        }
	    /// <summary>
	    /// Restores the cache sections in the order they were written, and an empty section leaves
	    /// its in-memory data untouched. Nothing is loaded when GetStrArr returns null, and, like
	    /// CheckUserLockData, this needs the file to exist. Heroes must be restored before talents,
	    /// because talents attach to heroes looked up by id.
	    /// </summary>
	    public void ReadUserLocalData()
	    {
            string dirPath = Application.persistentDataPath + "/ServerConfigFiles";
            string configFileName = "UserData";

            string strFileDir = dirPath + "/" + configFileName;
            string data = File.ReadAllText(strFileDir);
            string[] arr = GetStrArr(data);
            if (arr != null)
            {
                string userInfoStr = arr[0];
                DevDebug.Log("ReadUserLocalData..." + userInfoStr);
                // The fields are account_char_server_head_name, as joined in WriteUserLocalData;
                // the name is the rest after the fourth '_'.
                string[] user = userInfoStr.Split(new char[] { '_' }, 5);
                // Needs all five parts with the first four numeric, since Convert.ToInt32 throws
                // otherwise; the name is taken whole from the fifth part.
                _account_id = Convert.ToInt32(user[0]);
                _charId = Convert.ToInt32(user[1]);
                _serverId = Convert.ToInt32(user[2]);
                _charHead = Convert.ToInt32(user[3]);
                _charName = user[4];


                //英雄列表
                string heroStr = arr[1];
                // Heroes are rebuilt with the hero id as both role id and instance id, since the
                // cache holds no instance ids. "3/7" yields heroes with instance ids 3 and 7, so
                // getHeroByInstanceID then finds them by hero id.
                if (heroStr != string.Empty)
                {
                    _heroList.Clear();
                    string[] heroArr = heroStr.Split('/');
                    for (int i = 0; i < heroArr.Length; i++)
                    {
                        int heroID = Convert.ToInt32(heroArr[i]);
                        CharHeroData heroData = new CharHeroData(heroID, heroID);
                        _heroList.Add(heroData);
                    }
                }
                //皮肤列表
                string skinStr = arr[2];
                // If a hero id appears a second time it is skipped, so only its first group
                // counts. Skin ids are used as written, without the HeroSkinsDataManager lookup
                // the server handlers do.
                if (skinStr != string.Empty)
                {
                    _skinList.Clear();
                    string[] skinArr = skinStr.Split('/');
                    for (int m = 0; m < skinArr.Length; m++)
                    {
                        string[] heroskinArr = skinArr[m].Split('_');
                        int heroId = Convert.ToInt32(heroskinArr[0]);
                        if (!_skinList.ContainsKey(heroId))
                        {
                            _skinList[heroId] = new List<int>();
                            for (int n = 1; n < heroskinArr.Length; n++)
                            {
                                int skinId = Convert.ToInt32(heroskinArr[n]);
                                _skinList[heroId].Add(skinId);
                            }
                        }
                    }
                }

                //武器列表
                string weaponStr = arr[3];
                // Unlike the other sections, the weapon data is not cleared first; the parsed ids
                // go to it in one list.
                if (weaponStr != string.Empty)
                {
                    string[] weaponArr = weaponStr.Split('/');
                    List<int> serverIDArr = new List<int>();
                    for (int i = 0; i < weaponArr.Length; i++)
                    {
                        int weaponID = Convert.ToInt32(weaponArr[i]);
                        serverIDArr.Add(weaponID);                      
                    }
                    _weaponData.OnServerNotifyAddWeapon(serverIDArr);
                }

                //天赋列表
                string talentStr = arr[4];
                // Talent ids are appended to each hero's ActivedTalentList without clearing it;
                // for heroes just rebuilt from the cache, the list ends up holding exactly the
                // cached ids. Every hero id here must exist in the hero list, or GetHeroByHeroID
                // returns null for it.
                if (talentStr != string.Empty)
                {
                    string[] talentArr = talentStr.Split('/');

                    for (int i = 0; i < talentArr.Length; i++)
                    {
                        string[] heroids = talentArr[i].Split('_');
                        int heroid = Convert.ToInt32(heroids[0]);
                        for (int j = 1; j < heroids.Length; j++)
                        {
                            int talentID = Convert.ToInt32(heroids[j]);                            
                            GetHeroByHeroID(heroid).ActivedTalentList.Add(talentID);
                        }                     
                    }
                }


                //铭文页列表
                string inscriptionsStr = arr[5];
                if (inscriptionsStr != string.Empty)
                {
                    // Clears the gem system's pages and rebuilds each one from
                    // "pageID_name_slot_slot". Uri.UnescapeDataString turns %25, %5F and %2F back
                    // into '%', '_' and '/', so "a%5Fb" becomes "a_b". Slot ids fill slotArray
                    // from index 0, so a page's slot count must fit the array GemPageInfo creates.
                    TSingleton<GemSystem>.GetInstance().pageMgr.pageList.Clear();
                    string[] inscriptionsArr = inscriptionsStr.Split('/');
                    for (int i = 0; i < inscriptionsArr.Length; i++)
                    {
                        string[] idStrs = inscriptionsArr[i].Split('_');
                        int pageID = Convert.ToInt32(idStrs[0]);
                        GemPageInfo pageInfo = new GemPageInfo(pageID);
                        string name = Uri.UnescapeDataString(idStrs[1]);
                        pageInfo.ModifyName(name);
                        for (int j = 2; j < idStrs.Length; j++)
                        {
                            int instanceid = Convert.ToInt32(idStrs[j]);
                            pageInfo.slotArray[j - 2] = new GemPageSlotInfo(pageID, j - 2);
                            pageInfo.slotArray[j - 2].equipInstanceID = instanceid;
                        }
                        TSingleton<GemSystem>.GetInstance().pageMgr.pageList.Add(pageInfo);
                    }
                }                
            }
	    }
		#endregion

        /// <summary>
        /// 响应服务器更新玩家状态数据
        /// </summary>
        /// <param name="type"></param>
        /// <param name="value"></param>
        internal void OnServerNotifyUpdateUserProperty(int type, int value)
        {
            // Casts the raw server number straight to USERDATETYPE. A number with no named member
            // is still stored when it falls between 1004 and 100001. A number outside that range,
            // other than gender and icon, changes nothing stored but still raises
            // USER_DATA_UPDATECHARINFO.
            UpdateUserProperty((USERDATETYPE)type, value);
        }

        /// <summary>
        /// 发送是否同意解除绑定
        /// </summary>
        /// <param name="result"></param> 0：同意 1：不同意 2：撤销
        public void SendAgreeRelief(int result)
        {
            // Sends the choice with main protocol 212 and then stores it as RelierSign, which
            // IsPrepareBuy and IsSignCouldStore test bitwise: result 1 sets the PrepareBuy bit, 2
            // sets CouldStore and 0 clears both.
            NetManager.GetInstance().SendToSeverMainProtcol(212, new object[]{result});
            RelierSign = result;
        }
       
        #region  //不显示,需要与返回协议时消息整合
        /// <summary>
        /// Each of these tests one bit of FunctionFlag on the singleton instance. For example,
        /// FunctionFlag 0x0C sets YUYIN (4) and OB (8), making YuYinEnable and OB true. HDEnable
        /// reads the HDCLOSE bit the other way round and is true while it is clear.
        /// </summary>
        public bool YuYinEnable { get { return (TSingleton<UserData>.GetInstance().FunctionFlag & (int)FunctionEnum.YUYIN) != 0; } }
		public bool YuYinOpen {get;set;}
		public bool RoomYuYinOpen{get;set;}
		public bool AllYuyinEnable{get;set;}
        public bool OB { get { return (TSingleton<UserData>.GetInstance().FunctionFlag & (int)FunctionEnum.OB) != 0; } }
        public bool POGOLD { get { return (TSingleton<UserData>.GetInstance().FunctionFlag & (int)FunctionEnum.POGOLD) != 0; } }      //pog获得神光
        public bool COUNTRY { get { return (TSingleton<UserData>.GetInstance().FunctionFlag & (int)FunctionEnum.COUNTRY) != 0; } }     //是否可改变西域
        public bool HDEnable { get { return (TSingleton<UserData>.GetInstance().FunctionFlag & (int)FunctionEnum.HDCLOSE) == 0; } }   //是否闭服
        public bool SwapHeroEnable { get { return (TSingleton<UserData>.GetInstance().FunctionFlag & (int)FunctionEnum.SWAPHERO) != 0; } }    //是否开启换将功能

        /// <summary>
        /// 成就开关
        /// </summary>
        public bool PolishColse { get { return (TSingleton<UserData>.GetInstance().FunctionFlag2 & (int)FunctionEnum2.POLISH) != 0; } }   

        /// <summary>
        /// RelierSign is an int, but only its two lowest bits are tested here.
        /// </summary>
        public bool IsSignCouldStore { get { return (TSingleton<UserData>.GetInstance().RelierSign & (int)ReliefSignEnum.CouldStore) != 0; } }

        public bool IsPrepareBuy { get { return (TSingleton<UserData>.GetInstance().RelierSign & (int)ReliefSignEnum.PrepareBuy) != 0; } }

		
		/// <summary>
        /// 网页视频开关
		/// </summary>
        public bool WebVideoColse { get { return ((TSingleton<UserData>.GetInstance().FunctionFlag2 & (int)FunctionEnum2.WEBVIDEO) != 0 || ((VideoHallOff & (int)VideoHallEnum.INTERACTION) != 0));}}
		
		/// <summary>
		/// 本地视频开关
		/// </summary>
        public bool GoldVideoColse { get { return ((TSingleton<UserData>.GetInstance().FunctionFlag2 & (int)FunctionEnum2.HJVIDEO) != 0 || ((VideoHallOff & (int)VideoHallEnum.LEAGUE) != 0)); } }
		
		/// <summary>
		/// 为了美观和便于操作视频区的遮罩都通过开关配置而不开启界面显示
		/// </summary>
		/// 
        public bool VideoColse { get { return ((TSingleton<UserData>.GetInstance().FunctionFlag2 & (int)FunctionEnum2.VIDEO) != 0); } }


        /// <summary>
        /// True while the NEWGUILD_VIDEO bit is clear; unlike most flags here, it reads this
        /// instance's FunctionFlag2 directly.
        /// </summary>
        public bool NewGuildVideo { get { return (FunctionFlag2 & (int)FunctionEnum2.NEWGUILD_VIDEO) == 0;} }

        /// <summary>
        /// These three read VideoHallOff alone. WebVideoColse and GoldVideoColse combine it with
        /// FunctionFlag2 and are true when either side has its bit set.
        /// </summary>
        public bool HightVideoClose { get { return ((VideoHallOff & (int)VideoHallEnum.HIGHT) != 0); } }

        public bool LocalVideoClose { get { return ((VideoHallOff & (int)VideoHallEnum.LOCAL) != 0); } }


        public bool SearchVideoClose { get { return ((VideoHallOff & (int)VideoHallEnum.SEARCH) != 0); } }

        /// <summary>
        /// 观海楼淘汰四强的展示开关
        /// </summary>
        public bool HWLeagueColse { get { return ((TSingleton<UserData>.GetInstance().FunctionFlag2 & (int)FunctionEnum2.HWLEAGUE) != 0); } }

        public bool RANDOMNAME { get { return ((TSingleton<UserData>.GetInstance().FunctionFlag2 & (int)FunctionEnum2.SUM_FLAG_RANDNAME) != 0); } }//是否随机选名字的开关


        /// <summary>
        /// Set from the char-info message; any positive value counts as playing, and zero or a
        /// negative value as not.
        /// </summary>
        int isPlay5v5Match = 0;
        public bool IsPlay5v5Match { get { return this.isPlay5v5Match > 0; } }

        bool _isMatchingGame = false;
        public bool IsMatchingGame 
        {
            get { return _isMatchingGame; }
            set { _isMatchingGame = value; }
        }
        #endregion

        public DateTime lastLoginDateTime
        {
            get
            {
                // Loaded lazily from PlayerPrefs while the field still holds the default. The
                // fallback string is the default date itself, and a failed parse also leaves the
                // default. So with no saved time, every read goes back to PlayerPrefs and returns
                // DateTime.MinValue.
                if (mLastLoginDateTime == default(DateTime))
                {
                    string str = PlayerPrefs.GetString("LastLoginDateTime", default(DateTime).ToString("yyyy-MM-dd HH:mm:ss"));
                    DateTime.TryParse(str, out mLastLoginDateTime);
                }

                return mLastLoginDateTime;
            }

            internal set
            {
                mLastLoginDateTime = value;
                // Saved with one-second precision, so milliseconds are lost when the value is read
                // back in a later session, while this session keeps the full value.
                PlayerPrefs.SetString("LastLoginDateTime", mLastLoginDateTime.ToString("yyyy-MM-dd HH:mm:ss"));
            }
        }

        public DateTime currentLoginDateTime
        {
            get
            {
                if (mCurLoginDateTime == default(DateTime))
                {
                    string str = PlayerPrefs.GetString("CurrentLoginDateTime", default(DateTime).ToString("yyyy-MM-dd HH:mm:ss"));
                    DateTime.TryParse(str, out mCurLoginDateTime);
                }

                return mCurLoginDateTime;
            }

            internal set
            {
                // Moves the old current time into lastLoginDateTime before replacing it. Reading
                // currentLoginDateTime here may first load it from PlayerPrefs, so the previous
                // session's time becomes last even right after start-up. Swapping these two steps
                // would make last equal the new time.
                lastLoginDateTime = currentLoginDateTime;

                mCurLoginDateTime = value;
                PlayerPrefs.SetString("CurrentLoginDateTime", mCurLoginDateTime.ToString("yyyy-MM-dd HH:mm:ss"));
            }
        }

        DateTime mLastLoginDateTime = default(DateTime);
        DateTime mCurLoginDateTime = default(DateTime);

        LoginProcessData m_LoginData = new LoginProcessData();
        bool mUserLoginState;

        // 发送登录数据的代理类
        public LoginProcessData LoginData
        {
            get
            {
                // Recreates the login data if the field is null, so this getter never returns
                // null.
                if (m_LoginData == null)
                {
                    m_LoginData = new LoginProcessData();
                }
                return m_LoginData;
            }
        }
        /// <summary>
        /// 登录时候的通知消息
        /// </summary>
        public string strLoginNotice { get; internal set; }

        /// <summary>
        /// Dispose clears this, together with strLoginNotice.
        /// </summary>
        public bool UserLoginState
        {
            get { return mUserLoginState; }
            internal set { mUserLoginState = value; }
        }

        /// <summary>
        ///11月1日之后创建的角色的新手教程
        /// </summary>
        public int TeachStep { get; set; }

        /// <summary>
        /// 11月1日之后创建的角色完成的教程步骤
        /// </summary>
        public int FinishTeachStep { get; internal set; }
        /// <summary>
        /// 功能开关标志有
        /// 1    标识 Gift            礼品
        /// 2    标识 NetAcc          网页功能
        /// 4    标识 YuYin           语音
        /// 8    标识 OB              观战
        /// 16   标识 POGOLD          开启pog给神光
        /// 32   标识 COUNTRY         是否可以改变西域 0表示不能 1表示可以
        /// 64   标识 HDCLOSE         闭服
        /// 128  标识 SWAPHERO        换将
        /// </summary>
        public byte FunctionFlag { get; set; }

        /// <summary>
        /// Bits are FunctionEnum2 values. POLISH, WEBVIDEO, HJVIDEO, VIDEO, HWLEAGUE and
        /// SUM_FLAG_RANDNAME make their properties true when set; NEWGUILD_VIDEO makes its property
        /// true when clear.
        /// </summary>
        public byte FunctionFlag2 { get; set; }
        /// <summary>
        /// 是否绑定的返回标志
        /// //绑定请求返回标志，1标识预充，2标识手机绑定。0都不是
        /// </summary>
        public int RelierSign { get;internal set; }
        /// <summary>
        /// 领取周奖励时的记号标记(管理端添加  每位玩家都拥有，但所有玩家的标记是相同的)
        /// </summary>
        public byte WeekAwardFlag { get; set; }

        public bool NeedUpdateStore { get; set; }
        
        /// <summary>
        /// The central write path for attributes. Gender, icon and task score go to their fields
        /// and always raise the event. For other types, chip counts go to ChipSystem first, then an
        /// entry that already holds the value returns before the event, so setting gold to 500
        /// twice raises it once. A type with no entry is stored nowhere but still raises the event.
        /// </summary>
        void UpdateUserProperty(USERDATETYPE type, int value)
        {
            if (type == USERDATETYPE.CHAR_GENDER)
            {
                _charSex = value;
            }
            else if (type == USERDATETYPE.CHAR_ICON)
            {
                _charHead = value;
            }
            else if (type == USERDATETYPE.CHAR_TASK_SCORE)
            {
                _TaskScore = value;
            }
            else
            {
                if (type == USERDATETYPE.CHAR_HERO_CHIP)
                {
                    TSingleton<ChipSystem>.GetInstance().UpdateChipCount(ChipType.Hero , value);
                }
                else if (type == USERDATETYPE.CHAR_SKIN_CHIP)
                {
                    TSingleton<ChipSystem>.GetInstance().UpdateChipCount(ChipType.Skin, value);
                }
                else if (type == USERDATETYPE.CHAR_WEAPON_CHIP)
                {
                    TSingleton<ChipSystem>.GetInstance().UpdateChipCount(ChipType.Weapon, value);
                }
                else if (type == USERDATETYPE.CHAR_TALENT_STONE_CHIP)
                {
                    TSingleton<ChipSystem>.GetInstance().UpdateChipCount(ChipType.TalentStone, value);
                }
                if (m_dicAttributes.ContainsKey(type))
                {
                    if (m_dicAttributes[type].Value == value)
                    {
                        return;
                    }
                    m_dicAttributes[type].Value = value;
                }
            }
            // The event is raised through the singleton rather than this, with a null argument.
            // Listeners cannot tell from it which attribute changed and must read the current
            // values themselves.
            TSingleton<UserData>.GetInstance().RaiseEvent("USER_DATA_UPDATECHARINFO", TSingleton<UserData>.GetInstance(), null);
        }

        /// <summary>
        /// Handles only CHAR_NAME and writes the field without raising any event; every other type
        /// is ignored.
        /// </summary>
        void UpdateUserPropety(USERDATETYPE type, string value)
        {
            switch (type)
            {
                case USERDATETYPE.CHAR_NAME:
                    _charName = value;
                    break;
            }            
        }

        #region  ///是否绑定的标识
        //绑定请求返回标志，1标识预充，2标识手机绑定。0都不是        
        public enum ReliefSignEnum : int
        {
            None = 0,          //0标识都不是
            PrepareBuy = 1,     //1标识预充
            CouldStore = 2,     //2标识手机绑定(手机历史上申请过解绑)时无法领取部分物品
        }
        #endregion
        #region invaild??
        /// <summary>
        /// Single-bit values for FunctionFlag. Since FunctionFlag is a byte, bits above 0x80 can
        /// never be set.
        /// </summary>
        public enum FunctionEnum : int
        {
            NONE = 0x00000000,
            GIFT = 0x00000001,
            NETACC = 0x00000002,
            YUYIN = 0x00000004,
            OB = 0x00000008,
            POGOLD = 0x00000010, //pog给与神光 （1是开启pog给神光功能，0是关闭）
            COUNTRY = 0x00000020, //玩家西域显示
            HDCLOSE = 0x00000040,
            SWAPHERO = 0x00000080,
        }
        /// <summary>
        /// Tested against FunctionFlag2, also a byte; the eight non-zero values here cover all of
        /// its bits.
        /// </summary>
        public  enum FunctionEnum2: int
        {
            NONE = 0x00000000,
            POLISH = 0x00000001,
            WEBVIDEO = 0x00000002,
            HJVIDEO = 0x00000004,
            VIDEO = 0x00000008,
            OFFLINE = 0x00000010,
            HWLEAGUE = 0x00000020,
            SUM_FLAG_RANDNAME = 0x00000040,
            NEWGUILD_VIDEO = 0x00000080,//0 新版公会界面
        }
        /// <summary>
        /// Bits of VideoHallOff; a set bit makes the matching close property true.
        /// </summary>
        public  enum VideoHallEnum : int
        {
            NONE = 0x00000000,
            LEAGUE = 0x00000001,
            HIGHT = 0x00000002,
            LOCAL = 0x00000004,
            SEARCH = 0x00000008,
            INTERACTION = 0x00000010,
        }
        /*
         * 玩家在线状态
         * */
        public  enum  CHARSTATUS 
        {
            NONE = 0,
            IDLE = 0x00000001,
            PVPMATE = 0x00000002,
            PVPREADY = 0x00000004,
            PVPLOADING = 0x00000008,
            PVPLOADINGCOM = 0x00000010,
            PVPCOMBATING = 0x00000020,
            /// <summary>
            /// Each status above is a single bit, and PVPALLSTATUS (0x3E) is the sum of the five
            /// PvP bits, 0x02 + 0x04 + 0x08 + 0x10 + 0x20, so masking with it tests for any PvP
            /// stage.
            /// </summary>
            PVPALLSTATUS = 0x0000003E,
        }
        #endregion
    }
}
