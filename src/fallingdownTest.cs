/*
 * OnPositioningInTable snaps the object to initPosser, then tweens it to a local target over half
 * a second.
 */
using UnityEngine;

public class FallingDownTest : MonoBehaviour {

	public GameObject initPosser;
	
	public iTween.EaseType easeType;
	
	
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	private void OnPositioningInTable(Vector3 target)
	{
		transform.position = initPosser.transform.position;
		iTween.MoveTo(gameObject, iTween.Hash("position", target, "time", 0.5f, "easeType",easeType,"islocal",true));
	}
}
