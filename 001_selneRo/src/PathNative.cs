public class PathNative
{
}
