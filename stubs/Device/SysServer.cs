// Stand-in for the native system-services plug-in "SysServer": notifications, location and photo picker, none of which a desktop has.
using System.Collections.Generic;

/// <summary>
/// A desktop has no GPS, photo picker or push service: a location request gets no answer, the
/// picker does not open (-1) and the photo path and device token are empty. Local notifications
/// are kept in a list, as there is no notification centre to hand them to.
/// </summary>
public class SysServer
{
    public enum RepeatType
    {
        Repeat_Day,
    }

    private static string s_retObject = string.Empty;
    private static string s_retMethod = string.Empty;
    private static long s_latitude;
    private static long s_longitude;
    private static readonly List<string> s_notifications = new List<string>();

    /// <summary>Names the GameObject and method that the plug-in's answers are sent to.</summary>
    public static void SetRetMsg(string objectName, string methodName)
    {
        s_retObject = objectName;
        s_retMethod = methodName;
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
        s_notifications.Add(string.Format("{0:D2}:{1:D2}:{2:D2} {3} {4}", hour, minute, second, repeat, message));
    }

    public static void CancelAllLocalNotifications()
    {
        s_notifications.Clear();
    }
}
