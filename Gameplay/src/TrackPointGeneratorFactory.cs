public class TrackPointGeneratorFactory
{
    static TrackPointGeneratorDefault defaultGenerator = new TrackPointGeneratorDefault();

    /// <summary>
    /// Shared instances; every type gets the default generator, the only one there is.
    /// </summary>
    public static TrackPointGenerator GetGenerator(TrackPointGeneratorType type)
    {
        return defaultGenerator;
    }
}
