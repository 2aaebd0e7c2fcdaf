/*
 * Decodes the contents of an opened box and hands them to the UI. A result int comes first, and
 * only when it is 0 does a byte count of item entries follow, each a template ID and a count.
 * Invoke raises either a server-message event with the looked-up error data or an open-box
 * contents event with the list, then drops the list.
 */
using System;
using System.Collections.Generic;
using selneRo.GameLogic.UILogic;
using selneRo.Project.Assets.Scripts.DataManager.Error;
using selneRo.Project.Assets.Scripts.Prop.GameProp;
using selneRo.Project.Assets.Scripts.RemoteScript;
using xGameUtility;
namespace selneRo.Generic.Assets.Scripts.RemoteScript.Struct.UserDataRev
{
	internal class OpenBoxRev : AutoIReceriver<OpenBoxRev>, IReceriver
	{
		public bool Read(BaseStructRev mRev)
		{
			try
			{
				this.result = mRev.ReadInt();
				if (this.result == 0)
				{
					this.itemList = new List<BoxItemParam>();
					// The count is one unsigned byte, so a reply holds at most 255 items. A count
					// of 0 yields an empty list that is still raised to the UI.
					int boxItemCount = (int)mRev.ReadByte();
					for (int i = 0; i < boxItemCount; i++)
					{
						BoxItemParam item = new BoxItemParam();
						item.ItemTemplateID = mRev.ReadInt();
						item.ItemCount = mRev.ReadInt();
						this.itemList.Add(item);
					}
				}
			}
			catch (Exception ex)
			{
				ConnectProtocoolHelper.ReadError(this, ex);
				return false;
			}
			return true;
		}

		public void Invoke()
		{
			if (this.result != 0)
			{
				ErrorData errorData;
				if (TSingleton<ErrorManager>.GetInstance().GetData(this.result, out errorData))
				{
					TSingleton<UILogicManager>.GetInstance().RaiseUIEvent(UILogicEventDefine.EUILogicEvent.UILogicEvent_NotifyServerMessage, errorData);
				}
			}
			else if (this.itemList != null)
			{
				TSingleton<UILogicManager>.GetInstance().RaiseUIEvent(UILogicEventDefine.EUILogicEvent.UILogicEvent_NotifyOpenBoxContents, this.itemList);
			}
			// The reference is cleared after every Invoke, so each parsed list reaches the UI at
			// most once. A failing code with no ErrorManager entry raises nothing at all.
			this.itemList = null;
		}

		public bool ShouldInvoke()
		{
			return true;
		}

		private int result;

		private List<BoxItemParam> itemList;
	}
}
