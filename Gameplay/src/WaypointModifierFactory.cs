/*
 * Maps waypoint modifier type codes to objects for the data serializer through one shared static
 * instance. GetInstance turns a stored int into a new modifier, GetSerializableType reads the code
 * off an existing one, and GetTypes returns a new code-to-name map on each call. A code without
 * its own case yields a plain WaypointModifier of type None.
 */
using UnityEngine;
using System.Collections.Generic;

public class WaypointModifierFactory : IDataSerializableFactory {
    private static WaypointModifierFactory factory = new WaypointModifierFactory();
    public static WaypointModifierFactory Instance {
        get {
            return factory;
        }
    }
    public WaypointModifier GetGenerator(WaypointModifierType type) {
        switch (type) {
            case WaypointModifierType.CaveLighting: return new WaypointModifierCaveLighting();
        }
        return new WaypointModifier(WaypointModifierType.None);
    }

    #region IDataSerializableFactory implementation

    public int GetSerializableType(IDataSerializable data) {
        return (int)((WaypointModifier)data).type;

    }

    public IDataSerializable GetInstance(int type) {
        return this.GetGenerator((WaypointModifierType)type);
    }

    public Dictionary<int, string> GetTypes() {
        Dictionary<int, string> types = new Dictionary<int, string>();
        types[        (int)WaypointModifierType.None                  ] = "无";
        types[        (int)WaypointModifierType.CaveLighting          ] = "CaveLightning";
        return types;
    }

    #endregion
}
