/*
 * Uses the default serializable factory for BuildGroupData, adding no behaviour.
 */
using UnityEngine;

public class BuildGroupFactory : DefaultDataSerializableFactory<BuildGroupData>
{

}
