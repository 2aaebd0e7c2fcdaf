using xGameUtility;

namespace selneRo.Project.Assets.Scripts.LevelScript.LevelUtility
{
    /// <summary>
    /// The count of a trigger tag changed.
    /// </summary>
    public class TagCountChangeArgs : TEventArgs<TagCountChangeArgs>, IClear
    {
        public int LastTagCount;
        public int CurrentTagCount;

        public TagCountChangeArgs() { }

        public void Clear()
        {
            LastTagCount = 0;
            CurrentTagCount = 0;
        }
    }
}
