/*
 * A receiver with no payload: Read takes nothing and reports success, Invoke does nothing, and
 * ShouldInvoke returns false.
 */
using UnityEngine;
using selneRo.Project.Assets.Scripts.RemoteScript;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using selneRo.Project.Assets.Scripts.GameLogic.GameStrategy.Combat;
namespace selneRo.Generic.Assets.Scripts.RemoteScript.Struct.CombatRev
{
    class PvpPauseAttrSynRev : AutoIReceriver<PvpPauseAttrSynRev>, IReceriver
    {
        public PvpPauseAttrSynRev()
        {
        }

        public bool Read(BaseStructRev bev)
        {
            return true;
        }

        public void Invoke()
        {
        }

        public bool ShouldInvoke()
        {
            return false;
        }
    }
}
