/*
 * Builds a share card for the player's character and captures it as a JPEG. Show looks up the
 * combat character and fills text rows from WeChatShare data keyed by skin ID, along with the
 * current time and the kill count. It then loads the skin picture, and once the picture arrives,
 * TakeScreenShot renders OVcamera into an 880×640 render texture, saves it and hands the file to
 * the platform share call. GetAllPic runs the same layout for every skin one at a time, guarded by
 * bIsIng, and saves each capture into a WeChat folder.
 */
using System;
using UnityEngine;
using selneRo;
using xGameUtility;
using selneRo.Project.Assets.Scripts.DataManager.Combat;
using selneRo.Project.Assets.Scripts.GameLogic.UILogic.BattleLogic;
using selneRo.Project.Assets.Scripts.LevelScript.LevelConfig;
using selneRo.Project.Assets.Scripts.UIDataManager;
using selneRo.DataManager.Others;
using selneRo.DataManager.HeroSkins;

namespace selneRo.Project.UIScript
{
    public class WeChatPanel : NGUIBasePanel
    {
        /// <summary>
        /// True while a GetAllPic capture is in progress. ShowHeroPictureDz waits on it, and
        /// DzTakeScreenShot clears it after writing the file.
        /// </summary>
        private bool bIsIng = false;
        /// <summary>
        /// Title passed to SendImgToWx; Show sets it to the skin ID as text.
        /// </summary>
        private string heroname = string.Empty;
        /// <summary>
        /// Description passed to SendImgToWx: the stored update-list URL cut before its first
        /// "/douwu", or the whole string if that marker is absent.
        /// </summary>
        private string herodesc = string.Empty;
        private UITexture mTexHeroPicture;
        private Transform mTextRoot;
        private UILabel mLbCurTime;
        private UILabel mLbKillNum;

        public GameObject OVcamera;

        protected override void Awake()
        {
            XDataWeChatPanel data = GetComponent<XDataWeChatPanel>();
            if (data != null)
            {
                // Camera that both capture coroutines render from.
                OVcamera = data.OVcamera;
            }
            base.Awake();
        }

        protected override void Initialize()
        {
            base.Initialize();
            this.InitComponent();
        }

        private void InitComponent()
        {
            // Find returns null for a missing path, so the layout must contain these children.
            mTexHeroPicture = _cachedTransform.Find("Anchor/Body").GetComponent<UITexture>();
            mTextRoot = _cachedTransform.Find("Right/Pos");
            mLbCurTime = _cachedTransform.Find("Right/Logo_Icon/Time").GetComponent<UILabel>();
            mLbKillNum = _cachedTransform.Find("Right/Kill_Num").GetComponent<UILabel>();
        }

        public void Show()
        {
            base.Show();
            // When the user's charId has no combat character, nothing beyond base.Show happens.
            CombatCharInfo charInfo = TSingleton<CombatDataRemoteManager>.GetInstance().GetCombatChar(TSingleton<selneRo.Project.Assets.Scripts.DataManager.UserData>.GetInstance().charId);
            if (charInfo != null)
            {
                //一个角色的全部相关数据
                //显示英雄皮肤
                xGameData.Charactor.ConcreteCharactor.DynamicCharactor.DynamicCharactorData heroData = TSingleton<selneRo.Project.Assets.Scripts.DataManager.CharactorData.DynamicCharactorDataMgr>.GetInstance().GetData(charInfo.combatHero.hero_id);
                if (heroData != null)
                {
                    heroname = string.Format("{0}", charInfo.combatHero.heroSkin_id);
                }
                string FirstDownLoadUrl = PlayerPrefs.GetString(selneRo.Project.Assets.Scripts.DataManager.GlobalDefine.GAME_UPDATELIST_URL, string.Empty);
                int addr = FirstDownLoadUrl.IndexOf("/douwu");
                herodesc = addr >= 0 ? FirstDownLoadUrl.Substring(0, addr) : FirstDownLoadUrl;
                // Text and time are set before the picture request, whose callback starts the
                // capture.
                this.ShowTextContent(charInfo.combatHero.heroSkin_id);
                this.ShowDateTime();
                this.ShowKillNum();
                this.ShowHeroPicture(charInfo.combatHero.heroSkin_id);
            }
        }

        private void ShowHeroPicture(int skinId)
        {
            HeroPictureManager.Instance.GetHeroSkinPicture(skinId, tex =>
            {
                //英雄皮肤赋值
                if (mTexHeroPicture)
                {
                    mTexHeroPicture.mainTexture = tex;
                }
                // Capture starts only from this callback, so the texture is in place first.
                this.OnDisplayCompleted();
            });
        }

        private void ShowTextContent(int heroRoleId)
        {
            if (null == mTextRoot)
            {
                return;
            }
            // Keeps rows whose HeroID equals the given value; both callers pass a skin ID.
            var dataList = TSingleton<XmlDataManager>.GetInstance().GetDataListByFunc<WeChatShareData>(XmlFileName.WeChatShare, (WeChatShareData data) => 
            {
                return data.HeroID == heroRoleId;
            });
            // A new DragPanelManager over mTextRoot lays out one "WeChatShareItem" per row, which
            // is the type WeChatShareItem_UI reports.
            DragPanelManager dragPanelManager = new DragPanelManager(mTextRoot);
            dragPanelManager.UpdateItems("WeChatShareItem", dataList);
        }

        private void ShowDateTime()
        {
            if (mLbCurTime)
            {
                mLbCurTime.text = System.DateTime.Now.ToString("yyyy-MM-dd HH:mm");
            }
        }

        private void ShowKillNum()
        {
            // The kill label is set from the listener's callback for the level's main hero. If no
            // listener is created, the label keeps its previous text.
            HeroScoreListener listener = HeroScoreListener.Create(TSingleton<LevelInfoManager>.GetInstance().GetMainHeroID());
            if (listener != null)
            {
                listener.InitScore(ScoreType.totalKill, (score) =>
                {
                    if (mLbKillNum != null)
                    {
                        mLbKillNum.text = string.Format("{0}", score);
                    }
                });
            }
        }
        private void OnDisplayCompleted()
        {
            this.SaveScreen();
        }

        private void SaveScreen()
        {
            StartCoroutine(this.TakeScreenShot());
        }

        public void GetAllPic(int width, int height)
        {
            // Resets the guard so the first coroutine proceeds at once.
            bIsIng = false;
            var skinsList = TSingleton<HeroSkinsDataManager>.GetInstance().GetAllData();
            for (int i = 0; i < skinsList.Count; ++i )
            {
                if (skinsList[i] != null)
                {
                    // One coroutine is started per skin. All but one wait on bIsIng, so skins are
                    // shown and captured one after another.
                    StartCoroutine(ShowHeroPictureDz(skinsList[i].ID, width, height));
                }
            }
        }

        private System.Collections.IEnumerator ShowHeroPictureDz(int skinId, int width, int height)
        {
            // Coroutines resumed in the same frame re-check the flag, and the first one to run
            // claims it.
            while (bIsIng)
            {
                yield return null;
            }
            bIsIng = true;
            base.Show();
            this.ShowTextContent(skinId);
            this.ShowDateTime();
            this.ShowKillNum();
            HeroPictureManager.Instance.GetHeroSkinPicture(skinId, tex =>
            {
                //英雄皮肤赋值
                if (mTexHeroPicture)
                {
                    mTexHeroPicture.mainTexture = tex;
                }
                StartCoroutine(this.DzTakeScreenShot(skinId, width, height));
            });
        }

        public System.Collections.IEnumerator DzTakeScreenShot(int heroRoleId, int width, int height)
        {
            yield return new WaitForEndOfFrame();
            Camera camOV = this.OVcamera.camera;
            RenderTexture rt = new RenderTexture(880, 640, 0);
            camOV.targetTexture = rt;
            camOV.Render();
            RenderTexture currentRT = RenderTexture.active;
            RenderTexture.active = rt;
            // Only the bottom 462 rows of the 880×640 render are kept, since ReadPixels measures
            // its rectangle from the lower-left corner.
            Texture2D imageOverview = new Texture2D(camOV.targetTexture.width, 462, TextureFormat.RGB24, false);
            imageOverview.ReadPixels(new Rect(0, 0, camOV.targetTexture.width, 462), 0, 0);
            imageOverview.Apply();
            camOV.targetTexture = null;
            // The previously active render texture is restored before the temporary one is
            // destroyed.
            RenderTexture.active = currentRT;
            UnityEngine.Object.Destroy(rt);
            byte[] bytes = imageOverview.EncodeToJPG();
            UnityEngine.Object.Destroy(imageOverview);
            string filename = "WeChat-" + heroRoleId + ".jpg";
            string path = Application.persistentDataPath + "/WeChat/" + filename;
            string dirWeChat = Application.persistentDataPath + "/WeChat/";
            if (!System.IO.Directory.Exists(dirWeChat))
            {
                System.IO.Directory.CreateDirectory(dirWeChat);
            }
            // When a file for the same skin already exists, Time.time is appended to the name so
            // earlier captures are kept.
            if (System.IO.File.Exists(path))
            {
                path = Application.persistentDataPath + "/WeChat/" + "WeChat-" + heroRoleId + "-" + Time.time + ".jpg";
            }
            System.IO.File.WriteAllBytes(path, bytes);
            // Releasing the guard lets the next waiting skin proceed.
            bIsIng = false;
        }

        public System.Collections.IEnumerator TakeScreenShot()
        {
            yield return new WaitForEndOfFrame();
            Camera camOV = this.OVcamera.camera;
            RenderTexture rt = new RenderTexture(880, 640, 0);
            camOV.targetTexture = rt;
            camOV.Render();
            RenderTexture currentRT = RenderTexture.active;
            RenderTexture.active = rt;
            // Reads the full 880×640 render.
            Texture2D imageOverview = new Texture2D(camOV.targetTexture.width, camOV.targetTexture.height, TextureFormat.RGB24, false);
            imageOverview.ReadPixels(new Rect(0, 0, camOV.targetTexture.width, camOV.targetTexture.height), 0, 0);
            imageOverview.Apply();
            camOV.targetTexture = null;
            RenderTexture.active = currentRT;
            UnityEngine.Object.Destroy(rt);
            byte[] bytes = imageOverview.EncodeToJPG();
            string filename = "WeChat.jpg";
            // The file name is fixed, so each share overwrites the previous image before
            // SendImgToWx receives its path.
            string path = Application.persistentDataPath + "/" + filename;
            System.IO.File.WriteAllBytes(path, bytes);
            ThirdPtfMgr.Instance.SendImgToWx(heroname, herodesc, path);
        }
    }
}
