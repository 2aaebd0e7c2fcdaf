/*
 * Four send priority levels valued 0 to 3, followed by NUMBER_OF_PRIORITIES as their count (4).
 */
namespace selneRo.Project.Assets.Scripts.RemoteScript
{
    /**
     * 发包优先级
     * 
     * @see SocketCommander
     */
	enum PacketPriority
	{
		IMMEDIATE_PRIORITY=0,
		HIGH_PRIORITY,
		MEDIUM_PRIORITY,
		LOW_PRIORITY,
		NUMBER_OF_PRIORITIES,
	};
}
