/*
 * Base class for a source of track chunks. Init seeds the random generator from the map seed and
 * then calls OnInit, so subclasses can reset their state. Callers then loop on HasNextChunk and
 * GetNextChunk. The base versions hand out no chunk, obstacles or builds.
 */
using UnityEngine;

public class Segment :  IDataSerializable
{
    public SegmentType type;
    public float probability;

    public string id;

    protected RandomGenerator rnd = new RandomGenerator();


    public Segment(SegmentType type)
    {
        this.type = type;
    }

    /// <summary>
    /// 初始化随机数生成器
    /// </summary>
    /// <param name="randomSeed">地图的随机化种子</param>
    public void Init(int randomSeed)
    {
        // Seeding comes before OnInit, so a subclass that draws random values there gets the same
        // draws for the same map seed.
        rnd.Init(randomSeed);
        OnInit();
    }

    protected virtual void OnInit()
    {

    }

    public virtual bool HasNextChunk()
    {
        return true;
    }

    public virtual TrackChunk GetNextChunk()
    {
        return null;
    }

    public virtual ObstacleGroupData[] GetObstacles()
    {
        return null;
    }

    public virtual BuildGroupData[] GetBuilds()
    {
        return null;
    }

    public virtual void Serialize(DataSerializer dataSerializer)
    {
    }
}
