

/*
 * Declares byte-array encrypt and decrypt operations keyed by a pass string.
 */
namespace selneRo.Project.Assets.Scripts.RemoteScript
{
    internal interface ICrypto
    {
        byte[] EncryptEx(byte[] data, string pass);
        byte[] DecryptEx(byte[] data, string pass);
    }
}
