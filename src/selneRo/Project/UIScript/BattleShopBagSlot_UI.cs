/*
 * A clickable bag slot in the battle shop. On Awake it takes its settings from a companion XData
 * component, disables its collider and waits for the battle-started flag. Once the battle has
 * started, it binds to one slot of the main hero's special-slot bag and keeps the collider enabled
 * only while that slot holds an item with a positive count. A click hands the slot's item ID and
 * index to BattleShopSelection as a bag-item selection. The bag itself is cached in a static field
 * that all slot instances share.
 */
using UnityEngine;
using xGameUtility;

using selneRo.Project.Assets.Scripts.GameLogic.PlayerBag;
using selneRo.Project.Assets.Scripts.GameLogic.PlayerBag.ConcreateBag;
using selneRo.Project.Assets.Scripts.LevelScript.LevelConfig;
using selneRo.Project.Assets.Scripts.LevelScript.LevelModule;

namespace selneRo.Project.UIScript
{
    public class BattleShopBagSlot_UI : MonoBehaviour
    {
        static BattleShopBagSlot_UI()
        {
        }

        /// <summary>
        /// Looks the bag up lazily through the main hero's master ID and caches it in the static
        /// field, so every slot widget reuses one lookup until some instance's OnDestroy clears the
        /// cache.
        /// </summary>
        public static PlayerBag HostHeroBag
        {
            get
            {
                if (_hostHeroBag == null)
                {
                    _hostHeroBag = TSingleton<BattlePlayerBagManager>.GetInstance().GetPlayerBag(TSingleton<LevelInfoManager>.GetInstance().GetMainHeroMasterID(), BattleBagType.SpecialSlot);
                }
                return _hostHeroBag;
            }
        }

        /// <summary>
        /// Index of the bag slot this widget mirrors; Awake overwrites it when an XData component
        /// is present.
        /// </summary>
        public int                  bagSlotIndex;
        public UIItemSelectState    selectHighLight;

        private static PlayerBag _hostHeroBag;
        private PlayerBagSlot _curBagSlot;
        private BoxCollider _boxCollider;

        /// <summary>
        /// XData values replace the inspector fields, and the highlight component is reused from
        /// the referenced object or added to it if absent.
        /// </summary>
        private void Awake()
        {
            XDataBattleShopBagSlot_UI   tmpXData = GetComponent<XDataBattleShopBagSlot_UI>();
            if (tmpXData != null)
            {
                enabled = tmpXData.enabled;
                bagSlotIndex = tmpXData.bagSlotIndex;
                if (tmpXData.selectHighLight != null)
                {
                    selectHighLight = tmpXData.selectHighLight.gameObject.GetComponent<UIItemSelectState>();
                    if (selectHighLight == null)
                    {
                        selectHighLight = tmpXData.selectHighLight.gameObject.AddComponent<UIItemSelectState>();
                    }
                }
            }

            UIHelper.CheckComponent(selectHighLight);

            // The collider starts off so the slot cannot be clicked before it is bound and known
            // to hold an item.
            _boxCollider = GetComponent<BoxCollider>();
            if (_boxCollider != null)
            {
                _boxCollider.enabled = false;
            }
            TSingleton<LevelInfoManager>.GetInstance().m_BattleStarted.AddListener(this._OnBattleStartStateChanged);
            // A shop first opened in a running battle binds at once (the notifier calls only on a change).
            this._OnBattleStartStateChanged(TSingleton<LevelInfoManager>.GetInstance().m_BattleStarted.Value, false);
        }

        /// <summary>
        /// Unhooks from the bag slot so it stops calling into a destroyed widget. The shared bag
        /// cache is also cleared, so the next HostHeroBag read fetches it again.
        /// </summary>
        private void OnDestroy()
        {
            if (_curBagSlot != null)
            {
                _curBagSlot.RemoveSlotChangeListener(this._OnBagSlotItemChanged);
            }

            if (_hostHeroBag != null)
            {
                _hostHeroBag = null;
            }
        }

        /// <summary>
        /// The listener removes itself on the first true value, so binding is attempted once. If no
        /// hero is active at that moment, the method returns after removal and this widget stays
        /// unbound with its collider off.
        /// </summary>
        private void _OnBattleStartStateChanged(bool cur, bool last)
        {
            if (cur)
            {
                TSingleton<LevelInfoManager>.GetInstance().m_BattleStarted.RemoveListener(this._OnBattleStartStateChanged);
                if(BvEventProcess.Instance.CurActiveHero == null)
                {
                    return;
                }
                if (HostHeroBag != null)
                {
                    _curBagSlot = HostHeroBag.getSlot(bagSlotIndex);
                    if (_curBagSlot != null)
                    {
                        _curBagSlot.AddSlotChangeListener(this._OnBagSlotItemChanged);
                        // Runs the handler once right away so the collider matches the slot's
                        // current contents without waiting for a change.
                        _OnBagSlotItemChanged(bagSlotIndex);
                    }
                }
            }
        }

        /// <summary>
        /// The index argument is ignored; the bound slot is read directly. Example: an item with
        /// count 0 still disables the collider.
        /// </summary>
        private void _OnBagSlotItemChanged(int slotIndex)
        {
            if (_curBagSlot == null)
            {
                return;
            }
            if (_curBagSlot.PropItem != null && _curBagSlot.ItemCount > 0)
            {
                if (_boxCollider != null)
                {
                    _boxCollider.enabled = true;
                }
            }
            else
            {
                if (_boxCollider != null)
                {
                    _boxCollider.enabled = false;
                }
            }
        }

        /// <summary>
        /// While the collider is off, the click cannot reach this widget, so a slot with no item
        /// does not start a selection through this path.
        /// </summary>
        private void OnClick()
        {
            Debug.Log(" **********1************************* " + Time.time);
            if (_curBagSlot == null)
            {
			    Debug.Log(" **********2************************* " + Time.time);
                return;
            }
            if (_curBagSlot != null && _curBagSlot.PropItem != null)
            {
                // The highlight travels with the selection so BattleShopSelection can light it.
                BattleShopDefines.SelectItemParam selectParam = new BattleShopDefines.SelectItemParam();
                selectParam.belongType = BattleShopDefines.ItemBelongType.BagItem;
                selectParam.ItemTemplateID = _curBagSlot.PropItem.ID;
                selectParam.BagSlotIndex = bagSlotIndex;
                selectParam.selectItemHighLight = selectHighLight;
				
			Debug.Log(" **********3************************* " + Time.time);
                BattleShopSelection.SelectItem(selectParam);
            }
        }
    }
}
