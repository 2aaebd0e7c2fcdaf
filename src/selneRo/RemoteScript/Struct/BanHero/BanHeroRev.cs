/*
 * Carries the hero-swap messages and team hero lists of the ban/select phase. The two swap senders
 * share one layout, a byte swap type followed by an int character ID. The three swap receivers
 * copy their fields into an stSwapHeroInfoParam and raise different UILogicManager events. Two of
 * them stop at ShowErrorMessage when the error code is nonzero. BanTeamHeroListRev fills the
 * static BanPlayerSelectInfo.mPlayerSelectHeroInfo map per character. BanHeroSwapRev reads the
 * dealing player's selected hero from BanSelHeroModel into
 * BanPlayerSelectInfo.mPlayerSelectHeroId.
 */
using System;
using System.Collections.Generic;
using selneRo.GameLogic.GameHallLogic.SelectHero;
using selneRo.GameLogic.UILogic;
using selneRo.Project.Assets.Scripts.LevelScript.LevelConfig;
using selneRo.Project.Assets.Scripts.RemoteScript;
using xGameUtility;

namespace selneRo.RemoteScript.Struct.BanHero
{
    class BanHeroSwapDealRev : AutoIReceriver<BanHeroSwapDealRev>, IReceriver
    {
        private int errorID;
        private byte swapType;
        private int applyCharId;











        public BanHeroSwapDealRev() { }

        public bool Read(BaseStructRev mRev)
        {
            try
            {
                // Wire order is int error, byte swap type, int applying character.
                errorID = mRev.ReadInt();
                swapType = mRev.ReadByte();
                applyCharId = mRev.ReadInt();
            }
            catch (Exception e)
            {
                ConnectProtocoolHelper.ReadError(this, e);
                return false;
            }

            return true;
        }

        public void Invoke()
        {
            // A nonzero error shows its message and raises no event.
            if (errorID != 0)
            {
                TSingleton<UILogicManager>.GetInstance().ShowErrorMessage(errorID);
                return;
            }
            // default() leaves dealCharID at 0, because this message carries only the applying
            // character.
            stSwapHeroInfoParam swapParam = default(stSwapHeroInfoParam);
            swapParam.swapType = swapType;
            swapParam.applyCharID = applyCharId;
            TSingleton<UILogicManager>.GetInstance().RaiseUIEvent(UILogicEventDefine.EUILogicEvent.UILogicEvent_NotifyDealSwapHeroResult, swapParam);
        }

        public bool ShouldInvoke()
        {
            return true;
        }
    }

    /// <summary>
    /// Request with an empty body, since Write adds nothing.
    /// </summary>
    class BanTeamHeroListSend : AutoISender<BanTeamHeroListSend>, ISender
    {


        public BanTeamHeroListSend() { }

        public bool Write(BaseStructSend send)
        {
            return true;
        }

        public bool Init(object[] datas)
        {
            return true;
        }

        public bool ShouldSend(object[] datas)
        {
            return true;
        }
    }

    /// <summary>
    /// Same wire layout as BanHeroSwapSend: a byte swap type, then an int character ID.
    /// </summary>
    class BanHeroSwapDealSend : AutoISender<BanHeroSwapDealSend>, ISender
    {
        private byte swapType;
        private int swapCharId;





        public BanHeroSwapDealSend() { }

        public bool Write(BaseStructSend send)
        {
            try
            {
                send.WriteByte(swapType);
                send.WriteInt(swapCharId);
            }
            catch (Exception e)
            {
                ConnectProtocoolHelper.WriteError(this, e);
                return false;
            }

            return true;
        }

        public bool Init(object[] datas)
        {
            if (datas.Length < 2)
            {
                return false;
            }

            // datas[0] must be a boxed byte and datas[1] a boxed int, or unboxing throws.
            swapType = (byte)datas[0];
            swapCharId = (int)datas[1];

            return true;
        }

        public bool ShouldSend(object[] datas)
        {
            return true;
        }
    }

    class BanHeroSwapNotifyRev : AutoIReceriver<BanHeroSwapNotifyRev>, IReceriver
    {
        private byte swapType;
        private int applyCharId;
        private int dealCharId;








        public BanHeroSwapNotifyRev() { }

        public bool Read(BaseStructRev mRev)
        {
            try
            {
                swapType = mRev.ReadByte();
                applyCharId = mRev.ReadInt();
                dealCharId = mRev.ReadInt();
            }
            catch (Exception e)
            {
                ConnectProtocoolHelper.ReadError(this, e);
                return false;
            }

            return true;
        }

        public void Invoke()
        {
            // This message has no error code, so the event is raised every time, carrying all
            // three decoded fields.
            stSwapHeroInfoParam swapParam = default(stSwapHeroInfoParam);
            swapParam.swapType = swapType;
            swapParam.applyCharID = applyCharId;
            swapParam.dealCharID = dealCharId;
            TSingleton<UILogicManager>.GetInstance().RaiseUIEvent(UILogicEventDefine.EUILogicEvent.UILogicEvent_NotifySwapHeroResult, swapParam);
        }

        public bool ShouldInvoke()
        {
            return true;
        }
    }

    class BanHeroSwapRev : AutoIReceriver<BanHeroSwapRev>, IReceriver
    {
        private int errorID;
        private byte swapType;
        private int dealCharId;








        public BanHeroSwapRev() { }

        public bool Read(BaseStructRev mRev)
        {
            try
            {
                errorID = mRev.ReadInt();
                swapType = mRev.ReadByte();
                dealCharId = mRev.ReadInt();
            }
            catch (Exception e)
            {
                ConnectProtocoolHelper.ReadError(this, e);
                return false;
            }

            return true;
        }

        public void Invoke()
        {
            if (errorID != 0)
            {
                TSingleton<UILogicManager>.GetInstance().ShowErrorMessage(errorID);
                return;
            }
            stSwapHeroInfoParam swapParam = default(stSwapHeroInfoParam);
            swapParam.swapType = swapType;
            swapParam.dealCharID = dealCharId;
            // Looks up the player named by dealCharId and stores that player's selected hero in
            // the static field before the event is raised, so the value is already set when the
            // event's handlers run.
            BanPlayerInfo dealPlayerInfo = TSingleton<BanSelHeroModel>.GetInstance().GetSelectInfo().GetPlayerInfo(dealCharId);
            BanPlayerSelectInfo.mPlayerSelectHeroId = dealPlayerInfo.SelectHeroID;
            TSingleton<UILogicManager>.GetInstance().RaiseUIEvent(UILogicEventDefine.EUILogicEvent.UILogicEvent_NotifyApplySwapHeroResult, swapParam);
        }

        public bool ShouldInvoke()
        {
            return true;
        }
    }

    class BanHeroSwapSend : AutoISender<BanHeroSwapSend>, ISender
    {
        private byte swapType;
        private int swapCharId;





        public BanHeroSwapSend() { }

        public bool Write(BaseStructSend send)
        {
            try
            {
                send.WriteByte(swapType);
                send.WriteInt(swapCharId);
            }
            catch (Exception e)
            {
                ConnectProtocoolHelper.WriteError(this, e);
                return false;
            }

            return true;
        }

        public bool Init(object[] datas)
        {
            if (datas.Length < 2)
            {
                return false;
            }

            // datas[0] must be a boxed byte and datas[1] a boxed int.
            swapType = (byte)datas[0];
            swapCharId = (int)datas[1];

            return true;
        }

        public bool ShouldSend(object[] datas)
        {
            return true;
        }
    }

    /// <summary>
    /// Decodes the per-character hero lists straight into a static map during Read. Invoke has
    /// nothing left to do.
    /// </summary>
    class BanTeamHeroListRev : AutoIReceriver<BanTeamHeroListRev>, IReceriver
    {
        public BanTeamHeroListRev() { }

        public bool Read(BaseStructRev mRev)
        {
            // The map is cleared before decoding, so a read that fails midway leaves only the
            // characters decoded before the failure.
            BanPlayerSelectInfo.mPlayerSelectHeroInfo.Clear();
            try
            {
                // The character count is a single byte. Each entry is an int character ID, a short
                // hero count, and then that many int hero IDs.
                int count = mRev.ReadByte();

                for (int i = 0; i < count; ++i)
                {
                    // Creates a new list for each character, so each map entry holds its own list.
                    List<int> heroList = new List<int>();
                    int charId = mRev.ReadInt();
                    int heroCount = mRev.ReadShort();
                    heroList.Clear();
                    for (int j = 0; j < heroCount; j++)
                    {
                        int heroId = mRev.ReadInt();
                        heroList.Add(heroId);
                    }
                    BanPlayerSelectInfo.mPlayerSelectHeroInfo.Add(charId, heroList);
                }
            }
            catch (Exception e)
            {
                ConnectProtocoolHelper.ReadError(this, e);
                return false;
            }

            return true;
        }

        public void Invoke()
        {
        }

        public bool ShouldInvoke()
        {
            return true;
        }
    }
}
