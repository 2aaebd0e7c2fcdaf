/*
 * Shows one text row of the share card: DragPanelManager hands it a WeChatShareData, and it sets
 * the label's text, position, size, colour and optional outline from that data.
 */
using UnityEngine;
using selneRo.DataManager.Others;

namespace selneRo.Project.UIScript
{
    public class WeChatShareItem_UI : DragPanelItem
    {
        UILabel mText = null;
        /// <summary>
        /// Must match the item type name that WeChatPanel passes to DragPanelManager.UpdateItems.
        /// </summary>
        public override string GetItemType()
        {
            return "WeChatShareItem";
        }

        public override void UpdateItemInfo(object data)
        {
            WeChatShareData shareData = data as WeChatShareData;
            // Data of another type, or a missing label, leaves the row untouched.
            if (shareData == null)
            {
                return;
            }
            if (null == mText)
            {
                return;
            }
            mText.text = shareData.Text;
            // Only x and y come from data; z is kept.
            mText.cachedTransform.localPosition = new Vector3(shareData.LabelX, shareData.LabelY, mText.cachedTransform.localPosition.z);
            mText.fontSize = shareData.FontSize;
            mText.color = shareData.FontColor;
            // Outline width is OutlinePixel in both directions. Zero or less sets the effect to
            // None, so a reused label does not keep an old outline.
            if (shareData.OutlinePixel > 0)
            {
                mText.effectStyle = UILabel.Effect.Outline;
                mText.effectColor = shareData.OutlineColor;
                mText.effectDistance = new Vector2(shareData.OutlinePixel, shareData.OutlinePixel);
            }
            else
            {
                mText.effectStyle = UILabel.Effect.None;
            }
        }

        private void Awake()
        {
            // Looks up a direct child named Label; without it, every update is skipped.
            Transform label = this.transform.Find("Label");
            if (label)
            {
                mText = label.GetComponent<UILabel>();
            }
        }
    }
}
