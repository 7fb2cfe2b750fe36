// Stand-in for the engine's rendering components: they hold their values and draw nothing. A
// renderer's bounds come from its mesh (or a unit box) and its transform.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Shader : Object
    {
        /// <summary>
        /// This always returns a new Shader carrying the given name, while Unity returns null for a
        /// shader it cannot find.
        /// </summary>
        public static Shader Find(string name) { return new Shader { name = name }; }
    }

    public class Material : Object
    {
        public Color color = Color.white;
        public Shader shader;
        public Texture2D mainTexture;
        public Vector2 mainTextureOffset;

        public Material(Shader shader) { this.shader = shader; }

        public Material(Material source)
        {
            name = source.name;
            color = source.color;
            shader = source.shader;
            mainTexture = source.mainTexture;
            mainTextureOffset = source.mainTextureOffset;
        }
    }

    public class Mesh : Object
    {
        public Vector3[] vertices = new Vector3[0];
        private Color[] m_Colors = new Color[0];

        /// <summary>A copy, as the engine gives.</summary>
        public Color[] colors
        {
            get { return (Color[])m_Colors.Clone(); }
            set { m_Colors = (Color[])value.Clone(); }
        }

        public Bounds bounds
        {
            get
            {
                if (vertices.Length == 0) return new Bounds(Vector3.zero, Vector3.zero);
                Bounds b = new Bounds(vertices[0], Vector3.zero);
                foreach (Vector3 v in vertices) b.Encapsulate(v);
                return b;
            }
        }
    }

    public class MeshFilter : Component
    {
        public Mesh sharedMesh;

        /// <summary>The filter's own mesh, as the engine copies it on first use.</summary>
        public Mesh mesh
        {
            get
            {
                // The getter returns sharedMesh itself, so edits reach every filter sharing it,
                // unlike Unity, which gives the filter its own copy on first access.
                if (sharedMesh == null) sharedMesh = new Mesh();
                return sharedMesh;
            }
            set { sharedMesh = value; }
        }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material sharedMaterial;
        private Material[] m_Materials;

        public Material material
        {
            get
            {
                // The getter returns sharedMaterial itself rather than the per-renderer copy Unity
                // makes, and materials below likewise returns the shared array.
                if (sharedMaterial == null) sharedMaterial = new Material((Shader)null);
                return sharedMaterial;
            }
            set { sharedMaterial = value; }
        }

        public Material[] sharedMaterials
        {
            get { return m_Materials ?? (sharedMaterial != null ? new Material[] { sharedMaterial } : new Material[0]); }
            set
            {
                m_Materials = value;
                sharedMaterial = value != null && value.Length > 0 ? value[0] : null;
            }
        }

        public Material[] materials
        {
            get { return sharedMaterials; }
            set { sharedMaterials = value; }
        }

        /// <summary>
        /// Unity's isVisible means some camera renders the object; here it only means the renderer
        /// is enabled and its object is active.
        /// </summary>
        public bool isVisible { get { return enabled && gameObject.activeInHierarchy; } }

        public Bounds bounds
        {
            get
            {
                MeshFilter filter = GetComponent<MeshFilter>();
                Bounds local = filter != null && filter.sharedMesh != null ? filter.sharedMesh.bounds : new Bounds(Vector3.zero, Vector3.one);
                Bounds world = new Bounds(transform.TransformPoint(local.center), Vector3.zero);
                Vector3 e = local.extents;
                for (int i = 0; i < 8; i++)
                {
                    Vector3 corner = local.center + new Vector3((i & 1) == 0 ? -e.x : e.x, (i & 2) == 0 ? -e.y : e.y, (i & 4) == 0 ? -e.z : e.z);
                    world.Encapsulate(transform.TransformPoint(corner));
                }
                return world;
            }
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class TextMesh : Component
    {
        public string text = string.Empty;
        public Color color = Color.white;
    }
}
