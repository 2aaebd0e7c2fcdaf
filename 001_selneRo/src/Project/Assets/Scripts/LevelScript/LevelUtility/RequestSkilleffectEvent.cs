using xGameUtility;

namespace selneRo.Project.Assets.Scripts.LevelScript.LevelUtility
{
    public class RequestSkilleffectEvent : TEventArgs<RequestSkilleffectEvent>, IClear
    {
        public RequestSkilleffectEvent() { }

        public void Clear()
        {
        }
    }
}
