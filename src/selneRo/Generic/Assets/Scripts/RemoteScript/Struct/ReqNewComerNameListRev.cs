/*
 * Reads a list of names, prefixed by a short count, from a server message in Read, and passes that
 * list to the newcomer system's name-list update in Invoke.
 */
using System;
using System.Collections.Generic;
using selneRo.GameLogic.UILogic.GameHallLogic;
using selneRo.Project.Assets.Scripts.RemoteScript;
using xGameUtility;
namespace selneRo.Generic.Assets.Scripts.RemoteScript.Struct
{
	internal class ReqNewComerNameListRev : AutoIReceriver<ReqNewComerNameListRev>, IReceriver
	{
		public bool Read(BaseStructRev mRev)
		{
			try
			{
				// Cleared so names from an earlier request do not accumulate.
				this.nameList.Clear();
				// The short is widened to int, so a negative count skips the loop and leaves the
				// list empty.
				this.count = (int)mRev.ReadShort();
				for (int i = 0; i < this.count; i++)
				{
					this.nameList.Add(mRev.ReadBString());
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
			TSingleton<NewComerSystem>.GetInstance().UpdateNewComerNameList(this.nameList);
		}

		public bool ShouldInvoke()
		{
			return true;
		}

		private int count;

		private List<string> nameList = new List<string>();
	}
}
