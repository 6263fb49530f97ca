/*
 * Shows and spins a spinner. StartIndication enables every renderer on the object and its children
 * and turns it one full turn per second about z until StopIndication hides it.
 */
using UnityEngine;

/// <summary>A spinner shown while a purchase is in progress.</summary>
public class ProgressIndicator : MonoBehaviour
{
	private bool spinning;

	public void StartIndication()
	{
		spinning = true;
		setVisible(true);
	}

	public void StopIndication()
	{
		spinning = false;
		setVisible(false);
	}

	private void setVisible(bool visible)
	{
		foreach (Renderer r in GetComponentsInChildren<Renderer>()) r.enabled = visible;
	}

	void Update()
	{
		if (spinning) transform.Rotate(new Vector3(0, 0, -360f * Time.deltaTime));
	}
}
