/*
 * Routes the object's OnClick message to OnClickTreasure, a handler with an empty body.
 */
using UnityEngine;
using selneRo.GameLogic.Others;

namespace selneRo.Project.UIScript
{
    public class TreasureBtn : MonoBehaviour
    {

        void OnClick()
        {
            OnClickTreasure();
        }

        void OnClickTreasure()
        {
        }
    }
}
