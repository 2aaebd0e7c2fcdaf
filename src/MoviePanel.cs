/*
 * Plays an intro movie once per application run, then loads GameHallScene asynchronously when the
 * movie finishes or when the player taps after the play position passes 1. Static flags keep this
 * state across scene loads, so a later instance deactivates itself in Start. Awake runs first and
 * may cap the Android resolution and copy references from an XDataMoviePanel.
 */
using UnityEngine;

public class MoviePanel : MonoBehaviour {

    #region variable
    public MMT.MobileMovieTexture MovieT;
    public AudioSource Sound;
    private static bool bPlayed;
    private static bool bPlayedSound;
    private static bool bLeave;
    #endregion
    #region 构造函数
    static MoviePanel()
    {
    }
    #endregion
    #region Mono
    // Use this for initialization
    void Start() {
        // bPlayed is static, so only the first instance in the process subscribes to the movie;
        // every later one hides itself.
        if (!bPlayed)
        {
            bPlayed = true;//防止下一次打开是播放影片

            MovieT.onFinished += OnFinished;
        }
        else
        {
            gameObject.SetActive(false);
        }
    }

    void QuitGame()
    {
        Application.Quit();
    }

    private void OnFinished(MMT.MobileMovieTexture sender)
    {
        // bLeave is shared with OnClick, so the hall scene is requested only once, even if the
        // movie ends after a tap.
        if (!bLeave)
        {
            bLeave = true;

            Application.LoadLevelAsync("GameHallScene");
        }
    }
    private void OnClick()
    {
        if (MovieT.IsPlaying && MovieT.PlayPosition > 1d && !bLeave)
        {
            bLeave = true;
            Application.LoadLevelAsync("GameHallScene");
        }
    }
    // Update is called once per frame
    void Update()
    {
        if (MovieT.IsPlaying && !bPlayedSound)
        {
            bPlayedSound = true;
        }

        if(Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Began
            || Input.GetMouseButtonDown(0))
        {
            OnClick();
        }
    }

    void Awake()
    {
        #region overwrite screen resolution
        if (Application.platform == RuntimePlatform.Android)
        {
            if (UnityEngine.Screen.width > 1136)
            {
                Debug.Log(UnityEngine.Screen.width);
                // This keeps the aspect ratio: a 1920x1080 screen gives 1136/1920 ≈ 0.5917 and a
                // height of 639.
                float orisize = 1136f / UnityEngine.Screen.width;
                UnityEngine.Screen.SetResolution(1136, (int)(orisize * UnityEngine.Screen.height), true);
                Debug.Log(UnityEngine.Screen.width);
            }
        }
        #endregion

        XDataMoviePanel data = this.GetComponent<XDataMoviePanel>();

        if(data != null)
        {
            this.enabled = data.enabled;

            MovieT = data.MovieT;

            Sound = data.Sound;
        }
    }
    #endregion
}
