/*
 * Maps SegmentType values to Segment objects for the data serializer. GetSerializableType reads
 * the type stored on a segment. GetInstance builds an empty segment of that type, and GetTypes
 * lists the choices with their display labels. A type with no case gets a plain Segment of type
 * None.
 */
using System.Collections.Generic;
public class SegmentFactory : IDataSerializableFactory
{
    private static SegmentFactory factory = new SegmentFactory();

    public static SegmentFactory Instance
    {
        get
        {
            return factory;
        }
    }

    public static Segment GetGenerator(SegmentType type)
    {
        switch (type)
        {
            case SegmentType.Sequence:
                return new SegmentSequence();
        }
        return new Segment(SegmentType.None);
    }

    public int GetSerializableType(IDataSerializable data)
    {
        return (int)(data as Segment).type;
    }

    public IDataSerializable GetInstance(int type)
    {
        return GetGenerator((SegmentType)type);
    }

    public Dictionary<int, string> GetTypes()
    {
        Dictionary<int, string> types = new Dictionary<int, string>();
        types[(int)SegmentType.None] = "无";
        types[(int)SegmentType.Sequence] = "序列";
        return types;
    }
}
