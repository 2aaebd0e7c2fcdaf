using xGameUtility;

namespace selneRo.Project.Assets.Scripts.LevelScript.LevelUtility
{
    public class TagCountChangeArgs : TEventArgs<TagCountChangeArgs>, IClear
    {
        public TagCountChangeArgs() { }

        public void Clear()
        {
        }
    }
}
