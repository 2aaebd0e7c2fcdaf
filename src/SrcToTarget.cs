/*
 * Stretches this object from src toward des each frame. It sets the rotation to the direction, the
 * z scale to distance divided by parentScale, and the position to src, so a unit-length model
 * spans the gap.
 */
using UnityEngine;

public class SrcToTarget : MonoBehaviour{
	public Transform src = null;
	public Transform des = null;
	private Transform _transform;
	public float Scalexy = 1;
	public float parentScale = 1;
	void Start(){
		_transform = this.transform;
	}
	
	void Update(){
		if(src != null && des != null){
			Vector3 dir = des.position - src.position;
			_transform.rotation = Quaternion.LookRotation(dir);
			// A parentScale of zero or less skips scaling to avoid dividing by it, leaving the
			// previous scale.
			if(parentScale >0){
				_transform.localScale = new Vector3(Scalexy,Scalexy,dir.magnitude/parentScale);
			}
			// Pivot is placed at src, so the model is expected to extend along its local forward
			// axis.
			_transform.position = src.position;
		}
	}
	

	void  Awake(){
		XDataSrcToTarget xData =  GetComponent<XDataSrcToTarget>();
		if(xData != null){
			this.enabled = xData.enabled;
			src = xData.src;
			des = xData.des;
			Scalexy = xData.Scalexy;
			parentScale = xData.parentScale;
		}
	}
}
