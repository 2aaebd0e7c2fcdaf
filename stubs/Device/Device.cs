// Stand-in for the native device plug-in "Device": what the device says about itself, answered for the desktop it runs on.
using System.Net.NetworkInformation;
using System.Reflection;
using System.Runtime.InteropServices;

public class Device
{
    /// <summary>The version of the running program (major.minor.build).</summary>
    public static string getVersion()
    {
        Assembly program = Assembly.GetEntryAssembly();
        if (program == null || program.GetName().Version == null)
        {
            return "1.0.0";
        }
        return program.GetName().Version.ToString(3);
    }

    /// <summary>0 when no network is up, else 1 (a desktop's network counts as wifi).</summary>
    public static int GetNetworkState()
    {
        return NetworkInterface.GetIsNetworkAvailable() ? 1 : 0;
    }

    /// <summary>The machine's description, e.g. "Linux 6.1 ... X64".</summary>
    public static string GetDeviceType()
    {
        return RuntimeInformation.OSDescription + " " + RuntimeInformation.OSArchitecture;
    }

    /// <summary>A desktop has no advertising identifier: empty.</summary>
    public static string getIDFA()
    {
        return string.Empty;
    }
}
