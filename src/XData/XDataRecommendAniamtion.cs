using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Inspector values of RecommendAniamtion, copied onto it in RecommendAniamtion.Awake when this component is present.
/// </summary>
public class XDataRecommendAniamtion : MonoBehaviour
{
    public List<Animation> animList;
    public GameObject ModelBuy;
}
