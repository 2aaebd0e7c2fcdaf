/*
 * Builds a league talent reset request from three caller arguments: cost type, hero id and a list
 * of talent ids. Write emits two ints, a short count, and then one int per id.
 */
using System;
using System.Collections.Generic;
using selneRo.Project.Assets.Scripts.RemoteScript;
using xGameUtility;

namespace selneRo.RemoteScript.Struct.Talent.Send
{
    class ReqLeagueResetTalentSend : ISender
    {
        private int mCostType;
        private int mHeroId;
        private List<int> talentList;
        public bool Write(BaseStructSend send)
        {
            try
            {
                send.WriteInt(mCostType);
                send.WriteInt(mHeroId);

                // A null list is written as a count of zero with no ids, so Init may be given null
                // as the third argument.
                short talentCount = 0;
                if (talentList != null)
                {
                    talentCount = (short)talentList.Count;
                }
                send.WriteShort(talentCount);
                for (short i = 0; i < talentCount; i++)
                {
                    send.WriteInt(talentList[i]);
                }
            }
            catch (Exception e)
            {
                ConnectProtocoolHelper.WriteError(this, e);
                return false;
            }
            return true;
        }

        public bool ShouldSend(object[] datas)
        {
            return true;
        }

        public bool Init(object[] datas)
        {
            // Fewer than three arguments makes Init fail. The first two arguments must be boxed
            // ints, or the unboxing casts throw.
            if (datas == null || datas.Length < 3)
            {
                return false;
            }
            mCostType = (int)datas[0];
            mHeroId = (int)datas[1];

            talentList = (List<int>)datas[2];
            return true;
        }
    }
}
