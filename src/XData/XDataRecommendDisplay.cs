using UnityEngine;

/// <summary>
/// Inspector values of RecommendDisplay, copied onto it in RecommendDisplay.Awake when this component is present.
/// </summary>
public class XDataRecommendDisplay : MonoBehaviour
{
    public Transform rAnimation;
}
