using UnityEngine;

public class UIUVAnimationUp : MonoBehaviour {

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
			// Scrolls the opposite way to UIUVAnimationDown.
			_offset.y -= Time.deltaTime;
			// The int cast truncates toward zero, so the offset stays between -1 and 0. For
			// example, -1.25 becomes -0.25.
			_offset.y = _offset.y - (int)_offset.y;
			
			_uiTex.DynamicMat.SetTextureOffset("_GradTex", _offset);
		}
	}
}
