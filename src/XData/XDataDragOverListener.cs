using UnityEngine;

/// <summary>
/// Inspector values of DragOverListener, copied onto it in DragOverListener.Awake when this component is present.
/// </summary>
public class XDataDragOverListener : MonoBehaviour
{
    public GameObject dragOverEventTarget;
    public string dragOverFunc;
    public string dragOutFunc;
}
