/*
 * Holds the details of one battle invitation: the sender's character id, name, level, icon and
 * honor value, plus where the invite came from and what kind of battle it is. Instances are built
 * only by copying another instance. The setters are internal, so code outside the assembly can
 * read the values but not change them.
 */
#region using


#endregion

namespace selneRo.DataManager.InviteBattle
{
	public class InviteBattleData : System.IDisposable
	{
		/// <summary>
		/// Values start at 1, so a zero cast to either enum names no member.
		/// </summary>
		public enum InviteBattleType
		{
			PK = 1,
			Group = 2,
		};

		public enum InviteFromType
		{
			Friend = 1,
			NearFriend = 2,
		};

		public struct InviteInfo
		{
			public InviteFromType Info_From;
			public InviteBattleType Info_Battle;
			public int CharId;
		};

		private int m_iCharID = 0;
		private int m_iCharLevel = 0;
		private int m_iCharIcon = 0;
		private int m_iHonorValue = 0;
		private string m_strCharName = string.Empty;

		private InviteFromType m_InviteFromType = InviteFromType.Friend;
		private InviteBattleType m_InviteBatttleType = InviteBattleType.PK;

		/// <summary>
		/// A null src throws, since Copy reads its properties directly.
		/// </summary>
		public InviteBattleData(InviteBattleData src)
		{
			Copy(src);
		}

		public int CharID
		{
			get
			{
				return m_iCharID;
			}

			// Assigns only when the value differs; the check has no other effect, so the result
			// matches a plain assignment.
			internal set
			{
				if (m_iCharID != value)
				{
					m_iCharID = value;
				}
			}
		}

		public string CharName
		{
			get
			{
				return m_strCharName;
			}

			internal set
			{
				if (m_strCharName != value)
				{
					m_strCharName = value;
				}
			}
		}

		public int CharLevel
		{
			get
			{
				return m_iCharLevel;
			}
			
			internal set
			{
				if (m_iCharLevel != value)
				{
					m_iCharLevel = value;
				}
			}
		}

		public int CharIcon
		{
			get
			{
				return m_iCharIcon;
			}

			internal set
			{
				if (m_iCharIcon != value)
				{
					m_iCharIcon = value;
				}
			}
		}

		public int HonorValue
		{
			get
			{
				return m_iHonorValue;
			}

			internal set
			{
				if (m_iHonorValue != value)
				{
					m_iHonorValue = value;
				}
			}
		}

		public InviteFromType InviteFrom
		{
			get
			{
				return m_InviteFromType;
			}

			internal set
			{
				if (m_InviteFromType != value)
				{
					m_InviteFromType = value;
				}
			}
		}

		public InviteBattleType InviteType
		{
			get
			{
				return m_InviteBatttleType;
			}

			internal set
			{
				if (m_InviteBatttleType != value)
				{
					m_InviteBatttleType = value;
				}
			}
		}
		
		public void Dispose()
		{
		}

		/// <summary>
		/// InviteFrom and InviteType are not copied, so a new instance keeps Friend and PK.
		/// </summary>
		internal void Copy(InviteBattleData src)
		{
			CharID = src.CharID;
			CharName = src.CharName;
			CharLevel = src.CharLevel;
			CharIcon = src.CharIcon;
			HonorValue = src.HonorValue;
		}
	}

	
}
