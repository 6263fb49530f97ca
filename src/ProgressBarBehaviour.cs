using UnityEngine;

/// <summary>A bar filled to scale (0..1): the ResizableObject's width, or else the x scale.</summary>
public class ProgressBarBehaviour : MonoBehaviour
{
	public float scale;
	public bool refreshEnabled = true;
	public float maxWidth = 1;

	private float awakeX;

	void Awake()
	{
		awakeX = transform.localScale.x;
	}

	void Update()
	{
		if (!refreshEnabled) return;
		ResizableObject resizable = GetComponent<ResizableObject>();
		if (resizable != null) {
			resizable.width = maxWidth * Mathf.Clamp01(scale);
		} else {
			Vector3 s = transform.localScale;
			transform.localScale = new Vector3(awakeX * Mathf.Clamp01(scale), s.y, s.z);
		}
	}
}
