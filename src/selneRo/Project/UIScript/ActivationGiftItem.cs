/*
 * Shows one row in the activation gift list. UpdateItemInfo casts the data to GiftParam and copies
 * its four fields into an AwardContentParam for ShowAwardContent. Awake takes ShowAwardContent
 * from the object the XData component references and adds one if it is missing.
 */
using UnityEngine;
using selneRo.DataManager.Others;

namespace selneRo.Project.UIScript
{
	public class ActivationGiftItem : DragPanelItem
	{
		public ShowAwardContent showAwardContent;

		public override string GetItemType ()
		{
			return "ActivationGiftItem";
		}

		public override void UpdateItemInfo(object data)
		{
			// A direct cast, so data of any other type throws here.
			GiftParam giftData = (GiftParam)data;
			// A struct filled field by field; all four fields must be set before it can be passed
			// to Show.
			AwardContentParam param;
			param.ItemID = giftData.ItemID;
			param.ItemCount = giftData.ItemCount;
			param.HasTimeLimit = giftData.HasTimeLimit;
			param.TimeLimit = giftData.TimeLimit;
			
			if (showAwardContent)
			{
				showAwardContent.Show(param, true, true);
			}
		}

		private void Awake()
		{
			XDataActivationGiftItem giftItem = GetComponent<XDataActivationGiftItem>();
			if (giftItem != null)
			{
				this.enabled = giftItem.enabled;
				
				if(giftItem.showAwardContent!=null){
					showAwardContent = giftItem.showAwardContent.gameObject.GetComponent<ShowAwardContent>();
					if(showAwardContent == null){
						showAwardContent = giftItem.showAwardContent.gameObject.AddComponent<ShowAwardContent>();
					}
				}

			}
		}
	}
}
