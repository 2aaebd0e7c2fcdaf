/*
 * Rebuilds the tournament step list on the OBTourment singleton. Read sets the type and replaces
 * every step with its time and name. It then reads the current server time and marks each step
 * whose time is not later than that time as finished. Invoke then signals that the steps changed.
 */
using selneRo.Project.Assets.Scripts.RemoteScript;
using selneRo.GameLogic.OB;
using xGameUtility;

namespace selneRo.RemoteScript.Struct.OB.OBRecord.Msg
{
    class OBTourmentReqStepRev : AutoIReceriver<OBTourmentReqStepRev>, IReceriver
    {
        public OBTourmentReqStepRev() { }

        public bool Read(BaseStructRev mRev)
        {
            TSingleton<OBTourment>.GetInstance().m_eType = (OBTourment.eOBTourmentType)mRev.ReadByte();
            TSingleton<OBTourment>.GetInstance().m_lstTourmentStep.Clear();
            int stepCount = mRev.ReadShort();
            for (int i = 0; i < stepCount; i++)
            {
                OBTourmentStep obTourmentSte = new OBTourmentStep();
                obTourmentSte.m_iTime = mRev.ReadUnInt();
                obTourmentSte.m_strStep = mRev.ReadBString();
                obTourmentSte.m_bFinish = false;
                TSingleton<OBTourment>.GetInstance().m_lstTourmentStep.Add(obTourmentSte);
            }
            uint iCurrTime = mRev.ReadUnInt();
            // This runs after the whole list is read because the current time follows the steps in
            // the stream; e.g. steps at 100, 200 and 300 with a current time of 200 mark the first
            // two as finished.
            for (int j = 0; j < stepCount; j++)
            {
                if (TSingleton<OBTourment>.GetInstance().m_lstTourmentStep[j].m_iTime <= iCurrTime)
                {
                    TSingleton<OBTourment>.GetInstance().m_lstTourmentStep[j].m_bFinish = true;
                }
            }
            return true;
        }

        public void Invoke()
        {
            TSingleton<OBTourment>.GetInstance().OnTourmentStepChanged();
        }

        public bool ShouldInvoke()
        {
            return true;
        }
    }
}
