/*
 * Base for server config records: subclasses override Read to fill their fields and set type.
 */
namespace selneRo.GameLogic.Others.Config
{
    public abstract class ServerConfigData
    {
        protected ServerConfigData()
        {
        }

        public int type { get; protected set; }

        public virtual void Read(ServerConfigArgs config)
        {
        }
    }
}
