using UnityEngine;

/// <summary>
/// Data component put on fog-of-war clients by name; CodeUpdateManager binds XftFowClient to it.
/// </summary>
public class XDataXftFowClient : MonoBehaviour
{
}
