/*
 * Fills in the match records of the current tournament step from the server. Read sets the
 * tournament type and step on the OBTourment singleton, then rebuilds that step's match list,
 * giving each match its mode, two scores and records. Invoke then tells OBTourment that the
 * records changed, so Read must complete first.
 */
using selneRo.Project.Assets.Scripts.RemoteScript;
using selneRo.GameLogic.OB;
using selneRo.Project.Assets.Scripts.OB;
using xGameUtility;

namespace selneRo.RemoteScript.Struct.OB.OBRecord.Msg
{
    class OBTourmentReqRev : AutoIReceriver<OBTourmentReqRev>, IReceriver
    {
        public OBTourmentReqRev() { }

        public bool Read(BaseStructRev mRev)
        {
            TSingleton<OBTourment>.GetInstance().m_eType = (OBTourment.eOBTourmentType)mRev.ReadByte();
            uint Step = mRev.ReadUnInt();
            //Here will get current step.
            TSingleton<OBTourment>.GetInstance().SetStep(Step);
            OBTourmentStep obTourmentStep = TSingleton<OBTourment>.GetInstance().CurrentStep();
            // If no current step is found, a fresh OBTourmentStep is filled instead; it is not
            // added to OBTourment here, but the stream is still consumed in full.
            if (null == obTourmentStep)
            {
                obTourmentStep = new OBTourmentStep();
            }
            obTourmentStep.m_TourmentInfoLst.Clear();
            int matchCount = mRev.ReadShort();
            for (int i = 0; i < matchCount; i++)
            {
                OBTourmentInfo dInfo = new OBTourmentInfo();
                dInfo.m_mode = mRev.ReadBString();
                dInfo.m_Score[0] = mRev.ReadByte();
                dInfo.m_Score[1] = mRev.ReadByte();
                int recordCount = mRev.ReadShort();
                dInfo.Clear();
                for (int j = 0; j < recordCount; j++)
                {
                    CRecordInfo record = new CRecordInfo();
                    // Each record reads its own fields from the stream and is then tagged with the
                    // name of the step it belongs to.
                    record.ReadFromMsg(mRev);
                    record.m_strTourmentStep = obTourmentStep.m_strStep;
                    dInfo.AddRecordInfoFromServer(record);
                }
                obTourmentStep.m_TourmentInfoLst.Add(dInfo);
            }
            return true;
        }

        public void Invoke()
        {
            TSingleton<OBTourment>.GetInstance().OnTourmentRecordsUpdate();
        }

        public bool ShouldInvoke()
        {
            return true;
        }
    }
}
