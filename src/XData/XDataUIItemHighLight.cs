using UnityEngine;

/// <summary>
/// Inspector data base of the two-state highlight data components (TwoStateHighLight).
/// </summary>
public class XDataUIItemHighLight : MonoBehaviour
{
}
