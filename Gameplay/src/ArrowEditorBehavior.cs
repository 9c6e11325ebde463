/*
 * Draws an editor marker: a magenta box three units wide, with a green box one unit along local
 * forward.
 */
using UnityEngine;

public class ArrowEditorBehavior : MonoBehaviour 
{
	void OnDrawGizmos()
	{
		Gizmos.matrix = transform.localToWorldMatrix;
		Gizmos.color = Color.magenta;
		Gizmos.DrawCube(Vector3.zero, new Vector3(3, 1, 1));
		Gizmos.color = Color.green;
		Gizmos.DrawCube(new Vector3(0,0,1), new Vector3(0.5f, 0.5f, 1));
	}

	void OnDrawGizmosSelected()
	{
		// Selected objects draw the same marker.
		OnDrawGizmos();
	}
}
