/*
 * Reads the lucky-store cash-back settings from a server config stream into a list of
 * price-to-item rebate entries, after the base class has read its shared fields.
 */
namespace selneRo.GameLogic.Others.Config.Struct
{
    using System.Collections.Generic;

    /// <summary>
    /// 幸运商店返现活动
    /// </summary>
    public class StoreLuckyRevertMoneyConfigData : ServerConfigData
    {
        public List<LuckyRevertParam> revertList = new List<LuckyRevertParam>();

        public override void Read(ServerConfigArgs config)
        {
            base.Read(config);

            // Cleared first so that reading the same object again replaces the entries instead of
            // appending to them.
            revertList.Clear();
            // Entry count prefix; zero or a negative value leaves the list empty. Each entry then
            // takes four ints from the stream.
            int len = config.ReadInt();
            for (int i = 0; i < len; ++i)
            {
                int revertId = config.ReadInt();
                LuckyRevertParam param = new LuckyRevertParam();
                param.price = config.ReadInt();
                param.revertItemID = config.ReadInt();
                param.revertItemCount = config.ReadInt();
                revertList.Add(param);
            }
        }

        public struct LuckyRevertParam
        {
            /// <summary>
            /// 价格
            /// </summary>
            public int price;
            /// <summary>
            /// 返现道具ID
            /// </summary>
            public int revertItemID;
            /// <summary>
            /// 返回道具数量(多少钱返回多少点券)
            /// </summary>
            public int revertItemCount;
        }
    }
}
