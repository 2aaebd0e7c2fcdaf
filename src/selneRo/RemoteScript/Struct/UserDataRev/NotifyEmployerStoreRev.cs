/*
 * Reads a short-counted list of employer store entries, each a key, a version and an item-list
 * string. Invoke passes the same list first to the employer friend store manager, then to the
 * server config file manager.
 */
using System;
using System.Collections.Generic;
using selneRo.GameLogic.ConfigFile;
using selneRo.GameLogic.Employer;
using selneRo.Project.Assets.Scripts.RemoteScript;
using xGameUtility;
namespace selneRo.RemoteScript.Struct.UserDataRev
{
	internal class NotifyEmployerStoreRev : IReceriver
	{
		public bool Read(BaseStructRev mRev)
		{
			try
			{
				// Clearing first makes each Read start from an empty list. If a read fails
				// partway, the list holds only the entries read before the failure.
				this.list.Clear();
				int storeCount = (int)mRev.ReadShort();
				for (int i = 0; i < storeCount; i++)
				{
					EmployerStoreInfo item = new EmployerStoreInfo();
					item.key = mRev.ReadInt();
					item.version = mRev.ReadInt();
					item.strItemList = mRev.ReadBString();
					this.list.Add(item);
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
			TSingleton<EmployerFriendMgr>.GetInstance().storeMgr.ServerNotifyEmployerStore(this.list);
			TSingleton<ServerConfigFileManager>.GetInstance().employerStoreFileMgr.UpdateFile(this.list);
		}

		public bool ShouldInvoke()
		{
			return true;
		}

		private List<EmployerStoreInfo> list = new List<EmployerStoreInfo>();
	}
}
