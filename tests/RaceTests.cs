/*
 * Builds a race level out of plain GameObjects and checks its behaviour by clicking objects and
 * advancing frames and seconds through EngineHost. Build wires each race component the controller
 * reaches by field, and a test either registers it as the level MenuHandler loads or calls it
 * directly. Reward collection and saving are also checked without any scene, through Map and
 * RewardHandler alone. RacesDB, CoinsDB, TournamentControl and RaceSettings are reached through
 * their singletons, so the expected totals rely on what those hold when a test begins.
 */
using System.Linq;
using AssemblyCSharp;
using AssemblyCSharp.DBObj;
using AssemblyCSharp.Game;
using UnityEngine;
using Xunit;

namespace Tests
{
	public class RaceTests : GameTest
	{
		/// <summary>
		/// Handles to the parts of one built race level, so a test can reach them after a level
		/// load has built the scene; boss stays null unless a cut scene was asked for.
		/// </summary>
		private class RaceScene
		{
			public InitGame2 init;
			public RaceController rc;
			public GameObject gui;
			public StartController intro;
			public EndController end;
			public CountDown countDown;
			public PumpButton pump;
			public ViewPlayerSkirmish[] views;
			public BossCutScene boss;
		}

		/// <summary>
		/// Makes one snail view at the given x with three named children. The Animation is passed
		/// to the GameObject constructor, so it exists before ViewPlayerSkirmish is added.
		/// </summary>
		private static ViewPlayerSkirmish View(GameObject parent, string name, float x)
		{
			GameObject go = new GameObject(name, typeof(Animation));
			go.transform.parent = parent.transform;
			go.transform.position = new Vector3(x, 0, 0);
			Scenes.Child<ParticleEmitter>(go, "snail_dust_01");
			Scenes.Child<MeshRenderer>(go, "playerglow_01");
			Scenes.Child<MeshRenderer>(go, "ingame_snail_ao");
			return go.AddComponent<ViewPlayerSkirmish>();
		}

		/// <summary>The race level: the race objects, the intro and end GUI, the countdown, the pump and two snails.</summary>
		private static RaceScene Build(bool withBossCutScene = false)
		{
			RaceScene s = new RaceScene();
			GameObject root = new GameObject("RaceScene");
			// The root stays inactive while fields are assigned, so no component's Awake runs
			// against unset references; activating it at the end starts every component at once.
			root.SetActive(false);
			Camera cam = Scenes.Camera(root, "raceCamera");
			cam.transform.position = new Vector3(0, 5, -10);

			GameObject race = new GameObject("race");
			race.transform.parent = root.transform;
			s.rc = race.AddComponent<RaceController>();
			s.gui = new GameObject("gui");
			s.gui.transform.parent = root.transform;
			s.gui.AddComponent<GUIInterface>();
			s.intro = s.gui.AddComponent<StartController>();
			s.intro.player = Scenes.Child<TLabel>(root, "playerName");
			s.intro.enemy = Scenes.Child<TLabel>(root, "enemyName");
			s.intro.raceStartSign = new System.Collections.Generic.List<ParticleEmitter> { Scenes.Child<ParticleEmitter>(root, "startSign") };
			s.end = s.gui.AddComponent<EndController>();
			Animation endAnimation = Scenes.Child<Animation>(root, "endAnimation");
			endAnimation.clip = new AnimationClip { name = "finish" };
			s.end.anims = new System.Collections.Generic.List<Animation> { endAnimation };
			s.end.particles = new System.Collections.Generic.List<ParticleEmitter> { Scenes.Child<ParticleEmitter>(root, "confetti") };

			s.countDown = Scenes.Child<CountDown>(root, "countDown", typeof(MeshRenderer));
			s.countDown.myCamera = cam;
			// Each countdown beat gets its own Material instance, so a test can tell which beat is
			// showing by reference identity, as the countdown test does with Assert.Same.
			s.countDown.countDown3 = new Material(Shader.Find("3"));
			s.countDown.countDown2 = new Material(Shader.Find("2"));
			s.countDown.countDown1 = new Material(Shader.Find("1"));
			s.countDown.countDownGo = new Material(Shader.Find("Go"));
			s.views = new[] { View(root, "left", -2), View(root, "right", 2) };

			// The reward prototype gets its glow child while inactive and is then handed to the
			// controller; the end test later looks for its "(Clone)" copy.
			GameObject reward = new GameObject("rewardPrototype", typeof(Animation));
			reward.SetActive(false);
			ViewRewardSkirmish rewardView = reward.AddComponent<ViewRewardSkirmish>();
			new GameObject("coinshell_glow").transform.parent = reward.transform;
			reward.SetActive(true);

			// These controller fields are set by reflection through Scenes.Set, which throws at
			// once if a field name is wrong.
			Scenes.Set(s.rc, "countDown", s.countDown);
			Scenes.Set(s.rc, "playerViews", s.views);
			Scenes.Set(s.rc, "rewardViewPrefab", rewardView);
			// Only the boss test passes true; otherwise bossCutScene is never set and s.boss stays
			// null.
			if (withBossCutScene) {
				GameObject bossObject = new GameObject("boss");
				bossObject.transform.parent = root.transform;
				RaceSkillButton touch = Scenes.Child<RaceSkillButton>(bossObject, "touch");
				s.boss = bossObject.AddComponent<BossCutScene>();
				s.boss.mytouch = touch;
				Scenes.Set(s.rc, "bossCutScene", s.boss);
			}
			// InitGame2 is added after the controller's fields are set, on the same still-inactive
			// object, so it waits for activation too.
			s.init = race.AddComponent<InitGame2>();

			s.pump = Scenes.Child<PumpButton>(root, "pump");
			s.pump.initGame = s.init;
			s.pump.pumpMeter = Scenes.Child<ProgressBarBehaviour>(root, "pumpMeter");
			s.pump.moving = new GameObject("pumpHandle");
			s.pump.moving.transform.parent = s.pump.transform;
			root.SetActive(true);
			return s;
		}

		/// <summary>
		/// Starts the menu as Scenes.Start does and then adds the plugin objects; the platform is
		/// set before the logger is initialised, the same order the tuning shop test uses.
		/// </summary>
		private static MenuHandler Start()
		{
			MenuHandler mh = Scenes.Start();
			GameObject plugins = new GameObject("TapJoy");
			plugins.AddComponent<TapJoyManager>();
			plugins.AddComponent<TapJoyActionIDs>();
			EngineHost.SetPlatform(RuntimePlatform.Android);
			plugins.AddComponent<FlurryLogger>().Initialize();
			return mh;
		}

		[Fact]
		public void ARaceFromTheMenuPumpsCountsDownRacesAndSavesTheWin()
		{
			MenuHandler mh = Start();
			// Race 1 of tournament 1 is marked tutorial-completed and saved before the load, and
			// the level registered under protoLevelSceneId must be the one LoadRace builds, or s
			// stays null.
			RacesDB.getInstance().Tournaments[1].Races[1] = new RaceInfo { IsTutorialCompleted = true };
			RacesDB.getInstance().save();
			RaceScene s = null;
			// The lambda assigns the captured s, so the scene built during the level load becomes
			// visible to the test.
			EngineHost.RegisterLevel(mh.protoLevelSceneId, () => s = Build());
			TournamentControl.getInstance().SelectedRace = 1;
			mh.LoadRace();
			Frames(2);

			Assert.True(s.init.RandomPlayerSet);
			Player human = RaceSettings.getRaceSettingsInstance().Owner.IngamePlayer;
			Assert.Equal(s.init.fieldOfPlayerFromMenu, human.Id);
			Assert.Same(human, GameObject.Find("ViewPlayer" + human.Id).GetComponent<ViewPlayerSkirmish>().Player);
			// Twelve clicks take PumpedValue to exactly 100, and two idle seconds later it must
			// have fallen below that again.
			for (int i = 0; i < 12; i++) Click(s.pump.gameObject);
			Assert.Equal(100, human.PumpedValue);
			Frames(10);
			Assert.True(s.pump.pumpMeter.scale > 0.1f);
			EngineHost.Run(2f);
			Assert.True(human.PumpedValue < 100);
			for (int i = 0; i < 12; i++) Click(s.pump.gameObject);
			// After 11.2 more seconds the snail must still be at position 0; only the next burst
			// of pumping moves it.
			EngineHost.Run(11.2f);
			Assert.Equal(0, human.Position);
			for (int i = 0; i < 12; i++) Click(s.pump.gameObject);
			EngineHost.Run(1f);
			Assert.True(human.Position > 0);
			Transform humanView = GameObject.Find("ViewPlayer" + human.Id).transform;
			EngineHost.Run(10f);
			Assert.True(humanView.position.z > 100);
			Assert.True(human.CurrentSpeed > 20);
			Assert.True(humanView.animation["run"].enabled);
			Assert.True(Map.getGlobalReference().Rewards.Count < 5);

			EngineHost.Run(40f);
			Assert.True(human.FinishedTheRace);
			Assert.Equal(1, human.GetRacePosition());
			Assert.True(s.end.particles[0].emit);
			RaceInfo saved = RacesDB.getInstance().load()[1].Races[1];
			Assert.True(saved.IsCompleted);
			// The saved time has to equal the player's own race_time statistic, so the record
			// comes from the live run.
			Assert.Equal(human.Statistics.getItem("race_time"), saved.RaceTime);
			Assert.Equal(3, saved.StarsAquired);
			Assert.Equal(2 + 50, CoinsDB.getInstance().CoinCount);
			Assert.Equal(2000, Snails.loadCurrentSnail().ExperiencePoints);
			Assert.Equal("lvl_1_end", FlurryAgent.Instance.Events.Last());
			EngineHost.Run(5f);
			Assert.True(humanView.animation["win"].enabled);
			// Ids here are 1 and 2, so 3 minus the human's id is the other snail's id: a human id
			// of 2 gives ViewPlayer1.
			Transform aiView = GameObject.Find("ViewPlayer" + (3 - human.Id)).transform;
			Assert.Contains(aiView.animation.Cast<AnimationState>(), a => a.name.StartsWith("lose") && a.enabled);
		}

		[Fact]
		public void TheIntroFliesTheNamesInFiresTheSignsAndFadesThem()
		{
			RaceScene s = Build();
			s.pump.mouseup();
			Frames(2);
			// A race started directly, not from the menu, pumps the human's snail too.
			for (int i = 0; i < 12; i++) Click(s.pump.gameObject);
			Frames(10);
			Assert.True(s.pump.pumpMeter.scale > 0.1f);
			GameObject playerName = s.intro.player.getMeshBuilderObject();
			Vector3 from = playerName.transform.position;
			Assert.Equal("You", s.intro.player.Text);
			Assert.Equal("Slimy", s.intro.enemy.Text);
			// Starting and then pausing for five seconds must leave the start sign without
			// particles; they only appear four seconds after continueGame, so the intro timing
			// stops while paused.
			s.rc.startGame();
			Frames(10);
			s.rc.pauseGame();
			EngineHost.Run(5f);
			Assert.Equal(0, s.intro.raceStartSign[0].particleCount);
			s.rc.continueGame();
			EngineHost.Run(4f);
			Assert.True(s.intro.raceStartSign[0].particleCount > 0);
			Assert.False(playerName.GetComponent<InterpolateCameraScript>().EnableInterpolation);
			Assert.True((playerName.transform.position - from).magnitude > 1);
			EngineHost.Run(2f);
			// Unity's overloaded == reports a destroyed object as null, which Assert.Null would
			// miss because it tests the reference; this checks the name object is destroyed two
			// seconds later.
			Assert.True(playerName == null);
		}

		[Fact]
		public void TheCountdownStampsEachBeatWithItsSoundAndHoldsWhilePaused()
		{
			RaceScene s = Build();
			Frames(1);
			s.countDown.startGame(4);
			System.Collections.Generic.HashSet<string> heard = new System.Collections.Generic.HashSet<string>();
			// Each call advances one frame and records the clip name of every AudioSource on the
			// repository object that is playing then; the set keeps each beat once, however many
			// frames it sounds.
			System.Action listen = () => {
				Frames(1);
				foreach (AudioSource a in AudioClipRepository.getInstance().GetComponents<AudioSource>()) if (a.isPlaying) heard.Add(a.clip.name);
			};
			for (int i = 0; i < 60; i++) listen();
			// Pausing drops the countdown object to layer 0, and over 150 paused frames neither
			// its position nor the set of heard clips may change.
			s.countDown.pauseGame();
			Assert.Equal(0, s.countDown.gameObject.layer);
			int before = heard.Count;
			Vector3 frozen = s.countDown.transform.position;
			for (int i = 0; i < 150; i++) listen();
			Assert.Equal(frozen, s.countDown.transform.position);
			Assert.Equal(before, heard.Count);
			// Continuing restores layer 8; the remaining frames must hear all four countdown clips
			// and leave the Go material on the renderer.
			s.countDown.continueGame();
			Assert.Equal(8, s.countDown.gameObject.layer);
			for (int i = 0; i < 250; i++) listen();
			Assert.Equal(new[] { "countDown0", "countDown1", "countDown2", "countDown3" }, heard.OrderBy(n => n));
			Assert.Same(s.countDown.countDownGo, s.countDown.renderer.sharedMaterial);

			// The race's own start runs it again from the 3 and, at 30 frames a second, it ends at its rest size.
			EngineHost.Run(1f, 1 / 30f);
			Assert.Same(s.countDown.countDown3, s.countDown.renderer.sharedMaterial);
			EngineHost.Run(5f, 1 / 30f);
			Assert.Equal(Vector3.one, s.countDown.transform.localScale);
		}

		[Fact]
		public void TheEndPlaysItsEffectsPausesAndExitsBackToTheRaceMenu()
		{
			MenuHandler mh = Start();
			// The race menu scene is built first, because exit is expected to make it the loaded
			// scene.
			Scenes.RaceMenu();
			Frames(1);
			RaceScene s = null;
			// This time the level is registered under tutorialSceneId, and the test needs LoadRace
			// to build it, or s stays null.
			EngineHost.RegisterLevel(mh.tutorialSceneId, () => s = Build());
			mh.LoadRace();
			Frames(1);
			// EndGameAll starts the end animation; pausing must disable the Animation component
			// and stop the confetti, and continuing must enable it again.
			GUIInterface.EndGameAll();
			Animation end = s.end.anims[0];
			Assert.True(end.isPlaying);
			s.rc.startGame();
			s.rc.pauseGame();
			Assert.False(end.enabled);
			Assert.False(s.end.particles[0].emit);
			s.rc.continueGame();
			Assert.True(end.enabled);
			Assert.NotNull(GameObject.Find("rewardPrototype(Clone)"));
			// One frame after exit, the GUI object and the reward clone must both be gone.
			s.rc.exit();
			Frames(1);
			// == null here relies on Unity's destroyed-object equality, as in the intro test.
			Assert.True(s.gui == null);
			Assert.Null(GameObject.Find("rewardPrototype(Clone)"));
			Assert.Equal(mh.raceMenuSceneId, mh.LoadedScene);
		}

		[Fact]
		public void ABossRaceWaitsForTheTouchAndStartsOnce()
		{
			// Race 4 of tournament 1 is a boss race in the reference data, so selecting it before
			// building puts the controller into the cut scene.
			TournamentControl.getInstance().SelectedRace = 4;
			RaceScene s = Build(true);
			Frames(1);
			Assert.True(s.rc.PlayingBossCutScene);
			// Eleven seconds without a touch leave the countdown on layer 0, so the start waits
			// for the touch and not for a timer.
			EngineHost.Run(11f);
			Assert.Equal(0, s.countDown.gameObject.layer);
			RaceSkillButton touch = s.boss.mytouch;
			// Two releases in a row must still give one start: the cut scene ends, the countdown
			// moves to layer 8, and a frame later the cut scene object is destroyed.
			EngineHost.Mouse(touch.gameObject, "OnMouseUp");
			EngineHost.Mouse(touch.gameObject, "OnMouseUp");
			Assert.False(s.rc.PlayingBossCutScene);
			Assert.Equal(8, s.countDown.gameObject.layer);
			Frames(1);
			Assert.True(s.boss == null);
		}

		[Fact]
		public void DefenseHoldsTheSnailInItsShellForAMoment()
		{
			RaceScene s = Build();
			GameObject buttonObject = new GameObject("defend");
			// The button object stays inactive until defense has its buttonHandler, so both start
			// together.
			buttonObject.SetActive(false);
			defense d = buttonObject.AddComponent<defense>();
			d.btn = buttonObject.AddComponent<buttonHandler>();
			buttonObject.SetActive(true);
			Frames(1);
			s.rc.startGame();
			EngineHost.Run(5f);
			Player human = RaceSettings.getRaceSettingsInstance().Owner.IngamePlayer;
			Click(buttonObject);
			float at = human.Position;
			// For 1.4 seconds after the click the snail keeps its position at zero speed; 1.5
			// seconds later it has moved, so the hold ends somewhere between 1.4 and 2.9 seconds.
			EngineHost.Run(1.4f);
			Assert.Equal(at, human.Position);
			Assert.Equal(0, human.CurrentSpeed);
			EngineHost.Run(1.5f);
			Assert.True(human.Position > at);
		}

		[Fact]
		public void EachTrackRewardGoesToTheRacerFurthestPastIt()
		{
			Player a = NewPlayer(1);
			Player b = NewPlayer(2);
			Reward coin = NewReward(RewardsOnField.COINS, 10);
			Reward star = NewReward(RewardsOnField.STAR, 20);
			Reward far = NewReward(RewardsOnField.STAR, 90);
			// The rewards are passed in the order far, star, coin, yet player 2's list comes back
			// as coin then star.
			NewMap(new[] { a, b }, far, star, coin);
			Player collector = null;
			star.IAmExecuted += p => collector = p;
			// a at 12 has passed only the coin at 10, and b at 30 has passed both the coin and the
			// star at 20 and is further past each, so b takes both while far at 90 stays on the
			// map.
			a.Position = 12;
			b.Position = 30;
			RewardHandler handler = new RewardHandler();
			handler.checkReward();
			Assert.Same(b, collector);
			Assert.Equal(new[] { RewardsOnField.COINS, RewardsOnField.STAR }, handler.playerRewardsByID(2).Select(r => r.MyRevard));
			Assert.Empty(handler.playerRewardsByID(1));
			Assert.Equal(new[] { far }, Map.getGlobalReference().Rewards);

			// A racer standing exactly on a reward takes it.
			a.Position = 90;
			handler.checkReward();
			Assert.Equal(new[] { far }, handler.playerRewardsByID(1));
		}

		/// <summary>
		/// Every test player is built from the same attributes and values, so only the id tells
		/// them apart.
		/// </summary>
		private static Player NewPlayer(int id)
		{
			return new Player(id, new PlayerAttributes(1), 21f, 100f, 100f);
		}

		private static Reward NewReward(RewardsOnField kind, float position)
		{
			return new Reward(kind, position);
		}

		/// <summary>
		/// Wraps each player in a Field and builds a Map; the tests then read it back through
		/// Map.getGlobalReference, so the newly built map must be the one that call returns.
		/// </summary>
		private static void NewMap(Player[] players, params Reward[] rewards)
		{
			new Map(players.Select(p => new Field { MyPlayer = p }).ToList(), rewards.ToList());
		}

		[Fact]
		public void AWinSavesTheBestResultAndGrantsTheFixedRewardsOnce()
		{
			new GameObject("TapJoy").AddComponent<TapJoyManager>().gameObject.AddComponent<TapJoyActionIDs>();
			Snails snail = Snails.loadCurrentSnail();
			Player owner = NewPlayer(1);
			RaceSettings.getRaceSettingsInstance().Owner.IngamePlayer = owner;
			TournamentControl tc = TournamentControl.getInstance();

			// In tournament 1, race 3 unlocks body 5, and race 4 grants a skill at charge 3 and
			// 100 coins on top of the 1 coin picked up.
			tc.SelectedRace = 3;
			Finish(owner, 1, 40, RewardsOnField.STAR, RewardsOnField.COINS);
			Assert.True(SkinsDB.getInstance().isPartUnlocked(SnailPartType.BODY, 5, snail.Name));

			tc.SelectedRace = 4;
			Finish(owner, 1, 50);
			Assert.Equal(3, Skills.loadAllSnailSkills(snail.Name).Single().SkillCharge);
			Assert.Equal(new[] { 1 }, CurrentSkills.load(snail.Name).Select(s => s.SkillCode));
			Assert.Equal(1, NewSkillsDB.Load()[1]);
			Assert.Equal(1 + 100, CoinsDB.getInstance().CoinCount);

			// A second win of race 4 with the better time 45 saves that time and 1 star, but coins
			// stay at 101, so the fixed reward is not granted twice.
			Finish(owner, 1, 45, RewardsOnField.STAR);
			Assert.Equal(45, RacesDB.getInstance().load()[1].Races[4].RaceTime);
			Assert.Equal(1, RacesDB.getInstance().Tournaments[1].Races[4].StarsAquired);
			Assert.Equal(101, CoinsDB.getInstance().CoinCount);

			// Race 3 of tournament 2 adds 3 more charge to the same skill, taking it from 3 to 6.
			tc.SelectedTournament = 2;
			tc.SelectedRace = 3;
			Finish(owner, 1, 50);
			Assert.Equal(6, Skills.loadAllSnailSkills(snail.Name).Single().SkillCharge);

			// Finishing second with time 10 leaves the saved 50, so a non-winning time is not
			// stored.
			Finish(owner, 2, 10, RewardsOnField.STAR);
			Assert.Equal(50, RacesDB.getInstance().load()[2].Races[3].RaceTime);
		}

		/// <summary>
		/// Records position and time, places one reward per collected kind at 0, 1, 2 and so on,
		/// and sets the owner's position to the count so every reward lies at or behind it; two
		/// kinds give rewards at 0 and 1 with the owner at 2. The rewards are checked before
		/// saveGame so they count in the save.
		/// </summary>
		private static void Finish(Player owner, int position, float time, params RewardsOnField[] collected)
		{
			owner.Statistics.setItem("race_position", position);
			owner.Statistics.setItem("race_time", time);
			Reward[] rewards = collected.Select((k, i) => NewReward(k, i)).ToArray();
			NewMap(new[] { owner }, rewards);
			owner.Position = collected.Length;
			RewardHandler handler = new RewardHandler();
			handler.checkReward();
			handler.saveGame();
		}

		[Fact]
		public void TheGuiTestSwitchesDriveTheRace()
		{
			// The GUI test's scene: the race objects, with views named as the game names them, and no controller of its own.
			RaceScene s = Build();
			// The scene's own InitGame2 and controller are removed at once, leaving createGuiTest
			// to drive the race, and the views are renamed to ViewPlayer1 and ViewPlayer2.
			Object.DestroyImmediate(s.init);
			Object.DestroyImmediate(s.rc);
			s.views[0].name = "ViewPlayer1";
			s.views[1].name = "ViewPlayer2";
			Frames(1);
			createGuiTest gui = new GameObject("harness").AddComponent<createGuiTest>();
			Frames(1);
			// Starting before creating leaves the start signs off; after createTheGame, start
			// turns them on, pause turns them off and continue turns them on again.
			gui.startTheGame = true;
			Frames(1);
			Assert.False(Private<bool>(s.intro, "startSigns"));
			gui.createTheGame = true;
			Frames(1);
			gui.startTheGame = true;
			Frames(1);
			Assert.True(Private<bool>(s.intro, "startSigns"));
			gui.pauseTheGame = true;
			Frames(1);
			Assert.False(Private<bool>(s.intro, "startSigns"));
			gui.continueTheGame = true;
			Frames(1);
			Assert.True(Private<bool>(s.intro, "startSigns"));
			Assert.Equal(8, s.countDown.gameObject.layer);
			EngineHost.Run(6f);
			Assert.True(s.views[0].transform.position.z > 10);
			gui.exitTheGame = true;
			Frames(1);
			Assert.True(s.gui == null);
		}
	}
}
