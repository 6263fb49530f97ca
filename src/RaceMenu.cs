/*
 * Registers the race menu with the MenuHandler at start. Initialize resets the card container
 * before calling Init, so the old cards and the banner handler are removed first, then refreshes
 * the footer.
 */
using UnityEngine;

public class RaceMenu : MonoBehaviour
{
	public Camera raceMenuCamera;
	
	public RaceCardContainer cardContainer;
	
	public Footer footer;
	
	private bool isFirstInit = true;
	private MenuHandler menuHandler;

	void Start()
	{
		menuHandler = MenuHandler.GetInstance();
		
		menuHandler.raceMenuCamera = raceMenuCamera;
		
		menuHandler.raceMenu = this;
		
		menuHandler.CheckInScene(menuHandler.raceMenuSceneId, gameObject);
		
		raceMenuCamera.enabled = false;
	}

	public void Initialize()
	{
		Reset();
	
		cardContainer.Init();
		
		MenuHandler.Instance.footerProto.Refresh();
	}
	
	public void Reset()
	{
		cardContainer.Reset();
	}
}
