/*
 * Shows the name and description of the selected battle shop item. It listens on UIEventManager
 * for the select event and the clear-all event. A selection with a positive template ID takes the
 * name from BattlePropManager and the description from the level's current shop list, while
 * clearing hides the description root. The root starts hidden, and both listeners are removed on
 * destroy.
 */
using UnityEngine;
using xGameUtility;

using selneRo.Project.Assets.Scripts.DataManager.Item;
using selneRo.Project.Assets.Scripts.LevelScript.LevelConfig;
using selneRo.Project.Assets.Scripts.Prop.GameProp.ConcreteProp;

namespace selneRo.Project.UIScript
{
    public class BattleShopItemDesc : MonoBehaviour
    {
        public GameObject objDescRoot = null;

        public UILabel  lbItemName = null;

        public UILabel  lbItemDesc = null;

        public UIScrollView scrollView = null;

        /// <summary>
        /// XData values replace the inspector references before each reference is checked.
        /// </summary>
        private void Awake()
        {
            XDataBattleShopItemDesc xData = GetComponent<XDataBattleShopItemDesc>();
            if (xData != null)
            {
                enabled = xData.enabled;
                objDescRoot = xData.objDescRoot;
                lbItemName = xData.lbItemName;
                lbItemDesc = xData.lbItemDesc;
                scrollView = xData.scrollView;
            }

            UIHelper.CheckComponent(objDescRoot);
            UIHelper.CheckComponent(lbItemName);
            UIHelper.CheckComponent(lbItemDesc);
            UIHelper.CheckComponent(scrollView);

            // Hidden until the first selection arrives.
            HideItemDesc();

            UIEventManager.Instance.AddEventListener(UIEventDefine.NormalEvent.BattleShop_OnSelectItem, this.OnItemSelected);
            UIEventManager.Instance.AddEventListener(UIEventDefine.NormalEvent.BattleShop_OnClearAllSelection, this.OnClearAllSelection);
        }

        private void OnDestroy()
        {
            UIEventManager.Instance.RemoveEventListener(UIEventDefine.NormalEvent.BattleShop_OnSelectItem, this.OnItemSelected);
            UIEventManager.Instance.RemoveEventListener(UIEventDefine.NormalEvent.BattleShop_OnClearAllSelection, this.OnClearAllSelection);
        }

        /// <summary>
        /// Payloads that are not a SelectItemParam are ignored, and IDs of 0 or below leave the
        /// current display as it is instead of hiding it.
        /// </summary>
        private void OnItemSelected(object param)
        {
            BattleShopDefines.SelectItemParam selectParam = param as BattleShopDefines.SelectItemParam;
            if (selectParam == null)
            {
                return;
            }
            int itemTmpID = selectParam.ItemTemplateID;
            if (itemTmpID > 0)
            {
                ShowItemDesc(itemTmpID);
            }
        }

        private void OnClearAllSelection(object param)
        {
            HideItemDesc();
        }

        /// <summary>
        /// Example: ID 1001 found in BattlePropManager but absent from the shop list gives a shown
        /// root and the new name, but the description keeps its earlier text and the scroll
        /// position is not reset.
        /// </summary>
        private void ShowItemDesc(int itemID)
        {
            BattleProp prop = TSingleton<BattlePropManager>.GetInstance().GetData(itemID);
            if (prop == null)
            {
                Debug.LogError(UIHelper.getString(249));
                return;
            }

            // The root is shown before the shop-list lookup, so the name appears even when that
            // lookup fails.
            objDescRoot.SetActive(true);
            if (lbItemName != null)
            {
                lbItemName.text = prop.Name;
            }

            // Linear search that takes the first shop entry whose ID matches.
            ShopItemData shopItemData = TSingleton<LevelInfoManager>.GetInstance().CurrentShopList.Find(delegate(ShopItemData data)
            {
                return data.ID == itemID;
            });

            if (shopItemData == null)
            {
                Debug.LogError(UIHelper.getString(249));
                return;
            }
            if (lbItemDesc != null)
            {
                lbItemDesc.text = shopItemData.Description;
            }

            // Returns the scroll view to its start so new text is read from the top.
            scrollView.ResetPosition();
        }

        private void HideItemDesc()
        {
            objDescRoot.SetActive(false);
        }
    }
}
