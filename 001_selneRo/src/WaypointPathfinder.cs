public class WaypointPathfinder
{
}
