/*
 * Accepts a character attribute sync message without reading any bytes from the stream; Invoke
 * takes no action and ShouldInvoke answers true.
 */
using selneRo.Project.Assets.Scripts.RemoteScript;

namespace selneRo.Generic.Assets.Scripts.RemoteScript.Struct.CombatRev
{
    class PvpCharAttributeSynRev: AutoIReceriver<PvpCharAttributeSynRev>, IReceriver
    {
        public PvpCharAttributeSynRev()
    {
            
        }

        public bool Read(BaseStructRev mRev)
        {
            return true;
        }

        public void Invoke()
        {
            
        }

        public bool ShouldInvoke()
        {
            return true;
        }
    }
}
