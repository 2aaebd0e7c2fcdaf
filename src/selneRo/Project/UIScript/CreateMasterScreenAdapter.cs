/*
 * Fits the create-master screen to the current aspect ratio. Awake copies references from an XData
 * component when one is present, and the AdaptScreenSize override widens the item list's clip
 * region and shifts the title left as the screen gets wider.
 */
using UnityEngine;

namespace selneRo.Project.UIScript
{
    public class CreateMasterScreenAdapter : ScreenAdapter
    {
        private const float defaultClipWidth = 674f;
        private const float defaultTitlePosition = -225f;

        //客户端UI对象
        public UIPanel itemListPanel;
        public Transform titleTrans;

        protected override void Awake()
        {
            XDataCreateMasterScreenAdapter pXData = base.GetComponent<XDataCreateMasterScreenAdapter>();
            if (pXData != null)
            {
                this.enabled = pXData.enabled;
                this.itemListPanel = pXData.itemListPanel;
                this.titleTrans = pXData.titleTrans;
            }
            base.Awake();
            UIHelper.CheckComponent<UIPanel>(itemListPanel);
            UIHelper.CheckComponent<Transform>(titleTrans);
        }

        protected override void AdaptScreenSize()
        {
            //当屏幕的宽高比较小时，增加ItemList的宽度
            float fWidth = 640f * Screen.width / Screen.height;

            // fWidth is the screen width scaled to a 640-unit height. Example: 1136x640 gives
            // fWidth 1136, a clip width of 1136-286=850 and a title x of -225-(1136-960)/2=-313.
            if ((bool)itemListPanel)
            {
                float originalSize = 286f;
                itemListPanel.baseClipRegion = new Vector4(
                    itemListPanel.baseClipRegion.x, itemListPanel.baseClipRegion.y,
                    fWidth - originalSize, itemListPanel.baseClipRegion.w);
            }

            if ((bool)titleTrans)
            {
                titleTrans.localPosition = new Vector3(defaultTitlePosition - (fWidth - 960f) / 2f,
                    titleTrans.localPosition.y, titleTrans.localPosition.z);
            }
        }

    }
}
