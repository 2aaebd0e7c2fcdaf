/*
 * Sends a request for an equipment rank range for one hero. Init copies four arguments into
 * fields, and Write emits them as a byte type followed by three ints: hero id, begin rank and end
 * rank. Init has to run before Write.
 */
using selneRo.Project.Assets.Scripts.RemoteScript;
using xGameUtility;
using selneRo.GameLogic.UILogic;

namespace selneRo.Generic.Assets.Scripts.RemoteScript.Struct.PowerSend
{
    class PrepareBattleEquitRankSend : ISender
    {
        private byte type;

        private int heroId;

        private int beginRank;

        private int endRank;

        public PrepareBattleEquitRankSend()
        { }

        public bool Write(BaseStructSend send)
        {
            send.WriteByte(type);
            send.WriteInt(heroId);
            send.WriteInt(beginRank);
            send.WriteInt(endRank);

            return true;
        }

        public bool ShouldSend(object[] datas)
        {
            return true;
        }

        public bool Init(object[] datas)
        {
            // Unboxing needs exact types: datas[0] must be a boxed byte and the rest boxed ints,
            // or an InvalidCastException escapes. No length or type check comes first.
            type = (byte)datas[0];
            heroId = (int)datas[1];
            beginRank = (int)datas[2];
            endRank = (int)datas[3];

            return true;
        }
    }
}
