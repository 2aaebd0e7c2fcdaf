/*
 * Maps server icon ids to asset paths, keeping the first path registered for each id and answering
 * empty for unknown ids.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using xGameUtility;
namespace selneRo.RemoteScript.DataMgr
{
    public class RemoteServerIconPathMgr : TSingleton<RemoteServerIconPathMgr>, IDisposable
    {
        Dictionary<int, string> m_iconPathDict = new Dictionary<int, string>();
        public RemoteServerIconPathMgr()
        { 
        }
        public void Dispose()
        {
            m_iconPathDict.Clear();
        }
        public void AddIconPath(int id, string path)
        {
            // A later AddIconPath for an existing id is ignored, so a path can only be replaced
            // after Dispose clears the map.
            if (m_iconPathDict.ContainsKey(id) == false)
            {
                m_iconPathDict.Add(id, path);
            }
        }

        public string GetIconPath(int id)
        {
            if (m_iconPathDict.ContainsKey(id))
            {
                return m_iconPathDict[id];
            }
            return string.Empty ;
        }
    }
};
