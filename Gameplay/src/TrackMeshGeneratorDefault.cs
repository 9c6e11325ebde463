/*
 * Builds a chunk's floor as rows of four cross-section vertices: left edge, left segment, right
 * segment and right edge. River materials also get a water mesh whose rows are split into pieces
 * at most RIVER_MESH_WIDTH wide. V scrolls by a fixed step per track point, and the static
 * lastUVoffset and lastUVsign carry where it stopped into the next chunk. A point is tinted red
 * when its step from the previous point is very short or turns sharply away from the chunk's
 * overall direction.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Linq;

/// <summary>
/// 默认轨道网格
/// </summary>
public class TrackMeshGeneratorDefault : TrackMeshGenerator {
	public TrackMeshGeneratorDefault() : base (TrackMeshGeneratorType.Default) {

	}
	/// <summary>
	/// Static, so every instance of this generator shares one scroll position: the V offset where
	/// the last generated chunk ended.
	/// </summary>
	private static float lastUVoffset = 0;
	private static float lastUVsign = 1;
	/// <summary>
	/// When set, river chunks send their four-vertex strip here instead of to the main builder.
	/// </summary>
	private MeshBuilder colliderMeshBuilder;

	public void SetColliderMeshCollider(MeshBuilder meshBuilder){
		colliderMeshBuilder = meshBuilder;
	}

    /// <summary>
    /// Restarts the scroll at offset 0 moving upward unless this chunk directly follows another
    /// chunk of the same generator type; consecutive default chunks keep the stored offset and
    /// direction.
    /// </summary>
    protected override void OnStartGeneratorType(TrackMeshGenerator lastTrackMeshGenerator, MeshBuilder builder, TrackPoint[] trackPoints, TrackMaterial trackMaterial, TrackChunk chunk) {
        if(lastTrackMeshGenerator == null || lastTrackMeshGenerator.type != this.type) {
            lastUVoffset = 0;
            lastUVsign = 1;
        }
	}

	protected override void GenerateMesh (MeshBuilder builder, TrackPoint[] trackPoints, TrackMaterial trackMaterial,  TrackChunk chunk) 
	{
		//是河道
		if(trackMaterial.type == TrackMaterialType.River){
			// The water mesh is built first, and the four-vertex strip below is still built for
			// rivers. Because GenerateMeshRiver updates lastUVoffset and lastUVsign, that strip
			// starts from where the water mesh's V offset ended.
			GenerateMeshRiver(builder, trackPoints, trackMaterial,  chunk);
		}

		//地板UV
		float uvFloorXStart = trackMaterial.FloorTextureRect.x/trackMaterial.TextureWidth;
		float uvFloorXEnd = (trackMaterial.FloorTextureRect.xMax - 1)/trackMaterial.TextureWidth;
        // V is flipped with 1 - y/height, so the rectangle is measured from the top of the
        // texture; y 0, yMax 257 and height 512 give V start 1 and V end 1 - 256/512 = 0.5.
        float uvFloorYStart = 1 - trackMaterial.FloorTextureRect.y / trackMaterial.TextureHeight;
        float uvFloorYEnd = 1 - (trackMaterial.FloorTextureRect.yMax - 1) / trackMaterial.TextureHeight;
        TrackPoint p0 = trackPoints[0];
		Color32 color = p0.trackColor;
		int count = trackPoints.Length;
		
		//动态计算uv的点!
		Vector3 leftSegment = p0.leftSegment;
		Vector3 rightSegment = p0.rightSegment;
		
		//这里计算了每插入一个点移动纹理多少距离
		int trackCount =Mathf.CeilToInt(trackMaterial.FloorTextureLen / trackMaterial.WAYPOINT_INTERPOLATION_RESOLUTION);
		//v-up
		float moveUVstep = 1f / (float)trackCount * lastUVsign;

		//将纹理线性插值颜色值
		float vColorStep = 1f / (float)(count - 1);


        // moveUVstep, set above as 1/ceil(FloorTextureLen / WAYPOINT_INTERPOLATION_RESOLUTION)
        // times lastUVsign, is the V advance per point: a texture length 10 at resolution 2 gives
        // a step of 0.2. The offset resumes from the previous chunk.
        float moveUVoffset = lastUVoffset;
		float vColor = 0;
		float uvV = Mathf.Lerp (uvFloorYStart, uvFloorYEnd, moveUVoffset);
		
		//分配mesh的UV坐标
		float distanceValue = Vector3.Distance(p0.left,leftSegment);
		float distanceValue2 = Vector3.Distance(leftSegment,rightSegment);
		float distanceValue3 = Vector3.Distance(p0.right,rightSegment);
		float totalDistanceValue = distanceValue + distanceValue2 + distanceValue3;

		// Inner U values split the U range in proportion to the cross-section lengths. With parts
		// 1, 4 and 1 long (total 6), the segment vertices sit 1/6 and 5/6 of the way from U start
		// to U end.
		float uvLeft = Mathf.Lerp (uvFloorXStart, uvFloorXEnd, distanceValue / totalDistanceValue);
		float uvLeftSegment = Mathf.Lerp (uvFloorXStart, uvFloorXEnd, 1f - distanceValue3 / totalDistanceValue);
		Vector2 uvP0Left = new Vector2 (uvFloorXStart, uvV);
		Vector2 uvP0Right = new Vector2 (uvFloorXEnd, uvV);
		Vector2 uvP0SegmentLeft = new Vector2 (uvLeft, uvV);
		Vector2 uvP0SegmentRight = new Vector2 (uvLeftSegment, uvV);


        // Ratio of the chunk's length to the last waypoint's full width; it multiplies V in the
        // second UV set, so length 60 and half width 5 give a factor of 6.
        float roadWidth = chunk.Length() / (chunk.LastWaypoint().halfWidth * 2f);
        // On the river path the first row goes to the collider builder with both UV sets equal;
        // otherwise the second set's V is scaled by roadWidth.
        if (trackMaterial.type == TrackMaterialType.River && colliderMeshBuilder != null) {
            colliderMeshBuilder.StartDefaultTrack(
                p0.left,
                leftSegment,
                rightSegment,
                p0.right,
                color,
                color,
                color,
                color,
                uvP0Left,
                uvP0SegmentLeft,
                uvP0SegmentRight,
                uvP0Right,
                uvP0Left,
                uvP0SegmentLeft,
                uvP0SegmentRight,
                uvP0Right
            );
        }
        else {
            builder.StartDefaultTrack(
                p0.left,
                leftSegment,
                rightSegment,
                p0.right,
                color,
                color,
                color,
                color,
                uvP0Left,
                uvP0SegmentLeft,
                uvP0SegmentRight,
                uvP0Right,
                new Vector2(uvP0Left.x, uvP0Left.y * roadWidth),
                new Vector2(uvP0SegmentLeft.x, uvP0SegmentLeft.y * roadWidth),
                new Vector2(uvP0SegmentRight.x, uvP0SegmentRight.y * roadWidth),
                new Vector2(uvP0Right.x, uvP0Right.y * roadWidth)
            );
        }
		//将纹理滚动线性插值
        //道路整体方向
        Vector3 roadSign = trackPoints[trackPoints.Length - 1].position - trackPoints[0].position;
        roadSign.y = 0;
        roadSign.Normalize();
        Vector2 roadDir = new Vector2(roadSign.x, roadSign.z);
        Vector2 lastUVLeft = new Vector2(uvFloorXStart, uvV);
		Vector2 lastUVRight = new Vector2 (uvFloorXEnd, uvV);
		Vector2 lastUVSegmentLeft = new Vector2 (uvLeft, uvV);
		Vector2 lastUVSegmentRight = new Vector2 (uvLeftSegment, uvV);

		//逐点生成新的UV并添加到mesh上
		for(int i = 1; i < count; i++)
		{
			p0 = trackPoints[i];
			color = p0.trackColor;

			// V ping-pongs between 0 and 1. At 0.99 or more it clamps to 1 and the step reverses,
			// and at 0.01 or less it clamps to 0 and reverses again; from 0 with step 0.2 it runs
			// 0.2, 0.4, 0.6, 0.8, 1, 0.8 and so on.
			moveUVoffset += moveUVstep;
            if (moveUVoffset >= 0.99f) {
				moveUVoffset = 1;
				moveUVstep = - moveUVstep;
			}
           else if (moveUVoffset <= 0.01f) {
                moveUVoffset = 0;
                moveUVstep = -moveUVstep;
			}
			vColor += vColorStep;
			
			if(vColor >= 0.99)
			{
				vColor = 1;
			}
			TrackPoint lastPoint = trackPoints[i-1];
			Vector2 pos = new Vector2(p0.position.x, p0.position.z);
			Vector2 lastPos = new Vector2(lastPoint.position.x, lastPoint.position.z);
			Vector2 curDir = (pos-lastPos).normalized;
			// Flags the point red when it lies under 0.5 units from the previous one in XZ, or its
			// heading differs from the chunk's start-to-end direction by more than 75 degrees.
			if((pos - lastPos).magnitude<0.5f || Vector2.Angle(curDir, roadDir) > 75f)        
				color = Color.red;

            uvV = Mathf.Lerp (uvFloorYStart, uvFloorYEnd, moveUVoffset);

            distanceValue = Vector3.Distance(p0.left, leftSegment);
			distanceValue2 = Vector3.Distance(leftSegment,rightSegment);
			distanceValue3 = Vector3.Distance(p0.right,rightSegment);
			totalDistanceValue = distanceValue + distanceValue2 + distanceValue3;
			uvLeft = Mathf.Lerp (uvFloorXStart, uvFloorXEnd, distanceValue / totalDistanceValue);
			uvLeftSegment = Mathf.Lerp (uvFloorXStart, uvFloorXEnd, 1f - distanceValue3 / totalDistanceValue);
			uvP0Left = new Vector2 (uvFloorXStart, uvV);
			uvP0Right = new Vector2 (uvFloorXEnd, uvV);
			uvP0SegmentLeft = new Vector2 (uvLeft, uvV);
			uvP0SegmentRight = new Vector2 (uvLeftSegment, uvV);
			
			// The second UV set's V follows vColor, which runs from 0 to 1 across the chunk in
			// steps of 1/(count-1), scaled by roadWidth; the first set follows the scrolling
			// offset instead.
			float vY = Mathf.Lerp (uvFloorYStart, uvFloorYEnd, vColor) * roadWidth;

			Vector2 newUVLeft = new Vector2(uvFloorXStart, vY);
			Vector2 newUVRight = new Vector2(uvFloorXEnd, vY);
			Vector2 newUVSegmentLeft = new Vector2(uvLeft, vY);
			Vector2 newUVSegmentRight = new Vector2(uvLeftSegment, vY);
			Vector2 lastUVLeftP0 = new Vector2(uvFloorXStart, vY);
			Vector2 lastUVRightP0 = new Vector2(uvFloorXEnd, vY);
			Vector2 lastUVSegmentLeftP0 = new Vector2(uvLeft, vY);
			Vector2 lastUVSegmentRightP0 = new Vector2(uvLeftSegment, vY);
			leftSegment = p0.leftSegment;
			rightSegment = p0.rightSegment;
            if (trackMaterial.type == TrackMaterialType.River && colliderMeshBuilder != null) {
                colliderMeshBuilder.AddDefaultTrack(
                    p0.left,
                    leftSegment,
                    rightSegment,
                    p0.right,
                    color,
                    color,
                    color,
                    color,
                    uvP0Left,
                    uvP0SegmentLeft,
                    uvP0SegmentRight,
                    uvP0Right,
                    lastUVLeftP0,
                    lastUVSegmentLeftP0,
                    lastUVSegmentRightP0,
                    lastUVRightP0
                );
            }
            else {
                builder.AddDefaultTrack(
                    p0.left,
                    leftSegment,
                    rightSegment,
                    p0.right,
                    color,
                    color,
                    color,
                    color,
                    uvP0Left,
                    uvP0SegmentLeft,
                    uvP0SegmentRight,
                    uvP0Right,
                    lastUVLeftP0,
                    lastUVSegmentLeftP0,
                    lastUVSegmentRightP0,
                    lastUVRightP0
                );
            }

            lastUVLeft = uvP0Left;
			lastUVRight = uvP0Right;
			lastUVSegmentLeft = uvP0SegmentLeft;
			lastUVSegmentRight = uvP0SegmentRight;
			lastUVLeftP0 = newUVLeft;
			lastUVRightP0 = newUVRight;
			lastUVSegmentLeftP0 = newUVSegmentLeft;
			lastUVSegmentRightP0 = newUVSegmentRight;
		}

		//记录结尾的uv坐标
		lastUVoffset = moveUVoffset;

        // Together with the offset stored just above, this lets the next chunk of this type
        // continue the scroll. Mathf.Sign returns 1 for a zero step.
        lastUVsign = Mathf.Sign(moveUVstep);
	}
   
	//河道生成
	void GenerateMeshRiver(MeshBuilder builder, TrackPoint[] trackPoints, TrackMaterial trackMaterial,  TrackChunk chunk) 
	{
		//水面UV
		float uvFloorYStart = 1;
		float uvFloorYEnd = 0;
		TrackPoint p0 = trackPoints[0];
		Color32 color = p0.trackColor;
		int count = trackPoints.Length;

		//动态计算uv的点!
		Vector3 leftSegment = p0.leftSegment;
		Vector3 rightSegment = p0.rightSegment;
	
		//这里计算了每插入一个点移动纹理多少距离
		int trackCount =Mathf.CeilToInt(trackMaterial.FloorTextureLen / trackMaterial.WAYPOINT_INTERPOLATION_RESOLUTION);
		//v-up
		float moveUVstep = 1f / (float)trackCount * lastUVsign;
		
		//记录起始UVoffset
		float moveUVoffset = lastUVoffset;
		// V is the raw scroll offset. Unlike the default strip it is never clamped or reversed
		// here, so it keeps growing by moveUVstep per point.
		float uvV = moveUVoffset;
		
		// Each point gets its own row of vertices, colours and UVs built by AddRiverAllUV;
		// maxCounts tracks, for each cross-section part, the largest vertex count any row needed.
		VerticesAttribute[] verticesAttrs = new VerticesAttribute[count];
		verticesAttrs[0] = new VerticesAttribute();
		AddRiverAllUV(p0, trackMaterial, color, uvV, verticesAttrs[0]);
		int[] maxCounts = new int[3];
		System.Array.Copy(verticesAttrs[0].counts, maxCounts, maxCounts.Length);
		Vector3 roadSign = trackPoints[trackPoints.Length - 1].position - trackPoints[0].position;
		roadSign.y = 0;
		roadSign.Normalize();
		Vector2 roadDir = new Vector2(roadSign.x, roadSign.z);
		for(int i = 1; i < count; i++)
		{
			p0 = trackPoints[i];
			color = p0.trackColor;
			moveUVoffset += moveUVstep;
			TrackPoint lastPoint = trackPoints[i-1];
			Vector2 pos = new Vector2(p0.position.x, p0.position.z);
			Vector2 lastPos = new Vector2(lastPoint.position.x, lastPoint.position.z);
			Vector2 curDir = (pos-lastPos).normalized;
			if((pos - lastPos).magnitude<0.5f || Vector2.Angle(curDir, roadDir) > 75f)        
				color = Color.red;
			//record value
			uvV = moveUVoffset;
			verticesAttrs[i] = new VerticesAttribute();
			AddRiverAllUV(p0, trackMaterial, color, uvV, verticesAttrs[i]);
			for(int j = 0; j < maxCounts.Length; j++){
				maxCounts[j] = Mathf.Max(maxCounts[j], verticesAttrs[i].counts[j]);
			}
		}

		//每一个点保持一样的数量顶点数
		for(int i = 0; i < verticesAttrs.Length; i++){
			// Pads every row so that part j has maxCounts[j] vertices, by inserting copies of the
			// part's first vertex and UV at its start. startIndex then moves by the padded size,
			// so it lands on the next part.
			int startIndex = 0;
			for(int j = 0; j < maxCounts.Length; j++){
				int diff = maxCounts[j] - verticesAttrs[i].counts[j];
				Vector3 v = verticesAttrs[i].vertices[startIndex];
				Vector3 u = (Vector3)verticesAttrs[i].uvs[startIndex];
				while(diff-- > 0){
					verticesAttrs[i].vertices.Insert(startIndex, v);
					verticesAttrs[i].colors.Insert(startIndex, color);
					verticesAttrs[i].uvs.Insert(startIndex, u);
				}
				startIndex += maxCounts[j];
			}
		}

		// Rows are reversed in place from right-to-left into left-to-right order. The first row
		// starts the endless strip and the rest extend it, all of equal length after padding.
		for(int i = 0; i < verticesAttrs.Length; i++){
			if(i == 0){
				builder.StartEndless(verticesAttrs[i].Reverse(verticesAttrs[i].vertices).ToArray(), verticesAttrs[i].Reverse(verticesAttrs[i].colors).ToArray(), verticesAttrs[i].Reverse(verticesAttrs[i].uvs).ToArray());
			}else{
				builder.AddEndless(verticesAttrs[i].Reverse(verticesAttrs[i].vertices).ToArray(), verticesAttrs[i].Reverse(verticesAttrs[i].colors).ToArray(), verticesAttrs[i].Reverse(verticesAttrs[i].uvs).ToArray());
			}
		}
		
		lastUVoffset = moveUVoffset;		
		lastUVsign = Mathf.Sign(moveUVstep);
	}

	/// <summary>
	/// Fills one row from right to left: first the right edge itself, then points spaced
	/// RIVER_MESH_WIDTH apart back along each part, each part ending exactly on its start point. U
	/// grows from 0 by each step's share of the total cross-section length. With width 1 and parts
	/// 2.5, 4 and 2.5 long, counts become 3, 4 and 3, then 4 for the right part after the edge
	/// vertex, giving 11 vertices.
	/// </summary>
	void AddRiverAllUV(TrackPoint trackPoint, TrackMaterial trackMaterial, Color32 trackColor, float uvY, VerticesAttribute verticesAttribute){
		float uvFloorXStart = 0;
		float uvFloorXEnd = 1;
		float[] distanceValues = new float[3];
		Vector3[] slashNormos = new Vector3[3]; 
		distanceValues[0] = Vector3.Distance(trackPoint.left, trackPoint.leftSegment);
		slashNormos[0] = (trackPoint.leftSegment - trackPoint.left).normalized;
		distanceValues[1] = Vector3.Distance(trackPoint.leftSegment, trackPoint.rightSegment);
		slashNormos[1] = (trackPoint.rightSegment - trackPoint.leftSegment).normalized;
		distanceValues[2] = Vector3.Distance(trackPoint.rightSegment,trackPoint.right);
		slashNormos[2] = (trackPoint.right - trackPoint.rightSegment).normalized;
		float totalDistanceValue = distanceValues[0] + distanceValues[1] + distanceValues[2];
		float curTotalDistanceValue = 0;
		for(int i = 2; i >= 0; i--){
			// counts is filled in reverse, so counts[0] is the right part and counts[2] the left;
			// a part shorter than one width still gets one vertex, and a zero-length part gets
			// none.
			verticesAttribute.counts[2 - i] = Mathf.CeilToInt(distanceValues[i] / trackMaterial.RIVER_MESH_WIDTH);
			Vector3 start;
			Vector3 rightCircleSlash;
			if(i == 0){
				start = trackPoint.left;
				rightCircleSlash = trackPoint.leftSegment;
			}else if(i == 1){
				start = trackPoint.leftSegment;
				rightCircleSlash = trackPoint.rightSegment;
			}else{
				start = trackPoint.rightSegment;
				rightCircleSlash = trackPoint.right;
				verticesAttribute.vertices.Add(rightCircleSlash);
				verticesAttribute.colors.Add(trackColor);
				verticesAttribute.uvs.Add(new Vector2(uvFloorXStart, uvY));      
			}
			for(int j = 0; j < verticesAttribute.counts[2 - i]; j++){
				Vector3 preRightCircleSlash = rightCircleSlash - slashNormos[i] * trackMaterial.RIVER_MESH_WIDTH;
				Vector3 real = j == verticesAttribute.counts[2 - i] - 1 ? start : preRightCircleSlash;
				curTotalDistanceValue += Vector3.Distance(real, rightCircleSlash) / totalDistanceValue;
				verticesAttribute.vertices.Add(real); 
				verticesAttribute.colors.Add(trackColor);      
				float cuUV = Mathf.Lerp (uvFloorXStart, uvFloorXEnd, curTotalDistanceValue);
				verticesAttribute.uvs.Add(new Vector2(cuUV, uvY));
				rightCircleSlash = real;
			}
		} 
		// Counts the extra right-edge vertex added before the loop, so counts matches the entries
		// in the lists.
		verticesAttribute.counts[0]++;
	}	
}

/// <summary>
/// Holds one river row's vertex, colour and UV lists, plus the vertex count of each of the three
/// cross-section parts. Reverse reverses a list in place and returns that same list, so calling it
/// changes the row's own data.
/// </summary>
public class VerticesAttribute{
	public List<T> Reverse<T>(List<T> list){
		list.Reverse();
		return list;
	}	
    public List<Vector3> vertices = new List<Vector3>();
	public List<Color32> colors = new List<Color32>();
	public List<Vector2> uvs = new List<Vector2>();
    public int[] counts = new int[3];
}
