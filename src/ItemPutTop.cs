/*
 * Fills a progress bar while a clicked item sits below a target height. Awake copies references
 * from an XDataItemPutTop on the same object. Init records the target y and binds clicks on each
 * child's Item/Bg. A click picks the item, and Update grows Bar every frame until the item reaches
 * that height.
 */
using UnityEngine;

public class ItemPutTop : MonoBehaviour
{
	public Transform ItemRoot;
	public Transform TopPosition;
	public UIProgressBar Bar;
	private float f_TopValue = 0.0f;
	private bool b_putTop = false;
	private Transform TransCurrentItem;
	
	void Awake() 
	{
		XDataItemPutTop item = GetComponent<XDataItemPutTop>();
		
		if (item != null)
		{
			enabled = item.enabled;
			ItemRoot = item.ItemRoot;
			TopPosition = item.TopPosition;
			Bar = item.Bar;
		}
	}
	
	/// <summary>
	/// Must be called before clicks do anything; TopPosition has to be assigned because its y is
	/// read without a null check.
	/// </summary>
	public void Init()
	{
		_Init();
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(TransCurrentItem != null)
		{
			float value = TransCurrentItem.position.y;
			// Both conditions must hold: once the item is at or above the target, b_putTop drops
			// to false and stays false until the next click. The bar rises about one unit per
			// second; at 60 frames per second each frame adds roughly 0.0167.
			if(value < f_TopValue && b_putTop == true)
				Bar.value += Time.deltaTime * 1;
			else 
				b_putTop = false;
		}
	}
	
	private void _Init()
	{
		_InitComponent();
		_InitListener();
	}
	
	private void _InitComponent()
	{
		f_TopValue = TopPosition.position.y;
	}
	
	private void _InitListener()
	{
		_InitItemClickEvent();
	}
	
	private void _InitItemClickEvent()
	{
		if (ItemRoot == null)
		{
			return;
		}
		
		// Each child of ItemRoot must contain an Item/Bg path, since its gameObject is read
		// straight from the Find result.
		for (int i = 0; i < ItemRoot.childCount; i++)
		{
			Transform child = ItemRoot.GetChild(i);
			GameObject itemGo = child.Find("Item/Bg").gameObject;
			UIEventListener.Get(itemGo).onClick = _OnClickItem;
		}
	}
	
	private void _OnClickItem(GameObject go)
	{
		float value = go.transform.position.y;
		TransCurrentItem = go.transform;
		if(value < f_TopValue)
			b_putTop = true;
	}
}
