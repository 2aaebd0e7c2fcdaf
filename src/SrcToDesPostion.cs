/*
 * Each frame, points this object along the vector from src to des and places it delheadlength
 * short of des. It then shows a number of child objects in proportion to that distance. SonObjList
 * starts hidden on Start and on every enable, and settings may come from an XDataSrcToDesPostion
 * component in Awake.
 */
using UnityEngine;
using System.Collections.Generic;

public class SrcToDesPostion : MonoBehaviour{
	public  Vector3 src = Vector3.zero;
	public  Vector3 des = Vector3.zero;
	public  float delheadlength;
	private Vector3 dir = Vector3.zero;

	public float  Scalexy       = 1;
	public float  parentScale   = 1;
	public float  SonLength     = 1;

	public  List<GameObject> SonObjList = new List<GameObject>();
	private Transform        _transform;

	private int count	;

	void Start(){
		_transform = this.transform;
		for(int i=0; i < SonObjList.Count; i++){
			SonObjList[i].SetActive(false);
		}
	}

	void OnEnable(){
		for(int i=0; i < SonObjList.Count; i++){
			SonObjList[i].SetActive(false);
		}
	}

	void OnDisable(){
	}

	void LateUpdate() {
		dir = des - src;
		// When src equals des there is no direction, so the transform and visible children keep
		// their last state.
		if(dir != Vector3.zero){
			_transform.rotation = Quaternion.LookRotation(dir);
			_transform.localScale = new Vector3(Scalexy,Scalexy,1);
			// Backs off from des along the direction, so the head sits delheadlength before the
			// destination.
			_transform.position = des - dir.normalized * delheadlength;


			SetAlpha(dir.magnitude/parentScale);
		}
	}

	private  void  SetAlpha(float  length)
	{

		// With distance 5, parentScale 1 and SonLength 2, five divided by two is 2.5, truncated to
		// 2, so the first two objects show and the rest hide; the Min caps it at the list size.
		count = Mathf.Min(SonObjList.Count,(int)(length/SonLength));
		for(int i=0; i < count; i++){
			SonObjList[i].SetActive(true);
		}
		for(int i=count; i < SonObjList.Count; i++){
			SonObjList[i].SetActive(false);
		}

	}

	void  Awake(){
		XDataSrcToDesPostion xData =  GetComponent<XDataSrcToDesPostion>();
		if(xData != null){
			this.enabled         = xData.enabled;
			src         = xData.src;
			des         = xData.des;
			Scalexy     = xData.Scalexy;
			parentScale = xData.parentScale;
			SonLength   = xData.SonLength;
			delheadlength     = xData.delheadlength;
			SonObjList  = xData.SonObjList;
		}
	}
	
	
}
