/*
 * Set reaches non-public fields by reflection and Child adds a named child carrying one component,
 * so the builders wire objects as scene data would. Start sets the plugin activation before
 * MenuHandler exists and takes one engine step before returning it.
 */
using AssemblyCSharp;
using UnityEngine;

namespace Tests
{
	/// <summary>
	/// The menu scenes in their plainest form, built as the scene files would hold them (objects
	/// inactive until their fields are set, then activated together), and registered as the levels
	/// MenuHandler loads.
	/// </summary>
	internal static class Scenes
	{
		internal static MenuHandler Start(PluginManager.PluginActivation plugins = null)
		{
			// A null argument means a default PluginActivation; activePlugins is static, so this
			// choice outlasts the call.
			PluginManager.activePlugins = plugins ?? new PluginManager.PluginActivation();
			GameObject root = new GameObject("MenuHandler");
			root.SetActive(false);
			Camera main = Camera(root, "mainCamera");
			GameObject loadObject = new GameObject("LoadScreen");
			loadObject.transform.parent = root.transform;
			LoadScreenBehaviour load = loadObject.AddComponent<LoadScreenBehaviour>();
			load.myCamera = Camera(loadObject, "loadCamera");
			MenuHandler mh = root.AddComponent<MenuHandler>();
			Set(mh, "mainMenuCamera", main);
			Set(mh, "loadScreens", new[] { load });
			new GameObject("MenuPlayer").AddComponent<MenuPlayer>();
			new GameObject("InterstitialManager").AddComponent<InterstitialManager>();
			root.SetActive(true);
			// One 0.02-second step is taken before the handler is returned, so callers begin after
			// its first frame.
			EngineHost.Step(0.02f);
			return mh;
		}

		/// <summary>
		/// Every camera made here is orthographic and carries an AudioListener.
		/// </summary>
		internal static Camera Camera(GameObject parent, string name)
		{
			GameObject go = new GameObject(name, typeof(Camera), typeof(AudioListener));
			go.transform.parent = parent.transform;
			Camera cam = go.GetComponent<Camera>();
			cam.orthographic = true;
			return cam;
		}

		/// <summary>
		/// The extra types go to the GameObject constructor, so they exist before T is added;
		/// Child&lt;CountDown&gt;(root, "countDown", typeof(MeshRenderer)) gives the countdown its
		/// renderer first.
		/// </summary>
		internal static T Child<T>(GameObject parent, string name, params System.Type[] more) where T : Component
		{
			GameObject go = new GameObject(name, more);
			go.transform.parent = parent.transform;
			return go.AddComponent<T>();
		}

		/// <summary>
		/// Searches the runtime type and then each base type for an instance field of that name,
		/// public or not, and sets the first match; walking the chain finds private fields declared
		/// on a base type, which a single GetField call does not. An unknown name throws
		/// MissingFieldException.
		/// </summary>
		internal static void Set(object target, string field, object value)
		{
			for (System.Type t = target.GetType(); t != null; t = t.BaseType) {
				var f = t.GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public);
				if (f != null) { f.SetValue(target, value); return; }
			}
			throw new System.MissingFieldException(field);
		}

		/// <summary>The race menu scene: the cards table, its slider and the footer.</summary>
		internal static RaceMenu RaceMenu()
		{
			GameObject root = new GameObject("RaceMenuScene");
			root.SetActive(false);
			RaceMenu menu = root.AddComponent<RaceMenu>();
			menu.raceMenuCamera = Camera(root, "raceCamera");

			GameObject cardsObject = new GameObject("cards");
			cardsObject.transform.parent = root.transform;
			RaceCardContainer cards = cardsObject.AddComponent<RaceCardContainer>();
			cards.table = cardsObject.GetComponent<TableLayout>();
			cards.table.columns = 4;
			cards.table.doAutoInit = false;
			cards.slider = root.AddComponent<DraggableSlider>();
			cards.slider.movableTransform = cardsObject.transform;
			cards.bannerLayout = new RaceCardContainer.BannerLayout();
			cards.raceCardSpawnPosition = root.transform;
			// One image position set per tournament, four in all, matching the four tournament
			// keys in the reference data.
			cards.cardUVsOfTournament = new RaceCardContainer.RaceCardImagePosition[4];
			for (int i = 0; i < 4; i++) {
				cards.cardUVsOfTournament[i] = new RaceCardContainer.RaceCardImagePosition {
					open = new AssemblyCSharp.UVUtils.AtlasImagePosition(), locked = new AssemblyCSharp.UVUtils.AtlasImagePosition(),
					bossOpen = new AssemblyCSharp.UVUtils.AtlasImagePosition(), bossLocked = new AssemblyCSharp.UVUtils.AtlasImagePosition()
				};
			}
			cards.raceCardPrefab = CardPrototype();
			menu.cardContainer = cards;

			Footer footer = Child<Footer>(root, "footer");
			TLabel label = Child<TLabel>(root, "footerLabel");
			label.MeshBuilderRenderId = "Footer";
			Set(footer, "label", label);
			menu.footer = footer;
			root.SetActive(true);
			return menu;
		}

		private static RaceCard CardPrototype()
		{
			// The card prototype is wired while inactive and placed at z 1000 before activation.
			GameObject card = new GameObject("RaceCardPrototype", typeof(MeshFilter), typeof(MeshRenderer), typeof(BoxCollider));
			card.SetActive(false);
			card.AddComponent<ThreeStateUVButton>();
			RaceCard raceCard = card.AddComponent<RaceCard>();
			raceCard.levelLabel = Child<TLabel>(card, "level");
			raceCard.levelLabel.MeshBuilderRenderId = "card";
			raceCard.snail1 = Child<BaseThreeStateButton>(card, "snail1", typeof(MeshRenderer));
			raceCard.snail2 = Child<BaseThreeStateButton>(card, "snail2", typeof(MeshRenderer));
			raceCard.snail3 = Child<BaseThreeStateButton>(card, "snail3", typeof(MeshRenderer));
			raceCard.glow = Child<ParticleEmitter>(card, "glow");
			card.transform.position = new Vector3(0, 0, 1000);
			card.SetActive(true);
			return raceCard;
		}

		/// <summary>The tournament choice: one button per tournament.</summary>
		internal static TournamentMenu TournamentMenu()
		{
			GameObject root = new GameObject("TournamentScene");
			root.SetActive(false);
			TournamentMenu menu = root.AddComponent<TournamentMenu>();
			Set(menu, "tournamentCamera", Camera(root, "tournamentCamera"));
			BaseThreeStateButton[] buttons = new BaseThreeStateButton[4];
			for (int i = 0; i < 4; i++) buttons[i] = Child<BaseThreeStateButton>(root, "tournament" + (i + 1));
			Set(menu, "tournamentButtons", buttons);
			root.SetActive(true);
			return menu;
		}

		internal static ButtonBehaviour Button(GameObject parent, string name)
		{
			return Child<ButtonBehaviour>(parent, name, typeof(MeshRenderer));
		}
	}
}
