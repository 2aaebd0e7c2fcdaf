/*
 * Receives SDK results as JSON strings, reads callbackType, code and data, and sends each known
 * type to a private handler that calls ThirdPtfMgr.Instance. OnGameSdkCallback is public and takes
 * one string, so it can be invoked by name as a message on the GameObject holding this component.
 * Types with empty cases, and unknown types, cause no action. Only the init, login and logout
 * handlers check for code 0, and only login passes the data string on; the other handlers pass
 * null.
 */
using UnityEngine;
using System;
using LitJson;

public class ThirdPtfCallBack_Android :MonoBehaviour {

    public void OnGameSdkCallback(string jsonstr)
    {
        Debug.Log("SdkCallbackMessage - OnGameSdkCallback message: jsonstr=" + jsonstr);
        // JsonMapper.ToObject parses the whole string; if the JSON is malformed it throws, and no
        // handler runs.
        JsonData json = JsonMapper.ToObject(jsonstr);
        // Explicit JsonData casts require callbackType to be a JSON string and code a JSON int;
        // for example, {"callbackType":"Login","code":0,"data":"abc"} calls OnLoginResult(0,
        // "abc").
        string calbackType = (string)json["callbackType"];
        int code = (int)json["code"];
        // Each case casts data to string, so every handled type must send data as a JSON string,
        // not as an object.
        JsonData data = json["data"];
        switch (calbackType)
        {
            case "InitSDK":
                OnInitResult(code, (string)data);
                break;
            case "Login":
                OnLoginResult(code, (string)data);
                break;
            case "Logout":
                OnLogout(code, (string)data);
                break;
            // These types are accepted but do nothing.
            case "FloatMenu":
                break;
            case "UserCenter":
                break;
            case "EnterUI":
                break;
            case "Pay":
                OnPayCallback(code, (string)data/*payinfo*/);
                break;
            case "UPointCharge":
                break;
            case "IsUCVip":
                break;
            case "GetUCVipInfo":
                break;
            case "ExitSDK":
                OnExitSDK(code, (string)data);
                break;
            case "WxShare":
                OnWxShare(code,(string)data);
                break;
            case "FBInviteComplete":
                OnFbInvite(code, (string)data);
                break;
            case "FBLoginInComplete":
                OnFbLogin(code, (string)data);
                break;
            case "FBLoginOutComplete":
                OnFbLogout(code, (string)data);
                break;
            default:
                break;
        }
    }
    
		/* 初始化回调*/
    private void OnInitResult(int code, string msg)
    {
        Debug.Log(String.Format("OnGameSdkCallback - OnInitResult: code={0}, msg={1}", code, msg));
        if (code == 0)
        {
            Debug.Log("init succeeded");
            // SDKInitFinished receives null, so no init details reach the manager.
            ThirdPtfMgr.Instance.SDKInitFinished(null);
        }
        else
        {
            // On failure this only logs a string that UIHelper looks up by id; ThirdPtfMgr is not
            // told.
            Debug.Log(UIHelper.getString(173));
        }
    }
 
    /** 登陆回调 */
    private void OnLoginResult(int code, string msg)
    {
        Debug.Log(String.Format("OnGameSdkCallback - OnLoginResult: code={0}, msg={1}", code, msg));
        if (code == 0)
        {
            Debug.Log("login success!");
            // msg is the raw data field, passed on unchanged; a non-zero code is neither logged as
            // a failure nor forwarded.
            ThirdPtfMgr.Instance.SDKLoginIn(msg);

        }
    }

    /** 注销回调 */
    private void OnLogout(int code, string msg)
    {
        Debug.Log(String.Format("OnGameSdkCallback - OnLogout: code={0}, msg={1}", code, msg));
        if (code == 0)
        {
            Debug.Log("Logout Suc!");
            ThirdPtfMgr.Instance.SDKLoginOut(null);
        }
        else
        {
            Debug.Log("Logout Error!");
        }
    }

    /** 退出回调 */
    private void OnExitSDK(int code, string msg)
    {
        Debug.Log("SDK ensure exit!");
        // The app quits whatever the code is.
        Application.Quit();
    }

    private void OnPayCallback( int code , string msg )
    {
        Debug.Log( "pay callback" );
        // This runs for every code and passes null instead of the code or the data.
        ThirdPtfMgr.Instance.SDKPurchaseFinished( null ) ;
    }

    private void OnWxShare(int code, string msg)
    {
        Debug.Log("android wxShare finished");
        // Like the FB handlers below, this ignores code and msg and forwards only null.
        ThirdPtfMgr.Instance.OnWxShareResult(null);
    }

    private void OnFbInvite(int code, string msg)
    {
        Debug.Log("android FbInvite finished");
        ThirdPtfMgr.Instance.FBInviteComplete(null);
    }

    private void OnFbLogin(int code, string msg)
    {
        Debug.Log("android FbLogin finished");
        ThirdPtfMgr.Instance.FBLoginInComplete(null);
    }

    private void OnFbLogout(int code, string msg)
    {
        Debug.Log("android FbLogout finished");
        ThirdPtfMgr.Instance.FBLoginOutComplete(null);
    }
}
