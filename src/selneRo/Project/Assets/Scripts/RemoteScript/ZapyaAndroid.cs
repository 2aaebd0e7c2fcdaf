using UnityEngine;
using System;
using xGameUtility;
using React;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using selneRo.Project.Assets.Scripts.DataManager.Combat;
using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.RemoteScript.DataMgr;
using selneRo.Project.Assets.Scripts.RemoteScript;

#if UNITY_EDITOR
using Convert = System.Convert;
#endif

namespace selneRo.Project.Assets.Scripts.RemoteScript
{
	public class ZapyaAndroid : SummonerManager
	{
		private class CommCmd_t
		{ 
			public string cmd;
			public CommCmd_t(string ss) { cmd = ss; }
		};
		// Summoner 同步消息
		private const string SUMMONER_ADD = "addSummoner";

		// 连接成对pay 的消息
		private const string PAY_BEGIN = "beginPay";
		private const string PAY_MSG = "msg";
		// 请求Summoner数据
		private const string PAY_REQ_SUM = "req_sum";
		// 客户端->server: ready
		private const string PAY_READY = "req_ready";

		private static ZapyaAndroid _instance;

		/** 是否收到我加入和创建组的消息 */
		public bool Conneted = false;

        private AndroidJavaClass klass;

		public string m_Mac = string.Empty;

		// 进度标志：这里边有顺序需要注意
		private const int START_INIT = 1;	//到开始启动Pay9
		private const int START_CONN = 2;	//已启动Pay9
		private const int START_CHOST = 4;	// 连接host
		private int mStartState = 0;

		private DmUserList m_DmUserList = new DmUserList();

		/** 单机对战 时最大玩家数量 */
		public int m_MaxPlayer = 2;
		private static bool bInit = false;
		public enum EHotState { EHotState_Null, EHotState_JoinDone };

		public EHotState _HotState = EHotState.EHotState_Null;

		public List<HotspotInfo> _spotList = new List<HotspotInfo>();

		[DllImport("360Pay", EntryPoint = "F_Pay9")]
		public static extern int F_Pay9(byte[] s, int n);

		[DllImport("360Pay", EntryPoint = "F_Pay0")]
		public static extern int F_Pay0(byte[] s, int n);

		[DllImport("360Pay", EntryPoint = "F_Pay12")]
		public static extern uint F_Pay12(string s);

		public ZapyaAndroid()
		{
			klass = new AndroidJavaClass("com.ZapyaGame.Unity.ZapyaGameUnity");

			InitSDK();
		}

		public static ZapyaAndroid Instance
		{
			get
			{
				if (ZapyaAndroid._instance == null)
				{
					ZapyaAndroid._instance = new ZapyaAndroid();
				}
				return ZapyaAndroid._instance;
			}
		}

		/** 初始化 */
		public void Init()
		{
			ClearDm();
			_spotList.Clear();
			AddSelfSummoner(false);
			mStartState = 0;
		}

		/***
		 * 单机对战->创建热点->创建房间
		 * 添加我自己的信息
		 * players:要创建的房间人数，包含自己
		 * */
		public void CreateRoom(int players)
		{
			m_MaxPlayer = players;
			SetMaxLinkNum(m_MaxPlayer);
			CreateHotspot();
			AddSelfSummoner(true);
		}

		/***
		 * 获得参加游戏的玩家信息
		 * */
		public List<Summoner> getMembers()
		{
			List<Summoner> list = new List<Summoner>();
			for (int i = 0; i < this.m_DmUserList.list.Count; ++i)
			{
				DmUserHandle p = this.m_DmUserList.list[i];
				if (p.pSumm == null)
				{
					p.pSumm = this.findPlayerByMac(p.mac, false);
				}
				if (p.pSumm != null)
				{
					list.Add(p.pSumm);
				}
			}
			// 为0时，只返回本机玩家对象
			if (list.Count <= 0)
			{
				list.Add(getMySummoner());
			}
			return list;
		}

		/***
		 * 获得自己玩家对象信息，并贴有信息
		 * */
		public Summoner getMySummoner()
		{
			// 我自己的ID优先
			Summoner p = findPlayer(m_MyAccount, false);
			if (p == null)
			{
				p = new Summoner();
				// 记录自己的数据
				p.addUserData(TSingleton<UserData>.GetInstance());
				p.Mac = this.m_Mac;
				
				addSummoner(p, true);
				this.m_MyAccount = p.AccountId;
			}
			return p;
		}

		/***
		 * 为自己贴上数据，不设置Ready
		 * */
		private Summoner AddSelfSummoner()
		{
			Summoner p = this.getMySummoner();
			p.Mac = this.m_Mac;

			return p;
		}

		/***
		 * 为自己贴上数据，并设置Ready
		 * */
		private void AddSelfSummoner(bool bReady)
		{
			Summoner p = this.AddSelfSummoner();
			p.IsReady = bReady;
		}

		/***
		 * 清除加入组的数据
		 * */
		public void ClearDm()
		{        
			Clear(false);
			m_DmUserList.Clear();
		}

		/** 加入热点房间 */
		public void JoinHotspot(string name)
		{
			for(int i=0; i<_spotList.Count; ++i)
			{
				if (_spotList[i].match(name))
				{
					this.JoinHotspot(_spotList[i].index);
					return;
				}
			}
			Debug.LogError("Not find : " + name);
		}

		/** 初始化SDK，取得包名 */
		public void InitSDK()
		{
			if (bInit) return;

			TDebug.Log("InitSDK:");
            if (Application.platform == RuntimePlatform.Android)
            {

                klassCallStatic(klass, "setHotName", TSingleton<UserData>.GetInstance().charName);
			    using ( AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer") )
			    {
				     using ( AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity") )
				    {
					     klassCallStatic(klass, "Init", jo);
				    }
                }
            }
			bInit = true;
		}

		/***
		 * 代理调用android接口，
		 * 用于防止unity3d.player.UnityPlayer 的内部异常
		 * */
		private void klassCallStatic(AndroidJavaClass klass, string methodName, params object[] args)
		{
            if (klass != null)
            {
                klass.CallStatic(methodName, args);
            }

		}

		/** 创建热点房间 */
		public void CreateHotspot()
		{
			// 关闭Socket查询
			TSingleton<RemoteManager>.GetInstance().CloseSockets(1);

			this.getMySummoner().IsReady = true;
			this.klassCallStatic(klass, "createHotspots");
			TDebug.Log("createHotspots");

		}

		/** 删除热点房间 */
		public void RemoveHotspot()
		{
			TDebug.Log("RemoveHotspot");
			this.klassCallStatic(klass, "removeHotspots");
			this.ClearDm();
		}
		
		/** 搜索网络 */
		public void StartScanHotspots()
		{
			TDebug.Log("StartScanHotspots");
			this.klassCallStatic(klass, "startScanHotspots");
		}

		/** 停止搜索 */
		public void StopScanHotspot()
		{
			TDebug.Log("StopScanHotspot");
			this.klassCallStatic(klass, "stopScanHotspots");
		}

		/** 加入热点：加入组的标志Pay_Start会接到 */
		public void JoinHotspot(int index)
		{
			TDebug.Log("JoinHotspot:" + index);

			// 关闭Socket查询
			TSingleton<RemoteManager>.GetInstance().CloseSockets(1);
			this.klassCallStatic(klass, "joinHotspots", index);

		}

		/** 离开组 */
		public void LeaveHotspot()
		{
			TDebug.Log("LeaveHotspot:");
			this.klassCallStatic(klass, "leaveHotspots");
			this.ClearDm();
		}

		/** 设置组内人数 */
		public void SetMaxLinkNum(int iMax)
		{
			TDebug.Log("SetMaxLinkNum:" + iMax);
			klassCallStatic(klass, "setMaxLinkNum", iMax);
		}

		//被销毁时调用
		public void Destroyed()
		{
			TDebug.Log("Destroyed:");
			klassCallStatic(klass, "Destroyed");
		}

		/**
		 * 发送组消息广播
		 * */
		private void SendGroupMessage(string msg)
		{
			TDebug.Log("SendGroupMessage:" + msg);
			this.klassCallStatic(klass, "sendGroupMessage", msg);
		}

		/** 取得的组成员列表 */
		public void UpdateHotspotList(string str)
		{
			List<HotspotInfo> hotlist = new List<HotspotInfo>();
			if (str != string.Empty)
			{
				string[] strArr1 = str.Split(new char[]{'\n'});
				string[] cutStr = new string[]{"/index="};
				for (int i = 0; i < strArr1.Length; ++i)
				{
					string[] strArr2 = strArr1[i].Split(cutStr, StringSplitOptions.RemoveEmptyEntries);

					HotspotInfo hi = new HotspotInfo();
					hi.name = strArr2[0];
					hi.index = Convert.ToInt32(strArr2[1]);
					hotlist.Add(hi);
				}
			}

			this._spotList = hotlist;
		}

		/** 本机设备作为根节点创建组的消息 */ 
		public void startGroupDone(string str)
		{
			this.Conneted = true;
			this.bHost = true;
			this.getMySummoner().IsReady = true;

			int ret = F_Pay9(null, 0);
			TDebug.Log("F_Pay9:" + ret);

		}
		/** 解散已有的组 */
		public void stopGroupDone(string str)
		{
			TDebug.Log("stopGroupDone:" + str);
			this.bHost = false;
			this.Conneted = false;
		}
		/** 加入组的消息 */
		public void joinGroupDone(string str)
		{
			this.bHost = false;
			TDebug.Log("joinGroupDone:" + str);

			this.notiSelfSum();
			this.Conneted = true;
		}
		/** 离开组的消息 */
		public void leaveGroupDone(string str)
		{
			TDebug.Log("leaveGroupDone:" + str);
			this.Conneted = false;
		}
		/** 取到本机设备的Mac地址值 */
		public void SetMac(string str)
		{
			TDebug.Log("SetMac:" + str);
			this.m_Mac = str;

			// 加入自己信息，除了Mac还没有值
			this.AddSelfSummoner();
		}

		/** Join时连接失败 */
		public void JoinFailed(string str)
		{
			this._HotState = EHotState.EHotState_Null;
		}

		/** 退出组事件 */
		public void userQuitHotspot(string str)
		{
			// 判断自己列表信息列表中清空相应的成员
			this.RemoveMac(str);
		}

		public void ReceiveGroupMessage(string str)
		{
			GroupMsg_t p = null;
			try
			{
				p = JsonSerializer.Decode<GroupMsg_t>(str);
			}
			catch(Exception ex)
			{
				TDebug.LogException(ex);
				p = null;
			}
			if(p != null)
			{
				TDebug.Log("ReceiveGroupMessage: cmd= " + p.cmd + "; value= " + p.value);

				// 处理各消息
				switch(p.cmd)
				{
				case SUMMONER_ADD: {
					Summoner s = Summoner.Decode(p.value);
					if (s != null)
					{
						this.addSummoner(s, true);
					}
					else
					{
						TDebug.Log("SUMMONER_ADD: fail obj3 = " + p.value);
					}

					// 是Host收到的Sum数据进行回询
					if (this.bHost)
					{
						this.notiSelfSum();
					}

					// 检测是否全到
					this.autoBegin();

				}break;
				case PAY_BEGIN: {
					this.connectHost();

				}break;
				case PAY_MSG: {

				}break;
				case PAY_REQ_SUM: {
					// 收到对方的询问消息->处理Self
					Summoner p1 = this.getMySummoner();
					if (p1 != null && p1.Mac == p.value)
					{
						this.notiSelfSum();
					}
				}break;
				case PAY_READY:
				{
						// 0:mac 1:ready(0/1)
						if (p.value == null)
						{
							TDebug.Log("PAY_READY: empty value");
							break;
						}
						string[] str01 = p.value.Split(new char[]{'|'});
						if (str01.Length < 2)
						{
							TDebug.Log("PAY_READY: bad value = " + p.value);
							break;
						}

						string mac = str01[0];

					UnityEngine.Debug.Log("param 0=" + str01[0] + ",param1=" + str01[1]);
						// 找到目标
						DmUserHandle pp = this.findMac(mac);
					UnityEngine.Debug.Log("dh ==" + (pp == null));
						if (pp != null)
						{
					UnityEngine.Debug.Log("dh is not null summ =" + (pp.pSumm == null) + " param 1 =" + str01[1]);
							if (pp.pSumm != null)
							{
						int value =0;
						if(int.TryParse(str01[1], out value))
						{
						UnityEngine.Debug.Log("value =" + value);
							pp.pSumm.IsReady = value > 0 ? true : false;
						}

						}
						}

				}break;
				}
			}
		}

		/***
		 * 查找host对应的DmUserHandle
		 * */
		public DmUserHandle findHost()
		{
			return this.m_DmUserList == null ? null : this.m_DmUserList.findHost();

		}
		/***
		 * 查找我自己对应的DmUserHandle
		 * */
		public DmUserHandle findMe()
		{
			return this.m_DmUserList == null ? null : this.m_DmUserList.findMe();
		}

		/** 通过Mac查找DmUserHandle */
		public DmUserHandle findMac(string mac)
		{
			return this.m_DmUserList.findMac(mac);
		}

		public void DmUserList(string str)
		{
			this._HotState = EHotState.EHotState_JoinDone;

			// 还原进度
			this.mStartState =0;

			// 解析Json
			DmUserList list = null;
			try
			{
				list = JsonSerializer.Decode(str) as DmUserList;
			}
			catch (Exception ex)
			{
				TDebug.LogException(ex);
			}

			if (list == null)
			{
				TDebug.Log("DmUserList Decode error : " + str);
				return;
			}
			this.m_DmUserList = list;

			// 需要自动连接
			this.autoBegin();
		}

		private void autoBegin()
		{
			DmUserHandle pp = this.findMe();
			bool bHost = pp != null && pp.isHost();
			if (this.checkAllSumOk(bHost))
			{
				this.startPay(true);
			}
		}

		private bool isSelf(DmUserHandle pp)
		{
			return pp.isMe();
		}

		/** 通知组内自己已连接 */
		private void notiSelfSum()
		{
			Summoner ps = this.getMySummoner();
			if (ps != null)
			{
				string str = ps.Encode();
				this.SendMsg(SUMMONER_ADD, str);
			}
			else
			{
				TDebug.Log("notiSelfSum: not find me");
			}
		}

		/** 发送准备状态消息 */
		public void SendIsReadyMsg(bool bReady)
		{
			string mac = this.getMySummoner().Mac;
			int value = bReady ? 1 : 0;
			string str = string.Format("{0}|{1}", mac, value);

			this.SendMsg(PAY_READY, str);
		}

		private bool checkAllSumOk(bool bNeedReq)
		{
			if (this.m_DmUserList == null || this.m_DmUserList.list == null)
			{
				return false;
			}
			bool bOk = this.m_DmUserList.list.Count == this.m_MaxPlayer;
			for (int i = 0; i < this.m_DmUserList.list.Count; ++i)
			{
				// 检测登陆对象和DmHandle关系			
				DmUserHandle pp = this.m_DmUserList.list[i];
				if (pp.pSumm == null)
				{
					// 尝试取列表中查找
					pp.pSumm = this.findPlayerByMac(pp.mac, false);
				}
				// 取是否创建
				if (pp.pSumm == null)
				{
					// 设置没有达到成功
					bOk = false;

					// 需要询问
					if (bNeedReq)
					{
						this.SendMsg(PAY_REQ_SUM, pp.mac);
					}
				}
				else if(!pp.pSumm.IsReady)
				{
					// 有一个不OK设置没有达到成功
					bOk = false;
				}
				TDebug.Log("DmUserList: " + i + ";pSumm=" + pp.pSumm);
			}

			return bOk;
		}

		/** 开始连接对应的pay程序 */
		/** 返回值：0 成功；-1 信息不全或构造数据错误；-2 正在处理中；其他 F_Pay0 的错误码 */
		public int startPay(bool bConnectHost)
		{
			// 判断是否正在处理中
			if((this.mStartState & START_CONN) != 0)
			{
				TDebug.LogWarning("startPay fail: mStartState=" + this.mStartState);
				return -2;
			}
			// 确保目前HOST列表里面的都符合要求
			DmUserHandle ppHost = this.findMe();
			if (ppHost != null && ppHost.isHost()
			    && this.m_DmUserList.list.Count == this.m_MaxPlayer)
			{
				// 写入进度
				BaseCons po = new BaseCons(0, 0);
				po.WriteInt(1);
				po = this.m_DmUserList.construct(2, po);

				if (po == null)
				{
					TDebug.LogWarning("Open Game Error: construct fail");
					return -1;
				}

				// 设置启动状态
				this.mStartState |= START_INIT;

				// 启动完Pay9，Pay0和当前游戏没有关系，可以启动服务器
				int ret = 0;
				ret = F_Pay0(po.mByte, po.mByte.Length);

				if( ret != 0 )
				{
					TDebug.LogWarning("F_Pay0 Error: ");
					return ret;
				}

				// 启动状态
				this.mStartState |= START_CONN;

				// 发送广播
				GroupMsg_t pgm = new GroupMsg_t(PAY_BEGIN, string.Empty);
				this.SendGroupMessage(JsonSerializer.Encode(pgm));

				if (bConnectHost)
				{
					this.connectHost();
				}

				return 0;
			}
			else
			{
				return -1;
			}
			
		}

		/** 和host之间连接 */
		public void connectHost()
		{
			DmUserHandle pp = this.findHost();
			if (pp != null)
			{
				this.mStartState |= START_CHOST;

				TDebug.Log("PAY_BEGIN: host = " + pp.IpAddr);

				// 加入服务器队列
				TSingleton<CombatDataRemoteManager>.GetInstance().BReStartConnect = false;
				// 根据ip地址连接
				TSingleton<RemoteDataMgr>.GetInstance().CombatLoginSign = TSingleton<UserData>.GetInstance().charId;
				TSingleton<RemoteManager>.GetInstance().ConnectCombatServer(pp.IpAddr, 6750, true);

			}
			else
			{
				TDebug.Log("PAY_BEGIN: no host.");
			}

		}

		/***
		 * 发送全组消息
		 * */
		public void SendMsg(string key, string msg)
		{
            GroupMsg_t pgm = new GroupMsg_t(key, msg);
			this.SendGroupMessage(JsonSerializer.Encode(pgm));
		}

		/***
    * 发送全组消息
    * */
		public void SendMsg(string msg)
		{
            SendMsg(PAY_MSG, msg);
		}



		/** 添加测试用玩家数据 */
		public void addTestSummoner(int AccountId, string name, string mac, bool bHost)
		{
			Summoner ps = new Summoner();
			ps.AccountId = AccountId;
			ps.Id = AccountId;
			ps.SrvID = AccountId + 1;
			ps.Level = AccountId + 2;
			ps.HeadID = AccountId + 3;

			ps.Name = name;
			ps.Mac = mac;
			// 自动加入玩家列表，不删除旧数据
			this.addSummoner(ps, true);
			if (bHost)
			{
				this.m_MyAccount = AccountId;
			}
		}

		/** 处理处理消息，用于测试 */
		public string GetRevMsg(string msg)
		{
            GroupMsg_t pgm = new GroupMsg_t(PAY_READY, msg);
			return JsonSerializer.Encode(pgm);
		}

		/** 添加测试用的加入组数据 */
		public void addTestDmUserList()
		{
			this.m_DmUserList.Clear();
			this.m_DmUserList.testData(this.m_MaxPlayer);

			TDebug.Log("addTestDmUserList:" + m_DmUserList.list.Count);
			// 自动赋值玩家对象
			for (int i = 0; i < this.m_DmUserList.list.Count; ++i)
			{
				DmUserHandle p = this.m_DmUserList.list[i];
				if (p.pSumm == null)
				{
					p.pSumm = this.findPlayerByMac(p.mac, false);
				}
				TDebug.Log("DmUserList: " + i + ";pSumm=" + p.pSumm + ";pp.mac=" + p.mac);
			}
		}

		public void TestUpdate()
		{
			for (int i = 0; i < this.m_DmUserList.list.Count; ++i)
			{
				DmUserHandle p = this.m_DmUserList.list[i];
				if (p.pSumm == null)
				{
					p.pSumm = this.findPlayerByMac(p.mac, false);
				}
				TDebug.Log("Test Update   DmUserList: " + i + ";pSumm=" + p.pSumm + ";pp.mac=" + p.mac);
			}

		}

		/** list添加测试数据 */
		public void _UpdateHotsList()
		{
			List<HotspotInfo> hotlist = new List<HotspotInfo>();
			HotspotInfo p1 = new HotspotInfo();
			p1.name = "a1";
			p1.index = 1;
			HotspotInfo p2 = new HotspotInfo();
			p2.name = "a2";
			p2.index = 2;
			HotspotInfo p3 = new HotspotInfo();
			p3.name = "a3";
			p3.index = 3;

			hotlist.Add(p1);
			hotlist.Add(p2);
			hotlist.Add(p3);

			this._spotList = hotlist;
		}

		public void RemoveMac(string mac)
		{
			if (this.m_DmUserList != null)
			{
				DmUserHandle pp = this.m_DmUserList.removeMac(mac);
				if (pp != null && pp.pSumm != null)
				{
					this.m_PlayerList.Remove(pp.pSumm);
				}
			}
		}
	}
}
