/*
 * Sets the material to transparent grey, then fades its alpha toward one while the left button is
 * held.
 */
using UnityEngine;

public class TweenFader : MonoBehaviour {	
	
	void Start () {
		Color color = new Color(0.5F,0.5F,0.5F,0);
		renderer.material.SetColor("_Color", color);
	}
	
	void Update () {
		if (Input.GetMouseButton(0))
			iTween.FadeTo(gameObject,iTween.Hash("NamedColorValue","_Color", "a",1f, "time", 3f, "amount",1));
	}
}
