/*
 * Sends gem upgrade requests and applies the reply by adding the new instance to the item manager,
 * removing the old one, then firing the upgrade and create callbacks with the old and new instance
 * IDs. The ID being upgraded is held between request and reply, so one upgrade can be pending at a
 * time.
 */
using UnityEngine;
using selneRo.Project.Assets.Scripts.RemoteScript;
using xGameUtility;

namespace selneRo.GameLogic.Others.GemSystem
{
	// 宝石升级管理类
	public class GemUpgradeMgr  : System.IDisposable
	{
		public UnityEngine.Events.UnityAction<int> onUpgradeOK = null;
		public UnityEngine.Events.UnityAction<int> onCreate = null;

		private int _tempUpgradeInstanceID;

		/// <summary>
		/// 请求宝石升级
		/// </summary>
		/// <param name="insId"></param>
		public void RequestUpgrade(int insId)
		{
			_tempUpgradeInstanceID = insId;
			TSingleton<NetManager>.GetInstance().SendToSeverMainProtcol((short)PROTOCAL.GemUpgrade_Req, new object[1] { insId });
		}

		/// <summary>
		/// 升级成功
		/// </summary>
		internal void NotifyUpdateOK(int insId)
		{
			if (onUpgradeOK != null)
			{
				onUpgradeOK(insId);
			}
		}
        /// <summary>
        /// 返回新升级出的宝石实例信息
        /// </summary>
        /// <param name="newGem"></param>
        internal void OnServerUpgradeResult(GemInstanceItemInfo newGem)
        {
			// A null reply changes nothing and keeps the pending ID.
			if (newGem == null) { return; }
			TSingleton<GemSystem>.GetInstance().itemMgr.AddInstanceItemInfo(newGem);
			GemInstanceItemInfo old = TSingleton<GemSystem>.GetInstance().itemMgr.GetInstanceItemInfo(_tempUpgradeInstanceID);
			TSingleton<GemSystem>.GetInstance().itemMgr.RemoveInstanceItemInfo(old);

            // Listeners get the old ID after it has already been removed from the item manager.
            NotifyUpdateOK(_tempUpgradeInstanceID);
            RaiseCreate(newGem.instanceID);

            _tempUpgradeInstanceID = 0;
        }

		internal void RaiseCreate(int insId)
		{
			if (onCreate != null)
			{
				onCreate(insId);
			}
		}

		public void Dispose()
		{
			onUpgradeOK = null;
			onCreate = null;
		}
	}
}
