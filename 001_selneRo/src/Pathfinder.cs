public class Pathfinder
{
}
