/*
 * Declares two small internal holders: one pairs a record event with its CRecordInfo, and the
 * other keeps a record index and a version, both starting at -1.
 */
namespace selneRo.Project.Assets.Scripts.OB
{
    using UnityEngine;
    using selneRo.GameLogic.OB;
    using selneRo.Project.Assets.Scripts.RemoteScript;
    using xGameData;
    using xGameUtility;

    internal class CRecordEvent
    {
        public eRecordEvent m_evt;
        public CRecordInfo m_RecordInfo;
    }

    internal class CSnapInfo
    {
        public int m_iRecIdx = -1;
        public int m_iVersion = -1;
    }
}
