// Stand-in for the native nearby-play plug-in (NearBinding): the phone's peer-to-peer link, which a desktop does not have.
// No peer is ever found or connected, so there is no one to send to and nothing to disconnect.
public static class NearBinding
{
    public static void SendBytesMassage(bool reliable, byte[] data)
    {
    }

    public static void Disconnect()
    {
    }
}
