using UnityEngine;

public class GetGlobalPosition : MonoBehaviour {

    public bool activate;
    
	// Update is called once per frame
	void Update () {
        // Tick this in the inspector to print the world position once.
        if (this.activate)
        {
            print(transform.position);
            this.activate = false;
        }
	}
}
