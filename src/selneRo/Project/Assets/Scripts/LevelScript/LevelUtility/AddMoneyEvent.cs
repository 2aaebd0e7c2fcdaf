using xGameUtility;

namespace selneRo.Project.Assets.Scripts.LevelScript.LevelUtility
{
    /// <summary>
    /// Gold gained by an actor, with the actor it came from.
    /// </summary>
    public class AddMoneyEvent : TEventArgs<AddMoneyEvent>, IClear
    {
        public int Add_num;
        public int Add_source;

        public AddMoneyEvent() { }

        public void Clear()
        {
            Add_num = 0;
            Add_source = 0;
        }
    }
}
