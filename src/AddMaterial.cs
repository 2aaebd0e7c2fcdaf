/*
 * Copies its enabled state and material from a sibling XDataAddMaterial component during Awake,
 * when one is present.
 */
using UnityEngine;

public class AddMaterial : MonoBehaviour
{
    public Material mMat = null;

    void Awake()
    {
        XDataAddMaterial data = GetComponent<XDataAddMaterial>();
        if (null != data)
        {
            enabled = data.enabled;
            mMat = data.mMat;
        }
    }

    void Start()
    {
    }
}
