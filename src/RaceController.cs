/*
 * Initialize must run first. It reads the selected race from TournamentControl, moves the human to
 * the field picked in the menu, builds a Player and Field per entry, the Map, the player views and
 * the reward views, and fades the screen in. startGame starts the countdown, and Update then ticks
 * every player and numbers the finishers in the order they cross. When the owner finishes, its
 * position and time are saved, the GUI is told the race ended, and experience is added to the
 * snail. paused freezes Update, and exit sets Exited, which stops it for good.
 */
using System.Collections.Generic;
using UnityEngine;
using AssemblyCSharp;
using AssemblyCSharp.DBObj;
using AssemblyCSharp.Game;

/// <summary>
/// Runs a race: builds the racers, the track and its rewards from the selected race, counts down,
/// lets the racers slide to the finish, and when the owner finishes ends the race, saves the result
/// and awards the experience.
/// </summary>
public class RaceController : MonoBehaviour
{
	/// <summary>
	/// Update branches on the phase; exit can set Exited from any phase.
	/// </summary>
	private enum Phase { Created, Initialized, CountingDown, Racing, OwnerFinished, AllFinished, Exited }

	private static RaceController instance;

	public bool PlayingBossCutScene;

	[SerializeField]
	private float countDownTime = 4;
	[SerializeField]
	private float trackScale = 1;
	[SerializeField]
	private CountDown countDown;
	[SerializeField]
	private ViewPlayerSkirmish[] playerViews;
	[SerializeField]
	private ViewRewardSkirmish rewardViewPrefab;
	[SerializeField]
	private BossCutScene bossCutScene;

	private Phase phase = Phase.Created;
	private bool paused;
	private float countDownLeft;
	private float raceTime;
	/// <summary>
	/// Counts the players that have finished so far, so the first finisher gets FinishOrder 1.
	/// </summary>
	private int finished;
	private RaceInfo info;
	private Player owner;
	private Snails snail;
	private List<Player> players = new List<Player>();
	private RewardHandler rewardHandler;

	public static RaceController getGlobalReference()
	{
		return instance;
	}

	void Awake()
	{
		instance = this;
	}

	public void Initialize()
	{
		TournamentControl tc = TournamentControl.getInstance();
		info = tc.Tournaments[tc.SelectedTournament].Races[tc.SelectedRace];

		// The copy lets the human's field be swapped without changing the tournament's stored
		// race.
		Dictionary<int, PlayerInfo> fields = new Dictionary<int, PlayerInfo>(info.Players);
		// Defaults to field 1 when no entry is human; with several human entries the last one
		// counted wins.
		int human = 1;
		foreach (KeyValuePair<int, PlayerInfo> p in info.Players) {
			if (p.Value.ControlledBy == PlayerControl.Human) human = p.Key;
		}
		InitGame2 init = GetComponent<InitGame2>();
		// Example: the race puts the human on field 1 and the menu chose field 3, so entries 1 and
		// 3 swap and the human races on field 3.
		if (InitGame2.raceStartMode == RACE_START_MODE.FROM_MENU && init != null && init.fieldOfPlayerFromMenu != human && fields.ContainsKey(init.fieldOfPlayerFromMenu)) {
			PlayerInfo swap = fields[human];
			fields[human] = fields[init.fieldOfPlayerFromMenu];
			fields[init.fieldOfPlayerFromMenu] = swap;
			human = init.fieldOfPlayerFromMenu;
		}

		// A controller added at run time (createGuiTest) has no scene references: it finds the scene's own.
		if (countDown == null) countDown = FindObjectOfType<CountDown>();
		if (bossCutScene == null) bossCutScene = FindObjectOfType<BossCutScene>();
		if (playerViews == null || playerViews.Length == 0) {
			List<ViewPlayerSkirmish> found = new List<ViewPlayerSkirmish>();
			GameObject viewObject;
			while ((viewObject = GameObject.Find("ViewPlayer" + (found.Count + 1))) != null) found.Add(viewObject.GetComponent<ViewPlayerSkirmish>());
			playerViews = found.ToArray();
		}

		MenuPlayer menuPlayer = MenuPlayer.getMenuPlayerInstance();
		snail = menuPlayer != null ? menuPlayer.CurrentSnail : Snails.loadCurrentSnail();
		float pumpMax = init != null ? init.pumpMaximumValue : 100;

		players = new List<Player>();
		List<Field> fieldList = new List<Field>();
		foreach (KeyValuePair<int, PlayerInfo> p in fields) {
			bool isHuman = p.Key == human;
			int strength = isHuman ? snail.SnailAttributes.Strength : p.Value.AiInfo.Strength;
			int speed = isHuman ? snail.SnailAttributes.Speed : p.Value.AiInfo.Speed;
			// Only the human gets the tier bonus, taken from part code 4 of the snail; AI players
			// use tier 0.
			int tier = isHuman ? snail.PartCodes[4] : 0;
			// Example: strength 10 at tier 2 gives (20 + 10) * 1.2 = 36; an AI with strength 1
			// gets 21.
			Player player = new Player(p.Key, new PlayerAttributes(speed), (20 + strength) * (1 + 0.1f * tier), info.FieldLength, pumpMax);
			players.Add(player);
			Field field = new Field();
			field.MyPlayer = player;
			fieldList.Add(field);
			if (isHuman) owner = player;
		}
		PlayingBossCutScene = fields[human].AiInfo.IsBoss && bossCutScene != null;

		List<Reward> rewards = new List<Reward>();
		foreach (KeyValuePair<RewardsOnField, float> r in info.OnField) {
			rewards.Add(new Reward(r.Key, r.Value));
		}
		// The Map instance is not stored; only its construction is used here.
		new Map(fieldList, rewards);

		RaceSettings.getRaceSettingsInstance().Owner.SnailObject = snail;
		RaceSettings.getRaceSettingsInstance().Owner.IngamePlayer = owner;
		rewardHandler = new RewardHandler();

		if (playerViews != null) {
			for (int i = 0; i < playerViews.Length && i < players.Count; i++) {
				ViewPlayerSkirmish view = playerViews[i];
				// Views are matched by Id = i + 1, so ViewPlayerN shows field N; Find gives null
				// when no player has that Id.
				Player player = players.Find(p => p.Id == i + 1);
				view.Position = view.transform.position;
				view.Scale = trackScale;
				view.PlayerGlowOn = player == owner;
				view.PlayAnimation = true;
				view.Player = player;
			}
		}
		if (rewardViewPrefab != null) {
			foreach (Reward r in rewards) {
				ViewRewardSkirmish view = (ViewRewardSkirmish)Instantiate(rewardViewPrefab);
				view.transform.parent = transform.root;
				// Rewards are laid along z from this object, at their track position times
				// trackScale.
				view.transform.position = transform.position + new Vector3(0, 0, r.Position * trackScale);
				view.MyReward = r;
			}
		}

		// Resets the race state, so a repeated Initialize starts a fresh race.
		raceTime = 0;
		finished = 0;
		paused = false;
		ScreenFader.FadeTo(0, 1);
		phase = Phase.Initialized;
	}

	public void startGame()
	{
		// Calls made during the countdown or the race are ignored, so the countdown cannot be
		// restarted.
		if (phase != Phase.Initialized) {
			Debug.Log("RaceController: the race is not ready to start");
			return;
		}
		GUIInterface.SetStartGameDataAll(transform.position, countDownTime);
		GUIInterface.StartGameAll();
		if (countDown != null) countDown.startGame(countDownTime);
		countDownLeft = countDownTime;
		phase = Phase.CountingDown;
	}

	public void pauseGame()
	{
		// A second pause, or a pause before startGame or after all players finish, does nothing.
		if (paused || (phase != Phase.CountingDown && phase != Phase.Racing && phase != Phase.OwnerFinished)) return;
		paused = true;
		GUIInterface.PauseGameAll();
		if (countDown != null) countDown.pauseGame();
	}

	public void continueGame()
	{
		if (!paused) return;
		paused = false;
		GUIInterface.ContinueGameAll();
		if (countDown != null) countDown.continueGame();
	}

	public void exit()
	{
		GUIInterface.ExitAll();
		phase = Phase.Exited;
		MenuHandler menuHandler = MenuHandler.GetInstance();
		if (menuHandler != null && (menuHandler.LoadedScene == menuHandler.protoLevelSceneId || menuHandler.LoadedScene == menuHandler.tutorialSceneId)) {
			menuHandler.UnloadScenes(new int[] { menuHandler.LoadedScene });
			menuHandler.LoadScene(menuHandler.raceMenuSceneId);
		}
	}

	void Update()
	{
		// Players are ticked from Initialized on, but raceTime only counts from Racing.
		if (paused || phase == Phase.Created || phase == Phase.Exited) return;
		float dt = Time.deltaTime;
		if (phase == Phase.Initialized || phase == Phase.CountingDown) {
			foreach (Player p in players) p.Tick(dt);
			if (phase == Phase.CountingDown) {
				countDownLeft -= dt;
				// Example: with countDownTime 4, the race begins on the frame when the summed dt
				// reaches 4, and every player gets StartRacing.
				if (countDownLeft <= 0) {
					phase = Phase.Racing;
					foreach (Player p in players) p.StartRacing();
				}
			}
			return;
		}
		// Once every player has finished, nothing more is ticked or checked.
		if (phase == Phase.AllFinished) return;
		raceTime += dt;
		foreach (Player p in players) {
			// Comparing before and after Tick gives each player a FinishOrder exactly once;
			// players finishing on the same frame are numbered in list order.
			bool before = p.FinishedTheRace;
			p.Tick(dt);
			if (!before && p.FinishedTheRace) p.FinishOrder = ++finished;
		}
		rewardHandler.checkReward();
		// ownerFinished moves the phase off Racing, so it runs a single time.
		if (phase == Phase.Racing && owner.FinishedTheRace) ownerFinished();
		if (finished == players.Count) phase = Phase.AllFinished;
	}

	private void ownerFinished()
	{
		phase = Phase.OwnerFinished;
		owner.Statistics.setItem("race_position", owner.FinishOrder);
		owner.Statistics.setItem("race_time", raceTime);
		owner.Statistics.save();
		// The end point lies at the far end of the track: FieldLength * trackScale along z.
		GUIInterface.SetEndGameDataAll(transform.position + new Vector3(0, 0, info.FieldLength * trackScale));
		GUIInterface.EndGameAll();
		rewardHandler.saveGame();
		// Experience comes from the owner's finish order, its time in debuff and the race time,
		// and is then saved with the snail.
		snail.ExperiencePoints += ExperienceLevel_Calculator.GetAttributeParams(owner.FinishOrder, owner.timeInDebuff, raceTime);
		snail.SaveMeFull();
	}
}
