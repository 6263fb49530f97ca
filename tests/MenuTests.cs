/*
 * Drives the menu flow through MenuHandler in xUnit tests. The tests build scenes by hand,
 * register level builders with EngineHost, advance frames and click objects, then assert on the
 * loaded scene, the current camera and stored progress. Each test starts from Scenes.Start(), and
 * the MenuHandler it returns is what the rest of the test steers. A builder given to RegisterLevel
 * runs when its level is loaded, so a test can capture or count what gets built. Progress is
 * written to the stores and saved before a menu loads, and the asserts read it back after clicks
 * and back navigation.
 */
using System.Collections.Generic;
using System.Linq;
using AssemblyCSharp;
using AssemblyCSharp.DBObj;
using UnityEngine;
using Xunit;

namespace Tests
{
	public class MenuTests : GameTest
	{
		[Fact]
		public void AMenuLoadsBehindTheLoadScreenShowsAndNavigatesBack()
		{
			MenuHandler mh = Scenes.Start();
			RaceMenu raceMenu = null;
			// The race menu is built only when its level loads, so raceMenu stays null until the
			// LoadScene and frames below have run. Every later use of raceMenu depends on that
			// capture.
			EngineHost.RegisterLevel(mh.raceMenuSceneId, () => raceMenu = Scenes.RaceMenu());
			Scenes.TournamentMenu();
			Frames(1);

			// Right after LoadScene the load screen's camera is current; the race menu camera
			// takes over only after the frames that follow.
			mh.LoadScene(mh.raceMenuSceneId);
			Assert.Equal("loadCamera", TouchHandler.CurrentCamera.name);
			Frames(3);
			Assert.Equal(mh.raceMenuSceneId, mh.LoadedScene);
			// LastLoadedScene still names the main scene, which is where the second NavigateBack
			// below ends.
			Assert.Equal(mh.mainSceneId, mh.LastLoadedScene);
			Assert.Same(raceMenu.raceMenuCamera, TouchHandler.CurrentCamera);
			Assert.False(GameObject.Find("loadCamera").camera.enabled);
			Assert.Equal(4, raceMenu.cardContainer.transform.GetChildCount());

			// Opening the tournament menu on top switches the camera at once and disables the race
			// menu camera without waiting for frames.
			mh.LoadScene(mh.tournamentMenuSceneId);
			Assert.Equal("tournamentCamera", TouchHandler.CurrentCamera.name);
			Assert.False(raceMenu.raceMenuCamera.enabled);
			// Back unwinds one scene per call: tournament to race menu, then race menu to main.
			mh.NavigateBack();
			Assert.Same(raceMenu.raceMenuCamera, TouchHandler.CurrentCamera);
			mh.NavigateBack();
			Assert.Equal("mainCamera", TouchHandler.CurrentCamera.name);
			Assert.Equal("race_menu", mh.GetLevelNameByLevelNumber(mh.raceMenuSceneId));
		}

		[Fact]
		public void ASceneAskedForAgainWhileItLoadsOpensOnceAndOneBackReturns()
		{
			MenuHandler mh = Scenes.Start();
			int built = 0;
			// built counts how often the credits builder runs; the assert below expects exactly
			// one run.
			EngineHost.RegisterLevel(mh.creditsScreenSceneId, () => {
				built++;
				// The scene object starts inactive so its menu fields are set before Unity wakes
				// the components on SetActive(true).
				GameObject credits = Inactive("CreditsScene");
				credits.AddComponent<CreditsMenu>().creditsMenuCamera = Scenes.Camera(credits, "creditsCamera");
				credits.SetActive(true);
			});
			GameObject options = Inactive("OptionsScene");
			OptionsMenu menu = options.AddComponent<OptionsMenu>();
			menu.optionsCamera = Scenes.Camera(options, "optionsCamera");
			menu.volumeControl = Scenes.Child<VolumeControl>(options, "knob");
			menu.volumeControl.Objektum = menu.volumeControl.gameObject;
			menu.volumeControl.resizable = new GameObject("SliderBar").AddComponent<ResizableObject>();
			menu.creditsButton = Scenes.Child<BaseThreeStateButton>(options, "credits");
			options.SetActive(true);
			Frames(1);
			// Three open-and-back cycles come before the final open. They must leave no extra
			// history, because one back from credits has to land on options.
			for (int i = 0; i < 3; i++) {
				mh.LoadScene(mh.optionsSceneId);
				mh.NavigateBack();
			}
			mh.LoadScene(mh.optionsSceneId);

			// The credits button starts the load, and Frames(3) lets it finish before the scene is
			// checked.
			Click(menu.creditsButton.gameObject);
			Frames(3);
			Assert.Equal(1, built);
			Assert.Equal(mh.creditsScreenSceneId, mh.LoadedScene);
			mh.NavigateBack();
			Assert.Equal(mh.optionsSceneId, mh.LoadedScene);
		}

		[Fact]
		public void RaceCardsShowProgressAndAClickLoadsTheRace()
		{
			MenuHandler mh = Scenes.Start();
			RacesDB races = RacesDB.getInstance();
			// Race 1 of tournament 1 is saved as done with 2 stars. That gives the pattern
			// asserted below: the first two cards are unlocked, the first card shows snail2
			// enabled and snail3 disabled, the second card is current, and the footer counts the 2
			// stars.
			races.Tournaments[1].Races[1] = new RaceInfo { IsCompleted = true, IsTutorialCompleted = true, StarsAquired = 2, RaceTime = 30 };
			races.save();
			RaceMenu menu = Scenes.RaceMenu();
			Frames(1);
			mh.LoadScene(mh.raceMenuSceneId);
			Frames(2);

			RaceCard[] cards = menu.cardContainer.GetComponentsInChildren<RaceCard>();
			Assert.Equal(new[] { false, false, true, true }, cards.Select(c => c.Locked));
			Assert.Equal(ButtonState.Enabled, cards[0].snail2.ButtonState);
			Assert.Equal(ButtonState.Disabled, cards[0].snail3.ButtonState);
			Assert.True(cards[1].IsCurrent);
			// The locked fourth card takes its disabled image from the tournament's bossLocked
			// entry.
			Assert.Same(menu.cardContainer.cardUVsOfTournament[0].bossLocked, cards[3].Button.disabledImage);
			Assert.Equal("2/12", Private<TLabel>(menu.footer, "label").Text);

			int loaded = 0;
			// Clicking the locked fourth card loads nothing. Clicking the second card selects race
			// 2, loads the race level once and marks the start as coming from the menu.
			EngineHost.RegisterLevel(mh.protoLevelSceneId, () => loaded++);
			Click(cards[3].gameObject);
			Assert.Equal(0, loaded);
			Click(cards[1].gameObject);
			Assert.Equal(2, TournamentControl.getInstance().SelectedRace);
			Assert.Equal(1, loaded);
			Assert.Equal(mh.protoLevelSceneId, mh.LoadedScene);
			Assert.Equal(RACE_START_MODE.FROM_MENU, InitGame2.raceStartMode);

			// A banner that arrives moves the cards' scroll range to the banner layout.
			menu.cardContainer.bannerLayout.bannerSliderMin = -7;
			// The banner is given the menu camera before the ad event arrives through SendMessage,
			// so its layout change can reach the card slider.
			mh.adBanner.orthoCamera = menu.raceMenuCamera;
			mh.adBanner.gameObject.SendMessage("receivedAdEvent");
			Assert.Equal(AdwareBanner.BannerType.ADMOB, mh.adBanner.ActiveBannerType);
			Assert.Equal(-7, menu.cardContainer.slider.minimumPosition.y);

			// With the reference scores the cards are built from the tournament itself.
			MenuPlayer.getMenuPlayerInstance().getPlayerScoreFromReference = true;
			menu.Initialize();
			Assert.Equal(4, menu.cardContainer.GetComponentsInChildren<RaceCard>().Length);
			menu.Reset();
			Assert.Equal(0, menu.cardContainer.transform.GetChildCount());
		}

		[Fact]
		public void TheFirstRaceLoadsTheTutorialUntilItIsDone()
		{
			MenuHandler mh = Scenes.Start();
			// With no saved progress the first race goes to the tutorial. Once race 1 of
			// tournament 1 records the tutorial as done, the same call loads the race level.
			mh.LoadRace();
			Assert.Equal(mh.tutorialSceneId, mh.LoadedScene);
			RacesDB.getInstance().Tournaments[1].Races[1] = new RaceInfo { IsTutorialCompleted = true };
			RacesDB.getInstance().save();
			mh.LoadRace();
			Assert.Equal(mh.protoLevelSceneId, mh.LoadedScene);
		}

		[Fact]
		public void AttributesStayWithinCapsAndPointsAndBackAsksToSave()
		{
			MenuHandler mh = Scenes.Start();
			Snails snail = MenuPlayer.getMenuPlayerInstance().CurrentSnail;
			// Four spare points and the dexterity cap of 2 set below bound the clicks that follow.
			snail.UnUsedAttributePoints = 4;
			snail.SaveMeFull();
			GameObject root = new GameObject("AttributesScene");
			root.SetActive(false);
			AttributeMenu menu = root.AddComponent<AttributeMenu>();
			menu.attr_camera = Scenes.Camera(root, "attributesCamera");
			menu.coinBox = Scenes.Child<TextBoxBehaviour>(root, "coins");
			menu.header = Scenes.Child<TextBoxBehaviour>(root, "header");
			menu.txb_DexterityDescription = Scenes.Child<TextBoxBehaviour>(root, "dexText");
			menu.txb_SpeedDescription = Scenes.Child<TextBoxBehaviour>(root, "speedText");
			menu.txb_StrengthDescription = Scenes.Child<TextBoxBehaviour>(root, "strengthText");
			menu.dexterityBar = Scenes.Child<ProgressBarBehaviour>(root, "dexBar");
			menu.speedBar = Scenes.Child<ProgressBarBehaviour>(root, "speedBar");
			menu.strengthBar = Scenes.Child<ProgressBarBehaviour>(root, "strengthBar");
			menu.dexterityPlus = Scenes.Button(root, "dexPlus");
			menu.speedPlus = Scenes.Button(root, "speedPlus");
			menu.strengthPlus = Scenes.Button(root, "strengthPlus");
			menu.dexterityMinus = Scenes.Button(root, "dexMinus");
			menu.speedMinus = Scenes.Button(root, "speedMinus");
			menu.strengthMinus = Scenes.Button(root, "strengthMinus");
			menu.backButton = Scenes.Child<BaseThreeStateButton>(root, "back");
			menu.maxDexterityLevel = 2;
			root.SetActive(true);
			Frames(1);
			mh.LoadScene(mh.attributesScreenSceneId);

			// Traced from 1 in each attribute with 4 points: dex+ gives dex 2 with 3 left, three
			// speed+ give speed 4 with 0 left, two speed- give speed 2 with 2 left, and the last
			// two dex+ are refused at the cap.
			foreach (ButtonBehaviour b in new[] { menu.dexterityPlus, menu.speedPlus, menu.speedPlus, menu.speedPlus, menu.speedMinus, menu.speedMinus, menu.dexterityPlus, menu.dexterityPlus }) {
				Click(b.gameObject);
			}
			Assert.Equal(2, snail.SnailAttributes.Dexterity);
			Assert.Equal(2, snail.SnailAttributes.Speed);
			Frames(1);
			Assert.Equal("You have 2 unspent attribute points", menu.coinBox.Text);
			// The dexterity bar is full because dexterity has reached its cap of 2.
			Assert.Equal(1f, menu.dexterityBar.scale);

			EngineHost.RegisterLevel(mh.characterSheetSceneId, () => new GameObject("CharacterSheet").AddComponent<SkillSelectionMenu>());
			// Back opens a ConfirmWindow. No discards the edits, so dexterity returns to its saved
			// 1, and the character sheet is queued as the last additive level.
			Click(menu.backButton.gameObject);
			GameObject window = GameObject.Find("ConfirmWindow");
			Click(window.transform.Find("No").gameObject);
			Assert.Equal(1, snail.SnailAttributes.Dexterity);
			Assert.Equal(mh.characterSheetSceneId, Application.additiveLevels.Last());
			Frames(3);
			Assert.Equal(mh.characterSheetSceneId, mh.LoadedScene);

			mh.LoadScene(mh.attributesScreenSceneId);
			// Strength+ then Yes saves the edits: strength 2 is stored, and unused points drop
			// from the saved 4 to 3.
			Click(menu.strengthPlus.gameObject);
			Click(menu.backButton.gameObject);
			Click(GameObject.Find("ConfirmWindow").transform.Find("Yes").gameObject);
			Assert.Equal(2, Attributes.loadAttributes(snail.Name).Strength);
			Assert.Equal(3, Snails.loadCurrentSnail().UnUsedAttributePoints);
		}

		[Fact]
		public void ResettingClearsEveryStoreAndRebuildsTheTournamentAndRaceMenus()
		{
			MenuHandler mh = Scenes.Start();
			EngineHost.RegisterLevel(mh.raceMenuSceneId, () => Scenes.RaceMenu());
			EngineHost.RegisterLevel(mh.tournamentMenuSceneId, () => Scenes.TournamentMenu());
			// Both menus load additively, so mh.raceMenu exists before the reset.
			Application.LoadLevelAdditive(mh.raceMenuSceneId);
			Application.LoadLevelAdditive(mh.tournamentMenuSceneId);
			Snails snail = MenuPlayer.getMenuPlayerInstance().CurrentSnail;
			// Progress goes into every store the reset must clear: experience, skills, race
			// results and new skills.
			snail.ExperiencePoints = 99;
			snail.SaveMeFull();
			new Skills(snail.Name, 1, 1, 3).save(true);
			RacesDB.getInstance().Tournaments[1].Races[1] = new RaceInfo { IsCompleted = true, StarsAquired = 3 };
			RacesDB.getInstance().save();
			NewSkillsDB.Add(1, 1);
			NewSkillsDB.Save();

			GameObject options = new GameObject("OptionsScene");
			options.SetActive(false);
			ResetGame reset = options.AddComponent<ResetGame>();
			reset.resetButton = Scenes.Child<BaseTwoStateButton>(options, "reset");
			reset.optionsMenu = options;
			options.SetActive(true);
			Frames(2);
			// The old menu object is kept so the asserts can check that it is destroyed. Unity's
			// overloaded == reports a destroyed object as null.
			GameObject oldRaceMenu = mh.raceMenu.gameObject;

			Click(reset.resetButton.gameObject);
			Click(GameObject.Find("ConfirmWindow").transform.Find("Yes").gameObject);
			Frames(3);

			Assert.Equal(0, MenuPlayer.getMenuPlayerInstance().CurrentSnail.ExperiencePoints);
			Assert.Empty(Skills.loadAllSkills());
			Assert.Empty(NewSkillsDB.Load());
			Assert.Empty(RacesDB.getInstance().load()[1].Races);
			Assert.True(oldRaceMenu == null);
			Assert.NotSame(oldRaceMenu, mh.raceMenu.gameObject);
			Assert.False(GameObject.Find("loadCamera").camera.enabled);

			mh.LoadScene(mh.raceMenuSceneId);
			RaceCard[] cards = mh.raceMenu.cardContainer.GetComponentsInChildren<RaceCard>();
			// After the reset only the first card is unlocked, no card has stars, and the footer
			// shows 0 of 12.
			Assert.Equal(new[] { false, true, true, true }, cards.Select(c => c.Locked));
			Assert.All(cards, c => Assert.Equal(0, c.starCount));
			Assert.Equal("0/12", Private<TLabel>(mh.raceMenu.footer, "label").Text);
		}

		[Fact]
		public void ATournamentOpensOnceThePreviousIsCompletedAndPicksTheRaceMenu()
		{
			MenuHandler mh = Scenes.Start();
			TournamentMenu menu = Scenes.TournamentMenu();
			Scenes.RaceMenu();
			Frames(1);
			mh.LoadScene(mh.tournamentMenuSceneId);
			Frames(1);
			BaseThreeStateButton[] buttons = Private<BaseThreeStateButton[]>(menu, "tournamentButtons");
			// Only the first tournament starts enabled. Clicking the disabled second one leaves
			// the tournament menu loaded.
			Assert.Equal(new[] { ButtonState.Enabled, ButtonState.Disabled, ButtonState.Disabled, ButtonState.Disabled }, buttons.Select(b => b.ButtonState));
			Click(buttons[1].gameObject);
			Assert.Equal(mh.tournamentMenuSceneId, mh.LoadedScene);

			// A race of tournament 1 completes it, and its exit returns to the race menu; back goes to the tournaments.
			Click(buttons[0].gameObject);
			mh.LoadRace();
			RacesDB races = RacesDB.getInstance();
			// All four races of tournament 1 are saved as completed before the race exits. That is
			// what enables the second tournament button afterwards.
			for (int r = 1; r <= 4; r++) races.Tournaments[1].Races[r] = new RaceInfo { IsCompleted = true, IsTutorialCompleted = true };
			races.save();
			// Exiting a race returns to the race menu rather than the tournament menu.
			new GameObject("race").AddComponent<RaceController>().exit();
			Assert.Equal(mh.raceMenuSceneId, mh.LoadedScene);
			mh.NavigateBack();
			Frames(1);
			Click(buttons[1].gameObject);
			Assert.Equal(2, TournamentControl.getInstance().SelectedTournament);
			Assert.Equal(mh.raceMenuSceneId, mh.LoadedScene);
			// Picking tournament 2 opens the race menu with eight cards.
			Assert.Equal(8, mh.raceMenu.cardContainer.GetComponentsInChildren<RaceCard>().Length);
		}
	}
}
