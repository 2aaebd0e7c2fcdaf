/*
 * Fills a store tile from a weapon id. UpdateItemInfo ignores data that is not an int, records the
 * id and looks up its WeaponData. Only when that data is found does it show the model under the
 * weapon root and write the name.
 */
using UnityEngine;
using selneRo.DataManager.WeaponData;

namespace selneRo.Project.UIScript
{
    /// <summary>
    /// One weapon tile of the store's hero view: the weapon's model under "ScaleRoot/Weapon" and
    /// its name on the "WeaponName" label.
    /// </summary>
    public class StoreWeaponItem : TagedStoreItem
    {
        /// <summary>
        /// Stays at -1 until the first int arrives.
        /// </summary>
        private int mCurHeroWeaponId = -1;

        public int CurHeroWeaponId
        {
            get { return mCurHeroWeaponId; }
        }

        public override string GetItemType()
        {
            return "StoreWeaponItem";
        }

        public override void UpdateItemInfo(object data)
        {
            if (!(data is int))
            {
                return;
            }
            // Stored before the lookup. An id with no WeaponData is still reported by
            // CurHeroWeaponId, while the model and name keep their previous content.
            mCurHeroWeaponId = (int)data;

            WeaponData weaponData = WeaponeDataManager.GetInstance().GetDataByID(mCurHeroWeaponId);
            if (weaponData == null)
            {
                return;
            }
            UIWeaponLoader.ShowWeaponModel(transform.Find("ScaleRoot/Weapon"), weaponData, UIWeaponLoader.UseParam.Param2);
            Transform name = transform.Find("WeaponName");
            UILabel lbName = name != null ? name.GetComponent<UILabel>() : null;
            if (lbName != null)
            {
                lbName.text = weaponData.Name;
            }
        }
    }
}
