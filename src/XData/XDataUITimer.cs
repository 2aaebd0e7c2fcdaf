using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Inspector values of UITimer, copied onto it in UITimer.Awake when this component is present.
/// </summary>
public class XDataUITimer : MonoBehaviour
{
    public UITimer.TimeType CurrentTimeType;
    public UITimer.TimeFormat CurrentTimeFormat;
    public List<EventDelegate> onChanged;
}
