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

    public enum FilterMode { Point = 0, Bilinear = 1, Trilinear = 2 }

    public enum TextureWrapMode { Repeat = 0, Clamp = 1 }

    public enum TextureFormat { Alpha8 = 1, RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }

    public class Texture : Object
    {
        public virtual int width { get; set; } = 2;
        public virtual int height { get; set; } = 2;
        public FilterMode filterMode { get; set; } = FilterMode.Bilinear;
        public TextureWrapMode wrapMode { get; set; }
        public int anisoLevel { get; set; }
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

        public Texture2D(int width, int height, TextureFormat format, bool mipChain) : this(width, height) { }

        public Color GetPixel(int x, int y) => pixels[Mathf.Clamp(y, 0, height - 1) * width + Mathf.Clamp(x, 0, width - 1)];
        public void SetPixel(int x, int y, Color color) { pixels[y * width + x] = color; }
        public Color[] GetPixels() => (Color[])pixels.Clone();
        public void SetPixels(Color[] colors) { pixels = (Color[])colors.Clone(); }
        public void Apply() { }
        public void Apply(bool updateMipmaps) { }
    }

    public sealed class RenderTexture : Texture
    {
        public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; }
    }

    public sealed class Sprite : Object
    {
        public Texture2D texture { get; private set; } = new Texture2D();
        public Rect rect { get; private set; } = new Rect(0, 0, 2, 2);
        public Vector2 pivot { get; private set; } = new Vector2(1, 1);
        public Bounds bounds => new Bounds(Vector3.zero, new Vector3(rect.width / pixelsPerUnit, rect.height / pixelsPerUnit, 0));
        public float pixelsPerUnit { get; private set; } = 100f;

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => Create(texture, rect, pivot, 100f);

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
        {
            return new Sprite { texture = texture, rect = rect, pivot = pivot, pixelsPerUnit = pixelsPerUnit, name = texture != null ? texture.name : "" };
        }
    }

    public sealed class Font : Object
    {
    }

    public sealed class Shader : Object
    {
        private static readonly Dictionary<string, int> ids = new Dictionary<string, int>();
        private static readonly Dictionary<string, object> globals = new Dictionary<string, object>();

        public static Shader Find(string name) => new Shader { name = name };

        public static int PropertyToID(string name)
        {
            if (!ids.TryGetValue(name, out int id)) ids[name] = id = ids.Count + 1;
            return id;
        }

        public static void SetGlobalFloat(string name, float value) { globals[name] = value; }
        public static void SetGlobalVector(string name, Vector4 value) { globals[name] = value; }
        public static void SetGlobalColor(string name, Color value) { globals[name] = value; }
        public static float GetGlobalFloat(string name) => globals.TryGetValue(name, out object v) && v is float f ? f : 0f;
        public static Vector4 GetGlobalVector(string name) => globals.TryGetValue(name, out object v) && v is Vector4 f ? f : Vector4.zero;

        public int renderQueue => 2000;
        public bool isSupported => true;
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
        public string[] shaderKeywords { get { return keywords.ToArray(); } set { keywords = new List<string>(value); } }

        public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
        public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
        public Vector2 mainTextureOffset { get { return GetTextureOffset("_MainTex"); } set { SetTextureOffset("_MainTex", value); } }
        public Vector2 mainTextureScale { get { return GetTextureScale("_MainTex"); } set { SetTextureScale("_MainTex", value); } }

        private T Get<T>(string key, T fallback) => properties.TryGetValue(key, out object v) && v is T t ? t : fallback;

        public bool HasProperty(string name) => properties.ContainsKey(name);
        public void SetFloat(string name, float value) { properties[name] = value; }
        public float GetFloat(string name) => Get(name, 0f);
        public void SetInt(string name, int value) { properties[name] = (float)value; }
        public int GetInt(string name) => (int)Get(name, 0f);
        public void SetColor(string name, Color value) { properties[name] = value; }
        public Color GetColor(string name) => Get(name, Color.white);
        public void SetVector(string name, Vector4 value) { properties[name] = value; }
        public Vector4 GetVector(string name) => Get(name, Vector4.zero);
        public void SetTexture(string name, Texture value) { properties[name] = value; }
        public Texture GetTexture(string name) => Get<Texture>(name, null);
        public void SetTextureOffset(string name, Vector2 value) { properties[name + "_ST_offset"] = value; }
        public Vector2 GetTextureOffset(string name) => Get(name + "_ST_offset", Vector2.zero);
        public void SetTextureScale(string name, Vector2 value) { properties[name + "_ST_scale"] = value; }
        public Vector2 GetTextureScale(string name) => Get(name + "_ST_scale", Vector2.one);
        public void EnableKeyword(string keyword) { if (!keywords.Contains(keyword)) keywords.Add(keyword); }
        public void DisableKeyword(string keyword) { keywords.Remove(keyword); }
        public bool IsKeywordEnabled(string keyword) => keywords.Contains(keyword);
        public void CopyPropertiesFromMaterial(Material mat) { properties = new Dictionary<string, object>(mat.properties); }

        internal override Object CloneAsset() => new Material(this);
    }

    public sealed class MaterialPropertyBlock
    {
        private readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public void SetFloat(string name, float value) { values[name] = value; }
        public float GetFloat(string name) => values.TryGetValue(name, out object v) && v is float f ? f : 0f;
        public void SetColor(string name, Color value) { values[name] = value; }
        public void SetVector(string name, Vector4 value) { values[name] = value; }
        public void SetTexture(string name, Texture value) { values[name] = value; }
        public void Clear() { values.Clear(); }
    }

    public struct CombineInstance
    {
        public Mesh mesh { get; set; }
        public int subMeshIndex { get; set; }
        public Matrix4x4 transform { get; set; }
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
        public bool isReadable => true;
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

        public int subMeshCount
        {
            get { return m_SubMeshes.Count; }
            set
            {
                while (m_SubMeshes.Count < value) m_SubMeshes.Add(new int[0]);
                while (m_SubMeshes.Count > Math.Max(1, value)) m_SubMeshes.RemoveAt(m_SubMeshes.Count - 1);
            }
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

        public int[] GetTriangles(int submesh) => (int[])m_SubMeshes[submesh].Clone();
        public int[] GetIndices(int submesh) => GetTriangles(submesh);

        public void SetTriangles(int[] tris, int submesh)
        {
            subMeshCount = Math.Max(subMeshCount, submesh + 1);
            m_SubMeshes[submesh] = (int[])tris.Clone();
            RecalculateBounds();
        }

        public void SetTriangles(List<int> tris, int submesh) { SetTriangles(tris.ToArray(), submesh); }
        public void SetVertices(List<Vector3> inVertices) { vertices = inVertices.ToArray(); }
        public void SetNormals(List<Vector3> inNormals) { normals = inNormals.ToArray(); }
        public void SetColors(List<Color> inColors) { colors = inColors.ToArray(); }
        public void SetColors(List<Color32> inColors) { colors32 = inColors.ToArray(); }
        public void SetTangents(List<Vector4> inTangents) { tangents = inTangents.ToArray(); }

        public void SetUVs(int channel, List<Vector2> uvs)
        {
            Vector2[] a = uvs.ToArray();
            switch (channel) { case 0: uv = a; break; case 1: uv2 = a; break; case 2: uv3 = a; break; default: uv4 = a; break; }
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

        public void MarkDynamic() { }
        public void UploadMeshData(bool markNoLongerReadable) { }
        public void Optimize() { }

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

        public void RecalculateTangents()
        {
            Vector4[] t = new Vector4[m_Vertices.Length];
            for (int i = 0; i < t.Length; i++)
            {
                Vector3 n = i < m_Normals.Length ? m_Normals[i] : Vector3.up;
                Vector3 tan = Vector3.Cross(n, Vector3.forward);
                if (tan.sqrMagnitude < 1e-6f) tan = Vector3.Cross(n, Vector3.right);
                tan.Normalize();
                t[i] = new Vector4(tan.x, tan.y, tan.z, 1f);
            }
            m_Tangents = t;
        }

        public void CombineMeshes(CombineInstance[] combine) { CombineMeshes(combine, true, true); }

        public void CombineMeshes(CombineInstance[] combine, bool mergeSubMeshes) { CombineMeshes(combine, mergeSubMeshes, true); }

        /// <summary>Appends the given meshes, moved by their matrices, into this one.</summary>
        public void CombineMeshes(CombineInstance[] combine, bool mergeSubMeshes, bool useMatrices)
        {
            List<Vector3> verts = new List<Vector3>();
            List<Vector3> norms = new List<Vector3>();
            List<Vector2> uvs = new List<Vector2>();
            List<int[]> subs = new List<int[]>();
            List<int> merged = new List<int>();
            foreach (CombineInstance ci in combine)
            {
                if (ci.mesh == null) continue;
                int offset = verts.Count;
                Matrix4x4 m = useMatrices ? ci.transform : Matrix4x4.identity;
                foreach (Vector3 v in ci.mesh.m_Vertices) verts.Add(m.MultiplyPoint3x4(v));
                foreach (Vector3 n in ci.mesh.m_Normals) norms.Add(m.MultiplyVector(n).normalized);
                uvs.AddRange(ci.mesh.m_UV);
                int[] tris = Array.ConvertAll(ci.mesh.GetTriangles(Math.Min(ci.subMeshIndex, ci.mesh.subMeshCount - 1)), i => i + offset);
                if (mergeSubMeshes) merged.AddRange(tris); else subs.Add(tris);
            }
            Clear();
            m_Vertices = verts.ToArray();
            m_Normals = norms.Count == verts.Count ? norms.ToArray() : new Vector3[0];
            m_UV = uvs.Count == verts.Count ? uvs.ToArray() : new Vector2[0];
            m_SubMeshes = mergeSubMeshes ? new List<int[]> { merged.ToArray() } : (subs.Count > 0 ? subs : new List<int[]> { new int[0] });
            RecalculateBounds();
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
        public AnimationClip[] animationClips => new AnimationClip[0];
    }

    public sealed class AnimatorOverrideController : RuntimeAnimatorController
    {
        public RuntimeAnimatorController runtimeAnimatorController { get; set; }
    }

    public sealed class AudioClip : Object
    {
        /// <summary>Blank clips last one second.</summary>
        public float length { get; internal set; } = 1f;
        public int samples => (int)(length * frequency);
        public int frequency => 44100;
        public int channels => 2;
    }
}
