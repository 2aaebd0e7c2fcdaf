/*
 * Shows a scrollable list of a hero's skins or weapons, chosen by avatarType, and selects that
 * hero's default entry. Awake may overwrite the serialized fields from an XDataHeroAvatarView on
 * the same object, then builds a DragPanelManager on avatarItemRoot. Show fills that manager using
 * an item prefab name picked from usePage, resets the panel position, and asks avatarItemRoot to
 * refresh its items. Weapon views also pass three named child areas to WeaponViewCamera in Start
 * and on each later enable.
 */
using System.Collections.Generic;
using UnityEngine;
using selneRo.DataManager;
using selneRo.DataManager.HeroSkins;
using selneRo.DataManager.WeaponData; 
using xGameUtility;

namespace selneRo.Project.UIScript
{
    /// <summary>
    /// Hero or Weapon avatar view base on the DragPanel
    /// </summary>
    public class HeroAvatarView : MonoBehaviour
    {
        public AvatarType avatarType = AvatarType.Skin;
        public UsePage usePage = UsePage.Select;
        public GameObject objHideRoot = null;
        public Transform avatarItemRoot = null;

        /// <summary>
        /// Built in Awake only after the XData override, so it wraps the final avatarItemRoot.
        /// </summary>
        private DragPanelManager mDragPanelMgr;

        void Awake()
        {
            // Cached for the child lookups in SetWeaponCamera.
            mCachedTrans = this.transform;

            XDataHeroAvatarView dataScript = this.GetComponent<XDataHeroAvatarView>();
            if (null != dataScript)
            {
                this.enabled = dataScript.enabled;
                avatarType = dataScript.avatarType;
                usePage = dataScript.usePage;
                objHideRoot = dataScript.objHideRoot;
                avatarItemRoot = dataScript.avatarItemRoot;
            }

            mDragPanelMgr = new DragPanelManager(avatarItemRoot);
        }

        private Transform mCachedTrans;
        /// <summary>
        /// Unity runs OnEnable before Start on first activation, so this flag keeps that first
        /// OnEnable from configuring the camera. Start does it once, and each later re-enable
        /// repeats it.
        /// </summary>
        private bool mStarted = false;
        void Start()
        {
            mStarted = true;

            SetWeaponCamera();
        }

        void OnEnable()
        {
            if (mStarted)
            {
                SetWeaponCamera();
            }
        }

        public void Show(int heroRoleId)
        {
            // Undoes Hide, which deactivates the same root.
            if (objHideRoot)
                objHideRoot.SetActive(true);

            if (avatarType == AvatarType.Skin)
            {
                UpdateSkinList(heroRoleId);
                SetDefaultSkinSelected(heroRoleId);
            }
            else if (avatarType == AvatarType.Weapon)
            {
                UpdateWeaponList(heroRoleId);
                SetDefaultWeaponSelected(heroRoleId);
            }
        }

        public void Hide()
        {
            if (objHideRoot)
                objHideRoot.SetActive(false);
        }

        private void UpdateSkinList(int heroRoleID)
        {
            List<HeroSkinsData> skinList = TSingleton<HeroSkinsDataManager>.GetInstance().GetHeroSkinList(heroRoleID);
            // Select uses one skin prefab, and every other page (Store or Manage) uses
            // StoreSkinItem.
            string itemName = (usePage == UsePage.Select) ? "StoreHeroSkinItem" : "StoreSkinItem";

            mDragPanelMgr.UpdateItems<HeroSkinsData>(itemName, skinList);
            mDragPanelMgr.ResetPanelPosition();

            if (avatarItemRoot)
            {
                // DontRequireReceiver keeps Unity from logging an error when nothing on
                // avatarItemRoot handles RefreshItems.
                avatarItemRoot.SendMessage("RefreshItems", SendMessageOptions.DontRequireReceiver);
            }
        }

        private void UpdateWeaponList(int heroRoleID)
        {
            int[] weaponIdList = WeaponHelper.GetWeaponsByHeroID(heroRoleID);
            string itemName = _GetWeaponItem(usePage);

            mDragPanelMgr.UpdateItems<int>(itemName, weaponIdList);
            mDragPanelMgr.ResetPanelPosition();

            if (avatarItemRoot)
            {
                avatarItemRoot.SendMessage("RefreshItems", SendMessageOptions.DontRequireReceiver);
            }
        }

        /// <summary>
        /// Maps the page to its weapon item prefab name. Any page not listed yields an empty
        /// string.
        /// </summary>
        private static string _GetWeaponItem(UsePage usePage)
        {
            switch (usePage)
            {
                case UsePage.Select:
                    return "HeroWeaponItem";
                case UsePage.Store:
                    return "StoreWeaponItem";
                case UsePage.Manage:
                    return "HeroWeaponManageItem";
            }
            return string.Empty;
        }

        private void SetDefaultSkinSelected(int heroRoleID)
        {
            int skinID = TSingleton<HeroSkinsDataManager>.GetInstance().GetHeroDefaultSkinID(heroRoleID);

            // Only the Select and Store pages have a skin selection to set. On Manage, no default
            // skin is selected.
            if (usePage == UsePage.Select)
            {
                HeroSkinSelection.SelectItem(skinID);
            }
            else if (usePage == UsePage.Store)
            {
                StoreSkinSelection.SelectItem(skinID);
            }
        }

        private void SetDefaultWeaponSelected(int heroRoleID)
        {
            int weaponID = WeaponHelper.GetHeroDefaultWeaponID(heroRoleID);

            if (usePage == UsePage.Select)
            {
                HeroWeaponSelection.SelectItem(weaponID);
            }
            else if (usePage == UsePage.Store)
            {
                StoreWeaponSelection.SelectItem(weaponID);
            }
            else if (usePage == UsePage.Manage)
            {
                HM_WeaponSelection.SelectItem(weaponID);
            }
        }

        private void SetWeaponCamera()
        {
            // Skin views never touch the weapon camera.
            if (avatarType != AvatarType.Weapon)
                return;

            // Transform.Find looks up children by name and returns null when one is missing. A
            // null result is passed on to SetViewParam as is.
            Transform weaponItemArea = mCachedTrans.Find("ViewTopLeft");
            Transform weaponStoreArea = mCachedTrans.Find("ViewBottomRight");
            Transform cameraView = mCachedTrans.Find("CameraView");

            // The weapon camera is optional, and without an instance nothing is configured.
            if (WeaponViewCamera.Instance != null)
                WeaponViewCamera.Instance.SetViewParam(weaponItemArea, weaponStoreArea, cameraView);
        }
    }
}
