using UnityEngine;

/// <summary>
/// Flies its object along the given points (position, and rotation as euler angles) over totalTime
/// seconds while EnableInterpolation is on.
/// </summary>
public class InterpolateCameraScript : MonoBehaviour
{
	public Vector3[] pointsToFollowForPosition;
	public Vector3[] pointsToFollowForRotation;
	public float ElapsedTime;
	public float totalTime;
	public bool EnableInterpolation;

	void Update()
	{
		if (!EnableInterpolation) return;
		ElapsedTime += Time.deltaTime;
		float t = totalTime <= 0 ? 1 : Mathf.Clamp01(ElapsedTime / totalTime);
		if (pointsToFollowForPosition != null && pointsToFollowForPosition.Length > 0) {
			transform.position = along(pointsToFollowForPosition, t);
		}
		if (pointsToFollowForRotation != null && pointsToFollowForRotation.Length > 0) {
			transform.rotation = Quaternion.Euler(along(pointsToFollowForRotation, t));
		}
		if (t >= 1) EnableInterpolation = false;
	}

	private static Vector3 along(Vector3[] points, float t)
	{
		if (points.Length == 1) return points[0];
		float f = t * (points.Length - 1);
		int i = Mathf.Min(Mathf.FloorToInt(f), points.Length - 2);
		return Vector3.Lerp(points[i], points[i + 1], f - i);
	}
}
