/*
 * Plain data for one room. RoomListInfo compares RefreshTime with Time.time and drops entries that
 * are more than 360 seconds old.
 */
namespace selneRo.GameLogic.GameHallLogic.RoomSystem
{
    public class RoomInfo
    {
        public int RoomID { get; internal set; }
        public string RoomName { get; internal set; }
        public int HostID { get; internal set; }
        public int RoomMode { get; internal set; }
        public byte OBMode { get; internal set; }

        public bool NeedPassword { get; internal set; }
        public int CurrentPlayerNum { get; internal set; }
        public int CurrentOBNum { get; internal set; }

        public float RefreshTime { get; internal set; }

        public void Dispose()
        {
        }
    }
}
