/*
 * MeshBuilder assembles a Unity mesh from strips of vertex rows. Each Start* call lays down a
 * first row with no triangles, and each matching Add* call appends a row of the same width and
 * stitches quads back to the row before it through the running vertex offset vo. GetMesh copies
 * the collected lists into a Mesh, recalculates normals and bounds, and then lets go of both the
 * lists and the mesh. The protected helpers overwrite normals or tangents at track ends and at
 * paired sidewall connector vertices. RandomGenerator is a Park–Miller style multiplicative
 * generator that can be rewound to its seed, and MapRandom holds an array of MapContentArr for a
 * level.
 */
#pragma warning disable 1591
using System.Collections.Generic;
using System;
using VacuumShaders.CurvedWorld;
using UnityEngine;

public class MeshBuilder
{

    // Vertices, triangles and UVs
    // are collected until the user decides
    // whether the mesh is complete or not.
    // This allows us to construct the mesh
    // from different directions as needed.
    protected List<Vector3> vertices = new List<Vector3>();
    /// <summary>
    /// Each per-vertex list is indexed by the same vertex number, so Unity needs every list
    /// assigned in GetMesh to hold as many entries as vertices.
    /// </summary>
    protected List<Vector2> uvs = new List<Vector2>();
	protected List<Vector2> uv2s = new List<Vector2>();
    protected List<Color32> colors = new List<Color32>();
    protected List<int> triangles = new List<int>();
    protected List<Vector4> tangents = new List<Vector4>();

    /// <summary>
    /// Filled in pairs per row by the track and hill methods; the smoothing helpers pair entry i
    /// with entry i + Count/2.
    /// </summary>
    protected List<int> sidewallConnectors = new List<int>();
	protected bool mergeSidewall = false;

	// Tracks sometimes use different normals at the start and end
    private Vector3 startNormal;
    private Vector3 endNormal;

    /// <summary>
    /// Counts only the vertices added by StartDefaultTrack and AddDefaultTrack;
    /// SmoothTrackEndpoints uses it as the index just past the last track row.
    /// </summary>
    protected int trackEndOffset = 0;

    private Mesh mesh;

    // Controllers keep track of this offset
    // so it can be increased every time a new quad
    // is added.
    private int vo;

    // Vertex offset where the current sidewall section starts.
    private int sidewallVertexOffset;

    public void CreateNewMesh()
    {
        // Dropping the reference makes GetMesh allocate a fresh Mesh.
        mesh = null;

        vo = 0;
        sidewallVertexOffset = 0;
        trackEndOffset = 0;

        vertices.Clear();
        uvs.Clear();
		colors.Clear();
        triangles.Clear();
        sidewallConnectors.Clear();
        tangents.Clear();

        mergeSidewall = false;

    }

    public void ReuseMesh(Mesh mesh)
    {

        this.mesh = mesh;
        // Clear(false) empties the reused mesh's data so the arrays assigned in GetMesh can have a
        // different vertex count.
        mesh.Clear(false);

        vo = 0;
        sidewallVertexOffset = 0;
        trackEndOffset = 0;

        vertices.Clear();
        uvs.Clear();
        colors.Clear();
        triangles.Clear();
        sidewallConnectors.Clear();
        tangents.Clear();

        mergeSidewall = false;

    }

    public void SetTrackNormalEndpoints(Vector3 startNormal, Vector3 endNormal)
    {
        // Stored normalized because SmoothTrackEndpoints writes them straight into mesh normals.
        this.startNormal = startNormal.normalized;
        this.endNormal = endNormal.normalized;
    }

    private Vector4 GetTangent(Vector3 v)
    {
        return new Vector4(v.x, v.y, v.z, 0);
    }

    // STRAIGHT TRACK
    public void StartDefaultTrack(Vector3 p1, Vector3 p2, Vector3 p3, Vector3 p4, Color32 c1, Color32 c2, Color32 c3, Color32 c4, Vector2 uv1, Vector2 uv2, Vector2 uv3, Vector2 uv4, Vector2 uv21, Vector2 uv22, Vector2 uv23, Vector2 uv24)
    {

        vertices.Add(p1);
        vertices.Add(p2);
        vertices.Add(p3);
        vertices.Add(p4);

		colors.Add(c1);
        colors.Add(c2);
        colors.Add(c3);
        colors.Add(c4);

        uvs.Add(uv1);
        uvs.Add(uv2);
        uvs.Add(uv3);
        uvs.Add(uv4);

		uv2s.Add(uv21);
		uv2s.Add(uv22);
		uv2s.Add(uv23);
		uv2s.Add(uv24);

        // Store sidewall indexes
        sidewallConnectors.Add(vo);
        // The first and last vertex of the row, i.e. its two outer edges.
        sidewallConnectors.Add(vo + 3);

        // Increase vertex offset
        vo += 4;

        // Store offset
        trackEndOffset += 4;
    }

    /// <summary>
    /// Row of four joined to the previous row of four: vo-4..vo-1 is the old row and vo..vo+3 the
    /// new one. With vo = 4 the triangles are (1,0,4),(4,5,1),(2,1,5),(5,6,2),(3,2,6),(6,7,3),
    /// three quads across the strip.
    /// </summary>
    public void AddDefaultTrack(Vector3 p1, Vector3 p2, Vector3 p3, Vector3 p4, Color32 c1, Color32 c2, Color32 c3, Color32 c4, Vector2 uv1, Vector2 uv2, Vector2 uv3, Vector2 uv4, Vector2 uv21, Vector2 uv22, Vector2 uv23, Vector2 uv24)
    {

        vertices.Add(p1);
        vertices.Add(p2);
        vertices.Add(p3);
        vertices.Add(p4);

        colors.Add(c1);
        colors.Add(c2);
        colors.Add(c3);
        colors.Add(c4);

        uvs.Add(uv1);
        uvs.Add(uv2);
        uvs.Add(uv3);
        uvs.Add(uv4);

        uv2s.Add(uv21);
        uv2s.Add(uv22);
        uv2s.Add(uv23);
        uv2s.Add(uv24);

        // Draw triangles
        triangles.Add(vo - 3);
        triangles.Add(vo - 4);
        triangles.Add(vo);

        triangles.Add(vo);
        triangles.Add(vo + 1);
        triangles.Add(vo - 3);

        triangles.Add(vo - 2);
        triangles.Add(vo - 3);
        triangles.Add(vo + 1);

        triangles.Add(vo + 1);
        triangles.Add(vo + 2);
        triangles.Add(vo - 2);

        triangles.Add(vo - 1);
        triangles.Add(vo - 2);
        triangles.Add(vo + 2);

        triangles.Add(vo + 2);
        triangles.Add(vo + 3);
        triangles.Add(vo - 1);

        // Store sidewall indexes
        sidewallConnectors.Add(vo);
        sidewallConnectors.Add(vo + 3);

        // Increase vertex offset
        vo += 4;

		// Store offset
		trackEndOffset += 4;
    }

    // Tracks support a total of 5 vertices
    // allowing us to have a lot of shared segments
    public void StartSharedQuads4(Vector3 p1, Vector3 p2, Vector3 p3, Vector3 p4, Vector3 p5, Color32 c1, Color32 c2, Color32 c3, Color32 c4, Color32 c5, Vector2 uv1, Vector2 uv2, Vector2 uv3, Vector2 uv4, Vector2 uv5, Vector2 uv21, Vector2 uv22, Vector2 uv23, Vector2 uv24, Vector2 uv25)
    {

        vertices.Add(p1);
        vertices.Add(p2);
        vertices.Add(p3);
        vertices.Add(p4);
        vertices.Add(p5);

		colors.Add(c1);
		colors.Add(c2);
		colors.Add(c3);
		colors.Add(c4);
		colors.Add(c5);

        uvs.Add(uv1);
        uvs.Add(uv2);
        uvs.Add(uv3);
        uvs.Add(uv4);
        uvs.Add(uv5);

		uv2s.Add(uv21);
		uv2s.Add(uv22);
		uv2s.Add(uv23);
		uv2s.Add(uv24);
		uv2s.Add(uv25);

        // Store sidewall indexes
        sidewallConnectors.Add(vo);
        // The outer edges of a five-vertex row sit at vo and vo+4.
        sidewallConnectors.Add(vo + 4);

		// Enables the sidewall merge in SmoothSidewallTangents and MergeSidewallNormals.
		mergeSidewall = true;

		sidewallVertexOffset = vo;

        // Increase vertex offset
        vo += 5;

    }

    /// <summary>
    /// Must follow a five-vertex row. With vo = 5 the old row is 0..4, the new row is 5..9, and the
    /// eight triangles form four quads, e.g. (1,0,5),(5,6,1) for the first column.
    /// </summary>
    public void AddSharedQuads4(Vector3 p1, Vector3 p2, Vector3 p3, Vector3 p4, Vector3 p5, Color32 c1, Color32 c2, Color32 c3, Color32 c4, Color32 c5, Vector2 uv1, Vector2 uv2, Vector2 uv3, Vector2 uv4, Vector2 uv5, Vector2 uv21, Vector2 uv22, Vector2 uv23, Vector2 uv24, Vector2 uv25)
    {

        vertices.Add(p1);
        vertices.Add(p2);
        vertices.Add(p3);
        vertices.Add(p4);
        vertices.Add(p5);

		colors.Add(c1);
		colors.Add(c2);
		colors.Add(c3);
		colors.Add(c4);
		colors.Add(c5);

        uvs.Add(uv1);
        uvs.Add(uv2);
        uvs.Add(uv3);
        uvs.Add(uv4);
		uvs.Add(uv5);

        uv2s.Add(uv21);
        uv2s.Add(uv22);
        uv2s.Add(uv23);
        uv2s.Add(uv24);
        uv2s.Add(uv25);

        // Draw triangles
        triangles.Add(vo - 4);
        triangles.Add(vo - 5);
        triangles.Add(vo);

        triangles.Add(vo);
        triangles.Add(vo + 1);
        triangles.Add(vo - 4);

        triangles.Add(vo - 3);
        triangles.Add(vo - 4);
        triangles.Add(vo + 1);

        triangles.Add(vo + 1);
        triangles.Add(vo + 2);
        triangles.Add(vo - 3);

        triangles.Add(vo - 2);
        triangles.Add(vo - 3);
        triangles.Add(vo + 2);

        triangles.Add(vo + 2);
        triangles.Add(vo + 3);
        triangles.Add(vo - 2);

        triangles.Add(vo - 1);
        triangles.Add(vo - 2);
        triangles.Add(vo + 3);

		triangles.Add(vo + 3);
		triangles.Add(vo + 4);
		triangles.Add(vo - 1);

        // Store sidewall indexes
        sidewallConnectors.Add(vo);
        sidewallConnectors.Add(vo + 4);

        // Increase vertex offset
        vo += 5;

    }

    // SIDEWALL
    public void StartSidewallWall(Vector3 p1, Vector3 p2, Vector3 p3, Vector3 p4, Color32 c1, Color32 c2, Color32 c3, Color32 c4, Vector2 uv1, Vector2 uv2, Vector2 uv3, Vector2 uv4)
    {

        vertices.Add(p1);
        vertices.Add(p2);
        vertices.Add(p3);
        vertices.Add(p4);

		colors.Add(c1);
		colors.Add(c2);
		colors.Add(c3);
		colors.Add(c4);

        uvs.Add(uv1);
        uvs.Add(uv2);
        uvs.Add(uv3);
        uvs.Add(uv4);

        sidewallVertexOffset = vo;

        // Increase vertex offset
        vo += 4;
    }

    /// <summary>
    /// Only columns 0–1 and 2–3 get quads; the gap between vertices 1 and 2 stays open, so each
    /// four-vertex row builds two separate strips. With vo = 4: (1,0,4),(4,5,1),(3,2,6),(6,7,3).
    /// </summary>
    public void AddSidewallWall(Vector3 p1, Vector3 p2, Vector3 p3, Vector3 p4, Color32 c1, Color32 c2, Color32 c3, Color32 c4, Vector2 uv1, Vector2 uv2, Vector2 uv3, Vector2 uv4)
    {

        vertices.Add(p1);
        vertices.Add(p2);
        vertices.Add(p3);
        vertices.Add(p4);

        colors.Add(c1);
        colors.Add(c2);
        colors.Add(c3);
        colors.Add(c4);

        uvs.Add(uv1);
        uvs.Add(uv2);
        uvs.Add(uv3);
        uvs.Add(uv4);

        // Draw triangles
        triangles.Add(vo - 3);
        triangles.Add(vo - 4);
        triangles.Add(vo);

        triangles.Add(vo);
        triangles.Add(vo + 1);
        triangles.Add(vo - 3);

        triangles.Add(vo - 1);
        triangles.Add(vo - 2);
        triangles.Add(vo + 2);

        triangles.Add(vo + 2);
        triangles.Add(vo + 3);
        triangles.Add(vo - 1);

        vo += 4;
    }

	/// <summary>
	/// Same layout as StartSidewallWall, but it also writes uv2 and records the two inner vertices
	/// vo+1 and vo+2 as sidewall connectors.
	/// </summary>
	public void StartSidewallHill(Vector3 p1, Vector3 p2, Vector3 p3, Vector3 p4, Color32 c1, Color32 c2, Color32 c3, Color32 c4, Vector2 uv1, Vector2 uv2, Vector2 uv3, Vector2 uv4, Vector2 uv21, Vector2 uv22, Vector2 uv23, Vector2 uv24)
	{

		vertices.Add(p1);
		vertices.Add(p2);
		vertices.Add(p3);
		vertices.Add(p4);

		colors.Add(c1);
		colors.Add(c2);
		colors.Add(c3);
		colors.Add(c4);

		uvs.Add(uv1);
		uvs.Add(uv2);
		uvs.Add(uv3);
		uvs.Add(uv4);

		uv2s.Add(uv21);
		uv2s.Add(uv22);
		uv2s.Add(uv23);
		uv2s.Add(uv24);

		// Store sidewall indexes
        sidewallConnectors.Add(vo+1);
        sidewallConnectors.Add(vo+2);

		sidewallVertexOffset = vo;

		// Increase vertex offset
		vo += 4;

        mergeSidewall = true;

	}

    /// <summary>
    /// Same triangles as AddSidewallWall, leaving the gap between the inner vertices open, plus uv2
    /// and the inner connectors for the merge step.
    /// </summary>
    public void AddSidewallHill(Vector3 p1, Vector3 p2, Vector3 p3, Vector3 p4, Color32 c1, Color32 c2, Color32 c3, Color32 c4, Vector2 uv1, Vector2 uv2, Vector2 uv3, Vector2 uv4, Vector2 uv21, Vector2 uv22, Vector2 uv23, Vector2 uv24)
    {

        vertices.Add(p1);
        vertices.Add(p2);
        vertices.Add(p3);
        vertices.Add(p4);

        colors.Add(c1);
        colors.Add(c2);
        colors.Add(c3);
        colors.Add(c4);

        uvs.Add(uv1);
        uvs.Add(uv2);
        uvs.Add(uv3);
        uvs.Add(uv4);

        uv2s.Add(uv21);
        uv2s.Add(uv22);
        uv2s.Add(uv23);
        uv2s.Add(uv24);

        // Draw triangles
        triangles.Add(vo - 3);
        triangles.Add(vo - 4);
        triangles.Add(vo);

        triangles.Add(vo);
        triangles.Add(vo + 1);
        triangles.Add(vo - 3);

        triangles.Add(vo - 1);
        triangles.Add(vo - 2);
        triangles.Add(vo + 2);

        triangles.Add(vo + 2);
        triangles.Add(vo + 3);
        triangles.Add(vo - 1);

		// Store sidewall indexes
		sidewallConnectors.Add(vo+1);
		sidewallConnectors.Add(vo+2);

        vo += 4;
    }

    /// <summary>
    /// A standalone quad using only the four new vertices, not stitched to any earlier row.
    /// Clockwise gives (0,1,2),(2,3,0) relative to vo; the other order reverses both triangles.
    /// </summary>
    public void AddQuadNCT(Vector3 p1, Vector3 p2, Vector3 p3, Vector3 p4, Color32 c1, Color32 c2, Color32 c3, Color32 c4, Vector2 uv1, Vector2 uv2, Vector2 uv3, Vector2 uv4, TriangleOrder order)
    {

        vertices.Add(p1);
        vertices.Add(p2);
        vertices.Add(p3);
        vertices.Add(p4);

        colors.Add(c1);
        colors.Add(c2);
        colors.Add(c3);
        colors.Add(c4);

        uvs.Add(uv1);
        uvs.Add(uv2);
        uvs.Add(uv3);
        uvs.Add(uv4);

        if (order == TriangleOrder.Clockwise)
        {
            triangles.Add(vo);
            triangles.Add(vo + 1);
            triangles.Add(vo + 2);

            triangles.Add(vo + 2);
            triangles.Add(vo + 3);
            triangles.Add(vo);
        }
        else
        {
            triangles.Add(vo + 2);
            triangles.Add(vo + 1);
            triangles.Add(vo);

            triangles.Add(vo);
            triangles.Add(vo + 3);
            triangles.Add(vo + 2);
        }

		// Each tangent is the direction of the edge leaving its vertex. The fourth vertex reuses
		// p4-p3 because there is no following edge; w is 0.
		tangents.Add(GetTangent((p2 - p1).normalized));
		tangents.Add(GetTangent((p3 - p2).normalized));
		tangents.Add(GetTangent((p4 - p3).normalized));
		tangents.Add(GetTangent((p4 - p3).normalized));

        vo += 4;
    }

    public enum TriangleOrder { Clockwise, Counterclockwise };

    /// <summary>
    /// Two-vertex rows: each AddSharedQuads1 adds one quad, e.g. with vo = 2 the triangles are
    /// (1,0,2),(2,3,1).
    /// </summary>
    public void StartSharedQuads1(Vector3 p1, Vector3 p2, Color32 c1, Color32 c2, Vector2 uv1, Vector2 uv2, Vector2 uv21, Vector2 uv22)
    {

        vertices.Add(p1);
        vertices.Add(p2);

		colors.Add(c1);
		colors.Add(c2);

        uvs.Add(uv1);
        uvs.Add(uv2);
        uv2s.Add(uv21);
        uv2s.Add(uv22);

		sidewallVertexOffset = vo;

		// Increase vertex offset
		vo += 2;
    }

    public void AddSharedQuads1(Vector3 p1, Vector3 p2, Color32 c1, Color32 c2, Vector2 uv1, Vector2 uv2, Vector2 uv21, Vector2 uv22)
    {

        vertices.Add(p1);
        vertices.Add(p2);

        colors.Add(c1);
        colors.Add(c2);

        uvs.Add(uv1);
        uvs.Add(uv2);
        uv2s.Add(uv21);
        uv2s.Add(uv22);

        // Draw triangles
        triangles.Add(vo - 1);
        triangles.Add(vo - 2);
        triangles.Add(vo);

        triangles.Add(vo);
        triangles.Add(vo + 1);
        triangles.Add(vo - 1);

        vo += 2;
    }

    /// <summary>
    /// Starts a row of any width; every later AddEndless must pass arrays of this same length,
    /// because the stitching looks back exactly p.Length vertices.
    /// </summary>
    public void StartEndless(Vector3[] p, Color32[] c, Vector2[] uv)
    {
        vertices.AddRange(p);
        colors.AddRange(c);
        uvs.AddRange(uv);

        sidewallVertexOffset = vo;

        vo += p.Length;

        mergeSidewall = true;
    }

    public void AddEndless(Vector3[] p, Color32[] c, Vector2[] uv)
    {
        vertices.AddRange(p);
        colors.AddRange(c);
        uvs.AddRange(uv);

        // One quad per adjacent pair. With length 3 and vo = 3: i=0 gives (1,0,3),(3,4,1) and i=1
        // gives (2,1,4),(4,5,2). An array of length 0 or 1 adds no triangles.
        for (int i = 0; i < p.Length - 1; i++)
        {

            triangles.Add(vo - p.Length + i + 1);
            triangles.Add(vo - p.Length + i);
            triangles.Add(vo + i);
            triangles.Add(vo + i);
            triangles.Add(vo + i + 1);
            triangles.Add(vo - p.Length + i + 1);

        }

        sidewallVertexOffset = vo;

        vo += p.Length;
    }


	// Undoes mesh.RecalculateNormals()
	// And sets normals to the way the track is connected.
    protected void SmoothTrackEndpoints()
    {
        // Modify the normals on the parts of the mesh that
        // connect to the other tracks, or else the connection
        // will be bent.
        Vector3[] normals = mesh.normals;

        // The first four vertices are the track's starting row, so this assumes a default track
        // row was added before anything else.
        normals[0] = startNormal;
        normals[1] = startNormal;
        normals[2] = startNormal;
        normals[3] = startNormal;

		// With a single row the end row would be the start row, so it is skipped; with three rows
		// trackEndOffset is 12 and indices 8..11 get endNormal.
		if (trackEndOffset > 4) {
			normals [trackEndOffset - 1] = endNormal;
			normals [trackEndOffset - 2] = endNormal;
			normals [trackEndOffset - 3] = endNormal;
			normals [trackEndOffset - 4] = endNormal;
		}

        // mesh.normals returns a copy, so the edited array must be assigned back to take effect.
        mesh.normals = normals;
    }

    protected void SmoothSidewallTangents()
    {

        // An odd count cannot be split into equal halves, so a warning is logged and nothing
        // changes.
        if (sidewallConnectors.Count % 2 != 0)
        {
            Debug.LogWarning("Missing sidewall vertices to merge: " + sidewallConnectors.Count);
        }
        else if (mergeSidewall)
        {
            // Connectors [a0,a1,a2,a3] pair a0 with a2 and a1 with a3; both vertices of a pair get
            // the normalized sum of their two tangents.
            for (int i = 0; i < sidewallConnectors.Count / 2; i++)
            {
                int i0 = sidewallConnectors[i];
                int i1 = sidewallConnectors[i + sidewallConnectors.Count / 2];

                // Indexes tangents by vertex number, so tangents must hold entries up to the
                // largest connector index.
                Vector4 a = tangents[i0];
                Vector4 b = tangents[i1];

                Vector4 n = (a + b).normalized;

                tangents[i0] = n;
                tangents[i1] = n;
            }
        }
    }

	// Undoes mesh.RecalculateNormals()
	// And sets normals to the way the track is connected.
	protected void MergeSidewallNormals()
	{

		// Same pairing and odd-count guard as SmoothSidewallTangents, applied to the normals from
		// RecalculateNormals. It does nothing unless a Start* call set mergeSidewall.
		if (sidewallConnectors.Count % 2 != 0)
		{
			Debug.LogWarning("Missing sidewall vertices to merge: " + sidewallConnectors.Count);
		}
		else if (mergeSidewall)
		{
			// Modify the normals on the parts of the mesh that
			// connect to the other tracks, or else the connection
			// will be bent.
			Vector3[] normals = mesh.normals;

			for (int i = 0; i < sidewallConnectors.Count / 2; i++)
			{
				int i0 = sidewallConnectors[i];
				int i1 = sidewallConnectors[i + sidewallConnectors.Count / 2];

				// Add them together then normalize, for a smooth transition
				// Between two faces.
				Vector3 n0 = normals[i0];
				Vector3 n1 = normals[i1];

				// Averaging gives the two vertices one shared normal, so the seam shades as one
				// surface. If the normals point in opposite directions the sum is near zero and
				// Vector3.Normalize returns zero.
				Vector3 n = Vector3.Normalize(n0 + n1);
				normals[i0] = n;
				normals[i1] = n;
			}

			mesh.normals = normals;
		}
	}


    /// <summary>
    /// Uses the mesh given to ReuseMesh if one is held, otherwise a new one. Pass ignore_uv2 as
    /// true when rows without uv2 were added, since the uv2 list would then be shorter than the
    /// vertex list.
    /// </summary>
    public Mesh GetMesh(bool ignore_uv2)
    {
        // Get Mesh
        if (mesh == null) mesh = new Mesh();

        // Construct
        mesh.vertices = vertices.ToArray();
        mesh.uv = uvs.ToArray();

		if (!ignore_uv2) mesh.uv2 = uv2s.ToArray();

        mesh.colors32 = colors.ToArray();
        mesh.triangles = triangles.ToArray();

        // Normals are recomputed from the triangles here; the smoothing helpers then replace some
        // of them.
        mesh.RecalculateNormals();
        mesh.RecalculateBounds();

        // Wipe data
        vertices.Clear();
        uvs.Clear();
		uv2s.Clear();
        colors.Clear();
        triangles.Clear();

        // Save ref
        Mesh tempMesh = mesh;

        // Wipe ref
        mesh = null;

        return tempMesh;
    }

    public bool IsEmpty()
    {
        return vertices.Count == 0;
    }

    public void Clear()
    {
        mesh = null;
    }
}

public class RandomGenerator
{

    /// <summary>
    /// Multiplier and modulus 2^31-1 of the Park–Miller minimal standard generator.
    /// </summary>
    const ulong A = 16807;
    const ulong M = 2147483647;

    ulong originalSeed;
    ulong seed;

    public void Init(int seed)
    {
        // Reset copies this back into seed, so the same Init value always replays the same
        // sequence.
        originalSeed = (ulong)seed;
        Reset();
    }

    ulong NextRandom()
    {
        // seed = A * seed % M
        seed = (A * seed) % M;
        return seed;
    }

    public void Reset()
    {
        seed = originalSeed;
    }

    /// <summary>
    /// Each read advances the sequence like valueInt does.
    /// </summary>
    public int randomSeed { get { return valueInt; } }

    /// <summary>
    /// Results lie in 0..M-1 after the first step and fit in a non-negative int.
    /// </summary>
    public int valueInt { get { return (int)NextRandom(); } }

    // Range [0, 1.0]
    public float value { get { return (float)(NextRandom() / 2147483647.0); } }

    public float Range(float min, float max)
    {
        // Linear interpolation: Range(2f, 4f) with value 0.25 gives 2.5.
        return min + value * (max - min);
    }

    public int Range(int min, int max)
    {
        // The fraction is truncated toward zero: Range(2, 5) with value 0.5 gives 2 + (int)1.5 =
        // 3. max is returned only when value rounds to 1.0.
        return min + (int)(value * (max - min));
    }
}

/// <summary>
/// A level's road plan, set up in the editor under the GroundManager, one per level (named
/// Level{n}, the name its preload file takes): the scenes it takes its roads from, in order.
/// </summary>
public class MapRandom : MonoBehaviour
{
    /// <summary>
    /// Filled in the Unity inspector; this class adds no behaviour of its own.
    /// </summary>
    public MapContentArr[] mapContentArrList;
}
