// Stand-in for the engine (UnityEngine): renderers, meshes, cameras, lights and particles hold their
// data and draw or play nothing. Cameras project points with real perspective maths.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Rendering
{
    public enum ShadowCastingMode
    {
        Off = 0,
        On = 1,
        TwoSided = 2,
        ShadowsOnly = 3
    }
}

namespace UnityEngine
{
    public class Renderer : Component
    {
        private Material[] m_Materials = new Material[0];
        private bool instanced;

        public bool enabled { get; set; } = true;
        public bool isVisible => enabled && gameObject.activeInHierarchy;
        public int lightmapIndex { get; set; } = -1;
        public Vector4 lightmapScaleOffset { get; set; } = new Vector4(1, 1, 0, 0);
        public int realtimeLightmapIndex { get; set; } = -1;
        public Rendering.ShadowCastingMode shadowCastingMode { get; set; } = Rendering.ShadowCastingMode.On;
        public bool receiveShadows { get; set; } = true;
        public int sortingOrder { get; set; }
        public int sortingLayerID { get; set; }
        public string sortingLayerName { get; set; } = "Default";
        public bool useLightProbes { get; set; }
        public Transform probeAnchor { get; set; }

        [Obsolete("Property castShadows has been deprecated. Use shadowCastingMode instead.")]
        public bool castShadows
        {
            get { return shadowCastingMode != Rendering.ShadowCastingMode.Off; }
            set { shadowCastingMode = value ? Rendering.ShadowCastingMode.On : Rendering.ShadowCastingMode.Off; }
        }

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

        public void GetPropertyBlock(MaterialPropertyBlock properties) { }
        public void SetPropertyBlock(MaterialPropertyBlock properties) { }
    }

    public sealed class MeshRenderer : Renderer
    {
        public Mesh additionalVertexStreams { get; set; }
    }

    public sealed class SkinnedMeshRenderer : Renderer
    {
        public Mesh sharedMesh { get; set; }
        public Transform[] bones { get; set; } = new Transform[0];
        public Transform rootBone { get; set; }
        public bool updateWhenOffscreen { get; set; }
        public void BakeMesh(Mesh mesh) { if (sharedMesh != null) mesh.vertices = sharedMesh.vertices; }
    }

    public sealed class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
        public bool flipX { get; set; }
        public bool flipY { get; set; }
    }

    public sealed class LineRenderer : Renderer
    {
        private Vector3[] points = new Vector3[2];

        public int positionCount { get { return points.Length; } set { Array.Resize(ref points, value); } }
        public float startWidth { get; set; } = 1f;
        public float endWidth { get; set; } = 1f;
        public Color startColor { get; set; } = Color.white;
        public Color endColor { get; set; } = Color.white;
        public bool useWorldSpace { get; set; } = true;
        public void SetPosition(int index, Vector3 position) { points[index] = position; }
        public Vector3 GetPosition(int index) => points[index];
        public void SetPositions(Vector3[] positions) { points = (Vector3[])positions.Clone(); }
        public void SetVertexCount(int count) { positionCount = count; }
        public void SetWidth(float start, float end) { startWidth = start; endWidth = end; }
    }

    public sealed class TrailRenderer : Renderer
    {
        public float time { get; set; } = 5f;
        public float startWidth { get; set; } = 1f;
        public float endWidth { get; set; } = 1f;
        public bool emitting { get; set; } = true;
        public void Clear() { }
    }

    public sealed class ParticleSystemRenderer : Renderer
    {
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
        public int fontSize { get; set; }
        public float characterSize { get; set; } = 1f;
        public TextAnchor anchor { get; set; }
        public Font font { get; set; }
    }

    public enum TextAnchor
    {
        UpperLeft = 0,
        UpperCenter = 1,
        UpperRight = 2,
        MiddleLeft = 3,
        MiddleCenter = 4,
        MiddleRight = 5,
        LowerLeft = 6,
        LowerCenter = 7,
        LowerRight = 8
    }

    public enum CameraClearFlags
    {
        Skybox = 1,
        SolidColor = 2,
        Depth = 3,
        Nothing = 4
    }

    public sealed class Camera : Behaviour
    {
        public float fieldOfView { get; set; } = 60f;
        public float nearClipPlane { get; set; } = 0.3f;
        public float farClipPlane { get; set; } = 1000f;
        public bool orthographic { get; set; }
        public float orthographicSize { get; set; } = 5f;
        public float depth { get; set; }
        public int cullingMask { get; set; } = -1;
        public Color backgroundColor { get; set; } = Color.black;
        public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;
        public Rect rect { get; set; } = new Rect(0, 0, 1, 1);
        public RenderTexture targetTexture { get; set; }
        public bool useOcclusionCulling { get; set; } = true;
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
                return all.FirstOrDefault(c => c.CompareTag("MainCamera")) ?? all.FirstOrDefault();
            }
        }

        public static Camera current => main;

        public static Camera[] allCameras => StandIn.FindLiveObjects(typeof(Camera), false).Cast<Camera>().Where(c => c.enabled).ToArray();

        public static int allCamerasCount => allCameras.Length;

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 local = transform.InverseTransformPoint(position);
            Vector3 ls = transform.lossyScale;
            local = new Vector3(local.x * ls.x, local.y * ls.y, local.z * ls.z);
            float halfH = orthographic ? orthographicSize : Math.Abs(local.z) * (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
            if (halfH < 1e-6f) halfH = 1e-6f;
            float halfW = halfH * aspect;
            return new Vector3(local.x / halfW * 0.5f + 0.5f, local.y / halfH * 0.5f + 0.5f, local.z);
        }

        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            float z = position.z;
            float halfH = orthographic ? orthographicSize : Math.Abs(z) * (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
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

        public Vector3 ScreenToViewportPoint(Vector3 position)
        {
            Rect p = pixelRect;
            return new Vector3((position.x - p.x) / p.width, (position.y - p.y) / p.height, position.z);
        }

        public Vector3 ViewportToScreenPoint(Vector3 position)
        {
            Rect p = pixelRect;
            return new Vector3(p.x + position.x * p.width, p.y + position.y * p.height, position.z);
        }

        public Ray ViewportPointToRay(Vector3 position)
        {
            Vector3 far = ViewportToWorldPoint(new Vector3(position.x, position.y, 1f));
            Vector3 origin = orthographic ? ViewportToWorldPoint(new Vector3(position.x, position.y, 0f)) : transform.position;
            return new Ray(origin, far - (orthographic ? origin - transform.forward : origin));
        }

        public Ray ScreenPointToRay(Vector3 position) => ViewportPointToRay(ScreenToViewportPoint(position));

        public void Render() { }
        public void ResetAspect() { }
    }

    public enum LightType
    {
        Spot = 0,
        Directional = 1,
        Point = 2
    }

    public enum LightShadows
    {
        None = 0,
        Hard = 1,
        Soft = 2
    }

    public sealed class Light : Behaviour
    {
        public LightType type { get; set; } = LightType.Point;
        public Color color { get; set; } = Color.white;
        public float intensity { get; set; } = 1f;
        public float range { get; set; } = 10f;
        public float spotAngle { get; set; } = 30f;
        public LightShadows shadows { get; set; }
        public int cullingMask { get; set; } = -1;
    }

    public enum FogMode
    {
        Linear = 1,
        Exponential = 2,
        ExponentialSquared = 3
    }

    public static class RenderSettings
    {
        public static bool fog { get; set; }
        public static Color fogColor { get; set; } = Color.gray;
        public static FogMode fogMode { get; set; } = FogMode.ExponentialSquared;
        public static float fogDensity { get; set; } = 0.01f;
        public static float fogStartDistance { get; set; }
        public static float fogEndDistance { get; set; } = 300f;
        public static Color ambientLight { get; set; } = new Color(0.2f, 0.2f, 0.2f, 1f);
        public static Color ambientSkyColor { get { return ambientLight; } set { ambientLight = value; } }
        public static float ambientIntensity { get; set; } = 1f;
        public static Material skybox { get; set; }
        public static Light sun { get; set; }

        /// <summary>A new world's settings: what a level changed (its fog) does not carry over.</summary>
        internal static void ResetSettings()
        {
            fog = false;
            fogColor = Color.gray;
            fogMode = FogMode.ExponentialSquared;
            fogDensity = 0.01f;
            fogStartDistance = 0f;
            fogEndDistance = 300f;
            ambientLight = new Color(0.2f, 0.2f, 0.2f, 1f);
            ambientIntensity = 1f;
            skybox = null;
            sun = null;
        }
    }

    public sealed class LightmapData
    {
        public Texture2D lightmapColor { get; set; }
        public Texture2D lightmapDir { get; set; }
        [Obsolete("Use lightmapColor instead.")]
        public Texture2D lightmapLight { get { return lightmapColor; } set { lightmapColor = value; } }
        [Obsolete("Use lightmapColor instead.")]
        public Texture2D lightmapFar { get { return lightmapColor; } set { lightmapColor = value; } }
        [Obsolete("Use lightmapDir instead.")]
        public Texture2D lightmapNear { get { return lightmapDir; } set { lightmapDir = value; } }
    }

    public enum LightmapsMode
    {
        NonDirectional = 0,
        CombinedDirectional = 1
    }

    public static class LightmapSettings
    {
        public static LightmapData[] lightmaps { get; set; } = new LightmapData[0];
        public static LightmapsMode lightmapsMode { get; set; }
    }

    public static class StaticBatchingUtility
    {
        public static void Combine(GameObject staticBatchRoot) { }
        public static void Combine(GameObject[] gos, GameObject staticBatchRoot) { }
    }

    public static class Gizmos
    {
        public static Color color { get; set; } = Color.white;
        public static Matrix4x4 matrix { get; set; } = Matrix4x4.identity;
        public static void DrawLine(Vector3 from, Vector3 to) { }
        public static void DrawRay(Vector3 from, Vector3 direction) { }
        public static void DrawRay(Ray r) { }
        public static void DrawSphere(Vector3 center, float radius) { }
        public static void DrawWireSphere(Vector3 center, float radius) { }
        public static void DrawCube(Vector3 center, Vector3 size) { }
        public static void DrawWireCube(Vector3 center, Vector3 size) { }
        public static void DrawIcon(Vector3 center, string name) { }
        public static void DrawIcon(Vector3 center, string name, bool allowScaling) { }
        public static void DrawMesh(Mesh mesh) { }
        public static void DrawMesh(Mesh mesh, Vector3 position, Quaternion rotation, Vector3 scale) { }
    }

    public static class Graphics
    {
        public static void DrawMesh(Mesh mesh, Vector3 position, Quaternion rotation, Material material, int layer) { }
        public static void DrawMesh(Mesh mesh, Matrix4x4 matrix, Material material, int layer) { }
        public static void DrawMesh(Mesh mesh, Matrix4x4 matrix, Material material, int layer, Camera camera) { }
        public static void DrawMesh(Mesh mesh, Matrix4x4 matrix, Material material, int layer, Camera camera, int submeshIndex) { }
        public static void Blit(Texture source, RenderTexture dest) { }
    }

    public class GUIStyle
    {
        public int fontSize { get; set; }
        public Color normalTextColor { get; set; } = Color.white;
    }

    public class GUIContent
    {
        public GUIContent() { }
        public GUIContent(string text) { this.text = text; }
        public string text { get; set; }
    }

    public static class GUI
    {
        public static Color color { get; set; } = Color.white;
        public static void Box(Rect position, string text) { }
        public static void Box(Rect position, string text, GUIStyle style) { }
        public static void Label(Rect position, string text) { }
        public static void Label(Rect position, string text, GUIStyle style) { }
        public static bool Button(Rect position, string text) => false;
        public static bool Button(Rect position, string text, GUIStyle style) => false;
    }

    public static class GUILayout
    {
        public static void Label(string text, params object[] options) { }
        public static bool Button(string text, params object[] options) => false;
    }

    public enum ParticleSystemStopBehavior
    {
        StopEmittingAndClear = 0,
        StopEmitting = 1
    }

    public enum ParticleSystemScalingMode
    {
        Hierarchy = 0,
        Local = 1,
        Shape = 2
    }

    public struct ParticleSystemMinMaxCurve
    {
        public float constant { get; set; }
        public float constantMin { get; set; }
        public float constantMax { get; set; }
        public float curveMultiplier { get; set; }

        public ParticleSystemMinMaxCurve(float constant) : this() { this.constant = constant; constantMax = constant; curveMultiplier = constant; }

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
            public float simulationSpeed { get { return system.playbackSpeed; } set { system.playbackSpeed = value; } }
            public ParticleSystemMinMaxCurve startSize { get { return system.startSize; } set { system.startSize = value.constant; } }
            public ParticleSystemMinMaxCurve startLifetime { get { return system.startLifetime; } set { system.startLifetime = value.constant; } }
            public ParticleSystemMinMaxCurve startSpeed { get { return system.startSpeed; } set { system.startSpeed = value.constant; } }
            public ParticleSystemMinMaxCurve startDelay { get { return system.startDelay; } set { system.startDelay = value.constant; } }
            public ParticleSystemScalingMode scalingMode { get; set; }
            public int maxParticles { get { return system.maxParticles; } set { system.maxParticles = value; } }
        }

        public struct EmissionModule
        {
            internal ParticleSystem system;
            public bool enabled { get { return system.emissionEnabled; } set { system.emissionEnabled = value; } }
            public ParticleSystemMinMaxCurve rateOverTime { get { return system.emissionRate; } set { system.emissionRate = value.constant; } }
        }

        private bool playing;
        private bool paused;
        internal bool emissionEnabled = true;

        public float duration { get; set; } = 5f;
        public bool loop { get; set; } = true;
        public bool playOnAwake { get; set; } = true;
        public float playbackSpeed { get; set; } = 1f;
        public float startSize { get; set; } = 1f;
        public float startLifetime { get; set; } = 5f;
        public float startSpeed { get; set; } = 5f;
        public float startDelay { get; set; }
        public Color startColor { get; set; } = Color.white;
        public float startRotation { get; set; }
        public float emissionRate { get; set; } = 10f;
        public int maxParticles { get; set; } = 1000;
        public float time { get; set; }
        public int particleCount => 0;
        public bool isPlaying => playing && !paused;
        public bool isPaused => paused;
        public bool isStopped => !playing;
        public bool isEmitting => playing && !paused && emissionEnabled;
        public MainModule main => new MainModule { system = this };
        public EmissionModule emission => new EmissionModule { system = this };

        private IEnumerable<ParticleSystem> Systems(bool withChildren) => withChildren ? GetComponentsInChildren<ParticleSystem>(true) : new[] { this };

        public void Play() { Play(true); }
        public void Play(bool withChildren) { foreach (ParticleSystem p in Systems(withChildren)) { p.playing = true; p.paused = false; } }
        public void Stop() { Stop(true); }
        public void Stop(bool withChildren) { foreach (ParticleSystem p in Systems(withChildren)) { p.playing = false; p.paused = false; p.time = 0f; } }
        public void Stop(bool withChildren, ParticleSystemStopBehavior stopBehavior) { Stop(withChildren); }
        public void Pause() { Pause(true); }
        public void Pause(bool withChildren) { foreach (ParticleSystem p in Systems(withChildren)) p.paused = true; }
        public void Clear() { }
        public void Clear(bool withChildren) { }
        public void Emit(int count) { }
        public bool IsAlive() => playing;
        public bool IsAlive(bool withChildren) => playing;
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
