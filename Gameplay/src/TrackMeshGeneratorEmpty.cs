/*
 * Sets hasFloor to false and adds no geometry for its chunks.
 */
using UnityEngine;

public class TrackMeshGeneratorEmpty : TrackMeshGenerator {
	public TrackMeshGeneratorEmpty() : base (TrackMeshGeneratorType.Empty) {
		hasFloor = false;
	}

	protected override void GenerateMesh (MeshBuilder builder, TrackPoint[] trackPoints, TrackMaterial trackMaterial,  TrackChunk chunk) 
	{
	}
}
