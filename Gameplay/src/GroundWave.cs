/*
 * Animates a track chunk's mesh as a rolling wave. Awake keeps the original vertices and UVs,
 * finds the shared WaveCurve and the parent TrackChunkBehavior, and schedules UpdateCurve every
 * 0.03 seconds. While Enabled is set by Unity's visibility callbacks, each tick CalcVerticle finds
 * the rows that lie in front of mainCamera. UpdateCurve then rebuilds every vertex from its base
 * position and raises only those rows by the sum of two curve samples. SetMainCamera must run
 * before the mesh becomes visible, because the depth test reads mainCamera.
 */
using UnityEngine;

public class GroundWave : MonoBehaviour{
    public bool Enabled;
    Transform self;
    Mesh mesh;
    /// <summary>
    /// Untouched vertex positions from the mesh; every tick starts again from these, so offsets
    /// never pile up.
    /// </summary>
    Vector3[] baseHeight;
    Vector2[] uv;
    /// <summary>
    /// Scratch buffer, the same length as baseHeight, that is written back to the mesh each tick.
    /// </summary>
    Vector3[] vertices;
    Vector3 vertex;

    Color[] colors;
    WaveCurve waveCurve;
    bool isOpen;

    int verticlesCountInRow;
    TrackChunkBehavior trackChunk;
    private Camera mainCamera;

    void Awake()
    {
        self = transform;
        waveCurve = FindObjectOfType<WaveCurve>();
        mesh = GetComponent<MeshFilter>().mesh;
        baseHeight = mesh.vertices;

        vertices = new Vector3[baseHeight.Length];
        uv = mesh.uv;
        if (waveCurve && waveCurve.IfVc)
            colors = mesh.colors;
        if (SystemInfo.systemMemorySize < 600)
        {
            isOpen = false;
        }
        else
        {
            isOpen = true;
        }
        trackChunk = transform.parent.GetComponent<TrackChunkBehavior>();
        // Rows are taken as one per interpolated waypoint. For example, 40 vertices over 10
        // waypoints gives 4 per row, so stepping an index by this value moves to the same column
        // one row further along the track.
        verticlesCountInRow = vertices.Length / trackChunk.chunk.interpolatedWaypoints.Length;

        // The time of each curve's last key is the period used to wrap its phase in UpdateCurve.
        // Because waveCurve is dereferenced here, a WaveCurve must exist in the scene.
        wave1Time = waveCurve.Curve1.keys[waveCurve.Curve1.keys.Length - 1].time;
        waveHTime = waveCurve.Curve_H.keys[waveCurve.Curve_H.keys.Length - 1].time;
        // Starts at once and runs on a fixed timer, independent of frame rate.
        InvokeRepeating("UpdateCurve", 0, 0.03f);
    }
    public void SetMainCamera(Camera mainCamera)
    {
        this.mainCamera = mainCamera;
    }
    float wave1Time;
    float waveHTime;
    void UpdateCurve()
    {
        if (!Enabled)
            return;
        wavetime = Time.time;
        if (waveCurve)
        {
            int start;
            int end;
            // start and end are vertex indices. Both stay -1 when no row passes the depth test,
            // and the range check below then rejects every vertex.
            CalcVerticle(out start, out end);

            for (var i = 0; i < vertices.Length; ++i)
            {
                vertex = baseHeight[i];
                //不是第一和最后的赛道 + 不是赛道两边的
                if (i >= verticlesCountInRow && i < vertices.Length - 2 * verticlesCountInRow && i >= start && i < end)
                {
                    // Offset = Height * (Curve1 at a phase set by time and uv.y, plus Curve_H at a
                    // phase set by uv.x+uv.y and time). Each phase wraps at its curve's last key
                    // time; with wave1Time 2, a phase of 5.3 becomes 1.3.
                    var newY = waveCurve.Height * (
                        waveCurve.Curve1.Evaluate((wavetime * waveCurve.speed_H + uv[i].y * waveCurve.L) % wave1Time)
                        + waveCurve.Curve_H.Evaluate(((uv[i].x + uv[i].y) * waveCurve.W + wavetime * waveCurve.speed_W) % waveHTime));
                    vertex.y += newY;
                }
                vertices[i] = vertex;

            }
            // Assigning the whole array pushes the new positions to the mesh; normals and bounds
            // are not recomputed here.
            mesh.vertices = vertices;
        }
    }
    /// <summary>
    /// Scans forward from the first vertex for the first row whose first vertex passes the depth
    /// test, and backward from the last vertex for the last row whose last vertex passes it. end is
    /// then moved one row further, because the caller treats it as exclusive.
    /// </summary>
    private void CalcVerticle(out int start, out int end)
    {
        start = end = -1;
        for (int i = 0; i < baseHeight.Length; i += verticlesCountInRow)
        {
            if (CheckPointInCamera(transform.position + baseHeight[i]))
            {
                if (start == -1)
                {
                    start = i;
                    break;
                }
            }
        }

        for (int i = baseHeight.Length - 1; i >= 0; i -= verticlesCountInRow)
        {
            if (CheckPointInCamera(transform.position + baseHeight[i]))
            {
                end = i;
                break;
            }
        }
        if (end != -1)
            end = end + verticlesCountInRow;
    }
    bool CheckPointInCamera(Vector3 position)
    {
        // Only depth is checked. A point counts when it lies between the camera plane and
        // farClipPlane, whatever its screen x and y.
        Vector3 ScreenPos = mainCamera.WorldToScreenPoint(position);
        return ScreenPos.z >= 0f && ScreenPos.z <= mainCamera.farClipPlane;
    }

    float wavetime;
    /// <summary>
    /// Unity calls these when any camera starts or stops rendering this renderer; they gate
    /// UpdateCurve through Enabled.
    /// </summary>
    void OnBecameVisible()
    {
        Enabled = true;
    }

    void OnBecameInvisible()
    {
		Enabled = false;
    }
}
