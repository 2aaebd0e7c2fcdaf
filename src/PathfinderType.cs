/// <summary>
/// Names the two kinds of pathfinder: grid based and waypoint based.
/// </summary>
public enum PathfinderType
{
    GridBased,
    WaypointBased,
}
