/*
 * Event args that carry an actor's previous and current visible mask values. Clear resets both to
 * 0, so a reused instance holds no old values.
 */
using xGameUtility;

namespace selneRo.Project.Assets.Scripts.LevelScript.LevelUtility
{
    /// <summary>
    /// The visible mask of an actor changed.
    /// </summary>
    public class VisibleChangeEvent : TEventArgs<VisibleChangeEvent>, IClear
    {
        public int LastVisbleMaskValue;
        public int CurVisbleMaskValue;

        public VisibleChangeEvent() { }

        public void Clear()
        {
            LastVisbleMaskValue = 0;
            CurVisbleMaskValue = 0;
        }
    }
}
