/*
 * Accepts a start-attack notice that carries no payload and does nothing when invoked, while
 * ShouldInvoke always returns true.
 */
using xGameUtility;
using selneRo.Project.Assets.Scripts.RemoteScript;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using selneRo.Project.Assets.Scripts.LevelScript.LevelConfig;
using selneRo.Project.Assets.Scripts.LevelScript.LevelUtility;
using selneRo.Project.Assets.Scripts.GameLogic;
using selneRo.Generic.Assets.Scripts.RemoteScript.Struct.CombatRev;

namespace selneRo.Project.Assets.Scripts.DataManager.Combat.Struct
{
    class PvpCombatStartAttackRev : AutoIReceriver<PvpCombatStartAttackRev>
    {
        /// <summary>
        /// Read succeeds without consuming any bytes from the reader.
        /// </summary>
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
