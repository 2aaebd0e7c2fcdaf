/*
 * Runs the account registration screen. On Next it checks the mail and password fields, shows the
 * loading panel and passes the credentials to the LoginRegMgr_LY panel's Register_LY. While the
 * panel is shown it listens to that manager's registration and login results. A registration
 * result of 0 saves the mail and starts a login. A login result of 0 raises the AccountLogin UI
 * event. Show reads _warnObj, so _Init must already have run through Initialize.
 */
using UnityEngine;

namespace selneRo.Project.UIScript
{
    public class RegisterPanel : NGUIBasePanel
    {
        UIInput _inputMail;
        UIInput _inputPwd;
        UIInput _inputPwdEnsure;

        /// <summary>
        /// Warning box: hidden by scaling x and y to zero, and animated in or out by ShowMessage.
        /// </summary>
        GameObject _warnObj;
        protected override void Awake()
        {
            base.Awake();
        }

        public override void Show()
        {
            // These two subscriptions are undone in Hide, so result events reach this panel only
            // while it is shown.
            PlayerUIManager.UIManager.Instance.GetPanel<LoginRegMgr_LY>(UIDefine.LoginRegMgr_LYPrb).AddEventListener(LoginRegMgr_LY.LRMgrEvent.LRMgrEvent_RegFinished, _OnNotifyRegSuccess);
            PlayerUIManager.UIManager.Instance.GetPanel<LoginRegMgr_LY>(UIDefine.LoginRegMgr_LYPrb).AddEventListener(LoginRegMgr_LY.LRMgrEvent.LRMgrEvent_LoginFinished, _OnNotifyLoginSuccess);

            base.Show();
            // Collapses any warning left from an earlier visit.
            _warnObj.transform.localScale = new Vector3(0, 0, 1);
        }

        public override bool Hide()
        {
            PlayerUIManager.UIManager.Instance.GetPanel<LoginRegMgr_LY>(UIDefine.LoginRegMgr_LYPrb).RemoveEventListener(LoginRegMgr_LY.LRMgrEvent.LRMgrEvent_RegFinished, _OnNotifyRegSuccess);
            PlayerUIManager.UIManager.Instance.GetPanel<LoginRegMgr_LY>(UIDefine.LoginRegMgr_LYPrb).RemoveEventListener(LoginRegMgr_LY.LRMgrEvent.LRMgrEvent_LoginFinished, _OnNotifyLoginSuccess);
            base.Hide();
            // Returns true whatever base.Hide reports.
            return true;
        }

        protected override void OnDestroy()
        {
            // This listener is added in Initialize and removed only here, unlike the two removed
            // in Hide, so it keeps firing while the panel is hidden.
            _RemoveListener();

            base.OnDestroy();
        }

        protected override void Initialize()
        {
            _Init();
            _InitListener();
        }

        void _Init()
        {
            var tf = transform;

            // These paths must match the prefab hierarchy. A missing child makes Find return null
            // and the GetComponent call throw.
            _inputMail = tf.Find("input/InputMail").GetComponent<UIInput>();
            _inputPwd = tf.Find("input/InputPwd").GetComponent<UIInput>();
            _inputPwdEnsure = tf.Find("input/InputPwdEnsure").GetComponent<UIInput>();

            _warnObj = tf.Find("input/Warn").gameObject;

            var goReturn = tf.Find("Btn/Btn_Return/Btn_Return").gameObject;
            var goReg = tf.Find("Btn/Btn_Next").gameObject;

            UIEventListener.Get(goReg).onClick = _OnClickReg;
            UIEventListener.Get(goReturn).onClick = _OnClickReturn;
        }

        void _InitListener()
        {
            xGameUtility.TSingleton<selneRo.GameLogic.UILogic.UILogicManager>.GetInstance().AddEventListener(selneRo.GameLogic.UILogic.UILogicEventDefine.EUILogicEvent.PublicLoginSuc, _OnNotifyPublicLoginSuc);
        }

        void _RemoveListener()
        {
            xGameUtility.TSingleton<selneRo.GameLogic.UILogic.UILogicManager>.GetInstance().RemoveEventListener(selneRo.GameLogic.UILogic.UILogicEventDefine.EUILogicEvent.PublicLoginSuc, _OnNotifyPublicLoginSuc);
        }

        void _OnNotifyPublicLoginSuc(object param)
        {
            // param must be a boxed int result code, where 0 means success. Any other type throws
            // on unboxing.
            int ret = (int)param;
            if (0 == ret)
            {
                this.Hide();
            }
        }

        void _OnNotifyLoginSuccess(object param)
        {
            int suc = (int)param;
            // On a nonzero result only the loading panel is hidden, and the user stays on this
            // form.
            if (0 != suc)
            {
                PlayerUIManager.UIManager.Instance.GetPanel<LoadingPanel>(UIDefine.LoadingPanelPrb).Hide();
            }
            else
            {
                selneRo.GameLogic.UILogic.stLoginParam loginParam = new selneRo.GameLogic.UILogic.stLoginParam();
                loginParam.serverIndex = ThirdPtfMgr.Instance.GetChannelType();
                loginParam.strName = _inputMail.value;
                // The password sent is the manager's AutoCode, not the typed password.
                loginParam.strPsw = PlayerUIManager.UIManager.Instance.GetPanel<LoginRegMgr_LY>(UIDefine.LoginRegMgr_LYPrb).AutoCode;
                loginParam.strVersion = Device.getVersion();
                xGameUtility.TSingleton<selneRo.GameLogic.UILogic.UILogicManager>.GetInstance().RaiseUIEvent(selneRo.GameLogic.UILogic.UILogicEventDefine.EUILogicEvent.AccountLogin, loginParam);
            }
        }

        void _OnNotifyRegSuccess(object param)
        {
            // Message 414 is shown before the result is checked, so it appears on failure as well
            // as success.
            PlayerUIManager.UIManager.Instance.GetPanel<MessageOKPanel>(UIDefine.MessageOKPrefab).ShowMessage(UIHelper.getString(414), MessageTipType.Default);
            int suc = (int)param;
            if (0 != suc)
            {
                PlayerUIManager.UIManager.Instance.GetPanel<LoadingPanel>(UIDefine.LoadingPanelPrb).Hide();
            }
            else
            {
                // The mail is kept in PlayerPrefs under "UserName". The login result comes back
                // through _OnNotifyLoginSuccess.
                PlayerPrefs.SetString("UserName", _inputMail.value);
                PlayerUIManager.UIManager.Instance.GetPanel<LoginRegMgr_LY>(UIDefine.LoginRegMgr_LYPrb).LoginInLY(_inputMail.value, _inputPwd.value);
            }               
        }

        public bool EmailGestRUE(string emailsg)
        {
            return System.Text.RegularExpressions.Regex.IsMatch(emailsg, @"^([\w-\.]+)@((\[[0-9]{1,3}\.[0-9]{1,3}\.[0-9]{1,3}\.)|(([\w-]+\.)+))([a-zA-Z]{2,4}|[0-9]{1,3})(\]?)$");
        }

        void _OnClickReturn(GameObject go)
        {
            Hide();
            PlayerUIManager.UIManager.Instance.GetPanel<LoginPanel>(UIDefine.LoginPrefab).Show();
        }

        void _OnClickReg(GameObject go)
        {
            // The checks run in order, and the first one that fails shows its message and stops.
            // Only emptiness is checked here, not the mail format.
            if (_inputMail.value == string.Empty)
            {
                ShowMessage(UIHelper.getString(415));
                return;
            }

            if (_inputPwd.value == string.Empty)
            {
                ShowMessage(UIHelper.getString(416));
                return;
            }

            // An exact string comparison, so a difference in case or spacing counts as a mismatch.
            if (_inputPwd.value != _inputPwdEnsure.value)
            {
                ShowMessage(UIHelper.getString(417));
                return;
            }

            _warnObj.transform.localScale = new Vector3(0, 0, 1);
            // The loading panel stays up until a result handler hides it.
            PlayerUIManager.UIManager.Instance.GetPanel<LoadingPanel>(UIDefine.LoadingPanelPrb).Show();
            PlayerUIManager.UIManager.Instance.GetPanel<LoginRegMgr_LY>(UIDefine.LoginRegMgr_LYPrb).Register_LY(_inputMail.value, _inputPwd.value);
        }

        void ShowMessage(string msg)
        {
            if (_warnObj != null)
            {
                // The text is set even when empty, so the label is cleared while the box animates
                // out.
                _warnObj.GetComponentInChildren<UILabel>().text = msg;

                // An empty message plays the clip backwards from its end, hiding the box.
                // Otherwise the clip plays forwards from 0, showing it. The time is set before
                // Play so each run starts from the correct end.
                if (msg == string.Empty)
                {
                    _warnObj.animation[_warnObj.animation.clip.name].speed = -1;
                    _warnObj.animation[_warnObj.animation.clip.name].time = _warnObj.animation[_warnObj.animation.clip.name].length;
                    _warnObj.animation.Play();
                }
                else
                {
                    _warnObj.animation[_warnObj.animation.clip.name].speed = 1;
                    _warnObj.animation[_warnObj.animation.clip.name].time = 0;
                    _warnObj.animation.Play();
                }
            }
        }
    }
}
