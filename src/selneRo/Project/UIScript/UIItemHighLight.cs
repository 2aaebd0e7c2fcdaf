using System.Collections.Generic;
using UnityEngine;

namespace selneRo.Project.UIScript
{
    /// <summary>
    /// Selected state of a tab or list item. The selected look is the child named "HighLight".
    /// Selecting one turns off its siblings of the same type, so only one item of a row is lit.
    /// </summary>
    public class UIItemHighLight : MonoBehaviour
    {
        public UIHighLightType highLightType = UIHighLightType.Default;

        private static List<UIItemHighLight> sAllHighLights = new List<UIItemHighLight>();

        private bool mIsSelected = false;

        public bool IsSelected
        {
            get { return mIsSelected; }
            set
            {
                _Register();
                if (value)
                {
                    _ClearSiblings();
                }
                mIsSelected = value;
                SetSelectedDisplay(value);
            }
        }

        /// <summary>
        /// Turns off every highlight of the type, e.g. the left menu buttons.
        /// </summary>
        public static void ClearSelectedStateByType(UIHighLightType type)
        {
            sAllHighLights.RemoveAll(item => item == null);
            for (int i = 0; i < sAllHighLights.Count; i++)
            {
                if (sAllHighLights[i].highLightType == type && sAllHighLights[i].mIsSelected)
                {
                    sAllHighLights[i].IsSelected = false;
                }
            }
        }

        void Awake()
        {
            _Register();
            SetSelectedDisplay(mIsSelected);
        }

        void OnDestroy()
        {
            sAllHighLights.Remove(this);
        }

        private void SetSelectedDisplay(bool isSelected)
        {
            Transform highLight = transform.Find("HighLight");
            if (highLight != null)
            {
                highLight.gameObject.SetActive(isSelected);
            }
        }

        private void _Register()
        {
            if (!sAllHighLights.Contains(this))
            {
                sAllHighLights.Add(this);
            }
        }

        private void _ClearSiblings()
        {
            sAllHighLights.RemoveAll(item => item == null);
            for (int i = 0; i < sAllHighLights.Count; i++)
            {
                UIItemHighLight other = sAllHighLights[i];
                if (other != this && other.mIsSelected && other.highLightType == highLightType
                    && other.transform.parent == transform.parent)
                {
                    other.mIsSelected = false;
                    other.SetSelectedDisplay(false);
                }
            }
        }
    }
}
