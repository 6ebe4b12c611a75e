// Stand-in for Unity's physics, camera and mouse input: box colliders, Rigidbody, Physics.Raycast, Camera, Input.
using System.Linq;

namespace UnityEngine
{
    public abstract class Collider : Component
    {
        public bool isTrigger;
        internal abstract (Vector3 min, Vector3 max) Box();

        internal bool Overlaps(Collider other)
        {
            var (min, max) = Box();
            var (otherMin, otherMax) = other.Box();
            for (int i = 0; i < 3; i++)
                if (max[i] < otherMin[i] || otherMax[i] < min[i]) return false;
            return true;
        }
    }

    /// <summary>An axis-aligned box around the object's position; rotation and scale are not applied.</summary>
    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        internal override (Vector3 min, Vector3 max) Box()
        {
            var middle = transform.position + center;
            var half = size * 0.5f;
            return (middle - half, middle + half);
        }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public Vector3 angularVelocity;
    }

    public struct LayerMask
    {
        public int value;
        public static implicit operator int(LayerMask mask) => mask.value;
        public static implicit operator LayerMask(int value) => new LayerMask { value = value };
    }

    public struct Ray
    {
        public Vector3 origin, direction;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction; }
    }

    public struct RaycastHit
    {
        public Collider collider;
        public float distance;
    }

    public static class Physics
    {
        /// <summary>The nearest box the ray enters, among active colliders on the mask's layers.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance, int layerMask)
        {
            hit = default;
            foreach (var g in Engine.Active())
            {
                if ((layerMask & (1 << g.layer)) == 0) continue;
                foreach (var collider in g.components.OfType<Collider>())
                {
                    var (min, max) = collider.Box();
                    float near = 0, far = hit.collider == null ? maxDistance : hit.distance;
                    for (int i = 0; i < 3 && near <= far; i++)
                    {
                        float o = ray.origin[i], d = ray.direction[i];
                        if (d == 0)
                        {
                            if (o < min[i] || o > max[i]) far = -1;
                            continue;
                        }
                        float t1 = (min[i] - o) / d, t2 = (max[i] - o) / d;
                        near = System.Math.Max(near, System.Math.Min(t1, t2));
                        far = System.Math.Min(far, System.Math.Max(t1, t2));
                    }
                    if (near <= far) hit = new RaycastHit { collider = collider, distance = near };
                }
            }
            return hit.collider != null;
        }
    }

    /// <summary>Looks straight down: screen (x, y) is world (x, z).</summary>
    public class Camera : Behaviour
    {
        public static Camera main => GameObject.FindGameObjectWithTag("MainCamera")?.GetComponent<Camera>();

        public Ray ScreenPointToRay(Vector3 position) =>
            new Ray(new Vector3(position.x, transform.position.y, position.y), Vector3.down);
    }

    public static class Input
    {
        internal static bool mouseDown;
        public static Vector3 mousePosition { get; internal set; }
        /// <summary>
        /// Only button 0 can report a press in this stub, unlike Unity, which also reports buttons
        /// 1 and 2.
        /// </summary>
        public static bool GetMouseButtonDown(int button) => button == 0 && mouseDown;
    }
}
