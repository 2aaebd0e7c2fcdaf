/*
 * Holds one hero's recommended attribute id and percent flag for each of four colours, read in
 * order from ServerConfigManager's flat field list.
 */
using selneRo.GameLogic.Helper;

namespace selneRo.GameLogic.Others.Config
{
    public class GemRecommendConfigData : ServerConfigData
    {

        public GemRecommendConfigData()
        {

        }

        public int heroID
        {
            get;
            private set;
        }

        public int redAttrID
        {
            get;
            private set;
        }

        public bool redIsPercent
        {
            get;
            private set;
        }

        public int blueAttrID
        {
            get;
            private set;
        }

        public bool blueIsPercent
        {
            get;
            private set;
        }

        public int greenAttrID
        {
            get;
            private set;
        }

        public bool greenIsPercent
        {
            get;
            private set;
        }

        public int pupleAttrID
        {
            get;
            private set;
        }

        public bool pupleIsPercent
        {
            get;
            private set;
        }

        public override void Read(ServerConfigArgs config)
        {
            base.Read(config);

            // The first value is the row count ServerConfigManager puts in front, and it is
            // dropped; the second is the config type, which also becomes heroID. Example: list 1,
            // 205, 12, 1, 13, 0, 14, 1, 15, 0 gives heroID 205, red 12 as percent and blue 13 not
            // percent.
            int type = config.ReadInt();
            this.type = config.ReadInt();
            heroID = this.type;

            redAttrID = config.ReadInt();
            // Only 1 counts as percent. Ten values are read in all, and ReadInt throws if the list
            // is shorter.
            redIsPercent = config.ReadInt() == 1;

            blueAttrID = config.ReadInt();
            blueIsPercent = config.ReadInt() == 1;

            greenAttrID = config.ReadInt();
            greenIsPercent = config.ReadInt() == 1;

            pupleAttrID = config.ReadInt();
            pupleIsPercent = config.ReadInt() == 1;
        }
    }

}
