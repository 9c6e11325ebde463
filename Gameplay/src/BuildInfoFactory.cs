/*
 * Uses the default serializable factory for BuildInfoData, adding no behaviour.
 */
using UnityEngine;

public class BuildInfoFactory : DefaultDataSerializableFactory<BuildInfoData>
{
   
}
