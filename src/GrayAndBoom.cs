/*
 * Pushes the gray and bloom fields into the dynamic material of the UITexture on the same object,
 * in edit mode as well as in play mode. Update writes a shader value only when its field changed,
 * or writes both again when the texture's material instance changed. Awake copies the starting
 * values and the enabled state from an XDataGrayAndBoom component when one is present.
 */
using UnityEngine;

[ExecuteInEditMode]
public class GrayAndBoom : MonoBehaviour
{
    private UITexture _uiTex;
    private Material _lastMat;
    void Start ()
    {
        _uiTex = this.GetComponent<UITexture>();
    }
	
	void Update ()
    {
        if (lastGray != gray && _uiTex.DynamicMat != null)
        {
            lastGray = gray;
            if (gray)
            {
                _uiTex.DynamicMat.SetFloat("_gray", 0);
            }
            else
            {
                _uiTex.DynamicMat.SetFloat("_gray", 1);
            }
        }

        if (bloom != lastBloom && _uiTex.DynamicMat != null)
        {
            lastBloom = bloom;
            _uiTex.DynamicMat.SetFloat("_uvOffset", bloom);
        }

        if (_uiTex.DynamicMat != _lastMat)
        {
            _lastMat = _uiTex.DynamicMat;
            if (gray)
            {
                _uiTex.DynamicMat.SetFloat("_gray", 0);
            }
            else
            {
                _uiTex.DynamicMat.SetFloat("_gray", 1);
            }

            _uiTex.DynamicMat.SetFloat("_uvOffset", bloom);
        }
    }

    /// <summary>
    /// lastGray starts equal to gray's default, so an unchanged default value reaches the material
    /// only through the material-change branch.
    /// </summary>
    private bool lastGray = false;
    public bool gray = false;
    private float lastBloom = 0.0f;
    public float bloom = 0.0f;

    void Awake()
    {
        XDataGrayAndBoom t = this.GetComponent<XDataGrayAndBoom>();

        if(t != null)
        {
            this.enabled = t.enabled;

            this.gray = t.gray;
            this.bloom = t.bloom;
        }
    }
}
