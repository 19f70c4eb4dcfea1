// Stand-in for Unity's physics: colliders that keep their shape and give their world bounds, layers, and raycasts.
// There is no physics world here: a ray hits the world bounds of the enabled colliders of active objects on the layers
// of its mask (by default all but Ignore Raycast), nearest first.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider : Component
    {
        [SerializeField] private bool m_Enabled = true;

        public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }

        // The box around the collider in world space (its local box through the transform).
        public Bounds bounds
        {
            get
            {
                Bounds local = LocalBounds();
                var world = new Bounds(transform.TransformPoint(local.center), Vector3.zero);
                for (int i = 0; i < 8; ++i)
                {
                    var corner = new Vector3((i & 1) == 0 ? -1f : 1f, (i & 2) == 0 ? -1f : 1f, (i & 4) == 0 ? -1f : 1f);
                    world.Encapsulate(transform.TransformPoint(local.center + Vector3.Scale(local.extents, corner)));
                }
                return world;
            }
        }

        internal virtual Bounds LocalBounds() { return new Bounds(Vector3.zero, Vector3.zero); }
    }

    public class BoxCollider : Collider
    {
        [SerializeField] private Vector3 m_Center;
        [SerializeField] private Vector3 m_Size = Vector3.one;

        public Vector3 center { get { return m_Center; } set { m_Center = value; } }
        public Vector3 size { get { return m_Size; } set { m_Size = value; } }

        internal override Bounds LocalBounds() { return new Bounds(m_Center, m_Size); }
    }

    public class CapsuleCollider : Collider
    {
        [SerializeField] private Vector3 m_Center;
        [SerializeField] private float m_Radius = 0.5f;
        [SerializeField] private float m_Height = 2f;
        [SerializeField] private int m_Direction = 1;

        public Vector3 center { get { return m_Center; } set { m_Center = value; } }
        public float radius { get { return m_Radius; } set { m_Radius = value; } }
        public float height { get { return m_Height; } set { m_Height = value; } }

        // The axis of the capsule: 0 X, 1 Y, 2 Z.
        public int direction { get { return m_Direction; } set { m_Direction = value; } }

        internal override Bounds LocalBounds()
        {
            var size = new Vector3(m_Radius * 2f, m_Radius * 2f, m_Radius * 2f);
            size[m_Direction] = Mathf.Max(m_Height, m_Radius * 2f);
            return new Bounds(m_Center, size);
        }
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
        public Vector3 point { get; internal set; }
        public float distance { get; internal set; }
    }

    public static class Physics
    {
        // All layers but Ignore Raycast (2), as Unity's Physics.DefaultRaycastLayers.
        private const int DefaultRaycastLayers = ~(1 << 2);

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = Hits(ray, maxDistance, layerMask).FirstOrDefault();
            return hitInfo.collider != null;
        }

        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance) { return Hits(ray, maxDistance, DefaultRaycastLayers); }

        private static RaycastHit[] Hits(Ray ray, float maxDistance, int layerMask)
        {
            var hits = new List<RaycastHit>();
            foreach (Collider collider in Object.FindObjectsOfType<Collider>())
            {
                float distance;
                if (collider.enabled && (layerMask & (1 << collider.gameObject.layer)) != 0 && Enter(ray, collider.bounds, out distance) && distance <= maxDistance)
                    hits.Add(new RaycastHit { collider = collider, point = ray.GetPoint(distance), distance = distance });
            }
            return hits.OrderBy(h => h.distance).ToArray();
        }

        // Where the ray enters the box (0 from inside it), by the slabs of its three axes.
        private static bool Enter(Ray ray, Bounds box, out float distance)
        {
            float near = 0f, far = float.MaxValue;
            for (int axis = 0; axis < 3; ++axis)
            {
                float origin = ray.origin[axis], direction = ray.direction[axis];
                if (direction == 0f)
                {
                    if (origin < box.min[axis] || origin > box.max[axis])
                        far = -1f;
                    continue;
                }
                float t1 = (box.min[axis] - origin) / direction, t2 = (box.max[axis] - origin) / direction;
                near = Mathf.Max(near, Mathf.Min(t1, t2));
                far = Mathf.Min(far, Mathf.Max(t1, t2));
            }
            distance = near;
            return near <= far;
        }
    }

    public struct LayerMask
    {
        // Unity's built-in layers; the game's own layer names get the user layers (8 on) as they are first asked for.
        private static readonly List<string> names = new List<string> { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "" };

        public int value { get; set; }

        public static implicit operator int(LayerMask mask) { return mask.value; }
        public static implicit operator LayerMask(int intVal) { return new LayerMask { value = intVal }; }

        public static int NameToLayer(string layerName)
        {
            if (string.IsNullOrEmpty(layerName))
                return -1;
            int layer = names.IndexOf(layerName);
            if (layer >= 0)
                return layer;
            if (names.Count >= 32)
                return -1;
            names.Add(layerName);
            return names.Count - 1;
        }
    }
}
