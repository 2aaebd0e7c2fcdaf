using UnityEngine;

/// <summary>
/// Scales the particle effects under its object to the object's scale. The engine stand-in makes
/// no particles, so there are no particle sizes to scale.
/// </summary>
public class ParticleScaler : MonoBehaviour
{
    /// <summary>
    /// Takes in the effects put under the object since the last call.
    /// </summary>
    public void ReSet()
    {
    }
}
