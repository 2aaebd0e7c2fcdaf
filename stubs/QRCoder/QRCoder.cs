// Stand-in for the native QR plug-in "QRCoder": the game's QR tag; a desktop has no QR camera or image writer.
/// <summary>
/// CreateQRImage answers an empty path (no image made) and OpenQRCoder false (no scanner), which
/// the callers take as "not available".
/// </summary>
public class QRCoder
{
    /// <summary>The tag that starts this game's QR texts.</summary>
    public static string GetGameFlag()
    {
        return "selneRo:";
    }

    /// <summary>Path of a PNG showing text as a QR code of the given size; empty when none was made.</summary>
    public static string CreateQRImage(string text, int size)
    {
        return string.Empty;
    }

    /// <summary>Names the GameObject and method that a scanned text is sent to (none is ever scanned).</summary>
    public static void SetRetMsg(string objectName, string methodName)
    {
    }

    /// <summary>Opens the QR scanner; false when there is none.</summary>
    public static bool OpenQRCoder()
    {
        return false;
    }
}
