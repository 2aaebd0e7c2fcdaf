using UnityEngine;
using selneRo.GameLogic.Store;
using selneRo.Project.Assets.Scripts.DataManager.Stroe;

namespace selneRo.Project.UIScript
{
    /// <summary>
    /// Shows how long a time-limited item is still owned on the "LimitTime" label; the label is
    /// hidden for items that are not owned for a limited time.
    /// </summary>
    public class TimeLimitItemDisplay : MonoBehaviour
    {
        public void ShowItemTime(StoreItem.BelongingType itemType, int itemID)
        {
            Transform time = transform.Find("LimitTime");
            UILabel lbTime = time != null ? time.GetComponent<UILabel>() : null;
            if (lbTime == null)
            {
                return;
            }
            string remain = TimeLimitItemMgr.GetInstance().GetRemainTimeString(itemType, itemID);
            lbTime.gameObject.SetActive(!string.IsNullOrEmpty(remain));
            lbTime.text = remain;
        }
    }
}
