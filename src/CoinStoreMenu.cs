/*
 * On Start it registers with MenuHandler, turns its camera off and checks its root in under
 * coinStoreMenuSceneId. MenuHandler calls Activate whenever it shows the scene, which refreshes
 * the label from the saved coins.
 */
using UnityEngine;
using AssemblyCSharp.DBObj;

/// <summary>The coin store screen; it shows the balance when it opens.</summary>
public class CoinStoreMenu : MonoBehaviour
{
	public ProductBarContainer productBarContainer;

	[SerializeField]
	private Camera coinStoreCamera;
	[SerializeField]
	private TLabel coinLabel;

	void Start()
	{
		MenuHandler menuHandler = MenuHandler.GetInstance();
		menuHandler.coinStoreMenu = this;
		if (coinStoreCamera != null) coinStoreCamera.enabled = false;
		menuHandler.CheckInScene(menuHandler.coinStoreMenuSceneId, transform.root.gameObject);
	}

	public void Activate()
	{
		if (coinLabel == null) return;
		coinLabel.Text = CoinsDB.getInstance().load().ToString();
		coinLabel.forceRedraw();
	}
}
