/*
 * Runs account login, registration and channel login as coroutines that send form or query
 * requests, read the reply text by string splitting instead of a JSON parser, and report each
 * outcome through per-event listeners. Every request raises its finish event with 0 for success or
 * 1 for failure, and account-server failures also show a message panel through ShowError_LY.
 * Callers add listeners with AddEventListener before starting a request, since RaiseUIEvent
 * reaches only delegates already stored. A successful login stores the auth code, which listeners
 * can read from AutoCode when the event arrives.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Collections;

namespace selneRo.Project.UIScript
{
    public class LoginRegMgr_LY : NGUIBasePanel
    {
        /// <summary>
        /// Set only by a successful login reply and never cleared, so after a failed attempt it
        /// still holds any earlier code.
        /// </summary>
        string _autoCode = string.Empty;
        public string AutoCode
        {
            get { return _autoCode; }
        }

        /// <summary>
        /// Each event is raised with an int payload: 0 for success, 1 for failure.
        /// </summary>
        public enum LRMgrEvent
        {
            LRMgrEvent_LoginFinished,    // 登陆完成
            LRMgrEvent_RegFinished,      //注册
            LRMgrEvent_LoginChannelFinished,  //渠道登录完成
        }

        /// <summary>
        /// UI管理器事件监听列表
        /// </summary>
        Dictionary<LRMgrEvent, Action<object>> m_dicEventListeners = new Dictionary<LRMgrEvent, Action<object>>();

        protected override void Awake()
        {
            base.Awake();
        }

        /// <summary>
        /// Splitting on the double quote puts a quoted key, the colon after it and a quoted value
        /// in adjacent slots: {"errno":200,"code":"abc"} splits to {, errno, :200,, code, :, abc,
        /// }, so "code" at i has ":" at i+1 and abc at i+2. Spaces around the colon or an unquoted
        /// value fail the ":" test and leave the result empty.
        /// </summary>
        string _getAuthCode(string result)
        {
            string[] strArray = result.Split('"');
            string str = string.Empty;
            for (int i = 0; i < strArray.Length; i++)
            {
                string s = strArray[i];
                if (s.Equals("code"))
                {
                    if (strArray.Length > i + 2 && strArray[i + 1].Equals(":"))
                    {
                        str = strArray[i + 2].ToString();
                    }
                    // Stops at the first "code" token even when its value was not taken.
                    break;
                }
            }
            return str;
        }

        /// <summary>
        /// Maps an account-server errno to a string-table entry and shows it in the OK message
        /// panel; any code not listed, including 200, leaves the message empty and nothing is
        /// shown.
        /// </summary>
        public static void ShowError_LY(int errno)
        {
            string message = string.Empty;
            switch (errno)
            {
                case 100:
                    message = UIHelper.getString(389);
                    break;
                case 101:
                    message = UIHelper.getString(390);
                    break;
                case 102:
                    message = UIHelper.getString(391);
                    break;
                case 103:
                    message = UIHelper.getString(392);
                    break;
                case 104:
                    message = UIHelper.getString(393);
                    break;
                case 300:
                    message = UIHelper.getString(394);
                    break;
                case 301:
                    message = UIHelper.getString(395);
                    break;
                case 302:
                    message = UIHelper.getString(396);
                    break;
                case 303:
                    message = UIHelper.getString(437);
                    break;
                case 304:
                    message = UIHelper.getString(398);
                    break;
                case 305:
                    message = UIHelper.getString(399);
                    break;
                case 306:
                    message = UIHelper.getString(400);
                    break;
                case 307:
                    message = UIHelper.getString(401);
                    break;
                case 308:
                    message = UIHelper.getString(402);
                    break;
                case 309:
                    message = UIHelper.getString(403);
                    break;
                case 310:
                    message = UIHelper.getString(404);
                    break;
                default:
                    break;
            }

            if (String.Empty != message)
                PlayerUIManager.UIManager.Instance.GetPanel<MessageOKPanel>(UIDefine.MessageOKPrefab).ShowMessage(message, MessageTipType.Default);
        }

        /// <summary>
        /// Reads an errno sent as a bare number: in {"errno":200,"code":...} the slot after errno
        /// is :200,, which splits on ':' into an empty string and 200,, then on ',' into 200 and an
        /// empty string, leaving 200.
        /// </summary>
        static public int GetErrorNum(string result)
        {
            string[] strArray = result.Split('"');
            string str = string.Empty;
            for (int i = 0; i < strArray.Length; i++)
            {
                string s = strArray[i];
                if (s.Equals("errno"))
                {
                    if (strArray.Length > i + 1)
                    {
                        string[] errnoPair = strArray[i + 1].Split(':');
                        if (errnoPair.Length > 0)
                        {
                            string[] errnoValues = errnoPair[1].Split(',');
                            if (errnoValues.Length > 0)
                                str = errnoValues[0].ToString();
                            Debug.Log("GetErrorNum :" + str);
                        }
                    }
                    break;
                }
            }
            return System.Convert.ToInt32(str);
        }

        /// <summary>
        /// Same key, colon, quoted-value pattern as _getAuthCode, for the charId key:
        /// {"charId":"42"} yields the string 42.
        /// </summary>
        string getCharId(string result)
        {
            string[] strArray = result.Split('"');
            string str = string.Empty;
            for (int i = 0; i < strArray.Length; i++)
            {
                string s = strArray[i];
                if (s.Equals("charId"))
                {
                    if (strArray.Length > i + 2 && strArray[i + 1].Equals(":"))
                    {
                        str = strArray[i + 2].ToString();
                        Debug.Log("charId :" + str);
                    }
                    break;
                }
            }
            return str;
        }

        /// <summary>
        /// Unlike GetErrorNum, expects the channel reply to quote the errno value, as in
        /// {"errno":"200"}, where the value sits two slots after the key.
        /// </summary>
        static public int GetChannelInfoErrorNum(string result)
        {
            string[] strArray = result.Split('"');
            string str = string.Empty;
            for (int i = 0; i < strArray.Length; i++)
            {
                string s = strArray[i];
                if (s.Equals("errno"))
                {
                    if (strArray.Length > i + 2 && strArray[i + 1].Equals(":"))
                    {
                        str = strArray[i + 2].ToString();
                        Debug.Log("GetErrorNum :" + str);
                    }
                    break;
                }
            }
            return System.Convert.ToInt32(str);
        }

        public void LoginInLY(string name, string pwd)
        {
            StartCoroutine(_login_LY(name, pwd));
        }

        /// <summary>
        /// Posts the client id, username and password as a form; yield return www resumes the
        /// coroutine once the request completes.
        /// </summary>
        IEnumerator _login_LY(string name, string pwd)
        {
            string url = "http://account.gameaccount.example/Oauth/Game/auth_code";
            WWWForm form = new WWWForm();
            form.AddField("client_id", "YOUR_CLIENT_ID");
            form.AddField("username", name);
            form.AddField("password", pwd);
            WWW www = new WWW(url, form);
            print(UIHelper.getString(405));
            yield return www;

            if (www.error != null)
            {
                Debug.Log("获取授权码失败 ," + www.error);
                PlayerUIManager.UIManager.Instance.GetPanel<MessageOKPanel>(UIDefine.MessageOKPrefab).ShowMessage(UIHelper.getString(407), MessageTipType.Default);
                RaiseUIEvent(LRMgrEvent.LRMgrEvent_LoginFinished, 1);
            }
            else
            {
                // A body starting with '<' is taken as markup rather than the expected reply and
                // reported as a failure without parsing.
                if (www.text[0] == '<')
                {
                    print(UIHelper.getString(406));
                    PlayerUIManager.UIManager.Instance.GetPanel<MessageOKPanel>(UIDefine.MessageOKPrefab).ShowMessage(UIHelper.getString(407), MessageTipType.Default);
                    RaiseUIEvent(LRMgrEvent.LRMgrEvent_LoginFinished, 1);
                    // Ends the coroutine so the parsing block below runs only for non-markup
                    // replies.
                    yield break;
                }
                {
                    print(UIHelper.getString(408));
                    int errno = GetErrorNum(www.text);
                    if (errno == 200)
                    {
                        // Stored before the event is raised so listeners reading AutoCode see the
                        // new code.
                        _autoCode = _getAuthCode(www.text);
                        RaiseUIEvent(LRMgrEvent.LRMgrEvent_LoginFinished, 0);
                    }
                    else
                    {
                        // Listeners run before the error panel is shown.
                        RaiseUIEvent(LRMgrEvent.LRMgrEvent_LoginFinished, 1);
                        ShowError_LY(errno);
                    }
                }
            }
        }

        public void Register_LY(string name, string pwd)
        {
            StartCoroutine(_register_LY(name, pwd));
        }

        /// <summary>
        /// Same request shape and failure paths as _login_LY, sent to the register endpoint;
        /// success stores nothing and only raises RegFinished with 0.
        /// </summary>
        IEnumerator _register_LY(string name, string pwd)
        {
            string url = "http://account.gameaccount.example/Oauth/Game/doRegister";
            WWWForm form = new WWWForm();
            form.AddField("client_id", "YOUR_CLIENT_ID");
            form.AddField("username", name);
            form.AddField("password", pwd);
            WWW www = new WWW(url, form);
            print(UIHelper.getString(409));
            yield return www;

            if (www.error != null)
            {
                print(UIHelper.getString(410) + www.error);
                PlayerUIManager.UIManager.Instance.GetPanel<MessageOKPanel>(UIDefine.MessageOKPrefab).ShowMessage(UIHelper.getString(411), MessageTipType.Default);
                RaiseUIEvent(LRMgrEvent.LRMgrEvent_RegFinished, 1);
            }
            else
            {
                if (www.text[0] == '<')
                {
                    print(UIHelper.getString(412));
                    PlayerUIManager.UIManager.Instance.GetPanel<MessageOKPanel>(UIDefine.MessageOKPrefab).ShowMessage(UIHelper.getString(439), MessageTipType.Default);
                    RaiseUIEvent(LRMgrEvent.LRMgrEvent_RegFinished, 1);
                    yield break;
                }
                {
                    print(UIHelper.getString(413));
                    int errno = GetErrorNum(www.text);
                    if (errno == 200)
                    {
                        RaiseUIEvent(LRMgrEvent.LRMgrEvent_RegFinished, 0);
                    }
                    else
                    {
                        RaiseUIEvent(LRMgrEvent.LRMgrEvent_RegFinished, 1);
                        ShowError_LY(errno);
                    }
                }
            }
        }

        public void Login_Channel( int channelType,string session )
        {
            StartCoroutine(_Login_Channel(channelType, session));
        }

        /// <summary>
        /// Sends the session in the query string of a GET request; channelType plays no part in
        /// building it. Failures here only log and raise the event with 1, with no message panel.
        /// </summary>
        IEnumerator _Login_Channel( int channelType, string session )
        {
            string url = "http://203.0.113.21/pay/qihoo/user.php" + "?act=get_info&code=" + session;
            WWW www = new WWW(url);

            Debug.Log("_Login_Channel login");
            yield return www;

            if (www.error != null)
            {
                Debug.Log("_Login_Channel login fail:" + www.error);
                RaiseUIEvent(LRMgrEvent.LRMgrEvent_LoginChannelFinished, 1);
            }
            else
            {
                if (www.text[0] == '<')
                {
                    Debug.Log("_Login_Channel login fail:");
                    RaiseUIEvent(LRMgrEvent.LRMgrEvent_LoginChannelFinished, 1);
                }
                else
                {
                    Debug.Log("_Login_Channel login suc!");
                    Debug.Log("text:" + www.text);

                    int errno = GetChannelInfoErrorNum(www.text);
                    if (errno == 200)
                    {
                        // The charId from the reply becomes the third-party manager's user id
                        // before listeners hear of success.
                        ThirdPtfMgr.Instance.UserId = getCharId(www.text);
                        RaiseUIEvent(LRMgrEvent.LRMgrEvent_LoginChannelFinished, 0);
                    }
                    else
                        RaiseUIEvent(LRMgrEvent.LRMgrEvent_LoginChannelFinished, 1);
                }
            }
        }
        #region Event Func
        /// <summary>
        /// 添加事件监听
        /// </summary>
        /// <param name="eventID">事件ID</param>
        /// <param name="listener">监听回调</param>
        public void AddEventListener(LRMgrEvent eventID, Action<object> listener)
        {
            // Repeated adds combine into one multicast delegate, so adding the same listener twice
            // makes it run twice per event.
            if (m_dicEventListeners.ContainsKey(eventID))
            {
                m_dicEventListeners[eventID] += listener;
            }
            else
            {
                m_dicEventListeners.Add(eventID, listener);
            }
        }

        /// <summary>
        /// 移除事件监听
        /// </summary>
        /// <param name="eventID">事件ID</param>
        /// <param name="listener">监听回调</param>
        public void RemoveEventListener(LRMgrEvent eventID, Action<object> listener)
        {
            if (m_dicEventListeners.ContainsKey(eventID))
            {
                // Removing the last listener leaves the key mapped to null instead of deleting it;
                // RaiseUIEvent's null check covers that, and a later add combines onto the null.
                m_dicEventListeners[eventID] -= listener;
            }
        }

        /// <summary>
        /// 抛出UI事件
        /// </summary>
        /// <param name="eventID">事件ID</param>
        /// <param name="param">参数</param>
        public void RaiseUIEvent(LRMgrEvent eventID, object param)
        {
            if (m_dicEventListeners.ContainsKey(eventID) && null != m_dicEventListeners[eventID])
            {
                // Calls each delegate in the order it was added; an exception from one stops the
                // rest.
                foreach (Action<object> listener in m_dicEventListeners[eventID].GetInvocationList())
                {
                    listener(param);
                }
            }
        }
        #endregion   end
    }
}
