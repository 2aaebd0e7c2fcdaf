using UnityEngine;
using selneRo.GameLogic.Others.Task;

namespace selneRo.GameLogic.Others
{
    /// <summary>
    /// Holds no members or behaviour.
    /// </summary>
    internal class BetSystem
    {
    }
}
