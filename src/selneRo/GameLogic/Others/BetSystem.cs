/*
 * Declares an empty internal BetSystem class with no members or behavior.
 */
using UnityEngine;

namespace selneRo.GameLogic.Others
{
    internal class BetSystem
    {
    }
}
