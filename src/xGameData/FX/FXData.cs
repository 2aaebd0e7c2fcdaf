namespace xGameData.FX
{
    /// <summary>
    /// One effect of the effect table (configs/FXData): the view it loads, where it binds, its
    /// scale in percent and how long it plays (negative: it loops until removed).
    /// </summary>
    public class FXData
    {
        /// <summary>
        /// Effect detail levels the player can choose.
        /// </summary>
        public enum FXBadd
        {
            LOW = 0,
            GOOD = 1,
            PREFECT = 2,
            Lv4 = 3,
        }

        public int ID { get; set; }
        public string ResPath { get; set; }
        public string BindNodeName { get; set; }
        public float PlayTime { get; set; }
        public int Scale { get; set; }
        // Whether the effect ends when the action that played it is cancelled.
        public bool iSCanacel { get; set; }

        public FXData()
        {
            ResPath = string.Empty;
            BindNodeName = string.Empty;
            Scale = 100;
        }
    }
}
