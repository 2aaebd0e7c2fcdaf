namespace xGameEngine.MemCache.GameObjectCachePool
{
    public class FXConfig
    {
    }
}
