/*
 * Uses the default serializable factory for BuildComponentInfoData, adding no behaviour.
 */
using UnityEngine;

public class BuildComponentFactory : DefaultDataSerializableFactory<BuildComponentInfoData>
{    
}
