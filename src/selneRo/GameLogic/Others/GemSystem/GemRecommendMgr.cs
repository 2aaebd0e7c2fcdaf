/*
 * Builds per-colour gem recommendations for a hero from a config sent by the server. A config
 * arrives in OnReceiveConfig, is cached, and goes through DealRecommendConfigData. For each of the
 * four colours, UpdateOwnSameAttrGemList collects the owned gems that match the config's
 * attribute, and SetRecommendItemInfo then picks either a store gem to buy or an owned gem to
 * upgrade. Results land in mRecommendDict, which callers read through GeHeroRecommendGem or
 * recommendDict. The matching-gem list and the three-entry level array are scratch state reused
 * for each colour, so the colours are handled strictly one after another.
 */
using UnityEngine;
using System.Collections;
using xGameUtility;
using System.Collections.Generic;
using selneRo.Project.Assets.Scripts.DataManager.Stroe;
using selneRo.GameLogic.Others.Config;

namespace selneRo.GameLogic.Others.GemSystem
{
	public class GemRecommendMgr : System.IDisposable
	{
		public UnityEngine.Events.UnityAction<int> onHeroRecommendGemOK;
		private bool mAddListener = false;
		/// <summary>
		/// Shared result dictionary with at most one entry per colour. Callers get this same object
		/// back, so its contents change whenever another hero's recommendation is built.
		/// </summary>
		private Dictionary<GemItemInfo.GemType,GemRecommendItemInfo> mRecommendDict = new Dictionary<GemItemInfo.GemType, GemRecommendItemInfo>();
		/// <summary>
		/// Scratch list refilled for each colour. SetRecommendItemInfo reads its count and
		/// contents, so it must be filled just before that call.
		/// </summary>
		private List<GemInstanceItemInfo> mOwnSameAttrGemList = new List<GemInstanceItemInfo>();
		/// <summary>
		/// Holds up to three of the matching gems, ordered by AddMaxLevelGem. Only index 0 is read
		/// afterwards.
		/// </summary>
		private GemInstanceItemInfo[] mMaxLevelGemArray = new GemInstanceItemInfo[3];
		/// <summary>
		/// Cache of configs already received. A hero found here is answered at once without a new
		/// server request.
		/// </summary>
		private List<GemRecommendConfigData> mRecommendConfigDataList = new List<GemRecommendConfigData>();

		/// <summary>
		/// Subscribes to server config replies; each reply's type is treated as a hero ID.
		/// </summary>
		internal void Init()
		{
			if (!mAddListener)
			{
				ServerConfigManager mgr = TSingleton<ServerConfigManager>.GetInstance();
				// Delegate.Combine appends OnReceiveConfig to the existing callback chain, so
				// other subscribers stay attached.
				mgr.onReceiveCallback = (UnityEngine.Events.UnityAction<int>)System.Delegate.Combine(mgr.onReceiveCallback, new UnityEngine.Events.UnityAction<int>(OnReceiveConfig));
			}
		}

		private void RemoveListener()
		{
			ServerConfigManager mgr = TSingleton<ServerConfigManager>.GetInstance();
			// Delegate.Remove matches on target and method, so this new delegate still removes the
			// one added in Init.
			mgr.onReceiveCallback = (UnityEngine.Events.UnityAction<int>)System.Delegate.Remove(mgr.onReceiveCallback, new UnityEngine.Events.UnityAction<int>(OnReceiveConfig));
			mAddListener = false;
		}

		/// <summary>
		/// 请求阵容默认配置
		/// </summary>
		/// <param name="heroId">阵容中默认绑定的英雄Id</param>
		public void RequestRecommendConfig(int heroId)
		{
			TSingleton<ServerConfigManager>.GetInstance().RequestConfig(heroId, false);
		}

		/// <summary>
		/// 获取英雄推荐宝石字典
		/// </summary>
		/// <param name="heroId"></param>
		/// <returns></returns>
		public Dictionary<GemItemInfo.GemType,GemRecommendItemInfo> GeHeroRecommendGem(int heroId)
		{
			// Returns the shared dictionary, rebuilt for this hero. A null result means a request
			// was sent; the answer arrives through onHeroRecommendGemOK.
			int idx = mRecommendConfigDataList.FindIndex((data) => { return data.heroID == heroId; });
			if (idx >= 0)
			{
				// Cleared first so entries left from a previously viewed hero are dropped. On the
				// request path below, the dictionary is left untouched.
				mRecommendDict.Clear();
				DealRecommendConfigData(mRecommendConfigDataList[idx]);
				return mRecommendDict;
			}

			RequestRecommendConfig(heroId);

			return null;
		}

		private void DealRecommendConfigData(GemRecommendConfigData data)
		{
			if (data == null) { return; }
			// Each colour is matched on both the attribute ID and whether the attribute is a
			// percentage or a fixed value.
			GemAttributeInfo.AddType addType = data.redIsPercent ? GemAttributeInfo.AddType.Percentage : GemAttributeInfo.AddType.Fixed;
			UpdateOwnSameAttrGemList(GemItemInfo.GemType.Red, data.redAttrID, addType);
			addType = data.blueIsPercent ? GemAttributeInfo.AddType.Percentage : GemAttributeInfo.AddType.Fixed;
			UpdateOwnSameAttrGemList(GemItemInfo.GemType.Blue, data.blueAttrID, addType);
			addType = data.greenIsPercent ? GemAttributeInfo.AddType.Percentage : GemAttributeInfo.AddType.Fixed;
			UpdateOwnSameAttrGemList(GemItemInfo.GemType.Green, data.greenAttrID, addType);
			addType = data.pupleIsPercent ? GemAttributeInfo.AddType.Percentage : GemAttributeInfo.AddType.Fixed;
			UpdateOwnSameAttrGemList(GemItemInfo.GemType.Purple, data.pupleAttrID, addType);
		}

		private void UpdateOwnSameAttrGemList(GemItemInfo.GemType gemType, int attrId, GemAttributeInfo.AddType attrAddType)
		{
			// Cleared for each colour; otherwise gems of the previous colour would be counted
			// toward this one.
			mOwnSameAttrGemList.Clear();
			Dictionary<GemItemInfo.GemType, List<GemInstanceItemInfo>> ownDict = TSingleton<GemSystem>.GetInstance().itemMgr.ownGemDict;
            if (ownDict.ContainsKey(gemType))
            {
                List<GemInstanceItemInfo> allGem = ownDict[gemType];
                for (int i = 0; i < allGem.Count; i++)
                {
                    GemItemInfo item = allGem[i].GetItemInfo();
                    if (item != null && item.attributeInfo.attributeID == attrId
                        && item.attributeInfo.addType == attrAddType && item.type == gemType)
                    {
                        mOwnSameAttrGemList.Add(allGem[i]);
                    }
                }
            }
            // Called even when no gem of this colour is owned. The count is then 0, which leads to
            // the level 1 buy suggestion.
            SetRecommendItemInfo(gemType, attrId, attrAddType);
		}

		/// <summary>
		/// Read-only view type over the same dictionary that GeHeroRecommendGem rebuilds.
		/// </summary>
		public IDictionary<GemItemInfo.GemType, GemRecommendItemInfo> recommendDict
		{
			get
			{
				return mRecommendDict;
			}
		}

		private void SetRecommendItemInfo(GemItemInfo.GemType gemType, int attrId, GemAttributeInfo.AddType attrAddType)
		{
			IList<StoreItem> list = TSingleton<GameStoreDataManager>.GetInstance().GetCanBuyStoreItem(StoreItem.BelongingType.Amulet);
			// With no buyable store list, this colour's existing entry is left as it is.
			if(list == null)
			{
				return;
			}

			GemRecommendItemInfo info = null;
            // With fewer than three matching gems, the level 1 store gem with that attribute is
            // recommended to buy.
            if (mOwnSameAttrGemList.Count < 3)
            {
                for (int i = 0; i < list.Count; i++)
                {
                    GemItemInfo item = TSingleton<GemSystem>.GetInstance().itemMgr.GetItemInfo(list[i].ItemID);
                    if (item.attributeInfo.attributeID == attrId
                        && item.attributeInfo.addType == attrAddType && item.type == gemType && item.level == 1)
                    {
                        info = new GemRecommendItemInfo(list[i].ItemID);
                        info.recommendType = GemRecommendItemInfo.RecommendType.Buy;
                        info.ownCount = mOwnSameAttrGemList.Count;
                        break;
                    }
                }
            }
            else
            {
                // The array is reused across colours, so leftovers from the previous colour must
                // go before the new gems are ranked.
                ClearMaxLevelGemArray();
                int i = 0;
                for (; i < mOwnSameAttrGemList.Count; i++)
                {
                    AddMaxLevelGem(mOwnSameAttrGemList[i]);
                }
                // Otherwise slot 0 of the level-ordered array decides: below level 3 suggests
                // buying the level 3 store gem, and otherwise suggests upgrading that owned
                // instance.
                GemInstanceItemInfo itemInfo = mMaxLevelGemArray[0];
                if (itemInfo != null)
                {
                    // Example: owned levels 3, 4 and 5 leave the level 3 gem at index 0, so that
                    // instance is suggested for upgrade. Owned levels 1, 2 and 3 leave level 1
                    // there, so the level 3 store gem is suggested instead.
                    if (itemInfo.GetItemInfo().level < 3)
                    {
                        for (i = 0; i < list.Count; i++)
                        {
                            GemItemInfo item = TSingleton<GemSystem>.GetInstance().itemMgr.GetItemInfo(list[i].ItemID);
                            if (item.attributeInfo.attributeID == attrId
                                && item.attributeInfo.addType == attrAddType && item.type == gemType && item.level == 3)
                            {
                                info = new GemRecommendItemInfo(item.itemID);
                                info.recommendType = GemRecommendItemInfo.RecommendType.Buy;
                                info.ownCount = mOwnSameAttrGemList.Count;
                                break;
                            }
                        }
                    }
                    else
                    {
                        info = new GemRecommendItemInfo(itemInfo.itemID);
                        info.recommendType = GemRecommendItemInfo.RecommendType.Upgrade;
		                info.upgradeItemInstanceID = itemInfo.instanceID;
                        info.ownCount = mOwnSameAttrGemList.Count;
                    }
                }
            }

            // A type with no match keeps any entry set earlier. OnReceiveConfig does not clear the
            // dictionary first.
            if (info != null)
            {
                if (mRecommendDict.ContainsKey(gemType))
                {
                    mRecommendDict[gemType] = info;
                }
                else
                {
                    mRecommendDict.Add(gemType, info);
                }
            }
		}

		private void AddMaxLevelGem(GemInstanceItemInfo insItem)
		{
			if (insItem == null) { return; }
			// Fills the three-entry array from the end. A gem of higher level than an entry shifts
			// the entries toward index 0 and takes that place.
			for (int i = mMaxLevelGemArray.Length - 1; i >= 0; i--)
			{
				if (mMaxLevelGemArray[i] == null)
				{
					mMaxLevelGemArray[i] = insItem;
					break;
                }
                GemItemInfo item = insItem.GetItemInfo();
				if (item != null && item.level > mMaxLevelGemArray[i].GetItemInfo().level )
				{
					for (int j = 1; j <= i; j++)
					{
						if (j - 1 >= 0 && mMaxLevelGemArray[j] != null)
						{
							mMaxLevelGemArray[j - 1] = mMaxLevelGemArray[j];
						}
					}
					mMaxLevelGemArray[i] = insItem;
					break;
				}
			}
		}

		private void ClearMaxLevelGemArray()
		{
			for (int i = 0; i < mMaxLevelGemArray.Length; i++)
			{
				mMaxLevelGemArray[i] = null;
			}
		}
		#region 事件处理

		private void OnReceiveConfig(int type)
		{
            // Replaces the hero's cached config if one exists, so repeated replies never duplicate
            // entries.
            int idx = mRecommendConfigDataList.FindIndex((data) => { return data.type == type; });
			GemRecommendConfigData configData = TSingleton<ServerConfigManager>.GetInstance().GetConfigData<GemRecommendConfigData>(type);
			// With no config, nothing is cached and no event is raised, so a caller waiting on
			// onHeroRecommendGemOK for this type hears nothing.
			if (configData == null)
            {
				DevDebug.LogError(string.Format("The Hero {0} Gem Recommend is NULL!",type));
				return;
			}

			if (idx >= 0)
			{
				mRecommendConfigDataList[idx] = configData;
			}
			else
			{
				mRecommendConfigDataList.Add(configData);
			}
			DealRecommendConfigData(configData);

			// Raised only after the config is cached and the dictionary updated, so handlers read
			// the new entries.
			RaiseHeroRecommendGemOK(type);
		}
		#endregion

		private void RaiseHeroRecommendGemOK(int heroId)
		{
			if (onHeroRecommendGemOK != null)
			{
				onHeroRecommendGemOK(heroId);
			}
		}

		public void Dispose()
		{
			onHeroRecommendGemOK = null;
			mOwnSameAttrGemList.Clear();
			mRecommendConfigDataList.Clear();
			// Detaches from the server config callback. The recommendation dictionary itself is
			// not cleared here.
			RemoveListener();
		}
	}
}
