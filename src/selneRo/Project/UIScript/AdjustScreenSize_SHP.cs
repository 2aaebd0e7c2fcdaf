/*
 * Widens the left background and shifts the hero texture and partner info panel when the screen is
 * wider than a 1.6 aspect ratio, which it checks once in Awake. The three references can first be
 * replaced by those on an XDataAdjustScreenSize_SHP component on the same object.
 */
using UnityEngine;

namespace selneRo.Project.UIScript
{
    public class AdjustScreenSize_SHP : MonoBehaviour
    {
        public UISprite sprLeftBg;
        public Transform heroTextureTrans;
        public Transform partnerInfoTrans;

        void Awake()
        {
            XDataAdjustScreenSize_SHP dataScript = this.GetComponent<XDataAdjustScreenSize_SHP>();
            if (null != dataScript)
            {
                this.enabled = dataScript.enabled;
                sprLeftBg = dataScript.sprLeftBg;
                heroTextureTrans = dataScript.heroTextureTrans;
                partnerInfoTrans = dataScript.partnerInfoTrans;
            }

            // Example: 1920x1080 gives about 1.78, which is above 1.6, so the wide layout applies.
            // 1600x1000 gives exactly 1.6 and leaves the layout untouched.
            float retio = (float)Screen.width / Screen.height;

            if (retio > 1.6f)
            {
                int ldrawWitdh = 291;

                if (null != sprLeftBg)
                    sprLeftBg.width = ldrawWitdh;

                if (null != heroTextureTrans)
                    heroTextureTrans.localPosition = new Vector3(ldrawWitdh, heroTextureTrans.localPosition.y, heroTextureTrans.localPosition.z);

                partnerInfoTrans.localPosition = new Vector3(-460, partnerInfoTrans.localPosition.y, partnerInfoTrans.localPosition.z);
            }
        }
    }
}
