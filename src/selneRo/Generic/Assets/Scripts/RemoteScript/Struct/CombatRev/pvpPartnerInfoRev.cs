/*
 * Parses a partner list made of a short count followed by that many entries, each an int character
 * id and a BString nickname. The entries are read in order, so the read position ends after the
 * last one. Invoke has an empty body.
 */
using System; 
using UnityEngine;
using selneRo.Project.Assets.Scripts.RemoteScript;
using selneRo.GameLogic.GameHallLogic.SelectHero;
using xGameUtility;
using selneRo.Project.Assets.Scripts.DataManager;
namespace selneRo.Generic.Assets.Scripts.RemoteScript.Struct.CombatRev
{
    public class pvpPartnerInfoRev : AutoIReceriver<pvpPartnerInfoRev>, IReceriver
    {
        public pvpPartnerInfoRev()
        {

        }

        public bool Read(BaseStructRev bev)
        {
            try
            {
                // A count of zero or a negative short reads no entries.
                int i, n = bev.ReadShort();
                for (i = 0; i < n; i++)
                {
                    int nCharId = bev.ReadInt();
                    string szNickName = bev.ReadBString();
                }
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

        }

        public bool ShouldInvoke()
        {
            return true;
        }
    }
}
