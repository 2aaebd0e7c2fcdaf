/*
 * Keeps the employer-store records in memory, one per key. InitData seeds them from the
 * employer-store config file manager. Server pushes then replace records with a matching key or
 * append new ones, and each batch raises onEmployerStoreChanged. Store and purchase requests go
 * out through NetManager, and purchase results come back through ServerNotifyBuyResult as
 * onBuySuccess.
 */
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using selneRo.GameLogic.ConfigFile;
using selneRo.Project.Assets.Scripts.RemoteScript;
using xGameUtility;

namespace selneRo.GameLogic.Employer
{
	public class EmployerStoreMgr : IDisposable
	{
		public event UnityAction onEmployerStoreChanged
		{
			add{ onEmployerStoreChangedInternal += value; }
			remove
			{
				if(onEmployerStoreChangedInternal != null)
				{
					onEmployerStoreChangedInternal -= value;
				}
			}
		}

		public event UnityAction<int> onBuySuccess
		{
			add{ onBuySuccessInternal += value;}
			remove
			{
				if(onBuySuccessInternal != null)
				{
					onBuySuccessInternal -= value;
				}
			}
		}

		public void RequestStore()
		{
			// Sends the file manager's highest cached version. Reading employerStoreFileMgr also
			// creates and loads that manager on first use.
			int version = TSingleton<ServerConfigFileManager>.GetInstance ().employerStoreFileMgr.maxVersion;
            TSingleton<NetManager>.GetInstance().SendToSeverMainProtcol((int)MSmiMainProtocol.REQ_GOODS_EMPLOY, new object[] { version });
		}

		/// <summary>
		/// One change notification per batch, sent even for an empty list.
		/// </summary>
		internal void ServerNotifyEmployerStore(List<EmployerStoreInfo> list)
		{
			if (list == null) {
				return;
			}
			for (int i = 0; i < list.Count; i++) {
				UpdateEmployerStore(list[i]);
			}
			OnNotifyEmployerStoreChanged ();
		}

		public void RequestBuy(int key,int itemId,int itemCount)
		{
            TSingleton<NetManager>.GetInstance().SendToSeverMainProtcol((int)MSmiMainProtocol.REQ_PURCHASE_EMPLOY, new object[] { key,itemId,itemCount });
		}
		
		internal void ServerNotifyBuyResult(int itemId)
		{
			OnNotifyBuySuccess (itemId);
		}

		private void OnNotifyEmployerStoreChanged()
		{
			if(onEmployerStoreChangedInternal != null)
			{
				onEmployerStoreChangedInternal();
			}
		}

		private void OnNotifyBuySuccess(int itemId)
		{
			if(onBuySuccessInternal != null)
			{
				onBuySuccessInternal(itemId);
			}
		}


		#region private data

		internal void InitData()
		{
			LoadStoreFromFile ();
		}
		#endregion

		#region public method
		public List<EmployerStoreInfo> employerStoreList
		{
			get{return mEmployerStoreList;}
		}

		/// <summary>
		/// Picks the record with the largest key: keys 3, 7, 5 give index 1. If no key is above 0
		/// the index never moves, so the first record is returned.
		/// </summary>
		public EmployerStoreInfo GetShowStoreInfo()
		{
			if (mEmployerStoreList != null && mEmployerStoreList.Count > 0)
			{
				int key = 0;
				int index = 0;
				for (int i = 0; i < mEmployerStoreList.Count; i++) 
				{
					if(mEmployerStoreList[i] != null && mEmployerStoreList[i].key > key)
					{
						key = mEmployerStoreList[i].key;
						index = i;
					}
				}
				return mEmployerStoreList[index];
			}
			return null;
		}

		public EmployerStoreInfo GetEmployerStore(int key)
		{
			return mEmployerStoreList.Find (store => {return store.key == key;});
		}
		#endregion
			
		#region private method

		/// <summary>
		/// A matching key is replaced in place, keeping list order; a new key is appended.
		/// </summary>
		internal void UpdateEmployerStore(EmployerStoreInfo info)
		{
			if(info == null)
			{
				return;
			}

			int index = mEmployerStoreList.FindIndex(x=>x.key == info.key);
			if(index >= 0)
			{
				mEmployerStoreList[index] = info;
			}
			else
			{
				mEmployerStoreList.Add (info);
			}
		}

		internal void LoadStoreFromFile()//注意不要重复请求加载
		{
			var fileMgr = TSingleton<ServerConfigFileManager>.GetInstance ().employerStoreFileMgr;
			List<EmployerStoreInfo> list = fileMgr.dataList;

			// Because records are upserted by key, a repeated load does not duplicate them. A
			// notification follows only when the file manager returned a list.
			if (list != null) 
			{
				for(int i=0,length=list.Count;i<length;i++)
				{
					UpdateEmployerStore(list[i]);
				}

				OnNotifyEmployerStoreChanged ();
			}
		}

		/// <summary>
		/// Only the records are cleared; event subscribers remain.
		/// </summary>
		public void Dispose ()
		{
			mEmployerStoreList.Clear ();
		}


		#endregion 

		private List<EmployerStoreInfo> mEmployerStoreList = new List<EmployerStoreInfo>();
		private UnityAction onEmployerStoreChangedInternal;
		private UnityAction<int> onBuySuccessInternal;
		
	}
}
