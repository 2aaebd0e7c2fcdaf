/*
 * Runs a hero appearance panel that holds a skin carousel and a weapon carousel. Awake first
 * copies references from an XDataSelectHeroAvatarPanel on the same object, then calls base.Awake,
 * then subscribes to both depth managers. OnDestroy removes the same handlers. Show(heroRoleId)
 * fills the skin view. It then shows either the weapon view or a fixed default weapon item,
 * depending on how many weapons the hero has. When a depth manager reports a changed max item,
 * that item's skin or weapon id is passed to HeroSkinSelection or HeroWeaponSelection.
 */
using UnityEngine;
using UnityEngine.Events;
using selneRo.DataManager.WeaponData;
namespace selneRo.Project.UIScript
{
    public class SelectHeroAvatarPanel : NGUIBasePanel
    {
        private HeroAvatarView heroSkinView;
        private HeroAvatarView heroWeaponView;
        private GameObject objDefaultWeaponItem;
        private ScaleItemDepthMgr skinDepthMgr;
        private ScaleItemDepthMgr weaponDepthMgr;

        protected override void Awake()
        {
            // The fields are filled only when this data component exists; otherwise they stay
            // null. Every later use tests the reference before calling it, so the panel still runs
            // without it.
            XDataSelectHeroAvatarPanel UIData = GetComponent<XDataSelectHeroAvatarPanel>();
            if (UIData != null)
            {
                enabled = UIData.enabled;
                this.heroSkinView = UIData.heroSkinView.gameObject.GetComponent<HeroAvatarView>();
                this.heroWeaponView = UIData.heroWeaponView.gameObject.GetComponent<HeroAvatarView>();
                this.objDefaultWeaponItem = UIData.objDefaultWeaponItem;
                this.skinDepthMgr = UIData.skinDepthMgr.gameObject.GetComponent<ScaleItemDepthMgr>();
                this.weaponDepthMgr = UIData.weaponDepthMgr.gameObject.GetComponent<ScaleItemDepthMgr>();
             }
            base.Awake();
            // Listeners are registered once per object, after base setup. RemoveEvent in OnDestroy
            // is their only removal.
            InitEvent();
        }

        private void InitEvent()
        {
            InitMaxItemEvent();
        }

        private void RemoveEvent()
        {
            RemoveMaxItemEvent();
        }

        protected override void OnDestroy()
        {
            RemoveEvent();
            base.OnDestroy();
        }

        public void Show(int heroRoleId)
        {
            Show();
            if (heroSkinView)
            {
                heroSkinView.Show(heroRoleId);
            }

            //英雄有配置武器才开启武器选择
            int[] heroWeaponIds = WeaponHelper.GetWeaponsByHeroID(heroRoleId);
            // Weapon choice appears only for two or more weapons. For example, a hero returning
            // {5} (or null, or an empty array) gets the default item and a hidden weapon view,
            // while {5, 6} hides the default item and shows the weapon carousel for that hero.
            if (heroWeaponIds == null || heroWeaponIds.Length <=1)
            {
                if (objDefaultWeaponItem)
                {
                    objDefaultWeaponItem.SetActive(true);
                }

                if (heroWeaponView)
                {
                    heroWeaponView.Hide();
                }
            }
            else 
            {
                if (objDefaultWeaponItem)
                {
                    objDefaultWeaponItem.SetActive(false);
                }

                if (heroWeaponView)
                {
                    heroWeaponView.Show(heroRoleId);
                }
            }
        }

        private void InitMaxItemEvent()
        {
            // The same method groups are passed to RemoveMaxItemListener, so removal matches these
            // registrations.
            if (skinDepthMgr)
                skinDepthMgr.AddMaxItemListener(OnSkinMaxItemChanged);

            if (weaponDepthMgr)
                weaponDepthMgr.AddMaxItemListener(OnWeaponMaxItemChanged);
        }

        private void RemoveMaxItemEvent()
        {
            if (skinDepthMgr)
                skinDepthMgr.RemoveMaxItemListener(OnSkinMaxItemChanged);

            if (weaponDepthMgr)
                weaponDepthMgr.RemoveMaxItemListener(OnWeaponMaxItemChanged);
        }

        /// <summary>
        /// A null item is ignored, and so is an item without a HeroSkinItem. Only real skin entries
        /// change the skin selection.
        /// </summary>
        private void OnSkinMaxItemChanged(ItemScale item)
        {
            if (null == item)
            {
                return;
            }
            HeroSkinItem skinItem = item.GetComponent<HeroSkinItem>();
            if (skinItem != null)
            {
                HeroSkinSelection.SelectItem(skinItem.CurHeroSkinId);
            }
        }

        /// <summary>
        /// Mirrors the skin handler for weapons. Items lacking HeroWeaponItem leave the weapon
        /// selection unchanged.
        /// </summary>
        private void OnWeaponMaxItemChanged(ItemScale item)
        {
            if (null == item)
            {
                return;
            }
            HeroWeaponItem weaponItem = item.GetComponent<HeroWeaponItem>();
            if (weaponItem != null)
            {
                HeroWeaponSelection.SelectItem(weaponItem.CurHeroWeaponId);
            }
        }
    }
}
