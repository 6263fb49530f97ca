/*
 * Aligns this transform through TransformUtils along the chosen anchor. ExecuteInEditMode lets
 * Update run in the editor, so ticking doRefresh in the inspector performs one alignment and then
 * clears the flag.
 */
using UnityEngine;
using AssemblyCSharp;

[ExecuteInEditMode]
public class AnchorSetter : MonoBehaviour
{
	public enum Anchor {
		CenterVertical,
		CenterHorizontal
	}
	
	public Anchor anchor;
	
	public bool doRefresh;

	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (doRefresh) {
			Reposition();
			doRefresh = false;
		}
	}
	
	private void Reposition()
	{
		switch(anchor) {
		case Anchor.CenterHorizontal:
			TransformUtils.AlignTransform(transform, TransformUtils.Alignment.CenterHorizontal);
			break;
		case Anchor.CenterVertical:
			TransformUtils.AlignTransform(transform, TransformUtils.Alignment.CenterVertical);
			break;
		}
	}
	
}
