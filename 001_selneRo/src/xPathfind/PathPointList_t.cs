namespace xPathfind
{
    public class PathPointList_t
    {
    }
}
