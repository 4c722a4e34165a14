// Stand-in for Unity's camera and physics queries (headless engine stand-in, see README): no colliders, so rays hit nothing.
namespace UnityEngine
{
    public struct LayerMask
    {
        public int value;

        public static implicit operator int(LayerMask mask)
        {
            return mask.value;
        }

        public static implicit operator LayerMask(int value)
        {
            LayerMask mask;
            mask.value = value;
            return mask;
        }
    }

    public struct Ray
    {
        public Vector3 origin;
        public Vector3 direction;

        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            this.direction = direction.normalized;
        }
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public float distance;
        public Collider collider;

        public Transform transform
        {
            get { return collider == null ? null : collider.transform; }
        }
    }

    public struct Bounds
    {
        public Vector3 center;
        public Vector3 size;

        public Bounds(Vector3 center, Vector3 size)
        {
            this.center = center;
            this.size = size;
        }

        public bool Contains(Vector3 point)
        {
            Vector3 d = point - center;
            return System.Math.Abs(d.x) <= size.x * 0.5f && System.Math.Abs(d.y) <= size.y * 0.5f && System.Math.Abs(d.z) <= size.z * 0.5f;
        }
    }

    public class Collider : Component
    {
        public virtual Bounds bounds
        {
            get { return new Bounds(transform.position, Vector3.zero); }
        }
    }

    public sealed class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        public override Bounds bounds
        {
            // The box's rotation is ignored, so the bounds are axis-aligned with size times
            // lossyScale; in Unity the bounds are the axis-aligned box around the rotated
            // collider.
            get { return new Bounds(transform.TransformPoint(center), Vector3.Scale(transform.lossyScale, size)); }
        }
    }

    public class Collision
    {
        public Collider collider;

        public Transform transform
        {
            get { return collider == null ? null : collider.transform; }
        }
    }

    public static class Physics
    {
        public static RaycastHit[] RaycastAll(Ray ray)
        {
            return new RaycastHit[0];
        }
    }

    public sealed class Camera : Behaviour
    {
        // The screen the stand-in maps from: 1280 x 720 pixels, orthographic.
        const float ScreenWidth = 1280f;
        const float ScreenHeight = 720f;

        /// <summary>
        /// A new camera starts at 1 here; in Unity the default is 5.
        /// </summary>
        public float orthographicSize = 1f;

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            // The camera's rotation is ignored here, unlike in Unity.
            float unitsPerPixel = 2f * orthographicSize / ScreenHeight;
            Vector3 p = transform.position;
            return new Vector3(p.x + (position.x - ScreenWidth * 0.5f) * unitsPerPixel, p.y + (position.y - ScreenHeight * 0.5f) * unitsPerPixel, p.z + position.z);
        }

        public Ray ScreenPointToRay(Vector3 position)
        {
            return new Ray(ScreenToWorldPoint(position), Vector3.forward);
        }
    }
}
