/*
 * Fills one list row from a WeaponShowParam. The "Name" and "Value" child labels get its texts,
 * and the sign of AddValue shows at most one of the "Up" and "Down" children.
 */
using UnityEngine;
using selneRo.DataManager.WeaponData;

namespace selneRo.Project.UIScript
{
    /// <summary>
    /// One weapon attribute line: its name, its value and, against the hero's default weapon, an
    /// "Up" or "Down" arrow.
    /// </summary>
    public class WeaponShowAttrItem : DragPanelItem
    {
        /// <summary>
        /// Data of any other type returns before any child is touched, so the row keeps whatever it
        /// showed before.
        /// </summary>
        public override void UpdateItemInfo(object data)
        {
            if (!(data is WeaponShowParam))
            {
                return;
            }
            WeaponShowParam param = (WeaponShowParam)data;

            _SetLabel("Name", param.AttrName);
            _SetLabel("Value", param.AttrValue.ToString());
            // An AddValue of 0 hides both arrows, 3 shows only Up, and -2 shows only Down.
            _SetActive("Up", param.AddValue > 0);
            _SetActive("Down", param.AddValue < 0);
        }

        private void _SetLabel(string path, string text)
        {
            Transform child = transform.Find(path);
            UILabel label = child != null ? child.GetComponent<UILabel>() : null;
            if (label != null)
            {
                label.text = text;
            }
        }

        private void _SetActive(string path, bool active)
        {
            Transform child = transform.Find(path);
            if (child != null)
            {
                child.gameObject.SetActive(active);
            }
        }
    }
}
