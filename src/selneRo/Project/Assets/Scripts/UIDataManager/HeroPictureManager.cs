/*
 * Loads and caches hero-related textures for the UI: skin head icons, half-body, loading and store
 * art, full-body skin pictures, and skill icons. Most public getters turn a hero or skin id into a
 * skin id and an image name, then pass them to one shared loader. That loader checks a per-kind
 * dictionary, builds a "Skin/S_{id}/{name}" path, and loads the image from an asset bundle or as a
 * plain resource, either asynchronously or synchronously. All results arrive through a callback,
 * not a return value. The caches live on the lazily created shared instance until ClearAll empties
 * them.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using selneRo.DataManager.HeroSkins;
using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.Project.Assets.Scripts.DataManager.CharactorData;
using selneRo.Project.Assets.Scripts.DataManager.Combat;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using xGameData.Charactor;
using xGameData.Skill;
using xGameUtility;

namespace selneRo.Project.Assets.Scripts.UIDataManager
{
    public class HeroPictureManager
    {
        #region 静态变量数据
        private static HeroPictureManager _instance;
        #endregion

        #region 数据成员

        /// <summary>
        /// The five dictionaries are per-kind caches, and each is keyed by skin id except the skill
        /// icon one. Full-body pictures have no cache, because GetHeroSkinPicture passes null
        /// instead of a dictionary.
        /// </summary>
        private Dictionary<string, Texture2D> _skillIconTexs = new Dictionary<string, Texture2D>();                         // 技能图缓存
        private Dictionary<int, Texture2D> _heroSkinHalfBodys = new Dictionary<int, Texture2D>();                        // 英雄皮肤半身图缓存
        private Dictionary<int, Texture2D> _heroHeadTexs = new Dictionary<int, Texture2D>();                              // 英雄头像缓存
        private Dictionary<int, Texture2D> _heroSkinLoadingBodys = new Dictionary<int, Texture2D>();                              // 英雄皮肤loading全身缓存
        private Dictionary<int, Texture2D> _heroSkinStore = new Dictionary<int, Texture2D>();                              // 英雄皮肤商店图缓存

        #endregion

        /// <summary>
        /// Bundle name kept as a shared constant for callers; no method in this class reads it.
        /// </summary>
        public static string OtherHeadIconsAB = "Heros/H_Artword";
        #region 外部调用接口
        public static string GetHeroSkillIconAB(int heroRoleID)
        {
            // Builds the bundle name used for one hero's skill icons, for example 12 becomes
            // "Heros/H_12".
            return string.Format("Heros/H_{0}", heroRoleID);
        }
        public static string GetHeroSkinIconAB(int SkinId)
        {
            return string.Format("Skin/S_{0}", SkinId);
        }

        /// <summary>
        /// Head images inside a skin bundle are named by skin id, so skin 7 gives "Head7", loaded
        /// from "Skin/S_7/Head7".
        /// </summary>
        public static string GetSkinHeadName(int heroSkin_id)
        {
            return "Head" + heroSkin_id;
        }
        /// <summary>
        /// Returns an icon name, not a texture, and chooses its source by role type. Players use
        /// the skin of their combat record, so the icon follows the equipped skin. Monsters and
        /// actors use the Icon field from their config data. Every other case returns an empty
        /// string.
        /// </summary>
        public static string _GetHeroIconByInstanceID(int iInstanceID)
        {
            DynamicCharactor dCharact = DynamicCharactorMgr.GetInstance().FindCharactor(iInstanceID);

            if (dCharact == null)
            {
                return String.Empty;
            }

            if (dCharact.staticData.RoleType == CharactorDataDefine.EACTORROLETYPE.PLAYER)
            {
                var combatInfo =TSingleton<CombatDataRemoteManager>.GetInstance().GetCombatCharByHeroInstanceID(iInstanceID);
                // A player character with no combat record is logged as an error and gets an empty
                // name, not an exception.
                if (combatInfo == null)
                {
                    DevDebug.LogError("_GetHeroIconByInstanceID(pInfo == null):" +iInstanceID);
                    return String.Empty;
                }
                return GetSkinHeadName(combatInfo.combatHero.heroSkin_id);
            }
            else if(dCharact.staticData.RoleType == CharactorDataDefine.EACTORROLETYPE.MONSTER ||
                dCharact.staticData.RoleType == CharactorDataDefine.EACTORROLETYPE.ACTOR)
            {
                var data = TSingleton<DynamicCharactorDataMgr>.GetInstance().GetData(dCharact.staticData.RoleID);
                if (data == null) return string.Empty;
                return data.Icon;
            }
            else
            {
                return String.Empty;
            }
        }
        #endregion
        #region 外部调用接口
        /// <summary>
        /// Created on first access without locking, and every caller shares this one object and its
        /// caches.
        /// </summary>
        public static HeroPictureManager Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new HeroPictureManager();
                }
                return _instance;
            }
        }
        /// <summary>
        /// Central loader behind every skin image getter. The name picks the image inside the skin
        /// folder, dic is the cache to read and fill (null turns caching off), and async matters
        /// only outside asset-bundle mode. OnFinished is called with the texture, or with null when
        /// a bundle fails to load.
        /// </summary>
        private static void Imp_GetHeroSkinPicture(int skinID, string name, UnityEngine.Events.UnityAction<Texture2D> OnFinished, Dictionary<int, Texture2D> dic,bool async)
        {


            // A negative skin id returns at once, and OnFinished is never called, so a caller
            // waiting on the callback gets nothing.
            if (skinID < 0) return;

            if (dic != null && dic.ContainsKey(skinID))
            {
                OnFinished(dic[skinID]);
            }
            else
            {
                var path = string.Format("Skin/S_{0}/{1}", skinID, name);
                if (FS.IS_AB)
                {
                    // In bundle mode the whole skin folder is one bundle, for example "Skin/S_12",
                    // and the image is read from it by its full path. The async flag plays no part
                    // on this branch.
                    string abName = string.Format("Skin/S_{0}", skinID);

                    AbMgr.AbResMgr.Instance().LoadCacheAb(abName, (ab) =>
                    {
                        if (ab != null)
                        {
                            var tex = FS.LoadFromAssetBundle(ab, path) as Texture2D;
                            // The texture is cached before the callback runs, so a request made
                            // from inside the callback already hits the cache.
                            Dic_SafeAddTex(dic, skinID, tex);
                            OnFinished(tex);
                        }
                        else
                        {
                            OnFinished(null);
                        }
                    });
                }
                else
                {
                    if (async)
                    {
                        AbMgr.AbResMgr.Instance().LoadTextureAsync(path, (tex) =>
                        {
                            Dic_SafeAddTex(dic, skinID, tex);
                            OnFinished(tex);
                        });
                    }
                    else
                    {
                        var tex = _LoadTexture2D(path);
                        Dic_SafeAddTex(dic, skinID, tex);
                        OnFinished(tex);
                    }
               
                }
            }
        }

        /// <summary>
        /// Adds to a cache only when the texture is not null, so a failed load is tried again on
        /// the next request. It also skips keys that are already present, because two async loads
        /// of the same skin can both complete, and Dictionary.Add would throw on the second one.
        /// </summary>
        private static void Dic_SafeAddTex(Dictionary<int, Texture2D> dic,int key,Texture2D tex)
        {
            if (tex != null && dic != null && dic.ContainsKey(key) == false)
            {
                dic.Add(key, tex);
            }
        }



        /// <summary>
        /// Synchronous load through the asset manager. It returns null when the resource is missing
        /// or is not a Texture2D.
        /// </summary>
        private static Texture2D _LoadTexture2D(string strResPath)
        {
            CAsset preAsset = Singleton<CAssetManager>.instance.GetResource(strResPath, typeof(Texture2D), AssetType_e.NEED_UNLOAD, false, false);
            if (preAsset != null)
                return preAsset.m_content as Texture2D;

            return null;
        }
        /// <summary>
        /// 获取英雄头像
        /// </summary>
        /// <param name="heroRoleID"></param>
        /// <param name="OnFinished"></param>
        public void GetHeroHeadTexture2(int heroRoleID, UnityEngine.Events.UnityAction<Texture2D> OnFinished)
        {
            if (OnFinished == null) return;

            // Resolves the hero's default skin, so the head shown is the default skin's head, not
            // the one currently equipped.
            int SkinId = TSingleton<HeroSkinsDataManager>.GetInstance().GetHeroDefaultSkinID(heroRoleID);
            GetHeroSkinHead(SkinId, OnFinished);
        }
        public void GetHeroSkinHead(int SkinId, UnityEngine.Events.UnityAction<Texture2D> OnFinished)
        {
            if (OnFinished == null) return;
            Imp_GetHeroSkinPicture(SkinId, GetSkinHeadName(SkinId), OnFinished, _heroHeadTexs,true);
        }
        /// <summary>
        /// Shares the head cache with GetHeroSkinHead and differs only outside asset-bundle mode,
        /// where it loads synchronously and the callback fires before this method returns.
        /// </summary>
        public void GetHeroSkinHead_Sync(int SkinId, UnityEngine.Events.UnityAction<Texture2D> OnFinished)
        {
            if (OnFinished == null) return;
            Imp_GetHeroSkinPicture(SkinId, GetSkinHeadName(SkinId), OnFinished, _heroHeadTexs,false);
        }

        public void GetHeroSkinPicture(int SkinId, UnityEngine.Events.UnityAction<Texture2D> OnFinished)
        {
            if (OnFinished == null) return;
            // Full-body pictures pass a null cache, so every call loads the image again.
            Imp_GetHeroSkinPicture(SkinId,"Body", OnFinished,null,true);
        }

        /// <summary>
        /// 获取技能图标
        /// </summary>
        /// <param name="heroRoleID"></param>
        /// <param name="skillID"></param>
        /// <param name="OnFinished"></param>
        public void GetSkillIconTexture(int heroRoleID, int skillID, UnityEngine.Events.UnityAction<Texture2D> OnFinished)
        {

            if (OnFinished == null) return;
            // Skill icons are keyed by hero id and skill id joined as text, because the same skill
            // id lives in different hero bundles.
            var keyStr =  heroRoleID+""+skillID;
             if (_skillIconTexs != null  && _skillIconTexs.ContainsKey(keyStr))
            {
                OnFinished(_skillIconTexs[keyStr]);
                return;
            }
            // The hero data is only checked for existence, and a missing hero gives a logged error
            // and a null callback.
            xGameData.Charactor.ConcreteCharactor.DynamicCharactor.DynamicCharactorData charactorData = TSingleton<DynamicCharactorDataMgr>.GetInstance().GetData(heroRoleID);
            if (charactorData == null)
            {
                DevDebug.LogError("Can not get heroData : " + heroRoleID);
                OnFinished(null);
                return;
            }
            // The skill is looked up by id alone, with -1 as the second argument, and its Icon
            // field gives the file name.
            SkillModel skillData = TSingleton<SkillDataManager>.GetInstance().GetSkillModel(skillID, -1);         //通过英雄的技能ID进行检索技能数据

            if (skillData == null)
            {
                DevDebug.LogError(string.Format("Can not get skillData : {0}", skillID));
                OnFinished(null);
                return;
            }
            // For example, hero 12 with icon "s1" loads "Heros/H_12/SkillIcon/s1" from bundle
            // "Heros/H_12". Outside bundle mode this path is always loaded synchronously.
            var path = string.Format("Heros/H_{0}/SkillIcon/{1}", heroRoleID, skillData.Icon);
            if (FS.IS_AB)
            {
                string abName = GetHeroSkillIconAB(heroRoleID);
                AbMgr.AbResMgr.Instance().LoadCacheAb(abName, (ab) =>
                {
                    if (ab != null)
                    {
                        var tex = FS.LoadFromAssetBundle(ab, path) as Texture2D;
                        OnFinished(tex);
                    }
                    else
                    {
                        OnFinished(null);
                    }
                });
            }
            else
            {
                var tex = _LoadTexture2D(path);
                OnFinished(tex);
            }
        }
        /// <summary>
        /// 获取英雄皮肤半身图
        /// </summary>
        /// <param name="skinID"></param>
        /// <param name="OnFinished"></param>
        public void GetHeroSkinHalfBody(int skinID, UnityEngine.Events.UnityAction<Texture2D> OnFinished)
        {
            // Goes through the shared loader with the half-body cache, loading the "Half" image of
            // the skin folder asynchronously.
            Imp_GetHeroSkinPicture(skinID,  "Half", OnFinished, _heroSkinHalfBodys,true);
        }
        /// <summary>
        /// loading界面会用到
        /// </summary>
        /// <param name="skinID"></param>
        /// <param name="OnFinished"></param>
        public void GetHeroSkinLoadingBody(int skinID, UnityEngine.Events.UnityAction<Texture2D> OnFinished)
        {
            if (OnFinished == null) return;
            Imp_GetHeroSkinPicture(skinID, "Load", OnFinished, _heroSkinLoadingBodys,true);
        }
        public void GetHeroSkinLoadingBody_HeroID(int heroID, UnityEngine.Events.UnityAction<Texture2D> OnFinished)
        {
            if (OnFinished == null) return;
            // Resolves the hero's default skin before loading, so this always shows default-skin
            // art.
            int SkinId = TSingleton<HeroSkinsDataManager>.GetInstance().GetHeroDefaultSkinID(heroID);
            GetHeroSkinLoadingBody(SkinId, OnFinished);
        }


        public void GetHeroSkinStore(int skinID, UnityEngine.Events.UnityAction<Texture2D> OnFinished)
        {
            if (OnFinished == null) return;
            Imp_GetHeroSkinPicture(skinID, "Store", OnFinished, _heroSkinStore,true);
        }

        public void GetHeroSkinStore_HeroID(int heroID, UnityEngine.Events.UnityAction<Texture2D> OnFinished)
        {
            if (OnFinished == null) return;
            int SkinId = TSingleton<HeroSkinsDataManager>.GetInstance().GetHeroDefaultSkinID(heroID);
            Imp_GetHeroSkinPicture(SkinId, "Store", OnFinished, _heroSkinStore, true);
        }

        /// <summary>
        /// Synchronous texture lookup by kind and item id. It logs and returns null whenever
        /// _GetResourcePath gives an empty path.
        /// </summary>
        public Texture2D GetTexture(TextureType textureType, int itemId)
        {
            string path = _GetResourcePath(textureType, itemId);
            if (string.IsNullOrEmpty(path))
            {
                DevDebug.LogError(string.Format("Can not get {0} data : {1}", textureType, itemId));
                return null;
            }
            Texture2D tex = _LoadTexture2D(path);
            if (null == tex)
            {
                return null; ;
            }
            return tex;
        }
        private string _GetResourcePath(TextureType textureType, int itemId )
        {
            // Only HeroStoreBody maps to a path, for example item 5 gives "Skin/S_5/Store". Every
            // other kind returns an empty string, so GetTexture returns null for it.
            switch (textureType)
            {
                case TextureType.HeroHead:
                    return string.Empty;
                case TextureType.SkillIcon:
                    return string.Empty;
                case TextureType.SkinFullBody:
                    return string.Empty;
                case TextureType.SkinHalfBody:
                    return string.Empty;
                case TextureType.SkinLoadingBody:
                    return string.Empty;
                case TextureType.HeroStoreBody:
                    return string.Format("Skin/S_{0}/Store",itemId);
                default:
                    return string.Empty;
            }
        }

        #endregion

        #region 接口
        /// <summary>
        /// Loads the default skin's full-body picture, which has no cache.
        /// </summary>
        public void GetHeroDefaultSkin( int heroRoleID, UnityEngine.Events.UnityAction<Texture2D> OnFinished)
        {
            int  skinID = TSingleton<HeroSkinsDataManager>.GetInstance().GetHeroDefaultSkinID(heroRoleID);
             GetHeroSkinPicture(skinID, OnFinished);
        }
        public void GetHeroDefaultHalfSkin(int heroRoleID, UnityEngine.Events.UnityAction<Texture2D> OnFinished)
        {
            int skinID = TSingleton<HeroSkinsDataManager>.GetInstance().GetHeroDefaultSkinID(heroRoleID);
            GetHeroSkinHalfBody(skinID, OnFinished);
        }
        #endregion

        /// <summary>
        /// Empties the caches only. Clearing a dictionary drops its references but does not unload
        /// the textures themselves.
        /// </summary>
        public void ClearAll()
        {
            _skillIconTexs.Clear();
            _heroSkinHalfBodys.Clear();
            _heroHeadTexs.Clear();
            _heroSkinLoadingBodys.Clear();
            _heroSkinStore.Clear();
        }
    }
}
