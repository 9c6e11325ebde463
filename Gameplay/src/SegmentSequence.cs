/*
 * Hands out a fixed list of track chunks in order, each as a copy, and carries the segment's
 * obstacle and build plans. Init(seed) resets the cursor and draws the flip once, so every chunk
 * of one pass is mirrored or none is. The lookup helpers call Init(0) and walk the chunks again,
 * laying each one after the previous from the origin. They also interpolate the waypoints, so
 * calling them restarts any walk in progress.
 */
using UnityEngine;
using System;

/// <summary>
/// 定义赛道生成的序列方式，从左往右
/// </summary>
public class SegmentSequence : Segment
{
    [DataSerializable(factory = typeof(TrackChunkFactory), editorName = "路段")]
    public TrackChunk[] chunks;

    [DataSerializable(factory = typeof(ObstacleGroupFactory), editorName = "障碍方案")]
    public ObstacleGroupData[] obstacles;

    [DataSerializable(factory = typeof(BuildGroupFactory), editorName = "装饰方案")]
    public BuildGroupData[] builds;

    /// <summary>
    /// Only permits mirroring. The random value in SelectFlip is still drawn when this is false, so
    /// the random sequence advances the same way either way.
    /// </summary>
    public bool flippable;

    [DataSerializable(editorName = "使用引导线")]
    public bool useSpline;

    public SegmentSequence():base(SegmentType.Sequence)
    {
    }

    public override void Serialize(DataSerializer dataSerializer)
    {
        base.Serialize(dataSerializer);
        dataSerializer.Serialize<TrackChunk>("chunks", ref chunks, DefaultDataSerializableFactory<TrackChunk>.Instance);
        dataSerializer.Serialize<ObstacleGroupData>("obstacles", ref obstacles, DefaultDataSerializableFactory<ObstacleGroupData>.Instance);
        dataSerializer.Serialize<BuildGroupData>("builds", ref builds, DefaultDataSerializableFactory<BuildGroupData>.Instance);
        dataSerializer.Serialize("useSpline", ref useSpline);
    }

    /// <summary>
    /// chunkOffset indexes the next chunk in chunks, and chunkNumber counts chunks handed out this
    /// pass for debug info; here both move together from zero.
    /// </summary>
    private int chunkOffset;
    private int chunkNumber;
    private int currentItemSetNumber;

    private bool currentFlip;

    public override bool HasNextChunk()
    {
        return chunks!= null && chunkOffset < chunks.Length;
    }

    private bool SelectFlip()
    {
        // In the editor outside play mode no random value is drawn and the authored layout is
        // shown unmirrored.
        if (Application.isEditor && !Application.isPlaying)
            return false;

        // Roughly half of draws keep the layout; mirroring needs a draw above 0.5 and flippable.
        if (rnd.value <= 0.5f)
            return false;

        return flippable;
    }

    protected override void OnInit()
    {
        chunkOffset = 0;
        chunkNumber = 0;
        currentFlip = SelectFlip();

    }

    public override TrackChunk GetNextChunk()
    {
        // Cloning keeps Flip and layout off the authored chunk. Past the end this indexes out of
        // range, so check HasNextChunk first.
        TrackChunk chunk = chunks[chunkOffset].CloneConfiguration();
        chunkOffset ++;

        if (currentFlip)
            chunk.Flip();

        chunk.debugInfo.chunkNumber = chunkNumber;
        chunk.debugInfo.flipped = currentFlip;
        chunk.debugInfo.itemSetNumber = currentItemSetNumber;

        chunkNumber++;
        
        return chunk;
    }

    public override ObstacleGroupData[] GetObstacles()
    {
        return obstacles;
    }

    public override BuildGroupData[] GetBuilds()
    {
        return builds;
    }


    /// <summary>
    /// One straight chunk, with no obstacles, builds left null, and never mirrored.
    /// </summary>
    public static SegmentSequence GenerateStraightSegment(float len, TrackChunk chunkCopyLookFrom = null)
    {
        SegmentSequence segments = new SegmentSequence();

        TrackChunk chunk = TrackChunk.GetStraightChunk(len, chunkCopyLookFrom);

        segments.chunks = new TrackChunk[] { chunk };
        segments.obstacles = new ObstacleGroupData[0];
        segments.flippable = false;

        return segments;
    }

    /// <summary>
    /// Among chunks whose road contains the point, picks the one whose road waypoint is nearest by
    /// squared distance; strict less-than keeps the earlier chunk on ties. Example: inside chunk 1
    /// at 4 and chunk 2 at 1 gives chunk 2, number 2. None found, or a chunk with under two
    /// waypoints, gives null and -1.
    /// </summary>
    public TrackChunk FindClosestTrackChunk(Vector3 position,out int chunkNumber)
    {
        Init(0);

        TrackChunk curChunk = null;
        int i = 0;
        TrackChunkHitInfo chunkInfo = new TrackChunkHitInfo();
        TrackChunk closestChunk = null;
        int closestChunkNumber = -1;
        float closestDistance = 0;
        while (HasNextChunk())
        {
            TrackChunk chunk = GetNextChunk();
            if (!chunk.CanBeInitialized()) {
                chunkNumber = -1;
                return null;
            }

            // Placed after curChunk from the origin, so positions are in the segment's own space,
            // matching the point.
            chunk.InitPosition(curChunk, Vector3.zero, Quaternion.identity);

            chunk.Init(TrackMaterialFactory.Instance.GetMaterial(chunk.trackType).WAYPOINT_INTERPOLATION_RESOLUTION);
            if (chunk.IsPointInside(position, out chunkInfo))
            {
                float distance = (position - chunkInfo.waypoint.position).sqrMagnitude;
                if (closestChunk == null || distance < closestDistance)
                {
                    closestChunk = chunk;
                    closestChunkNumber = i;
                    closestDistance = distance;
                }
            }
            ++i;
            curChunk = chunk;
        }

        chunkNumber = closestChunkNumber;
        return closestChunk;
    }

    /// <summary>
    /// Returns the first chunk in order whose road box meets the bounds, not the nearest, with its
    /// index. A chunk with under two waypoints stops the walk with null, leaving chunkNumber at
    /// that chunk's index.
    /// </summary>
    public TrackChunk FindClosestTrackChunk(Bounds bounds,out int chunkNumber)
    {
        Init(0);

        TrackChunk curChunk = null;
        chunkNumber = 0;
        while (HasNextChunk())
        {
            TrackChunk chunk = GetNextChunk();
            if (!chunk.CanBeInitialized())
                return null;

            chunk.InitPosition(curChunk, Vector3.zero, Quaternion.identity);

            chunk.Init(TrackMaterialFactory.Instance.GetMaterial(chunk.trackType).WAYPOINT_INTERPOLATION_RESOLUTION);
            if (chunk.IntersectsBounds(bounds))
            {
                return chunk;
            }
            chunkNumber++;
            curChunk = chunk;
        }

        chunkNumber = -1;
        return null;
    }

    public TrackChunk GetTrackChunkByNumber(int chunkNumber)
    {
        return GetTrackChunkByNumber(chunkNumber, true);
    }

    /// <summary>
    /// Counts chunkNumber down while laying chunks out. Example: 2 lays out chunks 0 and 1 and
    /// returns chunk 2. The target is interpolated only when initWaypoints is set. A number past
    /// the end or negative walks to the end and gives null.
    /// </summary>
    public TrackChunk GetTrackChunkByNumber(int chunkNumber,bool initWaypoints)
    {
        Init(0);

        TrackChunk curChunk = null;
        while (HasNextChunk())
        {
            TrackChunk chunk = GetNextChunk();
            chunk.InitPosition(curChunk, Vector3.zero, Quaternion.identity);

            TrackMaterial material = TrackMaterialFactory.Instance.GetMaterial(chunk.trackType);

            if (chunkNumber == 0)
            {
                if (initWaypoints && !chunk.CanBeInitialized())
                    return null;

                if (initWaypoints)
                    chunk.Init(material.WAYPOINT_INTERPOLATION_RESOLUTION);
                return chunk;
            }
            else
            {
                if (!chunk.CanBeInitialized())
                    return null;

                chunk.Init(material.WAYPOINT_INTERPOLATION_RESOLUTION);
                chunkNumber--;
                curChunk = chunk;
            }
        }

        return null;
    }

    /// <summary>
    /// Compares against the authored array by reference, so a clone from GetNextChunk gives -1.
    /// </summary>
    public int GetFirstTrackChunkNumber(TrackChunk trackChunk)
    {
        return Array.IndexOf(chunks,trackChunk);
    }

    /// <summary>
    /// Chunk numbers run from 0 to this value minus one.
    /// </summary>
    public int GetMaxChunkNumber()
    {
        return chunks.Length;
    }
}
