/*
 * Widens or narrows the store grid's cells in proportion to the screen's aspect ratio. In play
 * mode it adjusts in Start and on each UICamera.onScreenResize event. In the editor, because of
 * ExecuteInEditMode, Update also adjusts every frame.
 */
using UnityEngine;
using selneRo.Project.UIScript;

namespace selneRo.Project.UIScript
{
    [ExecuteInEditMode]
    public class StorePanelScreenAdapter : MonoBehaviour
    {
        private const float DefaultScreenSizeRatio = 1.5f;     // 表象资源尺寸
        private const float DefaultGridWidth = 230.0f;
        
        public UIGrid uiGrid;       // 物品按钮

        void Awake()
        {
            XDataStorePanelScreenAdapter mData = GetComponent<XDataStorePanelScreenAdapter>();
            
            if (mData != null)
            {
                enabled = mData.enabled;
                uiGrid = mData.uiGrid;
            }

            UIHelper.CheckComponent(uiGrid);
            UICamera.onScreenResize += ScreenSizeChanged;
        }

        void OnDestroy()
        {
            UICamera.onScreenResize -= ScreenSizeChanged;
        }

        void ScreenSizeChanged()
        {
            AdjustScreenSize();
        }

        void Start()
        {
            AdjustScreenSize();
        }

        void Update()
        {
            // In play mode the per-frame update switches itself off on its first call, leaving
            // Start and the resize event to do the work.
            if (UnityEngine.Application.isPlaying)
            {
                enabled = false;
                return;
            }

            AdjustScreenSize();
        }

        void AdjustScreenSize()
        {
            if (null == uiGrid)
            {
                return;
            }

            float realScreenRatio = (float)Screen.width / (float)Screen.height;
            // Cell width scales with the aspect ratio relative to 1.5: at 1920x1080 the ratio is
            // about 1.778, giving 230 * 1.778 / 1.5 ≈ 272.6; at a ratio of exactly 1.5 the width
            // stays 230.
            uiGrid.cellWidth = DefaultGridWidth * realScreenRatio / DefaultScreenSizeRatio;
            uiGrid.Reposition();
        }
    }
}
