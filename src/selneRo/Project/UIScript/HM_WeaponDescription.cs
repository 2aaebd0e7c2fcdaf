/*
 * Shows details for whichever weapon is picked in HM_WeaponSelection. Awake pulls references from
 * an XData binding component. Start builds a DragPanelManager over the attribute root and then
 * subscribes to selection events, and OnDestroy unsubscribes. On each selection the weapon's data
 * is looked up. The current hero's default weapon gets a plain text description. Any other weapon
 * gets a main-attribute item plus a draggable list of sub-attributes.
 */
using UnityEngine;
using selneRo.DataManager.WeaponData;
using xGameUtility;
using selneRo.GameLogic.GameHallLogic.HeroManagePage;
using System.Collections.Generic;
using selneRo.Project.Assets.Scripts.Prop.GameProp.ConcreteProp;

namespace selneRo.Project.UIScript
{
    public class HM_WeaponDescription : MonoBehaviour
    {
        public UILabel Desc;

        //属性
        public Transform weaponAttrRoot;
        public WeaponShowAttrItem weaponMainAttr;
        DragPanelManager mWeaponAttrDragPanel;


        /// <summary>
        /// The binding's enabled flag overrides this component's own, and weaponMainAttr is taken
        /// from a component on the bound object.
        /// </summary>
        void Awake()
        {
            XDataHM_WeaponDescription dataBind = GetComponent<XDataHM_WeaponDescription>();
            if (dataBind != null) {
                this.enabled = dataBind.enabled;
                Desc = dataBind.Desc;

                weaponAttrRoot = dataBind.weaponAttrRoot;
                weaponMainAttr = dataBind.weaponMainAttr.GetComponent<WeaponShowAttrItem>();
            }
        }

        void Start()
        {
            // The drag panel must exist before the listener is added, because every selection ends
            // in ShowDescription, which uses mWeaponAttrDragPanel.
            InitComponent();
            InitEvent();
        }

        void OnDestroy()
        {
            // Removes the handler added in InitEvent, so selections no longer reach this destroyed
            // component.
            RemoveEvent();
        }

        void InitComponent()
        {
            mWeaponAttrDragPanel = new DragPanelManager(weaponAttrRoot);
        }

        void InitEvent()
        {
            HM_WeaponSelection.AddSelectionListener(OnWeaponItemSelected);
        }

        void RemoveEvent()
        {
            HM_WeaponSelection.RemoveSelectionListener(OnWeaponItemSelected);
        }

        /// <summary>
        /// Only the newly selected id is used; the previously selected id in last is ignored.
        /// </summary>
        void OnWeaponItemSelected(int cur, int last)
        {
            int weaponId = cur;

            ShowDescription(weaponId);
        }

        void ShowDescription(int weaponId)
        {
            WeaponData weaponData = TSingleton<WeaponeDataManager>.GetInstance().GetDataByID(weaponId);

            // An unknown id logs an error and leaves whatever was displayed before unchanged.
            if (weaponData == null)
            {
                Debug.LogError("Can not get data : " + weaponId);
                return;
            }

            // Attributes depend on both the weapon and the hero currently shown by
            // HeroManagePageMgr.
            int heroID = HeroManagePageMgr.GetInstance().CurShowHeroID;

            //显示主属性 和 次要属性
            WeaponShowParam weaponMainAttrShowParams = new WeaponShowParam();
            WeaponHelper.GetWeaponMainAttr(weaponData.ID, heroID, ref weaponMainAttrShowParams);

            List<WeaponShowParam> weaponSubAttrShowParams = new List<WeaponShowParam>();
            // The empty list created on the previous line is replaced by the helper's result.
            weaponSubAttrShowParams = WeaponHelper.GetWeaponSubAttrList(weaponData.ID, heroID);

            //判断是否是普通武器的描述
            int defaultWeaponId = WeaponHelper.GetHeroDefaultWeaponID(heroID);
            // The hero's default weapon has no attribute view; only the description of the
            // BattleProp with the same id is shown.
            if (weaponData.ID == defaultWeaponId)
            {
                if (weaponMainAttr) { NGUITools.SetActive(weaponMainAttr.gameObject, false); }  
                if (weaponAttrRoot != null) { NGUITools.SetActive(weaponAttrRoot.gameObject, false); }
                if (Desc != null) { NGUITools.SetActive(Desc.gameObject, true); } 

                BattleProp weaponProp = TSingleton<BattlePropManager>.GetInstance().GetData(defaultWeaponId);
                // If no prop is found, the label keeps its earlier text.
                if (weaponProp != null) { Desc.text = weaponProp.Description; }
            }
            else
            {
                if (weaponMainAttr) {
                    NGUITools.SetActive(weaponMainAttr.gameObject, true);
                    weaponMainAttr.UpdateItemInfo(weaponMainAttrShowParams);
                } 
                if (Desc != null) { NGUITools.SetActive(Desc.gameObject, false); } 
                if (weaponAttrRoot != null) {
                    NGUITools.SetActive(weaponAttrRoot.gameObject, true);
                }

                // Refills the list with one WeaponShowAttrItem per sub-attribute, then resets the
                // panel position after the refill.
                mWeaponAttrDragPanel.UpdateItems<WeaponShowParam>("WeaponShowAttrItem", weaponSubAttrShowParams);
                mWeaponAttrDragPanel.ResetPanelPosition();

            }
        }

    }
}
