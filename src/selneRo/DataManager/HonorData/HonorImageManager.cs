using System.Collections.Generic;
using UnityEngine;
using xGameUtility;

namespace selneRo.DataManager.HonorData
{
    /// <summary>
    /// Medal and star pictures of the honor and god ranks, loaded by the image names of the honor
    /// image table and kept once loaded.
    /// </summary>
    public class HonorImageManager
    {
        private const string HONOR_IMAGE_PATH = "res/Image/Honor/";
        private const string GOD_IMAGE_PATH = "res/Image/GodHonor/";

        private static HonorImageManager _instance;
        private Dictionary<string, Texture2D> mTextureDict = new Dictionary<string, Texture2D>();

        public static HonorImageManager Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new HonorImageManager();
                }
                return _instance;
            }
        }

        public Texture2D GetHonorMedelTexture(string name)
        {
            return _GetTexture(HONOR_IMAGE_PATH, name);
        }

        public Texture2D GetHonorStarTexture(string name)
        {
            return _GetTexture(HONOR_IMAGE_PATH, name);
        }

        public Texture2D GetGodMedelTexture(string name)
        {
            return _GetTexture(GOD_IMAGE_PATH, name);
        }

        public Texture2D GetGodStarTexture(string name)
        {
            return _GetTexture(GOD_IMAGE_PATH, name);
        }

        /// <summary>
        /// An empty name or a failed load gives null and is not kept, so it is tried again later.
        /// </summary>
        private Texture2D _GetTexture(string dir, string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                return null;
            }
            string path = dir + name;
            Texture2D tex;
            if (mTextureDict.TryGetValue(path, out tex))
            {
                return tex;
            }
            tex = FS.Load(path, typeof(Texture2D)) as Texture2D;
            if (tex != null)
            {
                mTextureDict.Add(path, tex);
            }
            return tex;
        }
    }
}
