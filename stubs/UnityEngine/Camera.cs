// Stand-in for UnityEngine.Camera and UnityEngine.Canvas (Unity engine): plain .NET replacement so the game's
// scripts run off-engine. Nothing is drawn; the point conversions use a real projection from the transform.
using System;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        /// <summary>
        /// Fixed at Unity's default near plane, since this stub has no nearClipPlane, so
        /// ScreenPointToRay always starts its rays this far in front.
        /// </summary>
        const float Near = 0.3f;

        public float fieldOfView { get; set; } = 60f;
        public float depth { get; set; }
        public int cullingMask { get; set; } = -1;
        public Rect rect { get; set; } = new Rect(0f, 0f, 1f, 1f);
        public RenderTexture targetTexture { get; set; }
        public bool orthographic { get; set; }
        public float orthographicSize { get; set; } = 5f;

        // The first enabled camera on an active object tagged "MainCamera".
        public static Camera main
        {
            get
            {
                foreach (var c in FindObjectsOfType<Camera>())
                    if (c != null && c.enabled && c.gameObject.activeInHierarchy && c.gameObject.tag == "MainCamera") return c;
                return null;
            }
        }

        Rect PixelRect()
        {
            float w = targetTexture != null ? targetTexture.width : Screen.width;
            float h = targetTexture != null ? targetTexture.height : Screen.height;
            var r = rect;
            return new Rect(r.x * w, r.y * h, Math.Max(1f, r.width * w), Math.Max(1f, r.height * h));
        }

        // Half extents of the view at distance z (1 unit in front for perspective).
        void Half(float z, out float hx, out float hy)
        {
            var p = PixelRect();
            hy = orthographic ? orthographicSize : z * (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
            hx = hy * p.width / p.height;
        }

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            var l = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float hx, hy;
            Half(l.z, out hx, out hy);
            return new Vector3(l.x / hx * 0.5f + 0.5f, l.y / hy * 0.5f + 0.5f, l.z);
        }

        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            float hx, hy;
            Half(position.z, out hx, out hy);
            var l = new Vector3((position.x - 0.5f) * 2f * hx, (position.y - 0.5f) * 2f * hy, position.z);
            return transform.position + transform.rotation * l;
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            var v = WorldToViewportPoint(position);
            var p = PixelRect();
            return new Vector3(p.x + v.x * p.width, p.y + v.y * p.height, v.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            var p = PixelRect();
            return ViewportToWorldPoint(new Vector3((position.x - p.x) / p.width, (position.y - p.y) / p.height, position.z));
        }

        public Ray ScreenPointToRay(Vector3 position)
        {
            var o = ScreenToWorldPoint(new Vector3(position.x, position.y, Near));
            return new Ray(o, orthographic ? transform.rotation * Vector3.forward : o - transform.position);
        }
    }

    public class Canvas : Behaviour
    {
        public Camera worldCamera { get; set; }
    }
}
