/*
 * Lets the player spend unspent attribute points on dexterity, speed and strength for the menu
 * player's current snail, and take back points spent during the same visit. Start registers the
 * screen with the menu handler and wires the buttons. Initialize, which needs the player set in
 * Start, snapshots the snail's levels and point count, and that snapshot is the floor for the
 * minus buttons. Each click changes the snail's attributes in place, keeps a local point count,
 * and then refreshes the bars and text. Leaving the screen either saves the point count with the
 * whole snail or writes the snapshot back, then returns to the character sheet.
 */
using UnityEngine;

public class AttributeMenu : MonoBehaviour {

	public Camera attr_camera;


	public TextBoxBehaviour coinBox;
	public TextBoxBehaviour header;

	public ProgressBarBehaviour dexterityBar;
	public ProgressBarBehaviour speedBar;
	public ProgressBarBehaviour strengthBar;

	public ButtonBehaviour dexterityPlus;
	public ButtonBehaviour speedPlus;
	public ButtonBehaviour strengthPlus;

	public ButtonBehaviour dexterityMinus;
	public ButtonBehaviour speedMinus;
	public ButtonBehaviour strengthMinus;

	public BaseThreeStateButton backButton;

	public TextBoxBehaviour txb_DexterityDescription;
	public TextBoxBehaviour txb_SpeedDescription;
	public TextBoxBehaviour txb_StrengthDescription;

	/// <summary>
	/// Caps each attribute can reach. Each bar is drawn as level divided by its cap, so a cap of 30
	/// with a level of 15 fills half the bar.
	/// </summary>
	public int maxStrengthLevel = 30;
	public int maxDexterityLevel = 30;
	public int maxSpeedLevel = 30;

	/// <summary>
	/// Levels captured by Initialize. The minus buttons stop at these, so points spent before this
	/// visit can't be refunded, and declining the save writes these back.
	/// </summary>
	private int defaultStrengthLevel;
	private int defaultDexterityLevel;
	private int defaultSpeedLevel;
	/// <summary>
	/// Local count of points left to spend. It differs from the snail's stored count until the
	/// player confirms saving.
	/// </summary>
	private int unusedPoints;

	private MenuHandler menuHandler;
	private MenuPlayer menuPlayer;

	void Start () {
		menuHandler = MenuHandler.GetInstance();
		
		menuHandler.attributesScreenCamera = attr_camera;
		menuHandler.attributesMenu = this;
		
		attr_camera.enabled = false;
		
		menuHandler.CheckInScene(menuHandler.attributesScreenSceneId, gameObject);

		menuPlayer = MenuPlayer.getMenuPlayerInstance ();

		// The back button is always wired, while each plus and minus button is wired only if it is
		// assigned. Initialize, however, calls all of them without a null check.
		backButton.clicked += new BaseThreeStateButton.Clicked (backButtonClicked);

		if (dexterityPlus != null) {
			dexterityPlus.clicked += new ButtonBehaviour.Clicked (dexterityPlusClicked);
		}
		if (speedPlus != null) {
			speedPlus.clicked += new ButtonBehaviour.Clicked (speedPlusClicked);
		}
		if (strengthPlus != null) {
			strengthPlus.clicked += new ButtonBehaviour.Clicked (strengthPlusClicked);
		}

		if (dexterityMinus != null) {
			dexterityMinus.clicked += new ButtonBehaviour.Clicked (dexterityMinusClicked);
		}
		if (speedMinus != null) {
			speedMinus.clicked += new ButtonBehaviour.Clicked (speedMinusClicked);
		}
		if (strengthMinus != null) {
			strengthMinus.clicked += new ButtonBehaviour.Clicked (strengthMinusClicked);
		}
	}

	public void Initialize() {
		header.Text = "Attributes";
		header.refreshOnce = true;
		dexterityBar.refreshEnabled = speedBar.refreshEnabled = strengthBar.refreshEnabled = true;

		defaultDexterityLevel = menuPlayer.CurrentSnail.SnailAttributes.Dexterity;
		defaultSpeedLevel = menuPlayer.CurrentSnail.SnailAttributes.Speed;
		defaultStrengthLevel = menuPlayer.CurrentSnail.SnailAttributes.Strength;
		unusedPoints = menuPlayer.CurrentSnail.UnUsedAttributePoints;

		// A plus button is usable only while a point remains and its attribute is below its cap.
		// Every minus button starts unusable because nothing has been spent yet in this visit.
		bool unused = unusedPoints > 0;

		if (unused && defaultDexterityLevel < maxDexterityLevel) {
			dexterityPlus.DisableRendererEnableButton ();
		} else {
			dexterityPlus.EnableRendererDisableButton ();
		}
		if (unused && defaultSpeedLevel < maxSpeedLevel) {
			speedPlus.DisableRendererEnableButton ();
		} else {
			speedPlus.EnableRendererDisableButton ();
		}
		if (unused && defaultStrengthLevel < maxStrengthLevel) {
			strengthPlus.DisableRendererEnableButton ();
		} else {
			strengthPlus.EnableRendererDisableButton ();
		}
		dexterityMinus.EnableRendererDisableButton ();
		speedMinus.EnableRendererDisableButton ();
		strengthMinus.EnableRendererDisableButton ();

		txb_DexterityDescription.Text = "Reduces the cooldown of your skills.";
		txb_SpeedDescription.Text = "Decreases the time between your slides.";
		txb_StrengthDescription.Text = "Increases the distance of your slides.";

		txb_DexterityDescription.refreshOnce = true;
		txb_SpeedDescription.refreshOnce = true;
		txb_StrengthDescription.refreshOnce = true;

		refreshProgressBars ();
	}

	/// <summary>
	/// Stops the bars from refreshing while the screen is not shown; Initialize turns them back on.
	/// </summary>
	public void Disable() {
		dexterityBar.refreshEnabled = speedBar.refreshEnabled = strengthBar.refreshEnabled = false;
	}

	/// <summary>
	/// Refunds one strength point. The strength plus button is re-enabled in every case, because a
	/// level that was just lowered is below its cap again. The minus button is disabled once the
	/// level is back at the Initialize snapshot; for example, going from 12 back to a snapshot of
	/// 10 takes two clicks.
	/// </summary>
	private void strengthMinusClicked(ButtonBehaviour button) {
		// Getting a point back when none were left makes the plus buttons below their caps usable again.
		if (unusedPoints == 0) {
			if (menuPlayer.CurrentSnail.SnailAttributes.Dexterity < maxDexterityLevel) dexterityPlus.DisableRendererEnableButton ();
			if (menuPlayer.CurrentSnail.SnailAttributes.Speed < maxSpeedLevel) speedPlus.DisableRendererEnableButton ();
			if (menuPlayer.CurrentSnail.SnailAttributes.Strength < maxStrengthLevel) strengthPlus.DisableRendererEnableButton ();
		}
		strengthPlus.DisableRendererEnableButton ();
		menuPlayer.CurrentSnail.SnailAttributes.Strength--;
		unusedPoints++;
		if (menuPlayer.CurrentSnail.SnailAttributes.Strength == defaultStrengthLevel) {
			strengthMinus.EnableRendererDisableButton ();
		}
		refreshProgressBars ();
	}
	/// <summary>
	/// Same steps as the strength refund, applied to speed.
	/// </summary>
	private void speedMinusClicked(ButtonBehaviour button) {
		if (unusedPoints == 0) {
			if (menuPlayer.CurrentSnail.SnailAttributes.Dexterity < maxDexterityLevel) dexterityPlus.DisableRendererEnableButton ();
			if (menuPlayer.CurrentSnail.SnailAttributes.Speed < maxSpeedLevel) speedPlus.DisableRendererEnableButton ();
			if (menuPlayer.CurrentSnail.SnailAttributes.Strength < maxStrengthLevel) strengthPlus.DisableRendererEnableButton ();
		}
		speedPlus.DisableRendererEnableButton ();
		menuPlayer.CurrentSnail.SnailAttributes.Speed--;
		unusedPoints++;
		if (menuPlayer.CurrentSnail.SnailAttributes.Speed == defaultSpeedLevel) {
			speedMinus.EnableRendererDisableButton ();
		}
		refreshProgressBars ();
	}
	/// <summary>
	/// Same steps as the strength refund, applied to dexterity.
	/// </summary>
	private void dexterityMinusClicked(ButtonBehaviour button) {
		if (unusedPoints == 0) {
			if (menuPlayer.CurrentSnail.SnailAttributes.Dexterity < maxDexterityLevel) dexterityPlus.DisableRendererEnableButton ();
			if (menuPlayer.CurrentSnail.SnailAttributes.Speed < maxSpeedLevel) speedPlus.DisableRendererEnableButton ();
			if (menuPlayer.CurrentSnail.SnailAttributes.Strength < maxStrengthLevel) strengthPlus.DisableRendererEnableButton ();
		}
		dexterityPlus.DisableRendererEnableButton ();
		menuPlayer.CurrentSnail.SnailAttributes.Dexterity--;
		unusedPoints++;
		if (menuPlayer.CurrentSnail.SnailAttributes.Dexterity == defaultDexterityLevel) {
			dexterityMinus.EnableRendererDisableButton ();
		}
		refreshProgressBars ();
	}
	/// <summary>
	/// Spends one point on strength. When the point being spent is the last one, all three plus
	/// buttons are disabled first, and after the increment the strength plus is also disabled at
	/// the cap. Trace: with one point left, strength 29 and a cap of 30, the result is strength 30,
	/// no points left, every plus button off, the strength minus on and a full bar.
	/// </summary>
	private void strengthPlusClicked(ButtonBehaviour button) {
		if (unusedPoints == 1) {
			dexterityPlus.EnableRendererDisableButton ();
			speedPlus.EnableRendererDisableButton ();
			strengthPlus.EnableRendererDisableButton ();
		}
		strengthMinus.DisableRendererEnableButton ();
		menuPlayer.CurrentSnail.SnailAttributes.Strength++;
		unusedPoints--;
		if (menuPlayer.CurrentSnail.SnailAttributes.Strength >= maxStrengthLevel) {
			strengthPlus.EnableRendererDisableButton ();
		}
		refreshProgressBars ();
	}
	/// <summary>
	/// Same steps as the strength purchase, applied to dexterity.
	/// </summary>
	private void dexterityPlusClicked(ButtonBehaviour button) {
		if (unusedPoints == 1) {
			dexterityPlus.EnableRendererDisableButton ();
			speedPlus.EnableRendererDisableButton ();
			strengthPlus.EnableRendererDisableButton ();
		}
		dexterityMinus.DisableRendererEnableButton ();
		menuPlayer.CurrentSnail.SnailAttributes.Dexterity++;
		unusedPoints--;
		if (menuPlayer.CurrentSnail.SnailAttributes.Dexterity >= maxDexterityLevel) {
			dexterityPlus.EnableRendererDisableButton ();
		}
		refreshProgressBars ();
	}
	private void speedPlusClicked(ButtonBehaviour button) {
		if (unusedPoints == 1) {
			dexterityPlus.EnableRendererDisableButton ();
			speedPlus.EnableRendererDisableButton ();
			strengthPlus.EnableRendererDisableButton ();
		}
		speedMinus.DisableRendererEnableButton ();
		menuPlayer.CurrentSnail.SnailAttributes.Speed++;
		unusedPoints--;
		if (menuPlayer.CurrentSnail.SnailAttributes.Speed >= maxSpeedLevel) {
			speedPlus.EnableRendererDisableButton ();
		}
		refreshProgressBars ();
	}

	/// <summary>
	/// No attribute can drop below its snapshot. So a local point count equal to the stored one
	/// means every attribute is back at its snapshot, and the scene can be left without a prompt.
	/// </summary>
	private void backButtonClicked(BaseThreeStateButton button) {
		if (unusedPoints != menuPlayer.CurrentSnail.UnUsedAttributePoints) {
			ConfirmWindow wind = new ConfirmWindow ("Are you sure to save\nthe modifications?");

			wind.OnButtonClick += new ConfirmWindow.defaultEventDelegate (cw_OnButtonClick);

			wind.OffsetToGlobalPosition = new Vector3 (0, 0, -1);
			wind.Parent = gameObject;

			wind.showConfirmDialog (); 
		} else {
			menuHandler.LoadScene(menuHandler.characterSheetSceneId);
		}


	}

	/// <summary>
	/// On confirm, the attributes already changed in place are kept, and only the point count needs
	/// copying before the full save. On cancel, the snapshots are written back without saving. Both
	/// paths return to the character sheet.
	/// </summary>
	void cw_OnButtonClick (ConfirmWindow sender, bool result)
	{
		if (result) {
			menuPlayer.CurrentSnail.UnUsedAttributePoints = unusedPoints;
			menuPlayer.CurrentSnail.SaveMeFull ();
		} else {
			menuPlayer.CurrentSnail.SnailAttributes.Dexterity = defaultDexterityLevel;
			menuPlayer.CurrentSnail.SnailAttributes.Speed = defaultSpeedLevel;
			menuPlayer.CurrentSnail.SnailAttributes.Strength = defaultStrengthLevel;
		}
		menuHandler.LoadScene(menuHandler.characterSheetSceneId);

	}

	/// <summary>
	/// The float cast keeps the division from truncating, so strength 15 with a cap of 30 gives a
	/// scale of 0.5 rather than 0. The text then picks its wording for zero, one or more points.
	/// </summary>
	private void refreshProgressBars() {
		int strengthPoints = unusedPoints;

		if (strengthBar != null) {
			strengthBar.scale = (float)(menuPlayer.CurrentSnail.SnailAttributes.Strength)/maxStrengthLevel;
		}
		if (dexterityBar != null) {
			dexterityBar.scale = (float)(menuPlayer.CurrentSnail.SnailAttributes.Dexterity)/maxDexterityLevel;
		}
		if (speedBar != null) {
			speedBar.scale = (float)(menuPlayer.CurrentSnail.SnailAttributes.Speed)/maxSpeedLevel;
		}

		if (strengthPoints == 0) {
			coinBox.Text = "You don't have unspent attribute points";			
		} else if (strengthPoints == 1) {
			coinBox.Text = "You have 1 unspent attribute point";
		} else {
			coinBox.Text = string.Format("You have {0} unspent attribute points", strengthPoints);

		}
		coinBox.refreshOnce = true;
	}
}
