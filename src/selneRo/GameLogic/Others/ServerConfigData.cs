/*
 * SpcialInscriptionMananger is a singleton that loads config entry 11 from ServerConfigManager as
 * SpcialInscriptionData, both at construction and on ReInit, and exposes it through a read-only
 * property. Dispose only drops the reference. SpcialInscriptionData fills its list from a
 * ServerConfigArgs stream: after the base fields it reads a count, then that many records, each an
 * int that is read and dropped, an ID and a name.
 */
using selneRo.GameLogic.Others.Config;
using System.Collections.Generic;
using System;
using xGameUtility;

namespace selneRo.GameLogic.Others
{
    public class SpcialInscriptionMananger : xGameUtility.TSingleton<SpcialInscriptionMananger>, IDisposable
    {
        SpcialInscriptionData mDataList;

        public SpcialInscriptionMananger()
        {
            InitData();
        }

        public SpcialInscriptionData allSpcialInscriptionList
        {
            get { return mDataList; }
        }

        /// <summary>
        /// 重新初始化
        /// </summary>
        public void ReInit()
        {
            mDataList = null;

            InitData();
        }

        private void InitData()
        {
            // Stores whatever ServerConfigManager holds for key 11. ReInit calls this again after
            // clearing the field.
            mDataList = TSingleton<ServerConfigManager>.GetInstance().GetConfigData<SpcialInscriptionData>(11);
        }

        public void Dispose()
        {
            mDataList = null;
        }

    }

    public class SpcialInscriptionData : ServerConfigData
    {
        public List<SpcialInscriptionParam> revertList = new List<SpcialInscriptionParam>();

        public SpcialInscriptionData()
            : base()
        {
        }

        public override void Read(ServerConfigArgs config)
        {
            base.Read(config);
            // Clearing first makes a repeated Read replace the list rather than append to it.
            revertList.Clear();
            int count = config.ReadInt();
            for (int i = 0; i < count; i++)
            {
                // Read only to advance the stream. The read order must match the data layout or
                // every later field shifts.
                int ess = config.ReadInt();
                SpcialInscriptionParam revertData = new SpcialInscriptionParam();
                revertData.ID = config.ReadInt();
                revertData.InscriptionName = config.ReadString();

                revertList.Add(revertData);
            }

        }

        public struct SpcialInscriptionParam
        {
            public int ID;
            public string InscriptionName;
        }
    }

}
