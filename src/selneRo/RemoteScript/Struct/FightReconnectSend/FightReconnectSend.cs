/*
 * Holds no data and implements no interface, unlike the sender classes.
 */
using selneRo.Project.Assets.Scripts.RemoteScript;
namespace selneRo.RemoteScript.Struct.FightReconnectSend
{
    class FightReconnectSend
    {
        public FightReconnectSend()
        {
        }
    }
}
