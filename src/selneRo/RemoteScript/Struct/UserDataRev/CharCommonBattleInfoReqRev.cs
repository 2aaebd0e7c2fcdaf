/*
 * Reads a fixed sequence of six statistic blocks for a character into six NewCharBattleInfo
 * objects held by this instance, then Invoke passes all six to CharInfoSystem in a single call.
 * The message carries no count or length fields, so every block is read unconditionally and its
 * position in the stream comes only from the blocks before it. Read overwrites the objects in
 * place rather than building new ones, and ShouldInvoke returns true regardless of what was
 * decoded.
 */
using System;
using selneRo.Project.Assets.Scripts.RemoteScript;
using selneRo.GameLogic.UILogic;
using selneRo.GameLogic.Others.CharactorInfoSystem;
using xGameUtility;
using static selneRo.GameLogic.UILogic.UILogicEventDefine;

namespace selneRo.RemoteScript.Struct.UserDataRev
{
    /// <summary>
    /// Decodes six statistic blocks in fixed order: normal all-time, normal recent, 3v3 ranked
    /// all-time and recent, then 5v5 ranked all-time and recent.
    /// </summary>
    class CharCommonBattleInfoReqRev : AutoIReceriver<CharCommonBattleInfoReqRev>
    {
        /// <summary>
        /// The six objects are reused across messages, so receivers of a previous notice see them
        /// overwritten.
        /// </summary>
        private NewCharBattleInfo commonAllCharBattleInfo= new NewCharBattleInfo();
        /// <summary>
        /// Filled second; its fields are read only after all thirteen fields of the all-time block.
        /// </summary>
        private NewCharBattleInfo commoncCurrent20CharBattleInfo = new NewCharBattleInfo();

        /// <summary>
        /// The ranked pairs repeat the normal pair's pattern of an all-time block followed by a
        /// recent block.
        /// </summary>
        private NewCharBattleInfo rank3V3AllCharBattleInfo =  new NewCharBattleInfo();
        private NewCharBattleInfo rank3V3Current20CharBattleInfo = new NewCharBattleInfo();

        /// <summary>
        /// Under four-byte sizes the two 5v5 blocks take bytes 208 to 311 of what this Read
        /// consumes.
        /// </summary>
        private NewCharBattleInfo rank5V5AllCharBattleInfo = new NewCharBattleInfo();
        private NewCharBattleInfo rank5V5Current20CharBattleInfo = new NewCharBattleInfo();

        public bool Read(BaseStructRev mRev)
        {
            try
            {
                // Each block is nine floats then four ints, 52 bytes if floats and ints are four
                // bytes each, 312 bytes for all six; any field change must match the server on
                // every block.
                commonAllCharBattleInfo.Generalist = mRev.ReadFloat();
                // Reads go strictly in field order; swapping any two here would put each value in
                // the wrong property with no error raised.
                commonAllCharBattleInfo.OutPut = mRev.ReadFloat();
                commonAllCharBattleInfo.Live = mRev.ReadFloat();
                commonAllCharBattleInfo.Tower = mRev.ReadFloat();
                commonAllCharBattleInfo.Money = mRev.ReadFloat();
                // KDA arrives as a ready float and is not derived from the kill or death fields
                // here.
                commonAllCharBattleInfo.KDA = mRev.ReadFloat();
                commonAllCharBattleInfo.EyeCount = mRev.ReadFloat();
                commonAllCharBattleInfo.MonsterCount = mRev.ReadFloat();
                commonAllCharBattleInfo.TowerCount = mRev.ReadFloat();
                // The ints start after the ninth float, at byte 36 of the block under four-byte
                // sizes: 9 × 4 = 36.
                commonAllCharBattleInfo.PenTaKill = mRev.ReadInt();
                commonAllCharBattleInfo.TrebleKill = mRev.ReadInt();
                commonAllCharBattleInfo.FirstBlood = mRev.ReadInt();
                commonAllCharBattleInfo.BigDragonCount = mRev.ReadInt();

                // Same layout as the previous block; the server writes the blocks in this exact
                // order.
                commoncCurrent20CharBattleInfo.Generalist = mRev.ReadFloat();
                // With four-byte fields this OutPut value is at byte 56: the block start at 52
                // plus one float.
                commoncCurrent20CharBattleInfo.OutPut = mRev.ReadFloat();
                commoncCurrent20CharBattleInfo.Live = mRev.ReadFloat();
                commoncCurrent20CharBattleInfo.Tower = mRev.ReadFloat();
                commoncCurrent20CharBattleInfo.Money = mRev.ReadFloat();
                commoncCurrent20CharBattleInfo.KDA = mRev.ReadFloat();
                commoncCurrent20CharBattleInfo.EyeCount = mRev.ReadFloat();
                commoncCurrent20CharBattleInfo.MonsterCount = mRev.ReadFloat();
                commoncCurrent20CharBattleInfo.TowerCount = mRev.ReadFloat();
                // PenTaKill is again the tenth field, so here it sits at byte 52 + 36 = 88.
                commoncCurrent20CharBattleInfo.PenTaKill = mRev.ReadInt();
                commoncCurrent20CharBattleInfo.TrebleKill = mRev.ReadInt();
                commoncCurrent20CharBattleInfo.FirstBlood = mRev.ReadInt();
                commoncCurrent20CharBattleInfo.BigDragonCount = mRev.ReadInt();

                // Ranked 3v3 blocks start here, after both normal blocks.
                rank3V3AllCharBattleInfo.Generalist = mRev.ReadFloat();
                // The third block began at byte 104, after two 52-byte blocks, so this OutPut is
                // at byte 108.
                rank3V3AllCharBattleInfo.OutPut = mRev.ReadFloat();
                rank3V3AllCharBattleInfo.Live = mRev.ReadFloat();
                rank3V3AllCharBattleInfo.Tower = mRev.ReadFloat();
                rank3V3AllCharBattleInfo.Money = mRev.ReadFloat();
                rank3V3AllCharBattleInfo.KDA = mRev.ReadFloat();
                rank3V3AllCharBattleInfo.EyeCount = mRev.ReadFloat();
                rank3V3AllCharBattleInfo.MonsterCount = mRev.ReadFloat();
                rank3V3AllCharBattleInfo.TowerCount = mRev.ReadFloat();
                rank3V3AllCharBattleInfo.PenTaKill = mRev.ReadInt();
                rank3V3AllCharBattleInfo.TrebleKill = mRev.ReadInt();
                rank3V3AllCharBattleInfo.FirstBlood = mRev.ReadInt();
                rank3V3AllCharBattleInfo.BigDragonCount = mRev.ReadInt();

                // The fourth block starts at byte 156, which is 3 × 52.
                rank3V3Current20CharBattleInfo.Generalist = mRev.ReadFloat();
                rank3V3Current20CharBattleInfo.OutPut = mRev.ReadFloat();
                rank3V3Current20CharBattleInfo.Live = mRev.ReadFloat();
                rank3V3Current20CharBattleInfo.Tower = mRev.ReadFloat();
                rank3V3Current20CharBattleInfo.Money = mRev.ReadFloat();
                rank3V3Current20CharBattleInfo.KDA = mRev.ReadFloat();
                rank3V3Current20CharBattleInfo.EyeCount = mRev.ReadFloat();
                rank3V3Current20CharBattleInfo.MonsterCount = mRev.ReadFloat();
                rank3V3Current20CharBattleInfo.TowerCount = mRev.ReadFloat();
                rank3V3Current20CharBattleInfo.PenTaKill = mRev.ReadInt();
                rank3V3Current20CharBattleInfo.TrebleKill = mRev.ReadInt();
                rank3V3Current20CharBattleInfo.FirstBlood = mRev.ReadInt();
                rank3V3Current20CharBattleInfo.BigDragonCount = mRev.ReadInt();

                // Ranked 5v5 blocks come last.
                rank5V5AllCharBattleInfo.Generalist = mRev.ReadFloat();
                // The fifth block began at byte 208, which is 4 × 52.
                rank5V5AllCharBattleInfo.OutPut = mRev.ReadFloat();
                rank5V5AllCharBattleInfo.Live = mRev.ReadFloat();
                rank5V5AllCharBattleInfo.Tower = mRev.ReadFloat();
                rank5V5AllCharBattleInfo.Money = mRev.ReadFloat();
                rank5V5AllCharBattleInfo.KDA = mRev.ReadFloat();
                rank5V5AllCharBattleInfo.EyeCount = mRev.ReadFloat();
                rank5V5AllCharBattleInfo.MonsterCount = mRev.ReadFloat();
                rank5V5AllCharBattleInfo.TowerCount = mRev.ReadFloat();
                rank5V5AllCharBattleInfo.PenTaKill = mRev.ReadInt();
                rank5V5AllCharBattleInfo.TrebleKill = mRev.ReadInt();
                rank5V5AllCharBattleInfo.FirstBlood = mRev.ReadInt();
                rank5V5AllCharBattleInfo.BigDragonCount = mRev.ReadInt();

                // The last block starts at byte 260; its final int ends the read at byte 312, and
                // any bytes after that are not consumed here.
                rank5V5Current20CharBattleInfo.Generalist = mRev.ReadFloat();
                rank5V5Current20CharBattleInfo.OutPut = mRev.ReadFloat();
                rank5V5Current20CharBattleInfo.Live = mRev.ReadFloat();
                rank5V5Current20CharBattleInfo.Tower = mRev.ReadFloat();
                rank5V5Current20CharBattleInfo.Money = mRev.ReadFloat();
                rank5V5Current20CharBattleInfo.KDA = mRev.ReadFloat();
                rank5V5Current20CharBattleInfo.EyeCount = mRev.ReadFloat();
                rank5V5Current20CharBattleInfo.MonsterCount = mRev.ReadFloat();
                rank5V5Current20CharBattleInfo.TowerCount = mRev.ReadFloat();
                rank5V5Current20CharBattleInfo.PenTaKill = mRev.ReadInt();
                rank5V5Current20CharBattleInfo.TrebleKill = mRev.ReadInt();
                rank5V5Current20CharBattleInfo.FirstBlood = mRev.ReadInt();
                rank5V5Current20CharBattleInfo.BigDragonCount = mRev.ReadInt();
            }
            catch (Exception e)
            {
                // Any ReadFloat or ReadInt failure lands here: blocks already filled keep this
                // message's values, later ones keep the previous message's, and false is returned.
                ConnectProtocoolHelper.ReadError(this, e);
                return false;
            }
            return true;
        }

        public void Invoke()
        {
            // Argument order must match the read order above.
            TSingleton<CharInfoSystem>.GetInstance().OnServerNotifyNewBattleInfo(
                commonAllCharBattleInfo, commoncCurrent20CharBattleInfo, rank3V3AllCharBattleInfo,
                rank3V3Current20CharBattleInfo, rank5V5AllCharBattleInfo, rank5V5Current20CharBattleInfo);
        }

        /// <summary>
        /// No decoded value gates Invoke.
        /// </summary>
        public bool ShouldInvoke()
        {
            return true;
        }
    }
}
