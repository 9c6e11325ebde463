/*
 * Builds the mesh strip for one road shoulder along a chunk's track points, with two vertices per
 * point: an inner edge shifted by offset and an outer edge pushed out by the shoulder's width and
 * slope angle. SetRoadShoulderAttribute must run first to pick the side, offset and texture slot
 * and to reset the shared texture phase. GenerateMesh starts the strip at the first point and adds
 * one segment per following point, writing two UV sets. The first walks back and forth across the
 * atlas rect, and the second spans the chunk scaled by its length. The walk's position and
 * direction live in static fields, so the next chunk continues where this one stopped.
 */
using UnityEngine;

public class RoadShoulderMeshGeneratorDefult : RoadShoulderMeshGenerator
{
    public RoadShoulderMeshGeneratorDefult() : base(RoadShoulderMeshGeneratorType.Default)
    {
       
    }
    /// <summary>
    /// 设置路肩属性
    /// </summary>
    public void SetRoadShoulderAttribute(bool isLeftShoulder, Vector2 offset, int index)
    {
        this.isLeftShoulder = isLeftShoulder;
        this.offset       = offset;
        textureIndex = index;
        lastUVoffset = 0f;
        lastUVsign = 1f;
    }

    /// <summary>
    /// Static, so every instance shares it; GenerateMesh writes it at the end so the following call
    /// keeps the same texture walk.
    /// </summary>
    private static float lastUVoffset = 0f;
    private static float lastUVsign = 1f;

    private bool isLeftShoulder;
    private Vector2 offset;
    private int textureIndex;
    protected override void GenerateMesh(MeshBuilder builder, TrackPoint[] trackPoints, TrackMaterial trackMaterial, TrackChunk chunk)
    {
        int num = trackPoints.Length;

        TrackPoint trackPoint = trackPoints[0];
        Color32 color = trackPoint.trackColor;

        //路肩贴图属性
        RoadShoulderTextureAttribute roadShoulderTextureAttribute = isLeftShoulder 
            ? trackMaterial.leftRoadShoulder[textureIndex] : trackMaterial.rightRoadShoulder[textureIndex];

        // U bounds come from the atlas rect in pixels; without flip, minU is the right edge and
        // maxU the left, e.g. x=0, xMax=65, width 256 gives minU 0.25 and maxU 0. xMax - 1 points
        // at the last pixel column, not past it.
        float minU = roadShoulderTextureAttribute.isFlipX
            ? roadShoulderTextureAttribute.textureRect.x / trackMaterial.TextureWidth
            : (roadShoulderTextureAttribute.textureRect.xMax - 1) / trackMaterial.TextureWidth;
        float maxU = roadShoulderTextureAttribute.isFlipX
            ? (roadShoulderTextureAttribute.textureRect.xMax - 1) / trackMaterial.TextureWidth
            : roadShoulderTextureAttribute.textureRect.x / trackMaterial.TextureWidth;
        // V is 1 minus pixel row over height, turning a top-down pixel row into a bottom-up
        // texture coordinate; isFlipY swaps which end is minV.
        float minV = roadShoulderTextureAttribute.isFlipY
            ? 1 - roadShoulderTextureAttribute.textureRect.y / trackMaterial.TextureHeight
            : 1 - (roadShoulderTextureAttribute.textureRect.yMax - 1) / trackMaterial.TextureHeight;
        float maxV = roadShoulderTextureAttribute.isFlipY
            ? 1 - (roadShoulderTextureAttribute.textureRect.yMax - 1) / trackMaterial.TextureHeight
            : 1 - roadShoulderTextureAttribute.textureRect.y / trackMaterial.TextureHeight;

        // Steps needed to cross the texture once: textureLen 10 with resolution 4 gives 3, so dU
        // is a third, carrying the stored direction sign.
        int chunks = Mathf.CeilToInt(roadShoulderTextureAttribute.textureLen / trackMaterial.WAYPOINT_INTERPOLATION_RESOLUTION);

        float dU = 1f / chunks * lastUVsign;
        // Step for the second V set, which runs from 0 to 1 once over the whole chunk; with a
        // single track point the loop never runs and this goes unused.
        float deltaInterpolation = 1f / (num - 1);
        float u = lastUVoffset;


        float v = 0;


        #region Quad 1 --- 左上四边形

        float y1 = Mathf.Lerp(maxV, minV, u);
        Vector2 uv1 = new Vector2(maxU, y1);
        Vector2 not2UV_0 = new Vector2(maxU, y1);
        Vector2 not3UV_0 = new Vector2(minU, y1);
        Vector2 not4UV_0 = new Vector2(minU, y1);

        float angle = roadShoulderTextureAttribute.angle;
        // Outer edge offset from width and slope angle: width 2 at 30 degrees gives about (1.73,
        // 1), the first part applied along the tangent and the second along the normal.
        Vector2 shoulderSlopVerticatlLength = roadShoulderTextureAttribute.shoulderWidth * new Vector3(Mathf.Cos((Mathf.Deg2Rad * angle)), Mathf.Sin((Mathf.Deg2Rad * angle)));
        // A chunk 40 long with width 2 gives 20, multiplying the second V set twentyfold.
        float uvyScale = chunk.LastWaypoint().trackDistanceAbsolute / (roadShoulderTextureAttribute.shoulderWidth * 2);//使用这个值来保证uv纵向不拉伸

        if (isLeftShoulder)
        {
            // Left shoulder: outer vertex first, moved against the tangent; the second UV set is
            // the first one's V times uvyScale.
            builder.StartSharedQuads1(trackPoint.left - trackPoint.tangent * (shoulderSlopVerticatlLength.x + offset.x) +trackPoint.normal*(offset.y + shoulderSlopVerticatlLength.y)
                                    , trackPoint.left - trackPoint.tangent * offset.x + trackPoint.normal * offset.y
                , color, color, uv1, not4UV_0, new Vector2(uv1.x, uv1.y * uvyScale), new Vector2(not4UV_0.x, not4UV_0.y * uvyScale));
        }
        else
        {
            // Right shoulder mirrors the left: offsets go along the tangent and the inner vertex
            // comes first.
            builder.StartSharedQuads1(trackPoint.right + trackPoint.tangent * offset.x + trackPoint.normal * offset.y
                                    , trackPoint.right + trackPoint.tangent * (shoulderSlopVerticatlLength.x + offset.x) + trackPoint.normal * (offset.y + shoulderSlopVerticatlLength.y)
                                    , color, color, not2UV_0, not4UV_0, new Vector2(not2UV_0.x, not2UV_0.y * uvyScale), new Vector2(not4UV_0.x, not4UV_0.y * uvyScale));
        }





        // Segment quads until the end is reached
        for (int i = 1; i < num; i++)
        {
            // When u passes 0.99 or drops to 0.01 it snaps to the end and reverses, e.g. steps of
            // 1/3 give 0, 0.33, 0.67, 1, 0.67, so the texture mirrors back instead of jumping.
            u += dU;
            if (u >= 0.99f)
            {
                u = 1.0f;
                dU = -dU;
            }
            else if (u <= 0.01f)
            {
                u = 0.0f;
                dU = -dU;
            }

            trackPoint = trackPoints[i];
            color = trackPoint.trackColor;

            float y = Mathf.Lerp(maxV, minV, u);
            uv1 = new Vector2(maxU, y);
            not2UV_0 = new Vector2(maxU, y);
            not3UV_0 = new Vector2(minU, y);
            not4UV_0 = new Vector2(minU, y);

            v += deltaInterpolation;
            // Clamped near the last point so float drift cannot push the final V past the range.
            if (v >= 0.99)
            {
                v = 1.0f;
            }

            trackPoint = trackPoints[i];
            color = trackPoint.trackColor;
            float v1 = Mathf.Lerp(maxV, minV, v) * uvyScale;
            Vector2 uv4 = new Vector2(maxU, v1);
            Vector2 uv3 = new Vector2(maxU, v1);
            Vector2 uv2 = new Vector2(minU, v1);
            Vector2 uv5 = new Vector2(minU, v1);
            if (isLeftShoulder)
            {
                builder.AddSharedQuads1(trackPoint.left - trackPoint.tangent * (shoulderSlopVerticatlLength.x + offset.x) + trackPoint.normal * (offset.y + shoulderSlopVerticatlLength.y)
                                        , trackPoint.left - trackPoint.tangent * offset.x + trackPoint.normal * offset.y
                                        , color, color, uv1, not4UV_0, uv4, uv5);
            }
            else
            {
                builder.AddSharedQuads1(trackPoint.right + trackPoint.tangent * offset.x + trackPoint.normal * offset.y
                                        , trackPoint.right + trackPoint.tangent * (shoulderSlopVerticatlLength.x + offset.x) + trackPoint.normal * (offset.y + shoulderSlopVerticatlLength.y)
                                        , color, color, not2UV_0, not4UV_0, uv3, uv2);
            }
        }




        #endregion




        // Saves phase and direction so the next chunk's call picks up the same walk.
        lastUVoffset = u;
        lastUVsign = Mathf.Sign(dU);
    }
}
