using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using AssemblyCSharp;
using AssemblyCSharp.SocialGame;
using UnityEngine;
using Xunit;

namespace Tests
{
	public class EngineOnlyTests : GameTest
	{
		[Fact]
		public void TextWrapsToTheLineLengthAndWidth()
		{
			Assert.Equal(new[] { "the quick", "brown fox" }, WrapUtility.wrapByTextLength("the quick brown fox", 10));
			Assert.Equal(new[] { "one line" }, WrapUtility.wrapByTextLength("one line", 0));

			// Every character gets the same font type and id; string.Concat later calls each
			// TCharacter's ToString, so the wrapped lines are compared as text.
			List<TCharacter> chars = "ab cd ef".Select(c => new TCharacter(c, TFontType.Default, "id")).ToList();
			List<List<TCharacter>> lines = WrapUtility.wrapByTextWidth(chars, 4);
			Assert.Equal(new[] { " ab cd", "ef" }, lines.Select(l => string.Concat(l)).ToArray());
			Assert.Single(WrapUtility.wrapByTextWidth(chars, 0));
		}

		[Fact]
		public void ASnapshotPrintsAndParsesBackAndATreePrintsItsChildren()
		{
			GameObject go = new GameObject("snail");
			// The fractional position makes the round trip through ToString and the parsing
			// constructor check that the text keeps enough digits to give back equal floats.
			go.transform.position = new Vector3(1.234f, 2, -3.05f);
			go.transform.rotation = Quaternion.Euler(10, 20, 30);
			SnapshotData data = new SnapshotData(go.transform);
			SnapshotData parsed = new SnapshotData(data.ToString());
			Assert.Equal("snail", parsed.GameObjectName);
			Assert.Equal(new Vector3(1.234f, 2, -3.05f), parsed.Position);
			Assert.Equal(go.transform.rotation, parsed.Rotation);

			SimpleTree tree = new SimpleTree(data);
			tree.Root.addChild(new SimpleTreeNode(data));
			Assert.Equal(data + "#" + data + "*", tree.ToString());
		}

		[Fact]
		public void ExperienceGrowsWithPositionAndShrinksWithTimeSlowed()
		{
			Assert.Equal(1695, ExperienceLevel_Calculator.GetAttributeParams(2, 10, 40));
			Assert.Equal(0, ExperienceLevel_Calculator.GetAttributeParams(5, 0, 40));
		}

		[Fact]
		public void TheSemaphoreAdmitsUpToItsAllowanceAndRefusesAReleaseAtZero()
		{
			// With one allowed item the first P succeeds and the second is refused; one V frees
			// the slot, a second V at zero throws and leaves the count at zero, so the next P
			// succeeds and the one after is refused.
			Semaphore s = new Semaphore { AllowedItems = 1 };
			Assert.True(s.P());
			Assert.False(s.P());
			s.V();
			// Assert.Throws<Exception> passes only for an exception of exactly type Exception, not
			// for a subclass.
			Assert.Throws<Exception>(() => s.V());
			Assert.True(s.P());
			Assert.False(s.P());
		}

		[Fact]
		public void TransformHelpersFindResetProjectAndAlign()
		{
			GameObject root = new GameObject("root");
			GameObject child = new GameObject("child");
			child.transform.parent = root.transform;
			GameObject deep = new GameObject("deep");
			deep.transform.parent = child.transform;
			deep.transform.localPosition = new Vector3(1, 1, 1);
			deep.transform.localScale = new Vector3(2, 2, 2);
			// The stub's Transform.Find looks only among direct children for each path part, so
			// the grandchild is found here only if FindRecursively searches deeper.
			Assert.Same(deep.transform, root.transform.FindRecursively("deep"));
			deep.transform.resetToOrigin();
			Assert.Equal(Vector3.zero, deep.transform.localPosition);
			Assert.Equal(new Vector2(1, 2), new Mathf().Abs(new Vector2(-1, 2)));

			Camera cam = new GameObject("cam").AddComponent<Camera>();
			cam.orthographic = true;
			cam.transform.position = new Vector3(0, 0, -10);
			TouchHandler.CurrentCamera = cam;
			Rect r = new Bounds(Vector3.zero, new Vector3(2, 2, 0)).ToScreenSpace(cam);
			Assert.Equal(new Vector3(480, 320, 0), TransformUtils.ScreenMiddle);
			// 2 / 10f * 640 is 128 pixels, the box's 2 units out of 10 over the 640-pixel screen
			// height; the last argument compares to 3 decimals, and 480 by 320 above is half of
			// the 960 by 640 screen EngineHost.Reset sets.
			Assert.Equal(2 / 10f * 640, r.height, 3);

			GameObject anchored = new GameObject("anchored");
			anchored.transform.position = new Vector3(5, 5, 0);
			anchored.AddComponent<AnchorSetter>().doRefresh = true;
			// One frame lets World.RunFrame send Start and then Update to the new AnchorSetter
			// before its y is read.
			Frames(1);
			Assert.Equal(0, anchored.transform.position.y, 4);

			GameObject spring = new GameObject("spring");
			spring.transform.position = new Vector3(10, 0, 0);
			// SpringPosition is made with new and never attached, so only this loop steps it: one
			// call per step toward zero with 0.2 as the last argument, at most 200 steps, stopping
			// at the first that reports arrival, after which the position must equal zero exactly.
			SpringPosition sp = new SpringPosition();
			bool done = false;
			for (int i = 0; i < 200 && !done; i++) done = sp.SpringToPosition(spring.transform, Vector3.zero, true, 0.2f);
			Assert.True(done);
			Assert.Equal(Vector3.zero, spring.transform.position);

			anchored.AddComponent<TableLayout>().StartCoroutine(TransformUtils.MoveToPosition(anchored.transform, new Vector3(0, 3, 0), 0.5f));
			// 30 frames of 0.02 s make 0.6 s, more than the move's 0.5 s; World.RunFrame ticks the
			// TableLayout's coroutines after Update, and the range accepts y from 2.8 to the
			// target 3.
			Frames(30);
			Assert.InRange(anchored.transform.position.y, 2.8f, 3f);
		}

		[Fact]
		public void TheTableLaysChildrenOutInRowsAndColumnsOrderedAndByMessage()
		{
			GameObject table = Inactive("table");
			// Children go in as c, a, b, so only the Ascending order lines them up as a, b, c.
			foreach (string n in new[] { "c", "a", "b" }) new GameObject(n).transform.parent = table.transform;
			TableLayout layout = table.AddComponent<TableLayout>();
			layout.columns = 2;
			layout.horizontalPadding = 2;
			layout.verticalPadding = 1;
			layout.orderMode = TableLayout.OrderMode.Ascending;
			table.SetActive(true);
			Frames(1);
			// The expected slots read as x = (column + 1) * 2 and y = -(row + 1) * 1: a first at
			// column 0, row 0 gives (2, -1), b gives (4, -1), and c wraps to column 0 of row 1 at
			// (2, -2).
			Assert.Equal(new Vector3(2, -1, 0), table.transform.Find("a").localPosition);
			Assert.Equal(new Vector3(4, -1, 0), table.transform.Find("b").localPosition);
			Assert.Equal(new Vector3(2, -2, 0), table.transform.Find("c").localPosition);

			GameObject start = new GameObject("start");
			GameObject faller = new GameObject("faller");
			faller.AddComponent<FallingDownTest>().initPosser = start;
			faller.transform.parent = table.transform;
			layout.positioningMode = TableLayout.PositioningMode.Rows;
			layout.Refresh();
			Frames(60);
			// In name order the faller comes fourth, after a, b and c, so it takes column 1 of row
			// 1: x = 2 * 2 = 4, y = -2, after 60 frames (1.2 s).
			Assert.Equal(new Vector3(4, -2, 0), faller.transform.localPosition);

			layout.Clear();
			// No frame is stepped, so World.FlushDestroys has not run and the count reads the
			// children list exactly as Clear leaves it.
			Assert.Equal(0, table.transform.GetChildCount());
		}

		[Fact]
		public void ACentredTableWithAFullLastRowCentresOnItsRows()
		{
			GameObject table = Inactive("table");
			for (int i = 0; i < 6; i++) new GameObject("item" + i).transform.parent = table.transform;
			TableLayout layout = table.AddComponent<TableLayout>();
			layout.columns = 3;
			layout.horizontalPadding = layout.verticalPadding = 1;
			layout.centerPivot = true;
			table.SetActive(true);
			Frames(1);
			// Three columns one unit apart centre on x = -1, 0, 1 and two rows on y = 0.5 and
			// -0.5, so item0 is the top-left slot and item5 the bottom-right; the check goes
			// through Vector3's == operator, not Assert.Equal.
			Assert.True(new Vector3(-1, 0.5f, 0) == table.transform.Find("item0").localPosition);
			Assert.True(new Vector3(1, -0.5f, 0) == table.transform.Find("item5").localPosition);
		}

		[Fact]
		public void AScriptsExceptionIsLoggedAndTheRestOfTheFrameRuns()
		{
			// The looker is expected to throw a NullReferenceException in this bare world;
			// World.Message catches the TargetInvocationException from Invoke and logs its inner
			// exception, which the count matches.
			new GameObject("looker").AddComponent<CsigaRotate>();
			GameObject turner = new GameObject("turner");
			turner.AddComponent<rotateObject>().speed = 90;
			int errors = Debug.log.Count(l => l.StartsWith("Error: System.NullReferenceException"));
			Frames(1);
			Assert.Equal(errors + 1, Debug.log.Count(l => l.StartsWith("Error: System.NullReferenceException")));
			// 1.8 degrees is speed 90 times one 0.02-second frame, so the turner still updated in
			// the frame where the looker threw.
			Assert.Equal(1.8f, turner.transform.eulerAngles.y, 3);
		}

		[Fact]
		public void AFadeAskedForAgainEveryFrameWhileHeldKeepsFading()
		{
			GameObject fader = new GameObject("fader", typeof(MeshRenderer));
			fader.AddComponent<TweenFader>();
			Frames(1);
			// No release is set before the 50 frames, so the button stays down for all of them as
			// far as this test goes.
			EngineHost.SetMouse(Vector3.zero, true);
			Frames(50);
			Assert.True(fader.renderer.material.GetColor("_Color").a > 0.3f);
		}

		[Fact]
		public void SmallBehavioursDoTheirOneThing()
		{
			GameObject bar = new GameObject("bar");
			bar.AddComponent<ResizableObject>().width = 0.5f;
			// No frame is stepped, so the scale and position follow from AddComponent and the
			// width assignment alone.
			Assert.Equal(0.5f, bar.transform.localScale.x);
			Assert.Equal(2.5f, bar.transform.position.x, 4);

			GameObject quad = Inactive("quad");
			quad.AddComponent<MeshFilter>();
			UVReSetter uv = quad.AddComponent<UVReSetter>();
			uv.pixelMode = true;
			uv.refresh = true;
			uv.Width = uv.Height = 512;
			quad.SetActive(true);
			Frames(1);
			Assert.Equal(new Vector2(0, 0.75f), quad.GetComponent<MeshFilter>().sharedMesh.uv[0]);

			// The looker at (5, 0, 5) and the object named Point at (0, 0, 5) differ by (-5, 0,
			// 0), so after a frame the looker's forward is expected as the unit vector (-1, 0, 0).
			new GameObject("Point").transform.position = new Vector3(0, 0, 5);
			GameObject looker = new GameObject("looker");
			looker.transform.position = new Vector3(5, 0, 5);
			looker.AddComponent<CsigaRotate>();
			Frames(1);
			Assert.True((looker.transform.forward - new Vector3(-1, 0, 0)).magnitude < 1e-4f);

			GameObject shot = new GameObject("shot");
			shot.AddComponent<TakeScreenshot>();
			// Deleting before the key press keeps a file left by an earlier run from passing the
			// check; deleting after leaves none behind.
			File.Delete("Screenshot.png");
			EngineHost.PressKey(KeyCode.F12);
			Frames(1);
			Assert.True(File.Exists("Screenshot.png"));
			File.Delete("Screenshot.png");

			GameObject cam = new GameObject("cam", typeof(Camera));
			cam.AddComponent<setTHcameraToThis>();
			Frames(1);
			Assert.Same(cam.GetComponent<Camera>(), TouchHandler.CurrentCamera);

			GameObject fader = new GameObject("fader", typeof(MeshRenderer));
			fader.AddComponent<TweenFader>();
			Frames(1);
			EngineHost.SetMouse(Vector3.zero, true);
			// The button is down for one frame only; 200 frames (4 s) after release the alpha must
			// be back at 1 to 3 decimals.
			Frames(1);
			EngineHost.SetMouse(Vector3.zero, false);
			Frames(200);
			Assert.Equal(1, fader.renderer.material.GetColor("_Color").a, 3);

			GameObject on = new GameObject("on", typeof(MeshRenderer));
			GameObject off = new GameObject("off", typeof(MeshRenderer));
			GameObject toggle = new GameObject("toggle");
			TestScript test = toggle.AddComponent<TestScript>();
			test.on = on;
			test.off = off;
			Frames(1);
			Assert.False(on.renderer.enabled);
			EngineHost.Mouse(toggle, "OnMouseDown");
			Assert.True(on.renderer.enabled);
			Assert.False(off.renderer.enabled);
		}

		[Fact]
		public void DragFlightAndEditorBehavioursMoveAndRecord()
		{
			GameObject snail = new GameObject("snail");
			GameObject spinner = new GameObject("spinner");
			RotateTest rotate = spinner.AddComponent<RotateTest>();
			rotate.Objektum = snail;
			Frames(1);
			EngineHost.SetMouse(new Vector3(100, 0, 0), true);
			EngineHost.Mouse(spinner, "OnMouseDown");
			EngineHost.SetMouse(new Vector3(340, 0, 0), true);
			Frames(1);
			// The pointer moved from x = 100 to x = 340, a 240-pixel drag to the right, and the
			// snail's yaw is expected at 310 degrees, checked as -50 after taking 360 away.
			Assert.Equal(-50, snail.transform.eulerAngles.y - 360, 1);
			EngineHost.Mouse(spinner, "OnMouseUp");
			Assert.True(rotate.isScroll);
			Frames(100);
			Assert.False(rotate.isScroll);

			GameObject cam = new GameObject("flight", typeof(InterpolateCameraScript));
			CameraMoveTest flight = cam.AddComponent<CameraMoveTest>();
			flight.timeToArrive = 2;
			// Run steps 0.02-second frames, its 1e-4 slack keeping float drift from adding a
			// frame; the three runs reach 3.1 s, 5.3 s and 11.3 s in all.
			EngineHost.Run(3.1f);
			Assert.Equal(flight.moveToStart.x, cam.transform.position.x, 3);
			EngineHost.Run(2.2f);
			Assert.True(cam.transform.position.z > flight.moveToStart.z + flight.diatanceOriginal);
			EngineHost.Run(6f);
			Assert.Equal(flight.moveToEnd, cam.transform.position);

			GameObject anim = new GameObject("anim", typeof(Animation));
			playanim play = anim.AddComponent<playanim>();
			play.anim = new AnimationClip { name = "wave" };
			play.play = true;
			Frames(1);
			Assert.True(anim.animation["wave"].enabled);

			GameObject gizmo = new GameObject("gizmo");
			gizmo.AddComponent<GizmoDrawer>().bound = new Rect(1, 2, 3, 4);
			GameObject viewport = new GameObject("viewport", typeof(Camera));
			ViewPortVisualizer visualizer = viewport.AddComponent<ViewPortVisualizer>();
			visualizer.markerProto = new GameObject("marker").transform;
			visualizer.updateOnce = true;
			Frames(1);
			// World.RunFrame never sends OnDrawGizmos or OnDrawGizmosSelected, so both are
			// broadcast by hand to every active object.
			EngineHost.Broadcast("OnDrawGizmosSelected");
			EngineHost.Broadcast("OnDrawGizmos");
			// Rect(1, 2, 3, 4) has x 1, y 2 and width 3, so the expected line from (1, 2) to (4,
			// 2) is its edge at y = 2, with 4 = 1 + 3.
			Assert.Contains(Gizmos.drawn, d => d.StartsWith("line (1.0, 2.0, 0.0) (4.0, 2.0, 0.0)"));
			Assert.Equal(viewport.camera.ViewportToWorldPoint(new Vector3(0.5f, 0.5f, 10.3f)), visualizer.l7.position);

			GameObject particles = new GameObject("particles");
			particles.AddComponent<SetParticleRenderQueue>().renderQueue = 3200;
			Frames(1);
			// The object is built with no ParticleRenderer, yet one is expected after a frame,
			// holding the 3200 render queue.
			Assert.Equal(3200, particles.GetComponent<ParticleRenderer>().material.renderQueue);

			GameObject[] planes = { new GameObject("p0", typeof(MeshRenderer)), new GameObject("p1", typeof(MeshRenderer)) };
			GalleryBehaviour gallery = new GameObject("gallery").AddComponent<GalleryBehaviour>();
			gallery.initialplanes = planes;
			gallery.selectedIndex = 1;
			Frames(1);
			Assert.Equal(new[] { false, true }, planes.Select(p => p.renderer.enabled));
			gallery.ShowPicture(0);
			Assert.Equal(new[] { true, false }, planes.Select(p => p.renderer.enabled));
			// A gallery that starts with nothing selected shows a picture grouped under an empty object.
			GameObject album = new GameObject("album");
			GameObject picture = new GameObject("picture", typeof(MeshRenderer));
			picture.transform.parent = album.transform;
			GalleryBehaviour none = new GameObject("emptyGallery").AddComponent<GalleryBehaviour>();
			none.initialplanes = new[] { album };
			none.selectedIndex = -1;
			Frames(1);
			none.ShowPicture(0);
			Assert.True(picture.renderer.enabled);

			GameObject replay = new GameObject("replay", typeof(MeshRenderer));
			replay.AddComponent<ReplayMenuButton>();
			replay.AddComponent<ReplayButtonsHandling>();
			EngineHost.Mouse(replay, "OnMouseDown");
			// Only the blue channel is compared: 0 for black and 1 for blue, enough to tell the
			// two apart.
			Assert.Equal(Color.black.b, replay.renderer.material.color.b);
			EngineHost.Mouse(replay, "OnMouseUp");
			Assert.Equal(Color.blue.b, replay.renderer.material.color.b);
			Assert.Contains("felengetted a videót", UnityEngine.Debug.log);

			Touch touch = new Touch { fingerId = 3, tapCount = 1, position = new Vector2(5, 6), phase = TouchPhase.Ended };
			TouchInfo info = touch.ConvertToTouchInfo(MouseUpPosition.Outside);
			Assert.Equal(MouseUpPosition.Outside, info.touchUpRelativePosition);
			Assert.True(touch.CompareWithPhaseChangeTolerance(new Touch { fingerId = 3, tapCount = 1, phase = TouchPhase.Began }));
			Assert.Equal("v_Effects", AudioType.EFFECTS.getTag());
		}

		[Fact]
		public void TheSplashFadesInWaitsFadesOutAndReportsToItsTarget()
		{
			GameObject target = new GameObject("target");
			FinishedProbe probe = target.AddComponent<FinishedProbe>();
			GameObject go = Inactive("splash");
			SplashScreen splash = go.AddComponent<SplashScreen>();
			splash.enable = true;
			splash.splashLogo = new Texture2D(100, 50);
			splash.finishedEventTarget = target;
			splash.finishedEventName = "Done";
			go.SetActive(true);
			EngineHost.Run(3);
			Assert.False(probe.done);
			// 430,295,100,50 is the 100 by 50 logo centred on the 960 by 640 screen: (960 - 100) /
			// 2 = 430 and (640 - 50) / 2 = 295.
			Assert.Contains(GUI.drawn, d => d.Contains("430,295,100,50"));
			EngineHost.Run(6);
			Assert.True(probe.done);
			Assert.Null(go.GetComponent<SplashScreen>());
		}

		private class FinishedProbe : MonoBehaviour
		{
			public bool done;
			/// <summary>
			/// Private with no parameter: World.FindMethod searches non-public instance methods,
			/// and World.Message falls back to the no-argument form when no one-argument method
			/// matches.
			/// </summary>
			void Done() { done = true; }
		}

		[Fact]
		public void AnalyticsReachFlurryOnAPlayerAndOnlyTheLogInTheEditor()
		{
			GameObject go = new GameObject("flurry");
			FlurryLogger logger = go.AddComponent<FlurryLogger>();
			logger.IsEnabled = false;
			EngineHost.SetPlatform(RuntimePlatform.WindowsEditor);
			logger.Initialize();
			int before = FlurryAgent.Instance.Events.Count;
			FlurryLogger.LogEvent("editor_event");
			Assert.Equal(before, FlurryAgent.Instance.Events.Count);

			EngineHost.SetPlatform(RuntimePlatform.Android);
			logger.Initialize();
			FlurryLogger.LogEvent("race_end", new Dictionary<string, string> { { "win", "y" } });
			Assert.Equal("race_end", FlurryAgent.Instance.Events.Last());
			// Broadcast sends the true or false with OnApplicationPause to every active object;
			// the session must close on pause, reopen on resume and close on quit.
			EngineHost.Broadcast("OnApplicationPause", true);
			Assert.False(FlurryAgent.Instance.SessionOpen);
			EngineHost.Broadcast("OnApplicationPause", false);
			Assert.True(FlurryAgent.Instance.SessionOpen);
			EngineHost.Broadcast("OnApplicationQuit");
			Assert.False(FlurryAgent.Instance.SessionOpen);

			// An iOS device starts the iOS agent, not Android's.
			new GameObject("MenuPlayer").AddComponent<MenuPlayer>();
			EngineHost.SetPlatform(RuntimePlatform.IPhonePlayer);
			logger.Initialize();
			Assert.Equal(FlurryLogger.FlurryPlatform.iOS, FlurryLogger.Platform);
			Assert.Equal("Flurry init", UnityEngine.Debug.log.Last());
			Assert.False(FlurryAgent.Instance.SessionOpen);
		}

		[Fact]
		public void AdsFallBackWhenNoAdArrivesAndRespectTheFrequency()
		{
			EngineHost.SetPlatform(RuntimePlatform.Android);
			GameObject go = new GameObject("ads");
			AdwareBanner banner = go.AddComponent<AdwareBanner>();
			banner.androidPublisherID = "pub";
			ChartboostPersistent chartboost = go.AddComponent<ChartboostPersistent>();
			InterstitialManager interstitials = go.AddComponent<InterstitialManager>();
			interstitials.defaultAdMobInterstitialUnitID = "unit";
			interstitials.adMobCustomIds = new InterstitialManager.CustomAdMobInterstitialID[0];
			new GameObject("MenuPlayer").AddComponent<MenuPlayer>();

			banner.Init();
			Assert.True(banner.enableBanner);
			Assert.Equal(AdwareBanner.BannerType.NOTHING, banner.ActiveBannerType);
			banner.RemoveBannerAd();
			Assert.False(banner.enableBanner);

			interstitials.Init();
			EngineHost.Run(interstitials.interstitialFrequency + 1, 0.5f);
			interstitials.TryShowInterstitial(InterstitialManager.InterstitialName.main_menu);
			Assert.Contains("Chartboost: showInterstitial main_menu", UnityEngine.Debug.log);
			int shown = UnityEngine.Debug.log.Count(l => l.StartsWith("AdMob: requestInterstital"));
			interstitials.TryShowInterstitial(InterstitialManager.InterstitialName.main_menu);
			Assert.Equal(shown, UnityEngine.Debug.log.Count(l => l.StartsWith("AdMob: requestInterstital")));

			go.SendMessage("InterstitialDismissingScreenEvent");
			Assert.Equal("[InterstitialManager]: interstitialDismissingScreenEvent", UnityEngine.Debug.log.Last(l => l.StartsWith("[InterstitialManager]")));
		}

		[Fact]
		public void BillingAnswersUnpaidUnlessATestMakesThePurchaseSucceed()
		{
			EngineHost.SetPlatform(RuntimePlatform.Android);
			InAppBillingManager billing = new GameObject("billing").AddComponent<InAppBillingManager>();
			billing.Initialize(new[] { "coins_100" });
			List<string> results = new List<string>();
			List<Product> inventory = null;
			billing.SubscribeToEvents(p => inventory = p, id => results.Add("paid " + id), e => results.Add("error"));
			billing.QueryInventory(new[] { "coins_100" });
			Assert.True(billing.PurchaseProduct("coins_100"));
			// Stepping a frame lets World.RunFrame run the answers queued with World.Later, before
			// any Start or Update.
			Frames(1);
			Assert.Equal(new[] { "error" }, results);

			GoogleIAB.TestQueryInventory(new List<GooglePurchase>(), new List<GoogleSkuInfo> { new GoogleSkuInfo { productId = "coins_100", price = "$0.99", title = "100 coins" } });
			Assert.Equal("$0.99", inventory.Single().Price);
			GoogleIAB.TestSucceedPurchase("coins_100");
			Assert.Equal("paid coins_100", results.Last());

			StoreKitHandler storeKit = new GameObject("storekit").AddComponent<StoreKitHandler>();
			storeKit.products = new List<Product>();
			storeKit.InitInAppPurchasing();
			// The asserts expect the semicolon-separated string's third field as the product name
			// and its last as the id GetProductByID looks up.
			storeKit.gameObject.SendMessage("InApp_ProductLoaded", "0.99;A pack;Pack;coins_100");
			Assert.Equal("Pack", storeKit.GetProductByID("coins_100").Name);
		}

		[Fact]
		public void TapjoyAwardsOrSpendsTheDifferenceOnSync()
		{
			EngineHost.SetPlatform(RuntimePlatform.Android);
			GameObject go = new GameObject("tapjoy");
			TapJoyManager tapjoy = go.AddComponent<TapJoyManager>();
			tapjoy.IsEnabled = true;
			tapjoy.Initialize();
			tapjoy.ActionComplete("race");
			int start = TapjoyPoints();
			// Syncing to start + 30 awards 30 points and syncing to start + 20 then spends 10,
			// with 30 frames stepped each time before the balance is read.
			tapjoy.SyncTapPoints(start + 30);
			Frames(30);
			Assert.Equal(start + 30, TapjoyPoints());
			tapjoy.SyncTapPoints(start + 20);
			Frames(30);
			Assert.Equal(start + 20, TapjoyPoints());

			// A failed balance query cancels the sync that waits for it.
			tapjoy.SyncTapPoints(start + 50);
			tapjoy.FailedToReceiveTapPointsHandler("offline");
			Frames(30);
			Assert.Equal(start + 20, TapjoyPoints());
		}

		private static int TapjoyPoints()
		{
			return (int)typeof(TapjoyAndroid).GetField("points", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic).GetValue(null);
		}

		[Fact]
		public void GameCenterAsksTheSignInStandInAndItsTestButtonSticks()
		{
			EngineHost.SetPlatform(RuntimePlatform.IPhonePlayer);
			ISocialGame game = new GameCenterManager();
			game.AuthenticateUser();
			Assert.False(game.IsUserAuthenticated);
			Assert.False(game.ReportAchievementProgress("a", 50));

			GameObject button = new GameObject("gameCenterButton");
			button.AddComponent<GameCenterTest>().achievementMode = false;
			BaseThreeStateButton test = button.AddComponent<BaseThreeStateButton>();
			Frames(1);
			Click(button);
			Click(button);
			Assert.Contains("Authentication failed", UnityEngine.Debug.log);
			Assert.Equal(ButtonState.Enabled, test.ButtonState);

			Achievement a = new Achievement { id = "a", percentCompleted = 100 };
			bool? reported = null;
			// reported starts null and .Value on a null bool? throws, so reading false also shows
			// the callback ran.
			a.ReportProgress(ok => reported = ok);
			Assert.True(a.completed);
			Assert.False(reported.Value);
		}

		[Fact]
		public void GameCircleKeepsWhisperStringsWhileTheServiceIsNeverReady()
		{
			GameObject go = new GameObject("circle");
			AmazonGameCircleManagerEX circle = go.AddComponent<AmazonGameCircleManagerEX>();
			PluginManager.activePlugins = new PluginManager.PluginActivation { amazonWhisperSync = true };
			circle.Initialize();
			circle.UpdateAchievement("first_win", 100);
			AmazonGameCircleManagerEX.SetWhisperString("snail", "Swifty");
			Assert.Equal("Swifty", AmazonGameCircleManagerEX.GetWhisperString("snail"));
		}

		[Fact]
		public void PluginsFollowTheEdition()
		{
			GameObject go = Inactive("plugins");
			PluginManager pm = go.AddComponent<PluginManager>();
			pm.androidFreePluginActivation = new PluginManager.PluginActivation { flurry = true };
			pm.flurry = go.AddComponent<FlurryLogger>();
			pm.adBanner = go.AddComponent<AdwareBanner>();
			// Activation alone, with the platform still the WindowsPlayer that EngineHost.Reset
			// sets, already makes the Android free activation the active one, as the same
			// instance.
			go.SetActive(true);
			Assert.Same(pm.androidFreePluginActivation, PluginManager.activePlugins);
			EngineHost.SetPlatform(RuntimePlatform.Android);
			pm.InitializePlugins();
			Assert.True(pm.flurry.IsEnabled);
			Assert.False(pm.adBanner.enableBanner);
		}
	}
}
