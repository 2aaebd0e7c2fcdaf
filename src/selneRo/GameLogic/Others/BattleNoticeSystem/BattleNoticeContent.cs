/*
 * Carries one battle notice as event data from BattleNoticeMgr to the UI event handlers. Each
 * constructor fills the fields it is given, sets most identifiers it is not given to -1 and sets
 * defineID to None. The DefineID constructor is the exception: it marks the notice as type Other
 * with empty text. Constructors that take a notice ID but no text get the text through
 * BattleNoticeMgr.GetNoticeDescByID, so an ID of 0 or below, or one with no table row, leaves
 * content empty. The string overloads keep the given text instead.
 */
using System;
using UnityEngine;


namespace selneRo.GameLogic.Others.BattleNoticeSystem
{
    public class BattleNoticeContent : EventArgs
    {
        public BattleNoticeDefine.TypeDefine        type;
        public int                                  noticeID;
        public BattleNoticeDefine.DefineID          defineID;
        public int                                  attackID;
        /// <summary>
        /// The attacker's team. Constructors that receive an attacker but no team read it from
        /// DynamicCharactorMgr.
        /// </summary>
        public int                                  attackTeamID;
        public int                                  defendID;
        public string                               content;
        /// <summary>
        /// attackSENum and defendSENum are set only by the seven-argument constructor. Every other
        /// constructor leaves them at 0.
        /// </summary>
        public int                                  attackSENum;
        public int                                  defendSENum;

        public BattleNoticeContent(int noticeId)
        {
            noticeID = noticeId;
      
            content = xGameUtility.TSingleton<BattleNoticeMgr>.GetInstance().GetNoticeDescByID(noticeId);
        
            attackID = -1;
            defendID = -1;
            attackTeamID = -1;
            defineID = BattleNoticeDefine.DefineID.None;
            type = BattleNoticeDefine.TypeDefine.Normal;
        }

        /// <summary>
        /// A free-text notice. Because noticeID stays -1, no table lookup happens and the given
        /// string is kept as content.
        /// </summary>
        public BattleNoticeContent(string content)
        {
            this.content = content;
            type = BattleNoticeDefine.TypeDefine.Normal;
            noticeID = -1;
            attackID = -1;
            defendID = -1;
            defineID = BattleNoticeDefine.DefineID.None;
            attackTeamID = -1;
        }

        /// <summary>
        /// A server-defined notice. The DefineID alone identifies it, with empty content and type
        /// Other.
        /// </summary>
        public BattleNoticeContent(BattleNoticeDefine.DefineID id)
        {
            defineID = id;
            noticeID = -1;
            attackID = -1;
            defendID = -1;
            attackTeamID = -1;
            content = string.Empty;
            type = BattleNoticeDefine.TypeDefine.Other;
        }

        public BattleNoticeContent(BattleNoticeDefine.TypeDefine type, int noticeId)
        {
            noticeID = noticeId;
           
            content = xGameUtility.TSingleton<BattleNoticeMgr>.GetInstance().GetNoticeDescByID(noticeId);
           
            attackID = -1;
            defendID = -1;
            attackTeamID = -1;
            defineID = BattleNoticeDefine.DefineID.None;
            this.type = type;
        }

        /// <summary>
        /// attackTeamID is taken from the attacker's character. When FindCharactor returns null, it
        /// is never assigned and keeps the int default of 0, not -1.
        /// </summary>
        public BattleNoticeContent(BattleNoticeDefine.TypeDefine type, int noticeId, int attackId, int defendId)
        {
            noticeID = noticeId;
            attackID = attackId;
            defendID = defendId;
          
            content = xGameUtility.TSingleton<BattleNoticeMgr>.GetInstance().GetNoticeDescByID(noticeId);
           
            this.type = type;

            var info = selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor.DynamicCharactorMgr.GetInstance().FindCharactor(attackId);
            if (info != null)
            {
                attackTeamID = info.TeamID;
            }
            defineID = BattleNoticeDefine.DefineID.None;
        }

        /// <summary>
        /// Same as the previous overload, but the caller's text replaces the table lookup. The team
        /// still comes from the attacker's character.
        /// </summary>
        public BattleNoticeContent(BattleNoticeDefine.TypeDefine type, int noticeId, int attackId, int defendId, string content)
        {
            noticeID = noticeId;
            attackID = attackId;
            defendID = defendId;
            this.content = content;
            this.type = type;

            var info = selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor.DynamicCharactorMgr.GetInstance().FindCharactor(attackId);
            if (info != null)
            {
                attackTeamID = info.TeamID;
            }
            defineID = BattleNoticeDefine.DefineID.None;
        }

        /// <summary>
        /// The caller supplies the team, so no character lookup happens here.
        /// </summary>
        public BattleNoticeContent(BattleNoticeDefine.TypeDefine type, int noticeId, int attackId, int defendId, int attackTeamId)
        {
            noticeID = noticeId;
            attackID = attackId;
            defendID = defendId;
            
            content = xGameUtility.TSingleton<BattleNoticeMgr>.GetInstance().GetNoticeDescByID(noticeId);
            
            this.type = type;
            attackTeamID = attackTeamId;
            defineID = BattleNoticeDefine.DefineID.None;
        }

        public BattleNoticeContent(BattleNoticeDefine.TypeDefine type, int noticeId, int attackId, int defendId, int attackTeamId, string content)
        {
            noticeID = noticeId;
            attackID = attackId;
            defendID = defendId;
            this.content = content;
            this.type = type;
            attackTeamID = attackTeamId;
            defineID = BattleNoticeDefine.DefineID.None;
        }

        /// <summary>
        /// defineID is not assigned here and keeps the enum default, which is None, the first
        /// member.
        /// </summary>
        public BattleNoticeContent(BattleNoticeDefine.TypeDefine type, int noticeId, int attackId, int defendId, int attackTeamId, int attackSENum, int defendSENum)
        {
            this.type = type;

            noticeID = noticeId;
            attackID = attackId;
            defendID = defendId;
            attackTeamID = attackTeamId;
           
            content = xGameUtility.TSingleton<BattleNoticeMgr>.GetInstance().GetNoticeDescByID(noticeId);

            this.attackSENum = attackSENum;
            this.defendSENum = defendSENum;
        }
    }
}
