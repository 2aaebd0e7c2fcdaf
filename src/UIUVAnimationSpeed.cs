/*
 * Writes SpeedX and SpeedY into the _ScrollXSpeed and _ScrollYSpeed properties of the UITexture's
 * dynamic material. Awake copies the speeds from an XDataUIUVAnimationSpeed. Start, or a later
 * Update, applies them once the material exists, and Update reapplies them whenever DynamicMat is
 * a different material.
 */
using UnityEngine;
using xGameData;

public class UIUVAnimationSpeed : MonoBehaviour
{
	public float SpeedX = 0;
	public float SpeedY = 0;

	UITexture _uiTex;
	Material _lastMat;
	bool _inited = false;

	void Start () {
		_uiTex = GetComponent<UITexture>();

		if (_uiTex != null && _uiTex.DynamicMat != null)
		{
			_uiTex.DynamicMat.SetFloat("_ScrollXSpeed", SpeedX);
			_uiTex.DynamicMat.SetFloat("_ScrollYSpeed", SpeedY);

			_inited = true;
			_lastMat = _uiTex.DynamicMat;

		}
	}
	
	// Update is called once per frame
	void Update () {
		if (!_inited)
		{
			if (_uiTex != null && _uiTex.DynamicMat != null)
			{
				_uiTex.DynamicMat.SetFloat("_ScrollXSpeed", SpeedX);
				_uiTex.DynamicMat.SetFloat("_ScrollYSpeed", SpeedY);

				_inited = true;
				_lastMat = _uiTex.DynamicMat;
			}

		}
		else
		{
			if (_uiTex != null && _uiTex.DynamicMat != null)
			{
				// Only a material change triggers a rewrite; changing SpeedX or SpeedY afterwards
				// is not pushed to the current material.
				if (_lastMat != _uiTex.DynamicMat)
				{
					_lastMat = _uiTex.DynamicMat;
					_uiTex.DynamicMat.SetFloat("_ScrollXSpeed", SpeedX);
					_uiTex.DynamicMat.SetFloat("_ScrollYSpeed", SpeedY);
				}
			}
		}
	}

    private void Awake()
    {
        XDataUIUVAnimationSpeed component = GetComponent<XDataUIUVAnimationSpeed>();

        if (component != null)
        {
            enabled = component.enabled;
            SpeedX = component.SpeedX;
            SpeedY = component.SpeedY;
        }
    }
}
