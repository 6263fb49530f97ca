/*
 * Runs the race-start intro: the player and enemy name labels move into place, a countdown runs,
 * start particles fire, and the names fade out and are destroyed. Start reads the selected race's
 * RaceInfo and attaches an interpolation script to each label's mesh, and the first Update places
 * the meshes and sets their paths. GUIInterface events drive the rest. startGame starts the
 * countdown set by setMyData, pause and continue freeze and resume it, and exit unsubscribes and
 * destroys this object.
 */
using UnityEngine;
using System.Collections.Generic;

public class StartController : MonoBehaviour {
	
	public List<Animation> raceStarter;
	
	public List<ParticleEmitter> raceStartSign;
	
	public TLabel player, enemy;
		
	private float countDownTime;
	private float nameMoveTime;
	private float delayToFadeNames;
	private bool startSigns;
	/// <summary>
	/// Set once the particles fire, so continueGame never restarts a finished countdown.
	/// </summary>
	private bool alreadystartSigned;
	private bool doInitializeMeshBuilder;
	private bool doItOnceNameGo;
	private bool doItOnceNameFade;
	
	private RaceInfo raceInfo;
	
	private InterpolateCameraScript interpolateplayer;
	private InterpolateCameraScript interpolateenemy;
	
	//GUIInterface
	private GUIInterface myInterface;
	
	
	#region specialFunctions
	
	private void Awake()
	{
		// GUIInterface must be on the same GameObject, and its events are unsubscribed again in
		// exit.
		myInterface = gameObject.GetComponent<GUIInterface>();
		
		myInterface.myStartGame += startGame;
		myInterface.myPauseGame += pauseGame;
		myInterface.myContinueGame += continueGame;
		myInterface.myExit += exit;
		
		myInterface.mySetStartGameData += setMyData;
	}
	
	private void Start ()
	{
		TournamentControl myTournamentControl = TournamentControl.getInstance();
		TournamentInfo data = myTournamentControl.Tournaments[myTournamentControl.SelectedTournament];
		raceInfo = data.Races[myTournamentControl.SelectedRace];
		
		
		player.MeshBuilderRenderId = "player";
		player.Text = raceInfo.StartPlayerName;
		player.FontType = raceInfo.StartPlayerNameType;
		player.forceRedrawImmediate();
		
		player.getMeshBuilderObject().AddComponent<InterpolateCameraScript>();
		
		interpolateplayer = player.getMeshBuilderObject().GetComponent<InterpolateCameraScript>();
		
		enemy.MeshBuilderRenderId = "enemy";
		enemy.Text = raceInfo.StartEnemyName;
		enemy.FontType = raceInfo.StartEnemyNameType;
		enemy.forceRedrawImmediate();
		
		enemy.getMeshBuilderObject().AddComponent<InterpolateCameraScript>();

		interpolateenemy = enemy.getMeshBuilderObject().GetComponent<InterpolateCameraScript>();
		
		// Placement waits for the first Update, which reads this flag.
		doInitializeMeshBuilder = true;
	}
	
	private void Update ()
	{
		if (startSigns) {
			countDownTime -= Time.deltaTime;
			if (raceStartSign != null && countDownTime <= 0.0) {
				doItOnceNameFade = true;
				
				foreach (ParticleEmitter i in raceStartSign) {
					i.Emit();
				}
				alreadystartSigned = true;
				startSigns = false;
			}
			
			// nameMoveTime only counts down while the countdown runs. Example: with
			// CameraOnStartIntarpolationTime 3, the names start interpolating once 1 second is
			// left, which is after 2 seconds of countdown. So the countdown must last at least
			// two-thirds of that time for the names to move.
			if (doItOnceNameGo) {
				nameMoveTime -= Time.deltaTime;
				if(nameMoveTime <= 0.0)
				{
					doItOnceNameGo = false;
				}
				// This block turns interpolation on again each frame until nameMoveTime reaches 0.
				if(nameMoveTime <= (raceInfo.CameraOnStartIntarpolationTime / 3f))
				{
					interpolateplayer.enabled = true;
					interpolateplayer.EnableInterpolation = true;
					
					interpolateenemy.enabled = true;
					interpolateenemy.EnableInterpolation = true;
				}
			}
		}
		
		if(doInitializeMeshBuilder)
		{
			player.getMeshBuilderObject().transform.parent = transform;
			player.getMeshBuilderObject().transform.position = raceInfo.StartPlayerNamePositionFrom;
			player.getMeshBuilderObject().transform.rotation = Quaternion.Euler(raceInfo.StartPlayerNameRotation);
			
			// Each label moves from its From position and rotation to its final one over its own
			// move time.
			interpolateplayer.pointsToFollowForPosition = new Vector3[] {raceInfo.StartPlayerNamePositionFrom, raceInfo.StartPlayerNamePosition};
			interpolateplayer.pointsToFollowForRotation = new Vector3[] {raceInfo.StartPlayerNameRotationFrom, raceInfo.StartPlayerNameRotation};
			interpolateplayer.ElapsedTime = 0f;
			interpolateplayer.totalTime = raceInfo.StartPlayerNameMoveTime;
			
			player.FontSize = 2.5f;
			
			player.forceRedraw();
			
			enemy.getMeshBuilderObject().transform.parent = transform;
			enemy.getMeshBuilderObject().transform.position = raceInfo.StartEnemyNamePositionFrom;
			enemy.getMeshBuilderObject().transform.rotation = Quaternion.Euler(raceInfo.StartEnemyNameRotation);
			
			interpolateenemy.pointsToFollowForPosition = new Vector3[] {raceInfo.StartEnemyNamePositionFrom, raceInfo.StartEnemyNamePosition};
			interpolateenemy.pointsToFollowForRotation = new Vector3[] {raceInfo.StartEnemyNameRotationFrom, raceInfo.StartEnemyNameRotation};
			interpolateenemy.ElapsedTime = 0f;
			interpolateenemy.totalTime = raceInfo.StartEnemyNameMoveTime;
			
			enemy.FontSize = 2.5f;
			
			enemy.forceRedraw();
			
			nameMoveTime = raceInfo.CameraOnStartIntarpolationTime;
			// Alpha lost per second. A fade time of 2 gives 0.5 per second, so full opacity
			// reaches 0 in 2 seconds.
			delayToFadeNames = 1.0f / raceInfo.StartNameFadeTime;
			doItOnceNameGo = true;

			
			doInitializeMeshBuilder = false;
		}
		
		if(doItOnceNameFade)
		{
			player.getMeshBuilderObject().transform.renderer.material.color -= new Color(0f, 0f, 0f, delayToFadeNames * Time.deltaTime);
			enemy.getMeshBuilderObject().transform.renderer.material.color -= new Color(0f, 0f, 0f, delayToFadeNames * Time.deltaTime);
			// Only the player label's alpha is checked, since both labels fade at the same rate.
			if(player.getMeshBuilderObject().transform.renderer.material.color.a <= 0.0)
			{
				Destroy(player.getMeshBuilderObject());
				Destroy(enemy.getMeshBuilderObject());
				// Cleared after Destroy so the destroyed meshes are not touched again.
				doItOnceNameFade = false;
			}
		}
		
	}
	#endregion
	#region accesssFunctions
	/// <summary>
	/// Places the starter and sets the countdown length in seconds. If this is never called, the
	/// countdown is 0 and the particles fire on the first frame after startGame.
	/// </summary>
	public void setMyData(Vector3 pos, float time)
	{
		gameObject.transform.position = pos;
		countDownTime = time;
	}
	#endregion
	#region GUIInterfaceAccesors
	public void startGame()
	{
		startSigns = true;
		if(raceStarter != null)
		{
			foreach(Animation i in raceStarter)
			{
				i.animation.Play();
			}
		}
	}
	public void pauseGame()
	{
		// Clearing startSigns freezes both the countdown and the name movement timer.
		startSigns = false;
		if(raceStarter != null)
		{
			foreach(Animation i in raceStarter)
			{
				foreach(AnimationState j in i)
				{
					// Speed 0 holds each animation state at its current frame, and continueGame
					// restores speed 1.
					j.speed = 0f;
				}
			}
		}
	}
	public void continueGame()
	{
		if(!alreadystartSigned) startSigns = true;
		if(raceStarter != null)
		{
			foreach(Animation i in raceStarter)
			{
				foreach(AnimationState j in i)
				{
					j.speed = 1f;
				}
			}
		}
	}
	public void exit()
	{
		myInterface.myStartGame -= startGame;
		myInterface.myPauseGame -= pauseGame;
		myInterface.myContinueGame -= continueGame;
		myInterface.myExit -= exit;
		myInterface.mySetStartGameData -= setMyData;
		Destroy(gameObject);
	}
	#endregion
}
