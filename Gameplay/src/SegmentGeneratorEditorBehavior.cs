/// <summary>
/// Level editor object holding one road segment (encoded in encodedData) whose chunks, obstacle and
/// build groups are mirrored as child objects.
/// </summary>
public class SegmentGeneratorEditorBehavior : DataSerializableBehavior
{
    public Segment segmentGenerator;

    public override IDataSerializableFactory GetFactory()
    {
        return SegmentFactory.Instance;
    }

    public override IDataSerializable GetDataSerializable()
    {
        return segmentGenerator;
    }

    public override void SetDataSerializable(IDataSerializable dataSerializable)
    {
        segmentGenerator = (Segment)dataSerializable;
    }
}
