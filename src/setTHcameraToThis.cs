/*
 * Registers this object's camera as the one TouchHandler uses, once at start.
 */
using UnityEngine;

[RequireComponent (typeof(Camera))]
public class setTHcameraToThis : MonoBehaviour {

	void Start () {
		TouchHandler.CurrentCamera = GetComponent<Camera>();
	}
}
