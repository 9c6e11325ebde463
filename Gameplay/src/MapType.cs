/// <summary>
/// How a road's content is used: a fixed road with its decoration and obstacles, or a fixed road
/// that only carries pickups (nothing to preload for it).
/// </summary>
public enum MapType
{
    Fixed,
    Pickup_Fixed,
}
