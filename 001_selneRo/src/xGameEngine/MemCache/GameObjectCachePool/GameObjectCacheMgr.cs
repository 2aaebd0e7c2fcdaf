namespace xGameEngine.MemCache.GameObjectCachePool
{
    public class GameObjectCacheMgr
    {
    }
}
