// Stand-in for the native system-services plug-in "SysServer": notifications, location and photo picker, none of which a desktop has.
/// <summary>
/// A desktop has no GPS, photo picker or push service: a location request gets no answer, the
/// picker does not open (-1) and the photo path and device token are empty; with no notification
/// centre, a local notification is not scheduled. As no answer is ever sent, SetRetMsg keeps nothing.
/// </summary>
public class SysServer
{
    public enum RepeatType
    {
        Repeat_Day,
    }

    private static long s_latitude;
    private static long s_longitude;

    /// <summary>Names the GameObject and method that the plug-in's answers are sent to.</summary>
    public static void SetRetMsg(string objectName, string methodName)
    {
    }

    public static void RequestGetLocation()
    {
    }

    /// <summary>Takes a location answer "latitude,longitude"; an unreadable one gives 0,0.</summary>
    public static void setLocationInfo(string info)
    {
        s_latitude = 0;
        s_longitude = 0;
        string[] parts = (info ?? string.Empty).Split(',');
        if (parts.Length >= 2)
        {
            long.TryParse(parts[0].Trim(), out s_latitude);
            long.TryParse(parts[1].Trim(), out s_longitude);
        }
    }

    public static long getLatitude()
    {
        return s_latitude;
    }

    public static long getLongitude()
    {
        return s_longitude;
    }

    /// <summary>Opens the photo picker; 0 when it opened, -1 when there is none.</summary>
    public static int OpenSelPhotoView(int type)
    {
        return -1;
    }

    public static string GetPhotoImgPath()
    {
        return string.Empty;
    }

    public static string GetDeviceToken()
    {
        return string.Empty;
    }

    public static void SetLocalNotification(string message, int hour, int minute, int second, RepeatType repeat)
    {
    }

    public static void CancelAllLocalNotifications()
    {
    }
}
