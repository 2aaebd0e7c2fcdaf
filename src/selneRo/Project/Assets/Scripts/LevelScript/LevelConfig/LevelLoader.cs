/*
 * Loads a level in two hops. Loadlevel caps quality when HD is off, stores the quality-specific
 * path of the wanted level, and loads a loading scene picked by level name; Update, meant to run
 * once per frame, waits for the loading animation and the async operation to finish, unloads the
 * scene last loaded through AbResMgr, and then loads the stored target. Each load goes either
 * through AbResMgr bundles, which call back OnStartLoadLevel, or straight to
 * Application.LoadLevelAsync, and the resulting operation is kept in m_loadOp.
 */
using System;
using UnityEngine;
using xGameEngine.FX;
using xGameUtility;
using selneRo.Project.Assets.Scripts.GameStates;
using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.GameLogic.Setter;

namespace selneRo.Project.Assets.Scripts.LevelScript.LevelConfig
{
    public class LevelLoader : TSingleton<LevelLoader>, IDisposable
    {
        private AsyncOperation m_loadOp; //表示正在读取的
        private string m_strLoadTargetLevel = String.Empty; //表示最终要跳转的地图
        /// <summary>
        /// Name of the scene last requested through AbResMgr; it is unloaded when the next load
        /// completes and then set to null.
        /// </summary>
        private string m_strCurLoadLevel = String.Empty;

        public LevelLoader()
        {
        }

        public AsyncOperation LoadASOP {
            get { return m_loadOp; }
        }

        /// <summary>
        /// 实际已经加载的关卡名
        /// </summary>
        public string LoadedLevelName
        {
            get { return Application.loadedLevelName; }
        }
        public void Dispose() {
            if (m_loadOp != null)
            {
                m_loadOp = null;
            }
        }

        //每帧检测ASOP的完成状态
        public void Update() {

           // While the loading animation is enabled and playing, the completion check waits,
           // holding back the hop to the target level.
           if (GameStates.LoadingLevelConfig.loadingAnim != null && (GameStates.LoadingLevelConfig.loadingAnim.enabled && (GameStates.LoadingLevelConfig.loadingAnim.isPlaying))) {
               return;
            } else {
                GameStates.LoadingLevelConfig.loadingAnim = null;
            }

            

            if (m_loadOp != null && m_loadOp.isDone) {
                // Cleared first so this block runs once per finished load.
                m_loadOp = null;
                DevDebug.Log("done m_strLoadTargetLevel:" + m_strLoadTargetLevel + " loadedLevelName:" + Application.loadedLevelName);

                //卸载上一个场景
                if (m_strCurLoadLevel != null)
                {
                    AbMgr.AbResMgr.Instance().UnLoadScene(m_strCurLoadLevel);
                    m_strCurLoadLevel = null;
                }

                // A non-empty target that is not yet loaded means the loading scene just finished,
                // so the second hop starts; it clears the target so it does not repeat.
                if (m_strLoadTargetLevel != String.Empty && Application.loadedLevelName != m_strLoadTargetLevel) {
                    _CmpLoadingSceneLoadEnd();
                }
               
            }
        }

        internal void Loadlevel(string level)
        {
            if (level == Application.loadedLevelName)
                return;
            // Without HD enabled, VeryHight qualities are lowered to High before the target path
            // is worked out, so GetLodPath sees the lowered scene quality.
            if (!TSingleton<UserData>.GetInstance().HDEnable)
            {
                if (TSingleton<QualityManager>.GetInstance().QualityScene == EffectQuality.VeryHight)
                    TSingleton<QualityManager>.GetInstance().QualityScene = EffectQuality.High;
                if (TSingleton<QualityManager>.GetInstance().QualityModel == EffectQuality.VeryHight)
                    TSingleton<QualityManager>.GetInstance().QualityModel = EffectQuality.High;
                if (TSingleton<QualityManager>.GetInstance().QualitySetter == EffectQuality.VeryHight)
                    TSingleton<QualityManager>.GetInstance().QualitySetter = EffectQuality.High;
            }
            // Only the target path is stored now; the call below loads a loading scene first.
            m_strLoadTargetLevel = TSingleton<LodResManager>.GetInstance().GetLodPath(level, TSingleton<QualityManager>.GetInstance().QualityScene);

            // The level name picks which loading scene is shown.
            if (level == "ICE" || level == "FIRE" || level == "3v3new_caodi" || level == "3v3_ice"||level =="3v3Pro"||level =="Despair_Canyon")
            {
                this._Loadlevel("LoadingScene2",false);
            }
            else if (level == "5v5_01" || level == "5v5_01_ice")
            {
                this._Loadlevel("LoadingScene3", false);
            }
            else
            {
                this._Loadlevel("LoadingScene",false);
            }
        }

        private void _CmpLoadingSceneLoadEnd()
        {
            this._Loadlevel(m_strLoadTargetLevel, false);
            this.m_strLoadTargetLevel = string.Empty;
        }

        void OnStartLoadLevel(string level)
        {
            m_loadOp = _LoadLevelAsyncProxy(level);
            // With bundles, AbResMgr decides activation per level instead of the manualActivation
            // flag.
            if (m_loadOp != null)
                m_loadOp.allowSceneActivation = AbMgr.AbResMgr.Instance().GetSceneAllowActivation(level);
        }

        bool isHallScene(object level)
        {
            return level.Equals("GameHallScene") || level.Equals("OffLineHallScene");
        }

        void _Loadlevel(object level, bool manualActivation)
        {
            //1 判断是否是AB加载
            if (level.GetType() == typeof(string) && !isHallScene(level) && FS.IS_AB)
            {
                m_strCurLoadLevel = (string)level;
                AbMgr.AbResMgr.Instance().LoadSceneAb((string)level, OnStartLoadLevel, !manualActivation);
                return;
            }
            else if (level.GetType() == typeof(string) && !isHallScene(level) && !level.Equals("Tutorial") && FS.IS_LitUpdate)
            {
                m_strCurLoadLevel = (string)level;
                AbMgr.AbResMgr.Instance().LoadSceneAb((string)level, OnStartLoadLevel, !manualActivation);
                return;
            }

            //2 直接记载
            m_loadOp = _LoadLevelAsyncProxy(level);
            if (m_loadOp != null)
            {
                m_loadOp.allowSceneActivation = !manualActivation;
            }
        }

        AsyncOperation _LoadLevelAsyncProxy(object level) {
            if (level.GetType() == typeof(int)) {
                return Application.LoadLevelAsync((int)level);
            } else if (level.GetType() == typeof(string)) {
                // The bundle result only adds a warning; the scene loads by name either way.
                CAssetBundleInfo ab = Singleton<CAssetManager>.instance.LoadAssetBundle("Scenes_" + level + ".unity3d");
                if (ab != null)
                {
                    DevDebug.LogWarning("Load scene ab : " + level);
                }

                return Application.LoadLevelAsync((string)level);
            } else {
                // Any type other than int or string logs an error and yields null, which the
                // callers check before setting activation.
                DevDebug.LogError(
                    string.Format("_LoadLevelImmediateProxy was called with the wrong parameter {0}, need int or string ," +
                                  "get {1}", level, level.GetType().Name));
                return null;
            }
        }

    }
}
