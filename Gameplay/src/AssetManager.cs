using UnityEngine;

/// <summary>
/// Loads the game's road data.
/// </summary>
public class AssetManager : MonoBehaviour
{
    /// <summary>
    /// The road segment stored (as DataSerializer bytes) in Resources/Segments/{name}, or null when
    /// there is none.
    /// </summary>
    public static Segment LoadRoadSystemSegment(string name)
    {
        TextAsset asset = Resources.Load("Segments/" + name, typeof(TextAsset)) as TextAsset;
        if (asset == null)
            return null;
        return DataSerializer.Deserialize(asset.bytes, SegmentFactory.Instance) as Segment;
    }
}
