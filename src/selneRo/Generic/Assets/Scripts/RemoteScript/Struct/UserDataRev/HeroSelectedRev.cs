/*
 * Reads a reply holding a hero instance id followed by a position, both as ints, and reports read
 * failures through ConnectProtocoolHelper; Invoke has an empty body.
 */
namespace selneRo.Generic.Assets.Scripts.RemoteScript.Struct.UserDataRev
{
    using System;
    using selneRo.Project.Assets.Scripts.RemoteScript;

    internal class HeroSelectedRev : AutoIReceriver<HeroSelectedRev>
    {
        private int heroinstanceid;
        private int pos;

        public bool Read(BaseStructRev mRev)
        {
            try
            {
                this.heroinstanceid = mRev.ReadInt();
                this.pos = mRev.ReadInt();
            }
            catch (Exception exception)
            {
                ConnectProtocoolHelper.ReadError(this, exception);
                return false;
            }
            return true;
        }

        public void Invoke()
        {
        }

        public bool ShouldInvoke() {
            return true;
        }
    }
}
