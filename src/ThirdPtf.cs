/*
 * Wraps a Java class of the Android channel SDK as static C# methods, so game code can trigger SDK
 * actions without touching JNI directly. Most methods pass their arguments to callSdkApi, which
 * logs the call and invokes a void static Java method by name. The getters open the class
 * themselves to read a string or int result. Results of init, login, pay and exit are not returned
 * here; ThirdPtfCallBack_Android handles callback messages of those types.
 */
using UnityEngine;
using System;

public class ThirdPtf : MonoBehaviour
{
    /// <summary>
    /// Fully qualified Java class name used by every call except SendImgToWx; it must match a class
    /// present in the Android build.
    /// </summary>
    const string SDK_JAVA_CLASS = "com.channel.sdk.ThirdPtf";

    /// <summary>
    /// AndroidJavaClass converts each boxed argument to a Java value, so the Java side needs a
    /// static method with a matching signature; for example, SetAutoRotation(true) needs a static
    /// method taking one boolean.
    /// </summary>
    static void callSdkApi(string apiName, params object[] args)
    {

        Debug.Log("Unity3D " + apiName + " calling...");
        // A new class reference is made for each call, and the using block disposes it when the
        // call returns.
        using (AndroidJavaClass jc = new AndroidJavaClass(SDK_JAVA_CLASS))
        {
            jc.CallStatic(apiName, args);
        }
    }

    	/* 设置网关地址 */
	public static void SetPhpIpPort ( string ip , string port )
	{
		callSdkApi( "SetPhpIpPort" , ip , port ) ;
	}
    
    /* 获取网关地址 */
    public static string GetLoginIp()
    {
        string ret;
        using (AndroidJavaClass jc = new AndroidJavaClass(SDK_JAVA_CLASS))
        {
            // CallStatic<string> reads the Java return value into a local, because the using block
            // disposes the class before the method returns.
            ret = jc.CallStatic<string>("GetLoginIp");
        }
        return ret;
    }

    /* 获取网关端口 */
    public static string GetLoginPort()
    {
        string ret;
        using (AndroidJavaClass jc = new AndroidJavaClass(SDK_JAVA_CLASS))
        {
            ret = jc.CallStatic<string>("GetLoginPort");
        }
        return ret;
    }

    /** 初始化 用户登陆 支付 退出(手动退出)*/
    public static void SDKInit()
    {
        callSdkApi("SDKInit");

    }

    public static void exitSDK()
    {
        callSdkApi("exitSDK");
    }

    /** 显示登陆界面 */
    public static void ShowLoginView()
    {
        // The Java-side name is ShowloginView, not ShowLoginView; lookup is by exact,
        // case-sensitive name.
        callSdkApi("ShowloginView");
    }

    /**FAQ*/
    public static void ShowHelp()
    {
        callSdkApi("ShowHelp");
    }

    /* 设置是否支持自动旋转屏幕 */
    public static void SetAutoRotation(bool isAuto)
    {
        callSdkApi("SetAutoRotation", isAuto);
    }

    /* 显示悬浮条,place是悬浮条显示方向,0是左侧,1是右侧*/
    public static void ShowToolBar(int place, bool isUseOld)
    {
        callSdkApi("ShowToolBar", place, isUseOld);
    }

    /* 隐藏悬浮条*/
    public static void HideToolBar()
    {
        callSdkApi("HideToolBar");
    }

    /* 登出当前账户*/
    public static void LogOut()
    {
        callSdkApi("LogOut");
    }

    /* 获取渠道号*/
    public static int GetChannelType()
    {
        int ret;
        // Without braces, the using statement covers only this assignment, so the result is read
        // before disposal, as in the getters above.
        using (AndroidJavaClass jc = new AndroidJavaClass(SDK_JAVA_CLASS))
            ret = jc.CallStatic<int>("GetChannelType");
        return ret;
    }

    public static void SubmitExtendData(string Type, string Data)
    {
        // The Java name starts in lowercase even though this method's name does not.
        callSdkApi("submitExtendData", Type, Data);
    }

    public static void Purchase(string Data)
    {
        callSdkApi("Purchase", Data);
    }

    public static void SendImgToWx(string name, string text, string imgPath)
    {
        // Targets a separate Java class, so it bypasses callSdkApi and is not logged.
        using (AndroidJavaClass jc = new AndroidJavaClass("com.channel.sdk.WxMgr"))
        {
            jc.CallStatic("SendImgToWx", name, text, imgPath);
        }
    }

    // facebook 相关处理
	public static void FBLogin()
	{
        callSdkApi("FBLogin");
	}

    // facebook 相关处理
    public static void FBLogOut()
    {
        callSdkApi("FBLogOut");
    }

	public static void FBInvite(string url, string urlImg)
	{
        callSdkApi("FBInvite", url, urlImg);
    }

	public static void FBGetInivtedFrinedList()
	{
	}

	public static void _FBGetPlayedFriendList ()
	{
	}

    #region
    /// <summary>
    /// The EventNotify methods pass character events as strings only, so callers must convert
    /// numeric ids or levels to strings first.
    /// </summary>
    public static void EventNotifyCreateChar(string accountid, string accountname, string serverid)
    {
        callSdkApi("EventNotifyCreateChar", accountid, accountname, serverid);
    }

    public static void EventNotifyLoginChar(string accountid, string accountname, string serverid, string levelid)
    {
        callSdkApi("EventNotifyLoginChar", accountid, accountname, serverid, levelid);
    }

    public static void EventNotifyLogoutChar(string accountid)
    {
        callSdkApi("EventNotifyLogoutChar", accountid);
    }

    public static void EventNotifyLevelUpChar(string accountid, string level)
    {
        callSdkApi("EventNotifyLevelUpChar", accountid, level);
    }

    #endregion
}
