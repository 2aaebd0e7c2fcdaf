/*
 * Event payload that carries one float, a shake distance.
 */
using System;
using xGameUtility;

namespace selneRo.Project.Assets.Scripts.Utility
{
    public class ShakeArgs : EventArgs
    {
        public float distance;
    }
}
