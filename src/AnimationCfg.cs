using UnityEngine;

/// <summary>
/// Animation clip paths of a character model, set on the model: the base clips, the variant
/// clips ("new_" names replace the base clip of the same name), and for each variant the
/// animation names it is played under. AnimationsEx and AnimationsEnd are parallel.
/// </summary>
public class AnimationCfg : MonoBehaviour
{
    public string[] Animations = new string[0];

    public string[] AnimationsEx = new string[0];

    public string[] AnimationsEnd = new string[0];
}
