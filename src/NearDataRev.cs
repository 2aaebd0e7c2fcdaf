using System;
using UnityEngine;
using selneRo.Project.Assets.Scripts.RemoteScript;

/// <summary>
/// Receives callbacks from the native nearby-play layer by method name and relays each one to the
/// C# handlers registered below; unset handlers are skipped.
/// </summary>
public class NearDataRev : MonoBehaviour
{
	/// <summary>
	/// The parameter carries whatever text the native side sends, such as a room name, peer name or
	/// hotspot name.
	/// </summary>
	public delegate void NotifyHandler(string peer);
	/// <summary>
	/// The array holds raw payload bytes that were already decoded from Base64 in ReceiveData.
	/// </summary>
	public delegate void DataHandler(byte[] peer);
	
	//回调事件
	public NotifyHandler OnFoundPeer;
	public NotifyHandler OnLostPeer;
	public NotifyHandler OnConnected;
	public NotifyHandler OnDisConnected;
	public NotifyHandler OnJoinFailed;
	public NotifyHandler OnKick;
	public DataHandler OnDataRev;
	
	/// <summary>
	/// Set in Awake by the first instance; any later copy destroys itself, so only one receiver
	/// ever exists.
	/// </summary>
	public static NearDataRev Instance;
	
	void Awake()
	{
        // A second copy, for example from reloading a scene that contains this object, is removed
        // at once so the native callbacks keep reaching a single object.
        if(Instance != null)
        {
            // DestroyImmediate removes the copy within this frame, before it can register or run
            // anything else.
            GameObject.DestroyImmediate(gameObject);
            return;
        }
        Instance = this;

        // The object has to survive scene loads, because the native side keeps sending callbacks
        // to it by name.
        DontDestroyOnLoad(gameObject);
	}
	
	private void FoundRoom(string hostRoom)
	{
		Debug.Log("AddRom"+hostRoom);
		if(OnFoundPeer != null)
		{
			OnFoundPeer (hostRoom);
		}
	}
	
	/// <summary>
	/// A failed join also raises OnLostPeer before OnJoinFailed, so listeners drop the room first
	/// and then show the failure.
	/// </summary>
	private void JoinConnectedFailed(string connectedName)
	{
		Debug.Log(connectedName+"....join failed");
		LostPeer(connectedName);
		if(OnJoinFailed != null)
		{
			OnJoinFailed (connectedName);
		}
	}
	
	private void SessionStateConnected(string connectedName)
	{      
		Debug.Log(connectedName+"....connected");
		if(OnConnected != null)
		{
			OnConnected(connectedName);
		}
		else
		{
			Debug.Log("SessionStateConnected OnConnected == null");
		}
	}
	
	private void SessionStateDisConnected(string disConnectedName)
	{
		Debug.Log(disConnectedName+"....disconnected");
		if(OnDisConnected != null)
		{
			OnDisConnected(disConnectedName);
		}
	}
	
	private void SessionKick(string displayName)
	{
		Debug.Log(displayName+"onKick");
		if(OnKick != null)
		{
			OnKick(displayName);
		}
	}
	
	private void LostPeer(string lostPeer)
	{
		Debug.Log("Lost Room"+lostPeer);
		if(OnLostPeer != null)
		{
			OnLostPeer(lostPeer);
		}
	}
	
	/// <summary>
	/// The payload goes to the native layer as it stands; the first argument to SendBytesMassage is
	/// always true here.
	/// </summary>
	public void SendData(byte[] data)
	{
		NearBinding.SendBytesMassage(true, data);
	}
	
	/// <summary>
	/// The native side can only pass strings, so binary data arrives as Base64. Malformed text
	/// makes FromBase64String throw, and no handler is called.
	/// </summary>
	private void ReceiveData(string bytesString)
	{
		byte[] data = System.Convert.FromBase64String(bytesString);
		if(OnDataRev != null)
		{
			OnDataRev(data);
		}
		
	}
    
    void OnApplicationQuit()//退出的时候主动断开所有的连接，否则可能会出现网络通道连接不上的情况
    {
        NearBinding.Disconnect();
    }

	#region 游戏聊天
	/// <summary>
	/// 外部监听的事件
	/// </summary>
	public NotifyHandler on_UpdateHotspotList;		//刷新监听界面热点列表
	/// <summary>
	/// 创建热点  信息为创建的热点名称
	/// </summary>
	public NotifyHandler on_startGroupDone;
	/// <summary>
	/// 结束热点 (监听者关闭游戏界面) 信息为结束热点时的热点名称
	/// </summary>
	public NotifyHandler on_stopGroupDone;
	/// <summary>
	/// 加入热点成功 (监听者打开游戏界面) 热点信息为加入的热点名称
	/// </summary>
	public NotifyHandler on_joinGroupDone;
	/// <summary>
	/// 退出热点成功 (监听者关闭游戏界面)
	/// </summary>
	public NotifyHandler on_leaveGroupDone;
	/// <summary>
	/// 刷新安卓玩家列表 客机加入房间成功以及之后玩家列表更新时调用	传到c#端的信息是  userName+;+clientMac+;+deviceName
	/// </summary>
	public NotifyHandler on_DmUserList;
	/// <summary>
	/// 提示安卓玩家客机加入游戏房间失败	传到c#端的信息是 加入的热点名称
	/// </summary>
	public NotifyHandler on_JoinFailed;
	/// <summary>
	/// 提示安卓玩家客机退出游戏房间  提示客机重新选择加入房间	传到c#端的信息是 退出的热点名称
	/// </summary>
	public NotifyHandler on_userQuitHotspot; 
	/// <summary>
	/// 游戏中安卓端聊天信息传给C#端
	/// </summary>
	public NotifyHandler on_ReceiveGroupMessage; //主机客机收到的网络信息（一般为游戏内的聊天，发件箱显示客户端用户名）
	/// <summary>
	/// Starts at 1 and rises with each addLog call, so two identical messages still get different
	/// numbered log lines.
	/// </summary>
	int logCount = 1;												//在日志输出每一段LOG加序号顺便防止重复一句相同的话计数
	private void addLog( string str ){
		Debug.Log ( string.Empty + logCount + ":" + str );
		++logCount;
	}
	//适当的时机手动调用刷新安卓端的热点列表
	void UpdateHostspotUI(){
		if( on_UpdateHotspotList != null ){
			// Listeners get an empty string, so they must read the list from their own state and
			// not from this argument.
			on_UpdateHotspotList ( string.Empty );}
	}
	//-------------------------------------------------------------
	//	以下为安卓端传过来的信息,信息中也可以携带数据
	/// <summary>
	/// 安卓玩家列表传到c#端的信息是  userName+;+clientMac+;+deviceName
	/// </summary>
	/// <param name="str">String.</param>
	private void UpdateHotspotList( string str ){
		addLog ( "UpdateHotspotList:" + str );
		// ZapyaAndroid is updated first, so the UI refresh that follows reads the new list.
		ZapyaAndroid.Instance.UpdateHotspotList(str);
		UpdateHostspotUI (  );		//刷新安卓界面的玩家列表
	}		//刷新游戏开始监听界面的热点列表
	/// <summary>
	/// 创建热点  信息为创建的热点名称
	/// </summary>
	/// <param name="str">String.</param>
	public void startGroupDone( string str ){
		addLog ( "startGroupDone:" + str );
		// Listeners of on_startGroupDone, on_stopGroupDone, on_joinGroupDone and on_leaveGroupDone
		// get an empty string. The hotspot name reaches only ZapyaAndroid.
		ZapyaAndroid.Instance.startGroupDone(str);
		if( on_startGroupDone != null ){
			on_startGroupDone ( string.Empty );
		}
	} 	//创建热点 (监听者弹出游戏界面)
	/// <summary>
	/// 结束热点 (监听者关闭游戏界面) 信息为结束热点时的热点名称
	/// </summary>
	/// <param name="str">String.</param>
	public void stopGroupDone( string str ){
		addLog ( "stopGroupDone:" + str );
		ZapyaAndroid.Instance.stopGroupDone(str);
		if( on_stopGroupDone != null ){
				on_stopGroupDone ( string.Empty );
			}
	}	//结束热点 (监听者关闭游戏界面)
	/// <summary>
	/// 加入热点成功 (监听者打开游戏界面) 热点信息为加入的热点名称
	/// </summary>
	/// <param name="str">String.</param>
	public void joinGroupDone( string str ){
		addLog ( "joinGroupDone:" + str );
		ZapyaAndroid.Instance.joinGroupDone(str);
		if( on_joinGroupDone != null ){
			on_joinGroupDone ( string.Empty );
		}
	}		//加入热点成功 (监听者打开游戏界面)
	/// <summary>
	/// 退出热点成功 (监听者关闭游戏界面)
	/// </summary>
	/// <param name="str">String.</param>
	public void leaveGroupDone( string str ){
		addLog ( "leaveGroupDone:" + str );
		ZapyaAndroid.Instance.leaveGroupDone(str);
		if( on_leaveGroupDone != null ){
			on_leaveGroupDone ( string.Empty );
		}
	}	//退出热点成功 (监听者关闭游戏界面)
	/// <summary>
	/// 刷新安卓玩家列表 客机加入房间成功以及之后玩家列表更新时调用	传到c#端的信息是  userName+;+clientMac+;+deviceName
	/// </summary>
	/// <param name="str">String.</param>
	private void DmUserList( string str ){
		addLog ( "DmUserList:" + str );
		// Unlike the group events, the raw "userName;clientMac;deviceName" text is passed on to
		// listeners too.
		ZapyaAndroid.Instance.DmUserList(str);
		if (on_DmUserList != null)
		{
			on_DmUserList(str);
		}
	}	//刷新安卓玩家列表 客机加入房间成功以及之后玩家列表更新时调用	传到c#端的信息是  userName+;+clientMac+;+deviceName
	/// <summary>
	/// 提示安卓玩家客机加入游戏房间失败	传到c#端的信息是 加入的热点名称
	/// </summary>
	/// <param name="str">String.</param>
	private void JoinFailed( string str ){
		addLog ( "JoinFailed:" + str );
		// This is a different path from JoinConnectedFailed. It raises on_JoinFailed and not
		// OnJoinFailed, and it does not raise OnLostPeer.
		ZapyaAndroid.Instance.JoinFailed(str);
		if( on_JoinFailed != null ){
				on_JoinFailed ( str );}						
	}	//提示安卓玩家客机加入游戏房间失败	传到c#端的信息是 加入的热点名称
	/// <summary>
	/// 提示安卓玩家客机退出游戏房间  提示客机重新选择加入房间	传到c#端的信息是 退出的热点名称
	/// </summary>
	/// <param name="str">String.</param>
	private void userQuitHotspot( string str ){
		addLog ( "userQuitHotspot:" + str );
		ZapyaAndroid.Instance.userQuitHotspot(str);
		if( on_userQuitHotspot != null ){
			on_userQuitHotspot( str );}
	}	//提示安卓玩家客机退出游戏房间  提示客机重新选择加入房间	传到c#端的信息是 退出的热点名称
	/// <summary>
	/// 安卓端聊天信息传给C#端
	/// </summary>
	/// <param name="str">String.</param>
	private void ReceiveGroupMessage( string str ){
		addLog ( "ReceiveGroupMessage:" + str );
		ZapyaAndroid.Instance.ReceiveGroupMessage( str );
		if( on_ReceiveGroupMessage != null ){
			on_ReceiveGroupMessage ( str );}
	}	//安卓端聊天信息传给C#端
	/// <summary>
	/// 获取手机的Mac地址
	/// </summary>
	/// <param name="str">String.</param>
	public void SetMac( string str ){
		addLog ( "SetMac:" + str );
		// Only ZapyaAndroid receives the address; no C# event is raised.
		ZapyaAndroid.Instance.SetMac (str);
	}
		
	#endregion
}
