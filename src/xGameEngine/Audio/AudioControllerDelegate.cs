using UnityEngine;
using xGameUtility;

namespace xGameEngine.Audio
{
    /// <summary>
    /// Sits on the scene's sound controller object and gives the AudioController that object's
    /// AudioSource to play the music and interface sounds on.
    /// </summary>
    public class AudioControllerDelegate : MonoBehaviour
    {
        private void Awake()
        {
            AudioSource source = gameObject.GetComponent<AudioSource>();
            if (source == null)
            {
                source = gameObject.AddComponent<AudioSource>();
            }
            TSingleton<AudioController>.GetInstance().Source = source;
        }

        private void OnDestroy()
        {
            AudioController controller = TSingleton<AudioController>.GetInstance();
            if (controller.Source != null && controller.Source.gameObject == gameObject)
            {
                controller.Source = null;
            }
        }
    }
}
