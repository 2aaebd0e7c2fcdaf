/*
 * Grays every UISprite under this object, including inactive ones, on Start; GrayUI(false) clears
 * the flag again.
 */
using UnityEngine;

public class UIGrayCom : MonoBehaviour
{

    GameObject go;

	void Start ()
    {
        GrayUI(true);
	}

    /// <summary>
    /// 置灰此UI
    /// </summary>
    public void GrayUI(bool bGray)
    {
        if (go == null)
            go = this.gameObject;

        foreach (UISprite item in go.GetComponentsInChildren<UISprite>(true))
        {
            item.Gary = bGray;
        }
    }
}
