/*
 * Holds one command string with its value string; the parameterless constructor leaves both null.
 */
namespace selneRo.Project.Assets.Scripts.RemoteScript
{
    public class GroupMsg_t
    {
        public string cmd;
        public string value;

        public GroupMsg_t()
        {

        }

        public GroupMsg_t(string _cmd, string _value)
        {
            cmd = _cmd;
            value = _value;
        }
    }
}
