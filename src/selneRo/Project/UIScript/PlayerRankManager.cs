using selneRo.DataManager.HonorData;

namespace selneRo.Project.UIScript
{
    /// <summary>
    /// Rank state shared by the rank screens: the honor value last shown, and the honor level the
    /// player holds now.
    /// </summary>
    public class PlayerRankManager
    {
        private static PlayerRankManager _instance;

        public static PlayerRankManager Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new PlayerRankManager();
                }
                return _instance;
            }
        }

        /// <summary>
        /// Reset to 0 at logout, so the next player's rank is not compared with this one's.
        /// </summary>
        public static int CurrentHonorValue { get; set; }

        public PlayerHonorData GetCurrentHonorData()
        {
            return PlayerRankPanel.GetPlayerHonorData();
        }
    }
}
