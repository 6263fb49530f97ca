using UnityEngine;

public class CsigaRotate : MonoBehaviour {


	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Looks up "Point" by name every frame; this throws if no such object exists.
		transform.LookAt(GameObject.Find("Point").transform);
	}
}
