/*
 * Plain EventArgs subclass carrying one integer Id, with no Clear method.
 */
using System;

namespace selneRo.Project.Assets.Scripts.LevelScript.LevelUtility
{
    public class NoticeMsgArgs : EventArgs
    {
        public int Id;

        public NoticeMsgArgs() { }
    }
}
