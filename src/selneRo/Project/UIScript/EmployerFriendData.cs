/*
 * A mutable holder for one employer friend entry, with its ids, head icon and frame, end time,
 * name and country. Each value sits behind a get/set property over a protected field.
 */
namespace selneRo.Project.UIScript
{
	public class EmployerFriendData
	{
		protected int i_sumId=0;
		public int SumId
		{
			get{return i_sumId;}
			set{i_sumId = value;}
		}

		protected int i_srvId = 0;
		public int SrvId
		{
			get{return i_srvId;}
			set{i_srvId = value;}
		}

		protected int i_headId = 0;
		public int HeadId
		{
			get{return i_headId;}
			set{i_headId = value;}
		}
		
		protected int i_headFrame = 0;
		public int HeadFrame
		{
			get{return i_headFrame;}
			set{i_headFrame = value;}
		}

		protected int i_endTime = 0;
		public int EndTime
		{
			get{return i_endTime;}
			set{i_endTime = value;}
		}

		/// <summary>
		/// This has no initializer, so Name stays null until set, while the int fields start at 0.
		/// </summary>
		protected string s_name;
		public string Name
		{
			get{return s_name;}
			set{s_name = value;}
		}

		protected int i_country = 0;
		public int Country
		{
			get{return i_country;}
			set{i_country = value;}
		}

		/// <summary>
		/// The constructor sets nothing, so callers fill every value through the properties after
		/// creation.
		/// </summary>
		public EmployerFriendData(){}
	}
} // namespace xGame.Project.UIScript
