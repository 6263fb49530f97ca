/*
 * Shows one picture plane at a time by toggling every Renderer under each plane. Start hides every
 * plane and then shows selectedIndex if it is in range.
 */
using UnityEngine;
using System.Collections.Generic;

public class GalleryBehaviour : MonoBehaviour
{
	private List<GameObject> planes;
	public GameObject[] initialplanes;

	public int selectedIndex;
	
	void Start()
	{
		planes = new List<GameObject>(initialplanes);
		
		foreach (GameObject p in planes) {
			SetPlaneVisibility(p, false);
		}
		
		if (0 <= selectedIndex && selectedIndex < planes.Count) {
			ShowPicture(selectedIndex);
		}
	}
	
	private void SetPlaneVisibility(GameObject p, bool visible)
	{
		Renderer[] c = p.GetComponentsInChildren<Renderer>();
		for (int i=0; i<c.Length; i++) {
			c[i].enabled = visible;
		}
	}
	
	public void ShowPicture(int i)
	{
		if (0 <= i && i < planes.Count) {
			// An out-of-range i is ignored. For example, showing 2 after 0 hides plane 0, shows
			// plane 2 and sets selectedIndex to 2.
			if (0 <= selectedIndex && selectedIndex < planes.Count) SetPlaneVisibility(planes[selectedIndex], false);
			SetPlaneVisibility(planes[i], true);
			selectedIndex = i;
		}
	}
}
