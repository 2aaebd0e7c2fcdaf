/*
 * When this object receives OnClick, it raises the configured button event through UIEventManager
 * with a null argument.
 */
namespace selneRo.Project.UIScript
{
    public class UIButtonEvent :UnityEngine.MonoBehaviour
    {
        public UIEventDefine.ButtonEvent buttonEvent = UIEventDefine.ButtonEvent.ClickBattleShopButton;
        
        void OnClick()
        {
            UIEventManager.Instance.RaiseEvent(this.buttonEvent, null);
        }
    }
}
