/*
 * Reads a list of short tag values, prefixed by a short count, from a server message into a reused
 * int list, which Invoke passes to the user tag system.
 */
using System;
using System.Collections.Generic;
using selneRo.GameLogic.Others;
using selneRo.Project.Assets.Scripts.RemoteScript;
using xGameUtility;
namespace selneRo.RemoteScript.Struct.UserDataRev
{
	internal class NotifyUserTagsInfoRev : IReceriver
	{
		public bool Read(BaseStructRev mRev)
		{
			try
			{
				this.mTagsList.Clear();
				// A count of zero or below reads no tags and sends an empty list.
				short tagCount = mRev.ReadShort();
				for (int i = 0; i < (int)tagCount; i++)
				{
					// Each tag is sent as a short and widened to int.
					int item = (int)mRev.ReadShort();
					this.mTagsList.Add(item);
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
			TSingleton<UserTagSystem>.GetInstance().OnServerNotifyTagList(this.mTagsList);
		}

		public bool ShouldInvoke()
		{
			return true;
		}

		private List<int> mTagsList = new List<int>();
	}
}
