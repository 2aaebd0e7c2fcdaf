/*
 * Pairs a mode's current on/off state with its previous state, so that callers can detect changes.
 */
using UnityEngine;

namespace selneRo.GameLogic.Others
{
    public struct ModeStateParam
    {
        public bool currentState;
        public bool lastState;

        public ModeStateParam(bool cur, bool last)
        {
            currentState = cur;
            lastState = last;
        }
    }
}
