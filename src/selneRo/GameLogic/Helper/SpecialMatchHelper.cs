/*
 * Reports whether the current combat runs in the free 5v5 PVP remote mode, and keeps a static list
 * of gem pages built from the special inscription table. InitSpcialInscriptionList rebuilds that
 * list in place, so a reference taken from SpcialInscriptionList sees the new contents. The list
 * stays empty until the first call.
 */
using System.Collections.Generic;
using xGameUtility;
using selneRo.GameLogic.Others;
using selneRo.GameLogic.Others.GemSystem;
using static selneRo.GameLogic.Others.SpcialInscriptionData;
using selneRo.Project.Assets.Scripts.DataManager.Combat;

namespace selneRo.GameLogic.Helper
{
    /// <summary>
    /// 特殊铭文辅助类
    /// </summary>
    public class SpecialMatchHelper
    {
        /// <summary>
        /// 是否处于特殊模式
        /// </summary>
        public static bool SpcialMatch
        {
            get
            {
                bool result = false;
              
                // Read fresh from CombatDataRemoteManager on each access; nothing is cached.
                result = (TSingleton<CombatDataRemoteManager>.GetInstance().RemoteMode == RemoteCombatMode.PVP_5v5_FREE);
                
                return result;
            }
        }

        static List<GemPageInfo> mSpcialInscriptionList = new List<GemPageInfo>(); // 特殊铭文列表
        public static List<GemPageInfo> SpcialInscriptionList { get { return mSpcialInscriptionList; } }

        /// <summary>
        ///  初始化特殊铭文列表
        /// </summary>
        public static void InitSpcialInscriptionList()
        {
            // Clearing first keeps repeated initialisation from duplicating pages.
            mSpcialInscriptionList.Clear();
            // Pages follow revertList's index order; each one takes the param's ID and is renamed
            // to its InscriptionName.
            List<SpcialInscriptionParam> allSpcialInscriptionList = TSingleton<SpcialInscriptionMananger>.GetInstance().allSpcialInscriptionList.revertList;
            for (int i = 0; i < allSpcialInscriptionList.Count; ++i)
            {
                GemPageInfo gemPageInfo;
                SpcialInscriptionParam param = allSpcialInscriptionList[i];
                gemPageInfo = new GemPageInfo(param.ID);
                gemPageInfo.ModifyName(allSpcialInscriptionList[i].InscriptionName);
                mSpcialInscriptionList.Add(gemPageInfo);
            }
        }
    }
}
