// Stand-in for the Unity engine: box colliders, rigidbodies, raycasts and the navigation agent.
namespace UnityEngine
{
    /// <summary>An axis-aligned box of the given size around the object's position plus center.</summary>
    public class Collider : Behaviour
    {
        public bool isTrigger;
        public Vector3 center, size = Vector3.one;
        internal Vector3 min { get { return transform.position + center - size * 0.5f; } }
        internal Vector3 max { get { return transform.position + center + size * 0.5f; } }

        internal bool Overlaps(Collider o)
        {
            for (int a = 0; a < 3; a++) if (min[a] >= o.max[a] || o.min[a] >= max[a]) return false;
            return true;
        }
    }

    public class BoxCollider : Collider { }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
    }

    public struct LayerMask
    {
        public int value;
        public static implicit operator int(LayerMask mask) { return mask.value; }
        public static implicit operator LayerMask(int value) { return new LayerMask { value = value }; }
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public Collider collider;
    }

    public static class Physics
    {
        /// <summary>The nearest non-trigger box on the mask's layers that the ray meets within the distance.</summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance, int layerMask)
        {
            hit = new RaycastHit();
            Vector3 d = direction.normalized;
            foreach (Collider c in Engine.Active<Collider>())
            {
                // Triggers are always skipped here, while Unity hits them by default; a ray
                // starting inside a box also hits it at distance zero, which Unity does not
                // report.
                if (c.isTrigger || (layerMask & (1 << c.gameObject.layer)) == 0) continue;
                float near = 0, far = maxDistance;
                for (int a = 0; a < 3 && near <= far; a++)
                {
                    if (d[a] == 0)
                    {
                        if (origin[a] < c.min[a] || origin[a] > c.max[a]) near = far + 1;
                        continue;
                    }
                    float t1 = (c.min[a] - origin[a]) / d[a], t2 = (c.max[a] - origin[a]) / d[a];
                    near = System.Math.Max(near, System.Math.Min(t1, t2));
                    far = System.Math.Min(far, System.Math.Max(t1, t2));
                }
                if (near > far) continue;
                maxDistance = near;
                hit.point = origin + d * near;
                hit.collider = c;
            }
            return hit.collider != null;
        }
    }

    /// <summary>Walks its transform straight toward the destination at its speed; every area by default.</summary>
    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f, acceleration = 8, angularSpeed = 120;
        public bool updateRotation = true;
        public int areaMask = -1;
        public Vector3 velocity;
        Vector3? destination;

        public bool SetDestination(Vector3 target)
        {
            destination = target;
            // Always succeeds without building a path, unlike Unity; Move ignores acceleration and
            // angularSpeed and never updates velocity.
            return true;
        }

        public float remainingDistance { get { return destination.HasValue ? Vector3.Distance(transform.position, destination.Value) : 0; } }

        internal void Move(float deltaTime)
        {
            if (!destination.HasValue) return;
            Vector3 way = destination.Value - transform.position;
            transform.position = way.magnitude <= speed * deltaTime ? destination.Value : transform.position + way.normalized * speed * deltaTime;
            if (updateRotation && way.sqrMagnitude > 0) transform.rotation = Quaternion.LookRotation(way);
        }
    }
}
