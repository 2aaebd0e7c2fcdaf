/*
 * Reads a sign award state message holding an int sign type and a byte flag; Invoke compares the
 * type with the Sgin and CarnivalSgin values of PackageSystem.Type.
 */
using System;
using selneRo.Project.Assets.Scripts.RemoteScript;
using selneRo.GameLogic.Others.PackageSystem;

namespace selneRo.RemoteScript.Struct.PackageAward
{
    class GmSginAwardStateRev : AutoIReceriver<GmSginAwardStateRev>, IReceriver
    {
        private int sginType;
        private bool isGetAward;


        public GmSginAwardStateRev() { }


        public bool Read(BaseStructRev mRev)
        {
            try
            {
                sginType = mRev.ReadInt();
                // A byte of 0 is taken to mean the award has been got, and any other value means
                // it has not.
                isGetAward = mRev.ReadByte() == 0 ? true : false;
            }
            catch (Exception e)
            {
                ConnectProtocoolHelper.ReadError(this, e);
                return false;
            }
            return true;
        }

        public void Invoke()
        {
            if ((int)PackageSystem.Type.Sgin == sginType)
            {
            }
            else if ((int)PackageSystem.Type.CarnivalSgin == sginType)
            {

            }
        }

        public bool ShouldInvoke()
        {
            return true;
        }
    }
}
