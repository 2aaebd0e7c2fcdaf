/*
 * Eight delivery modes numbered 0 to 7 by declaration order. NUMBER_OF_RELIABILITIES is 8, their
 * count, so inserting or moving a mode shifts every later value.
 */
namespace selneRo.Project.Assets.Scripts.RemoteScript
{
    /**
     * 发包所采用的协议类型
     * 
     * @see SocketCommander
     */
    enum PacketReliability
    {
        UNRELIABLE,
        UNRELIABLE_SEQUENCED,
        RELIABLE,
        RELIABLE_ORDERED,
        RELIABLE_SEQUENCED,
        UNRELIABLE_WITH_ACK_RECEIPT,
        RELIABLE_WITH_ACK_RECEIPT,
        RELIABLE_ORDERED_WITH_ACK_RECEIPT,
        NUMBER_OF_RELIABILITIES
    };
}
