// Stand-in for UnityEngine's Camera: a view from its transform (looking along +z) with a perspective or orthographic
// projection onto the fixed 1280x720 Screen; converts points between world, viewport and screen space. Camera.main
// is the first enabled camera tagged "MainCamera" on an active object of a loaded scene; a blank scene has none, so
// the first use then makes one ("Main Camera", at the origin) as every real scene holds one. Nothing is drawn.
using System;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        float aspectValue = -1f;   // < 0: follows the screen

        public float depth { get; set; }
        public float fieldOfView { get; set; } = 60f;       // vertical, degrees
        public bool orthographic { get; set; }
        public float orthographicSize { get; set; } = 5f;   // half the view height in world units

        public float aspect
        {
            get { return aspectValue > 0f ? aspectValue : (float)Screen.width / Screen.height; }
            set { aspectValue = value; }
        }

        public static Camera main
        {
            get
            {
                foreach (Camera c in SceneQuery.Live<Camera>())
                    if (c.enabled && c.gameObject.CompareTag("MainCamera")) return c;
                if (SceneData.FirstPlaceholderScene() == null) return null;
                GameObject go = new GameObject("Main Camera");
                go.tag = "MainCamera";
                return go.AddComponent<Camera>();
            }
        }

        // Half sizes of the view at distance 1 (perspective) or in world units (orthographic).
        void HalfExtents(out float halfW, out float halfH)
        {
            halfH = orthographic ? orthographicSize : (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
            halfW = halfH * aspect;
        }

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float halfW, halfH;
            HalfExtents(out halfW, out halfH);
            float w = 1f;
            if (!orthographic)
            {
                w = local.z;
                if (Math.Abs(w) < 1e-6f) w = w < 0f ? -1e-6f : 1e-6f;
            }
            return new Vector3(local.x / (w * halfW) * 0.5f + 0.5f, local.y / (w * halfH) * 0.5f + 0.5f, local.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 v = WorldToViewportPoint(position);
            return new Vector3(v.x * Screen.width, v.y * Screen.height, v.z);
        }

        // position.z is the distance in front of the camera.
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float halfW, halfH;
            HalfExtents(out halfW, out halfH);
            float nx = position.x / Screen.width * 2f - 1f;
            float ny = position.y / Screen.height * 2f - 1f;
            float scale = orthographic ? 1f : position.z;
            Vector3 local = new Vector3(nx * halfW * scale, ny * halfH * scale, position.z);
            return transform.position + transform.rotation * local;
        }
    }
}
