/*
 * Sets an actor's free-state flag from a server message. Read takes a short actor id and a
 * one-byte flag and writes the flag straight onto the matching actor, so the change happens during
 * parsing and Invoke does nothing.
 */
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using selneRo.Project.Assets.Scripts.GameLogic.Skill.SkillEffect;
using selneRo.Project.Assets.Scripts.LevelScript.Actor;
using selneRo.Project.Assets.Scripts.RemoteScript;


namespace selneRo.RemoteScript.Struct.CombatRev
{
    class CombatTargetStateRev : AutoIReceriver<CombatTargetStateRev>, IReceriver
    {
        int instanceID; // 攻击者
        private DynamicCharactor m_Target;  //目标角色

        private bool bFreeState = true;

        public CombatTargetStateRev()
        {
        }

        public bool Read(BaseStructRev mRev)
        {
            try
            {
                instanceID = mRev.ReadShort();
                // Only a byte of 1 sets the flag true; any other value sets it false.
                bFreeState = mRev.ReadByte() == 1;

                m_Target = DynamicCharactorMgr.GetInstance().FindCharactor(instanceID);

                // When no actor has that id, the flag is dropped.
                if (null != m_Target)
                {
                    m_Target.bFresState = bFreeState;
                }
            }
            catch (System.Exception e)
            {
                // On an error Read returns false, but a flag already written onto the actor stays.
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
