using UnityEngine;
using UnityEngine.Events;

namespace selneRo.Project.UIScript
{
    /// <summary>
    /// The gem level filter of the store: a PopupMenuPanel on the same object, shown only on the
    /// rune page. A new choice is passed on as its index.
    /// </summary>
    public class StorePopupMenuPanel : MonoBehaviour
    {
        public UnityAction<int> OnChangedStoreIndex;

        private PopupMenuPanel mPopupMenu;

        void Awake()
        {
            mPopupMenu = GetComponent<PopupMenuPanel>();
            if (mPopupMenu != null)
            {
                mPopupMenu.OnChanged += _OnPopupChanged;
            }
        }

        /// <summary>
        /// Shows the filter on the rune page, starting from its first entry, and hides it elsewhere.
        /// </summary>
        public void UpdatePanel(StoreUIDefine.PageType page)
        {
            bool bShow = (page == StoreUIDefine.PageType.InscriptionPage);
            gameObject.SetActive(bShow);
            if (bShow && mPopupMenu != null)
            {
                mPopupMenu.ResetToBegin();
            }
        }

        private void _OnPopupChanged()
        {
            if (OnChangedStoreIndex != null)
            {
                OnChangedStoreIndex(mPopupMenu.Index);
            }
        }
    }
}
