/*
 * Store singleton that creates its recommended-store manager on first access and disposes it only
 * if it was created.
 */
using xGameUtility;
namespace selneRo.GameLogic.Store {
    public class StoreSystem : TSingleton<StoreSystem>, System.IDisposable {
        RecommendStoreMgr mRecommendStoreMgr;
        public RecommendStoreMgr recommendStoreMgr {
            get {
                if (mRecommendStoreMgr == null) {
                    mRecommendStoreMgr = new RecommendStoreMgr();
                }
                return mRecommendStoreMgr;
            }
        }

        /// <summary>
        /// Disposes the manager but keeps the reference.
        /// </summary>
        public void Dispose() {
            if (mRecommendStoreMgr != null) {
                mRecommendStoreMgr.Dispose();
            }
        }
    }
}
