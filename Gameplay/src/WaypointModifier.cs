/*
 * Base for per-chunk waypoint modifiers. Modify(chunk) passes the chunk's interpolated waypoints
 * to a virtual overload that does nothing here, and Serialize stores nothing; subclasses override
 * both and pass their type to the constructor.
 */
using UnityEngine;

/// <summary>
/// TrackWaypoint的修改器
/// </summary>
public class WaypointModifier : IDataSerializable {
    public WaypointModifierType type = WaypointModifierType.None;

    public WaypointModifier(WaypointModifierType type) {
        this.type = type;
    }
    public void Modify(TrackChunk chunk) {
        this.Modify(chunk, chunk.interpolatedWaypoints);
    }
    protected virtual void Modify(TrackChunk chunk, TrackWaypoint[] waypoints) {
        
    }


    #region IDataSerializable implementation

    public virtual void Serialize(DataSerializer dataSerializer) {

    }

    #endregion
}
