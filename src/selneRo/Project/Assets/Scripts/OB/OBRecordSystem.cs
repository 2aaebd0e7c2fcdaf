/*
 * Records and replays matches. In record mode it appends timestamped records of received messages
 * and game snapshots. In play mode it feeds those messages back through NetManager at their
 * recorded times, so the game rebuilds the match. Update drives all of it once per frame according
 * to m_eRecMode. Load tasks fill m_listRecordToAppend under m_lstMutex, and AppendLoadRecord moves
 * those records into m_records, which playback walks with m_iCurrent and the millisecond clock
 * m_iCurTime. During battle playback it writes periodic state snapshots next to the record file
 * and loads them later to seek. It also keeps the list of available records from the server or the
 * local folder, syncs it with local copies, and handles version checks, buying and deleting.
 */
using System;
using selneRo.Project.Assets.Scripts.DataManager;
using System.IO;
using System.Collections.Generic;
using selneRo.Project.Assets.Scripts.GameStates;
using selneRo.GameLogic.OB;
using selneRo.Project.Assets.Scripts.DataManager.Combat;
using xGameUtility;
using selneRo.Project.Assets.Scripts.RemoteScript;
using selneRo.Project.Assets.Scripts.LevelScript.LevelConfig;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteController.FSMController.AbnormalAction;
using selneRo.Project.Assets.Scripts.AIObject;
using selneRo.Project.Assets.Scripts.LevelScript.LevelUtility;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using selneRo.Project.Assets.Scripts.GameLogic.PlayerBag.ConcreateBag;
using System.Threading;
using UnityEngine;

namespace selneRo.Project.Assets.Scripts.OB
{
    public class OBRecordSystem : TSingleton<OBRecordSystem>, IDisposable
    {

        /// <summary>
        /// Result of a play or load request. The version check gives RecTooOld or ClientTooOld, a
        /// listed server record with a cost gives NeedBuy, and a failed start of the player task
        /// gives Error.
        /// </summary>
        public enum ePlayerResult
        {
            ePlayerResult_NoRecord,
            ePlayerResult_RecTooOld,
            ePlayerResult_ClientTooOld,
            ePlayerResult_NeedBuy,
            ePlayerResult_Ok,
            ePlayerResult_Error,
        }

        /// <summary>
        /// Play replays m_records, Rec appends new records, and None idles while it advances
        /// background load tasks and raises queued events.
        /// </summary>
        public enum eRecordMode
        {
            eRecordMode_Play,
            eRecordMode_Rec,
            eRecordMode_None,
        }

        /// <summary>
        /// Hooks that run after the built-in managers when a snapshot is saved or loaded. The load
        /// hook must read exactly the bytes the save hook wrote, in the same order, and returning
        /// false fails the whole load.
        /// </summary>
        public delegate void OnSaveSnap(BinaryWriter bw);
        public delegate bool OnLoadSnap(BinaryReader br);

        /// <summary>
        /// Timeline of records in time order. Snapshot files and the snapshot index refer to
        /// records by their position in this list.
        /// </summary>
        List<OBRecord> m_records = new List<OBRecord>();
        /// <summary>
        /// Index of the next record to play. _GotoRecord sets it one past the record a snapshot was
        /// taken at.
        /// </summary>
        int m_iCurrent = -1;
        /// <summary>
        /// Listeners are keyed by the int value of eRecordEvent.
        /// </summary>
        TEventDispatcher<object> m_eventDispatcher = new TEventDispatcher<object>();
        /////////////////////////////////////////////////////////////////////////////////////////////////
        ///// record data
        CRecordInfo CurrentPlayObRecord = null;
        /// <summary>
        /// Playback clock in milliseconds, compared with each record's m_iTime. In record mode it
        /// stamps new records instead.
        /// </summary>
        long m_iCurTime = 0;
        /// <summary>
        /// Clock value of the record that turned BServerStart on. Battle time and
        /// TotalBattleTimeLength count from here.
        /// </summary>
        long m_iBattleStartTime = 0;
        int m_iRemainTime = 0;                         //游戏结束时间
        int m_iRemainRealTime = 0;                     //游戏结束的真实时间
        bool m_bPause = false;
        /// <summary>
        /// Versions are in VersionConvert form. A minimum of 0 and a maximum of 99999999 accept
        /// every version until SetMatchClientVersionScope narrows the range.
        /// </summary>
        int m_iClientVersion = 0;
        int m_iMinClientVersion = 0;
        int m_iMaxClientVersion = 99999999;
        internal Dictionary<int, string> m_mapUrl = new Dictionary<int, string>();
        /// <summary>
        /// Fixed 64-byte header at the start of each record file: eight Int32 fields read in
        /// declaration order (32 bytes), then iRes reserved bytes that are skipped.
        /// </summary>
        struct OB_FILE_HEADER
        {
            public int nVersion;
            public int nServerId;
            public int nCombatId;
            public int nMode;
            public int nPVPCreateTime;
            public int nFileRecordTime;
            public int iFileIdx;
            public int iFileFlag;
            public static int iRes = 32;
        }
        /// <summary>
        /// Holds the last header read by ReadFileHeader. It is shared and static, so each read
        /// overwrites it just before CheckRecordHeader or ReadFileToRecord tests its flags.
        /// </summary>
        static OB_FILE_HEADER s_sFileHeader = new OB_FILE_HEADER();
        /// <summary>
        /// Written first by Save, ahead of the records.
        /// </summary>
        private static int s_iSaveVersion = 1001;
        /// <summary>
        /// Running count of dispatched messages. Each message record stores in m_iMsgStart the
        /// count at which its own messages began.
        /// </summary>
        static int iMsg = 0;
        /// <summary>
        /// When set, ProcessRecord counts back-to-back identical messages, and End logs and clears
        /// the counts.
        /// </summary>
        static bool bCheckMsgDuplicated = false;
        /// <summary>
        /// Maps a sub command to the number of times a message with it repeated the message just
        /// before it.
        /// </summary>
        static Dictionary<short, int> duplicateSubCmd = new Dictionary<short, int>();
        static BaseStructRev lastStruct = null;

        /////////////////////////////////////////////////////////////////////////////////////////////////
        ///// record Event
        private eRecordError m_eRecordError = eRecordError.eRecordError_NoError;

        /// <summary>
        /// BeginLoadRecord and StartPlay reset it to NoError. UpdateApplySnap and AutoRequestFile
        /// set it just before raising ErrorFile on the paths that use it, so listeners can read the
        /// cause.
        /// </summary>
        public eRecordError RecordError
        {
            get { return m_eRecordError; }
            set { m_eRecordError = value; }
        }

        /// <summary>
        /// Milliseconds of recorded time left after the playback clock, refreshed on each play
        /// frame by _UpdatePlayProperty.
        /// </summary>
        public int RemainTimeLength
        {
            get { return m_iRemainTime; }
        }

        /////////////////////////////////////////////////////////////////////////////////////////////////
        ///// Snap
        eRecordMode m_eRecMode = eRecordMode.eRecordMode_None;
        /// <summary>
        /// Minimum spacing between snapshots. _UpdateSnap also skips a new snapshot when an
        /// existing one lies less than half this far ahead. At 10 000 that means gaps of at least
        /// 10 s and a look-ahead of 5 s.
        /// </summary>
        int m_iSnapIv = 10 * 1000;      // ms
        bool m_bEnableSnap = true;
        /// <summary>
        /// Position in m_lstSnapIndex of a snapshot waiting to be applied, or -1. ApplySnap sets
        /// it, and UpdateApplySnap consumes it once the battle has loaded.
        /// </summary>
        int m_iCurrentSnap = -1;
        /// <summary>
        /// Snapshots written now carry version 3. When the index entry at the current record has a
        /// lower version, _UpdateSnap rewrites that snapshot. The read versions hold the last
        /// values read from files.
        /// </summary>
        int m_iSnapWriteVersion = 3;
        int m_iSnapReadVersion = 1;
        int m_iSnapIdxWriteVersion = 1;
        int m_iSnapIdxReadVersion = 1;
        /// <summary>
        /// Sorted by m_iRecIdx, with one entry per record index after _InitSnapIdx has run.
        /// </summary>
        List<CSnapInfo> m_lstSnapIndex = new List<CSnapInfo>();          //ordered
        /// <summary>
        /// Raw entries from the snapIdx file whose snap files still exist, before duplicates are
        /// dropped.
        /// </summary>
        List<CSnapInfo> m_lstSnapIndexLoad = new List<CSnapInfo>();
        /// <summary>
        /// Position in m_lstSnapIndex of the last snapshot at or before m_iCurrent, as found by
        /// _UpdateSnap, or -1 when there is none.
        /// </summary>
        int m_iLastSnapIdx = -1;
        /// <summary>
        /// Target playback time in ms for a fast-forward. A value of 0 or less means no time jump.
        /// </summary>
        int m_iJumptoTime = -1;
        public OnSaveSnap m_OnSaveSnap = null;
        public OnLoadSnap m_OnLoadSnap = null;
        /// <summary>
        /// Game state that UpdatePlay steps records toward, one record at a time. Default means
        /// there is no state jump.
        /// </summary>
        GameState m_JumptoState = GameState.GameState_Default;

        /////////////////////////////////////////////////////////////////////////////////////////////////
        ///// Video Replay

        long m_iBaseTime = -1;
        /// <summary>
        /// Scratch buffers reused on every call, so no list is allocated per frame.
        /// </summary>
        List<int> m_lsttoDel = new List<int>();
        List<BaseStructRev> m_lstBs = new List<BaseStructRev>();
        /// <summary>
        /// Source of m_lstRecordInfo. Only Local allows deleting, and only non-local lists are
        /// synced with local copies.
        /// </summary>
        public OBGameInfo.eOBGameType m_eRecordType = OBGameInfo.eOBGameType.eOBGameType_None;

        /// <summary>
        /// Callbacks for the screens: the whole list after a refresh, the outcome of a purchase,
        /// and a single fetched record.
        /// </summary>
        public delegate void OnRecordUpdate(List<CRecordInfo> mRecords);
        public OnRecordUpdate m_onRecordUpdate = null;
        public delegate void OnRecordBuyRes(string strRecFile, eRecordBuyRes res);
        public OnRecordBuyRes m_onRecordBuyRes = null;
        public delegate void OnGetRecord(CRecordInfo mRecord);
        public OnGetRecord m_onGetRecord = null;

        /// <summary>
        /// The one load task used for playback. PlayRecordInfo creates it once and restarts it for
        /// each played record.
        /// </summary>
        OBRecordLoadTask m_RecordToPlayer = null;

        /// <summary>
        /// Events queued for the idle Update, which dequeues them under a lock and raises them with
        /// RaiseEvent.
        /// </summary>
        Queue<CRecordEvent> m_queEvent = new Queue<CRecordEvent>();
        /// <summary>
        /// Records shown to the screens. Each entry's m_idx equals its position;
        /// UpdateRecordInfoIdx restores this after removals.
        /// </summary>
        List<CRecordInfo> m_lstRecordInfo = new List<CRecordInfo>();
        /// <summary>
        /// Record infos read from the local folder, matched to listed records by RemoteName.
        /// </summary>
        List<CRecordInfo> m_lstLocalRecordInfo = new List<CRecordInfo>();
        /// <summary>
        /// Background load tasks keyed by record id, so a record gets at most one task.
        /// </summary>
        Dictionary<int, OBRecordLoadTask> m_dicRecordLoadTask = new Dictionary<int, OBRecordLoadTask>();

        /// <summary>
        /// Records read by ReadFileToRecord wait here until AppendLoadRecord moves them into
        /// m_records. Both methods take m_lstMutex before they touch this list.
        /// </summary>
        List<OBRecord> m_listRecordToAppend = new List<OBRecord>();
        Mutex m_lstMutex = new Mutex();
        List<CRecordInfo> m_ToRemove = new List<CRecordInfo>();

        float m_fTimeScale = 1.0f;
        int m_iTimeScaleIdx = 1;
        /// <summary>
        /// Playback speed table. m_iTimeScaleIdx picks the entry and starts at 1, which is 1.0x.
        /// </summary>
        float[] m_fTimeScales = new float[] { 0.5f, 1.0f, 2.0f, 4.0f, 8.0f };

        /// <summary>
        /// Only dispatches, without calling the record's change callback. UpdateLoadRecord uses it
        /// and then calls that callback itself exactly once.
        /// </summary>
        void RaiseEvent_(eRecordEvent eEventID, CRecordInfo sender, EventArgs param)
        {
            m_eventDispatcher.RaiseEvent((int)eEventID, sender, param);
        }

        /// <summary>
        /// For RecordInfoChanged and LoadOver, the sender's own change callback also runs, after
        /// the dispatcher listeners.
        /// </summary>
        void RaiseEvent(eRecordEvent eEventID, CRecordInfo sender, EventArgs param)
        {
            m_eventDispatcher.RaiseEvent((int)eEventID, sender, param);

            if (eEventID == eRecordEvent.eRecordEvent_RecordInfoChanged ||
                eEventID == eRecordEvent.eRecordEvent_LoadOver)
            {
                if (sender != null && sender.m_onRecordInfChanged != null)
                {
                    sender.m_onRecordInfChanged();
                }
            }
        }

        /// <summary>
        /// Calls the record's change callback. When the given object has none, it calls the
        /// callback of the entry in m_lstRecordInfo with the same m_iID, which may be a different
        /// object.
        /// </summary>
        void RecordUpdateCallback(CRecordInfo recInfo)
        {
            if (recInfo.m_onRecordInfChanged != null)
            {
                recInfo.m_onRecordInfChanged();
            }
            else
            {
                CRecordInfo cur = m_lstRecordInfo.Find((CRecordInfo rec) =>
                {
                    return rec.m_iID == recInfo.m_iID;
                });

                if (cur != null && cur.m_onRecordInfChanged != null)
                {
                    cur.m_onRecordInfChanged();
                }
            }

        }

        /// <summary>
        /// Rebuilds the local record list from disk and clears the OBTourment singleton.
        /// </summary>
        public void Init()
        {
            CollectLocalRecordInfo();
            TSingleton<OBTourment>.GetInstance().Clear();
        }

        public void Dispose()
        {
            m_eventDispatcher.Dispose();
        }

        public void AddEventListener(eRecordEvent eEventID, EventHandler<EventArgs> function)
        {
            m_eventDispatcher.AddListener((int)eEventID, function);
        }

        public void RemoveEventListener(eRecordEvent eEventID, EventHandler<EventArgs> function)
        {
            m_eventDispatcher.RemoveListener((int)eEventID, function);
        }

        /////////////////////////////////////////////////////////////////////////////////////////////////
        public static string m_strLocalRoot = Application.persistentDataPath + "/Record/";

        /// <summary>
        /// Resolves strName inside the local record folder and returns the absolute path. It
        /// returns null when the result would leave the folder or be the folder itself. Example:
        /// "abc_d/snapIdx" stays inside the folder, while "../abc" resolves above it and gives
        /// null.
        /// </summary>
        static string LocalRecordPath(string strName)
        {
            string root = Path.GetFullPath(m_strLocalRoot);
            // A trailing separator is added so the prefix test matches whole folder names. Without
            // it, a sibling folder whose name merely begins with the same text would pass.
            if (!root.EndsWith(Path.DirectorySeparatorChar.ToString()) && !root.EndsWith(Path.AltDirectorySeparatorChar.ToString()))
            {
                root += Path.DirectorySeparatorChar;
            }
            string full = Path.GetFullPath(Path.Combine(root, strName));
            // The comparison is ordinal. The length test rejects an empty name, which resolves to
            // the folder itself.
            if (full.Length <= root.Length || !full.StartsWith(root, StringComparison.Ordinal))
            {
                return null;
            }
            return full;
        }

        /// <summary>
        /// Clears the list, then reads each file directly in the folder as a record info. A file is
        /// kept when it parses and its client version is not below the accepted minimum, and m_idx
        /// is set to its position. Calling again rebuilds the list from scratch.
        /// </summary>
        void CollectLocalRecordInfo()
        {
            m_lstLocalRecordInfo.Clear();
            DirectoryInfo directoryInfo = new DirectoryInfo(m_strLocalRoot);
            if (directoryInfo.Exists)
            {
                FileInfo[] recordFiles = directoryInfo.GetFiles();
                foreach (var recf in recordFiles)
                {
                    CRecordInfo rInfo = new CRecordInfo();
                    FileStream fs = recf.OpenRead();
                    if (rInfo.ReadFromFile(fs))
                    {
                        // VersionCheck returns 1 for records newer than the maximum, and those are
                        // kept too. Only -1, too old, is dropped.
                        if (VersionCheck(rInfo.m_iClientVer) >= 0)
                        {
                            rInfo.m_idx = m_lstLocalRecordInfo.Count;
                            m_lstLocalRecordInfo.Add(rInfo);
                        }
                    }
                    if (fs != null) fs.Close();
                }            
            }
        }

        /// <summary>
        /// Sends protocol 211 with the server id, combat id, start time and record id. No local
        /// state changes here.
        /// </summary>
        public void RequestRecordByID(int nBattleServerID, int nCombatID, int nStartTime,int RecordId = 0)
        {
            NetManager.GetInstance().SendToServerRoomProtcal(211,
                nBattleServerID, nCombatID, nStartTime,RecordId);
        }

        /// <summary>
        /// Sends 212 with the id of the record being played, then forgets that record, so a second
        /// call sends nothing.
        /// </summary>
        public void RequestQuitLook()
        {
            if (CurrentPlayObRecord != null)
            {
                NetManager.GetInstance().SendToServerRoomProtcal(212, CurrentPlayObRecord.m_iID);
                CurrentPlayObRecord = null;
            }
        }

        /// <summary>
        /// A local list is built from disk at once and delivered through OnRecordListUpdate. Any
        /// other type only sends request 204 with the type, and m_lstRecordInfo is not changed
        /// here.
        /// </summary>
        public void RequestRecordList(OBGameInfo.eOBGameType eType)
        {
            if (eType == OBGameInfo.eOBGameType.eOBGameType_Local)
            {
                m_eRecordType = OBGameInfo.eOBGameType.eOBGameType_Local;
                CollectLocalRecordInfo();
                m_lstRecordInfo.Clear();
                m_lstRecordInfo.AddRange(m_lstLocalRecordInfo);
                OnRecordListUpdate();
                return;
            }

            NetManager.GetInstance().SendToServerRoomProtcal(204, eType);
        }

        public void RequestSearchRecord(int iHeroID, string strKey)
        {
            NetManager.GetInstance().SendToServerRoomProtcal(205, iHeroID, strKey);
        }

        public void RequestSearchRecord(int iID)
        {
            NetManager.GetInstance().SendToServerRoomProtcal(208, iID);
        }

        void RequestRecordVersion()
        {
            NetManager.GetInstance().SendToServerRoomProtcal(206, null);
        }

        /// <summary>
        /// Sends 207 with the record id. A null record sends nothing.
        /// </summary>
        void RequestWatchRecord(CRecordInfo recInfo)
        {
            if (recInfo == null)
            {
                return;
            }

            NetManager.GetInstance().SendToServerRoomProtcal(207, recInfo.m_iID);
        }

        /// <summary>
        /// Checks idx against m_lstRecordInfo, then sends the watch request for that entry. An
        /// out-of-range index or a null entry does nothing.
        /// </summary>
        public void RequestBuyRecord(int idx)
        {
            if (idx < 0 || idx >= m_lstRecordInfo.Count)
            {
                return;
            }
            CRecordInfo ri = m_lstRecordInfo[idx];
            if (ri == null)
            {
                return;
            }
         RequestWatchRecord(ri);
        }

        /// <summary>
        /// Works only for local lists. Deletes the record info file named by RemoteName and its
        /// "_d" folder of snapshot data, removes the entry, renumbers m_idx and rereads the local
        /// list from disk.
        /// </summary>
        public void DelRecord(int idx, bool bCallBack = true)
        {
            if (m_eRecordType != OBGameInfo.eOBGameType.eOBGameType_Local)
            {
                return;
            }

            if (idx < 0 || idx >= m_lstRecordInfo.Count)
            {
                return;
            }
            CRecordInfo ri = m_lstRecordInfo[idx];
            if (ri == null)
            {
                return;
            }

            // LocalRecordPath returns null for a name that resolves outside the folder; that part
            // is then left alone.
            string strFile = LocalRecordPath(ri.RemoteName);
            string strDir = LocalRecordPath(ri.RemoteName + "_d");
            if (strFile != null)
            {
                File.Delete(strFile);
            }
            if (strDir != null)
            {
                DirectoryInfo inf = new DirectoryInfo(strDir);
                if (inf.Exists)
                {
                    inf.Delete(true);
                }
            }

            m_lstRecordInfo.RemoveAt(idx);
            UpdateRecordInfoIdx();
            CollectLocalRecordInfo();
            if (bCallBack)
            {
                OnRecordListUpdate();
            }
        }

        public void DelRecords(List<int> delRecidxs, bool bCallBack = true)
        {
            if (m_eRecordType != OBGameInfo.eOBGameType.eOBGameType_Local)
            {
                return;
            }

            // Entries are gathered first and removed by object later, because removing by index
            // would shift later positions. Example: with four entries and indices {1, 2}, removing
            // index 1 first moves the old entry 2 to index 1, so index 2 would then hit the old
            // entry 3.
            m_ToRemove.Clear();
            foreach (int idx in delRecidxs)
            {
                if (idx < 0 || idx >= m_lstRecordInfo.Count)
                {                   
                    // An invalid index is skipped and does not stop the batch.
                    continue;
                }

                CRecordInfo ri = m_lstRecordInfo[idx];
                if (ri == null)
                {
                    continue;
                }

                m_ToRemove.Add(ri);
            }

            foreach (CRecordInfo ri in m_ToRemove)
            {
                string strFile = LocalRecordPath(ri.RemoteName);
                string strDir = LocalRecordPath(ri.RemoteName + "_d");
                if (strFile != null)
                {
                    File.Delete(strFile);
                }
                if (strDir != null)
                {
                    DirectoryInfo inf = new DirectoryInfo(strDir);
                    if (inf.Exists)
                    {
                        inf.Delete(true);
                    }
                }

                m_lstRecordInfo.Remove(ri);
            }

            // Renumbering and the disk rescan run once, after the whole batch.
            UpdateRecordInfoIdx();
            CollectLocalRecordInfo();
            if (bCallBack)
            {
                OnRecordListUpdate();
            }
        }
        /// <summary>
        /// Sets each entry's m_idx to its list position. After position 1 is removed from three
        /// entries, the last entry becomes 1.
        /// </summary>
        void UpdateRecordInfoIdx()
        {
            int i = 0;
            foreach (CRecordInfo c in m_lstRecordInfo)
            {
                c.m_idx = i;
                i++;
            }
        }

        /// <summary>
        /// Matches recInfo to a local copy by RemoteName. Download progress flows from the local
        /// copy to recInfo, while the fan count and elapsed time flow the other way and are saved
        /// only when one of them differs. With no local copy and bAddLocal set, recInfo itself is
        /// saved and added to the local list.
        /// </summary>
        void _UpdateRecordWithLocal(CRecordInfo recInfo, bool bAddLocal = false)
        {
            if (recInfo == null)
            {
                return;
            }

            CRecordInfo localInfo = m_lstLocalRecordInfo.Find((CRecordInfo rInfo) => { return recInfo.RemoteName == rInfo.RemoteName; });
            if (localInfo != null)
            {
                recInfo.m_iDownLoadProgress = localInfo.m_iDownLoadProgress;
                bool bchanged = false;

                if (localInfo.m_iFans != recInfo.m_iFans)
                {
                    localInfo.m_iFans = recInfo.m_iFans;
                    bchanged = true;
                }

                if (localInfo.m_iElapseTime != recInfo.m_iElapseTime)
                {
                    localInfo.m_iElapseTime = recInfo.m_iElapseTime;
                    bchanged = true;
                }

                if (bchanged)
                {
                    SaveRecordInfo(localInfo);
                }
            }
            else
            {
                if (bAddLocal)
                {
                    SaveRecordInfo(recInfo);
                    m_lstLocalRecordInfo.Add(recInfo);
                }
            }
        }

        void UpdateRecordWithLocal()
        {
            foreach (CRecordInfo c in m_lstRecordInfo)
            {
                _UpdateRecordWithLocal(c);
            }
        }

        /// <summary>
        /// Appends every record of every tournament entry without a version check and marks the
        /// list as Tourment. It then syncs with local copies and refreshes the load tasks.
        /// </summary>
        internal void SetRecordsDataFromTourmentInfo(List<OBTourmentInfo> obtinfos)
        {
            m_records.Clear();
            foreach (OBTourmentInfo oi in obtinfos)
            {
                foreach (CRecordInfo r in oi.m_Records)
                {
                    AddRecordInfoFromServer(r, false);
                }
            }

            m_eRecordType = OBGameInfo.eOBGameType.eOBGameType_Tourment;
            UpdateRecordWithLocal();
            UpdateLoadTask();
        }

        /// <summary>
        /// A single fetched record is stored locally if it has no local copy yet, before
        /// m_onGetRecord receives it.
        /// </summary>
        public void OnGetRecordDone(CRecordInfo recInfo)
        {
            _UpdateRecordWithLocal(recInfo, true);
            if (m_onGetRecord != null)
            {
                m_onGetRecord(recInfo);
            }
        }

        /// <summary>
        /// A non-local list first picks up download progress from local copies. The load tasks are
        /// then pointed at the matching entries or stopped, and only then does m_onRecordUpdate
        /// receive the list.
        /// </summary>
        public void OnRecordListUpdate()
        {
            if (m_eRecordType != OBGameInfo.eOBGameType.eOBGameType_Local)
            {
                UpdateRecordWithLocal();
            }
            UpdateLoadTask();
            if (m_onRecordUpdate != null)
            {
                m_onRecordUpdate(m_lstRecordInfo);
            }
        }

        /// <summary>
        /// Plays the given record after the version check and does not look at its cost. On success
        /// it becomes the record that RequestQuitLook reports.
        /// </summary>
        public ePlayerResult RequestPlayOBRecord(CRecordInfo recInfo)
        {
            int iVersion_ = VersionCheck(recInfo.m_iClientVer);

            // -1 means older than the accepted minimum and 1 means newer than the maximum.
            if (iVersion_ < 0)
            {
              return  ePlayerResult.ePlayerResult_RecTooOld;
            }
            else if (iVersion_ > 0)
            {
                return ePlayerResult.ePlayerResult_ClientTooOld;
            }

            // PlayRecordInfo must succeed before StartPlay, which reads the player task's record
            // while it resets playback.
            if (PlayRecordInfo(recInfo))
            {
                StartPlay();
                CurrentPlayObRecord = recInfo;
                return ePlayerResult.ePlayerResult_Ok;
            }

            return ePlayerResult.ePlayerResult_Error;
        }


        public ePlayerResult RequestPlayOBRecord(int idx)
        {
            if (idx < 0 || idx >= m_lstRecordInfo.Count)
            {
                return ePlayerResult.ePlayerResult_NoRecord;
            }
            CRecordInfo ri = m_lstRecordInfo[idx];
            if (ri == null)
            {
                return ePlayerResult.ePlayerResult_NoRecord;
            }

            int iVersion_ = VersionCheck(ri.m_iClientVer);

            if (iVersion_ < 0)
            {
                return ePlayerResult.ePlayerResult_RecTooOld;
            }
            else if (iVersion_ > 0)
            {
                return ePlayerResult.ePlayerResult_ClientTooOld;
            }

            // A server record needs a zero cost. A free record sends the watch request and stores
            // its info locally before it plays.
            if (m_eRecordType != OBGameInfo.eOBGameType.eOBGameType_Local)
            {
                if (ri.m_iCost > 0)
                {
                    return ePlayerResult.ePlayerResult_NeedBuy;
                }
                RequestWatchRecord(ri);
                SaveRecordInfo(ri);
            }

            if (PlayRecordInfo(ri))
            {
                StartPlay();
                CurrentPlayObRecord = ri;
                return ePlayerResult.ePlayerResult_Ok;
            }

            return ePlayerResult.ePlayerResult_Error;
        }

        /// <summary>
        /// Runs the same checks as RequestPlayOBRecord(int) but only queues a background load task.
        /// It returns Ok whether or not a new task was added.
        /// </summary>
        public ePlayerResult RequestOBRecord(int idx)
        {
            if (idx < 0 || idx >= m_lstRecordInfo.Count)
            {
                return ePlayerResult.ePlayerResult_NoRecord;
            }
            CRecordInfo ri = m_lstRecordInfo[idx];
            if (ri == null)
            {
                return ePlayerResult.ePlayerResult_NoRecord;
            }

            int iVersion_ = VersionCheck(ri.m_iClientVer);

            if (iVersion_ < 0)
            {
                return ePlayerResult.ePlayerResult_RecTooOld;
            }
            else if (iVersion_ > 0)
            {
                return ePlayerResult.ePlayerResult_ClientTooOld;
            }

            if (m_eRecordType != OBGameInfo.eOBGameType.eOBGameType_Local)
            {
                if (ri.m_iCost > 0)
                {
                    return ePlayerResult.ePlayerResult_NeedBuy;
                }
                RequestWatchRecord(ri);
                SaveRecordInfo(ri);
            }

            BeginLoadRecord(ri);
            return ePlayerResult.ePlayerResult_Ok;
        }

        /// <summary>
        /// Creates the local folder when it is missing, raising NewLocalFile once when it had to be
        /// created. It then writes recInfo to the file named by its RemoteName.
        /// </summary>
        internal void SaveRecordInfo(CRecordInfo recInfo)
        {
            if (recInfo == null)
            {
                return;
            }

            DirectoryInfo dinfo = new DirectoryInfo(m_strLocalRoot);
            if (!dinfo.Exists)
            {
                dinfo.Create();
                RaiseEvent(eRecordEvent.eRecordEvent_NewLocalFile, null, null);
            }
            if (!dinfo.Exists)
            {
                return;
            }

            string rName_ = LocalRecordPath(recInfo.RemoteName);
            if (rName_ == null)
            {
                return;
            }
            FileStream fs = File.Open(rName_, FileMode.OpenOrCreate);
            recInfo.WriteToFile(fs);
            fs.Close();
        }

        /// <summary>
        /// Returns the first listed entry with the given id, or null.
        /// </summary>
        internal CRecordInfo GetRecordInfo(int iID)
        {
                return m_lstRecordInfo.Find((CRecordInfo curRecInfo) => { return curRecInfo.m_iID == iID; });
        }

        /// <summary>
        /// Appends the record with m_idx set to its new position. With bCheckVersion set, only
        /// records older than the accepted minimum are refused.
        /// </summary>
        public void AddRecordInfoFromServer(CRecordInfo rinfo, bool bCheckVersion = true)
        {
            if (bCheckVersion == false || VersionCheck(rinfo.m_iClientVer) >= 0)
            {
                rinfo.m_idx = m_lstRecordInfo.Count;
                m_lstRecordInfo.Add(rinfo);
            }
        }

        /// <summary>
        /// For OK or BEFORE, every listed entry with this id gets the new RemoteName. The first of
        /// them that still has a cost gets a zero cost, a saved local copy and a change
        /// notification. When no such entry exists, BEFORE is reported as None. The callback
        /// receives the result in every case.
        /// </summary>
        public void BuyRecordResult(int iID, string strRecName, eRecordBuyRes res)
        {
            if (res == eRecordBuyRes.eRecordBuyRes_OK || res == eRecordBuyRes.eRecordBuyRes_BEFORE)
            {
                bool bdone = false;
                foreach (CRecordInfo c in m_lstRecordInfo)
                {
                    if (c.m_iID == iID)
                    {
                        c.RemoteName = strRecName;
                        if (c.m_iCost != 0)
                        {
                            c.m_iCost = 0;
                            bdone = true;
                            SaveRecordInfo(c);

                            if (c.m_onRecordInfChanged != null)
                            {
                                c.m_onRecordInfChanged();
                            }
                            break;
                        }
                    }
                }

                if (!bdone)
                {
                    if (res == eRecordBuyRes.eRecordBuyRes_BEFORE)
                    {
                        res = eRecordBuyRes.eRecordBuyRes_None;
                    }
                }
            }

            if (m_onRecordBuyRes != null)
            {
                m_onRecordBuyRes(strRecName, res);
            }
        }

        /// <summary>
        /// Returns an empty string for an unknown id.
        /// </summary>
        internal string GetUrlByConfig(int id)
        {
            if (!m_mapUrl.ContainsKey(id))
            {
                return string.Empty;
            }

            return m_mapUrl[id];
        }

        /// <summary>
        /// Stores the accepted client version range in order, then widens it so the running client
        /// always falls inside. Example: client 1020300 with a range of 1030000–1050000 lowers the
        /// minimum to 1020300. SetClientVersion should run first, because the widening uses
        /// m_iClientVersion.
        /// </summary>
        public void SetMatchClientVersionScope(int iMinVersion, int iMaxVersion)
        {
            if (VersionCompare(iMinVersion, iMaxVersion) > 0)
            {
                m_iMinClientVersion = iMaxVersion;
                m_iMaxClientVersion = iMinVersion;
            }
            else
            {
                m_iMinClientVersion = iMinVersion;
                m_iMaxClientVersion = iMaxVersion;
            }

            if (VersionCompare(m_iMinClientVersion, m_iClientVersion) > 0)
            {
                m_iMinClientVersion = m_iClientVersion;
            }

            if (VersionCompare(m_iMaxClientVersion, m_iClientVersion) < 0)
            {
                m_iMaxClientVersion = m_iClientVersion;
            }
        }

        /// <summary>
        /// Returns -1 below the minimum, 1 above the maximum, and 0 inside the range, with both
        /// ends included.
        /// </summary>
        int VersionCheck(int iVersion)
        {
            if (VersionCompare(m_iMinClientVersion, iVersion) > 0)
            {
                return -1;
            }
            if (VersionCompare(m_iMaxClientVersion, iVersion) < 0)
            {
                return 1;
            }
            return 0;
        }

        /// <summary>
        /// Removes the leading dot-separated part from strV and returns it as a number; a part that
        /// is not an integer gives 0. Example: "3.12.7" returns 3 and leaves "12.7". An empty
        /// string returns 0 and stays empty.
        /// </summary>
        static int GetNextV(ref string strV)
        {
            string v_ = "0";
            int idx = strV.IndexOf(".");
            if (idx >= 0)
            {
                v_ = strV.Substring(0, idx);
                strV = strV.Substring(idx + 1);
            }
            else
            {
                v_ = strV;
                strV = string.Empty;
            }

            int v = 0;
            int.TryParse(v_, out v);
            return v;
        }

        public static int VersionCompare(int iV1, int iV2)
        {
            if (iV1 > iV2)
            {
                return 1;
            }
            else if (iV1 < iV2)
            {
                return -1;
            }

            return 0;
        }

        /// <summary>
        /// Packs up to four dot-separated parts into one int, with two decimal digits for each part
        /// after the first. Example: "1.2.3" gives 1*1000000 + 2*10000 + 3*100 = 1020300. Parts
        /// after the fourth are ignored, and a part of 100 or more spills into the slot above it.
        /// </summary>
        public static int VersionConvert(string strV)
        {
            int v = 0;
            int h = 1000000;
            string src = strV;

            do
            {
                int a = GetNextV(ref src);
                v += a * h;
                // h runs 1000000, 10000, 100, 1 and then 0, which ends the loop.
                h /= 100;
            } while (h >= 1 && src.Length > 0);

            return v;
        }

        public void SetClientVersion(string strClientVerion)
        {
            m_iClientVersion = VersionConvert(strClientVerion);
        }

        /// <summary>
        /// Countdown in the same units as ftimepass. StartPlay sets it to 0, so the first check
        /// runs at once.
        /// </summary>
        float m_fRequestFileIv = 0.0f;
        /// <summary>
        /// Every 5 units of ftimepass it checks the player task. Without a task, playback ends with
        /// an Unknown error. With under 20 000 ms of real time left, it asks the task for more data
        /// and pauses with ErrorFile if that fails.
        /// </summary>
        public void AutoRequestFile(float ftimepass)
        {
            if (m_fRequestFileIv > 0.0f)
            {
                m_fRequestFileIv -= ftimepass;
            }
            else
            {
                m_fRequestFileIv = 5.0f;
                if (m_RecordToPlayer == null)
                {
                    RecordError = eRecordError.eRecordError_Unknown;
                    RaiseEvent(eRecordEvent.eRecordEvent_ErrorFile, null, null);
                    End();
                    return;
                }
                // m_iRemainRealTime is the recorded time left divided by the time scale, so faster
                // playback asks for data earlier. Example: 30 000 ms left at 2x is 15 000 real ms,
                // which is under the limit.
                if (m_iRemainRealTime < 20 * 1000)
                {
                    int ret = m_RecordToPlayer.Update(true);
                    if (ret < 0)
                    {
                        RaiseEvent(eRecordEvent.eRecordEvent_ErrorFile, null, null);
                        Pause();
                    }
                }
            }
        }

        /////////////////////////////////////////////////////////////////////////////////////////////////
        ///// Snap

        public bool EnableSnap
        {
            set { m_bEnableSnap = value; }
        }

        /// <summary>
        /// Interval in milliseconds that _UpdateSnap uses.
        /// </summary>
        public void SnapIv(int v)
        {
            m_iSnapIv = v;
        }

        /// <summary>
        /// Snapshot files are named "snap_" plus the record index inside dir, so dir must end in a
        /// separator.
        /// </summary>
        bool _CheckSnapFile(string dir, int iRecPos)
        {
            string snap_filename = dir + "snap_" + iRecPos.ToString();
            bool bExitis = File.Exists(snap_filename);
            if (!bExitis)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Loads the snapshot index of the current player record from
        /// "&lt;RemoteName&gt;_d/snapIdx": an Int32 version, then Int32 pairs of record index and
        /// snapshot version. Entries whose snap file is gone are dropped, as are repeated record
        /// indices. The rest are sorted by record index, and the file is rewritten if anything was
        /// dropped.
        /// </summary>
        void _InitSnapIdx()
        {
            m_lstSnapIndex.Clear();
            m_lstSnapIndexLoad.Clear();

            m_iLastSnapIdx = -1;
            // Without a player record the index stays empty, so seeking finds nothing.
            if (m_RecordToPlayer == null)
            {
                return;
            }
            CRecordInfo ri = m_RecordToPlayer.GetRecordInfo();
            if (ri == null)
            {
                return;
            }
            string idx_root = m_strLocalRoot + ri.RemoteName + "_d/";
            string filename = idx_root + "snapIdx";
            bool bExitis = File.Exists(filename);
            if (!bExitis)
            {
                return;
            }
            FileStream fs = new FileStream(filename, FileMode.Open);
            if (fs == null)
            {
                return;
            }
            bool bNeedSave = false;
            BinaryReader br = new BinaryReader(fs);
            m_iSnapIdxReadVersion = br.ReadInt32();

            while (br.BaseStream.Position < br.BaseStream.Length)
            {
                int iRecIdx = br.ReadInt32();
                int iVersion = br.ReadInt32();

                if (_CheckSnapFile(idx_root, iRecIdx))
                {
                    CSnapInfo si = new CSnapInfo();
                    si.m_iRecIdx = iRecIdx;
                    si.m_iVersion = iVersion;

                    m_lstSnapIndexLoad.Add(si);
                }
                else
                {
                    bNeedSave = true;
                }
            }

            // Sorting puts duplicates next to each other, so the loop below keeps one per record
            // index. List.Sort is not stable, so which duplicate survives is not fixed.
            m_lstSnapIndexLoad.Sort((lhs, rhs) => { return lhs.m_iRecIdx.CompareTo(rhs.m_iRecIdx); });

            int iLast = -1;
            foreach (CSnapInfo c in m_lstSnapIndexLoad)
            {
                if (c.m_iRecIdx != iLast)
                {
                    m_lstSnapIndex.Add(c);
                    iLast = c.m_iRecIdx;
                }
                else
                {
                    bNeedSave = true;
                }
            }

            fs.Close();

            if (bNeedSave)
            {
                _SaveSnapIdx();
            }
        }

        /// <summary>
        /// Rewrites the whole index with FileMode.Create, in the format _InitSnapIdx reads, from
        /// m_lstSnapIndex in its current order.
        /// </summary>
        void _SaveSnapIdx()
        {
            if (m_RecordToPlayer == null)
            {
                return;
            }
            CRecordInfo ri = m_RecordToPlayer.GetRecordInfo();
            if (ri == null)
            {
                return;
            }
            string filename = LocalRecordPath(ri.RemoteName + "_d/" + "snapIdx");
            if (filename == null)
            {
                return;
            }
            FileStream fs = new FileStream(filename, FileMode.Create);
            if (fs == null)
            {
                return;
            }
            BinaryWriter bw = new BinaryWriter(fs);
            bw.Write(m_iSnapIdxWriteVersion);
            foreach (CSnapInfo c in m_lstSnapIndex)
            {
                bw.Write(c.m_iRecIdx);
                bw.Write(c.m_iVersion);
            }
            bw.Close();
        }

        /// <summary>
        /// Searches m_lstSnapIndex[istart..iend] for the snapshot whose record time is closest to
        /// iTime. It keeps the best distance in iMinDelta and its position in iSnap. It relies on
        /// the index being sorted by record index and on record times never decreasing, so position
        /// order matches time order. Example: snapshot times 0, 10000, 20000, 30000 with iTime
        /// 12000 pick position 1, at distance 2000.
        /// </summary>
        void _SeekSnap(int istart, int iend, long iTime, ref long iMinDelta, ref int iSnap)
        {
            if (iMinDelta == 0)        //找到了，不用再找了
            {
                return;
            }

            if (iend < istart)
            {
                return;
            }

            if (istart < 0)
            {
                return;
            }

            if (iend >= m_lstSnapIndex.Count)
            {
                return;
            }

            int im = (istart + iend) >> 1;
            int iRecId = m_lstSnapIndex[im].m_iRecIdx;
            if (iRecId < 0)
            {
                return;
            }
            if (iRecId >= m_records.Count)
            {
                return;
            }


            long idtime = Math.Abs(iTime - m_records[iRecId].m_iTime);
            if (idtime < iMinDelta)
            {
                iSnap = im;
                iMinDelta = idtime;
            }

            if (iMinDelta == 0)
            {
                return;
            }

            if (istart == iend)
            {
                return;
            }


            // The midpoint lies before iTime, so the next snapshot is tried as the first candidate
            // at or after iTime. If it beats the best distance it is taken and the search ends;
            // otherwise the search continues in the upper half.
            if (m_records[iRecId].m_iTime < iTime)
            {
                istart = Math.Min(im + 1, iend);
                iRecId = m_lstSnapIndex[istart].m_iRecIdx;
                idtime = m_records[iRecId].m_iTime - iTime;

                if (idtime >= 0 && idtime < iMinDelta)
                {
                    iSnap = istart;
                    iMinDelta = idtime;
                    return;
                }

                _SeekSnap(istart, iend, iTime, ref iMinDelta, ref iSnap);
            }
            else
            {
                // Mirror case: the snapshot just below the midpoint is tried as a candidate at or
                // before iTime. Math.Max keeps the range non-empty, and the range still shrinks on
                // every call, so the recursion ends.
                iend = Math.Max(im - 1, istart);
                iRecId = m_lstSnapIndex[iend].m_iRecIdx;
                idtime = iTime - m_records[iRecId].m_iTime;

                if (idtime >= 0 && idtime < iMinDelta)
                {
                    iSnap = iend;
                    iMinDelta = idtime;
                    return;
                }

                _SeekSnap(istart, iend, iTime, ref iMinDelta, ref iSnap);
            }
        }

        /// <summary>
        /// Applies a snapshot that ApplySnap requested; Update calls it only in battle once
        /// everything is loaded. On failure playback pauses with the LoadSnap error. On success,
        /// Reset tells listeners that the state jumped.
        /// </summary>
        void UpdateApplySnap()
        {
            if (m_iCurrentSnap < 0 || m_iCurrentSnap >= m_lstSnapIndex.Count)
            {
                return;
            }

            if (m_RecordToPlayer == null)
            {
                return;
            }

            CRecordInfo ri = m_RecordToPlayer.GetRecordInfo();
            if (ri == null)
            {
                return;
            }

            if (!_DoApplySnap())
            {
                Pause();
                RecordError = eRecordError.eRecordError_LoadSnap;
                RaiseEvent(eRecordEvent.eRecordEvent_ErrorFile, null, null);
                return;
            }
            RaiseEvent(eRecordEvent.eRecordEvent_Reset, null, null);
        }

        /// <summary>
        /// Decides whether to write a snapshot for record m_iCurrent during battle playback. A
        /// snapshot at exactly this record with an older version is rewritten. Otherwise a new one
        /// needs m_iSnapIv ms since the previous snapshot and at least half that before the next.
        /// Example with 10 000: previous at 40 000 and current at 47 000 gives no snapshot; at 52
        /// 000 with the next at 55 000 there is none either, since 3 000 is under 5 000.
        /// </summary>
        void _UpdateSnap()
        {
            if (!m_bEnableSnap)
            {
                return;
            }

            if (GameStateMgr.GetInstance().CurrentState != GameState.GameState_Battle)
            {
                return;
            }

            if (!LevelInfoManager.GetInstance().m_AllLoaded.Value || !LevelInfoManager.GetInstance().m_BattleStarted.Value)
            {
                return;
            }

            bool bDoSnap = true;
            // With no snapshots yet, one is always written.
            if (m_lstSnapIndex.Count > 0)
            {
                if (m_iLastSnapIdx < 0)
                {
                    m_iLastSnapIdx = 0;
                }

                // Moves past every snapshot at or before m_iCurrent. The decrement then steps back
                // to the last of them, or to -1 if there is none.
                while (m_iLastSnapIdx < m_lstSnapIndex.Count && m_iCurrent >= m_lstSnapIndex[m_iLastSnapIdx].m_iRecIdx)
                {
                    ++m_iLastSnapIdx;
                }
                --m_iLastSnapIdx;
                if (m_iLastSnapIdx >= 0 &&
                    m_lstSnapIndex[m_iLastSnapIdx].m_iRecIdx == m_iCurrent &&
                    m_lstSnapIndex[m_iLastSnapIdx].m_iVersion < m_iSnapWriteVersion)           //rewrite
                {
                    bDoSnap = true;
                }
                else
                {
                    if (m_iLastSnapIdx >= 0)
                    {
                        int delta = (int)(m_records[m_iCurrent].m_iTime -
                            m_records[m_lstSnapIndex[m_iLastSnapIdx].m_iRecIdx].m_iTime);
                        if (delta < m_iSnapIv)
                        {
                            bDoSnap = false;
                        }
                    }

                    if (bDoSnap)
                    {
                        int iNext = m_iLastSnapIdx + 1;
                        if (iNext >= 0 && iNext < m_lstSnapIndex.Count)
                        {
                            int delta = (int)(m_records[m_lstSnapIndex[iNext].m_iRecIdx].m_iTime -
                                m_records[m_iCurrent].m_iTime);
                            if (delta < (m_iSnapIv >> 1))
                            {
                                bDoSnap = false;
                            }
                        }
                    }
                }
            }

            if (bDoSnap)
            {
                _DoSnap();
            }
        }

        public int SnapReadVersion()
        {
            return m_iSnapReadVersion;
        }

        /// <summary>
        /// Writes the managers in a fixed order that _LoadSnap reads back in the same order. A
        /// change to one sequence must be matched in the other.
        /// </summary>
        void _SaveSnap(BinaryWriter bw)
        {
            DynamicCharactorMgr.GetInstance().Save(bw);
            LevelInfoManager.GetInstance().Save(bw);
            BattlePlayerBagManager.GetInstance().Save(bw);
            AbnormalManager.GetInstance().Save(bw);
            if (m_OnSaveSnap != null)
            {
                m_OnSaveSnap(bw);
            }
        }

        /// <summary>
        /// Writes "snap_&lt;m_iCurrent&gt;" as an Int32 version, an Int16 game state and the
        /// manager data, then records it in the index. It depends on m_iLastSnapIdx from
        /// _UpdateSnap, which runs just before it. Exceptions are logged, not thrown.
        /// </summary>
        void _DoSnap()
        {
            if (GameStateMgr.GetInstance().CurrentState != GameState.GameState_Battle)
            {
                return;
            }

            try
            {
                CRecordInfo ri = m_RecordToPlayer.GetRecordInfo();
                string snapidx = LocalRecordPath(ri.RemoteName + "_d/" + "snap_" + m_iCurrent);
                if (snapidx == null)
                {
                    return;
                }
                FileStream fs = new FileStream(snapidx, FileMode.Create);
                BinaryWriter bw = new BinaryWriter(fs);

                bw.Write(m_iSnapWriteVersion);
                bw.Write((short)GameStateMgr.GetInstance().CurrentState);
                _SaveSnap(bw);
                bw.Close();

                // A new entry goes right after the last snapshot before it, which keeps record
                // order. An entry at the same record only gets its version updated.
                if (m_iLastSnapIdx >= 0)
                {
                    if (m_lstSnapIndex[m_iLastSnapIdx].m_iRecIdx != m_iCurrent)
                    {
                        CSnapInfo si = new CSnapInfo();
                        si.m_iVersion = m_iSnapWriteVersion;
                        si.m_iRecIdx = m_iCurrent;
                        m_lstSnapIndex.Insert(m_iLastSnapIdx + 1, si);
                        _SaveSnapIdx();
                    }
                    else
                    {
                        if (m_lstSnapIndex[m_iLastSnapIdx].m_iVersion != m_iSnapWriteVersion)
                        {
                            m_lstSnapIndex[m_iLastSnapIdx].m_iVersion = m_iSnapWriteVersion;
                            _SaveSnapIdx();
                        }
                    }
                }
                else
                {
                    // With no earlier snapshot, the entry is appended.
                    CSnapInfo si = new CSnapInfo();
                    si.m_iVersion = m_iSnapWriteVersion;
                    si.m_iRecIdx = m_iCurrent;
                    m_lstSnapIndex.Add(si);
                    _SaveSnapIdx();
                }
            }
            catch (Exception e)
            {
                DevDebug.LogError("_DoSnap error " + e.ToString());
            }
        }

        /// <summary>
        /// Ends every abnormal effect and disposes the AI manager before restoring, then loads each
        /// manager. The first section that fails stops the load with false and leaves later
        /// sections untouched.
        /// </summary>
        bool _LoadSnap(BinaryReader br)
        {
            AbnormalManager.GetInstance().EndAll();
            AICharactorManger.GetInstance().Dispose();
            if (!DynamicCharactorMgr.GetInstance().Load(br))
            {
                return false;
            }

            if (!LevelInfoManager.GetInstance().Load(br))
            {
                return false;
            }

            if (!BattlePlayerBagManager.GetInstance().Load(br))
            {
                return false;
            }

            if (!AbnormalManager.GetInstance().Load(br))
            {
                return false;
            }

            if (m_OnLoadSnap != null)
            {
                if (!m_OnLoadSnap(br))
                {
                    return false;
                }
            }
            return true;
        }

        bool _DoApplySnap()
        {
            // The pending index is cleared first, so a failed snapshot is not retried on later
            // frames.
            int iApplySnap = m_iCurrentSnap;
            m_iCurrentSnap = -1;

            try
            {
                CRecordInfo ri = m_RecordToPlayer.GetRecordInfo();
                string snap_filename = m_strLocalRoot + ri.RemoteName + "_d/" + "snap_" + m_lstSnapIndex[iApplySnap].m_iRecIdx;
                FileStream fs = new FileStream(snap_filename, FileMode.Open);
                if (fs == null)
                {
                    DevDebug.LogError("ApplySnap file missing " + snap_filename);
                    m_iCurrentSnap = -1;
                    return false;
                }

                BinaryReader br = new BinaryReader(fs);
                m_iSnapReadVersion = br.ReadInt32();

                GameState gs = (GameState)br.ReadInt16();
                if (!_LoadSnap(br))
                {
                    DevDebug.LogError("_DoApplySnap _LoadSnap error");
                    br.Close();
                    return false;
                }

                br.Close();

                // The index is updated when the file's version differs from the stored one.
                if (m_iSnapReadVersion != m_lstSnapIndex[iApplySnap].m_iVersion)
                {
                    m_lstSnapIndex[iApplySnap].m_iVersion = m_iSnapReadVersion;
                    _SaveSnapIdx();
                }

                // Playback resumes at the record after the snapshot's record, because the snapshot
                // was taken after that record had been processed.
                _GotoRecord(m_lstSnapIndex[iApplySnap].m_iRecIdx);
                m_iLastSnapIdx = iApplySnap;
                return true;
            }
            catch (Exception e)
            {
                DevDebug.LogError("_DoApplySnap " + e.ToString());
                return false;
            }
        }

        /// <summary>
        /// Only checks the snapshot header here, which must hold the Battle state. The load itself
        /// waits for UpdateApplySnap, and SeekToBattle first steps playback toward the battle if it
        /// is elsewhere. A failure resets the pending index to -1.
        /// </summary>
        void ApplySnap(int iSnap)
        {
            m_iCurrentSnap = iSnap;
            if (m_iCurrentSnap < 0 || m_iCurrentSnap >= m_lstSnapIndex.Count)
            {
                return;
            }

            if (m_RecordToPlayer == null)
            {
                m_iCurrentSnap = -1;
                return;
            }
            CRecordInfo ri = m_RecordToPlayer.GetRecordInfo();
            if (ri == null)
            {
                m_iCurrentSnap = -1;
                return;
            }

            try
            {
                string snap_filename = m_strLocalRoot + ri.RemoteName + "_d/" + "snap_" + m_lstSnapIndex[m_iCurrentSnap].m_iRecIdx;
                FileStream fs = new FileStream(snap_filename, FileMode.Open);
                if (fs == null)
                {
                    DevDebug.LogError("ApplySnap file missing " + snap_filename);
                    m_iCurrentSnap = -1;
                    return;
                }

                BinaryReader br = new BinaryReader(fs);
                int iVersion = br.ReadInt32();
                GameState gs = (GameState)br.ReadInt16();
                br.Close();


                if (gs != GameState.GameState_Battle)
                {
                    DevDebug.LogError("ApplySnap State error" + snap_filename);
                    m_iCurrentSnap = -1;
                    return;
                }

                SeekToBattle();
            }
            catch (Exception e)
            {
                m_iCurrentSnap = -1;
                DevDebug.LogError("ApplySnap error  " + e.ToString());
            }
        }

        void SeekSnap(long iTime, ref int iSnap)
        {
            // iSnap keeps its incoming value when there are no snapshots.
            long idtMin = Int64.MaxValue;
            _SeekSnap(0, m_lstSnapIndex.Count - 1, iTime, ref idtMin, ref iSnap);
        }

        /// <summary>
        /// Returns the record time of a snapshot in ms, or -1 for an invalid position.
        /// </summary>
        long GetSnapTime(int iSnap)
        {
            if (iSnap >= 0 && iSnap < m_lstSnapIndex.Count)
            {
                int iRec = m_lstSnapIndex[iSnap].m_iRecIdx;
                if (iRec >= 0 && iRec < m_records.Count)
                {
                    return m_records[iRec].m_iTime;
                }
            }
            return -1;
        }

        /// <summary>
        /// True when the nearest snapshot is before the current time, or when it is not but the
        /// snapshot before it is.
        /// </summary>
        public bool CanSeekPrev()
        {
            if (CheckMode(eRecordMode.eRecordMode_Play))
            {
                int iSnap = -1;
                SeekSnap(m_iCurTime, ref iSnap);

                long iTime = GetSnapTime(iSnap);
                if (iTime < 0)
                {
                    return false;
                }

                if (iTime < m_iCurTime)
                {
                    return true;
                }
                else
                {
                    if (iSnap > 0)
                    {
                        --iSnap;
                        iTime = GetSnapTime(iSnap);
                        if (iTime < m_iCurTime)
                        {
                            return true;
                        }
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Goes to the nearest snapshot, but steps one further back when that snapshot is later
        /// than 5 s before now, so pressing again moves on. Example: at 33 000 with the nearest at
        /// 30 000, -3 000 &gt; -5 000, so it goes to the previous snapshot.
        /// </summary>
        public void SeekPrev()
        {
            if (CheckMode(eRecordMode.eRecordMode_Play))
            {
                int iSnap = -1;
                SeekSnap(m_iCurTime, ref iSnap);

                long iTime = GetSnapTime(iSnap);
                if (iTime < 0)
                {
                    return;
                }

                if (iTime - m_iCurTime > -5 * 1000 && iSnap > 0)
                {
                    --iSnap;
                }

                ApplySnap(iSnap);
            }
        }

        /// <summary>
        /// Mirror of CanSeekPrev, looking for a snapshot after the current time.
        /// </summary>
        public bool CanSeekNext()
        {
            if (CheckMode(eRecordMode.eRecordMode_Play))
            {
                int iSnap = -1;
                SeekSnap(m_iCurTime, ref iSnap);

                long iTime = GetSnapTime(iSnap);
                if (iTime < 0)
                {
                    return false;
                }

                if (iTime > m_iCurTime)
                {
                    return true;
                }
                else
                {
                    if (iSnap < m_lstSnapIndex.Count - 1)
                    {
                        ++iSnap;
                        iTime = GetSnapTime(iSnap);
                        if (iTime > m_iCurTime)
                        {
                            return true;
                        }
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Goes to the nearest snapshot, or to the next one when the nearest lies less than 5 s
        /// ahead or is behind. Example: at 28 000 with the nearest at 30 000, 2 000 &lt; 5 000, so
        /// the following snapshot is picked.
        /// </summary>
        public void SeekNext()
        {
            if (CheckMode(eRecordMode.eRecordMode_Play))
            {
                int iSnap = -1;
                SeekSnap(m_iCurTime, ref iSnap);

                long iTime = GetSnapTime(iSnap);
                if (iTime < 0)
                {
                    return;
                }

                if (iTime - m_iCurTime < 5 * 1000 && iSnap < m_lstSnapIndex.Count - 1)
                {
                    ++iSnap;
                }

                ApplySnap(iSnap);
            }
        }

        /// <summary>
        /// Advances in one of three ways. A state jump steps records one by one within this frame
        /// until the target state is reached or _UpdatePlay stops. A time jump plays faster the
        /// farther away the target is. Otherwise records play by ftimepass seconds per call.
        /// </summary>
        void UpdatePlay(float ftimepass)
        {
            if (m_JumptoState != GameState.GameState_Default)
            {
                while (_UpdatePlay(-1.0f))
                {
                    if (GameStateMgr.GetInstance().CurrentState == m_JumptoState)
                    {
                        m_JumptoState = GameState.GameState_Default;
                        break;
                    }
                }
            }
            else
            {
                if (m_iJumptoTime > 0)
                {
                    long remain = m_iJumptoTime - m_iCurTime;
                    if (remain <= 0)
                    {
                        // Target reached: the speed returns to 1x, and normal play with snapshots
                        // resumes.
                        m_iJumptoTime = -1;
                        _RestoreSpeed();
                        _UpdatePlay(ftimepass);
                    }
                    else
                    {
                        // Speed falls in a straight line from 32x to 1x over the last 60 s, and is
                        // 99x when the target is farther away. Example: 30 000 ms left gives 1 +
                        // 31 * 0.5 = 16.5x. No snapshots are written during the jump.
                        const long iMaxTime = 60 * 1000;
                        if (remain > iMaxTime)
                        {
                            Time.timeScale = 99.0f;
                        }
                        else
                        {
                            Time.timeScale = 1.0f + 31.0f * ((float)remain / (float)iMaxTime);
                        }
                        _UpdatePlay(ftimepass, false);
                    }
                }
                else
                {

                    // Before the server start record, once battle init reaches 100, each call
                    // advances at least 120 s, so the pre-battle records are consumed quickly.
                    if (!LevelInfoManager.GetInstance().BServerStart &&
                        LevelInfoManager.GetInstance().m_BattleInitRate.Value >= 100)
                    {
                        ftimepass = Math.Max(ftimepass, 120);
                    }
                    _UpdatePlay(ftimepass);
                }
            }
        }

        /// <summary>
        /// Processes due records. It returns true while records remain and the server start was not
        /// just reached. A negative ftimepass processes exactly one record and moves the clock to
        /// that record's time. Otherwise the clock moves by ftimepass seconds and every record up
        /// to the clock is processed.
        /// </summary>
        bool _UpdatePlay(float ftimepass, bool bSnap = true)
        {
            // After the server start, play waits until all level data has loaded.
            if (LevelInfoManager.GetInstance().BServerStart
                && !LevelInfoManager.GetInstance().m_AllLoaded.Value)
            {
                return false;
            }

            bool bFinish = true;
            bool bStepOne = ftimepass < 0;

            if (!bStepOne)
            {
                m_iCurTime += (int)(ftimepass * 1000);
            }
            while (m_iCurrent < m_records.Count)
            {
                OBRecord rd = m_records[m_iCurrent];
                if (rd == null)
                {
                    ++m_iCurrent;
                    continue;
                }
                if (!bStepOne && rd.m_iTime > m_iCurTime)
                {
                    break;
                }
                bool bServerStartOld = LevelInfoManager.GetInstance().BServerStart;
                ProcessRecord(rd);

                // Snapshots come after ProcessRecord and before ++m_iCurrent, so snapshot N holds
                // the state after record N.
                if (!bStepOne)
                {
                    if (bSnap)
                    {
                        _UpdateSnap();
                    }
                }

                ++m_iCurrent;

                // The record that turned server start on sets the clock and battle start time to
                // its own time and ends this call, so the level can load before more records play.
                if (LevelInfoManager.GetInstance().BServerStart && !bServerStartOld)
                {
                    m_iCurTime = rd.m_iTime;
                    m_iBattleStartTime = m_iCurTime;
                    bFinish = false;
                    break;
                }

                if (bStepOne)
                {
                    m_iCurTime = rd.m_iTime;
                    bFinish = true;
                    break;
                }
            }

            // Combat open is raised once, when the playback time reaches the record's battle open
            // time.
            if(!LevelInfoManager.GetInstance().BattleOpened)
            {
                if (IsBattleOpened())
                {
                    LevelEventManager.GetInstance().RaiseEvent(LevelEventDefine.ELE_COMBAT_OPEN, null, null);
                    LevelInfoManager.GetInstance().BattleOpened = true;
                }
            }

            bFinish = bFinish && m_iCurrent < m_records.Count;
            return bFinish;
        }

        /// <summary>
        /// Sets the fast-forward target in ms. SeekToBattle first makes sure a battle will be
        /// reached.
        /// </summary>
        void SeekToTime(int iTime)
        {
            SeekToBattle();
            m_iJumptoTime = iTime;
        }

        /// <summary>
        /// Example: with the last record at 600 000 and iTimeToEnd of 30 000, the target is 570
        /// 000.
        /// </summary>
        public void SeekToNearEnd(int iTimeToEnd)
        {
            if (CheckMode(eRecordMode.eRecordMode_Play))
            {
                if (m_records.Count > 0)
                {
                    SeekToTime((int)(m_records[m_records.Count - 1].m_iTime - iTimeToEnd));
                }
            }
        }

        /// <summary>
        /// Outside battle, UpdatePlay then steps records until the state becomes LoadingLevel. In
        /// battle nothing changes.
        /// </summary>
        public void SeekToBattle()
        {
            if (CheckMode(eRecordMode.eRecordMode_Play))
            {
                if (GameStateMgr.GetInstance().CurrentState != GameState.GameState_Battle)
                {
                    m_JumptoState = GameState.GameState_LoadingLevel;
                }
            }
        }

        /////////////////////////////////////////////////////////////////////////////////////////////////
        ///// Start Record

        public void AddInitSnapRec()
        {
            // The record is stamped with the current clock and appended at the end, whatever the
            // mode.
            OBRecord ri = new OBRecord();
            ri.BeginWrite(OBRecord.eOBRecordType.eOBRecordType_InitSnap, m_iCurTime);
            ri.WriteInitSnap();
            ri.EndWrite();
            AppendRecord(ri);
        }

        public void AddGameStateSnap()
        {
            OBRecord ri = new OBRecord();
            ri.BeginWrite(OBRecord.eOBRecordType.eOBRecordType_StateSnap, m_iCurTime);
            ri.WriteStateSnap();
            ri.EndWrite();
            AppendRecord(ri);
        }

        public void CreateSnapRec()
        {

            // Only battle writes a snapshot record. Recording appends it, while playback inserts
            // it at m_iCurrent and moves past it, so it is not processed again.
            if (GameStateMgr.GetInstance().CurrentState == GameState.GameState_SeleteHero)
            {

            }
            else  if (GameStateMgr.GetInstance().CurrentState == GameState.GameState_Battle)
            {
                OBRecord ri = new OBRecord();
                ri.BeginWrite(OBRecord.eOBRecordType.eOBRecordType_GameSnap, m_iCurTime);
                ri.WriteGameSnap();
                ri.EndWrite();

                if (CheckMode(eRecordMode.eRecordMode_Rec))
                {
                    AppendRecord(ri);
                }
                else
                {
                    AddRecordCurrent(ri);
                }
            }
        }
        /// <summary>
        /// Positions playback just after record iCurrent, with the clock at that record's time.
        /// Indices outside the list are clamped for the time lookup, and with no records the clock
        /// is 0.
        /// </summary>
        void _GotoRecord(int iCurrent)
        {
            m_iCurrent = iCurrent + 1;
            if (m_records.Count <= 0)
            {
                m_iCurTime = 0;
                return;
            }

            if (iCurrent < 0)
            {
                iCurrent = 0;
            }
            else  if (iCurrent >= m_records.Count)
            {
                iCurrent = m_records.Count - 1;
            }
            m_iCurTime = m_records[iCurrent].m_iTime;

            _UpdateServerTime();
        }

        /// <summary>
        /// Counts the battle clock down from 7200 by whole seconds since battle start. Example: 30
        /// 500 ms after the start gives 7200 - 30 = 7170.
        /// </summary>
        void _UpdateServerTime()
        {
            int iServerBeginTime = 7200;

            int itime = (int)(m_iCurTime - m_iBattleStartTime);
            LevelInfoManager.GetInstance().m_BattleTime.ValueInt = iServerBeginTime - itime / 1000;
        }

        /// <summary>
        /// Resets the error and queues a background load for recInfo. A null record does nothing.
        /// </summary>
        public void BeginLoadRecord(CRecordInfo recInfo)
        {
            if (recInfo == null)
            {
                return;
            }

            m_eRecordError = eRecordError.eRecordError_NoError;

            AddLoadTask(recInfo);
        }

        /// <summary>
        /// Updates every background load task. A nonzero state ends the task: a negative one raises
        /// ErrorFile, a positive one LoadOver, and the record's change callback is called once.
        /// Finished ids are removed after the loop, because a Dictionary cannot change while its
        /// values are being enumerated.
        /// </summary>
        void UpdateLoadRecord(float ftimepass)
        {
            m_lsttoDel.Clear();
            foreach (OBRecordLoadTask ot in m_dicRecordLoadTask.Values)
            {
                int iState = ot.Update(true);
                if (iState != 0)
                {
                    m_lsttoDel.Add(ot.GetRecordInfo().m_iID);

                    CRecordInfo ri = ot.GetRecordInfo();
                    if (iState < 0)
                    {
                        RaiseEvent_(eRecordEvent.eRecordEvent_ErrorFile, ri, null);
                    }
                    else
                    {
                        RaiseEvent_(eRecordEvent.eRecordEvent_LoadOver, ri, null);
                    }
                    if (ri != null && ri.m_onRecordInfChanged != null)
                    {
                        ri.m_onRecordInfChanged();
                    }
                }
            }
            foreach (var id in m_lsttoDel)
            {
                m_dicRecordLoadTask.Remove(id);
            }
            m_lsttoDel.Clear();
        }

        /// <summary>
        /// Inserts at the playback position and steps over the new record. With m_iCurrent out of
        /// range the record is dropped.
        /// </summary>
        void AddRecordCurrent(OBRecord r)
        {
            if (m_iCurrent >= 0 && m_iCurrent < m_records.Count)
            {
                m_records.Insert(m_iCurrent, r);
                ++m_iCurrent;
            }
        }

        /// <summary>
        /// Needs m_RecordToPlayer prepared by PlayRecordInfo, because _InitialForPlay reads its
        /// record for the snapshot index. Local parts are loaded and merged before PlayStart. A
        /// jump to hero selection is then set, so the first Update steps records up to that state.
        /// </summary>
        void StartPlay()
        {
            m_eRecMode = eRecordMode.eRecordMode_Play;
            m_eRecordError = eRecordError.eRecordError_NoError;
            _InitialForPlay();
            m_bPause = false;
            m_iTimeScaleIdx = 1;
            m_fRequestFileIv = 0;
            DevDebug.LogError("LoadBegin Time: " + DateTime.Now.Ticks);
            m_RecordToPlayer.LoadAllLocal();
            DevDebug.LogError("LoadOver Time: " + DateTime.Now.Ticks);
            AppendLoadRecord();
            RaiseEvent(eRecordEvent.eRecordEvent_PlayStart, null, null);
            m_JumptoState = GameState.GameState_SeleteHero;
        }

        void StartRecord()
        {
            m_eRecMode = eRecordMode.eRecordMode_Rec;
            _InitialForPlay();
        }

        public bool CheckMode(eRecordMode e)
        {
            return m_eRecMode == e;
        }

        /// <summary>
        /// Returns 0 when nothing has been played yet.
        /// </summary>
        public int CurrentRecordVersion()
        {
            if (m_RecordToPlayer == null)
            {
                return 0;
            }

            return m_RecordToPlayer.GetRecordInfo().m_iClientVer;
        }

        /// <summary>
        /// Leaves any mode. RequestQuitLook runs first, a recording is saved, load tasks stop and
        /// the time scale returns to 1. Duplicate message counts are logged and cleared when that
        /// checking is on.
        /// </summary>
        public void End()
        {
            RequestQuitLook();

            if (m_eRecMode == eRecordMode.eRecordMode_Rec)
            {
                Save();
            }

            m_eRecMode = eRecordMode.eRecordMode_None;
            ClearLoadTask();
            RemoteManager.GetInstance().ResetRecieveTime();
            Time.timeScale = 1.0f;

            if (bCheckMsgDuplicated)
            {
                foreach (short c in duplicateSubCmd.Keys)
                {
                    DevDebug.LogError("SubCmd "+c.ToString()+"Times "+duplicateSubCmd[c]);
                }
                duplicateSubCmd.Clear();
            }
        }

        void AppendRecord(OBRecord r)
        {
            m_records.Add(r);
        }

        /// <summary>
        /// Works only in record mode. The message is stamped with m_iCurTime, which Update advances
        /// during hero selection and battle.
        /// </summary>
        public void AddMsgRecord(BaseStructRev bs)
        {
            if (m_eRecMode != eRecordMode.eRecordMode_Rec)
            {
                return;
            }

            OBRecord orc = new OBRecord();
            orc.BeginWrite(OBRecord.eOBRecordType.eOBRecordType_Msg, m_iCurTime);
            orc.WriteMsg(bs);
            orc.EndWrite();

            AppendRecord(orc);
        }

        /////////////////////////////////////////////////////////////////////////////////////////////////
        ///// Record 
        ///
        void _InitialForPlay()
        {
            // Resets the timeline, counters and clock for a new playback or recording. An
            // m_iBaseTime of -1 lets the next ReadFileToRecord apply the file's combat mode. The
            // snapshot index is reloaded last, so m_RecordToPlayer must already point at the
            // record.
            m_records.Clear();
            m_listRecordToAppend.Clear();
            m_lstBs.Clear();
            m_iRemainTime = 0;
            m_iRemainRealTime = 0;                     //游戏结束的真实时间
            m_iCurTime = 0;
            m_iCurrent = 0;
            m_iBaseTime = -1;
            m_iBattleStartTime = 0;
            lastStruct = null;
            duplicateSubCmd.Clear();
            _InitSnapIdx();
        }

        /// <summary>
        /// Writes s_iSaveVersion, then every record in order.
        /// </summary>
        public void Save()
        {
            FileStream fs = new FileStream("D://record", FileMode.Create);
            if (fs != null)
            {
                BinaryWriter bw = new BinaryWriter(fs);
                bw.Write(s_iSaveVersion);
                for (int i = 0; i < m_records.Count; ++i)
                {
                    m_records[i].Save(bw);
                }
                bw.Close();
                fs.Close();
            }
        }

        /// <summary>
        /// Reads the 64-byte header into s_sFileHeader. A short or unreadable stream returns false.
        /// </summary>
        static bool ReadFileHeader(BinaryReader br)
        {
            try
            {
                s_sFileHeader = new OB_FILE_HEADER();

                s_sFileHeader.nVersion = br.ReadInt32();
                s_sFileHeader.nServerId = br.ReadInt32();
                s_sFileHeader.nCombatId = br.ReadInt32();
                s_sFileHeader.nMode = br.ReadInt32();
                s_sFileHeader.nPVPCreateTime = br.ReadInt32();
                s_sFileHeader.nFileRecordTime = br.ReadInt32();
                s_sFileHeader.iFileIdx = br.ReadInt32();
                s_sFileHeader.iFileFlag = br.ReadInt32();
                br.ReadBytes(OB_FILE_HEADER.iRes);
                return true;
            }
            catch (Exception e)
            {
                DevDebug.LogError("ReadFileHeader error" + e.ToString());
                return false;
            }
        }

        /// <summary>
        /// Uses a zero timeout, so a frame never blocks while a reader holds the list. The records
        /// then arrive on a later call.
        /// </summary>
        void AppendLoadRecord()
        {
            if (m_listRecordToAppend.Count > 0 && m_lstMutex.WaitOne(0))
            {
                m_records.AddRange(m_listRecordToAppend);
                m_listRecordToAppend.Clear();
                m_lstMutex.ReleaseMutex();
            }
        }

        /// <summary>
        /// Reads one local file into the pending list and merges it. Returns false when the file is
        /// missing or unreadable, or when ReadFileToRecord reports -1.
        /// </summary>
        bool Load(string strFile)
        {
            bool bExists = File.Exists(strFile);
            if (!bExists)
            {
                return false;
            }

            try
            {
                FileStream fs = new FileStream(strFile, FileMode.Open);
                if (ReadFileToRecord(fs) >= 0)
                {
                    AppendLoadRecord();
                    return true;
                }
                return false;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Dumps a record file as text. For each message record it writes its index, time and
        /// length, then each message's main and sub command and its data bytes in hex. Other record
        /// types are skipped.
        /// </summary>
        public void ParseFileTest(string strFile, string strOutFile)
        {
            // Clears the timeline first, so only this file's records are listed.
            _InitialForPlay();

            if (Load(strFile))
            {
                StreamWriter writer = null;
                if (File.Exists(strOutFile))
                {
                    File.Delete(strOutFile);
                }
                writer = File.CreateText(strOutFile);

                for (int i = 0; i < m_records.Count; ++i)
                {
                    OBRecord rd = m_records[i];
                    switch (rd.m_eType)
                    {
                        case OBRecord.eOBRecordType.eOBRecordType_Msg:
                            {
                                writer.WriteLine(string.Format("Packet:{0} time:{1} len:{2} 0x{2:X}",
                                    i, rd.m_iTime, rd.m_data.Length));
                                m_lstBs.Clear();
                                rd.ReadMsg(m_lstBs);
                                for (int j = 0; j < m_lstBs.Count; ++j)
                                {
                                    if (m_lstBs[j] == null || m_lstBs[j].data == null)
                                    {
                                        writer.WriteLine(string.Format("  Msg:{0} mainCom:{1} 0x{1:X} SubCom:{2} 0x{2:X} error",
                                        j, m_lstBs[j].mCommand, m_lstBs[j].mSubCommand));
                                        continue;
                                    }

                                    writer.WriteLine(string.Format("  Msg:{0} mainCom:{1} 0x{1:X} SubCom:{2} 0x{2:X} len:{3}",
                                        j, m_lstBs[j].mCommand, m_lstBs[j].mSubCommand, m_lstBs[j].data.Length));
                                    for (int k = 0; k < m_lstBs[j].data.Length; ++k)
                                    {
                                        writer.Write(string.Format("  {0:X} ", m_lstBs[j].data[k]));
                                    }

                                    writer.WriteLine();
                                }
                            }
                            break;
                        default:
                            break;
                    }
                }
                writer.Close();
            }
        }

        public long CurrentTime()
        {
            return m_iCurTime;
        }

        /// <summary>
        /// Works only in play mode. It freezes the characters along with the playback clock and
        /// signals PlayPropChanged.
        /// </summary>
        public void Pause()
        {
            if (CheckMode(eRecordMode.eRecordMode_Play))
            {
                m_bPause = true;
                DynamicCharactorMgr.GetInstance().Pause(true);
                RaiseEvent(eRecordEvent.eRecordEvent_PlayPropChanged, null, null);
            }
        }

        public void Continue()
        {
            if (CheckMode(eRecordMode.eRecordMode_Play))
            {
                m_bPause = false;
                DynamicCharactorMgr.GetInstance().Pause(false);
                RaiseEvent(eRecordEvent.eRecordEvent_PlayPropChanged, null, null);
            }
        }

        public bool Paused()
        {
            return m_bPause;
        }

        /// <summary>
        /// Jumps to the snapshot nearest iTime. Positions 0 and -1 are both skipped.
        /// </summary>
        public void GotoTime(int iTime)
        {
            if (CheckMode(eRecordMode.eRecordMode_Play))
            {
                int iSnap = -1;
                SeekSnap(iTime, ref iSnap);

                if (iSnap > 0)
                {
                    ApplySnap(iSnap);
                }
            }
        }

        /// <summary>
        /// True only when both messages have main command 50, the same sub command and
        /// byte-identical data.
        /// </summary>
        static bool CheckMsgSame(BaseStructRev checkmsg, BaseStructRev msg)
        {
            if (checkmsg == null)
            {
                return false;
            }

            if (checkmsg.mCommand != msg.mCommand)
            {
                return false;
            }

            if (checkmsg.mCommand != 50)
            {
                return false;
            }

            if (checkmsg.mSubCommand != msg.mSubCommand)
            {
                return false;
            }

            if (checkmsg.data.Length != msg.data.Length)
            {
                return false;
            }

            for (int i = 0; i < checkmsg.data.Length; i++)
            {
                if (checkmsg.data[i] != msg.data[i])
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Message records are decoded into m_lstBs, and each message is dispatched through
        /// NetManager as if it had just arrived. Init and state snapshot records restore their
        /// data. Hero-select and game snapshot records do nothing here.
        /// </summary>
        void ProcessRecord(OBRecord r)
        {
            switch (r.m_eType)
            {
                case OBRecord.eOBRecordType.eOBRecordType_Msg:
                    {
                        m_lstBs.Clear();
                        r.ReadMsg(m_lstBs);
                        // m_records[m_iCurrent] is the record being processed, because _UpdatePlay
                        // increments m_iCurrent only afterwards.
                        m_records[m_iCurrent].m_iMsgStart = iMsg;
                        for (int i = 0; i < m_lstBs.Count; ++i)
                        {
                            NetManager.GetInstance().OnNotifyRemoteEvent(m_lstBs[i], m_lstBs[i].mCommand, m_lstBs[i].mSubCommand);
                            ++iMsg;

                            // Counts, per sub command, how often a message repeats the one before
                            // it.
                            if (bCheckMsgDuplicated)
                            {
                                if (CheckMsgSame(lastStruct, m_lstBs[i]))
                                {
                                    if (!duplicateSubCmd.ContainsKey(lastStruct.mSubCommand))
                                    {
                                        duplicateSubCmd.Add(lastStruct.mSubCommand, 1);
                                    }
                                    else
                                    {
                                        duplicateSubCmd[lastStruct.mSubCommand]++;
                                    }
                                }

                                lastStruct = m_lstBs[i];
                            }

                            
                        }
                    }
                    break;

                case OBRecord.eOBRecordType.eOBRecordType_InitSnap:
                    {
                        r.ReadInitSnap();
                    }
                    break;
                case OBRecord.eOBRecordType.eOBRecordType_StateSnap:
                    {
                        r.ReadStateSnap();
                    }
                    break;
                case OBRecord.eOBRecordType.eOBRecordType_SelHeroSnap:
                    break;
                case OBRecord.eOBRecordType.eOBRecordType_GameSnap:
                    break;

                default:
                    break;
            }
        }

        /// <summary>
        /// Allows at most one task per record id. The task is kept only if Begin succeeds, and it
        /// uses CheckRecordHeader, which reads only each file's header.
        /// </summary>
        void AddLoadTask(CRecordInfo recInfo)
        {
            if (m_dicRecordLoadTask.ContainsKey(recInfo.m_iID))
            {
                return;
            }

            OBRecordLoadTask task = new OBRecordLoadTask();
            if (task.Begin(recInfo, false, 0, CheckRecordHeader, false))
            {
                m_dicRecordLoadTask.Add(recInfo.m_iID, task);
            }
        }

        void ClearLoadTask()
        {
            foreach (OBRecordLoadTask task in m_dicRecordLoadTask.Values)
            {
                task.Stop();
            }
        }

        /// <summary>
        /// Stops background loads and starts the single player task on recInfo, with
        /// ReadFileToRecord turning each file into records.
        /// </summary>
        bool PlayRecordInfo(CRecordInfo recInfo)
        {
            DevDebug.LogError("PlayRecord " + recInfo.RemoteName);
            ClearLoadTask();
            if (m_RecordToPlayer == null)
            {
                m_RecordToPlayer = new OBRecordLoadTask();
            }

            return m_RecordToPlayer.Begin(recInfo, true, 2, ReadFileToRecord, false);
        }

        /// <summary>
        /// Returns 1 when bit 0 of the header flags is set, 0 otherwise, and -1 for a null stream
        /// or a bad header.
        /// </summary>
        int CheckRecordHeader(FileStream fs)
        {
            try
            {
                if (fs != null)
                {
                    BinaryReader br = new BinaryReader(fs);
                    int res = 0;
                    if (!ReadFileHeader(br))
                    {
                        return -1;
                    }

                    if ((s_sFileHeader.iFileFlag & 1) != 0)
                    {
                        res = 1;
                    }
                    br.Close();
                    fs.Close();
                    return res;
                }
                return -1;
            }
            catch (Exception e)
            {
                DevDebug.LogError("OBRecordSystem ReadToRecordList " + e.Message);
                return -1;
            }
        }

        /// <summary>
        /// Reads one record file into m_listRecordToAppend. Returns 1 if header flag bit 0 is set,
        /// 0 otherwise, or -1 on failure. When flag bit 1 is set, the rest of the file is
        /// decompressed in memory first. Records read before a failing one stay in the pending
        /// list.
        /// </summary>
        int ReadFileToRecord(FileStream fs)
        {
            if (fs == null)
            {
                return -1;
            }

            try
            {
                BinaryReader br = new BinaryReader(fs);
                int iStop = 0;
                if (!ReadFileHeader(br))
                {
                    br.Close();
                    return -1;
                }

                if ((s_sFileHeader.iFileFlag & 1) != 0)
                {
                    iStop = 1;
                }

                // Only while no base time is set, which is the first file after _InitialForPlay,
                // does the header choose the remote combat mode.
                if (m_iBaseTime < 0)
                {
                    TSingleton<CombatDataRemoteManager>.GetInstance().SetRemoteMode((RemoteCombatMode)(s_sFileHeader.nMode));
                }

                if ((s_sFileHeader.iFileFlag & 2) != 0)
                {
                    byte[] buf = br.ReadBytes((int)(br.BaseStream.Length - br.BaseStream.Position));
                    if (buf == null)
                    {
                        br.Close();
                        return -1;
                    }
                    byte[] newbuf = null;
                    int newLength = RemoteManager.GetInstance().Uncompress(buf, ref newbuf);
                    if (newLength <= 0)
                    {
                        br.Close();
                        return -1;
                    }
                    MemoryStream ms = new MemoryStream(newbuf, 0, newLength);
                    br.Close();

                    br = new BinaryReader(ms);
                }

                // Waits here without a timeout, unlike AppendLoadRecord, so every record of this
                // file enters the pending list under one lock.
                m_lstMutex.WaitOne();
                OBRecord r = null;
                do
                {
                    r = new OBRecord();
                    if (r.Load(br, ref m_iBaseTime))
                    {
                        m_listRecordToAppend.Add(r);
                    }
                    else
                    {
                        r = null;
                        iStop = -1;
                        break;
                    }
                } while (r != null && br.BaseStream.Position < br.BaseStream.Length);

                m_lstMutex.ReleaseMutex();
                br.Close();
                return iStop;
            }
            catch (Exception e)
            {
                fs.Close();
                DevDebug.LogError("OBRecordSystem ReadToRecordList " + e.Message);
                return -1;
            }
        }


        // Record Info
        public void ClearRecordInfo()
        {
            m_lstRecordInfo.Clear();
        }

        /// <summary>
        /// Points each load task at the listed entry with its id, or stops the task when that id is
        /// no longer listed.
        /// </summary>
        void UpdateLoadTask()
        {
            foreach (OBRecordLoadTask ot in m_dicRecordLoadTask.Values)
            {
                CRecordInfo ri = GetRecordInfo(ot.GetRecordInfo().m_iID);
                if (ri == null)
                {
                    ot.Stop();
                    continue;
                }

                ot.UpdateRecordInfo(ri);
            }
        }

        public List<CRecordInfo> GetRecordInfoLst()
        {
            return m_lstRecordInfo;
        }

        /// <summary>
        /// Moves the index by spdadd, then clamps it to the table. From index 3, SpeedUp(2) gives
        /// 5, clamped to 4, which is 8x.
        /// </summary>
        public void SpeedUp(int spdadd = 1)
        {
            m_iTimeScaleIdx += spdadd;
            _SpeedApply();
        }

        public void SpeedDown(int spddec = 1)
        {
            m_iTimeScaleIdx -= spddec;
            _SpeedApply();
        }

        void UpdatePlaySpeed()
        {
        }

        void _RestoreSpeed()
        {
            m_iTimeScaleIdx = 1;
            _SpeedApply();
        }

        /// <summary>
        /// Clamps the index to 0..4 for the five speeds, applies the speed to Time.timeScale and
        /// notifies listeners.
        /// </summary>
        void _SpeedApply()
        {
            m_iTimeScaleIdx = Math.Max(0, m_iTimeScaleIdx);
            m_iTimeScaleIdx = Math.Min(m_fTimeScales.Length - 1, m_iTimeScaleIdx);
            Time.timeScale = m_fTimeScales[m_iTimeScaleIdx];
            RaiseEvent(eRecordEvent.eRecordEvent_PlayPropChanged, null, null);
        }

        /// <summary>
        /// Needs at least one record; Update calls it only after checking that m_iCurrent lies
        /// inside m_records. Example: 40 000 ms left at 2x gives 20 000 real ms.
        /// </summary>
        void _UpdatePlayProperty()
        {
            m_iRemainTime = (int)(m_records[m_records.Count - 1].m_iTime - m_iCurTime);
            m_iRemainRealTime = (int)(m_iRemainTime / Time.timeScale);
            _UpdateServerTime();
        }

        /// <summary>
        /// True once the playback clock reaches the record's stored battle open time.
        /// </summary>
        public bool IsBattleOpened()
        {
            if (CheckMode(eRecordMode.eRecordMode_Play) && m_RecordToPlayer != null)
            {
                CRecordInfo ri = m_RecordToPlayer.GetRecordInfo();
                return ri.m_iBattleOpenTime <= (int)CurrentTime();
            }
            return false;
        }

        /// <summary>
        /// During playback, the first call with no stored open time stores the current time, saves
        /// it and returns true. Later calls return whether the level marked the battle open.
        /// Outside playback it returns true.
        /// </summary>
        public bool CheckBattleOpen()
        {
            if (CheckMode(eRecordMode.eRecordMode_Play) && m_RecordToPlayer != null)
            {
                CRecordInfo ri = m_RecordToPlayer.GetRecordInfo();
                if (ri != null)
                {
                    if (ri.m_iBattleOpenTime == 0)
                    {
                        ri.m_iBattleOpenTime = (int)CurrentTime();
                        SaveRecordInfo(ri);
                        return true;
                    }
                    return LevelInfoManager.GetInstance().BattleOpened;
                }
            }
            return true;
        }

        /// <summary>
        /// True only when the player task has stopped fetching and has finished.
        /// </summary>
        public bool IsLoadingToEnd()
        {
            if (m_RecordToPlayer == null)
            {
                return false;
            }

            if (!m_RecordToPlayer.IsStopGet())
            {
                return false;
            }

            return m_RecordToPlayer.IsFinish();
        }

        /// <summary>
        /// Returns the time of the last loaded record in ms, or 0 without a player task or records.
        /// The value grows as more records are merged.
        /// </summary>
        public int TotalTimeLength()
        {
            if (m_RecordToPlayer == null)
            {
                return 0;
            }

            if (m_records == null || m_records.Count == 0)
            {
                return 0;
            }

            return (int)m_records[m_records.Count - 1].m_iTime;
        }

        public int TotalBattleTimeLength()
        {
            int iTotal = TotalTimeLength();
            return (int)(iTotal - m_iBattleStartTime);
        }

        public float PlaySpeed()
        {
            return m_fTimeScales[m_iTimeScaleIdx];
        }

        /// <summary>
        /// Per-frame driver. ftimepass is in seconds, as the *1000 conversions to the millisecond
        /// clock show.
        /// </summary>
        public void Update(float ftimepass)
        {
            ftimepass *= m_fTimeScale;
            switch (m_eRecMode)
            {
                case eRecordMode.eRecordMode_Play:
                    {
                        // Newly loaded records are merged first, so playback can use them in this
                        // frame.
                        AppendLoadRecord();
                        if (!m_bPause)
                        {
                            AutoRequestFile(ftimepass);
                        }

                        // Nothing more happens while no record is at m_iCurrent, such as before
                        // any data arrives or after the last record.
                        if (m_iCurrent < 0 || m_iCurrent >= m_records.Count || m_records.Count < 0)
                        {
                            return;
                        }

                        // Pending snapshots wait until the battle state is reached and all level
                        // data has loaded.
                        if (GameStateMgr.GetInstance().CurrentState == GameState.GameState_Battle &&
                            LevelInfoManager.GetInstance().m_AllLoaded.Value)
                        {
                            UpdateApplySnap();
                            UpdatePlaySpeed();
                        }

                        if (!m_bPause)
                        {
                            UpdatePlay(ftimepass);
                        }
                        _UpdatePlayProperty();
                    }
                    break;
                case eRecordMode.eRecordMode_Rec:
                    {
                        // Recording time runs only during hero selection and battle.
                        if (GameStateMgr.GetInstance().CurrentState != GameState.GameState_Battle &&
                            GameStateMgr.GetInstance().CurrentState != GameState.GameState_SeleteHero)
                        {
                            return;
                        }
                        m_iCurTime += (int)(ftimepass * 1000);
                    }
                    break;
                case eRecordMode.eRecordMode_None:
                    {
                        UpdateLoadRecord(ftimepass);
                        // Each event is dequeued under the lock and raised outside it.
                        while (m_queEvent.Count > 0)
                        {
                            CRecordEvent evt;
                            lock (m_queEvent)
                            {
                                evt = m_queEvent.Dequeue();
                            }
                            RaiseEvent(evt.m_evt, evt.m_RecordInfo, null);
                        }
                    }
                    break;
            }
        }
    }
}
