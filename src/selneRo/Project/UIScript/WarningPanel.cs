/*
 * Shows a warning with one button. When the SDK is logged in, the button hides the panel.
 * Otherwise it opens the SDK login view, as long as a publish gate is available.
 */
using UnityEngine;
using xGameUtility;

namespace selneRo.Project.UIScript
{
    public class WarningPanel : NGUIBasePanel
    {
        protected override void Awake()
        {
            base.Awake();
        }

        protected override void Initialize()
        {
            _InitButtonEvent();
        }

        void _InitButtonEvent()
        {
            UIEventListener.Get(transform.FindChild("Button").gameObject).onClick = OnClicOk;
        }

        public override void Show()
        {
            base.Show();
        }

        private void OnClicOk(GameObject go)
        {
            // When not logged in, the panel stays open. The click does nothing if GetPublisGate
            // returns null, and otherwise it opens the login view.
            if(!ThirdPtfMgr.Instance.IsSDKLoginIn)
            {
                if (TSingleton<selneRo.Project.Assets.Scripts.DataManager.ServerInfoManager>.GetInstance().GetPublisGate() == null)
                    return;
                ThirdPtfMgr.Instance.ShowLoginView();
            }
            else
            {
                this.Hide();
            }
        }
    }
}
