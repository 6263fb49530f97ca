/*
 * Draws a red gizmo line from bound's corner across its width, at z zero, while selected.
 */
using UnityEngine;

public class GizmoDrawer : MonoBehaviour {
	
	public Rect bound;
	
	void OnDrawGizmosSelected()
	{
	Gizmos.color = Color.red;
	Gizmos.DrawLine(new Vector3(bound.x,bound.y,0),new Vector3(bound.x+bound.width, bound.y,0));

	}
	
	void Update()
	{
	}
}
