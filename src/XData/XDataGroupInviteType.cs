using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Inspector values of GroupInviteType, copied onto it in GroupInviteType._Init when this component is present.
/// </summary>
public class XDataGroupInviteType : MonoBehaviour
{
    public GroupType CurrentType;
    public List<Transform> PlayerList;
}
