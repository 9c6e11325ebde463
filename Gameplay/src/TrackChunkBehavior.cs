/*
 * Builds and refreshes the meshes for one track chunk: the main track surface, its road shoulder
 * bands, a sidewall and an extra sidewall, each on its own child object. Init is the entry point:
 * it creates or reactivates the child objects, lets the waypoint modifier adjust the chunk,
 * generates track points, picks the material, runs each generator into a mesh builder, then
 * assigns the finished meshes to filters, renderers and the track collider. The builders for
 * track, sidewall, extra sidewall and collider are static, so every instance shares them; each
 * Init prepares them from this chunk's kept meshes and reads them back before returning. Child
 * objects and meshes persist between Init calls so a rebuilt chunk reuses them instead of
 * allocating new ones. Separately, objects handed in through AddGameObject are parented here and
 * destroyed by Clear, and Update drives the material's per-frame changes.
 */
using System.Collections.Generic;
using UnityEngine;

public class TrackChunkBehavior : MonoBehaviour
{
    public string debugInfo = "";
    public TrackChunk chunk;
    /// <summary>
    /// Filled by Init from the chunk's interpolated waypoints and also drawn by
    /// OnDrawGizmosSelected.
    /// </summary>
    TrackPoint[] trackPoints;
    /// <summary>
    /// Objects parented here through AddGameObject; Clear destroys them and empties the list.
    /// </summary>
    List<GameObject> otherGameObjects = new List<GameObject>();

    /// <summary>
    /// Shared by all instances. InitTrackComponents points it at this chunk's trackMesh, or at a
    /// new mesh when there is none, before the generator fills it.
    /// </summary>
    static MeshBuilder meshBuilder = new MeshBuilder();
    static MeshBuilder sidewallMeshBuilder = new MeshBuilder();
    /// <summary>
    /// Each chunk has its own array, made in InitRoadShoulderComponts when it first creates its
    /// shoulder objects. Index i matches roadShoulderMesh[i] and the child named RoadShoulder(i+1).
    /// </summary>
    MeshBuilder[] roadShoulderMeshBuilder;
    /// <summary>
    /// Shared like meshBuilder; InitExtraSidewallComponents prepares it from this chunk's
    /// extraSidewallMesh before generation.
    /// </summary>
    static MeshBuilder extraSidewallMeshBuilder = new MeshBuilder();
    /// <summary>
    /// Shared builder for the River collider mesh, prepared in Init only when the material is River
    /// and the generator is TrackMeshGeneratorDefault.
    /// </summary>
    static MeshBuilder colliderMeshBuilder = new MeshBuilder();

    //主体
    GameObject trackObj;
    MeshFilter trackMeshFilter;
    MeshRenderer trackMeshRenderer;
    /// <summary>
    /// Kept between Init calls so the shared builder can refill it in place.
    /// </summary>
    Mesh trackMesh;
    MeshCollider trackMeshCollider;

    //材料
    TrackMaterial trackMaterial;

    //路肩
    GameObject roadShoulder;
    MeshFilter[] roadShoulderMeshFilter;
    MeshRenderer[] roadShoulderMeshRenderer;
    /// <summary>
    /// Sized to the shoulder count when the RoadShoulder object is first created; entries stay null
    /// until a non-empty builder produces a mesh.
    /// </summary>
    Mesh[] roadShoulderMesh;

    //侧壁
    GameObject sidewall;
    MeshFilter sidewallMeshFilter;
    MeshRenderer sidewallMeshRenderer;
    Mesh sidewallMesh;

    GameObject extraSidewall;
    MeshFilter extraSidewallMeshFilter;
    MeshRenderer extraSidewallMeshRenderer;
    Mesh extraSidewallMesh;

    /// <summary>
    /// Separate collision mesh used only for River material; set to null otherwise so the collider
    /// falls back to the visual mesh.
    /// </summary>
    Mesh colliderMesh;

    public TrackChunkEditorBehavior chunkEditorBehavior;

    /// <summary>
    /// model, when given, becomes the parent of the Track child; shoulder and sidewall children are
    /// always parented to this object's own transform.
    /// </summary>
    public void Init(TrackChunk chunk, TrackPointGenerator pointsGenerator, TrackChunk lastChunk, GameObject model = null)
    {
        this.chunk = chunk;
        // Runs first so the shared meshBuilder points at this chunk's mesh before any generator
        // writes to it.
        InitTrackComponents(model == null ? this.gameObject : model);

        // The modifier runs before points are generated, so its changes to the waypoints carry
        // into trackPoints.
        if (chunk.waypointModifier != null)
            chunk.waypointModifier.Modify(chunk);

        trackPoints = pointsGenerator.GeneratePoints(chunk.interpolatedWaypoints);
        trackMaterial = TrackMaterialFactory.Instance.GetMaterial(chunk.trackType);

        Vector2 left = Vector2.zero;
        Vector2 right = Vector2.zero;

        // With fewer than two points no generator runs, and shoulder and sidewall objects keep
        // whatever active state a previous Init left them in.
        if (trackPoints.Length > 1)
        {
            if (chunk.trackMeshGenerator != null)
            {
                // For River with the default generator, the collider builder is prepared and
                // handed to the generator so it fills a collision mesh alongside the visual one.
                if (trackMaterial.type == TrackMaterialType.River && chunk.trackMeshGenerator is TrackMeshGeneratorDefault)
                {
                    if (colliderMesh != null)
                        colliderMeshBuilder.ReuseMesh(colliderMesh);
                    else
                        colliderMeshBuilder.CreateNewMesh();
                    ((TrackMeshGeneratorDefault)chunk.trackMeshGenerator).SetColliderMeshCollider(colliderMeshBuilder);
                }
                chunk.trackMeshGenerator.GenerateMesh(meshBuilder, trackPoints, trackMaterial, chunk, lastChunk);
            }

            if (chunk.roadShoulderMeshGenerator != null && chunk.roadShoulderMeshGenerator.type == RoadShoulderMeshGeneratorType.Default)
            {
                // One builder per shoulder band: left entries come first, then right, so 2 left
                // and 1 right give indices 0 and 1 for left and 2 for right.
                InitRoadShoulderComponts(trackMaterial.leftRoadShoulder.Length + trackMaterial.rightRoadShoulder.Length);
            }
            else
            {
                if (roadShoulder != null) roadShoulder.SetActive(false);
            }

            // left and right accumulate the outer edge offset of the shoulder bands built so far
            // on each side.
            left = Vector2.zero;
            right = Vector2.zero;

            if (chunk.roadShoulderMeshGenerator != null && chunk.roadShoulderMeshGenerator.type == RoadShoulderMeshGeneratorType.Default)
            {
                int index = 0;
                for (int i = 0; i < trackMaterial.leftRoadShoulder.Length; i++)
                {
                    // Angles are in degrees. Each band starts at the running offset, which then
                    // advances by width along the angle: width 2 at 0° moves left to (2,0), then
                    // width 1 at 90° starts at (2,0) and ends at (2,1).
                    float angle = trackMaterial.leftRoadShoulder[i].angle;
                    ((RoadShoulderMeshGeneratorDefult)chunk.roadShoulderMeshGenerator).SetRoadShoulderAttribute(true, left, i);
                    left += trackMaterial.leftRoadShoulder[i].shoulderWidth * new Vector2(Mathf.Cos(angle * Mathf.Deg2Rad), Mathf.Sin(angle * Mathf.Deg2Rad));
                    chunk.roadShoulderMeshGenerator.GenerateMesh(roadShoulderMeshBuilder[index++], trackPoints, trackMaterial, chunk, lastChunk);
                }
                // Right bands continue the same index after the left ones, matching the child
                // order made in InitRoadShoulderComponts.
                for (int i = 0; i < trackMaterial.rightRoadShoulder.Length; i++)
                {
                    float angle = trackMaterial.rightRoadShoulder[i].angle;
                    ((RoadShoulderMeshGeneratorDefult)chunk.roadShoulderMeshGenerator).SetRoadShoulderAttribute(false, right, i);
                    right += trackMaterial.rightRoadShoulder[i].shoulderWidth * new Vector2(Mathf.Cos(angle * Mathf.Deg2Rad), Mathf.Sin(angle * Mathf.Deg2Rad));
                    chunk.roadShoulderMeshGenerator.GenerateMesh(roadShoulderMeshBuilder[index++], trackPoints, trackMaterial, chunk, lastChunk);
                }
            }

            // Both None and Empty leave the sidewall object inactive.
            if (chunk.sidewallMeshGenerator != null && chunk.sidewallMeshGenerator.type != SidewallMeshGeneratorType.None
                && chunk.sidewallMeshGenerator.type != SidewallMeshGeneratorType.Empty)
            {
                InitSideWallComponents();
            }
            else
            {
                if (sidewall != null) { sidewall.SetActive(false); }
            }

            // Runs whenever a generator exists, even for None or Empty; its output is applied
            // below only if the sidewall object is active. The offsets are the summed shoulder
            // extents, which stay zero when no default shoulders were generated.
            if (chunk.sidewallMeshGenerator != null)
            {
                chunk.sidewallMeshGenerator.Offset(left, right);
                chunk.sidewallMeshGenerator.GenerateMesh(sidewallMeshBuilder, trackPoints, trackMaterial, chunk, lastChunk);
            }

            if (chunk.extraSidewallMeshGenerator != null && chunk.extraSidewallMeshGenerator.type != ExtraSidewallMeshGeneratorType.None)
            {
                InitExtraSidewallComponents();
                chunk.extraSidewallMeshGenerator.GenerateMesh(extraSidewallMeshBuilder, trackPoints, trackMaterial, chunk, lastChunk);
            }
            else
            {
                if (extraSidewall != null) extraSidewall.SetActive(false);
            }

        }

        // An empty builder still goes through AddMesh with null, so the filter and collider drop
        // any mesh left from a previous Init and the material is still applied.
        if (!meshBuilder.IsEmpty())
        {
            // Endpoint normals are handed to the builder only when there are at least two points
            // to take them from.
            if (trackPoints.Length > 1)
                meshBuilder.SetTrackNormalEndpoints(trackPoints[0].normal, trackPoints[trackPoints.Length - 1].normal);
            trackMesh = meshBuilder.GetMesh(false);

            // Other materials pass no collider mesh, so AddMesh uses the visual mesh for
            // collision.
            if (trackMaterial.type == TrackMaterialType.River)
            {
                colliderMesh = colliderMeshBuilder.GetMesh(false);
            }
            else
            {
                colliderMesh = null;
            }

            // Open-road materials render the track with otherMaterial, while shoulders and
            // sidewalls below always use material.
            if (trackMaterial.isOpenRoadMaterial)
            {
                AddMesh(trackMesh, trackMaterial.otherMaterial, colliderMesh);
            }
            else
            {
                AddMesh(trackMesh, trackMaterial.material, colliderMesh);
            }
        }
        else
        {
            if (trackMaterial.isOpenRoadMaterial)
            {
                AddMesh(null, trackMaterial.otherMaterial);
            }
            else
            {
                AddMesh(null, trackMaterial.material);
            }
        }

        // Skipped when shoulders were disabled in this Init or never created.
        if (roadShoulder != null && roadShoulder.activeSelf)
        {
            for (int i = 0; i < trackMaterial.leftRoadShoulder.Length + trackMaterial.rightRoadShoulder.Length; i++)
            {
                // An empty builder clears that child's mesh so geometry from an earlier build does
                // not stay visible.
                if (!roadShoulderMeshBuilder[i].IsEmpty())
                {
                    roadShoulderMesh[i] = roadShoulderMeshBuilder[i].GetMesh(false);
                    AddRoadShoulderMesh(roadShoulderMesh[i], trackMaterial.material, i);
                }
                else
                {
                    AddRoadShoulderMesh(null, trackMaterial.material, i);
                }
            }
        }

        if (sidewall != null && sidewall.activeSelf)
        {
            if (!sidewallMeshBuilder.IsEmpty())
            {
                sidewallMesh = sidewallMeshBuilder.GetMesh(false);
                AddSidewallMesh(sidewallMesh, trackMaterial.material);
            }
            else
            {
                AddSidewallMesh(null, trackMaterial.material);
            }
        }

        if (extraSidewall != null && extraSidewall.activeSelf)
        {
            if (!extraSidewallMeshBuilder.IsEmpty())
            {
                extraSidewallMesh = extraSidewallMeshBuilder.GetMesh(false);
                AddExtraSidewallMesh(extraSidewallMesh, trackMaterial.material);
            }
            else
            {
                AddExtraSidewallMesh(null, trackMaterial.material);
            }
        }

    }

    /// <summary>
    /// The gameObject parameter hides the component's own gameObject property; it is the parent
    /// chosen in Init.
    /// </summary>
    void InitTrackComponents(GameObject gameObject)
    {

        if (trackObj == null)
        {
            trackObj = new GameObject("Track");
            trackObj.transform.SetParent(gameObject.transform);
            trackObj.transform.localPosition = Vector3.zero;
            trackObj.transform.localRotation = Quaternion.identity;
            trackObj.transform.localScale = Vector3.one;

            trackMeshFilter = trackObj.AddComponent<MeshFilter>();
            trackMeshRenderer = trackObj.AddComponent<MeshRenderer>();

            // Only the track child gets a MeshCollider; it and the shoulder children go on the
            // Ground layer, while sidewalls keep the default layer.
            trackObj.layer = LayerMask.NameToLayer("Ground");
            trackMeshRenderer.castShadows = false;
            trackMeshCollider = trackObj.AddComponent<MeshCollider>();
        }

        else
        {
            trackObj.SetActive(true);
        }

        if (trackMesh != null)
            meshBuilder.ReuseMesh(trackMesh);
        else
            meshBuilder.CreateNewMesh();
    }

    /// <summary>
    /// The first call builds the RoadShoulder parent and count children with their builders; later
    /// calls only reactivate it. Either way each builder is then pointed at its kept mesh or a new
    /// one.
    /// </summary>
    void InitRoadShoulderComponts(int count)
    {
        if (roadShoulder == null)
        {
            roadShoulder = new GameObject("RoadShoulder");
            roadShoulder.transform.SetParent(transform);
            roadShoulder.transform.localPosition = Vector3.zero;
            roadShoulder.transform.localRotation = Quaternion.identity;
            roadShoulder.transform.localScale = Vector3.one;
            roadShoulderMeshFilter = new MeshFilter[count];
            roadShoulderMeshRenderer = new MeshRenderer[count];
            roadShoulderMeshBuilder = new MeshBuilder[count];
            roadShoulderMesh = new Mesh[count];
            for (int i = 0; i < count; i++)
            {
                GameObject roadShoulderChild = new GameObject("RoadShoulder" + (i + 1));
                roadShoulderChild.layer = LayerMask.NameToLayer("Ground");
                roadShoulderChild.transform.SetParent(roadShoulder.transform);
                roadShoulderChild.transform.localPosition = Vector3.zero;
                roadShoulderChild.transform.localRotation = Quaternion.identity;
                roadShoulderChild.transform.localScale = Vector3.one;
                roadShoulderMeshFilter[i] = roadShoulderChild.AddComponent<MeshFilter>();
                roadShoulderMeshRenderer[i] = roadShoulderChild.AddComponent<MeshRenderer>();
                roadShoulderMeshRenderer[i].castShadows = false;
                roadShoulderMeshBuilder[i] = new MeshBuilder();
            }
        }
        else
        {
            roadShoulder.SetActive(true);
        }

        for (int i = 0; i < count; i++)
        {
            if (roadShoulderMesh[i] != null)
                roadShoulderMeshBuilder[i].ReuseMesh(roadShoulderMesh[i]);
            else
                roadShoulderMeshBuilder[i].CreateNewMesh();
        }
    }

    /// <summary>
    /// The first call creates the Sidewall child; later calls reactivate it, then the shared
    /// builder is prepared from sidewallMesh.
    /// </summary>
    void InitSideWallComponents()
    {
        if (sidewall == null)
        {
            sidewall = new GameObject("Sidewall");
            sidewall.transform.SetParent(transform);
            sidewall.transform.localPosition = Vector3.zero;
            sidewall.transform.localRotation = Quaternion.identity;
            sidewallMeshFilter = sidewall.AddComponent<MeshFilter>();
            sidewallMeshRenderer = sidewall.AddComponent<MeshRenderer>();
            sidewallMeshRenderer.castShadows = false;
        }
        else
        {
            sidewall.SetActive(true);
        }

        if (sidewallMesh != null)
            sidewallMeshBuilder.ReuseMesh(sidewallMesh);
        else
            sidewallMeshBuilder.CreateNewMesh();

    }

    /// <summary>
    /// Same pattern as InitSideWallComponents, for the Extra Sidewall child and its shared builder.
    /// </summary>
    void InitExtraSidewallComponents()
    {
        if (extraSidewall == null)
        {
            extraSidewall = new GameObject("Extra Sidewall");
            extraSidewall.transform.SetParent(transform);
            extraSidewall.transform.localPosition = Vector3.zero;
            extraSidewall.transform.localRotation = Quaternion.identity;
            extraSidewallMeshFilter = extraSidewall.AddComponent<MeshFilter>();
            extraSidewallMeshRenderer = extraSidewall.AddComponent<MeshRenderer>();
            extraSidewallMeshRenderer.castShadows = false;
        }
        else
        {
            extraSidewall.SetActive(true);
        }

        if (extraSidewallMesh != null)
            extraSidewallMeshBuilder.ReuseMesh(extraSidewallMesh);
        else
            extraSidewallMeshBuilder.CreateNewMesh();

    }

    /// <summary>
    /// The collider is cleared first so that assigning the same Mesh instance, refilled in place by
    /// the builder, still registers as a change. A null colliderMesh means the visual mesh is used
    /// for collision.
    /// </summary>
    void AddMesh(Mesh mesh, Material material, Mesh colliderMesh = null)
    {
        trackMeshFilter.sharedMesh = mesh;
        trackMeshRenderer.sharedMaterial = material;
        trackMeshCollider.sharedMesh = null;
        if (colliderMesh == null)
        {
            trackMeshCollider.sharedMesh = mesh;
        }
        else
        {
            trackMeshCollider.sharedMesh = colliderMesh;
        }
    }

    /// <summary>
    /// Passing null leaves the sidewall with no visible mesh but still sets its material.
    /// </summary>
    void AddSidewallMesh(Mesh mesh, Material material)
    {
        sidewallMeshFilter.sharedMesh = mesh;
        sidewallMeshRenderer.sharedMaterial = material;
    }

    /// <summary>
    /// index follows the left-then-right order used in Init.
    /// </summary>
    void AddRoadShoulderMesh(Mesh mesh, Material material, int index)
    {
        roadShoulderMeshFilter[index].sharedMesh = mesh;
        roadShoulderMeshRenderer[index].sharedMaterial = material;
    }

    void AddExtraSidewallMesh(Mesh mesh, Material material)
    {
        extraSidewallMeshFilter.sharedMesh = mesh;
        extraSidewallMeshRenderer.sharedMaterial = material;
    }

    /// <summary>
    /// Draws in the chunk's local space: white lines join waypoint centres, red lines show each
    /// waypoint normal three units long, blue lines show each waypoint cross-section, and red lines
    /// show each generated track point cross-section.
    /// </summary>
    void OnDrawGizmosSelected()
    {
        if (chunk == null)
            return;
        Gizmos.matrix = this.transform.localToWorldMatrix;
        int i;
        for (i = 0; i < chunk.interpolatedWaypoints.Length; i++)
        {
            TrackWaypoint waypoint = chunk.interpolatedWaypoints[i];

            if (i + 1 < chunk.interpolatedWaypoints.Length)
            {
                TrackWaypoint nextWaypoint = chunk.interpolatedWaypoints[i + 1];
                Gizmos.color = Color.white;
                Gizmos.DrawLine(waypoint.positionMiddle, nextWaypoint.positionMiddle);
            }

            Gizmos.color = Color.red;
            Gizmos.DrawLine(waypoint.positionMiddle, waypoint.positionMiddle + waypoint.normal * 3);

            Gizmos.color = Color.blue;
            Gizmos.DrawLine(waypoint.positionLeft, waypoint.positionSegmentLeft);
            Gizmos.DrawLine(waypoint.positionSegmentLeft, waypoint.positionSegmentRight);
            Gizmos.DrawLine(waypoint.positionSegmentRight, waypoint.positionRight);
        }
        for (i = 0; i < trackPoints.Length; i++)
        {
            Gizmos.color = Color.red;
            Gizmos.DrawLine(trackPoints[i].left, trackPoints[i].leftSegment);
            Gizmos.DrawLine(trackPoints[i].leftSegment, trackPoints[i].rightSegment);
            Gizmos.DrawLine(trackPoints[i].rightSegment, trackPoints[i].right);
        }
    }

    /// <summary>
    /// Only objects added through AddGameObject are destroyed; entries already destroyed elsewhere
    /// test false and are skipped.
    /// </summary>
    public void Clear()
    {
        for (int i = 0; i < otherGameObjects.Count; i++)
            if (otherGameObjects[i]) Destroy(otherGameObjects[i]);
        otherGameObjects.Clear();
    }

    /// <summary>
    /// Parenting to the chunk makes the object move with it and ties its lifetime to Clear.
    /// </summary>
    public void AddGameObject(GameObject go)
    {
        go.transform.SetParent(transform);
        otherGameObjects.Add(go);
    }

    /// <summary>
    /// Needs trackObj, so Init must have run first; each call adds another GroundWave component.
    /// </summary>
    public void AddGroundWave()
    {
        trackObj.AddComponent<GroundWave>().SetMainCamera(Camera.main);
    }

    /// <summary>
    /// Does nothing until Init has picked a material; afterwards the material is updated every
    /// frame.
    /// </summary>
    public void Update()
    {
        if (trackMaterial != null)
        {
            trackMaterial.DynamicMaterial();
        }
    }
}
