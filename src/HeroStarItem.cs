/*
 * Shows one owned hero as a portrait tile. A panel fills the tile from a HeroStarInfo, and the
 * tile then loads the portrait, lights the single star marker for the level, shows the week-free
 * badge and sets the rare-level background. A panel can dim the whole tile through SetItemLight,
 * which greys textures and sprites and fades labels. A panel can also trigger a delayed one-shot
 * effect animation with a sound. Clicking the tile records the hero and switches the game to the
 * hero management page on its rune view. Awake fills fields from an XDataHeroStarItem when one is
 * present, then caches the Animation that OnEnable and the effect coroutine rely on.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using selneRo.GameLogic.Others.WeekFree;
using selneRo.Project.Assets.Scripts.DataManager.Char;
using xGameUtility;
using xGameEngine.Audio;
using selneRo.Project.UIScript;
using selneRo.GameLogic.UILogic;
using selneRo.Project.Assets.Scripts.UIDataManager;
using selneRo.Project.Helper;
using selneRo.Project.Assets.Scripts.GameStates;
using selneRo.GameLogic.GameHallLogic.HeroManagePage;
using selneRo.Project.Assets.Scripts.DataManager.Stroe;
using UnityEngine.Events;
using GameStateDefine = selneRo.Project.Assets.Scripts.GameStates.GameState;

public class HeroStarItem : MonoBehaviour {

    [SerializeField]
    private UITexture HeroIcon;
    [SerializeField]
    private GameObject[] HeroStars;
    [SerializeField]
    private GameObject objWeekFreeState;
    [SerializeField]
    private UITexture texRareLevel;
    [SerializeField]
    private int iEffectAudionID;

    /// <summary>
    /// Last light value applied; it starts at 0f, so a first SetItemLight(0f) changes nothing.
    /// </summary>
    private float fCurrentItemLight;
    /// <summary>
    /// The child widget arrays are filled on first use and then kept, so widgets added under the
    /// tile later are not relit.
    /// </summary>
    private UITexture[] texArray;
    private UISprite[] sprArray;
    private UILabel[] lbArray;
    private UnityEngine.Animation mAnimation = null;
    /// <summary>
    /// Clip name used both by the delayed effect and by OnEnable to jump near the clip's end.
    /// </summary>
    private string strEffectAnimation = "HeroStarAnimation";
    #region Properity

    /// <summary>
    /// HeroID
    /// </summary>
    public int CurrentHeroID { get; private set; }
    /// <summary>
    /// 英雄当前星级
    /// </summary>
    public int CurrentHeroStarLevel { get; private set; }

    #endregion

    private void Awake()
    {
        // Values on an XDataHeroStarItem on the same object replace the serialized fields,
        // including this component's enabled flag; without one, the serialized values stay.
        XDataHeroStarItem data = GetComponent<XDataHeroStarItem>();
        if (data != null)
        {
            this.enabled = data.enabled;
            HeroIcon = data.HeroIcon;
            objWeekFreeState = data.objWeekFreeState;
            texRareLevel = data.texRareLevel;
            HeroStars = data.HeroStars;
            iEffectAudionID = data.EffectAudionID;
        }
        _Init();
    }

    #region Init

    private void _Init()
    {
        _InitComponent();
    }

    private void _InitComponent()
    {
        var tr = transform;
        mAnimation = tr.animation;
    }

    #endregion

    /// <summary>
    /// 更新HeroStarItem
    /// </summary>
    public void UpdateHeroStarItemInfo(HeroStarInfo info)
    {
        if (info == null)
        {
            return;
        }
        CurrentHeroID = info.HeroID;

        // The portrait arrives through a callback, possibly after this method returns; the check
        // skips the assignment when HeroIcon is missing or destroyed by then.
        HeroPictureManager.Instance.GetHeroSkinLoadingBody_HeroID(CurrentHeroID, (Texture2D tex) =>
        {
            if (HeroIcon)
            {
                HeroIcon.mainTexture = tex;
            }
        });
        CurrentHeroStarLevel = info.StarLevel;

        _SetHeroStarLevel(CurrentHeroStarLevel);


        // 设置周免角标
        if (objWeekFreeState)
        {
            bool isWeekFree = WeekFreeHeroManager.GetInstance().IsWeekFreeHero(CurrentHeroID);
            objWeekFreeState.SetActive(isWeekFree);
        }

        // 设置品阶
        StoreItem storeItem = GameStoreDataManager.GetInstance().GetStoreItemByTmplID(StoreItem.BelongingType.HERO, info.HeroID);
        // Without a store entry for the hero, the rare-level texture keeps whatever an earlier
        // call set.
        if (storeItem != null)
        {
            if (texRareLevel != null)
            {
                texRareLevel.mainTexture = TextureResMgr.Instance.GetStoreRareLevelTex(RareLevelTextureType.BACKGROUND, storeItem.RareLevel);
            }
        }
    }

    public void SetItemDepth(int depth)
    {
        if (HeroIcon)
        {
            HeroIcon.depth = depth;
        }
           
    }

    /// <summary>
    /// 设置Item的光感
    /// </summary>
    public void SetItemLight(float lightValue)
    {
        // Equal values return early. Values above 1f still update the cached value, but each
        // helper then leaves its widgets unchanged.
        if (lightValue != fCurrentItemLight)
        {
            fCurrentItemLight = lightValue;

            _SetUITextureLight(lightValue);
            _SetUISpriteLight(lightValue);

            _SetUILabelLight(lightValue);
        }

    }

    private void _SetUITextureLight(float lightValue)
    {
        if (texArray == null)
        {
            texArray = GetComponentsInChildren<UITexture>();
        }

        if (texArray != null)
        {
            // ngui系统并未将光感设置超过 1f 限制
            if (lightValue <= 1.0f)
            {
                int iLength = texArray.Length;
                for (int i = 0; i < iLength; i++)
                {
                    // The three-component Color constructor sets alpha to 1, so 0.5f gives mid
                    // grey at full opacity.
                    texArray[i].color = new Color(lightValue, lightValue, lightValue);
                }
            }
        }
    }

    private void _SetUISpriteLight(float lightValue)
    {
        if (sprArray == null)
        {
            sprArray = GetComponentsInChildren<UISprite>();
        }

        if (sprArray != null)
        {
            // ngui系统并未将光感设置超过 1f 限制
            if (lightValue <= 1.0f)
            {
                int iLength = sprArray.Length;
                for (int i = 0; i < iLength; i++)
                {
                    // 排除火焰角标
                    if (sprArray[i].cachedGameObject != objWeekFreeState)
                    {
                        sprArray[i].color = new Color(lightValue, lightValue, lightValue);
                    }
                }
            }
        }
    }

    private void _SetUILabelLight(float lightValue)
    {
        if (lbArray == null)
        {
            lbArray = GetComponentsInChildren<UILabel>();
        }

        if (lbArray != null)
        {
            // ngui系统并未将光感设置超过 1f 限制
            if (lightValue <= 1.0f)
            {
                int iLength = lbArray.Length;
                for (int i = 0; i < iLength; i++)
                {
                    // Labels fade by alpha instead of being tinted, so 0.5f makes text half
                    // transparent in its own color.
                    lbArray[i].alpha = lightValue;
                }
            }
        }
    }

    public void PlayEffectAnimation(float delayTime)
    {
        StartCoroutine("_DelayPlayAnimation", delayTime);
    }

    /// <summary>
    /// 英雄一星获得动画
    /// </summary>
    private IEnumerator _DelayPlayAnimation(float delayTime)
    {
        yield return new WaitForSeconds(delayTime);
        UIAnimationHelper.Instance.PlayAnimation(mAnimation, strEffectAnimation, true, 1f);
        AudioController.GetInstance().PlayAudio(iEffectAudionID);
    }

    public void ResetHeroState()
    {
    }

    /// <summary>
    /// 点击:设置当前英雄ID，打开英雄卡牌页面
    /// </summary>
    private void OnClick()
    {
        // The hero is recorded before the two state changes that open the management page and then
        // select its rune view.
        HeroManagePageMgr.GetInstance().SetShowHero(CurrentHeroID);
        GameStateManager.GetInstance().ChangeState(GameState.HERO_MANAGEMENT_PAGE);
        HeroManagePageStateMgr.GetInstance().ChangeState(HeroManagePageState.Rune);
    }

    /// <summary>
    /// 设置英雄显示星级
    /// </summary>
    private void _SetHeroStarLevel(int level)
    {
        // Only the marker at index level - 1 stays active. Level 3 with five markers activates
        // index 2 and hides the rest, and level 0 hides all of them. A level above the marker
        // count returns at once and leaves the markers as they were.
        int length = HeroStars.Length;
        if (level > length)
        {
            return;
        }
        for (int i = 0; i < length; i++)
        {
            HeroStars[i].SetActive(i == (level - 1));
        }
    }

    /// <summary>
    /// 为了播放炫光隐藏颜色的动画，每次Active之后需要播放动画
    /// 
    /// 效果：
    /// 第一次等级加一播放完炫光隐藏的动画之后，等待播放第二次等级加一的炫光
    /// </summary>
    private void OnEnable()
    {
        // Jumping to 99% of the clip and playing it shows the clip's ending state almost at once
        // whenever the tile becomes active. mAnimation is already cached because Awake runs before
        // OnEnable.
        mAnimation[strEffectAnimation].normalizedTime = 0.99f;
        mAnimation.Play(strEffectAnimation);
    }

}
