/*
 * Deactivates its GameObject at Start if the screen measures exactly 960 by 640.
 */
using UnityEngine;

public class DeviceLight : MonoBehaviour
{
    void Start()
    {
        if (Screen.height == 640 && Screen.width == 960)
        {
            this.gameObject.SetActive(false);
        }
    }

    void Update()
    {

    }
}
