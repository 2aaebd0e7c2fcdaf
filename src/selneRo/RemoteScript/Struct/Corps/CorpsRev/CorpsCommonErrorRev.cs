/*
 * Reads one int result code that several corps operations share. When the code is nonzero,
 * UILogicManager shows the matching error message; zero shows nothing.
 */
using System;
using selneRo.Project.Assets.Scripts.RemoteScript;
using selneRo.GameLogic.UILogic;

namespace selneRo.RemoteScript.Struct.Corps.CorpsRev
{
    /// <summary>
    /// 军团通用的错误返回结构，暂时包括军团取消、离开、踢人等
    /// </summary>
    internal class CorpsCommonErrorRev : IReceriver
    {
        private Int32 result;

        public bool Read(BaseStructRev mRev)
        {
            try
            {
                result = mRev.ReadInt();
            }
            catch(Exception e)
            {
                ConnectProtocoolHelper.ReadError(this, e);
                // On failure, result keeps whatever the previous successful Read stored.
                return false;
            }

            return true;
        }

        public void Invoke()
        {
            if (result != 0)
            {
                UILogicManager.GetInstance().ShowErrorMessage(result);
            }
        }

        public bool ShouldInvoke()
        {
            return true;
        }

    }
}
