/*
 * Parses one XML row into an ID, a name and a table of 24 bytes, one per interrupt type, where
 * each byte is read as an AbnormalActionType. Init must run before GetInterrupt. It resets every
 * slot to ABNORMAL_NONE and then fills slots 1 through 23 from named attributes, leaving slot 0
 * (AIT_NONE) at ABNORMAL_NONE. GetInterrupt then answers how this row's action reacts to a given
 * interrupt type.
 */
using System;
using xGameUtility.Helper;
using System.Xml;

namespace selneRo.Project.Assets.Scripts.DataManager.AbnormalAction
{
    [Serializable]
    class AbnormalActionData
    {
        public AbnormalActionData()
        { }

        /// <summary>
        /// Returns false without touching any field when the node has no ID attribute, so the
        /// caller can skip the row.
        /// </summary>
        public bool Init(XmlNode node)
        {
            XmlAttribute _nAttr = null;
            if (null == (_nAttr = node.Attributes["ID"]))
            {
                return false;
            }
            for (int i = 0; i < m_ArrayAllData.Length; i++)
            {
                m_ArrayAllData[i] = (byte)AbnormalActionDefine.AbnormalActionType.ABNORMAL_NONE;
            }
            ID = XMLDataHelper.Parse(node, "ID", 0);
            Name = XMLDataHelper.Parse(node, "Name", string.Empty);
            // The attribute names differ from the enum names, and only the slot index ties them
            // together. For example, Stun goes to slot 1 (AIT_DIZZY), Halt to slot 3
            // (AIT_UNMOVEABLE) and Move to slot 18 (AIT_TELEDANAGE). Each parsed value is
            // truncated to a byte.
            m_ArrayAllData[1] = (byte)XMLDataHelper.Parse(node, "Stun", 0);
            m_ArrayAllData[2] = (byte)XMLDataHelper.Parse(node, "Twine", 0);
            m_ArrayAllData[3] = (byte)XMLDataHelper.Parse(node, "Halt", 0);
            m_ArrayAllData[4] = (byte)XMLDataHelper.Parse(node, "Frozen", 0);
            m_ArrayAllData[5] = (byte)XMLDataHelper.Parse(node, "Sleep", 0);
            m_ArrayAllData[6] = (byte)XMLDataHelper.Parse(node, "Fear", 0);
            m_ArrayAllData[7] = (byte)XMLDataHelper.Parse(node, "Stone", 0);
            m_ArrayAllData[8] = (byte)XMLDataHelper.Parse(node, "Silent", 0);
            m_ArrayAllData[9] = (byte)XMLDataHelper.Parse(node, "KnockBack", 0);
            m_ArrayAllData[10] = (byte)XMLDataHelper.Parse(node, "KnockFloat", 0);
            m_ArrayAllData[11] = (byte)XMLDataHelper.Parse(node, "KnockDown", 0);
            m_ArrayAllData[12] = (byte)XMLDataHelper.Parse(node, "IceBox", 0);
            m_ArrayAllData[13] = (byte)XMLDataHelper.Parse(node, "Transform", 0);
            m_ArrayAllData[14] = (byte)XMLDataHelper.Parse(node, "Dash", 0);
            m_ArrayAllData[15] = (byte)XMLDataHelper.Parse(node, "Catch", 0);
            m_ArrayAllData[16] = (byte)XMLDataHelper.Parse(node, "GetHit", 0);
            m_ArrayAllData[17] = (byte)XMLDataHelper.Parse(node, "Spin", 0);
            m_ArrayAllData[18] = (byte)XMLDataHelper.Parse(node, "Move", 0);
            m_ArrayAllData[19] = (byte)XMLDataHelper.Parse(node, "Hurt", 0);
            m_ArrayAllData[20] = (byte)XMLDataHelper.Parse(node, "Hit", 0);
            m_ArrayAllData[21] = (byte)XMLDataHelper.Parse(node, "Revive", 0);
            m_ArrayAllData[22] = (byte)XMLDataHelper.Parse(node, "UseSkill", 0);
            m_ArrayAllData[23] = (byte)XMLDataHelper.Parse(node, "Dead", 0);
            return true;
        }

		public int				ID { get; private set;}	
		public String			Name { get; private set;}
		public AbnormalActionDefine.AbnormalActionType GetInterrupt(AbnormalActionDefine.AInterruptType key)
		{
			// A key outside 0..23, such as one cast from an unchecked integer, yields
			// ABNORMAL_NONE instead of indexing out of range.
			if (key < AbnormalActionDefine.AInterruptType.AIT_NONE 
				|| key >= AbnormalActionDefine.AInterruptType.AIT_MAX)
			{
				return AbnormalActionDefine.AbnormalActionType.ABNORMAL_NONE;
			}
			return (AbnormalActionDefine.AbnormalActionType)m_ArrayAllData[(int)key];
		}
		/// <summary>
		/// Sized by AIT_MAX (24), so every AInterruptType below AIT_MAX is a valid index.
		/// </summary>
		private byte[]			m_ArrayAllData = new byte[(int)AbnormalActionDefine.AInterruptType.AIT_MAX];
	}
}
