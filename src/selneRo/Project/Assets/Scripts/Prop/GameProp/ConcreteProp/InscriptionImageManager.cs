using System;
using System.Collections.Generic;
using UnityEngine;
using xGameUtility;

namespace selneRo.Project.Assets.Scripts.Prop.GameProp.ConcreteProp
{
    /// <summary>
    /// Pictures of the inscriptions (gems): the icon, the frame of its level and the background of
    /// its colour class, loaded from res/Image/Inscription and kept until Dispose.
    /// </summary>
    public class InscriptionImageManager : IDisposable
    {
        private const string INSCRIPTION_IMAGE_PATH = "res/Image/Inscription/";

        private static InscriptionImageManager _instance;
        private Dictionary<string, Texture2D> mTextureDict = new Dictionary<string, Texture2D>();

        public static InscriptionImageManager Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new InscriptionImageManager();
                }
                return _instance;
            }
        }

        public Texture2D GetInscriptionTexture(string icon)
        {
            return _GetTexture(icon);
        }

        /// <summary>
        /// The frame follows the inscription's level, for example level 2 loads "frame_2".
        /// </summary>
        public Texture2D GetInscriptionFrameTexture(string icon, int level)
        {
            return _GetTexture("frame_" + level);
        }

        /// <summary>
        /// The background follows the inscription's colour class, for example "bg_" + the class.
        /// </summary>
        public Texture2D GetInscriptionBgTexture(PropSubClass_Inscription subClass)
        {
            return _GetTexture("bg_" + subClass);
        }

        /// <summary>
        /// A failed load gives null and is not kept.
        /// </summary>
        private Texture2D _GetTexture(string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                return null;
            }
            Texture2D tex;
            if (mTextureDict.TryGetValue(name, out tex))
            {
                return tex;
            }
            tex = FS.Load(INSCRIPTION_IMAGE_PATH + name, typeof(Texture2D)) as Texture2D;
            if (tex != null)
            {
                mTextureDict.Add(name, tex);
            }
            return tex;
        }

        public void Dispose()
        {
            mTextureDict.Clear();
        }
    }
}
