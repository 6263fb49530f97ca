/*
 * Rotates the object about the y axis at speed per second, also in the editor.
 */
using UnityEngine;

[ExecuteInEditMode]
public class rotateObject : MonoBehaviour
{
	public float speed = 0.86f;
	
	void Update()
	{
		transform.RotateAround(new Vector3(0,1,0), speed * Time.deltaTime);
	}
}
