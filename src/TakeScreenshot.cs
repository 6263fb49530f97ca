using UnityEngine;

public class TakeScreenshot : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        if (Input.GetKeyDown(KeyCode.F12))
            Application.CaptureScreenshot("Screenshot.png", 2);
    }      
}
