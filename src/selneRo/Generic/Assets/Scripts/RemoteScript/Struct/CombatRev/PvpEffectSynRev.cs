/*
 * Accepts its packet without reading any fields and does nothing when invoked, while ShouldInvoke
 * always allows dispatch.
 */
using xGameUtility;
using selneRo.Project.Assets.Scripts.RemoteScript;
using selneRo.Project.Assets.Scripts.LevelScript.LevelConfig;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using selneRo.Project.Assets.Scripts.OB;

namespace selneRo.Generic.Assets.Scripts.RemoteScript.Struct.CombatRev
{
    class PvpEffectSynRev : AutoIReceriver<PvpEffectSynRev>
    {
        public bool Read(BaseStructRev mRev)
        {
            // No bytes are consumed from the reader here.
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
