/*
 * Exercises the game's UI widgets: buttons, the tutorial button, confirm and dialog windows,
 * labels and text boxes, the part selector bar, touch input and the sound repository. Each test
 * builds its objects in code and advances frames with Frames. Presses and releases arrive as
 * messages, as mouse events through EngineHost, or through the Click helper. Objects made with
 * Inactive are filled in first and only then activated, so setup that runs on activation sees the
 * assigned fields.
 */
using System.Collections.Generic;
using System.Linq;
using AssemblyCSharp;
using AssemblyCSharp.Game;
using AssemblyCSharp.UVUtils;
using UnityEngine;
using Xunit;

namespace Tests
{
	public class WidgetTests : GameTest
	{
		[Fact]
		public void ButtonsClickOnReleaseAndSendTheirMessage()
		{
			GameObject go = new GameObject("button", typeof(MeshFilter), typeof(MeshRenderer));
			ButtonBehaviour behaviour = go.AddComponent<ButtonBehaviour>();
			int clicks = 0;
			behaviour.clicked += b => clicks++;
			Frames(1);
			// A press alone must not count; the clicked event fires only on release.
			go.SendMessage("OnTouchDown", null, SendMessageOptions.DontRequireReceiver);
			Assert.Equal(0, clicks);
			go.SendMessage("OnTouchUp", null, SendMessageOptions.DontRequireReceiver);
			Assert.Equal(1, clicks);
			// The click also starts a sound on one of the repository's AudioSources.
			Assert.Contains(AudioClipRepository.getInstance().GetComponents<AudioSource>(), s => s.isPlaying);

			// A highlight grouped under an empty object still switches on while pressed.
			GameObject highlight = new GameObject("highlight");
			GameObject glow = new GameObject("glow", typeof(MeshRenderer));
			glow.transform.parent = highlight.transform;
			behaviour.highlight = highlight;
			go.SendMessage("OnTouchDown", null, SendMessageOptions.DontRequireReceiver);
			// While pressed, the highlight's child renderer is on and the button's own renderer is
			// off; release turns the highlight off again.
			Assert.True(glow.renderer.enabled);
			Assert.False(go.renderer.enabled);
			go.SendMessage("OnTouchUp", null, SendMessageOptions.DontRequireReceiver);
			Assert.False(glow.renderer.enabled);

			GameObject menuObject = new GameObject("MenuHandler");
			MenuHandler mh = menuObject.AddComponent<MenuHandler>();
			Frames(1);
			// A scene other than mainSceneId is loaded first, so the later assert shows that
			// releasing the back button returned to the main scene.
			mh.LoadedScene = 4;
			GameObject back = new GameObject("back");
			ThreeStateUVButton uv = back.AddComponent<ThreeStateUVButton>();
			back.AddComponent<MeshFilter>();
			back.AddComponent<BackButton>();
			// The two images differ only in XPos, 0 versus 1024, so the mesh's first UV x tells
			// the states apart: 0.5 while pressed, 0 after release.
			uv.normalImage = new AtlasImagePosition { Width = 1024, Height = 1024 };
			uv.clickedImage = new AtlasImagePosition { XPos = 1024, Width = 1024, Height = 1024 };
			List<BaseThreeStateButton> fired = new List<BaseThreeStateButton>();
			uv.clicked += fired.Add;
			EngineHost.Mouse(back, "OnMouseDown");
			Assert.Equal(0.5f, back.GetComponent<MeshFilter>().mesh.uv[0].x);
			EngineHost.Mouse(back, "OnMouseUp");
			Assert.Equal(0f, back.GetComponent<MeshFilter>().mesh.uv[0].x);
			Assert.Same(uv, fired.Single());
			Assert.Equal(mh.mainSceneId, mh.LoadedScene);

			// A Disabled state and a false clickable must each swallow the click, leaving fired
			// with its single earlier entry.
			uv.ButtonState = ButtonState.Disabled;
			Click(back);
			uv.ButtonState = ButtonState.Enabled;
			uv.clickable = false;
			Click(back);
			Assert.Single(fired);

			BaseTwoStateButton two = new GameObject("two").AddComponent<BaseTwoStateButton>();
			int twoClicks = 0;
			two.clicked += b => twoClicks++;
			// A release with no press before it, then a full click, must add up to exactly one
			// clicked event.
			EngineHost.Mouse(two.gameObject, "OnMouseUp");
			Click(two.gameObject);
			Assert.Equal(1, twoClicks);
		}

		[Fact]
		public void TheTutorialButtonWaitsForTheTutorialAndCanBeSuppressed()
		{
			int loaded = 0;
			EngineHost.RegisterLevel(3, () => loaded++);
			GameObject go = new GameObject("tutorial", typeof(MeshRenderer));
			buttonHandlerTutorial button = go.AddComponent<buttonHandlerTutorial>();
			button.redirectToScene = 3;
			int clicks = 0;
			button.OnClick += b => clicks++;
			// Before NotUseAble is cleared, a click reaches no OnClick handler.
			Click(go);
			Assert.Equal(0, clicks);

			button.NotUseAble = false;
			// Handlers run in subscription order: on the next click the first raises clicks to 1,
			// so this one suppresses it and level 3 stays unloaded; on the click after, clicks is
			// 2 and the load goes through.
			button.OnClick += b => { if (clicks == 1) b.suppressClick(); };
			Click(go);
			Assert.Equal(0, loaded);
			Click(go);
			Assert.Equal(1, loaded);
			Assert.Equal(3, Application.loadedLevel);
		}

		[Fact]
		public void DialogsCloseBeforeTheirHandlersAndReportTheAnswer()
		{
			GameObject go = new GameObject("confirm");
			go.AddComponent<testcnfwind>();
			Frames(1);
			GameObject window = GameObject.Find("ConfirmWindow");
			Assert.Equal("hello world!", window.transform.Find("Message").GetComponent<TextBoxBehaviour>().Text);
			// No is clicked before Yes, and only the False answer may be logged; the window is
			// gone after the next frame.
			Click(window.transform.Find("No").gameObject);
			Click(window.transform.Find("Yes").gameObject);
			Frames(1);
			Assert.Contains("the result is False", UnityEngine.Debug.log);
			Assert.DoesNotContain("the result is True", UnityEngine.Debug.log);
			Assert.Null(GameObject.Find("ConfirmWindow"));

			// Activating the wired dialog still leaves it inactive in the hierarchy until
			// ShowDialog is called.
			GameObject dialogObject = Inactive("dialog");
			DialogWindow dialog = dialogObject.AddComponent<DialogWindow>();
			foreach (string n in new[] { "ok", "left", "right" }) new GameObject(n).transform.parent = dialogObject.transform;
			dialog.okButton = dialogObject.transform.Find("ok").gameObject.AddComponent<ThreeStateUVButton>();
			dialog.leftButton = dialogObject.transform.Find("left").gameObject.AddComponent<ThreeStateUVButton>();
			dialog.rightButton = dialogObject.transform.Find("right").gameObject.AddComponent<ThreeStateUVButton>();
			dialogObject.SetActive(true);
			Assert.False(dialogObject.activeInHierarchy);
			// Clicking left opens an OK-only dialog from inside its handler; the asserts expect
			// that new layout to survive, and a click on OK closes the whole dialog.
			dialog.leftButton.clicked += b => dialog.ShowDialog("not enough coins", DialogWindow.DialogButtons.OK);
			dialog.ShowDialog("buy?", DialogWindow.DialogButtons.LeftRightCustom);
			Assert.False(dialog.okButton.gameObject.activeInHierarchy);
			Click(dialog.leftButton.gameObject);
			Assert.True(dialog.okButton.gameObject.activeInHierarchy);
			Assert.False(dialog.leftButton.gameObject.activeInHierarchy);
			Click(dialog.okButton.gameObject);
			Assert.False(dialogObject.activeInHierarchy);
		}

		[Fact]
		public void LabelsShareTheirBuilderAndTextBoxesWrap()
		{
			TLabel a = new GameObject("a").AddComponent<TLabel>();
			TLabel b = new GameObject("b").AddComponent<TLabel>();
			// Labels naming the same builder id get no builder until a frame runs, then share one
			// object.
			a.MeshBuilderRenderId = b.MeshBuilderRenderId = "card";
			Assert.Null(a.getMeshBuilderObject());
			Frames(1);
			Assert.Same(a.getMeshBuilderObject(), b.getMeshBuilderObject());
			// RenderQueue set on one label reaches the shared builder's material.
			a.RenderQueue = 3100;
			Assert.Equal(3100, a.getMeshBuilderObject().renderer.material.renderQueue);
			// After the repository deletes the builder, an immediate redraw must create a new one
			// under the same name.
			TFontRepository.getInstance().DeleteMeshBuilders(new[] { "card" });
			Frames(1);
			a.forceRedrawImmediate();
			Assert.NotNull(a.getMeshBuilderObject());
			Assert.Equal("card", a.getMeshBuilderObject().name);

			GameObject boxObject = Inactive("box");
			TextBoxBehaviour box = boxObject.AddComponent<TextBoxBehaviour>();
			// lineLength is set by reflection before activation; the box's TLabel, which the test
			// never adds, is then expected to hold a line break.
			Scenes.Set(box, "lineLength", 12);
			TutorialTextScript tutorial = boxObject.AddComponent<TutorialTextScript>();
			tutorial.formatedText = box;
			boxObject.SetActive(true);
			tutorial.setText(3);
			Frames(1);
			Assert.Equal(Private<string>(tutorial, "text3"), box.Text);
			Assert.Contains("\n", boxObject.GetComponent<TLabel>().Text);
		}

		[Fact]
		public void ThePartBarSelectsItsPartAndScrollsBeyondFiveWithArrows()
		{
			GameObject root = new GameObject("customize");
			Camera cam = Scenes.Camera(root, "cam");
			cam.transform.position = new Vector3(0, 0, -10);
			TouchHandler.CurrentCamera = cam;
			GameObject barObject = Inactive("bar", root.transform);
			GameObject content = new GameObject("content");
			content.transform.parent = barObject.transform;
			GameObject left = new GameObject("left");
			GameObject right = new GameObject("right");
			BuildPartSelectorBar bar = barObject.AddComponent<BuildPartSelectorBar>();
			bar.mySlider = content;
			bar.leftArrow = left;
			bar.rightArrow = right;
			barObject.SetActive(true);
			Frames(1);

			// ADORNMENT with 3 is expected to give eight buttons with 353 preselected, and at the
			// strip's start only the right arrow shows.
			bar.Initialize(SelectedPartMode.ADORNMENT, 3);
			Frames(1);
			Assert.Equal("353", bar.radioButtonGroup.SelectedButton.name);
			Assert.Equal(8, content.transform.GetChildCount());
			Assert.False(left.activeInHierarchy);
			Assert.True(right.activeInHierarchy);

			List<string> picked = new List<string>();
			bar.radioButtonGroup.OneOfMyButtonsClicked += b => picked.Add(b.name);
			// The sixth child, index 5, is the button named 355.
			Click(content.transform.GetChild(5).gameObject);
			Assert.Equal(new[] { "355" }, picked);
			Assert.Equal("355", bar.radioButtonGroup.SelectedButton.name);

			DraggableSlider slider = barObject.GetComponent<DraggableSlider>();
			List<bool> moves = new List<bool>();
			slider.movementChanged += moves.Add;
			// Holding the mouse at x 480 and then at 0 drags the content past minimumPosition;
			// after release, 200 frames let it settle back within three decimals, while
			// movementChanged reports moving, then stopped.
			EngineHost.SetMouse(new Vector3(480, 320, 0), true);
			Frames(1);
			EngineHost.SetMouse(new Vector3(0, 320, 0), true);
			Frames(1);
			Assert.True(content.transform.localPosition.x < slider.minimumPosition.x);
			EngineHost.SetMouse(new Vector3(0, 320, 0), false);
			Frames(200);
			Assert.Equal(slider.minimumPosition.x, content.transform.localPosition.x, 3);
			Assert.Equal(new[] { true, false }, moves);
			Assert.True(left.activeInHierarchy);

			// With four extension parts neither arrow shows.
			bar.Refresh(SelectedPartMode.EXTENSION, 0);
			Frames(1);
			Assert.Equal(4, content.transform.GetChildCount());
			Assert.False(left.activeInHierarchy || right.activeInHierarchy);
		}

		[Fact]
		public void TouchesReachTheTouchedObjectOrItsOutsideRelease()
		{
			// The camera and a TouchHandler are needed for touches to reach the button's
			// BoxCollider.
			Camera cam = Scenes.Camera(new GameObject("touchScene"), "cam");
			cam.transform.position = new Vector3(0, 0, -10);
			TouchHandler.CurrentCamera = cam;
			new GameObject("touch").AddComponent<TouchHandler>();
			GameObject button = new GameObject("button", typeof(BoxCollider), typeof(MeshRenderer));
			ButtonBehaviour behaviour = button.AddComponent<ButtonBehaviour>();
			int clicks = 0;
			behaviour.clicked += b => clicks++;
			Frames(1);

			EngineHost.SetTouches(new Touch { fingerId = 1, position = new Vector2(480, 320), phase = TouchPhase.Began });
			Frames(1);
			EngineHost.SetTouches(new Touch { fingerId = 1, position = new Vector2(480, 320), phase = TouchPhase.Ended });
			Frames(1);
			Assert.Equal(1, clicks);

			// A second finger begins on the button but ends at 10,10, off it: no click follows and
			// the private mouseDownOccured flag is cleared.
			EngineHost.SetTouches(new Touch { fingerId = 2, position = new Vector2(480, 320), phase = TouchPhase.Began });
			Frames(1);
			EngineHost.SetTouches(new Touch { fingerId = 2, position = new Vector2(10, 10), phase = TouchPhase.Ended });
			Frames(1);
			EngineHost.SetTouches();
			Assert.Equal(1, clicks);
			Assert.False(Private<bool>(behaviour, "mouseDownOccured"));
		}

		[Fact]
		public void SoundsPlayAtTheStoredVolumeAndFollowIt()
		{
			// The volume follows the v_Effects preference both when a sound starts and on later
			// frames, so 0.4 becomes 0.9 on a playing source.
			PlayerPrefs.SetFloat("v_Effects", 0.4f);
			AudioClipRepository repo = AudioClipRepository.getInstance();
			Assert.Equal(4, repo.countDown.Length);
			repo.playAudioSource(repo.race_Coin, false, AudioType.EFFECTS);
			AudioSource source = repo.GetComponents<AudioSource>().Single();
			Assert.True(source.isPlaying);
			Assert.Equal(0.4f, source.volume);
			PlayerPrefs.SetFloat("v_Effects", 0.9f);
			Frames(1);
			Assert.Equal(0.9f, source.volume);
			repo.stopAllAudioSources(repo.race_Coin);
			Assert.False(source.isPlaying);
			// Playing a null clip must add no AudioSource.
			repo.playAudioSource(null, false, AudioType.EFFECTS);
			Assert.Single(repo.GetComponents<AudioSource>());
		}
	}
}
