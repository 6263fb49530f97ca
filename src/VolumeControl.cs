/*
 * Implements a horizontal volume slider. While it is pressed by touch or mouse, Update follows the
 * pointer's x, clamped to MinimumX..MaximumX, and turns it into a 0 to 100 percent. It then
 * resizes the fill bar to match and raises OnVolumeChanged every frame. SetVolume places the knob
 * and the bar without raising the event.
 */
using UnityEngine;
using AssemblyCSharp;

public class VolumeControl : MonoBehaviour {
	
	public delegate void volumeChanged(VolumeControl sender);
	public event volumeChanged OnVolumeChanged;
	
		
	public bool mozog_e = false;
	public int percent = 0;
	
	public GameObject Objektum;
	public Camera cam;
	
	public float MinimumX;
	public float MaximumX;
	
	public ResizableObject resizable;
	
	
	// Use this for initialization
	void Start () 
	{
		mozog_e=false;
	}
	
	public void mouseuponoutside()
	{
		mozog_e=false;
	}
	
	#region On input started
	void OnTouchDown(TouchInfo t)
	{
		mozog_e = true;
	}
	
	void OnMouseDown()
	{
		mozog_e = true;
	}
	#endregion
	
	#region On input ended
	void OnTouchUp(TouchInfo t)
	{
		mozog_e = false;
	}
	
	void OnMouseUp()
	{
		mozog_e = false;
	}
	#endregion
	
	public void SetVolume(int volume)
	{
		percent = volume;
		// The percent is not clamped; percent 50 with MinimumX -2 and MaximumX 2 puts the knob at
		// x 0.
		float newX = MinimumX+(MaximumX-MinimumX)*percent/100;
		Objektum.transform.position = new Vector3(newX,Objektum.transform.position.y,Objektum.transform.position.z);
		resizable.width = resizable.maxWidth/100*percent;
	}
	
	// Update is called once per frame
	void Update ()
	{
		if(mozog_e)
		{
			Vector3 pos = cam.ScreenToWorldPoint(new Vector3(Input.mousePosition.x,Input.mousePosition.y,-17));
			
			float newX = pos.x;
			
			if(newX<MinimumX)
				newX = MinimumX;
			
			if(newX>MaximumX)
				newX = MaximumX;
			
			Objektum.transform.position = new Vector3(newX,Objektum.transform.position.y,Objektum.transform.position.z);
			
			// Example: x 1 in the range -2..2 gives 100*3/4 = 75.
			float newPercent = 100*((newX-MinimumX)/(MaximumX-MinimumX));
			percent = Mathf.RoundToInt(newPercent);
			
			resizable.width = resizable.maxWidth/100*percent;
			
			if(OnVolumeChanged != null)
				OnVolumeChanged(this);
		}
	}
}
