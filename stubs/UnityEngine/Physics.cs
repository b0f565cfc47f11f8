// Stand-in for the Unity engine, not Unity's code: vectors, rays and box colliders.
namespace UnityEngine
{
    public struct Vector3
    {
        public float x;
        public float y;
        public float z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 up { get { return new Vector3(0, 1, 0); } }
        public static Vector3 down { get { return new Vector3(0, -1, 0); } }
        public static Vector3 right { get { return new Vector3(1, 0, 0); } }
        public static Vector3 left { get { return new Vector3(-1, 0, 0); } }
        public static Vector3 forward { get { return new Vector3(0, 0, 1); } }
        public static Vector3 back { get { return new Vector3(0, 0, -1); } }

        public float magnitude
        {
            get { return (float)System.Math.Sqrt(x * x + y * y + z * z); }
        }

        public Vector3 normalized
        {
            get { return magnitude > 0f ? this * (1f / magnitude) : this; }
        }

        public static Vector3 operator +(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        }

        public static Vector3 operator -(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        }

        public static Vector3 operator *(Vector3 a, float d)
        {
            return new Vector3(a.x * d, a.y * d, a.z * d);
        }

        // t is clamped to 0..1, as in Unity.
        public static Vector3 Lerp(Vector3 a, Vector3 b, float t)
        {
            t = System.Math.Clamp(t, 0f, 1f);
            return a + (b - a) * t;
        }

        public override string ToString()
        {
            return string.Format(System.Globalization.CultureInfo.InvariantCulture, "({0:0.0}, {1:0.0}, {2:0.0})", x, y, z);
        }
    }

    public struct Ray
    {
        public Vector3 origin;
        public Vector3 direction;

        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            this.direction = direction;
        }
    }

    public struct RaycastHit
    {
        /// <summary>
        /// Only the transform is filled in; Unity's RaycastHit also gives the point, distance,
        /// normal and collider.
        /// </summary>
        public Transform transform;
    }

    // Host side: an axis-aligned box of the given size centred on its transform.
    public class BoxCollider : Component
    {
        /// <summary>
        /// Unity's BoxCollider also has a center offset and turns and scales with its transform;
        /// this box has only a size, centred on the transform's position.
        /// </summary>
        public Vector3 size = new Vector3(1, 1, 1);

        // The ray's distance to the box by the slab test, or -1 when it misses.
        internal float Cast(Ray ray)
        {
            float near = 0f;
            float far = float.MaxValue;
            Vector3 c = transform.position;
            float[,] axes =
            {
                { ray.origin.x, ray.direction.x, c.x, size.x },
                { ray.origin.y, ray.direction.y, c.y, size.y },
                { ray.origin.z, ray.direction.z, c.z, size.z },
            };
            for (int i = 0; i < 3; i++)
            {
                float o = axes[i, 0], d = axes[i, 1], low = axes[i, 2] - axes[i, 3] / 2, high = axes[i, 2] + axes[i, 3] / 2;
                if (d == 0f)
                {
                    if (o < low || o > high)
                    {
                        return -1f;
                    }
                    continue;
                }
                float t1 = (low - o) / d, t2 = (high - o) / d;
                near = System.Math.Max(near, System.Math.Min(t1, t2));
                far = System.Math.Min(far, System.Math.Max(t1, t2));
            }
            return near <= far ? near : -1f;
        }
    }

    public static class Physics
    {
        // The nearest active box that the ray meets.
        public static bool Raycast(Ray ray, out RaycastHit hitInfo)
        {
            // Only box colliders are tested, with no distance limit or layer mask. A ray starting
            // inside a box hits it at distance 0, where Unity does not report a collider that the
            // ray starts inside.
            hitInfo = new RaycastHit();
            float best = float.MaxValue;
            foreach (GameObject go in Engine.objects)
            {
                BoxCollider box = go.GetComponent<BoxCollider>();
                float distance = box != null && go.activeInHierarchy ? box.Cast(ray) : -1f;
                if (distance >= 0f && distance < best)
                {
                    best = distance;
                    hitInfo.transform = go.transform;
                }
            }
            return hitInfo.transform != null;
        }
    }
}
