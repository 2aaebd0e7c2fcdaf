/*
 * Configures a UIViewport in Awake: an optional XDataViewportInit on the same object overrides the
 * serialized fields and the enabled flag, the corners are copied to the viewport, and the first
 * camera on the NGUI layer becomes its source camera.
 */
using UnityEngine;

//NGUI2.7 的修改
namespace selneRo.Project.UIScript
{
    public class ViewportInit : MonoBehaviour
    {
        public UIViewport viewport;
        public Transform topLeft;
        public Transform bottomRight;

        void Awake()
        {
            XDataViewportInit data = GetComponent<XDataViewportInit>();
            if(data != null)
            {
                enabled = data.enabled;
                viewport = data.viewport;
                topLeft = data.topLeft;
                bottomRight = data.bottomRight;
            }

            if(viewport != null)
            {
                viewport.topLeft = topLeft;
                viewport.bottomRight = bottomRight;

                Camera[] cameras = Camera.allCameras;
                if(cameras != null)
                {
                    for(int i = 0; i < cameras.Length; i++)
                    {
                        if(cameras[i].gameObject.layer == LayerMask.NameToLayer("NGUI"))
                        {
                            viewport.sourceCamera = cameras[i];
                            break;
                        }
                    }
                }

                // If neither the scene nor the search supplied a source camera, the viewport is
                // disabled rather than left without one.
                if(null == viewport.sourceCamera)
                {
                    viewport.enabled = false;
                }
            }
        }
    }
}
