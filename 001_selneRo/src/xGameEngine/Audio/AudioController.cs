namespace xGameEngine.Audio
{
    public class AudioController
    {
    }
}
