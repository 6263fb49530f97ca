/*
 * Opens a confirm dialog on the first frame and subscribes a handler that prints the chosen
 * result, with the used flag keeping it to one dialog.
 */
using UnityEngine;

public class testcnfwind : MonoBehaviour {
	
	private bool used;
	
	void Start () {
		print ("test object created");	
	}
	
	void Update () {
		if (!used)
		{
			ConfirmWindow cnfwind = new ConfirmWindow("hello world!");

			cnfwind.OnButtonClick += confirmWindowClosed;
			cnfwind.showConfirmDialog();
			used = true;
		print ("asasdasd");	
		}
	}
	
	private void confirmWindowClosed(ConfirmWindow sender,bool result)
	{		
		print(string.Format("the result is {0}", result));
	}
}
