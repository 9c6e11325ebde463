/*
 * Edit-mode preview for a single TrackChunk. InitFromChunk places this object at the chunk's pose
 * and rebuilds child marker objects for the start position and for each waypoint. Gizmos draw the
 * interpolated centerline, the normals and the cross-section lines. Outside play mode, Update
 * rebuilds and draws the meshes every frame through DrawTrack. DrawTrack is static and takes the
 * meshes and builders as arguments, so it can be given a previous chunk, which this behaviour
 * never passes.
 */
using UnityEngine;

[ExecuteInEditMode]
public class TrackChunkEditorBehavior : MonoBehaviour
{
    public TrackChunk chunk = null;
    /// <summary>
    /// Builders and meshes are kept between frames and reused; Update recreates any it finds null
    /// before drawing.
    /// </summary>
    private MeshBuilder meshBuilder = new MeshBuilder();
    private MeshBuilder roadMeshBuilder = new MeshBuilder();
    private Mesh editorMesh = null;
    private Mesh roadMesh = null;

    public void InitFromChunk(TrackChunk chunk)
    {
        transform.position = chunk.position;
        transform.rotation = chunk.rotation;

        // Clear runs first and removes every child, including markers from an earlier
        // InitFromChunk, so repeated calls do not stack markers.
        Clear();
        this.chunk = chunk;

        GameObject startPosition = new GameObject("Start Position");
        startPosition.transform.parent = transform;
        // Marker positions are local to this object, which already has the chunk's world pose, so
        // they line up with chunk-space data.
        startPosition.transform.localPosition = chunk.startPosition.position;
        startPosition.transform.localRotation = Quaternion.identity;
        startPosition.AddComponent<ArrowEditorBehavior>();

        GameObject waypoints = new GameObject("Waypoints");
        waypoints.transform.parent = transform;
        waypoints.transform.localPosition = Vector3.zero;
        waypoints.transform.localRotation = Quaternion.identity;

        for (int i = 0; i < chunk.waypoints.Length; i++)
        {
            GameObject point = new GameObject("Waypoint-" + i);
            point.transform.parent = waypoints.transform;
            point.transform.localPosition = chunk.waypoints[i].position;
            point.transform.localRotation = chunk.waypoints[i].rotation;
            point.AddComponent<ArrowEditorBehavior>();
        }
    }
    public void Clear()
    {
        // Children are visited from last to first, so DestroyImmediate does not shift the indices
        // still to be visited; play mode uses the deferred Destroy.
        for (int i = this.transform.childCount - 1; i >= 0; i--)
            if (Application.isPlaying)
                Destroy(this.transform.GetChild(i).gameObject);
            else
                DestroyImmediate(this.transform.GetChild(i).gameObject);
    }
    public void OnDrawGizmos()
    {
        // Delegates so the preview gizmos show whether or not the object is selected.
        OnDrawGizmosSelected();
    }
    public void OnDrawGizmosSelected()
    {
        if (chunk != null)
        {
            // Gizmo coordinates are chunk-local; the matrix maps them through the chunk's position
            // and rotation at unit scale.
            Gizmos.matrix = Matrix4x4.TRS(chunk.position, chunk.rotation, Vector3.one);

            for (int i = 0; i < chunk.interpolatedWaypoints.Length; i++)
            {
                TrackWaypoint w1 = chunk.interpolatedWaypoints[i];

                // The centerline joins consecutive points, so with n points n-1 white lines are
                // drawn and the last point has no outgoing line.
                if (i + 1 < chunk.interpolatedWaypoints.Length)
                {
                    TrackWaypoint w2 = chunk.interpolatedWaypoints[i + 1];

                    Gizmos.color = Color.white;
                    Gizmos.DrawLine(w1.positionMiddle, w2.positionMiddle);
                }

                Gizmos.color = Color.red;
                // Each point gets a red normal 3 units long, and blue lines that trace the
                // cross-section from the left edge through both segment edges to the right edge.
                Gizmos.DrawLine(w1.positionMiddle, w1.positionMiddle + w1.normal * 3);

                Gizmos.color = Color.blue;
                Gizmos.DrawLine(w1.positionLeft, w1.positionSegmentLeft);
                Gizmos.DrawLine(w1.positionSegmentLeft, w1.positionSegmentRight);
                Gizmos.DrawLine(w1.positionSegmentRight, w1.positionRight);
            }
        }
    }
    public void Update()
    {
        // Graphics.DrawMesh draws for one frame only, so outside play mode the preview is rebuilt
        // and submitted on every Update.
        if (Application.isPlaying)
            return;
        if (chunk != null)
        {
            if (editorMesh == null)
                editorMesh = new Mesh();
            if (meshBuilder == null)
                meshBuilder = new MeshBuilder();
            if (roadMesh == null)
                roadMesh = new Mesh();
            if (roadMeshBuilder == null)
                roadMeshBuilder = new MeshBuilder();
            // Passing null as the last chunk means a non-null extra sidewall generator runs its
            // start hook on every call.
            DrawTrack(chunk, null, editorMesh, meshBuilder, roadMesh, roadMeshBuilder);
        }
    }
    public static void DrawTrack(TrackChunk chunk,TrackChunk lastChunk, Mesh mesh, MeshBuilder meshBuilder, Mesh roadMesh, MeshBuilder roadMeshBuilder)
    {
        // With fewer than two waypoints there is no track, and nothing is drawn.
        if (chunk.waypoints.Length < 2)
            return;

        // Without the material factory no track material can be looked up, so the preview stops
        // with a warning.
        if (TrackMaterialFactory.Instance == null)
        {
            Debug.LogWarning("Track preview works only in 'InGame' scenes");
            return;
        }
        TrackPoint[] trackPoints = TrackPointGeneratorDefault.GeneratePointsDefault(chunk.interpolatedWaypoints);
        TrackMaterial tm = TrackMaterialFactory.Instance.GetMaterial(chunk.trackType);

        // Meshes are built only when there are at least two track points.
        if (trackPoints.Length > 1)
        {
            // The road surface goes into roadMeshBuilder, while shoulders and sidewalls share
            // meshBuilder.
            meshBuilder.ReuseMesh(mesh);
            roadMeshBuilder.ReuseMesh(roadMesh);
            if (chunk.trackMeshGenerator != null)
            {
                chunk.trackMeshGenerator.GenerateMesh(roadMeshBuilder, trackPoints, tm, chunk, lastChunk);
            }

            Vector3 leftOffsets = Vector3.zero;
            Vector3 rightOffsets = Vector3.zero;

            // Shoulder layers are built only for the Default generator type, which is then cast.
            // Each layer receives the running offset before its own width is added; the offset
            // then grows by width times the unit vector at the layer's angle. Example: widths 2
            // and 1 at angles 0 and 90 give start offsets (0,0) and (2,0), and a total of (2,1).
            if (chunk.roadShoulderMeshGenerator != null && chunk.roadShoulderMeshGenerator.type == RoadShoulderMeshGeneratorType.Default)
            {
                for (int i = 0; i < tm.leftRoadShoulder.Length; i++)
                {
                    float angle = tm.leftRoadShoulder[i].angle;
                    ((RoadShoulderMeshGeneratorDefult)chunk.roadShoulderMeshGenerator).SetRoadShoulderAttribute(true, leftOffsets, i);
                    leftOffsets += tm.leftRoadShoulder[i].shoulderWidth * new Vector3(Mathf.Cos(angle * Mathf.Deg2Rad), Mathf.Sin(angle * Mathf.Deg2Rad));
                    chunk.roadShoulderMeshGenerator.GenerateMesh(meshBuilder, trackPoints, tm,chunk,lastChunk);
                }
                for (int i = 0; i < tm.rightRoadShoulder.Length; i++)
                {
                    float angle = tm.rightRoadShoulder[i].angle;
                    ((RoadShoulderMeshGeneratorDefult)chunk.roadShoulderMeshGenerator).SetRoadShoulderAttribute(false, rightOffsets, i);
                    rightOffsets += tm.rightRoadShoulder[i].shoulderWidth * new Vector3(Mathf.Cos(angle * Mathf.Deg2Rad), Mathf.Sin(angle * Mathf.Deg2Rad));
                    chunk.roadShoulderMeshGenerator.GenerateMesh(meshBuilder, trackPoints, tm, chunk, lastChunk);
                }
            }

            if (chunk.sidewallMeshGenerator != null)
            {
                // The sidewalls receive the total shoulder extent on each side, which is zero when
                // no Default shoulders were built.
                chunk.sidewallMeshGenerator.Offset(leftOffsets,rightOffsets);
                chunk.sidewallMeshGenerator.GenerateMesh(meshBuilder, trackPoints, tm, chunk, lastChunk);
            }


            if (chunk.extraSidewallMeshGenerator != null)
                chunk.extraSidewallMeshGenerator.GenerateMesh(meshBuilder, trackPoints, tm, chunk, lastChunk);

            // An empty builder is cleared instead of drawn. The road mesh uses otherMaterial when
            // isOpenRoadMaterial is set, and the normal material otherwise.
            if (!roadMeshBuilder.IsEmpty())
            {
                // Assigning roadMesh and mesh changes only the local parameters, so the caller's
                // mesh fields do not receive the returned Mesh.
                roadMesh = roadMeshBuilder.GetMesh(true);
                if (tm.isOpenRoadMaterial)
                {
                    Graphics.DrawMesh(roadMesh, chunk.position, chunk.rotation, tm.otherMaterial, 0);
                }
                else
                {
                    Graphics.DrawMesh(roadMesh, chunk.position, chunk.rotation, tm.material, 0);
                }
            }
            else
            {
                roadMeshBuilder.Clear();
            }
 
            if (!meshBuilder.IsEmpty())
            {
                mesh = meshBuilder.GetMesh(true);
                // Shoulders and sidewalls always use tm.material on layer 0, whatever
                // isOpenRoadMaterial says.
                Graphics.DrawMesh(mesh, chunk.position, chunk.rotation, tm.material, 0);
            }
            else
            {
                meshBuilder.Clear();
            }
        }
        

    }
}
