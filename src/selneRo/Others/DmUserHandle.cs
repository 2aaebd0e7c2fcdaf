/*
 * Holds one peer's MAC, IP address, port, type and role strings and an attached Summoner; host and
 * self checks compare the strings exactly.
 */
using selneRo;
using selneRo.Others;

namespace selneRo.Others
{
	public class DmUserHandle
	{
		public string mac;
		public string IpAddr;
		public int IpPort;
		public string stype;
		public string role;
		public Summoner pSumm;
		
		public DmUserHandle ()
		{}
		
		public bool isHost()
		{
			// String == compares by value and is case-sensitive, so "host" does not count as host.
			if( stype != null && stype == "HOST" )
				return true;
			return false;
		}
		public bool isMe()
		{
			if( role != null && role == "ME" )
				return true;
			return false;
		}
		
		public string getIpAddr()
		{
			return IpAddr;
		}
		public int getIpPort()
		{
			return IpPort;
		}
	}
}
