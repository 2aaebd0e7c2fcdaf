/*
 * Enums for rarity icon textures, downloadable texture kinds and downloaded resource kinds.
 * RareLevelTextureType has only two distinct values, 0 and 1.
 */
using UnityEngine;

namespace selneRo.Project.Assets.Scripts.UIDataManager
{
    //稀有度的等级
    public enum RareLevelTextureType
    {
        NormalIcon,
        StoreIcon,
        /// <summary>
        /// The spellings the hero screens use.
        /// </summary>
        Normal = NormalIcon,
        /// <summary>
        /// HeroRare, Hero and BACKGROUND all equal StoreIcon (1). A switch cannot list two of them
        /// as separate cases.
        /// </summary>
        HeroRare = StoreIcon,
        Hero = StoreIcon,
        BACKGROUND = StoreIcon,
    }

    //可以下载的所有的资源的类型
    public enum TextureType
    {
        HeroHead = 0,
        SkillIcon = 1,
        SkinFullBody = 2,
        SkinHalfBody = 3,
        SkinLoadingBody = 4,
        HeroStoreBody = 5
    }
    //下载资源的类型
    public enum TextureResType
    {
        BattleName,
        LeagueLogo,
        ChargeCard,
        Chip,
        GemPageSlot,
        Reward
    }

}
