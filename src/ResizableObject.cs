using UnityEngine;


/// <summary>
/// Scales a bar from a fixed left anchor so it grows to the right, keeping its left edge in place.
/// </summary>
public class ResizableObject : MonoBehaviour
{
	float _width = 0;
	public float maxWidth = .9934f;
	
	public float height = .06f;
	public float maxHeight = .06f;
	
	public Vector3 anchorPoint = Vector3.zero;
	
	public float scaleToPositionRatio = 10f;
	
	/// <summary>
	/// Setting the width repositions and rescales at once; the value cannot be read back.
	/// </summary>
	public float width
	{
		set
		{
			_width = value;
			resize();
		}
	}
	
	void Start()
	{
		// the anchor point will be the leftmost X position!
		float posY = anchorPoint.x + _width * scaleToPositionRatio / 2f;
		float posZ = anchorPoint.z - height * scaleToPositionRatio / 2f;
		// set the pos properties directly which doesn't renders an update
		transform.position = new Vector3(posY, anchorPoint.y, posZ);
		
		// call resize that won't cause an infinite updating loop
		Transform oldParent = transform.parent;
		// Scale is set while unparented so it applies in world terms, then the parent is restored.
		transform.parent = null;
		transform.localScale = new Vector3(_width, 1, height);
		transform.parent = oldParent;
	}
	
	void resize()
	{
		// the anchor point will be the leftmost X position!
		float posY = anchorPoint.x + _width * scaleToPositionRatio / 2f;
		float posZ = anchorPoint.z - height * scaleToPositionRatio / 2f;
		// set the pos properties directly which doesn't renders an update
		transform.position = new Vector3(posY, anchorPoint.y, posZ);
		
		// call resize that won't cause an infinite updating loop
		Transform oldParent = transform.parent;
		transform.parent = null;
		transform.localScale = new Vector3(_width, 1, height);
		transform.parent = oldParent;
	}
}
