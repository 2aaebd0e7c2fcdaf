namespace xGameEngine.Audio
{
    public class AudioControllerDelegate
    {
    }
}
