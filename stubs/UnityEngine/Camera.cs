// Stand-in for Unity's Camera (orthographic: screen pixels map to world units by orthographicSize and Screen
// size) and Collider/BoxCollider; nothing is drawn.
using System;
using System.Linq;

namespace UnityEngine
{

    public sealed class Camera : Behaviour
    {
        public float orthographicSize = 5f;
        public Rect rect = new Rect(0, 0, 1, 1);

        public static Camera main => allCameras.FirstOrDefault(c => c.CompareTag("MainCamera"));
        public static Camera[] allCameras => Object.FindObjectsOfType<Camera>().Where(c => c.enabled).ToArray();

        public int pixelWidth => (int)(Screen.width * rect.width);
        public int pixelHeight => (int)(Screen.height * rect.height);
        public Rect pixelRect => new Rect(Screen.width * rect.x, Screen.height * rect.y, pixelWidth, pixelHeight);

        float UnitsPerPixel => orthographicSize * 2f / Math.Max(1, pixelHeight);

        /// <summary>
        /// Always orthographic here; Unity's perspective camera would instead place the point p.z
        /// units in front of it.
        /// </summary>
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
    }

    public class Collider : Component
    {
        public bool enabled = true;
        public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);
    }

    public sealed class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;
        public override Bounds bounds => new Bounds(transform.TransformPoint(center), Vector3.Scale(size, transform.lossyScale));
    }
}
