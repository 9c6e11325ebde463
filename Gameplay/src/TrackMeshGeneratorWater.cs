/*
 * Builds a flat water surface as two-vertex rows joined into quads, with U spread across the first
 * point's width and V scrolling per point like the default floor. The static lastUVoffset and
 * lastUVsign carry the scroll between consecutive water chunks, and OnStartGeneratorType resets
 * them otherwise. A chunk whose later points are all at least 1000 wide and share the first
 * point's colour collapses into one quad.
 */
using UnityEngine;

public class TrackMeshGeneratorWater : TrackMeshGenerator {
	public TrackMeshGeneratorWater() : base (TrackMeshGeneratorType.Water) {
		hasFloor = false;
	}

	private static float lastUVoffset = 0;
	private static float lastUVsign = 1;

	protected override void OnStartGeneratorType(TrackMeshGenerator lastTrackMeshGenerator, MeshBuilder builder, TrackPoint[] trackPoints, TrackMaterial trackMaterial,  TrackChunk chunk) {
		if(lastTrackMeshGenerator == null || lastTrackMeshGenerator.type != this.type) {
			lastUVoffset = 0;
			lastUVsign = 1;
		}
	}

	protected override void GenerateMesh (MeshBuilder builder, TrackPoint[] trackPoints, TrackMaterial trackMaterial,  TrackChunk chunk) 
	{
        // A non-water material logs an error and returns before any geometry or stored offset
        // changes.
        if ((trackMaterial is TrackMaterialWater) == false) {
            Debug.LogError("错误: 道路类型应设为Water类型!");
            return;
        }
        TrackMaterialWater trackMaterialWater = trackMaterial as TrackMaterialWater;
		
		TrackPoint p0 = trackPoints[0];
        float uvFloorXStart = 0;
        // U spans the first point's width in units of WaterTextureWidth: width 20 over texture
        // width 10 gives U from 0 to 2.
        float uvFloorXEnd = p0.width / trackMaterialWater.WaterTextureWidth;
		float uvFloorYStart = 0;
		float uvFloorYEnd = 1;
		Color32 color = p0.trackColor;
		int count = trackPoints.Length;
		
		//动态计算uv的点!
		//这里计算了每插入一个点移动纹理多少距离
		int trackCount =Mathf.CeilToInt(trackMaterialWater.WaterTextureLen / trackMaterial.WAYPOINT_INTERPOLATION_RESOLUTION);
		//v-up
		float moveUVstep = 1f / (float)trackCount * lastUVsign;

		//将纹理线性插值颜色值
		float vColorStep = 1f / (float)(count - 1);


		float moveUVoffset = lastUVoffset;
		float vColor = 0;
		float uvV = Mathf.Lerp (uvFloorYStart, uvFloorYEnd, moveUVoffset);

		//分配mesh的UV坐标
		Vector2 uvP0Left = new Vector2 (uvFloorXStart, uvV);
		Vector2 uvP0Right = new Vector2 (uvFloorXEnd, uvV);
		
		builder.StartSharedQuads1(p0.left, p0.right, color, color, uvP0Left, uvP0Right, uvP0Left, uvP0Right);

		// The single-quad shortcut needs every point after the first to be at least 1000 wide and
		// to match the first point's RGB; alpha is not compared.
		bool needBuildQuad = true;
		Color32 quadColor = trackPoints[0].trackColor;
		for (int i = 1; i < count; i++)
		{
			if(trackPoints[i].width < 1000 || trackPoints[i].trackColor.r != quadColor.r || trackPoints[i].trackColor.g != quadColor.g || trackPoints[i].trackColor.b != quadColor.b) {
				needBuildQuad = false;
				break;
			}
		}
		if(needBuildQuad) {
            p0 = trackPoints[trackPoints.Length - 1];
            // One quad from the first row to the last, with both rows using the first row's UVs
            // and colour; the scroll offset is not advanced, so the next chunk resumes from the
            // same value.
            builder.AddSharedQuads1(p0.left, p0.right, color, color, uvP0Left, uvP0Right, uvP0Left, uvP0Right);
        }
        else {
            //将纹理滚动线性插值
            for (int i = 1; i < count; i++) {
                p0 = trackPoints[i];
                color = p0.trackColor;

                moveUVoffset += moveUVstep;
                if (moveUVoffset >= 0.99f) {
                    moveUVoffset = 1;
                    moveUVstep = -moveUVstep;
                }
                else if (moveUVoffset <= 0.01f) {
                    moveUVoffset = 0;
                    moveUVstep = -moveUVstep;
                }
                vColor += vColorStep;

                if (vColor >= 0.99) {
                    vColor = 1;
                }

                uvV = Mathf.Lerp(uvFloorYStart, uvFloorYEnd, moveUVoffset);
                // The second UV set runs V from 0 to 1 across the chunk through vColor, without
                // the roadWidth scaling the default floor applies.
                float uvV2 = Mathf.Lerp(uvFloorYStart, uvFloorYEnd, vColor);

                uvP0Left = new Vector2(uvFloorXStart, uvV);
                uvP0Right = new Vector2(uvFloorXEnd, uvV);
                Vector2 uvP0LeftP0 = new Vector2(uvFloorXStart, uvV2);
                Vector2 uvP0RightP0 = new Vector2(uvFloorXEnd, uvV2);
                builder.AddSharedQuads1(p0.left, p0.right, color, color, uvP0Left, uvP0Right, uvP0LeftP0, uvP0RightP0);
            }
        }
		//记录结尾的uv坐标
		lastUVoffset = moveUVoffset;
		//记录uv方向
		lastUVsign = Mathf.Sign(moveUVstep);
	}
}
