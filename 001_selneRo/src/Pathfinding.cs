public class Pathfinding
{
}
