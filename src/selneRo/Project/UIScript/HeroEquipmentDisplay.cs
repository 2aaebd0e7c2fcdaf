/*
 * Mirrors one hero's six talisman bag slots into icons, frame icons and stack counts. When the
 * battle starts, the configured player tag is resolved to a hero instance and that hero's bag is
 * bound. Each slot is drawn and then watched for changes through _OnBagSlotItemChanged.
 */
using UnityEngine;
using xGameUtility;
using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.Project.Assets.Scripts.DataManager.Item;
using selneRo.Project.Assets.Scripts.GameLogic.PlayerBag;
using selneRo.Project.Assets.Scripts.GameLogic.PlayerBag.ConcreateBag;
using selneRo.Project.Assets.Scripts.LevelScript.LevelConfig;


namespace selneRo.Project.UIScript
{
    /// <summary>
    /// 显示特定英雄的装备信息
    /// </summary>
    public class HeroEquipmentDisplay : MonoBehaviour
    {
        public PlayerTag playerTag;

        /// <summary>
        /// Replaced in Awake by the data component's arrays; the setup loop reads indexes 0 to 5,
        /// so those arrays need at least six entries.
        /// </summary>
        public UISprite[] iconSprites = new UISprite[6];
        public UISprite[] iconFrameSprites = new UISprite[6];
        public UILabel[] numLabels = new UILabel[6];

        private PlayerBag _curHeroBag;

        /// <summary>
        /// ItemIcon wrappers built over the sprites in Awake; a slot's icon is set or cleared
        /// through them.
        /// </summary>
        private ItemIcon[] equipIcons = new ItemIcon[6];
        private ItemIcon[] equipFrameIcons = new ItemIcon[6];
        private UILabel[] equipLabels = new UILabel[6];

        private const int MaxEquipmentNum = 6;

        void Awake()
        {
            XDataHeroEquipmentDisplay data = GetComponent<XDataHeroEquipmentDisplay>();
            if (data != null)
            {
                enabled = data.enabled;
                playerTag = data.playerTag;

                iconSprites = data.iconSprites;
                iconFrameSprites = data.iconFrameSprites;
                numLabels = data.numLabels;
            }

            for (int i = 0; i < MaxEquipmentNum; i++)
            {
                var iconSprite = iconSprites[i];
                var iconFrameSprite = iconFrameSprites[i];
                equipIcons[i] = new ItemIcon(iconSprite);
                equipFrameIcons[i] = new ItemIcon(iconFrameSprite);
            }

            
            TSingleton<LevelInfoManager>.GetInstance().m_BattleStarted.AddListener(_OnBattleStartStateChanged);
            // A view first made in a running battle (the shop's bag) binds at once (the notifier calls only on a change).
            _OnBattleStartStateChanged(TSingleton<LevelInfoManager>.GetInstance().m_BattleStarted.Value, false);
        }

        void OnDestroy()
        {
            TSingleton<LevelInfoManager>.GetInstance().m_BattleStarted.RemoveListener(_OnBattleStartStateChanged);
            RemoveEquipmentListener();
        }

        void _OnBattleStartStateChanged(bool cur, bool last)
        {
            if (cur )
            {
                // One-shot: the first true value removes this listener, so the hero is bound once
                // per view.
                TSingleton<LevelInfoManager>.GetInstance().m_BattleStarted.RemoveListener (_OnBattleStartStateChanged);
                int parsedHeroInstanceId = TSingleton<LevelInfoManager>.GetInstance().GetPlayerInstanceIDByTag(playerTag);
                _SetHero(parsedHeroInstanceId);
            }
        }

        private bool _SetHero(int heroInstanceId)
        {

            var heroBag =
                TSingleton<BattlePlayerBagManager>.GetInstance().GetPlayerBag(heroInstanceId, BattleBagType.BATTLE_HERO_TALISMAN);
            // If the hero has no bag, the current binding is kept and false is returned.
            if (heroBag == null)
            {
                return false;
            }

            // Listeners are removed from the previous bag before the switch, so its slot changes
            // stop redrawing this view.
            RemoveEquipmentListener();
            _curHeroBag = heroBag;

            for (int i = 0; i < _curHeroBag.MaxCount; i++)
            {
                if (_curHeroBag.getSlot(i) != null)
                {
                    // Each slot is drawn before it is subscribed, so the view matches the bag
                    // before any change arrives.
                    _OnBagSlotItemChanged(i);
                    _curHeroBag.getSlot(i).AddSlotChangeListener(_OnBagSlotItemChanged);
                }
            }

            return true;
        }

        void RemoveEquipmentListener()
        {
            if (_curHeroBag != null)
            {
                for (int i = 0; i < _curHeroBag.MaxCount; i++)
                {
                    if (_curHeroBag.getSlot(i) != null)
                    {
                        _curHeroBag.getSlot(i).RemoveSlotChangeListener(_OnBagSlotItemChanged);
                    }
                }
            }
        }

        //slotIndex 是当前英雄背包的id(0-5)
        void _OnBagSlotItemChanged(int slotIndex)
        {
            // Ignores calls made before any bag is bound and indexes beyond the bag's size.
            if (_curHeroBag == null ||_curHeroBag.MaxCount <= slotIndex)
            {
                return ;
            }

            // A slot counts as filled only when it has an item and a positive count; otherwise its
            // icon, frame and label are cleared.
            if (_curHeroBag.getSlot(slotIndex).PropItem != null && _curHeroBag.getSlot(slotIndex).ItemCount > 0)
            {
                equipIcons[slotIndex].SetSprite(_curHeroBag.getSlot(slotIndex).PropItem.Icon);

                // The frame comes from the current shop entry with the same item ID; if there is
                // no such entry, the previous frame sprite stays.
                ShopItemData itemData =
                    TSingleton<LevelInfoManager>.GetInstance().CurrentShopList.Find(
                        data => data.ID == _curHeroBag.getSlot(slotIndex).PropItem.ID);

                if (itemData != null)
                {
                    equipFrameIcons[slotIndex].SetSprite(itemData.FrameIcon);
                }

                // The count is shown only for stacks. When a stack drops to 1, the label is
                // hidden.
                if (_curHeroBag.getSlot(slotIndex).ItemCount > 1)
                {
                    if (numLabels[slotIndex] != null)
                    {
                        numLabels[slotIndex].enabled = true;
                        numLabels[slotIndex].text = string.Empty + _curHeroBag.getSlot(slotIndex).ItemCount;
                    }
                }
                else if (numLabels[slotIndex] != null)
                {
                    numLabels[slotIndex].enabled = false;
                }
            }
            else
            {
                if (numLabels[slotIndex] != null)
                {
                    numLabels[slotIndex].enabled = false;
                }

                equipIcons[slotIndex].SetNull();
                equipFrameIcons[slotIndex].SetNull();
            }
        }
    }
}
