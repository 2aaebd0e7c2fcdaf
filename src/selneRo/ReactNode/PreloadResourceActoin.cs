/*
 * Level-script node that asks the game-object cache manager to precache each named resource in
 * list order, then yields Success in the same step.
 */
using System;
using System.Collections.Generic;

using xGameUtility;
using xGameEngine.MemCache.GameObjectCachePool;

namespace selneRo.ReactNode
{
	[React.xReactNode("预加载资源行为")]
	[React.ReactNode]
	public class PreloadResourceActoin : React.LevelNode
	{
	    [React.ReactVar("资源名称列表")]
	    public List<string> ResourceList = new List<string>();

	    public override IEnumerator<React.NodeResult> NodeTask()
	    {	
			// An empty list skips the loop, and the node still succeeds.
			int iCount = ResourceList.Count;
	        for (int iIndex = 0; iIndex < iCount; iIndex++)
	        {
				GameObjectCacheMgr.GetInstance().PreCacheObject(ResourceList[iIndex]);
	        }
			
	        yield return React.NodeResult.Success;
	    }

	    public override string ToString()
	    {
	        return string.Format("[Action]预加载资源");
	    }
	}
}
