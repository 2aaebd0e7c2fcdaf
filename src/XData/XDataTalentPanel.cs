/*
 * Plain data holder with no behaviour of its own: scene references to talent items, labels and
 * star objects, audio ids keyed by star count, and one alpha value for each talent state.
 */
using UnityEngine;

/// <summary>
/// Inspector values of TalentPanel, copied onto it in TalentPanel.Start when this component is present.
/// </summary>
public class XDataTalentPanel : MonoBehaviour
{
    public Transform[] talentItems;
    public Transform heroListPanel;
    public UILabel HeroName;
    public UILabel TalentTotalNum;
    public UILabel TalentName;
    public UILabel TalentDesc;
    public UILabel ActiveDepleteNum;
    public GameObject[] HeroStars;
    /// <summary>
    /// Audio ids, one for each star count from one to five, plus separate ids for a failed
    /// activation and for the button effect.
    /// </summary>
    public int ActiveOneStarAudioID;
    public int ActiveTwoStarAudioID;
    public int ActiveThreeStarAudioID;
    public int ActiveFourStarAudioID;
    public int ActiveFiveStarAudioID;
    public int ActiveFailAudioID;
    public int ActiveButtonEffectAudio;
    public GameObject[] HeroStarsEffect;
    /// <summary>
    /// Alpha levels for the activated, can-activate, future and locked states.
    /// </summary>
    public float ActivedAlpha;
    public float CanActivedApha;
    public float FutureActivedAlpha;
    public float LockAlpha;
}
