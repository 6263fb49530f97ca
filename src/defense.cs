/*
 * Applies the in-game player's defense when the linked button is clicked; Update fetches the
 * player from RaceSettings until one is found.
 */
using UnityEngine;
using AssemblyCSharp.Game;
public class defense : MonoBehaviour {

    private Player player;
    public buttonHandler btn;

	// Use this for initialization
	void Start () {
        btn.OnClick += new buttonHandler.buttonEvent(btnPressed);
	}

    void Update() {
        if (player == null) {
            player = RaceSettings.getRaceSettingsInstance().Owner.IngamePlayer;
        }
    }
	
	private void btnPressed(buttonHandler sender){
        player.ApplyDefense();
    }
}
