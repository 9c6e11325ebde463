// Stand-in for the engine (UnityEngine): assets. Text assets hold their file; meshes hold their data
// and work out normals and bounds; materials hold their properties; the rest are blank.
using System;
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        private readonly byte[] data;

        public TextAsset() : this("") { }

        public TextAsset(string text) { data = Encoding.UTF8.GetBytes(text ?? ""); }

        internal TextAsset(byte[] bytes) { data = bytes; }

        public string text
        {
            get
            {
                int skip = data.Length >= 3 && data[0] == 0xEF && data[1] == 0xBB && data[2] == 0xBF ? 3 : 0;
                return Encoding.UTF8.GetString(data, skip, data.Length - skip);
            }
        }

        public byte[] bytes => (byte[])data.Clone();

        public override string ToString() => text;
    }

    public class Texture : Object
    {
        public virtual int width { get; set; } = 2;
        public virtual int height { get; set; } = 2;
    }

    public class Texture2D : Texture
    {
        private Color[] pixels;

        public Texture2D() : this(2, 2) { }

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
            pixels = new Color[width * height];
        }

    }

    public sealed class Sprite : Object
    {
        public Texture2D texture { get; private set; } = new Texture2D();
        public Rect rect { get; private set; } = new Rect(0, 0, 2, 2);
        public Vector2 pivot { get; private set; } = new Vector2(1, 1);
        /// <summary>
        /// This stub always centres the bounds on the origin, while Unity's sprite bounds shift
        /// with the pivot.
        /// </summary>
        public Bounds bounds => new Bounds(Vector3.zero, new Vector3(rect.width / pixelsPerUnit, rect.height / pixelsPerUnit, 0));
        public float pixelsPerUnit { get; private set; } = 100f;

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => Create(texture, rect, pivot, 100f);

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
        {
            // This stub keeps the pivot as passed, which is normalized, while Unity's Sprite.pivot
            // reports it in pixels.
            return new Sprite { texture = texture, rect = rect, pivot = pivot, pixelsPerUnit = pixelsPerUnit, name = texture != null ? texture.name : "" };
        }
    }

    public sealed class Shader : Object
    {
        /// <summary>
        /// This stub returns a new shader for any name, while Unity returns null when no shader by
        /// that name is found.
        /// </summary>
        public static Shader Find(string name) => new Shader { name = name };
        /// <summary>
        /// This stub stores nothing, while Unity keeps the vector for shaders to read.
        /// </summary>
        public static void SetGlobalVector(string name, Vector4 value) { }

        /// <summary>
        /// This stub always reports 2000, while Unity reports the queue set in the shader.
        /// </summary>
        public int renderQueue => 2000;
    }

    public class Material : Object
    {
        private Dictionary<string, object> properties = new Dictionary<string, object>();
        private List<string> keywords = new List<string>();

        public Material(Shader shader) { this.shader = shader; }

        public Material(Material source)
        {
            shader = source.shader;
            name = source.name;
            renderQueue = source.renderQueue;
            properties = new Dictionary<string, object>(source.properties);
            keywords = new List<string>(source.keywords);
        }

        internal Material() : this((Shader)null) { }

        public Shader shader { get; set; }
        public int renderQueue { get; set; } = 2000;

        public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }

        private T Get<T>(string key, T fallback) => properties.TryGetValue(key, out object v) && v is T t ? t : fallback;
        public void SetFloat(string name, float value) { properties[name] = value; }
        public float GetFloat(string name) => Get(name, 0f);
        public void SetInt(string name, int value) { properties[name] = (float)value; }
        public int GetInt(string name) => (int)Get(name, 0f);
        public void SetColor(string name, Color value) { properties[name] = value; }
        public Color GetColor(string name) => Get(name, Color.white);
        public void SetVector(string name, Vector4 value) { properties[name] = value; }

        internal override Object CloneAsset() => new Material(this);
    }

    /// <summary>A mesh: its arrays as set, with real normals, tangents and bounds worked out on request.</summary>
    public sealed class Mesh : Object
    {
        private Vector3[] m_Vertices = new Vector3[0];
        private Vector3[] m_Normals = new Vector3[0];
        private Vector4[] m_Tangents = new Vector4[0];
        private Vector2[] m_UV = new Vector2[0];
        private Vector2[] m_UV2 = new Vector2[0];
        private Vector2[] m_UV3 = new Vector2[0];
        private Vector2[] m_UV4 = new Vector2[0];
        private Color[] m_Colors = new Color[0];
        private List<int[]> m_SubMeshes = new List<int[]> { new int[0] };

        public Bounds bounds { get; set; }
        public int vertexCount => m_Vertices.Length;

        public Vector3[] vertices { get { return (Vector3[])m_Vertices.Clone(); } set { m_Vertices = (Vector3[])(value ?? new Vector3[0]).Clone(); } }
        public Vector3[] normals { get { return (Vector3[])m_Normals.Clone(); } set { m_Normals = (Vector3[])(value ?? new Vector3[0]).Clone(); } }
        public Vector4[] tangents { get { return (Vector4[])m_Tangents.Clone(); } set { m_Tangents = (Vector4[])(value ?? new Vector4[0]).Clone(); } }
        public Vector2[] uv { get { return (Vector2[])m_UV.Clone(); } set { m_UV = (Vector2[])(value ?? new Vector2[0]).Clone(); } }
        public Vector2[] uv2 { get { return (Vector2[])m_UV2.Clone(); } set { m_UV2 = (Vector2[])(value ?? new Vector2[0]).Clone(); } }
        public Vector2[] uv3 { get { return (Vector2[])m_UV3.Clone(); } set { m_UV3 = (Vector2[])(value ?? new Vector2[0]).Clone(); } }
        public Vector2[] uv4 { get { return (Vector2[])m_UV4.Clone(); } set { m_UV4 = (Vector2[])(value ?? new Vector2[0]).Clone(); } }
        public Color[] colors { get { return (Color[])m_Colors.Clone(); } set { m_Colors = (Color[])(value ?? new Color[0]).Clone(); } }

        public Color32[] colors32
        {
            get { return Array.ConvertAll(m_Colors, c => (Color32)c); }
            set { m_Colors = Array.ConvertAll(value ?? new Color32[0], c => (Color)c); }
        }

        public int[] triangles
        {
            get
            {
                List<int> all = new List<int>();
                foreach (int[] s in m_SubMeshes) all.AddRange(s);
                return all.ToArray();
            }
            set
            {
                m_SubMeshes = new List<int[]> { (int[])(value ?? new int[0]).Clone() };
                RecalculateBounds();
            }
        }

        public void Clear() { Clear(true); }

        public void Clear(bool keepVertexLayout)
        {
            m_Vertices = new Vector3[0];
            m_Normals = new Vector3[0];
            m_Tangents = new Vector4[0];
            m_UV = m_UV2 = m_UV3 = m_UV4 = new Vector2[0];
            m_Colors = new Color[0];
            m_SubMeshes = new List<int[]> { new int[0] };
            bounds = new Bounds();
        }

        public void RecalculateBounds()
        {
            if (m_Vertices.Length == 0) { bounds = new Bounds(); return; }
            Vector3 min = m_Vertices[0], max = m_Vertices[0];
            foreach (Vector3 v in m_Vertices) { min = Vector3.Min(min, v); max = Vector3.Max(max, v); }
            Bounds b = new Bounds();
            b.SetMinMax(min, max);
            bounds = b;
        }

        /// <summary>Each vertex normal is the normalized sum of the normals of the triangles that use it.</summary>
        public void RecalculateNormals()
        {
            Vector3[] sums = new Vector3[m_Vertices.Length];
            foreach (int[] tris in m_SubMeshes)
            {
                for (int i = 0; i + 2 < tris.Length; i += 3)
                {
                    int a = tris[i], b = tris[i + 1], c = tris[i + 2];
                    if (a >= sums.Length || b >= sums.Length || c >= sums.Length) continue;
                    Vector3 n = Vector3.Cross(m_Vertices[b] - m_Vertices[a], m_Vertices[c] - m_Vertices[a]);
                    sums[a] += n; sums[b] += n; sums[c] += n;
                }
            }
            for (int i = 0; i < sums.Length; i++) sums[i] = sums[i].normalized;
            m_Normals = sums;
        }

        internal override Object CloneAsset()
        {
            Mesh copy = new Mesh();
            copy.m_Vertices = (Vector3[])m_Vertices.Clone();
            copy.m_Normals = (Vector3[])m_Normals.Clone();
            copy.m_Tangents = (Vector4[])m_Tangents.Clone();
            copy.m_UV = (Vector2[])m_UV.Clone();
            copy.m_UV2 = (Vector2[])m_UV2.Clone();
            copy.m_UV3 = (Vector2[])m_UV3.Clone();
            copy.m_UV4 = (Vector2[])m_UV4.Clone();
            copy.m_Colors = (Color[])m_Colors.Clone();
            copy.m_SubMeshes = m_SubMeshes.ConvertAll(s => (int[])s.Clone());
            copy.bounds = bounds;
            copy.name = name;
            return copy;
        }
    }

    public class RuntimeAnimatorController : Object
    {
    }

    public sealed class AudioClip : Object
    {
        /// <summary>Blank clips last one second.</summary>
        public float length { get; internal set; } = 1f;
    }
}
