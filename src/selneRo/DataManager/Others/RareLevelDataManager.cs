/*
 * Gives singleton access to the rare level icon table. The first DataProcessor read builds an
 * XmlDataProcessor, which loads the file at once, and later reads reuse that processor.
 */
using System;
using xGameUtility;

namespace selneRo.DataManager.Others
{
    /// <summary>
    /// 稀有度图标配置文件管理器
    /// </summary>
    public class RareLevelDataManager : TSingleton<RareLevelDataManager>, IDisposable
    {
        private XmlDataProcessor mDataProcessor;

        public XmlDataProcessor DataProcessor
        {
            get
            {
                if (mDataProcessor == null)
                {
                    mDataProcessor = new XmlDataProcessor(XmlFileName2.RareLevelIcon);
                }
                return mDataProcessor;
            }
        }

        /// <summary>
        /// Leaves the processor and its loaded rows in place.
        /// </summary>
        public void Dispose()
        {
            
        }
    }
}
