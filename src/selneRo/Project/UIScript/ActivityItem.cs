/*
 * Shows one activity entry with a title, content text and a frame sprite. UpdateItemInfo sets the
 * text. The page then calls AdjustContentSize and then AdjustFrameSize with the available width.
 * That order matters because the frame height is measured from the text bounds after the content
 * label's width has been set.
 */
using UnityEngine;
using selneRo.DataManager.Others;

namespace selneRo.Project.UIScript
{
	public class ActivityItem : DragPanelItem 
	{
		public UILabel lbTitle;
		public UILabel lbContent;
		public UISprite sprFrame;
		public Transform textRoot;

		public Vector2 LabelEdgeSpaceFromFrame = new Vector2(80, 20);
		public int FrameEdgeSpace = 30;

		public override string GetItemType ()
		{
			return "ActivityItem";
		}

		public override void UpdateItemInfo (object data)
		{
			ActivityData actData = data as ActivityData;
			if (actData == null)
			{
				print("UpdateItemInfo error ");
				return;
			}

			if (lbTitle)
			{
				lbTitle.text = actData.Title;
			}

			if (lbContent)
			{
				lbContent.text = actData.Content;
			}
		}

		public void AdjustContentSize(int totalWidth)
		{
			// Example: with the defaults 80 and 30, the labels go to x = 110. A total width of 800
			// gives the content label 800 - 2*110 = 580.
			int lableX = (int)LabelEdgeSpaceFromFrame.x + FrameEdgeSpace;

			if (lbTitle)
			{
				lbTitle.cachedTransform.localPosition  = new Vector3(lableX, lbTitle.cachedTransform.localPosition.y, lbTitle.cachedTransform.localPosition.z);
			}

			if (lbContent)
			{
				lbContent.cachedTransform.localPosition = new Vector3(lableX, lbContent.cachedTransform.localPosition.y, lbContent.cachedTransform.localPosition.z);
				lbContent.width = totalWidth - 2 * lableX;
			}

			if (textRoot && sprFrame)
			{
				// Puts the text root LabelEdgeSpaceFromFrame.y below the frame's y, which is 20
				// with the default.
				textRoot.localPosition = new Vector3(textRoot.localPosition.x, sprFrame.cachedTransform.localPosition.y - LabelEdgeSpaceFromFrame.y ,textRoot.localPosition.z);
			}
		}

		public void AdjustFrameSize(int totalWidth)
		{
			if (sprFrame)
			{
				// Example: with the default 30, the frame goes to x = 30 and a total width of 800
				// gives it a width of 740.
				sprFrame.cachedTransform.localPosition = new Vector3(FrameEdgeSpace, sprFrame.cachedTransform.localPosition.y, sprFrame.cachedTransform.localPosition.z);
				sprFrame.width = totalWidth - 2 * FrameEdgeSpace;
				if (textRoot)
				{
					Bounds b = NGUIMath.CalculateRelativeWidgetBounds(textRoot);

					// The height is the text bounds' height plus the top and bottom spacing,
					// truncated to an int. Example: 100 + 2*20 = 140.
					sprFrame.height = (int)(b.size.y + 2 * LabelEdgeSpaceFromFrame.y);
				}
			}
		}

		private void Awake()
		{
			XDataActivityItem data = GetComponent<XDataActivityItem>();
			if (data != null)
			{ 
				this.enabled = data.enabled;
				lbTitle = data.lbTitle;
				lbContent = data.lbContent;
				sprFrame = data.sprFrame;
				textRoot = data.textRoot;

				LabelEdgeSpaceFromFrame = data.LabelEdgeSpaceFromFrame;
				FrameEdgeSpace = data.FrameEdgeSpace;
			}
		}
	}
}
