using UnityEngine;

/// <summary>
/// Factory for obstacle group records, using the default creation.
/// </summary>
public class ObstacleGroupFactory : DefaultDataSerializableFactory<ObstacleGroupData>
{
}
