using UnityEngine;

/// <summary>
/// Also runs in edit mode, so ticking play previews the clip.
/// </summary>
[ExecuteInEditMode]
public class playanim : MonoBehaviour {
	
	public AnimationClip anim;
	public bool play;
	
	// Update is called once per frame
	void Update () {
		if (play)
		{
			animation.Play(anim.name);
			play = false;
		}
	}
}
