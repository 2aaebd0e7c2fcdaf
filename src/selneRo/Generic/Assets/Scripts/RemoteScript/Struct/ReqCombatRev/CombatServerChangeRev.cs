/*
 * Switches the combat connection between TCP and the other transport on the server's request. Read
 * takes one type byte, where 0 selects TCP and any other value selects the non-TCP mode, and
 * Invoke compares it with RemoteDataMgr.CombatTcp. Only when they differ does it flip CombatTcp,
 * set TryChangeCount to 3 and dispose the current combat server connection; a request that matches
 * the current mode changes nothing.
 */
using System;
using selneRo.Project.Assets.Scripts.RemoteScript;
using UnityEngine;
using selneRo.Project.Assets.Scripts.DataManager.Combat;
using xGameUtility;
using selneRo.RemoteScript.DataMgr;
using static selneRo.GameLogic.UILogic.UILogicEventDefine;
using selneRo.GameLogic.GameHallLogic.SelectHero;
using selneRo.GameLogic.UILogic;
using selneRo.GameLogic.UILogic.GameHallLogic;

namespace selneRo.Generic.Assets.Scripts.RemoteScript.Struct.ReqCombatRev
{
    //远程服务器切换
    class CombatServerChangeRev:AutoIReceriver<CombatServerChangeRev>
    {

        byte protocolType;
        #region IReceriver 成员

        public bool Read(BaseStructRev mRev)
        {
            try
            {
                protocolType = mRev.ReadByte();//服务器类型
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
            // Example: CombatTcp is false and a 0 arrives, so CombatTcp becomes true,
            // TryChangeCount becomes 3 and the connection is disposed.
            if (protocolType == 0)
            {
                if (TSingleton<RemoteDataMgr>.GetInstance().CombatTcp)//说明没有切服
                {//没有切换

                }
                else
                { 
                    TSingleton<RemoteDataMgr>.GetInstance().CombatTcp = true;
                    TSingleton<RemoteDataMgr>.GetInstance().TryChangeCount = 3;
                    TSingleton<RemoteManager>.GetInstance().DisposeCombatServer();
                }
            }
            else
            {
                // Any nonzero byte counts as the non-TCP request, so 1 and 2 behave the same here.
                if (TSingleton<RemoteDataMgr>.GetInstance().CombatTcp)//说明没有切服
                {
                    TSingleton<RemoteDataMgr>.GetInstance().CombatTcp = false;
                    TSingleton<RemoteDataMgr>.GetInstance().TryChangeCount = 3;
                    TSingleton<RemoteManager>.GetInstance().DisposeCombatServer();
                }
            }
  
        }

        public bool ShouldInvoke()
        {
            return true;
        }

        #endregion
    }
}
