/*
 * Tracks which effect categories are turned off as a bit mask, built in steps from a list of flag
 * numbers. Each PopDisable call applies the next group of flags, and ResetDisable starts again
 * from the head of the list.
 */
using System;
using System.Collections.Generic;
namespace selneRo.DataManager.FXConfig
{
	public class FXDisableInfo
	{
		/// <summary>
		/// Values start at 1, so flag n maps to bit n-1 of m_iDisableFlag.
		/// </summary>
		public enum eDisableFlag
		{
			eDisableFlag_NPCHITSELF = 1,
			eDisableFlag_SOLDIERHITSELF,
			eDisableFlag_BULDINGHITSELF,
			eDisableFlag_HEROHITSELF,
			eDisableFlag_NPCHIT,
			eDisableFlag_SOLDIERHIT,
			eDisableFlag_BULDINGHIT,
			eDisableFlag_HEROHIT,
			eDisableFlag_HEROWP,
			eDisableFlag_SCENE,
			eDisableFlag_UNITDEF
		}

		public int m_iFPSLow;

		public int m_iDisableFlag;

		public int m_iFXQuality;

		public int m_iCurDisable;

		public List<int> m_DisableFlag = new List<int>();

		public void ResetDisable()
		{
			this.m_iDisableFlag = 0;
			this.m_iCurDisable = 0;
		}

		/// <summary>
		/// Reads from m_iCurDisable and ORs in each flag. A value of 0 or below ends the group: it
		/// is stepped over and stops the loop. With the list [1,3,0,2], the first call gives mask 5
		/// and the second gives mask 7.
		/// </summary>
		public void PopDisable()
		{
			while (this.m_iCurDisable >= 0 && this.m_iCurDisable < this.m_DisableFlag.Count)
			{
				int flagNumber = this.m_DisableFlag[this.m_iCurDisable];
				if (flagNumber <= 0)
				{
					this.m_iCurDisable++;
					break;
				}
				this.m_iDisableFlag |= 1 << this.m_DisableFlag[this.m_iCurDisable] - 1;
				this.m_iCurDisable++;
			}
		}
	}
}
