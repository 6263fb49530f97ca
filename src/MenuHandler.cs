/*
 * Scene roots are registered by id through CheckInScene, and a registered id counts as loaded.
 * LoadScene and NavigateBack go through open, which switches at once to a registered scene or
 * loads it additively behind load screen 0. In that case Update makes the switch once the screen
 * is Ready. A switch hides the old scene's cameras and listeners, shows the new one's and calls
 * the matching menu's initialiser. LoadRace loads a race level directly, with no load screen and
 * no history entry.
 */
using System.Collections.Generic;
using UnityEngine;
using AssemblyCSharp.DBObj;

/// <summary>
/// Switches between the menu scenes. Each menu checks in with its root when its scene is loaded; a
/// shown scene has its cameras on (the first becomes TouchHandler.CurrentCamera) and is initialised,
/// the others are hidden. Scenes not yet loaded are loaded additively behind a load screen.
/// </summary>
public class MenuHandler : MonoBehaviour
{
	private static MenuHandler instance;

	public int mainSceneId;
	public int tournamentMenuSceneId = 1;
	public int raceMenuSceneId = 2;
	public int characterSheetSceneId = 3;
	public int attributesScreenSceneId = 4;
	public int customizeMenuSceneId = 5;
	public int coinStoreMenuSceneId = 6;
	public int optionsSceneId = 7;
	public int creditsScreenSceneId = 8;
	public int protoLevelSceneId = 9;
	public int tutorialSceneId = 10;
	/// <summary>
	/// The scene the customize menu was last entered from, other than the coin store.
	/// </summary>
	public int doneSceneId;

	public int LoadedScene;
	public int LastLoadedScene;

	public MenuAnchoring anchoring = new MenuAnchoring();
	public AdwareBanner adBanner;
	public Footer footerProto;

	public Camera attributesScreenCamera;
	public Camera creditsScreenCamera;
	public Camera customizeMenuCamera;
	public Camera optionsCamera;
	public Camera raceMenuCamera;

	public AttributeMenu attributesMenu;
	public CreditsMenu creditsScreenMenu;
	public CharacterCreateMenu customizeMenu;
	public OptionsMenu optionsMenu;
	public RaceMenu raceMenu;
	public TournamentMenu tournamentMenu;
	public CoinStoreMenu coinStoreMenu;
	public SkillSelectionMenu skillSelectionMenu;

	[SerializeField]
	private Camera mainMenuCamera;
	[SerializeField]
	private LoadScreenBehaviour[] loadScreens;

	/// <summary>
	/// Maps a scene id to its checked-in root; an id present here counts as loaded.
	/// </summary>
	private readonly Dictionary<int, GameObject> roots = new Dictionary<int, GameObject>();
	private readonly Stack<int> history = new Stack<int>();
	/// <summary>
	/// Ids asked for by PreloadScenes and not yet checked in, so a scene is never requested twice
	/// while loading.
	/// </summary>
	private readonly HashSet<int> loading = new HashSet<int>();
	private readonly List<LoadScreenBehaviour> pendingLoadScreens = new List<LoadScreenBehaviour>();
	private bool isTuning;
	/// <summary>
	/// Anchored positions saved on the first SetAnchorOffset, so offsets apply to the originals
	/// instead of adding up.
	/// </summary>
	private Vector3[] topOriginals;
	private Vector3[] bottomOriginals;

	public static MenuHandler Instance {
		get { return GetInstance(); }
	}

	public static MenuHandler GetInstance()
	{
		// Falls back to a lookup by object name, which covers calls made before this component's
		// Awake.
		if (instance == null) {
			GameObject go = GameObject.Find("MenuHandler");
			if (go != null) instance = go.GetComponent<MenuHandler>();
		}
		return instance;
	}

	void Awake()
	{
		// The first MenuHandler to wake keeps the instance; a later one does not replace it.
		if (instance == null) instance = this;
		adBanner = AdwareBanner.Instance ?? gameObject.AddComponent<AdwareBanner>();
		gameObject.AddComponent<TouchHandler>();
	}

	void Start()
	{
		// The main menu registers its own root, so returning to it never needs a load.
		CheckInScene(mainSceneId, transform.root.gameObject);
		LoadedScene = LastLoadedScene = mainSceneId;
		show(mainSceneId);
	}

	void Update()
	{
		// Walks a copy because it removes entries during the walk, and a callback may add new
		// ones.
		foreach (LoadScreenBehaviour ls in pendingLoadScreens.ToArray()) {
			// Screens without a success callback stay pending after they are Ready.
			if (ls.Ready && ls.LoadSuccessFunction != null) {
				pendingLoadScreens.Remove(ls);
				ls.LoadSuccessFunction(ls);
			}
		}
	}

	public void CheckInScene(int sceneId, GameObject sceneRoot)
	{
		roots[sceneId] = sceneRoot;
		// Checking in ends the loading state; a repeated check-in replaces the stored root.
		loading.Remove(sceneId);
		if (sceneId == raceMenuSceneId) {
			footerProto = sceneRoot.GetComponentInChildren<Footer>();
		}
	}

	/// <summary>Shows the scene; a scene already shown or already loading is left as it is. A race
	/// level that was unloaded is not a place to navigate back to.</summary>
	public void LoadScene(int sceneId)
	{
		// Example: from the race menu (2), LoadScene(5) pushes 2, sets doneSceneId to 2 and
		// isTuning to true, then opens the customize menu.
		if (sceneId == LoadedScene || loading.Contains(sceneId)) return;
		if (roots.ContainsKey(LoadedScene)) history.Push(LoadedScene);
		// Entering customize from the coin store keeps the earlier doneSceneId and isTuning.
		if (sceneId == customizeMenuSceneId && LoadedScene != coinStoreMenuSceneId) {
			doneSceneId = LoadedScene;
			isTuning = LoadedScene == raceMenuSceneId;
		}
		open(sceneId);
	}

	public void NavigateBack()
	{
		// An empty history falls back to the main menu; the scene being left is not pushed, so
		// back steps never return to it.
		open(history.Count > 0 ? history.Pop() : mainSceneId);
	}

	private void open(int sceneId)
	{
		if (roots.ContainsKey(sceneId)) {
			switchTo(sceneId);
			return;
		}
		// The callback is set after PreloadScenes returns and runs from Update once the screen
		// reports Ready.
		LoadScreenBehaviour ls = PreloadScenes(new int[] { sceneId }, 0, true);
		ls.LoadSuccessFunction = delegate(LoadScreenBehaviour screen) {
			DeactivateLoadScreen(screen);
			switchTo(sceneId);
		};
	}

	private void switchTo(int sceneId)
	{
		hide(LoadedScene);
		if (LoadedScene == attributesScreenSceneId && attributesMenu != null) attributesMenu.Disable();
		LastLoadedScene = LoadedScene;
		LoadedScene = sceneId;
		show(sceneId);
	}

	private List<Camera> cameras(int sceneId)
	{
		List<Camera> list = new List<Camera>();
		Camera registered = null;
		// Scenes with an inspector camera use only that camera. The others use every camera under
		// their root except load screen cameras, and the main scene without one gets none.
		if (sceneId == mainSceneId) registered = mainMenuCamera;
		else if (sceneId == raceMenuSceneId) registered = raceMenuCamera;
		else if (sceneId == attributesScreenSceneId) registered = attributesScreenCamera;
		else if (sceneId == customizeMenuSceneId) registered = customizeMenuCamera;
		else if (sceneId == optionsSceneId) registered = optionsCamera;
		else if (sceneId == creditsScreenSceneId) registered = creditsScreenCamera;
		if (registered != null) {
			list.Add(registered);
			return list;
		}
		GameObject root;
		if (sceneId != mainSceneId && roots.TryGetValue(sceneId, out root) && root != null) {
			foreach (Camera c in root.GetComponentsInChildren<Camera>()) {
				if (c.GetComponent<LoadScreenBehaviour>() == null) list.Add(c);
			}
		}
		return list;
	}

	private void hide(int sceneId)
	{
		foreach (Camera c in cameras(sceneId)) {
			if (c == null) continue;
			c.enabled = false;
			AudioListener l = c.GetComponent<AudioListener>();
			if (l != null) l.enabled = false;
		}
	}

	private void show(int sceneId)
	{
		List<Camera> list = cameras(sceneId);
		foreach (Camera c in list) {
			c.enabled = true;
			AudioListener l = c.GetComponent<AudioListener>();
			if (l != null) l.enabled = true;
		}
		// The first shown camera becomes the touch camera, which DraggableSlider checks against
		// its own root before a drag starts.
		if (list.Count > 0) TouchHandler.CurrentCamera = list[0];

		if (sceneId == raceMenuSceneId && raceMenu != null) raceMenu.Initialize();
		else if (sceneId == characterSheetSceneId && GUISelectedSkillContainer.Instance != null) {
			GUISelectedSkillContainer.Instance.Init();
			GUISkillPool.Instance.Init();
		}
		else if (sceneId == attributesScreenSceneId && attributesMenu != null) attributesMenu.Initialize();
		else if (sceneId == customizeMenuSceneId && customizeMenu != null) customizeMenu.Initialize(isTuning);
		else if (sceneId == coinStoreMenuSceneId && coinStoreMenu != null) coinStoreMenu.Activate();
		else if (sceneId == optionsSceneId && optionsMenu != null) optionsMenu.Initialize();
		else if (sceneId == creditsScreenSceneId && creditsScreenMenu != null) creditsScreenMenu.Initialize();
		else if (sceneId == tournamentMenuSceneId && tournamentMenu != null) tournamentMenu.isInitialized = false;
	}

	public LoadScreenBehaviour PreloadScenes(int[] sceneIds, int loadScreenIndex, bool show)
	{
		foreach (int id in sceneIds) {
			// loading.Add is false for an id already requested, so each scene is loaded at most
			// once until it checks in.
			if (!roots.ContainsKey(id) && loading.Add(id)) Application.LoadLevelAdditive(id);
		}
		// loadScreenIndex must index loadScreens; the chosen screen is given Progress as its
		// progress source.
		LoadScreenBehaviour ls = loadScreens[loadScreenIndex];
		ls.menuHandler = this;
		ls.GetProgressFunction = Progress;
		ls.Activate(sceneIds, show);
		pendingLoadScreens.Add(ls);
		return ls;
	}

	private float Progress(int[] scenes)
	{
		// The fraction of ids checked in, e.g. 2 of 3 gives 0.667; an empty or null list counts as
		// complete.
		if (scenes == null || scenes.Length == 0) return 1;
		int loaded = 0;
		foreach (int id in scenes) {
			if (roots.ContainsKey(id)) loaded++;
		}
		return (float)loaded / scenes.Length;
	}

	public void DeactivateLoadScreen(LoadScreenBehaviour loadScreen)
	{
		loadScreen.Deactivate(false);
	}

	public void UnloadScenes(int[] sceneIds)
	{
		foreach (int id in sceneIds) {
			GameObject root;
			if (roots.TryGetValue(id, out root)) {
				// The entry is removed even when the root is already gone, so the next open loads
				// the scene again.
				if (root != null) Destroy(root);
				roots.Remove(id);
			}
		}
	}

	/// <summary>Loads the selected race (the tutorial for the first race until it is completed).</summary>
	public void LoadRace()
	{
		TournamentControl tc = TournamentControl.getInstance();
		int level = protoLevelSceneId;
		if (tc.SelectedTournament == 1 && tc.SelectedRace == 1) {
			TournamentInfo saved;
			RaceInfo race;
			// The tutorial runs when race 1 of tournament 1 has no saved record or its tutorial is
			// not completed.
			bool tutorialDone = RacesDB.getInstance().load().TryGetValue(1, out saved) && saved.Races.TryGetValue(1, out race) && race.IsTutorialCompleted;
			if (!tutorialDone) level = tutorialSceneId;
		}
		InitGame2.raceStartMode = RACE_START_MODE.FROM_MENU;
		// Destroys any earlier copy of the level and drops its root, so the new load checks in
		// afresh.
		UnloadScenes(new int[] { level });
		hide(LoadedScene);
		LastLoadedScene = LoadedScene;
		LoadedScene = level;
		// Unlike open, no load screen or loading entry is used here.
		Application.LoadLevelAdditive(level);
	}

	public string GetLevelNameByLevelNumber(int levelNumber)
	{
		// Ids are tested in order, so if two fields hold the same id the first name wins; unknown
		// ids come back as their number.
		if (levelNumber == mainSceneId) return "main_menu";
		if (levelNumber == tournamentMenuSceneId) return "tournament_menu";
		if (levelNumber == raceMenuSceneId) return "race_menu";
		if (levelNumber == characterSheetSceneId) return "character_sheet";
		if (levelNumber == attributesScreenSceneId) return "attributes_screen";
		if (levelNumber == customizeMenuSceneId) return "tuning_screen";
		if (levelNumber == coinStoreMenuSceneId) return "coin_store";
		if (levelNumber == optionsSceneId) return "options";
		if (levelNumber == creditsScreenSceneId) return "credits";
		if (levelNumber == protoLevelSceneId) return "race";
		if (levelNumber == tutorialSceneId) return "tutorial";
		return levelNumber.ToString();
	}

	/// <summary>Shifts the top-anchored UI by preset.top and the bottom-anchored UI by preset.bottom.</summary>
	public void SetAnchorOffset(MenuAnchorPreset preset)
	{
		if (topOriginals == null) {
			topOriginals = System.Array.ConvertAll(anchoring.topAnchored, t => t.localPosition);
			bottomOriginals = System.Array.ConvertAll(anchoring.bottomAnchored, t => t.localPosition);
		}
		// Example: preset.top 0.5 puts every top-anchored transform 0.5 above its saved position,
		// however often it is called.
		for (int i = 0; i < anchoring.topAnchored.Length; i++) {
			anchoring.topAnchored[i].localPosition = topOriginals[i] + new Vector3(0, preset.top, 0);
		}
		for (int i = 0; i < anchoring.bottomAnchored.Length; i++) {
			anchoring.bottomAnchored[i].localPosition = bottomOriginals[i] + new Vector3(0, preset.bottom, 0);
		}
	}
}

[System.Serializable]
public class MenuAnchoring
{
	public MenuAnchorPreset topAdPreset = new MenuAnchorPreset();
	public MenuAnchorPreset bottomAdPreset = new MenuAnchorPreset();
	[SerializeField]
	internal Transform[] topAnchored = new Transform[0];
	[SerializeField]
	internal Transform[] bottomAnchored = new Transform[0];
}

[System.Serializable]
public class MenuAnchorPreset
{
	public float top;
	public float bottom;
}
