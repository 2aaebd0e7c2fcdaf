/*
 * Adds no members of its own; all its sending behaviour is inherited from CommIntSend.
 */
using selneRo.Project.Assets.Scripts.RemoteScript;
namespace selneRo.Generic.Assets.Scripts.RemoteScript.Struct.CombatSend
{
    class PvpChooseInscriptionPageSend : CommIntSend
    {
        public PvpChooseInscriptionPageSend()
        {
        }
    }
}
