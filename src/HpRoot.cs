/*
 * Publishes one scene object's hero, soldier and other holders into static fields so any code can
 * reach them without a reference. Awake first takes settings from an XDataHPRoot component when
 * present. GrayUI needs Awake to have run, and OnDestroy clears the statics.
 */
using UnityEngine;


[AddComponentMenu("NGUI/Examples/HP Root")]
public class HPRoot : MonoBehaviour
{	
	public  static  GameObject  go;
	public  static  GameObject  sHeroGo;
	public  static  GameObject  sSoliderGo;
	public  static  GameObject  sOtherGo;
	
	public  static  bool  Gray = false;
	
	public GameObject  heroGo            ;
	public GameObject  soliderGo         ;
	public GameObject  otherGo           ;

	void  Awake(){
		XDataHPRoot xData =  GetComponent<XDataHPRoot>();
		if(xData != null){
			this.enabled = xData.enabled;
			heroGo		 =  xData.heroGo;
			soliderGo    =  xData.soliderGo;
			otherGo      =  xData.otherGo;
		}
		go            = this.gameObject ;
		// The statics are read from the object's HPRoot component after the XData copy above has
		// filled its fields.
		HPRoot root   = go.GetComponent<HPRoot>();
		sHeroGo			=  root.heroGo;
		sSoliderGo    =  root.soliderGo;
		sOtherGo      =  root.otherGo;

		Gray     		=  false;
	}

	public static  void GrayUI(bool bGray )
	{
		// go is null before Awake or after OnDestroy, so calls must fall between them.
		go.SendMessage("GrayUI",bGray);	

		Gray  = bGray;
	}
	
	void  OnDestroy(){
		go  = null;
		sHeroGo = null;
		sSoliderGo = null;
		sOtherGo  = null;
	}
}
