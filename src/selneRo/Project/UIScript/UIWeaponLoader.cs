using UnityEngine;
using xGameUtility;
using selneRo.DataManager.WeaponData;

namespace selneRo.Project.UIScript
{
    /// <summary>
    /// Puts a weapon's model under a UI root, placed by one of the weapon's two UI layouts.
    /// </summary>
    public class UIWeaponLoader
    {
        public enum UseParam
        {
            // UIPosition, UIRotation, UIScale of the weapon data
            Param1,
            // UIPosition1, UIRotation1, UIScale1
            Param2,
        }

        /// <summary>
        /// Replaces whatever model is under root with the weapon's model.
        /// </summary>
        public static void ShowWeaponModel(Transform root, WeaponData weaponData, UseParam useParam)
        {
            if (root == null || weaponData == null)
            {
                return;
            }
            for (int i = root.childCount - 1; i >= 0; i--)
            {
                Transform old = root.GetChild(i);
                old.parent = null;
                Object.Destroy(old.gameObject);
            }

            GameObject prefab = FS.Load<GameObject>(weaponData.Model1);
            if (prefab == null)
            {
                return;
            }
            GameObject model = NGUITools.AddChild(root.gameObject, prefab);
            Transform trans = model.transform;
            if (useParam == UseParam.Param1)
            {
                trans.localPosition = weaponData.UIPosition;
                trans.localRotation = Quaternion.Euler(weaponData.UIRotation);
                trans.localScale = Vector3.one * weaponData.UIScale;
            }
            else
            {
                trans.localPosition = weaponData.UIPosition1;
                trans.localRotation = Quaternion.Euler(weaponData.UIRotation1);
                trans.localScale = Vector3.one * weaponData.UIScale1;
            }
        }
    }
}
