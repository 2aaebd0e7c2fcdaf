namespace selneRo.Project.UIScript
{
    /// <summary>
    /// Chat screen opened from a friend's row.
    /// </summary>
    public class ChatPanel : NGUIBasePanel
    {
    }
}
