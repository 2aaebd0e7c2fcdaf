/*
 * Keeps a static registry of every live selection mark, so that at most one mark per item type has
 * its selected flag set. Setting IsSelected registers the mark. When the value is true, it first
 * clears every other selected mark of the same type anywhere in the scene, not only its siblings.
 * ClearSelectedStateByType clears a whole type from outside. Marks leave the registry in
 * OnDestroy, and destroyed entries are pruned before each scan.
 */
using System.Collections.Generic;
using UnityEngine;
using selneRo.DataManager.UI;

namespace selneRo.Project.UIScript
{
    /// <summary>
    /// Selection mark of a battle shop item or tab. The selected look is the child named
    /// "HighLight". Selecting one turns off every other mark of the same item type.
    /// </summary>
    public class UIItemSelectState : MonoBehaviour
    {
        public SelectItemDefine.ItemType itemType;

        /// <summary>
        /// Shared by all instances. A mark joins it in Awake or on its first IsSelected set,
        /// whichever comes first.
        /// </summary>
        private static List<UIItemSelectState> sAllStates = new List<UIItemSelectState>();

        private bool mIsSelected = false;

        public bool IsSelected
        {
            get { return mIsSelected; }
            set
            {
                // Registering here covers marks that are set before their Awake runs, so later
                // selections can still clear them.
                _Register();
                if (value)
                {
                    // Other marks are cleared before this flag is set. The loop skips this mark,
                    // so selecting it again keeps it lit.
                    _ClearSameType();
                }
                mIsSelected = value;
                SetSelectedDisplay(value);
            }
        }

        public static void ClearSelectedStateByType(SelectItemDefine.ItemType type)
        {
            // Destroyed Unity objects compare equal to null, so they are removed before their
            // fields are read.
            sAllStates.RemoveAll(item => item == null);
            for (int i = 0; i < sAllStates.Count; i++)
            {
                if (sAllStates[i].itemType == type && sAllStates[i].mIsSelected)
                {
                    // Goes through the setter, which with false only registers the mark and
                    // updates its flag and display.
                    sAllStates[i].IsSelected = false;
                }
            }
        }

        protected virtual void Awake()
        {
            _Register();
            SetSelectedDisplay(mIsSelected);
        }

        void OnDestroy()
        {
            sAllStates.Remove(this);
        }

        /// <summary>
        /// Virtual so a subclass can show selection differently. The default does nothing when
        /// there is no "HighLight" child.
        /// </summary>
        protected virtual void SetSelectedDisplay(bool isSelected)
        {
            Transform highLight = transform.Find("HighLight");
            if (highLight != null)
            {
                highLight.gameObject.SetActive(isSelected);
            }
        }

        private void _Register()
        {
            if (!sAllStates.Contains(this))
            {
                sAllStates.Add(this);
            }
        }

        private void _ClearSameType()
        {
            sAllStates.RemoveAll(item => item == null);
            for (int i = 0; i < sAllStates.Count; i++)
            {
                UIItemSelectState other = sAllStates[i];
                if (other != this && other.mIsSelected && other.itemType == itemType)
                {
                    other.mIsSelected = false;
                    // The other mark is changed directly rather than through its setter, but a
                    // subclass override of SetSelectedDisplay is still used.
                    other.SetSelectedDisplay(false);
                }
            }
        }
    }
}
