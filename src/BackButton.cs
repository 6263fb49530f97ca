/*
 * Calls MenuHandler.NavigateBack on a button click unless enableAutomaticNavigation is cleared.
 */
using UnityEngine;

public class BackButton : MonoBehaviour
{
	public bool enableAutomaticNavigation = true;
	
	private void OnButtonClicked(BaseThreeStateButton btn)
	{
		if (enableAutomaticNavigation) {
			MenuHandler.GetInstance().NavigateBack();
		}
	}
}
