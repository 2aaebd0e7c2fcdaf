/*
 * Keeps group members as DmUserHandle entries, each holding an address, a host marker, a role
 * marker and an optional Summoner. Every lookup scans front to back and returns the first match or
 * null, so a later duplicate mac is never found. construct checks the expected member count, then
 * has each Summoner write itself into one BaseCons in list order.
 */
using System;
using System.Collections.Generic;

namespace selneRo.Project.Assets.Scripts.RemoteScript
{
	public class DmUserHandle
	{
		public string mac;
		public string IpAddr;
		public int IpPort;
		public string stype;
		public string role;
		public Summoner pSumm;

		public bool isHost()
		{
			return stype != null && stype == "HOST";
		}
		public bool isMe()
		{
			return role != null && role == "ME";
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
	
	public class DmUserList
	{
		public List<DmUserHandle> list = new List<DmUserHandle>();

		public void Clear()
		{
			list.Clear();
		}

		/***
		 * 查找host对应的DmUserHandle
		 * */
		public DmUserHandle findHost()
		{
			for(int i=0; i<list.Count; ++i)
			{
				DmUserHandle p = list[i];
				if (p.isHost())
				{
					return p;
				}
			}
			return null;

		}
		/***
		 * 查找我自己对应的DmUserHandle
		 * */
		public DmUserHandle findMe()
		{
			for (int i = 0; i < list.Count; ++i)
			{
				DmUserHandle p = list[i];
				if (p.isMe())
				{
					return p;
				}
			}
			return null;
		}

		/** 通过Mac查找DmUserHandle */
		public DmUserHandle findMac(string Mac)
		{
			for (int i = 0; i < list.Count; ++i)
			{
				DmUserHandle p = list[i];
				if (p.mac == Mac)
				{
					return p;
				}
			}
			return null;
		}

		/** 通过Mac删除DmUserHandle */
		public DmUserHandle removeMac(string Mac)
		{
			for (int i = 0; i < list.Count; ++i)
			{
				DmUserHandle p = list[i];
				if (p.mac == Mac)
				{
				    // Returning right after RemoveAt means only the first handle with that mac is
				    // removed.
				    list.RemoveAt(i);
					return p;
				}
			}
			return null;
		}

		/***
		 * 测试数据
		 * */
		public void testData(int num)
		{
			// 先清空
			this.Clear();

			for (int i = 0; i < num; ++i)
			{
				DmUserHandle p = new DmUserHandle();
				p.mac = "mac" + i;
				// Example: num 3 gives mac0, mac1, mac2 at addresses ending .1, .2, .3, with mac0
				// as host and me.
				p.IpAddr = "192.168.11." + ( 1 + i);
				p.IpPort = 0;
				if (i == 0)
				{
					p.stype = "HOST";
					p.role = "ME";
				}
				else
				{ 
					p.stype = "CLIENT";
					p.role = "OTHER";
				}
				
				list.Add(p);
			}
		}

        //某个序号开始，把对象数据写入cons
        public BaseCons construct(int players, BaseCons bc)
        {
            if (players != list.Count) { TDebug.LogWarning("construct: Count =" + list.Count); return null; }
            for (int i = 0; i < list.Count; ++i)
            {
                // A null return here can come after earlier members have already written into bc.
                if (list[i].pSumm == null) { TDebug.LogWarning("construct error: i =" + i); return null; }
                list[i].pSumm.toBaseCons(bc);
            }
            return bc;
        }
	}
}
