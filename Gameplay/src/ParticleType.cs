/// <summary>
/// Particle behaviour of an obstacle. Stored as int in ObstacleComponentFieldInfoData; no value is
/// named in the code, so the stored ints stand as they are.
/// </summary>
public enum ParticleType
{
}
