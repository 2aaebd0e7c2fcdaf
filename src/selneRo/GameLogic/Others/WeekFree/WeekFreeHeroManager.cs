/*
 * Tracks which of the user's heroes are free for the current week and keeps client hero data in
 * step with the server's weekly list. RequestWeekFreeHero sends the request only while
 * mNeedUpdateWeekFreeHero is set. The flag starts true, is set again by
 * OnServerNotifyNeedUpdateWeekFreeHero, and is cleared at the end of OnServerNotifyWeekFreeHeros
 * once a non-null list has been applied. That handler registers heroes the user does not yet hold,
 * marks matching heroes FreeForWeek and moves hero time limits forward to the shared end time. A
 * WeekFreeNotifyExceptionProcessor, created in Init, watches game-socket disconnects and
 * reconnects and sends the request again, bypassing the flag, when the server weekday has changed
 * in between.
 */
#region using

using xGameUtility;

#endregion

namespace selneRo.GameLogic.Others.WeekFree
{
    using System;


    using selneRo.GameLogic.GameStrategy;
    using selneRo.GameLogic.Helper;
    using selneRo.GameLogic.Skill;
    using selneRo.GameLogic.Store;
    using selneRo.GameLogic.UILogic;
    using static selneRo.GameLogic.UILogic.UILogicEventDefine;
    using selneRo.Project.Assets.Scripts.DataManager;
    using selneRo.Project.Assets.Scripts.DataManager.Char;
    using selneRo.Project.Assets.Scripts.DataManager.Stroe;
    using selneRo.Project.Assets.Scripts.RemoteScript;

    using UnityEngine;

    using Component = UnityEngine.Component;
    using Object = System.Object;

    public class WeekFreeHeroManager : TSingleton<WeekFreeHeroManager>, IDisposable
    {
        // 需要更新周免英雄数据
        private bool mNeedUpdateWeekFreeHero;

        // 异常处理
        private WeekFreeNotifyExceptionProcessor mExceptProcessor;

        /// <summary>
        /// End of the current free week, built from the seconds in the last applied reply; it stays
        /// default(DateTime) until a reply with a non-null hero array arrives.
        /// </summary>
        private DateTime dtEndTime;


        #region FUN
        public WeekFreeHeroManager()
        {
            // Init creates the exception processor, which adds listeners on UILogicManager, so
            // Dispose must run to remove them.
            Init();
        }


        private void Init()
        {
            mNeedUpdateWeekFreeHero = true;
            ExceptionProcessInit();
        }

        public void Dispose()
        {
            ExceptionProcessDispose();
        }

        /// <summary>
        /// Read-only view of the request gate; only the server handlers below change it after Init.
        /// </summary>
        public bool NeedUpdateWeekFreeHero
        {
            get
            {
                return mNeedUpdateWeekFreeHero;
            }
        }

        #region 是否是周免英雄

        /// <summary>
        /// 判断是否是可用的周免英雄
        /// </summary>
        public bool IsWeekFreeHero(int heroRoleId)
        {
            // A hero counts only if it is in the user's hero list and its use type is FreeForWeek,
            // so an owned hero of another use type gives false; a null list also gives false.
            var userHeroList = TSingleton<UserData>.GetInstance().heroList;

            if(userHeroList == null)
            {
                return false;
            }

            for (int i = 0; i < userHeroList.Count; i++)
            {
				if(userHeroList[i].hero_id == heroRoleId && userHeroList[i].heroUseType == HeroUseType.FreeForWeek)
				{
					return true;
				}
            }
            
            return false;
        }

        #endregion

        /// <summary>
        /// 请求周免英雄
        /// </summary>
        /// 具体事件参见 NeedUpdateWeekFreeHero
        public void RequestWeekFreeHero()
        {
            // The flag stays true until a reply is processed, so repeated calls before that each
            // send another request.
            if(!mNeedUpdateWeekFreeHero)
            {
                return;
            }

            // The request carries no payload; the reply is handled by OnServerNotifyWeekFreeHeros.
            TSingleton<NetManager>.GetInstance().SendToSeverMainProtcol(75, null);
        }


        #region get Time

		/// <summary>
		/// Returns default(DateTime) if no hero list has been applied yet.
		/// </summary>
		public DateTime FreeEndTime()
		{
            return dtEndTime;
		}

		#endregion


        #region Helper Fun

        public void SetFreeEndTime(int mEndTime,HeroUseType heroType)
        {
        }

        #endregion
        #endregion

        #region 异常处理模块 -- 纯粹游戏客户端异常处理   模块初始化


        #region ExceptionFun

        private void ExceptionProcessInit()
        {
            // The null check keeps a second call from creating another processor and adding its
            // listeners twice.
            if(mExceptProcessor == null)
            {
                mExceptProcessor = new WeekFreeNotifyExceptionProcessor();
                // The callback given here is the flag-free sender, so a reconnect can refresh even
                // after an earlier reply cleared mNeedUpdateWeekFreeHero.
                mExceptProcessor.Init(_RequestWeekFreeHero);
            }
        }

        private void ExceptionProcessDispose()
        {
            if(mExceptProcessor != null)
            {
                mExceptProcessor.Dispose();
            }
        }

        /// <summary>
        /// Sends the same request as RequestWeekFreeHero but without checking
        /// mNeedUpdateWeekFreeHero.
        /// </summary>
        private void _RequestWeekFreeHero()
        {
            TSingleton<NetManager>.GetInstance().SendToSeverMainProtcol(75, null);
        }

        #endregion

        #endregion



        #region 服务器返回数据处理

        /// <summary>
        /// 通知需要更新免费英雄信息
        /// </summary>
        internal void OnServerNotifyNeedUpdateWeekFreeHero()
        {
            // Only reopens the gate; nothing is sent until RequestWeekFreeHero is called again.
            mNeedUpdateWeekFreeHero = true;
        }

        /// <summary>
        /// 接受免费英雄信息
        /// </summary>
        internal void OnServerNotifyWeekFreeHeros(int endTime, int[] heros)
        {
#region 免费英雄验证、逻辑数据


            // A null array returns before mNeedUpdateWeekFreeHero is cleared, so the next
            // RequestWeekFreeHero still sends.
            if(heros == null)
            {
                return;
            }
            // 英雄验证
            var userHeroList =TSingleton<UserData>.GetInstance().heroList;
            for(int i =0;i<heros.Length;i++)
            {
                int heroId = heros[i];

                var userHero = TSingleton<UserData>.GetInstance().GetHeroByHeroID(heroId) ;
                // Heroes the user does not hold are registered as added in the talent system, user
                // data and item ownership, then given a time limit ending at endTime.
                if(userHero == null)
                {
                    // 周免英雄服务端不会通知客户端
                    TSingleton<TalentSystem.TalentSystem>.GetInstance().UpdateHeroList(ServerUpDataType.add, (int)heroId);
                    TSingleton<UserData>.GetInstance().OnServerNotifyUpdateHero(ServerUpDataType.add,0,(int)heroId,0,0);
                    TSingleton<UserItemOwnStateMgr>.GetInstance().OnServerNotifyUpdateHero(ServerUpDataType.add, (int)heroId, int.MaxValue);
                    TSingleton<UserData>.GetInstance().RaiseEvent("UPDATE_USER_HERO", TSingleton<UserData>.GetInstance(), null);

                    TSingleton<TimeLimitItemMgr>.GetInstance().OnServerNotifyLimitTime(StoreItem.BelongingType.Hero, (int)heroId, endTime);
                }
            }


            // 属性变更 通知
            for (int i = 0; i < userHeroList.Count; i++)
            {
                bool isWeekFreeHero = false;
                // Linear search of the reply array for this list entry; heroes missing from the
                // array keep their current use type rather than being reset.
                for(int j = 0;j<heros.Length;j++)
                {
                    if (userHeroList[i].hero_id == heros[j])
                    {
                        isWeekFreeHero = true;
                        break;
                    }
                }
                if(isWeekFreeHero)
                {
					userHeroList[i].heroUseType = HeroUseType.FreeForWeek;
                }
            }


            // 恢复倒计时设置
            dtEndTime = TimeHelper.GetTimeFromSeconds(endTime);
            // Time limits are only moved later, never earlier: a hero whose limit ends before the
            // week-free end gets endTime, and a later limit is kept.
            for (int j =0;j<heros.Length;j++)
            {
                int heroId = (int)heros[j];
                // Only heroes already under a time limit are touched here.
                bool mIstimeLimitHeroItem = TSingleton<TimeLimitItemMgr>.GetInstance().IsItemTimeLimit(StoreItem.BelongingType.Hero, heroId);
                if (mIstimeLimitHeroItem)
                {
                    DateTime dtItemEndTime = TSingleton<TimeLimitItemMgr>.GetInstance().GetItemEndTime(StoreItem.BelongingType.Hero, heroId);
                    if (dtEndTime.CompareTo(dtItemEndTime) > 0)
                    {
                        TSingleton<TimeLimitItemMgr>.GetInstance().OnServerNotifyLimitTime(
                            StoreItem.BelongingType.Hero, 
                            heroId, endTime);
                    }
                }
            }

            // Closes the gate so RequestWeekFreeHero does nothing until the server says the list
            // changed.
            mNeedUpdateWeekFreeHero = false;
#endregion
        }

        #endregion
    }

    #region 异常处理模块  -- 异常处理类   游戏逻辑客户端异常、重连后异常




    /// <summary>
    /// Refreshes the weekly list after a game-socket reconnect when the server weekday differs from
    /// the weekday of the last recorded game-socket disconnect.
    /// </summary>
    internal class WeekFreeNotifyExceptionProcessor 
    {
        public delegate void RequestWeekFreeHeroFunc();

        private RequestWeekFreeHeroFunc mRequestWeekFreeFunc;

        /// <summary>
        /// DateTime.MinValue means no game-socket disconnect has been recorded yet.
        /// </summary>
        private DateTime mLastCloseTime = DateTime.MinValue;

        public WeekFreeNotifyExceptionProcessor()
        {}

        public void Init(RequestWeekFreeHeroFunc requestWeekFreeFunc)
        {
            // With a null callback no listeners are added, yet Dispose still removes both.
            if(requestWeekFreeFunc != null)
            {
                mRequestWeekFreeFunc = requestWeekFreeFunc;

                TSingleton<UILogicManager>.GetInstance().AddEventListener(EUILogicEvent.UILogicEvent_ConnectGameSuccess, _OnConnectGSSuccess);

                // 监听断线
                TSingleton<UILogicManager>.GetInstance().AddEventListener(EUILogicEvent.LogicEvent_Disconnect, _OnNotifySocketDisconnect);
            }
        }

        public void Dispose()
        {
            mRequestWeekFreeFunc = null;

            TSingleton<UILogicManager>.GetInstance().RemoveEventListener(EUILogicEvent.LogicEvent_Disconnect, _OnNotifySocketDisconnect);
            TSingleton<UILogicManager>.GetInstance().RemoveEventListener(EUILogicEvent.UILogicEvent_ConnectGameSuccess, _OnConnectGSSuccess);
        }


        #region FUN

        private void _OnNotifySocketDisconnect(System.Object param)
        {
            // The event parameter is unboxed as SocketManagerType; only game-socket drops are
            // recorded, and a later drop overwrites the earlier time.
            SocketManagerType socketType = (SocketManagerType)param;
            if(socketType == SocketManagerType.GAME_SOCKET)
            {
                mLastCloseTime = ServerTime.CurServerTime;
            }
        }

        private void _OnConnectGSSuccess(System.Object param)
        {
            // Runs on every successful game-server connect, including the first one, which the
            // MinValue check turns away.
            bool needSend = _CheckNeedSendWeekFreeRequest();
            if(needSend)
            {
                SendWeekFreeHeroRequest();
            }
        }

        private bool _CheckNeedSendWeekFreeRequest()
        {
            // 无缓冲数据
            if(mLastCloseTime.CompareTo(DateTime.MinValue) == 0)
            {
                return false;
            }

            // Only the weekday is compared: a drop on Sunday 23:50 and a reconnect on Monday 00:10
            // send a request, while a reconnect on the same weekday sends none.
            return ServerTime.CurServerTime.DayOfWeek != mLastCloseTime.DayOfWeek;
        }

        private void SendWeekFreeHeroRequest()
        {
            // The callback is null after Dispose, so a late event sends nothing.
            if(mRequestWeekFreeFunc !=null)
            {
                mRequestWeekFreeFunc();
            }
        }
        #endregion

    };

    #endregion

}
