/*
 * Loads and caches UI textures behind a lazily created singleton. Icon lookups by character,
 * shape-frame item or weapon ID take the icon name from that ID's data manager, load a res/Image
 * path through FS.Load and cache the texture per ID. GetTexture caches by resource type and name
 * under a per-type directory. Rare-level and star textures are loaded on every call without
 * caching. Failed loads are not cached, so they are retried on the next call, and Dispose empties
 * every cache.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using selneRo.DataManager.Others;
using selneRo.DataManager.WeaponData;
using selneRo.Project.Assets.Scripts.DataManager.Char;
using selneRo.Project.Assets.Scripts.Prop.GameProp.ConcreteProp;
using xGameUtility;

namespace selneRo.Project.Assets.Scripts.UIDataManager
{
    public class TextureResMgr
    {
        private static TextureResMgr _instance;

        private Dictionary<int, Texture2D> _MasterIcons = new Dictionary<int, Texture2D>();
        private Dictionary<int, Texture2D> _ShapeFrameIcons = new Dictionary<int, Texture2D>();
        private Dictionary<int, Texture2D> _WeaponIcons = new Dictionary<int, Texture2D>();
        private Dictionary<String, Texture2D> _leagueLogos = new Dictionary<string, Texture2D>();

        public static TextureResMgr Instance
        {
            get
            {
                // Created on first access; Dispose clears the caches but keeps this instance.
                if (_instance == null) 
                    _instance = new TextureResMgr();

                return _instance;
            }
        }

        /// <summary>
        /// The outer key selects the directory through GetTextureDir, and the inner key is the file
        /// name passed to GetTexture.
        /// </summary>
        private Dictionary<TextureResType, Dictionary<String, Texture2D>> mTextureDict = new Dictionary<TextureResType, Dictionary<string, Texture2D>>();

        public Texture2D GetDefaultMasterIcon(int charDataID)
        {
            // A cache hit returns before CharManager is consulted; only successful loads are added
            // below, so a missing file is looked up again on each call.
            if (_MasterIcons.ContainsKey(charDataID))
            {
                return _MasterIcons[charDataID];
            }

            // An ID absent from ChatIconDic returns null without logging, while an entry that is
            // present but null is logged as an error.
            if (!TSingleton<CharManager>.GetInstance().ChatIconDic.ContainsKey(charDataID))
            {
                return null;
            }

            CharData charData = TSingleton<CharManager>.GetInstance().ChatIconDic[charDataID];
            if (charData == null)
            {
                DevDebug.LogError("Can not get char data : " + charDataID);
                return null;
            }

            // 加载头像图片
            Texture2D ret = FS.Load("res/Image/MasterIcon/" + charData.icon, typeof(Texture2D)) as Texture2D;
            if (null == ret)
            {
                return null;
            }
            _MasterIcons.Add(charDataID, ret);

            return ret;
        }

        /// <summary>
        /// Compares with == against every cached master icon, so only textures previously returned
        /// by GetDefaultMasterIcon are recognized, at a cost linear in the cache size.
        /// </summary>
        public bool isInDefaultIconDic(Texture tex) 
        {
            foreach (var default_tex in _MasterIcons.Values)
            {
                if (default_tex == tex)
                {
                    return true;
                }
            }

            return false;
        }

        // 获取形象框贴图 # shapeFrameItemID：形象框Item ID
        public Texture2D GetShapeFrameTex(int shapeFrameItemID)
        {
            // Zero or negative item IDs return null before any cache or data lookup, so they are
            // never logged as missing props.
            if (shapeFrameItemID <= 0)
            {
                return null;
            }

            if (_ShapeFrameIcons.ContainsKey(shapeFrameItemID))
            {
                return _ShapeFrameIcons[shapeFrameItemID];
            }

            BattleProp prop = TSingleton<BattlePropManager>.GetInstance().GetData(shapeFrameItemID);
            if (prop == null)
            {
                DevDebug.LogError("GetShapeFrameTex:Can not get prop : " + shapeFrameItemID);
                return null;
            }

            Texture2D ret = FS.Load(string.Format("res/Image/ShapeFrame/{0}", prop.Icon), typeof(Texture2D)) as Texture2D;
            if (null == ret)
            {
                return null;
            }
            _ShapeFrameIcons.Add(shapeFrameItemID, ret);

            return ret;
        }

        //根据武器ID获得武器图片

        public Texture2D GetWeaponTex(int weaponID)
        {
            if (_WeaponIcons.ContainsKey(weaponID))
            {
                return _WeaponIcons[weaponID];
            }

            WeaponData weaponData = TSingleton<WeaponeDataManager>.GetInstance().GetDataByID(weaponID);
            if (null == weaponData)
            {
                DevDebug.LogError("GetWeaponTex::Can not get data : " + weaponID);
                return null;
            }

            Texture2D ret = FS.Load(string.Format("res/Image/Weapon/{0}", weaponData.Icon), typeof(Texture2D)) as Texture2D;
            if (null == ret)
            {
                return null;
            }
            _WeaponIcons.Add(weaponID, ret);

            return ret;
        }

        //获得商店稀有度等级的Texture
        public Texture2D GetStoreRareLevelTex(RareLevelTextureType texType, int rareLevel)
        {
            // A missing rare-level record returns null, but a found one still reloads its texture
            // through FS.Load on every call, with no caching.
            RareLevelData rareLevelData = TSingleton<RareLevelDataManager>.GetInstance().DataProcessor.GetData<RareLevelData>(rareLevel);
            if (rareLevelData == null)
            {
                return null;
            }

            string strTextureName = string.Empty;

            // Any other texType leaves strTextureName empty, and the load is still attempted with
            // just the directory prefix.
            switch (texType)
            {
                case RareLevelTextureType.Normal:
                    strTextureName = rareLevelData.NormalIcon;
                    break;
                case RareLevelTextureType.StoreIcon:
                    strTextureName = rareLevelData.StoreIcon;
                    break;
            }

            Texture2D tex = FS.Load(string.Format("res/Image/HeroLevel/{0}", strTextureName), typeof(Texture2D)) as Texture2D;

            return tex;
        }

        //获得英雄商店星星点亮
        public Texture2D GetStoreHeroStarTex(int starNum)
        {
            // starNum is appended to the file name, so 3 loads
            // "res/Image/HeroLevel/StoreHeroStar_3"; there is no range check or cache.
            Texture2D tex = FS.Load(string.Format("res/Image/HeroLevel/StoreHeroStar_{0}", starNum), typeof(Texture2D)) as Texture2D;

            return tex;
        }
        
        public Texture2D GetTexture(TextureResType type, string name) 
        {
            // The inner dictionary for a type is created on its first use, so even a failed load
            // leaves an empty entry for that type.
            if (!mTextureDict.ContainsKey(type))
            {
                mTextureDict.Add(type, new Dictionary<string, Texture2D>());
            }
            if (mTextureDict[type].ContainsKey(name))
            {
                return mTextureDict[type][name];
            }

            // An unlisted type maps to an empty directory in GetTextureDir, so name alone is then
            // used as the whole path.
            Texture2D tex = FS.Load(GetTextureDir(type) + name, typeof(Texture2D)) as Texture2D;
            if (tex == null)
            {
                return null;
            }

            mTextureDict[type].Add(name, tex);
            return tex;
        }

        /// <summary>
        /// Maps each listed TextureResType to its folder under res/Image; each folder ends with a
        /// slash because GetTexture appends the name directly.
        /// </summary>
        public static string GetTextureDir(TextureResType type)
        {
            string res = string.Empty;
            switch (type)
            {
                case TextureResType.BattleName:
                    res = "res/Image/BattleView/";
                    break;
                case TextureResType.LeagueLogo:
                    res = "res/Image/League/";
                    break;
                case TextureResType.ChargeCard:
                    res = "res/Image/Card/";
                    break;
                case TextureResType.Chip:
                    res = "res/Image/Debris/";
                    break;
                case TextureResType.GemPageSlot:
                    res = "res/Image/Inscription/";
                    break;
                case TextureResType.Reward:
                    res = "res/Image/Reward/";
                    break;
                default:
                    break;
            }
            return res;
        }

        /// <summary>
        /// Only the cached references are dropped; Instance still returns this object, and later
        /// calls load again through FS.Load.
        /// </summary>
        public void Dispose()
        {
            _MasterIcons.Clear();
            _ShapeFrameIcons.Clear();
            _WeaponIcons.Clear();
            _leagueLogos.Clear();
            mTextureDict.Clear();
        }
    }
}
