/*
 * Keeps an ordered list of peer handles that can be searched by host flag or MAC, filled with
 * simulated peers, or turned into a BaseCons. simData replaces the whole list. construct needs
 * each handle to carry a Summoner, and each Summoner writes itself into the supplied BaseCons in
 * list order.
 */
using System;
using System.Collections.Generic;
using selneRo;
using selneRo.Project.Assets.Scripts.RemoteScript;

namespace selneRo.Others
{
	public class DmUserList
	{
		public List<DmUserHandle> list = new List<DmUserHandle>();
		
		public DmUserList ()
		{
		}
		
		public void Clear()
		{
			list.Clear ();
		}
		
		public DmUserHandle findHost()
		{
			for (int i = 0; i < list.Count; ++i)
			{
				DmUserHandle pUserHandle = list[i];
				if (pUserHandle.isHost())
				{
					return pUserHandle;
				}
			}
			return null;
		}
		
		public DmUserHandle findMac(string Mac)
		{
			for (int i = 0; i < list.Count; ++i)
			{
				DmUserHandle pUserHandle = list[i];
				if (pUserHandle.mac == Mac)
				{
					return pUserHandle;
				}
			}
			return null;
		}
		
		public DmUserHandle removeMac( string Mac )
		{
			for (int i = 0; i < list.Count; ++i)
			{
				DmUserHandle pUserHandle = list[i];
				if (pUserHandle.mac == Mac)
				{
					list.RemoveAt(i);
					return pUserHandle;
				}
			}
			return null;
		}
		
		
		public void simData(int num, string mac_prefix, string ip)
		{
			Clear ();
			for (int i = 0; i < num; ++i)
			{
				DmUserHandle hand = new DmUserHandle();
				hand.mac = mac_prefix + i;
				if( ip == null || ip == string.Empty)
				{
					hand.IpAddr = "192.168.11." + (1+i);
				}else{
					hand.IpAddr = ip;
				}
				hand.IpPort = 0;
				
				hand.stype = (i == 0) ? "HOST" : "CLIENT";
				hand.role = (i == 0) ? "ME" : "OTHER";

				list.Add(hand);
			}
		}

		/// <summary>
		/// A count mismatch returns null before bc is touched, but a missing Summoner found
		/// mid-loop returns null after earlier entries have already written into bc.
		/// </summary>
		public BaseCons construct(int players, BaseCons bc)
		{
			if( players != list.Count )
			{
				return null;
			}
			
			for (int i = 0; i < list.Count; ++i)
			{
				if( list[i].pSumm == null )
				{
					return null;
				}
				
				list[i].pSumm.toBaseCons(bc);
			}
			
			return bc;
		}

	}
}
