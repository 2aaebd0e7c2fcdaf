/*
 * Keeps the client's own streamer profile and caches other players' streamer profiles by name. It
 * also loads chocolate charge entries from XML data on first use, for lookups by ID or by product
 * and channel. A charge notification from the server reaches OnNotifyAfreecaChocolate, which
 * raises onChargeGiveChocolate only when the manager is enabled and the charge ID has a chocolate
 * entry. Dispose clears the profile cache and subscribers and marks the XML data for reloading on
 * the next lookup.
 */
namespace selneRo.GameLogic.Others.CorpsSystem
{
    using UnityEngine.Events;
    using System.Collections.Generic;
    using System;
    using selneRo.DataManager.Others;
    using selneRo.DataManager.Afreeca;
    using selneRo.Project.Assets.Scripts.RemoteScript;
    using xGameUtility;

    public class AfreecaInfo
    {
        public AfreecaInfo(string name)
        {
            this.name = name;
        }

        public string name
        {
            get;
            internal set;
        }

        public string iconUrl
        {
            get;
            internal set;
        }
    }

    public class AfreecaMgr : TSingleton<AfreecaMgr>, IDisposable
    {
        /// <summary>
        /// Null until InitMyAfreecaInfo runs; NotifyMyAfreecaChanged does nothing while it is null.
        /// </summary>
        private AfreecaInfo mMyInfo = null;

        /// <summary>
        /// 是否启用Afreeca
        /// </summary>
        public bool enabled { get; set; }

        /// <summary>
        /// 是否新账号
        /// </summary>
        public bool isNewAccount { get; internal set; }

        public event UnityAction<int> onChargeGiveChocolate;

        public AfreecaInfo myInfo
        {
            get { return mMyInfo; }
        }

        public string myAfreecaBJName
        {
            get
            {
                // Gives an empty string rather than null when no profile has been set.
                return myInfo == null ? string.Empty : myInfo.name;
            }
        }

        public void InitMyAfreecaInfo(string name, string iconUrl)
        {
            mMyInfo = new AfreecaInfo(name);
            mMyInfo.iconUrl = iconUrl;
        }

        /// <summary>
        /// With the same name, only the icon URL is refreshed and nothing is sent. A different name
        /// replaces the profile object and sends the new name to the server through
        /// S_AfreecaNotify.
        /// </summary>
        public void NotifyMyAfreecaChanged(string name, string iconUrl)
        {
            if (mMyInfo != null)
            {
                if (mMyInfo.name == name)
                {
                    if (mMyInfo.iconUrl != iconUrl)
                    {
                        mMyInfo.iconUrl = iconUrl;
                    }
                }
                else
                {
                    mMyInfo.name = name;
                    mMyInfo.iconUrl = iconUrl;
                    InitMyAfreecaInfo(name, iconUrl);
                    NetManager.GetInstance().SendToSeverMainProtcol((byte)MainProtocol.S_AfreecaNotify, name);
                }
            }
        }

        #region 咖啡豆数据

        private List<AfreecaChocolateData> mChocolateDataList = null;
        private bool mInitXml = false;
        /// <summary>
        /// The flag limits the XML read to once until Dispose resets it. The predicate accepts
        /// every entry, so the whole chocolate table is kept.
        /// </summary>
        private void InitXmlData()
        {
            if (mInitXml)
            {
                return;
            }
            mChocolateDataList = XmlDataManager.GetInstance().GetDataListByFunc<AfreecaChocolateData>(XmlFileName.Chocolate, (data) => 
            {
                return true;
            });

            mInitXml = true;
        }

        public bool HasChocolate(int Id)
        {
            if (!mInitXml)
            {
                InitXmlData();
            }

            // Returns false rather than throwing when the XML list could not be loaded.
            return (mChocolateDataList != null) && mChocolateDataList.Exists((data) => 
            {
                return data.ID == Id;
            });
        }

        public AfreecaChocolateData GetChocolateData(int Id)
        {
            if (!mInitXml)
            {
                InitXmlData();
            }

            if (mChocolateDataList != null)
            {
                return mChocolateDataList.Find((data) =>
                {
                    return data.ID == Id;
                });
            }

            return null;
        }

        public AfreecaChocolateData GetChocolateData(string productId, int channelId)
        {
            if (!mInitXml)
            {
                InitXmlData();
            }

            if (mChocolateDataList != null)
            {
                // Returns the first entry whose product ID and channel both match, or null.
                return mChocolateDataList.Find((data) =>
                {
                    return data.productID == productId && data.channelID == channelId;
                });
            }

            return null;
        }

        public int GetChocolateCount(int Id)
        {
            AfreecaChocolateData data = GetChocolateData(Id);
            if (data != null)
            {
                return data.chocolateCount;
            }

            // Unknown IDs yield 0 chocolates instead of null.
            return 0;
        }

        internal void OnNotifyAfreecaChocolate(int chargeId)
        {
            if (enabled)
            {
                // Subscribers only hear about charge IDs that exist in the chocolate table.
                if (HasChocolate(chargeId) && onChargeGiveChocolate != null)
                {
                    onChargeGiveChocolate(chargeId);
                }
            }
        }

        #endregion

        #region 玩家Afreeca信息缓存管理

        //Key:主播名字(为了兼容原官服系统，这里暂时使用服务器昵称)
        private Dictionary<string, AfreecaInfo> mAfreecaDict = new Dictionary<string, AfreecaInfo>();

        //查找玩家BJ信息
        public AfreecaInfo GetAfreecaInfo(string name, bool bCreate)
        {
            // With bCreate set, an unknown name gets an empty profile (no icon URL) that is stored
            // and returned, so later lookups return that same object; without it the result is
            // null. A null name throws from the dictionary.
            if (mAfreecaDict.ContainsKey(name))
            {
                return mAfreecaDict[name];
            }
            else if (bCreate)
            {
                mAfreecaDict.Add(name, new AfreecaInfo(name));
                return mAfreecaDict[name];
            }

            return null;
        }

        #endregion

        public void Dispose()
        {
            // mMyInfo and enabled are left untouched; only the name cache, the subscribers and the
            // XML-loaded flag are reset.
            mAfreecaDict.Clear();
            onChargeGiveChocolate = null;
            mInitXml = false;
        }
    }
}
