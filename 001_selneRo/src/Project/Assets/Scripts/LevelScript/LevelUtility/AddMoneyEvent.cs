using xGameUtility;

namespace selneRo.Project.Assets.Scripts.LevelScript.LevelUtility
{
    public class AddMoneyEvent : TEventArgs<AddMoneyEvent>, IClear
    {
        public AddMoneyEvent() { }

        public void Clear()
        {
        }
    }
}
