using UnityEngine;

[RequireComponent (typeof (Renderer))]
public class SetMaterialRenderQueue : MonoBehaviour {
	/// <summary>
	/// Nothing in this class reads refresh or renderQueue.
	/// </summary>
	public bool refresh = false;
	public int renderQueue = 3000;
	
	
	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {
	}
}
