/*
 * NGUI panel for the hero weapon page, shown and hidden by the weapon page state. Awake copies
 * references from a binding component before the base setup. Every Show looks up the current
 * hero's weapon ids. If the hero has more than one, it shows the description area and the avatar
 * view for that hero. Otherwise it shows only the default weapon item.
 */
using UnityEngine;
using xGameUtility;
using selneRo.GameLogic.GameHallLogic.HeroManagePage;
using selneRo.DataManager.WeaponData;

namespace selneRo.Project.UIScript
{
    public class HeroWeaponManagePanel : NGUIBasePanel
    {
        public HeroAvatarView heroWeaponView;
        public GameObject objDefaultWeaponItem;

        public GameObject objWeaponDescRoot;

        //assign variables
        protected override void Awake()
        {
            // The bound fields are filled before base.Awake runs, the reverse of the order in
            // HM_HeroDescription.
            XDataHeroWeaponManagePanel dataBind = GetComponent<XDataHeroWeaponManagePanel>();
            if (dataBind != null)
            {
                this.enabled = dataBind.enabled;
                // The view is taken from a component on the bound object's GameObject.
                heroWeaponView = dataBind.heroWeaponView.gameObject.GetComponent<HeroAvatarView>();
                objDefaultWeaponItem = dataBind.objDefaultWeaponItem;
                objWeaponDescRoot = dataBind.objWeaponDescRoot;
            }

            base.Awake();
        }

        protected override void Initialize()
        {

        }

        void InitComponent()
        {
            
        }


        protected override void OnDestroy()
        {
            base.OnDestroy();
        }

        /// <summary>
        /// The weapons are rebuilt on every Show, so reopening the page after switching heroes
        /// shows the new hero's weapons.
        /// </summary>
        public override void Show()
        {
            base.Show();
            ShowWeapon();
        }

        public override bool Hide()
        {
            return base.Hide();
        }



        void ShowWeapon()
        {
            int heroID = HeroManagePageMgr.GetInstance().CurShowHeroID;

            //让该英雄的玩家调出武器包含的武器进行显示所有武器
            int[] weaponIDs = WeaponHelper.GetWeaponsByHeroID(heroID);
            // Null, empty and single-entry arrays all take the else branch; e.g. one id shows the
            // default item and hides the description and view.
            if ((weaponIDs != null) && (weaponIDs.Length > 1)) // ==1 means no weapons
            {
                if (objDefaultWeaponItem) {
                    objDefaultWeaponItem.SetActive(false);
                }
                if (objWeaponDescRoot) {
                    objWeaponDescRoot.SetActive(true);
                }
                if (heroWeaponView) {
                    heroWeaponView.Show(heroID);
                }
                
            }
            else
            {
                // Every object is set to the opposite of the first branch, so only one layout is
                // visible at a time.
                if (objDefaultWeaponItem)
                {
                    objDefaultWeaponItem.SetActive(true);
                }
                if (objWeaponDescRoot)
                {
                    objWeaponDescRoot.SetActive(false);
                }
                if (heroWeaponView)
                {
                    heroWeaponView.Hide();
                }
                
            }
        }

    }
}
