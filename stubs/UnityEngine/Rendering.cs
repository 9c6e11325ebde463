// Stand-in for the engine (UnityEngine): renderers, meshes, cameras and particles hold their
// data and draw or play nothing. Cameras project points with real perspective maths.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Renderer : Component
    {
        private Material[] m_Materials = new Material[0];
        private bool instanced;

        public bool enabled { get; set; } = true;
        public int lightmapIndex { get; set; } = -1;
        public Vector4 lightmapScaleOffset { get; set; } = new Vector4(1, 1, 0, 0);
        public int sortingOrder { get; set; }

        public bool castShadows { get; set; } = true;

        public Material sharedMaterial
        {
            get { return m_Materials.Length > 0 ? m_Materials[0] : null; }
            set { if (m_Materials.Length == 0) m_Materials = new Material[1]; m_Materials[0] = value; }
        }

        public Material[] sharedMaterials
        {
            get { return (Material[])m_Materials.Clone(); }
            set { m_Materials = (Material[])(value ?? new Material[0]).Clone(); }
        }

        /// <summary>The renderer's own copies of its materials, made on first use as the engine does.</summary>
        public Material material
        {
            get { Instance(); return sharedMaterial; }
            set { sharedMaterial = value; instanced = true; }
        }

        public Material[] materials
        {
            get { Instance(); return (Material[])m_Materials.Clone(); }
            set { m_Materials = (Material[])(value ?? new Material[0]).Clone(); instanced = true; }
        }

        private void Instance()
        {
            if (instanced) return;
            instanced = true;
            if (m_Materials.Length == 0) m_Materials = new[] { new Material((Shader)null) { name = "Default-Material" } };
            for (int i = 0; i < m_Materials.Length; i++)
            {
                if (m_Materials[i] != null) m_Materials[i] = new Material(m_Materials[i]) { name = m_Materials[i].name + " (Instance)" };
            }
        }

        public Bounds bounds
        {
            get
            {
                MeshFilter mf = GetComponent<MeshFilter>();
                Bounds local = mf != null && mf.sharedMesh != null ? mf.sharedMesh.bounds : new Bounds(Vector3.zero, Vector3.one);
                Matrix4x4 m = transform.localToWorldMatrix;
                Bounds world = new Bounds(m.MultiplyPoint3x4(local.center), Vector3.zero);
                Vector3 c = local.center, e = local.extents;
                for (int i = 0; i < 8; i++)
                {
                    world.Encapsulate(m.MultiplyPoint3x4(c + new Vector3((i & 1) == 0 ? -e.x : e.x, (i & 2) == 0 ? -e.y : e.y, (i & 4) == 0 ? -e.z : e.z)));
                }
                return world;
            }
        }
    }

    public sealed class MeshRenderer : Renderer
    {
    }

    public sealed class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
    }

    public sealed class MeshFilter : Component
    {
        private Mesh m_Mesh;
        private bool instanced;

        public Mesh sharedMesh
        {
            get { return m_Mesh; }
            set { m_Mesh = value; instanced = false; }
        }

        /// <summary>The filter's own copy of its mesh, made on first use as the engine does.</summary>
        public Mesh mesh
        {
            get
            {
                if (m_Mesh == null) { m_Mesh = new Mesh(); instanced = true; }
                else if (!instanced) { m_Mesh = (Mesh)m_Mesh.CloneAsset(); instanced = true; }
                return m_Mesh;
            }
            set { m_Mesh = value; instanced = true; }
        }
    }

    public sealed class TextMesh : Component
    {
        public string text { get; set; } = "";
        public Color color { get; set; } = Color.white;
    }

    public sealed class Camera : Behaviour
    {
        public float fieldOfView { get; set; } = 60f;
        public float farClipPlane { get; set; } = 1000f;
        public float depth { get; set; }
        public int cullingMask { get; set; } = -1;
        public Rect rect { get; set; } = new Rect(0, 0, 1, 1);
        public float aspect => pixelHeight > 0 ? (float)pixelWidth / pixelHeight : 1f;
        public int pixelWidth => (int)(Screen.width * rect.width);
        public int pixelHeight => (int)(Screen.height * rect.height);
        public Rect pixelRect => new Rect(rect.x * Screen.width, rect.y * Screen.height, pixelWidth, pixelHeight);

        /// <summary>The camera tagged MainCamera, else the first enabled camera.</summary>
        public static Camera main
        {
            get
            {
                Camera[] all = allCameras;
                // With no camera tagged MainCamera this falls back to the first enabled camera,
                // whereas Unity's Camera.main gives null in that case.
                return all.FirstOrDefault(c => c.CompareTag("MainCamera")) ?? all.FirstOrDefault();
            }
        }

        /// <summary>
        /// This always gives the same camera as main, whereas Unity's Camera.current is the camera
        /// now rendering and is null outside rendering.
        /// </summary>
        public static Camera current => main;

        public static Camera[] allCameras => StandIn.FindLiveObjects(typeof(Camera), false).Cast<Camera>().Where(c => c.enabled).ToArray();

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 local = transform.InverseTransformPoint(position);
            Vector3 ls = transform.lossyScale;
            local = new Vector3(local.x * ls.x, local.y * ls.y, local.z * ls.z);
            float halfH = Math.Abs(local.z) * (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
            if (halfH < 1e-6f) halfH = 1e-6f;
            float halfW = halfH * aspect;
            return new Vector3(local.x / halfW * 0.5f + 0.5f, local.y / halfH * 0.5f + 0.5f, local.z);
        }

        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            float z = position.z;
            float halfH = Math.Abs(z) * (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
            float halfW = halfH * aspect;
            Vector3 local = new Vector3((position.x - 0.5f) * 2f * halfW, (position.y - 0.5f) * 2f * halfH, z);
            return transform.position + transform.rotation * local;
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 v = WorldToViewportPoint(position);
            Rect p = pixelRect;
            return new Vector3(p.x + v.x * p.width, p.y + v.y * p.height, v.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Rect p = pixelRect;
            return ViewportToWorldPoint(new Vector3((position.x - p.x) / p.width, (position.y - p.y) / p.height, position.z));
        }
    }

    public static class RenderSettings
    {
        public static bool fog { get; set; }
        public static Color fogColor { get; set; } = Color.gray;
        public static float fogStartDistance { get; set; }
        public static float fogEndDistance { get; set; } = 300f;

        /// <summary>A new world's settings: what a level changed (its fog) does not carry over.</summary>
        internal static void ResetSettings()
        {
            fog = false;
            fogColor = Color.gray;
            fogStartDistance = 0f;
            fogEndDistance = 300f;
        }
    }

    public static class StaticBatchingUtility
    {
        /// <summary>
        /// Both overloads do nothing here, whereas Unity combines the static meshes under the root
        /// into batches.
        /// </summary>
        public static void Combine(GameObject staticBatchRoot) { }
        public static void Combine(GameObject[] gos, GameObject staticBatchRoot) { }
    }

    public static class Gizmos
    {
        public static Color color { get; set; } = Color.white;
        public static Matrix4x4 matrix { get; set; } = Matrix4x4.identity;
        public static void DrawLine(Vector3 from, Vector3 to) { }
        public static void DrawSphere(Vector3 center, float radius) { }
        public static void DrawCube(Vector3 center, Vector3 size) { }
        public static void DrawMesh(Mesh mesh) { }
        public static void DrawMesh(Mesh mesh, Vector3 position, Quaternion rotation, Vector3 scale) { }
    }

    public static class Graphics
    {
        public static void DrawMesh(Mesh mesh, Vector3 position, Quaternion rotation, Material material, int layer) { }
        public static void DrawMesh(Mesh mesh, Matrix4x4 matrix, Material material, int layer) { }
        public static void DrawMesh(Mesh mesh, Matrix4x4 matrix, Material material, int layer, Camera camera) { }
        public static void DrawMesh(Mesh mesh, Matrix4x4 matrix, Material material, int layer, Camera camera, int submeshIndex) { }
    }

    public static class GUI
    {
        public static Color color { get; set; } = Color.white;
        public static void Box(Rect position, string text) { }
    }

    public struct ParticleSystemMinMaxCurve
    {
        public float constant { get; set; }

        public ParticleSystemMinMaxCurve(float constant) : this() { this.constant = constant; }

        public static implicit operator ParticleSystemMinMaxCurve(float constant) => new ParticleSystemMinMaxCurve(constant);
    }

    /// <summary>A particle system's settings and play state; no particle is simulated or drawn.</summary>
    public sealed class ParticleSystem : Component, IFrameUpdated
    {
        public struct MainModule
        {
            internal ParticleSystem system;

            public float duration { get { return system.duration; } set { system.duration = value; } }
            public bool loop { get { return system.loop; } set { system.loop = value; } }
            public bool playOnAwake { get { return system.playOnAwake; } set { system.playOnAwake = value; } }
            public ParticleSystemMinMaxCurve startSize { get { return system.startSize; } set { system.startSize = value.constant; } }
            public ParticleSystemMinMaxCurve startLifetime { get { return system.startLifetime; } set { system.startLifetime = value.constant; } }
            public ParticleSystemMinMaxCurve startSpeed { get { return system.startSpeed; } set { system.startSpeed = value.constant; } }
        }

        private bool playing;
        private bool paused;

        public float duration { get; set; } = 5f;
        public bool loop { get; set; } = true;
        public bool playOnAwake { get; set; } = true;
        public float playbackSpeed { get; set; } = 1f;
        public float startSize { get; set; } = 1f;
        public float startLifetime { get; set; } = 5f;
        public float startSpeed { get; set; } = 5f;
        public float startRotation { get; set; }
        public float time { get; set; }
        public bool isPlaying => playing && !paused;
        public MainModule main => new MainModule { system = this };

        private IEnumerable<ParticleSystem> Systems(bool withChildren) => withChildren ? GetComponentsInChildren<ParticleSystem>(true) : new[] { this };

        public void Play() { Play(true); }
        public void Play(bool withChildren) { foreach (ParticleSystem p in Systems(withChildren)) { p.playing = true; p.paused = false; } }
        public void Stop() { Stop(true); }
        public void Stop(bool withChildren) { foreach (ParticleSystem p in Systems(withChildren)) { p.playing = false; p.paused = false; p.time = 0f; } }
        public void Pause() { Pause(true); }
        public void Pause(bool withChildren) { foreach (ParticleSystem p in Systems(withChildren)) p.paused = true; }
        public void Clear() { }
        public void Clear(bool withChildren) { }
        public void Simulate(float t) { Simulate(t, true, true); }
        public void Simulate(float t, bool withChildren) { Simulate(t, withChildren, true); }

        public void Simulate(float t, bool withChildren, bool restart)
        {
            foreach (ParticleSystem p in Systems(withChildren))
            {
                p.time = restart ? t : p.time + t;
                p.paused = true;
                p.playing = true;
            }
        }

        void IFrameUpdated.EngineUpdate(float deltaTime, float unscaledDeltaTime)
        {
            if (!playing || paused) return;
            time += deltaTime * playbackSpeed;
            if (time >= duration + startLifetime && !loop) { playing = false; time = 0f; }
            else if (loop && time >= duration) time -= duration;
        }
    }
}
