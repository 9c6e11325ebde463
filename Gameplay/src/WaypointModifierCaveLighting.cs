/*
 * Sets track and sidewall colours along a chunk's interpolated waypoints, using lightColor on
 * waypoints spaced more than lightsDistance of track apart and noLightColor on the rest.
 */
using UnityEngine;

public class WaypointModifierCaveLighting : WaypointModifier {
    [DataSerializable]
    public float lightsDistance = 20f;
    [DataSerializable]
    public Color32 lightColor = Color.white;
    [DataSerializable]
    public Color32 noLightColor = Color.gray;

    public WaypointModifierCaveLighting() : base(WaypointModifierType.CaveLighting) {

    }
    public override void Serialize(DataSerializer dataSerializer) {
        base.Serialize(dataSerializer);
        dataSerializer.Serialize("lightsDistance", ref lightsDistance);
        dataSerializer.Serialize("lightColor", ref lightColor);
        dataSerializer.Serialize("noLightColor", ref noLightColor);
	}

    protected override void Modify(TrackChunk chunk, TrackWaypoint[] waypoints) {
        if (waypoints.Length < 2)
            return;
        // Fewer than two waypoints leave every colour untouched. dist is the track distance from
        // waypoint 0 to waypoint i, kept by adding the next gap at the end of each pass. With gaps
        // of 8 and lightsDistance 20, waypoints 0, 3 (at 24) and 6 (at 48) are lit.
        float lastStep = 0;
        float dist = waypoints[1].trackDistanceAbsolute - waypoints[0].trackDistanceAbsolute;

        waypoints[0].sidewallColor = lightColor;
        waypoints[0].trackColor = lightColor;
        for (int i = 1; i < waypoints.Length; i++) {
            if (dist > lastStep + lightsDistance) {
                waypoints[i].sidewallColor = lightColor;
                waypoints[i].trackColor = lightColor;
                lastStep = dist;
                
            }
            else {
                waypoints[i].sidewallColor = noLightColor;
                waypoints[i].trackColor = noLightColor;
            }
            if (i + 1 < waypoints.Length)
                dist += waypoints[i + 1].trackDistanceAbsolute - waypoints[i].trackDistanceAbsolute;
        }
    }
}
