/*
 * Collects raw message payloads in memory. Save writes them all to one new .dat file under the
 * persistent data path and then empties the list. If the list is empty, Save only logs a warning
 * and creates no file.
 */
using System;
using System.IO;
using xGameUtility;

namespace selneRo.Project.Assets.Scripts.RemoteScript
{
    class MsgRawControl
    {
        public TBetterList<MsgRaw_t> mAllMsg = new TBetterList<MsgRaw_t>();

        public MsgRawControl()
        {
        }

        public void Add(DataEventArgs e)
        {
            MsgRaw_t msg = new MsgRaw_t(0, e.Data, e.Length);
            mAllMsg.Add(msg);
        }

        public void Save()
        {
            if (mAllMsg.Count == 0)
            {
                UnityEngine.Debug.LogWarning("MsgRawControl:mAllMsg.Count == 0");
                return;
            }
            string file = UnityEngine.Application.persistentDataPath + "/" + DateString() + ".dat";
            // FileMode.Create replaces any existing file with the same name.
            FileStream fs = new FileStream(file, FileMode.Create);
            for(int i = 0; i < mAllMsg.Count; i++)
            {
                mAllMsg[i].toFs(fs);
            }
            fs.Flush();
            fs.Close();
            mAllMsg.Clear();
        }

        public static string DateString()
        {
            DateTime dt = DateTime.Now;
            // The date and time parts are appended without zero padding, so the length of the name
            // varies with the values.
            string file = "Msg_" + dt.Year.ToString() + dt.Month.ToString() + dt.Day.ToString() + "_" + dt.Hour.ToString() + dt.Minute.ToString() + dt.Second.ToString();
            return file;
        }
    }
}
