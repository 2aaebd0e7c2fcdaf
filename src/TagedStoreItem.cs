/*
 * Store list entry that turns on at most one tag object according to the item's sell type;
 * UpdateItemInfo does nothing here, so tags change only when ShowStoreItemTag is called.
 */
using UnityEngine;
using selneRo.Project.Assets.Scripts.DataManager.Stroe;

/// Description: 可以显示东西是不是折扣或是最新的的显示东西都是带有这个的东西
public class TagedStoreItem : DragPanelItem 
{
	public GameObject objDiscountTag;   // 促销标签
	public GameObject objNewTag;        // 新品标签
	public GameObject objTimeTag;		// 时间限定标签

	/// <summary>
	/// 主要功能是 如果是折扣或是新品之类的会显示
	/// </summary>
	/// <param name="storeItem"></param>
    public void ShowStoreItemTag(StoreItem storeItem)
    {

		if( storeItem == null)
		{
			print("ShowStoreItemTag error ");
			return;
		}
        // All three tags are hidden first, so any sell type other than the three checked, such as
        // normal, leaves none visible, and a previous tag never lingers.
        if (objDiscountTag != null)
        {
            objDiscountTag.SetActive(false);
        }
        if (objNewTag != null)
        {
            objNewTag.SetActive(false);
        }
        if (objTimeTag != null)
        {
            objTimeTag.SetActive(false);
        }
		//1 limitime 2 Discount 3 new 4 normal

		if( storeItem.SellsType == StoreItem.SellType.Discount)
		{
			if( objDiscountTag != null )
			{
				objDiscountTag.SetActive(true);
			}
		}
		else if( storeItem.SellsType == StoreItem.SellType.New )
		{
			if( objNewTag != null)
			{
				objNewTag.SetActive(true);
			}
		}
		else if( storeItem.SellsType == StoreItem.SellType.LimiteTime )
		{
			if( objTimeTag != null)
			{
				objTimeTag.SetActive(true);
			}
		}
	}

	public override void UpdateItemInfo (object data)
    {
		
	}
}
