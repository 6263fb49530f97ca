/*
 * Checks the PlayerPrefs-backed stores and the small tools that act on them, each test writing
 * through one API and reading back through another. Adding a MenuPlayer component to a fresh
 * GameObject creates the default snail when none is stored. Dev and reset scripts act once their
 * flags are set and a frame runs, and Click fires the other tool components. Reloading PlayerPrefs
 * by reflection, or calling load after save, checks that values were actually stored.
 */
using System.Linq;
using AssemblyCSharp;
using AssemblyCSharp.DBObj;
using AssemblyCSharp.Game;
using UnityEngine;
using Xunit;

namespace Tests
{
	public class PersistenceTests : GameTest
	{
		private static MenuPlayer Player()
		{
			return new GameObject("MenuPlayer").AddComponent<MenuPlayer>();
		}

		[Fact]
		public void TheFirstRunMakesTheDefaultSnailWithNoCoins()
		{
			Snails snail = Player().CurrentSnail;
			// The default snail has part codes 1,1,1,0,0, all three attributes at 1, is the only
			// saved snail, and the coin count is zero.
			Assert.Equal(new[] { 1, 1, 1, 0, 0 }, snail.PartCodes);
			Assert.Equal(new[] { 1, 1, 1 }, new[] { snail.SnailAttributes.Dexterity, snail.SnailAttributes.Speed, snail.SnailAttributes.Strength });
			Assert.Equal(snail.Name, Snails.loadAllSnails().Single().Name);
			Assert.Equal(0, CoinsDB.getInstance().CoinCount);
		}

		[Fact]
		public void DevSwitchesSetPointsAndCoinsThatSurviveAReload()
		{
			Player();
			devSnailScript dev = new GameObject("dev").AddComponent<devSnailScript>();
			dev.set_points = true;
			dev.set_coins = true;
			dev.bodypart = 3;
			dev.shell = 4;
			dev.adornment = 2;
			dev.coin = 250;
			Frames(1);
			// Both switches are cleared after one frame, so each dev action runs once.
			Assert.False(dev.set_points || dev.set_coins);

			PlayerPrefs.Save();
			// The private static Reload is reached by reflection, so the asserts that follow read
			// what was saved.
			typeof(PlayerPrefs).GetMethod("Reload", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic).Invoke(null, null);
			Snails reloaded = Snails.loadCurrentSnail();
			Assert.Equal(50, reloaded.UnUsedAttributePoints);
			// The part codes show bodypart in slot 0, shell in slot 2 and adornment in slot 3,
			// with slot 1 kept at 1.
			Assert.Equal(new[] { 3, 1, 4, 2, 0 }, reloaded.PartCodes);
			Assert.Equal(250, PlayerPrefs.GetInt("Coins"));
		}

		[Fact]
		public void PrintSnailsListsEachSnailsOwnSkills()
		{
			new Snails { Name = "A", PartCodes = new[] { 1, 1, 1, 0, 0 } }.SaveMeFull();
			new Snails { Name = "B", PartCodes = new[] { 1, 1, 1, 0, 0 } }.SaveMeFull();
			new Skills("A", 5, 1, -1).save(true);
			new Skills("B", 7, 2, -1).save(true);
			GameObject go = new GameObject("print");
			go.AddComponent<printSnails>();
			// from marks where the log stood, so only lines written by this click are compared.
			// Lines before "Name B" belong to snail A.
			int from = UnityEngine.Debug.log.Count;
			Click(go);
			string[] dump = UnityEngine.Debug.log.Skip(from).ToArray();
			int b = System.Array.IndexOf(dump, "Name B");
			Assert.Equal(new[] { "SkillCode 5" }, dump.Take(b).Where(l => l.StartsWith("SkillCode")));
			Assert.Equal(new[] { "SkillCode 7" }, dump.Skip(b).Where(l => l.StartsWith("SkillCode")));
		}

		[Fact]
		public void DeleteResetAndTheRaceDumpWorkOnTheStores()
		{
			new Snails { Name = "A", PartCodes = new[] { 1, 1, 1, 0, 0 } }.SaveMeFull();
			new Snails { Name = "B", PartCodes = new[] { 1, 1, 1, 0, 0 } }.SaveMeFull();
			GameObject go = new GameObject("tools");
			go.AddComponent<deleteSnail>();
			// The click removes snail A, and B becomes both the only snail and the current one.
			Click(go);
			Assert.Equal("B", Snails.loadAllSnails().Single().Name);
			Assert.Equal("B", Snails.loadCurrentSnail().Name);

			new AchievementCreationTest().fill(new Achievements());
			Assert.Equal("test1|0|number_of_races_finished:1:EQUALS", PlayerPrefs.GetString("Achievements"));

			RacesDB races = RacesDB.getInstance();
			races.Tournaments[1].Races[2] = new RaceInfo { IsCompleted = true, RaceTime = 31.5f, StarsAquired = 2 };
			races.save();
			skintest dump = go.AddComponent<skintest>();
			dump.run = true;
			Frames(1);
			// The dump line carries race 2, its completion, time 31.5 and 2 stars in that order.
			Assert.Contains("2 - True - 31.5 - 2 - 0", UnityEngine.Debug.log);

			reset r = go.AddComponent<reset>();
			// reset_game empties the snails and removes the achievements key. Loading the current
			// snail afterwards yields one named Snail.
			r.reset_game = true;
			Frames(1);
			Assert.Empty(Snails.loadAllSnails());
			Assert.False(PlayerPrefs.HasKey("Achievements"));
			Assert.Equal("Snail", Snails.loadCurrentSnail().Name);
		}

		[Fact]
		public void TheStoresKeepOneRecordPerKeyAndTheirOwnRules()
		{
			Skills s = new Skills("A", 1, 1, 3);
			s.save(true);
			s.SkillCharge = 5;
			// save(false) leaves the stored charge at 3 while save(true) overwrites it with 5.
			// Either way only one record remains for A.
			s.save(false);
			Assert.Equal(3, Skills.loadAllSnailSkills("A").Single().SkillCharge);
			s.save(true);
			Assert.Equal(5, Skills.loadAllSnailSkills("A").Single().SkillCharge);

			// Of ActualSkills 2 and 1, load returns only skill code 1.
			new CurrentSkills { Name = "A", ActualSkills = { 2, 1 } }.save();
			Assert.Equal(new[] { 1 }, CurrentSkills.load("A").Select(k => k.SkillCode));

			NewSkillsDB.Add(1, 1);
			NewSkillsDB.Save();
			// Clearing the collection one Load returned does not affect the next Load, which still
			// holds the entry added above.
			NewSkillsDB.Load().Clear();
			Assert.Equal(1, NewSkillsDB.Load()[1]);

			int changed = -1;
			CoinsDB coins = CoinsDB.getInstance();
			coins.OnCoinChanged += c => changed = c;
			// OnCoinChanged fires only when the value changes: setting 10 a second time leaves
			// changed at -1.
			coins.CoinCount = 10;
			Assert.Equal(10, changed);
			changed = -1;
			coins.CoinCount = 10;
			Assert.Equal(-1, changed);

			// On empty stores there is no purchase flag, the statistic reads zero and tournament 1
			// has no race results, yet four tournaments exist.
			Assert.False(PurchasedCoins.Load());
			Assert.Equal(0, new Statistics().getItem("race_position"));
			Assert.Empty(RacesDB.getInstance().load()[1].Races);
			Assert.Equal(4, RacesDB.getInstance().Tournaments.Count);
		}

		[Fact]
		public void SkinsCountFreePartsAsUnlockedAndPriceSkinsAsSkins()
		{
			SkinsDB skins = SkinsDB.getInstance();
			// Shell 18 counts as unlocked with nothing stored, while body 5 and extension 1 do
			// not. After unlocking, body 5 is unlocked for snail A only, and B stays locked.
			Assert.True(skins.isPartUnlocked(SnailPartType.SHELL, 18, "A"));
			Assert.False(skins.isPartUnlocked(SnailPartType.BODY, 5, "A"));
			Assert.False(skins.isPartUnlocked(SnailPartType.EXTENSION, 1, "A"));
			Assert.False(skins.CheckHandlePartUnlocked(SnailPartType.BODY, SelectedPartMode.SKIN, 5, "A"));
			skins.unlockSkin(SnailPartType.BODY, 5, "A");
			skins.save();
			skins.load();
			Assert.True(skins.isPartUnlocked(SnailPartType.BODY, 5, "A"));
			Assert.False(skins.isPartUnlocked(SnailPartType.BODY, 5, "B"));
		}

		[Fact]
		public void OptionsShowTheStoredVolumeAndTheSliderSavesIt()
		{
			GameObject handler = new GameObject("MenuHandler");
			handler.AddComponent<MenuHandler>();
			// The stored volume of 0.75 shows as 75 percent, with the knob three quarters of the
			// way from -4 to 4, at x 2.
			PlayerPrefs.SetFloat("v_Music", 0.75f);
			GameObject bar = new GameObject("SliderBar");
			bar.AddComponent<ResizableObject>();

			GameObject options = Inactive("options");
			GameObject cameraObject = new GameObject("optionsCamera", typeof(Camera));
			cameraObject.transform.parent = options.transform;
			Camera cam = cameraObject.GetComponent<Camera>();
			cam.orthographic = true;
			cam.transform.position = new Vector3(0, 0, -10);
			GameObject knob = new GameObject("knob");
			knob.transform.parent = options.transform;
			VolumeControl volume = knob.AddComponent<VolumeControl>();
			volume.Objektum = knob;
			volume.cam = cam;
			volume.MinimumX = -4;
			volume.MaximumX = 4;
			volume.resizable = bar.GetComponent<ResizableObject>();
			OptionsMenu menu = options.AddComponent<OptionsMenu>();
			menu.optionsCamera = cam;
			menu.volumeControl = volume;
			menu.creditsButton = new GameObject("credits").AddComponent<BaseThreeStateButton>();
			GameObject credits = new GameObject("creditsMenu");
			credits.AddComponent<CreditsMenu>().creditsMenuCamera = new GameObject("creditsCamera", typeof(Camera)).GetComponent<Camera>();
			credits.GetComponent<CreditsMenu>().creditsMenuCamera.transform.parent = credits.transform;
			options.SetActive(true);
			Frames(1);

			MenuHandler mh = MenuHandler.GetInstance();
			mh.LoadScene(mh.optionsSceneId);
			Assert.Equal(75, volume.percent);
			Assert.Equal(2, knob.transform.position.x, 4);

			// Press, one frame, release: the drag ends at 25 percent, and that value is saved as
			// 0.25 under v_Music.
			EngineHost.SetMouse(new Vector3(352, 320, 0), false);
			EngineHost.Mouse(knob, "OnMouseDown");
			Frames(1);
			EngineHost.Mouse(knob, "OnMouseUp");
			Assert.Equal(25, volume.percent);
			Assert.Equal(0.25f, PlayerPrefs.GetFloat("v_Music"));

			// The credits button loads the credits scene at once, and its camera becomes the
			// current one.
			Click(menu.creditsButton.gameObject);
			Assert.Equal(mh.creditsScreenSceneId, mh.LoadedScene);
			Assert.Same(credits.GetComponent<CreditsMenu>().creditsMenuCamera, TouchHandler.CurrentCamera);
		}
	}
}
