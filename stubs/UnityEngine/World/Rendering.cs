// Stand-in for Unity's rendering components (UnityEngine): Renderer, MeshRenderer, SpriteRenderer,
// MeshFilter, Camera (with a plain projection on Screen.width x Screen.height), Gizmos and the
// primitives of GameObject.CreatePrimitive, headless: values are kept, nothing is drawn.
using System;
using System.Linq;

namespace UnityEngine
{
    public class Renderer : Component
    {
        [SerializeField] bool m_Enabled = true;
        [SerializeField] Material[] m_Materials = new Material[0];
        [NonSerialized] bool instanced;

        public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }

        public Material sharedMaterial
        {
            get { return m_Materials.Length > 0 ? m_Materials[0] : null; }
            set
            {
                m_Materials = new[] { value };
                instanced = false;
            }
        }

        public Material[] sharedMaterials
        {
            get { return (Material[])m_Materials.Clone(); }
            set
            {
                m_Materials = (Material[])value.Clone();
                instanced = false;
            }
        }

        /// <summary>As in Unity, the first read gives this renderer its own copies of the shared materials.</summary>
        public Material material
        {
            get { return materials.FirstOrDefault(); }
            set { sharedMaterial = value; }
        }

        public Material[] materials
        {
            get
            {
                if (!instanced)
                {
                    m_Materials = m_Materials.Select(m => m == null ? null : new Material(m) { name = m.name + " (Instance)" }).ToArray();
                    instanced = true;
                }
                return (Material[])m_Materials.Clone();
            }
            set { sharedMaterials = value; }
        }

        /// <summary>The mesh's bounds in this object's space, or null where the renderer has no mesh.</summary>
        internal virtual Bounds? LocalBounds() { return null; }

        /// <summary>The world-space box around the local bounds; a point at the position without a mesh.</summary>
        public Bounds bounds
        {
            get
            {
                var local = LocalBounds();
                if (local == null)
                    return new Bounds(transform.position, Vector3.zero);
                return WorldBounds(transform, local.Value);
            }
        }

        internal static Bounds WorldBounds(Transform t, Bounds local)
        {
            var result = new Bounds(t.TransformPoint(local.center), Vector3.zero);
            for (int i = 0; i < 8; i++)
            {
                var corner = local.center + Vector3.Scale(local.extents, new Vector3((i & 1) == 0 ? -1 : 1, (i & 2) == 0 ? -1 : 1, (i & 4) == 0 ? -1 : 1));
                result.Encapsulate(t.TransformPoint(corner));
            }
            return result;
        }
    }

    public class MeshRenderer : Renderer
    {
        internal override Bounds? LocalBounds()
        {
            var filter = GetComponent<MeshFilter>();
            if (filter == null || filter.sharedMesh == null)
                return null;
            return filter.sharedMesh.bounds;
        }
    }

    public sealed class SpriteRenderer : Renderer
    {
        [SerializeField] Sprite m_Sprite;
        [SerializeField] Color m_Color = Color.white;

        public Sprite sprite { get { return m_Sprite; } set { m_Sprite = value; } }
        public Color color { get { return m_Color; } set { m_Color = value; } }

        internal override Bounds? LocalBounds()
        {
            if (m_Sprite == null)
                return null;
            var r = m_Sprite.rect;
            var center = new Vector2(r.width * 0.5f, r.height * 0.5f) - m_Sprite.pivot;
            return new Bounds(center / m_Sprite.pixelsPerUnit, new Vector3(r.width, r.height, 0f) / m_Sprite.pixelsPerUnit);
        }
    }

    public sealed class MeshFilter : Component
    {
        [SerializeField] Mesh m_Mesh;

        public Mesh sharedMesh { get { return m_Mesh; } set { m_Mesh = value; } }
        public Mesh mesh { get { return m_Mesh; } set { m_Mesh = value; } }
    }

    /// <summary>The objects GameObject.CreatePrimitive makes: a mesh of Unity's primitive size, a
    /// MeshRenderer and the matching collider (a flat box for Plane and Quad, where Unity has a
    /// MeshCollider).</summary>
    internal static class Primitives
    {
        internal static GameObject Create(PrimitiveType type)
        {
            var go = new GameObject(type.ToString());
            Vector3 size;
            switch (type)
            {
                case PrimitiveType.Capsule:
                case PrimitiveType.Cylinder:
                    size = new Vector3(1f, 2f, 1f);
                    break;
                case PrimitiveType.Plane:
                    size = new Vector3(10f, 0f, 10f);
                    break;
                case PrimitiveType.Quad:
                    size = new Vector3(1f, 1f, 0f);
                    break;
                default:
                    size = Vector3.one;
                    break;
            }
            go.AddComponent<MeshFilter>().sharedMesh = new Mesh { name = type.ToString(), bounds = new Bounds(Vector3.zero, size) };
            go.AddComponent<MeshRenderer>().sharedMaterial = new Material(Shader.Find("Standard")) { name = "Default-Material" };
            switch (type)
            {
                case PrimitiveType.Sphere:
                    go.AddComponent<SphereCollider>();
                    break;
                case PrimitiveType.Capsule:
                case PrimitiveType.Cylinder:
                    go.AddComponent<CapsuleCollider>();
                    break;
                default:
                    go.AddComponent<BoxCollider>().size = size;
                    break;
            }
            return go;
        }
    }

    /// <summary>A plain projection: the camera looks down its forward axis onto its rect of the
    /// Screen.width x Screen.height screen, perspective by fieldOfView or orthographic by
    /// orthographicSize.</summary>
    public sealed class Camera : Behaviour
    {
        [SerializeField] float m_FieldOfView = 60f;
        [SerializeField] bool m_Orthographic;
        [SerializeField] float m_OrthographicSize = 5f;
        [SerializeField] float m_NearClip = 0.3f;
        [SerializeField] float m_FarClip = 1000f;
        [SerializeField] Rect m_Rect = new Rect(0f, 0f, 1f, 1f);
        [SerializeField] float m_Depth;
        [SerializeField] int m_CullingMask = -1;

        /// <summary>The first enabled camera on an active object tagged "MainCamera".</summary>
        public static Camera main
        {
            get
            {
                foreach (var go in PlayerLoop.Objects())
                    if (go.activeInHierarchy && go.CompareTag("MainCamera"))
                        foreach (var c in go.GetComponents<Camera>())
                            if (c.enabled)
                                return c;
                return null;
            }
        }

        public float fieldOfView { get { return m_FieldOfView; } set { m_FieldOfView = value; } }
        public bool orthographic { get { return m_Orthographic; } set { m_Orthographic = value; } }
        public float orthographicSize { get { return m_OrthographicSize; } set { m_OrthographicSize = value; } }
        public float nearClipPlane { get { return m_NearClip; } set { m_NearClip = value; } }
        public float farClipPlane { get { return m_FarClip; } set { m_FarClip = value; } }
        public float depth { get { return m_Depth; } set { m_Depth = value; } }
        public int cullingMask { get { return m_CullingMask; } set { m_CullingMask = value; } }

        /// <summary>The normalised part of the screen the camera draws to, clamped to 0..1.</summary>
        public Rect rect
        {
            get { return m_Rect; }
            set
            {
                float xMin = Mathf.Clamp01(value.xMin), yMin = Mathf.Clamp01(value.yMin);
                m_Rect = Rect.MinMaxRect(xMin, yMin, Mathf.Clamp(value.xMax, xMin, 1f), Mathf.Clamp(value.yMax, yMin, 1f));
            }
        }

        public Rect pixelRect { get { return new Rect(m_Rect.x * Screen.width, m_Rect.y * Screen.height, m_Rect.width * Screen.width, m_Rect.height * Screen.height); } }
        public float aspect { get { var r = pixelRect; return r.height > 0f ? r.width / r.height : 1f; } }

        /// <summary>The half width and height of the view at distance 1 (perspective) or of the view itself (orthographic).</summary>
        Vector2 HalfView()
        {
            float half = m_Orthographic ? m_OrthographicSize : Mathf.Tan(m_FieldOfView * 0.5f * Mathf.Deg2Rad);
            return new Vector2(half * aspect, half);
        }

        public Ray ScreenPointToRay(Vector3 position)
        {
            var r = pixelRect;
            float nx = r.width > 0f ? (position.x - r.x) / r.width * 2f - 1f : 0f;
            float ny = r.height > 0f ? (position.y - r.y) / r.height * 2f - 1f : 0f;
            var half = HalfView();
            var rotation = transform.rotation;
            if (m_Orthographic)
                return new Ray(transform.position + rotation * new Vector3(nx * half.x, ny * half.y, m_NearClip), rotation * Vector3.forward);
            var dir = new Vector3(nx * half.x, ny * half.y, 1f);
            return new Ray(transform.position + rotation * (dir * m_NearClip), rotation * dir);
        }

        /// <summary>Pixels from the bottom left of the screen, z the distance in front of the camera.</summary>
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            var local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            var half = HalfView();
            float scale = m_Orthographic ? 1f : local.z;
            if (Mathf.Approximately(scale, 0f))
                scale = 1e-6f;
            var r = pixelRect;
            return new Vector3(r.x + (local.x / (scale * half.x) * 0.5f + 0.5f) * r.width, r.y + (local.y / (scale * half.y) * 0.5f + 0.5f) * r.height, local.z);
        }
    }

    /// <summary>Editor drawing: nothing to draw headless.</summary>
    public static class Gizmos
    {
        public static Color color { get; set; } = Color.white;
        public static void DrawLine(Vector3 from, Vector3 to) { }
        public static void DrawSphere(Vector3 center, float radius) { }
        public static void DrawWireSphere(Vector3 center, float radius) { }
        public static void DrawWireCube(Vector3 center, Vector3 size) { }
    }
}
