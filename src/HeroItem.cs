/*
 * Shows one hero in a selection list. UpdateHeroItem binds the cell to a store item, greys the
 * icon when the hero is not in the user's usable list, loads the head texture asynchronously and
 * applies the unselected tint. ClickHeroItem then highlights the cell only when the clicked id
 * matches its own hero. Awake takes its serialized references from an XDataHeroItem on the same
 * object, when one is present.
 */
using UnityEngine;
using PlayerUIManager;

using xGameUtility;
using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.Project.Assets.Scripts.DataManager.Char;
using selneRo.Project.Assets.Scripts.DataManager.Stroe;
using selneRo.Project.Assets.Scripts.UIDataManager;

using UnityEngine.Events;

public class HeroItem : MonoBehaviour
{
    public UITexture HeroIcon;
    public GameObject HightLightFrame;
    public UIWidget Frame;
    /// <summary>
    /// 红点
    /// </summary>
    private GameObject objRedPoint;
    private GameObject[] mHeroStars;
    /// <summary>
    /// 120/255 is about 0.47, the dimmed tint and alpha for an unselected hero.
    /// </summary>
    public Color UnChooseColor = new Color(120/255f, 120/255f, 120/255f,120/255f);
    public Color ChoosedColor = Color.white;
    private float fUnChoosedAlpha = 120/255f;
    private float fChoosedAlpha = 1f;
    public StoreItem currentStoreItem {get; private set;}
    public int currentHeroID { get; private set; }
    public bool IsOwn { get; private set; }
    void Awake()
    {
        // When present, XDataHeroItem's values override the inspector fields, including this
        // component's enabled state.
        XDataHeroItem Info = GetComponent<XDataHeroItem>();
        if (Info!=null)
        {
            this.enabled = Info.enabled;
            HeroIcon = Info.HeroIcon;
            HightLightFrame = Info.HightLightFrame;
            UnChooseColor = Info.UnChooseColor;
            ChoosedColor = Info.ChoosedColor;
            Frame = Info.Frame;
            objRedPoint = Info.RedPoint;
            mHeroStars = Info.HeroStars;
        }
    }
    public void UpdateHeroItem(StoreItem item)
    {
        //重置高亮框
        ResetHeroItem();
        
        // With a null item, only the highlight is cleared; the previous item, id and ownership are
        // kept.
        if (null == item) return;
        
        currentStoreItem = item;
        currentHeroID = currentStoreItem.ItemID;
        IsOwn = _CheckIsOwn(item);
        _SetTextureIsGray(IsOwn);
        if (HeroIcon != null)
        {
            // The texture can arrive later, so HeroIcon is checked again; under Unity's equality a
            // destroyed UITexture also compares equal to null.
            HeroPictureManager.Instance.GetHeroHeadTexture2(currentHeroID, (Texture2D tex) => {
                if (HeroIcon != null)
                {
                    HeroIcon.mainTexture = tex;
                }
            });
            HeroIcon.color = UnChooseColor;
            HeroIcon.alpha = fUnChoosedAlpha;
        }
    }
    public void ResetHeroItem() 
    {
        if (HightLightFrame) NGUITools.SetActive(HightLightFrame, false);
    }
    public void ClickHeroItem(int heroId)
    {
        
        // When the clicked id and this item's id are both 1005, the cell shows the highlight,
        // ChoosedColor and alpha 1; any other id gives the dimmed tint and 120/255 alpha.
        bool isChoosed = (heroId == currentHeroID);
        if(HightLightFrame) NGUITools.SetActive(HightLightFrame, isChoosed);
        
        if (HeroIcon)
        {
            HeroIcon.color = isChoosed ? ChoosedColor : UnChooseColor;
            HeroIcon.alpha = isChoosed ? fChoosedAlpha : fUnChoosedAlpha;
        }
        if (Frame)
        { 
            // The frame changes only its alpha, never its color.
            Frame.alpha = isChoosed ? fChoosedAlpha : fUnChoosedAlpha;
        }
    }
    /// <summary>
    /// 设置红点是否可用
    /// </summary>
    /// <param name="bActive"></param>
    public void SetWarnState(bool bActive)
    {
        if (null != objRedPoint)
        {
            objRedPoint.SetActive(bActive);
        }
    }
    #region Private Methods
    private bool _CheckIsOwn(StoreItem item)
    {
        // A hero counts as owned when its id appears in CanUseHeroList, found by a linear search
        // on hero_id.
        CharHeroData own = TSingleton<UserData>.GetInstance().CanUseHeroList.Find((CharHeroData find) => { return find.hero_id == item.ItemID; });

        if (own != null)
            return true;
        return false;
    }
    private void _SetTextureIsGray(bool bOwn)
    {
        if (HeroIcon)
        {
            //特意取反方便识别
            HeroIcon.Gary = !bOwn;
        }
    }

    #endregion
}
