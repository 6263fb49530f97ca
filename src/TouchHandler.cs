using System.Collections.Generic;
using UnityEngine;
using AssemblyCSharp;

/// <summary>
/// The touch input of a device: a touch that begins on an object sends it OnTouchDown; its end sends
/// OnTouchUp to the same object, or mouseuponoutside when it ended elsewhere. CurrentCamera is the
/// camera of the menu shown now. Mouse input stays with Unity's OnMouse messages.
/// </summary>
public class TouchHandler : MonoBehaviour
{
	public static Camera CurrentCamera;

	private readonly Dictionary<int, GameObject> pressed = new Dictionary<int, GameObject>();

	void Update()
	{
		if (CurrentCamera == null) return;
		foreach (Touch touch in Input.touches) {
			GameObject hit = null;
			RaycastHit info;
			if (Physics.Raycast(CurrentCamera.ScreenPointToRay(touch.position), out info)) {
				hit = info.collider.gameObject;
			}
			if (touch.phase == TouchPhase.Began) {
				if (hit != null) {
					pressed[touch.fingerId] = hit;
					hit.SendMessage("OnTouchDown", touch.ConvertToTouchInfo(), SendMessageOptions.DontRequireReceiver);
				}
			} else if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled) {
				GameObject down;
				if (!pressed.TryGetValue(touch.fingerId, out down)) continue;
				pressed.Remove(touch.fingerId);
				if (down == null) continue;
				if (hit == down) {
					down.SendMessage("OnTouchUp", touch.ConvertToTouchInfo(MouseUpPosition.Inside), SendMessageOptions.DontRequireReceiver);
				} else {
					down.SendMessage("mouseuponoutside", null, SendMessageOptions.DontRequireReceiver);
				}
			}
		}
	}
}
