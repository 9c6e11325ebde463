/*
 * Draws a red editor gizmo grid on the XZ plane at the object's position while showGizmos is set,
 * centred across X and extending along positive Z.
 */
using UnityEngine;

public class SquareGridding : MonoBehaviour {

    public int row;
    public int column;
    public float size;
    public bool showGizmos;

    void OnDrawGizmos()
    {
        if (showGizmos)
        {
            Gizmos.color = Color.red;

            float colHalf = column * size;
            float rowHalf = row * size;

            for (int i = 0; i <= row; i++)
            {
                // With row 4 and size 1, this draws five lines at x = -2, -1, 0, 1, 2, each
                // running from z 0 to column*size.
                Vector3 pos = new Vector3(-rowHalf / 2 + size * i, 0, 0) + transform.position;
                Vector3 pos1 = new Vector3(-rowHalf / 2 + size * i, 0, colHalf) + transform.position;

                Gizmos.DrawLine(pos, pos1);
            }

            for (int i = 0; i <= column; i++)
            {
                // Crossing lines sit at z = size*i and span the same X range as the lines above.
                Vector3 pos = new Vector3(-rowHalf / 2, 0, size * i) + transform.position;
                Vector3 pos1 = new Vector3(rowHalf / 2, 0, size * i) + transform.position;

                Gizmos.DrawLine(pos, pos1);
            }
        }

    }


}
