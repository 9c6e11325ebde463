// Stand-in for the Curved World shader package (VacuumShaders.CurvedWorld): the controller that hands
// the bend and bias of the curved world, and its pivot, to the shaders each frame as global values.
using UnityEngine;

namespace VacuumShaders.CurvedWorld
{
    public class CurvedWorld_Controller : MonoBehaviour
    {
        public Transform pivotPoint;

        public float _V_CW_Bend_X;
        public float _V_CW_Bend_Z;
        public float _V_CW_Bias_X;
        public float _V_CW_Bias_Z;

        void Update()
        {
            Shader.SetGlobalVector("_V_CW_Bend", new Vector4(_V_CW_Bend_X, 0, _V_CW_Bend_Z, 0));
            Shader.SetGlobalVector("_V_CW_Bias", new Vector4(_V_CW_Bias_X, 0, _V_CW_Bias_Z, 0));
            if (pivotPoint != null)
                Shader.SetGlobalVector("_V_CW_PivotPoint_Position", pivotPoint.position);
        }
    }
}
