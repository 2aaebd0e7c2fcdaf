/*
 * Receives the list of combat servers to probe. Read fills two parallel lists, ids and addresses,
 * from a short count of records. Invoke registers each pair with RemoteManager.AddPingIp and then
 * calls PingCombatServer.
 */
namespace selneRo.Project.Assets.Scripts.RemoteScript.Struct
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.CompilerServices;
    using selneRo.Project.Assets.Scripts.RemoteScript;
    using xGameUtility;

    internal class CombatServerPingListRev : AutoIReceriver<CombatServerPingListRev>
    {
        private int count;
        private List<int> idList = new List<int>();
        private List<string> ipList = new List<string>();

        public bool Read(BaseStructRev mRev)
        {
            try
            {
                // Both lists are reused across reads and cleared first, so index i of idList and
                // index i of ipList always come from the same record.
                this.idList.Clear();
                this.ipList.Clear();
                this.count = mRev.ReadShort();
                for (int i = 0; i < this.count; i++)
                {
                    // Ids arrive as shorts but are stored as ints.
                    int item = mRev.ReadShort();
                    string str = mRev.ReadBString();
                    this.idList.Add(item);
                    this.ipList.Add(str);
                }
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
            for (int i = 0; i < this.count; i++)
            {
                TSingleton<RemoteManager>.GetInstance().AddPingIp(this.idList[i], this.ipList[i]);
            }
            // Pinging starts only after every address in the batch has been added.
            TSingleton<RemoteManager>.GetInstance().PingCombatServer();
        }

        public bool ShouldInvoke() {
            return true;
        }
    }
}
