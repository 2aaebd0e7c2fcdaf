// Stand-in for Unity's Camera (UnityEngine): no rendering; holds its settings and maps screen/viewport points to rays and
// world points with plain perspective math from its transform and the Screen size.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        static readonly List<Camera> s_All = new List<Camera>();

        float m_FieldOfView = 60f;
        float m_NearClipPlane = 0.3f;
        int m_CullingMask = -1;
        RenderTexture m_TargetTexture;

        public Camera() { s_All.Add(this); }

        // the first enabled camera tagged MainCamera
        public static Camera main
        {
            get
            {
                foreach (Camera c in allCameras)
                {
                    if (c.CompareTag("MainCamera")) return c;
                }
                return null;
            }
        }

        // the enabled cameras of the scene
        public static Camera[] allCameras
        {
            get
            {
                s_All.RemoveAll(c => c.m_Destroyed);
                return s_All.FindAll(c => c.enabled && c.gameObject.ActiveInScene).ToArray();
            }
        }

        public float fieldOfView
        {
            get { return m_FieldOfView; }
            set { m_FieldOfView = value; }
        }

        public float nearClipPlane
        {
            get { return m_NearClipPlane; }
            internal set { m_NearClipPlane = value; }
        }

        public int cullingMask
        {
            get { return m_CullingMask; }
            set { m_CullingMask = value; }
        }

        public RenderTexture targetTexture
        {
            get { return m_TargetTexture; }
            set { m_TargetTexture = value; }
        }

        // nothing is drawn
        public void Render() { }

        float Aspect { get { return Screen.height > 0 ? (float)Screen.width / Screen.height : 1f; } }

        // a viewport point (0..1) as a point on the plane at distance z in front of the camera, in camera space
        Vector3 ViewportToCameraSpace(float vx, float vy, float z)
        {
            float halfH = z * (float)Math.Tan(m_FieldOfView * 0.5f * Mathf.Deg2Rad);
            return new Vector3((vx * 2f - 1f) * halfH * Aspect, (vy * 2f - 1f) * halfH, z);
        }

        Vector3 CameraToWorld(Vector3 p) { return transform.position + transform.rotation * p; }

        public Ray ViewportPointToRay(Vector3 position)
        {
            Vector3 near = CameraToWorld(ViewportToCameraSpace(position.x, position.y, m_NearClipPlane));
            Vector3 dir = near - transform.position;
            return new Ray(near, dir);
        }

        public Ray ScreenPointToRay(Vector3 position) { return ViewportPointToRay(ScreenToViewport(position)); }

        // a screen point (pixels, z = distance from the camera) in world space
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Vector3 v = ScreenToViewport(position);
            return CameraToWorld(ViewportToCameraSpace(v.x, v.y, position.z));
        }

        // a world point in screen pixels, z = distance in front of the camera
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 c = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float halfH = c.z * (float)Math.Tan(m_FieldOfView * 0.5f * Mathf.Deg2Rad);
            if (halfH == 0f) return new Vector3(0f, 0f, c.z);
            float vx = (c.x / (halfH * Aspect) + 1f) * 0.5f;
            float vy = (c.y / halfH + 1f) * 0.5f;
            return new Vector3(vx * Screen.width, vy * Screen.height, c.z);
        }

        static Vector3 ScreenToViewport(Vector3 p)
        {
            return new Vector3(Screen.width > 0 ? p.x / Screen.width : 0f, Screen.height > 0 ? p.y / Screen.height : 0f, p.z);
        }
    }
}
