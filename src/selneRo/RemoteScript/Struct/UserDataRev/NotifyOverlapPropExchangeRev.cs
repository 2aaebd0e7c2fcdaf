/*
 * Reads an item exchange from a server message, the old item and count followed by the new item
 * and count, and raises an overlap-exchange UI event carrying it when invoked.
 */
using System;
using selneRo.GameLogic.UILogic;
using selneRo.Project.Assets.Scripts.RemoteScript;
using xGameUtility;
namespace selneRo.RemoteScript.Struct.UserDataRev
{
	internal class NotifyOverlapPropExchangeRev : IReceriver
	{
		public bool Read(BaseStructRev mRev)
		{
			try
			{
				// Reset so no field from an earlier message survives if reading stops partway.
				this.data = default(OverlapPropExchangeParam);
				// The four ints are taken in wire order, so reordering these reads would put each
				// value in the wrong field.
				this.data.oldItemID = mRev.ReadInt();
				this.data.oldItemCount = mRev.ReadInt();
				this.data.newItemID = mRev.ReadInt();
				this.data.newItemCount = mRev.ReadInt();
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
			TSingleton<UILogicManager>.GetInstance().RaiseUIEvent(UILogicEventDefine.EUILogicEvent.UILogicEvent_NotifyOverlapPropExchange, this.data);
		}

		public bool ShouldInvoke()
		{
			return true;
		}

		private OverlapPropExchangeParam data;
	}
}
