/*
 * Drives a login form: it prefills two inputs from saved values, checks them on click, shows a
 * loading panel and passes the account and password to the LoginRegMgr_LY panel. When that panel
 * reports a finished login with result 0, a login request is raised on the UILogicManager. It is
 * built from the account, the panel's AutoCode and the device version. A later public-login
 * notification hides the loading panel and, on result 0, hides this panel no sooner than one
 * second after it was shown. The LoginRegMgr_LY listener lives from Show to Hide, while the
 * UILogicManager listener lives from Initialize to OnDestroy.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using selneRo.GameLogic.UILogic;
using xGameUtility;

namespace selneRo.Project.UIScript
{
public class LoginPanel : NGUIBasePanel
{
    private UIInput _inputAccount;
    private UIInput _inputPwd;
    private GameObject _warnObj;
    /// <summary>
    /// Time.time at the last Show, so a successful login can keep the panel visible for at least
    /// one second.
    /// </summary>
    private float _inPanelTime = 0f;

    protected override void Awake()
    {
        base.Awake();
    }

    public override void Show()
    {
        // Added on every Show and removed in Hide, so the finished-login callback only runs while
        // the panel is shown; Show also needs _Init to have set _warnObj.
        PlayerUIManager.UIManager.Instance.GetPanel<LoginRegMgr_LY>(UIDefine.LoginRegMgr_LYPrb)
            .AddEventListener(LoginRegMgr_LY.LRMgrEvent.LRMgrEvent_LoginFinished, _OnLyLoginFinished);

        _inPanelTime = Time.time;

        // A zero X and Y scale collapses the warning so no old message shows.
        _warnObj.transform.localScale = new Vector3(0, 0, 1);
        base.Show();
    }

    public override bool Hide()
    {
        PlayerUIManager.UIManager.Instance.GetPanel<LoginRegMgr_LY>(UIDefine.LoginRegMgr_LYPrb)
            .RemoveEventListener(LoginRegMgr_LY.LRMgrEvent.LRMgrEvent_LoginFinished, _OnLyLoginFinished);

        base.Hide();

        // Always reports true once the listener is detached.
        return true;
    }

    protected override void OnDestroy()
    {
        _RemoveListener();
        base.OnDestroy();
    }

    protected override void Initialize()
    {
        _Init();
        _InitListener();
    }

    #region Init

    private void _Init()
    {
        Transform tsfPanel = transform;
        _inputAccount = tsfPanel.Find("input/InputAccount").GetComponent<UIInput>();
        _inputPwd = tsfPanel.Find("input/InputPwd").GetComponent<UIInput>();
        _warnObj = tsfPanel.Find("Warn").gameObject;
        GameObject btnReg = tsfPanel.Find("Btn/Btn_Register").gameObject;
        GameObject btnLogin = tsfPanel.Find("Btn/Btn_Login").gameObject;

        UIEventListener.Get(btnReg).onClick = _OnClickReg;
        UIEventListener.Get(btnLogin).onClick = _OnClickLogin;

        // Missing keys give empty fields.
        SetInput(PlayerPrefs.GetString("UserName", string.Empty), PlayerPrefs.GetString("UserPassword", string.Empty));
    }

    private void _InitListener()
    {
        // Kept for the panel's whole lifetime rather than Show to Hide, so a notification arriving
        // after Hide is still handled.
        TSingleton<UILogicManager>.GetInstance().AddEventListener(UILogicEventDefine.EUILogicEvent.UILogicEvt_PublicSucceedUserLogovSuccess,
            _OnNotifyPublicLoginSuc);
    }

    #endregion Init

    #region Destroy

    private void _RemoveListener()
    {
        TSingleton<UILogicManager>.GetInstance().RemoveEventListener(UILogicEventDefine.EUILogicEvent.UILogicEvt_PublicSucceedUserLogovSuccess,
            _OnNotifyPublicLoginSuc);
    }

    #endregion Destroy

    public void SetInput(string name, string pwd)
    {
        _inputAccount.value = name;
        _inputPwd.value = pwd;
    }

    private void _OnLyLoginFinished(object param)
    {
        // Any nonzero result only removes the loading panel and leaves this panel open for another
        // try.
        if ((int)param != 0)
        {
            PlayerUIManager.UIManager.Instance.GetPanel<LoadingPanel>(UIDefine.LoadingPanelPrb).Hide();

            return;
        }

        stLoginParam login = new stLoginParam();
        login.serverIndex = ThirdPtfMgr.Instance.GetChannelType();
        login.strName = _inputAccount.value;
        // The password sent is the manager's AutoCode, not the typed field.
        login.strPsw = PlayerUIManager.UIManager.Instance.GetPanel<LoginRegMgr_LY>(UIDefine.LoginRegMgr_LYPrb).AutoCode;
        login.strVersion = Device.getVersion();

        // Only the account name is written back; the password key read in _Init is not saved here.
        UnityEngine.PlayerPrefs.SetString("UserName", _inputAccount.value);
        TSingleton<UILogicManager>.GetInstance().RaiseUIEvent(UILogicEventDefine.EUILogicEvent.UILogicEvt_ReqLogin, login);
    }

    #region Logic

    private void _OnNotifyPublicLoginSuc(object param)
    {
        int result = (int)param;

        if (result == 0)
        {
            // Example: shown at 10.0s and success at 10.3s gives 0.3s elapsed, so delayHide waits
            // 0.7s and the hide happens at 11.0s.
            if (Time.time - _inPanelTime >= 1f)
            {
                Hide();
            }
            else
            {
                delayHide(1f - Time.time + _inPanelTime);
            }
        }

        // Runs for both outcomes, so the loading panel is removed whatever the result.
        PlayerUIManager.UIManager.Instance.GetPanel<LoadingPanel>(UIDefine.LoadingPanelPrb).Hide();
    }

    private void delayHide(float time)
    {
        StartCoroutine(_delayHide(time));
    }

    private IEnumerator _delayHide(float time)
    {
        yield return new WaitForSeconds(time);
        Hide();
    }

    #endregion Logic

    #region UI Event
    private void _OnClickReg(GameObject go)
    {
        Hide();

        PlayerUIManager.UIManager.Instance.GetPanel<RegisterPanel>(UIDefine.RegistPanelPrefab).Show();
    }

    private void _OnClickLogin(GameObject go)
    {
        // If either field is empty, the warning is shown and no login call is made.
        if (_inputAccount.value == string.Empty || _inputPwd.value == string.Empty)
        {
            ShowMessage(UIHelper.getString(388));
            return;
        }
        _warnObj.transform.localScale = new Vector3(0, 0, 1);
        PlayerUIManager.UIManager.Instance.GetPanel<LoadingPanel>(UIDefine.LoadingPanelPrb).Show();

        PlayerUIManager.UIManager.Instance.GetPanel<LoginRegMgr_LY>(UIDefine.LoginRegMgr_LYPrb)
            .LoginInLY(_inputAccount.value, _inputPwd.value);
    }
    #endregion UI Event

    private void ShowMessage(string msg)
    {
        if (_warnObj != null)
        {
            _warnObj.GetComponentInChildren<UILabel>().text = msg;
            // An empty message plays the clip backwards from its end, reversing the warning; any
            // other text plays it forward from the start.
            if (msg == string.Empty)
            {
                _warnObj.animation[_warnObj.animation.clip.name].speed = -1;
                _warnObj.animation[_warnObj.animation.clip.name].time = _warnObj.animation[_warnObj.animation.clip.name].length;
                _warnObj.animation.Play();
            }
            else
            {
                _warnObj.animation[_warnObj.animation.clip.name].speed = 1;
                _warnObj.animation[_warnObj.animation.clip.name].time = 0f;
                _warnObj.animation.Play();
            }
        }
    }
}
}
