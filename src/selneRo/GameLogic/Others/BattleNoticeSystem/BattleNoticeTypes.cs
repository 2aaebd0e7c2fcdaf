/*
 * Declares integer-valued enums used to tag battle notices: kill kinds, notice categories,
 * idle-connection events, boss events and notice IDs, with no logic of their own.
 */
using UnityEngine;
using selneRo.Project.Assets.Scripts.Utility;
    namespace selneRo.GameLogic.Others.BattleNoticeSystem
    {
      public enum KillType
      {
          KT_First_Blood = 0,
          KT_Nomal_Kill = 1,
          KT_Double_Kill = 2,
          KT_Triple_Kill = 3,
          KT_Ultra_Kill = 4,
          KT_Rampage = 5,
          KT_Killing_Spree = 6,
          KT_Dominating = 7,
          KT_Mega_Kill = 8,
          KT_Unstoppable = 9,
          KT_Wicked_Sick = 10,
          KT_M_M_Monster_Kill = 11,
          KT_God_Like = 12,
          KT_Holy_Shit = 13,
          KT_ShutDown = 14,
          KT_Aced = 15,
          /// <summary>
          /// Values jump from 15 to 100, so these three sit apart from the kill entries, and an int
          /// from 16 to 99 cast to KillType names no member.
          /// </summary>
          KT_BuySE = 100,

          KT_GetSE = 101,

          KT_DropSE = 102


      }

      /// <summary>
      /// /战报系统 类型
      /// </summary>
      public enum BattleNoticeTypeDefine
      {
          /// <summary>
          /// Normal is 0, so an unassigned BattleNoticeTypeDefine field defaults to it.
          /// </summary>
          Normal = 0,

          Kill = 1,

          God = 2,

          Other = 3


      }

      public enum CombatIdleNoticeType
      {
          /// <summary>
          /// Numbering starts at 1, so default(CombatIdleNoticeType), which is 0, matches no
          /// member.
          /// </summary>
          Reconnect =  1,

          OffLine = 2,

          Server_Kick = 3,
      }
      /// <summary>
      /// Values also start at 1 here, so a zero default names no boss event.
      /// </summary>
      public enum  CombatBossType
      {
          InvisibleBoss = 1,      //隐身BOSS 出生

          AccelerateBoss = 2,      //加速BOSS 出生  

          LittleDragon = 3,    //小神龙 出生    

          BigDragon = 4,      //大神龙 出生    

          BossDropGodEquip = 5,     //boss 掉落神装    

          BroadDropGodEquip = 6,   //技能杀死，广场搜索掉落    

          DropGodEquip = 7,  //神装掉落

          GodBossWarning = 8,  //血色大陆倒计时
      
      }

      public enum BattleNoticeIDDefine
      {
          GodBossBorn = 0,      //神BOSS 出生

          GodBossDead = 1,       //神BOSS 死亡  
       
      }
  }
