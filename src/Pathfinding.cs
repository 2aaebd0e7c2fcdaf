using UnityEngine;
using xPathfind;

/// <summary>
/// The path of the object it is on: the move controllers have the Pathfinder fill Path and walk
/// it point by point. FindPath asks the waypoint queue for a path, which is filled on the queue's
/// next Update.
/// </summary>
public class Pathfinding : MonoBehaviour
{
    /// <summary>
    /// The kind of walker (the character creators set 1).
    /// </summary>
    public int PathType;

    public PathPointList_t Path = new PathPointList_t();

    public void FindPath(Vector3 start, Vector3 end)
    {
        WaypointPathfinder.Instance(0).Request(this, start, end);
    }
}
