namespace xGameEngine.MemCache.GameObjectCachePool
{
    public class GameObjectCachPool
    {
    }
}
