/// <summary>
/// Kind of road surface; TrackMaterialFactory finds the TrackMaterial of each kind.
/// </summary>
public enum TrackMaterialType
{
    Default,
    River,
}
