/*
 * Drives an ISocialGame implementation from a button handler. The first click creates a
 * GameCenterManager, authenticates, and marks the button clicked on success. Later clicks depend
 * on achievementMode: they either report achievement progress and show the achievement UI, or
 * report a score and show the leaderboard. Start also creates a manager when running on iPhone.
 */
using System;
using UnityEngine;
using AssemblyCSharp;
using AssemblyCSharp.SocialGame;

public class GameCenterTest : MonoBehaviour
{
    public BaseThreeStateButton btnTest1;
    private ISocialGame socialGame;

    private bool isInit = true;
    public bool achievementMode = true;

    void Start() {
        if (Application.platform == RuntimePlatform.IPhonePlayer){
            this.socialGame = new GameCenterManager ();
        }
    }

    private void OnButtonClicked(BaseThreeStateButton btn){
        Debug.Log("sasa");
        if (isInit) {
            Debug.Log("Initiating GameCenterManager");
            socialGame = new GameCenterManager ();
            Debug.Log("Platform " + Application.platform);

            Debug.Log("Authetnicating user GameCenterManager");
            this.socialGame.AuthenticateUser ();
            // The result is read right after AuthenticateUser returns. isInit is cleared either
            // way, so later clicks do not retry a failed attempt.
            if (this.socialGame.IsUserAuthenticated) {
                btn.ButtonState = ButtonState.Clicked;
                Debug.Log("Authentication success");
            } else {
                Debug.Log("Authentication failed");
            }   
            this.isInit = false;
        } else if (achievementMode) {
            Debug.Log("Ittvan");
            Debug.Log (socialGame.IsUserAuthenticated);
            this.socialGame.LoadAchievementDescriptions ();
            Debug.Log ("Achievements count :" + this.socialGame.AchievementDescriptions.Length);
            this.socialGame.ReportAchievementProgress ("Tour1_complete", 100f);
            Debug.Log ("Progress updated");
            this.socialGame.ShowAchievementUI ();
        } else {
            
            this.socialGame.ReportScore (500, "Tour1_hiscore");
            this.socialGame.ShowLeaderBoardUI ();
        }
    }




}
