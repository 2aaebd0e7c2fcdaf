/*
 * Single entry point that owns eight gem sub-managers and hands them out through properties. Every
 * other gem class reaches its peers through TSingleton<GemSystem>.GetInstance(); for example, page
 * slots read pageMgr for their lock state and itemMgr for gem instances. Each manager is created
 * on its first access and lives until Dispose, after which the next access builds a new one.
 */
using UnityEngine;
using xGameUtility;

namespace selneRo.GameLogic.Others.GemSystem
{
	public class GemSystem : TSingleton<GemSystem>, System.IDisposable
	{
		private GemItemMgr mItemMgr;
		private GemPageMgr mPageMgr;
		private GemEquipMgr mEquipMgr;
		private GemUpgradeMgr mUpgradeMgr;
		private GemDecomposeMgr mDecomposeMgr;
		private GemLuaMgr mLuaMgr;
		private GemDataMgr mDataMgr;
		private GemRecommendMgr mRecommendMgr;

		/// <summary>
		/// Sub-managers are created on first access. The Lua, data and recommend managers also run
		/// Init at that point.
		/// </summary>
		public GemItemMgr itemMgr
		{
			get
			{
				if (mItemMgr == null)
				{
					mItemMgr = new GemItemMgr();
				}
				return mItemMgr;
			}
		}

		public GemPageMgr pageMgr
		{
			get
			{
				if (mPageMgr == null)
				{
					mPageMgr = new GemPageMgr();
				}
				return mPageMgr;
			}
		}

		public GemEquipMgr equipMgr
		{
			get
			{
				if (mEquipMgr == null)
				{
					mEquipMgr = new GemEquipMgr();
				}
				return mEquipMgr;
			}
		}

		public GemUpgradeMgr upgradeMgr
		{
			get
			{
				if (mUpgradeMgr == null)
				{
					mUpgradeMgr = new GemUpgradeMgr();
				}
				return mUpgradeMgr;
			}
		}

		public GemDecomposeMgr decomposeMgr
		{
			get
			{
				if (mDecomposeMgr == null)
				{
					mDecomposeMgr = new GemDecomposeMgr();
				}
				return mDecomposeMgr;
			}
		}

		public GemLuaMgr luaMgr
		{
			get
			{
				if (mLuaMgr == null)
				{
					mLuaMgr = new GemLuaMgr();
					// Init runs only on the access that creates the manager. Later accesses return
					// the same instance without running it again.
					mLuaMgr.Init();
				}
				return mLuaMgr;
			}
		}

		public GemDataMgr dataMgr
		{
			get
			{
				if (mDataMgr == null)
				{
					mDataMgr = new GemDataMgr();
					mDataMgr.Init();
				}
				return mDataMgr;
			}
		}

		public GemRecommendMgr recommendMgr
		{
			get
			{
				if (mRecommendMgr == null)
				{
					mRecommendMgr = new GemRecommendMgr();
					mRecommendMgr.Init();
				}
				return mRecommendMgr;
			}
		}

		/// <summary>
		/// Each manager is disposed and nulled, so the next access builds a fresh one.
		/// </summary>
		public void Dispose()
		{
			// Only managers that were ever created are disposed; a null field is skipped, so
			// calling Dispose twice does no harm.
			if (mItemMgr != null)
			{
				mItemMgr.Dispose();
				mItemMgr = null;
			}
			if (mPageMgr != null)
			{
				mPageMgr.Dispose();
				mPageMgr = null;
			}
			if (mEquipMgr != null)
			{
				mEquipMgr.Dispose();
				mEquipMgr = null;
			}
			if (mUpgradeMgr != null)
			{
				mUpgradeMgr.Dispose();
				mUpgradeMgr = null;
			}
			if (mDecomposeMgr != null)
			{
				mDecomposeMgr.Dispose();
				mDecomposeMgr = null;
			}
			if (mLuaMgr != null)
			{
				mLuaMgr.Dispose();
				mLuaMgr = null;
			}
			if (mDataMgr != null)
			{
				mDataMgr.Dispose();
				mDataMgr = null;
			}
			// Disposing the recommend manager detaches its config handler. The next access to
			// recommendMgr creates a new manager and runs Init, which attaches a handler again.
			if (mRecommendMgr != null)
			{
				mRecommendMgr.Dispose();
				mRecommendMgr = null;
			}
		}
	}
}
