using UnityEngine;

public class UIUVAnimationDown : MonoBehaviour {

	UITexture _uiTex;

	Vector2 _offset = Vector2.zero;

	// Use this for initialization
	void Start () {
		_uiTex = GetComponent<UITexture>();
	}
	
	// Update is called once per frame
	void Update () {
		if (_uiTex != null && _uiTex.DynamicMat != null)
		{
			// One full texture scroll per second.
			_offset.y += Time.deltaTime;
            // Keeps only the fractional part so the offset never grows large. For example, 1.25
            // becomes 0.25.
            _offset.y = _offset.y - (int)_offset.y;
			
			_uiTex.DynamicMat.SetTextureOffset("_GradTex", _offset);
		}
	}
}
