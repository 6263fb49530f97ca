/*
 * Copies renderQueue onto the ParticleRenderer's material once in Start, so later changes to the
 * field are not applied.
 */
using UnityEngine;

[RequireComponent (typeof (ParticleRenderer))]
public class SetParticleRenderQueue : MonoBehaviour {
	public int renderQueue = 0;
	
	// Use this for initialization
	void Start () {
		ParticleRenderer particleRenderer = GetComponent<ParticleRenderer>();
		particleRenderer.material.renderQueue = renderQueue;
	}
}
