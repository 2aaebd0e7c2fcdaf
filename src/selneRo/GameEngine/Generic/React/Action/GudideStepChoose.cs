/*
 * Declares an empty internal class with no members or behavior.
 */
using System;

namespace selneRo.GameEngine.Generic.React.Action
{
    class GudideStepChoose
    {
    }
}
