using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Numbered queues of path requests (Pathfinding uses queue 0): Update runs the queued searches
/// on the Pathfinder and fills each requester's Path.
/// </summary>
public class WaypointPathfinder
{
    private class PathRequest
    {
        public Pathfinding Requester;
        public Vector3 Start;
        public Vector3 End;
    }

    private static readonly Dictionary<int, WaypointPathfinder> s_dicInstances = new Dictionary<int, WaypointPathfinder>();

    private readonly List<PathRequest> m_listRequests = new List<PathRequest>();

    public static WaypointPathfinder Instance(int index)
    {
        WaypointPathfinder instance;
        if (!s_dicInstances.TryGetValue(index, out instance))
        {
            instance = new WaypointPathfinder();
            s_dicInstances.Add(index, instance);
        }
        return instance;
    }

    /// <summary>
    /// Queues a search; a later request of the same requester replaces its earlier one.
    /// </summary>
    public void Request(Pathfinding requester, Vector3 start, Vector3 end)
    {
        m_listRequests.RemoveAll(r => r.Requester == requester);
        m_listRequests.Add(new PathRequest { Requester = requester, Start = start, End = end });
    }

    public void Update()
    {
        List<PathRequest> requests = new List<PathRequest>(m_listRequests);
        m_listRequests.Clear();
        for (int i = 0; i < requests.Count; ++i)
        {
            if (requests[i].Requester != null)
            {
                Pathfinder.Instance.FindPath(requests[i].Start, requests[i].End, requests[i].Requester.Path);
            }
        }
    }
}
