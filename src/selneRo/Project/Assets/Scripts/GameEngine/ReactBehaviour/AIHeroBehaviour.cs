/*
 * Declares one enum naming hero behaviours, from buying equipment through battle to retreating; it
 * holds no logic of its own.
 */
#region

using UnityEngine;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteController.ActionController;

#endregion

namespace selneRo.Project.Assets.Scripts.GameEngine.ReactBehaviour
{
    /// <summary>
    /// Implicit values 0 to 5; reordering shifts them.
    /// </summary>
    public enum AIHeroBehaviour
    {
        /// <summary>
        /// BuyEquipment is 0, so a default-initialised value reads as buying equipment.
        /// </summary>
        BuyEquipment,
        MoveToEnemy,
        Battle,
        PickItem,
        Retreat,
        RetreatByEnteringGrass,
    }
}
