/*
 * Decodes a PvP kill notice from the server and forwards it to the PVP battle notice system. Read
 * takes the attacker id, two attacker bytes, the defender id, two defender bytes and a kill-type
 * byte in a fixed wire order. Invoke hands these values to OnServerNotifyBattleNoticeGod, and
 * ShouldInvoke always allows the call.
 */
using System;
using System.Net.Sockets;
using selneRo.Project.Assets.Scripts.RemoteScript;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using selneRo.Project.Assets.Scripts.LevelScript.LevelUtility;
using selneRo.Project.Assets.Scripts.LevelScript.LevelConfig;

using UnityEngine;
using selneRo.GameLogic.Others.BattleNoticeSystem;
using xGameUtility;





namespace selneRo.Generic.Assets.Scripts.RemoteScript.Struct.CombatRev
{
  class PvpSuperEquiperKillNoticeRev : AutoIReceriver<PvpSuperEquiperKillNoticeRev>
  {
      int _iAttackID;
      int _iDefID;
      int _iAttackTeamID;
     
      int _iDefendTeamID;
      int _iAttackSENum;
      int _iDefendSENum;
      byte _byKillType;

      public bool Read(BaseStructRev mRev)
      {
          try
          {
              // The wire order differs from the order the fields are declared in. Each side is an
              // int id followed by two single bytes, so reordering these reads would shift every
              // later value.
              _iAttackID = mRev.ReadInt();
              _iAttackSENum = mRev.ReadByte();
              _iAttackTeamID = mRev.ReadByte();
              _iDefID = mRev.ReadInt();
              _iDefendSENum = mRev.ReadByte();
              _iDefendTeamID = mRev.ReadByte();
              _byKillType = mRev.ReadByte();
                  
          }
          catch (System.Exception e)
          {
              ConnectProtocoolHelper.ReadError(this, e);
              return false;
          }
          return true;
      }

     

      public void Invoke()
      {
          BattleNoticePVP.GetInstance().OnServerNotifyBattleNoticeGod(_iAttackID, _iDefID, _iAttackTeamID, _iAttackSENum, _iDefendSENum, _byKillType);
      }

      public bool ShouldInvoke()
      {
          return true;
      }
  }
}
