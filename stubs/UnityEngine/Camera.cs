// Stand-in for Unity's Camera (orthographic: screen pixels map to world units by orthographicSize and Screen
// size) and Collider/BoxCollider; nothing is drawn.
using System;
using System.Linq;

namespace UnityEngine
{
    public enum CameraClearFlags { Skybox = 1, SolidColor = 2, Depth = 3, Nothing = 4 }

    public sealed class Camera : Behaviour
    {
        public bool orthographic = true;
        public float orthographicSize = 5f;
        public float nearClipPlane = 0.3f, farClipPlane = 1000f, fieldOfView = 60f, depth;
        public int cullingMask = -1;
        public Color backgroundColor = Color.black;
        public CameraClearFlags clearFlags = CameraClearFlags.SolidColor;
        public Rect rect = new Rect(0, 0, 1, 1);

        public static Camera main => allCameras.FirstOrDefault(c => c.CompareTag("MainCamera"));
        public static Camera current => main;
        public static Camera[] allCameras => Object.FindObjectsOfType<Camera>().Where(c => c.enabled).ToArray();
        public static int allCamerasCount => allCameras.Length;

        public int pixelWidth => (int)(Screen.width * rect.width);
        public int pixelHeight => (int)(Screen.height * rect.height);
        public Rect pixelRect => new Rect(Screen.width * rect.x, Screen.height * rect.y, pixelWidth, pixelHeight);
        public float aspect => pixelHeight == 0 ? 1 : pixelWidth / (float)pixelHeight;

        float UnitsPerPixel => orthographicSize * 2f / Math.Max(1, pixelHeight);

        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            var r = pixelRect;
            var local = new Vector3((p.x - r.x - r.width / 2) * UnitsPerPixel, (p.y - r.y - r.height / 2) * UnitsPerPixel, p.z);
            return transform.position + transform.rotation * local;
        }
        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            var r = pixelRect;
            var local = Quaternion.Inverse(transform.rotation) * (p - transform.position);
            return new Vector3(local.x / UnitsPerPixel + r.x + r.width / 2, local.y / UnitsPerPixel + r.y + r.height / 2, local.z);
        }
        public Vector3 ScreenToViewportPoint(Vector3 p) => new Vector3((p.x - pixelRect.x) / pixelWidth, (p.y - pixelRect.y) / pixelHeight, p.z);
        public Vector3 ViewportToScreenPoint(Vector3 p) => new Vector3(p.x * pixelWidth + pixelRect.x, p.y * pixelHeight + pixelRect.y, p.z);
        public Vector3 ViewportToWorldPoint(Vector3 p) => ScreenToWorldPoint(ViewportToScreenPoint(p));
        public Vector3 WorldToViewportPoint(Vector3 p) => ScreenToViewportPoint(WorldToScreenPoint(p));
        public Ray ScreenPointToRay(Vector3 p) => new Ray(ScreenToWorldPoint(new Vector3(p.x, p.y, nearClipPlane)), transform.forward);
    }

    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
        public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);
    }

    public sealed class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;
        public override Bounds bounds => new Bounds(transform.TransformPoint(center), Vector3.Scale(size, transform.lossyScale));
    }
}
