/*
 * Each frame reads the mouse button or the first touch; a press starts a drag only while CanMove
 * is set and TouchHandler.CurrentCamera shares this object's root. World-space pointer deltas move
 * movableTransform's local position through step, which damps motion past the limits. On release a
 * SpringPosition pulls it back to the clamped point. movementChanged reports true on the first
 * moved frame and false when the movement settles.
 */
using System;
using UnityEngine;
using AssemblyCSharp;

/// <summary>
/// Drags movableTransform with the pointer on the enabled axes, within the local limits; beyond a
/// limit only the mitigation share of the drag applies, and a release springs back inside.
/// </summary>
public class DraggableSlider : MonoBehaviour
{
	public Transform movableTransform;
	public bool horizontalMovementEnabled = true;
	public bool verticalMovementEnabled = true;
	public bool CanMove = true;
	public Vector2 maximumPosition;
	public Vector2 minimumPosition;
	public Vector2 initialMaximumPosition;
	/// <summary>
	/// Share of a drag past a limit that still applies, per axis: 0 stops at the limit, 1 moves
	/// freely.
	/// </summary>
	public Vector3 mitigation;
	public SliderEndPositionMarker endPositionMarker = new SliderEndPositionMarker();

	public event Action<bool> movementChanged;

	private Vector2 initialMinimumPosition;
	private bool dragging;
	private bool moved;
	private Vector3 lastPointer;
	private Vector3 springTarget;
	private SpringPosition spring;
	private bool markersEnabled;

	void Start()
	{
		initialMaximumPosition = maximumPosition;
		initialMinimumPosition = minimumPosition;
	}

	void Update()
	{
		bool down = Input.GetMouseButton(0) || Input.touchCount > 0;
		Vector3 screen = Input.touchCount > 0 ? (Vector3)Input.GetTouch(0).position : Input.mousePosition;
		Camera cam = TouchHandler.CurrentCamera;
		if (down && !dragging && CanMove && movableTransform != null && cam != null && cam.transform.root == transform.root) {
			dragging = true;
			moved = false;
			spring = null;
			lastPointer = cam.ScreenToWorldPoint(screen);
		} else if (down && dragging) {
			Vector3 pointer = cam.ScreenToWorldPoint(screen);
			Vector3 delta = pointer - lastPointer;
			lastPointer = pointer;
			if (delta != Vector3.zero) {
				drag(delta);
			}
		} else if (!down && dragging) {
			dragging = false;
			Vector3 p = movableTransform.localPosition;
			// The release target is the position clamped into the limits; if it already lies
			// inside, the move ends at once with no spring.
			springTarget = new Vector3(clamp(p.x, 0), clamp(p.y, 1), p.z);
			if (springTarget != p) {
				spring = new SpringPosition();
			} else {
				endMove();
			}
		}
		if (spring != null && spring.SpringToPosition(movableTransform, springTarget, false)) {
			spring = null;
			endMove();
		}
		if (markersEnabled) HandlePositionMarkers();
	}

	private void drag(Vector3 delta)
	{
		if (!moved) {
			moved = true;
			if (movementChanged != null) movementChanged(true);
		}
		Vector3 p = movableTransform.localPosition;
		if (horizontalMovementEnabled) p.x = step(p.x, delta.x, 0, mitigation.x);
		if (verticalMovementEnabled) p.y = step(p.y, delta.y, 1, mitigation.y);
		movableTransform.localPosition = p;
	}

	/// <summary>
	/// Example with limits 0 and 10 and resistance 0.5: value 9 and delta 3 give next 12, inside
	/// 10, result 10 + 2 × 0.5 = 11.
	/// </summary>
	private float step(float value, float delta, int axis, float resistance)
	{
		float next = value + delta;
		float inside = clamp(next, axis);
		return inside == next ? next : inside + (next - inside) * resistance;
	}

	private float clamp(float value, int axis)
	{
		// Min and Max let the limit pair be given in either order, e.g. minimum 10 and maximum -5
		// still clamp to -5..10.
		float a = axis == 0 ? minimumPosition.x : minimumPosition.y;
		float b = axis == 0 ? maximumPosition.x : maximumPosition.y;
		return Mathf.Clamp(value, Mathf.Min(a, b), Mathf.Max(a, b));
	}

	private void endMove()
	{
		if (moved) {
			moved = false;
			if (movementChanged != null) movementChanged(false);
		}
	}

	/// <summary>
	/// Restores the limits saved in Start and drops any drag or spring, leaving movableTransform
	/// where it is.
	/// </summary>
	public void Reset()
	{
		maximumPosition = initialMaximumPosition;
		minimumPosition = initialMinimumPosition;
		dragging = false;
		spring = null;
		endMove();
	}

	public void EnablePositionMarkers(bool enable)
	{
		markersEnabled = enable;
		if (!enable) {
			if (endPositionMarker.ArrowLeft != null) endPositionMarker.ArrowLeft.SetActiveRecursively(false);
			if (endPositionMarker.ArrowRight != null) endPositionMarker.ArrowRight.SetActiveRecursively(false);
		}
	}

	/// <summary>Each arrow shows while the content can still move that way by more than EndPositionOffset.</summary>
	public void HandlePositionMarkers()
	{
		if (movableTransform == null) return;
		float x = movableTransform.localPosition.x;
		// Example: maximum.x 10 and offset 1 show the left arrow while x is below 9.
		if (endPositionMarker.ArrowLeft != null) endPositionMarker.ArrowLeft.SetActiveRecursively(x < maximumPosition.x - endPositionMarker.EndPositionOffset);
		if (endPositionMarker.ArrowRight != null) endPositionMarker.ArrowRight.SetActiveRecursively(x > minimumPosition.x + endPositionMarker.EndPositionOffset);
	}
}

[Serializable]
public class SliderEndPositionMarker
{
	public GameObject ArrowLeft;
	public GameObject ArrowRight;
	public float EndPositionOffset;
}
