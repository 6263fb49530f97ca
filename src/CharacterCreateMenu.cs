/*
 * Runs the snail customisation screen, keeping two copies of the four editable part codes:
 * snailPreview shows whatever the player is trying, and currentSnail keeps only the choices
 * already unlocked. Start finds MenuHandler and MenuPlayer and hooks up the buttons. Initialize
 * must run after Start, because it reads menuPlayer, and before any Done press, because it loads
 * mySkins for checkBodyParts. Clicking an icon changes the preview and shows a price sign for a
 * locked part. Clicking a tab or Done first runs checkBodyParts and offers a purchase dialog.
 * Committing writes currentSnail back into the player's snail and its saved unlocks.
 */
using UnityEngine;
using System;
using AssemblyCSharp;
using AssemblyCSharp.DBObj;
using AssemblyCSharp.UVUtils;
using AssemblyCSharp.Reference;

public class CharacterCreateMenu : MonoBehaviour {

	/// <summary>
	/// When a dialog button's tagInfo equals this text, HandleMyWindowleftButtonhandleclicked sends
	/// the player toward buying coins instead of committing parts.
	/// </summary>
	private const string buyCoinButton = "BUY COIN";
	public DialogWindow tutorialDialog;
	public Camera customizeCamera;
	public BaseThreeStateButton backButton = null;
	public TLabel coinMesaure = null;
	public buttonHandler confirmButton;
    public SetSnailPartsScript snailPreview = null;
	public RadioButtonGroupContainer	partList = null;
	public BuildPartSelectorBar			partSelectorBuilder = null;

	public int redirectOnSave = -1;
	public int arrivedFromScene =-1;

	
	MenuHandler		   menuHandler;
	MenuPlayer		   menuPlayer = null;

	/// <summary>
	/// Working copy of the snail's parts: index 0 is PartCodes[0] (head/body), 1 is PartCodes[2]
	/// (shell), 2 is PartCodes[3] (adornment), 3 is PartCodes[4] (extension). PartCodes[1] is never
	/// read or written here. An entry changes only when the chosen part is unlocked or bought, so
	/// tableButtonClicked can restore the preview from it.
	/// </summary>
	int[]			   currentSnail = new int[4];

	/// <summary>
	/// Tab currently shown. Initialize sets it, and tableButtonClicked parses it from a table
	/// button name.
	/// </summary>
	SelectedPartMode	partMode = SelectedPartMode.SHELL;

	SkinsDB				mySkins;
	/// <summary>
	/// Price of the last purchase considered. checkBodyParts sets it to a sum, and
	/// RefreshIconsWhenTableClicked and buyCurrentBodyPart then overwrite it with a single part's
	/// price. HandleMyWindowleftButtonhandleclicked deducts whatever value it holds at that moment.
	/// </summary>
	int					currency;
	
	public ThreeStateUVButton	coinStore;
	

	public MeshRenderer chainedSign;

	/// <summary>
	/// Atlas regions for the sign beside the part list. Body, shell and adornment always use free.
	/// Extension codes 1, 2 and 3 use tier1, tier2 and tier3, and code 0 uses free with the sign
	/// hidden.
	/// </summary>
	[Serializable]
	public class ChainedSignAtlas
	{
		public AtlasImagePosition free = null;
		public AtlasImagePosition tier1 = null;
		public AtlasImagePosition tier2 = null;
		public AtlasImagePosition tier3 = null;
	}
	public ChainedSignAtlas chainedSignAtlas = null;

	public Transform speedBarTransform = null;
	
	public UVSetter chainedSignUVSetter;
	public TLabel bodyPartNameLabel;
			
	/// <summary>
	/// Fixed atlas rectangles for the dialog's custom left and right buttons. Each normal image
	/// sets XPos to 446, while its clicked twin leaves XPos at AtlasImagePosition's default and
	/// shares the same row and size.
	/// </summary>
	[Serializable]
	public class DialogAtlas
	{
		public readonly AtlasImagePosition buyButtonNormal = new AtlasImagePosition { XPos=446, YPos = 920, Height = 131, Width = 434};
		public readonly AtlasImagePosition buyButtonClicked = new AtlasImagePosition { YPos = 920, Height = 131, Width = 434};
		
		public readonly AtlasImagePosition cancelButtonNormal = new AtlasImagePosition { XPos=446, YPos = 639, Height = 131, Width = 434};
		public readonly AtlasImagePosition cancelButtonClicked = new AtlasImagePosition { YPos = 639, Height = 131, Width = 434};

        public readonly AtlasImagePosition buyCoinButtonNormal = new AtlasImagePosition { XPos=446, YPos = 1064, Height = 131, Width = 434};
        public readonly AtlasImagePosition buyCoinButtonClicked = new AtlasImagePosition { YPos = 1064, Height = 131, Width = 434};
	}
	DialogAtlas myUvAtlas = new DialogAtlas();

	public GameObject	buyNowSign = null;
	public TLabel		buyNowSignPrice = null;
	public ParticleEmitter peBuyNowSign;
	public ParticleEmitter peGlowBuyNowSign;
	public BaseThreeStateButton		buyNowButton = null;
	/// <summary>
	/// Tracks whether the buy-now sign is out or on its way out. switchBuyButtonOn and
	/// switchBuyButtonOff act only when this flag changes, so repeated calls start no extra iTween
	/// moves.
	/// </summary>
	bool buyNowIsOn = false;
	Vector3 buyNowSignPricePosition;

	
	// Use this for initialization
	void Start () 
	{
		// A failed lookup is only printed, and Start goes on; menuHandler then stays unset for the
		// handlers that use it later.
		try
		{			
			menuHandler = GameObject.Find("MenuHandler").GetComponent<MenuHandler>();
			menuHandler.customizeMenuCamera = customizeCamera;
			menuHandler.customizeMenu = this;
			// The customisation camera starts disabled here, and MenuHandler receives it through
			// customizeMenuCamera.
			customizeCamera.enabled = false;
			menuHandler.CheckInScene(menuHandler.customizeMenuSceneId, base.gameObject);
		}
		catch(Exception)
		{
			print ("An error occured during search for MenuHandler!");
		}		
			
		try
		{			
			menuPlayer = GameObject.Find("MenuPlayer").GetComponent<MenuPlayer>();
		}
		catch(Exception)
		{
			print ("An error occured during search for MenuPlayer!");
		}

		backButton.clicked += backButton_OnClick;

		// The coin store button gets a click handler only when in-app purchasing is active;
		// otherwise it is made unclickable.
		if (PluginManager.activePlugins.inAppPurchasing)
		{
			coinStore.clicked += HandleCoinStorehandleclicked;
		}
		else
		{
			coinStore.clickable = false;
		}

		buyNowSignPricePosition = buyNowSignPrice.transform.position; // Cache the un-animated original position of the text

		buyNowButton.clicked += HandleBuyNowButtonhandleclicked;

		// partList holds the tab buttons, whose names are SelectedPartMode member names or "DONE".
		// The selector bar's group holds icons whose names are numeric part IDs, parsed with
		// int.Parse in RefreshWhenIconClicked and SetPartNameLabel.
		partList.OneOfMyButtonsClicked 					+= RefreshIconsWhenTableClicked;
		partSelectorBuilder.gameObject.GetComponent<RadioButtonGroupContainer>().OneOfMyButtonsClicked 	+= RefreshWhenIconClicked;

		// This handler is attached to the shared CoinsDB instance, so OnDestroy removes it to keep
		// the instance from calling into a destroyed menu.
		CoinsDB.getInstance().OnCoinChanged += HandleCoinsDBOnCoinChanged;
	}
	
	/// <summary>
	/// Prepares one visit to the screen. isTuning opens the EXTENSION tab; otherwise the BODY tab
	/// opens. It reads menuPlayer, which Start assigns, so Start must have run first.
	/// </summary>
	public void Initialize(bool isTuning) 
	{
		InterstitialManager.Instance.TryShowInterstitial(InterstitialManager.InterstitialName.tuning_screen);

		var Param = new System.Collections.Generic.Dictionary<string,string>();
		// The analytics event records the name of the scene that was loaded before this one.
		Param.Add("lastScreen",MenuHandler.Instance.GetLevelNameByLevelNumber(MenuHandler.GetInstance().LastLoadedScene));
		FlurryLogger.LogEvent("tuning_screen",Param);

		// A progress value of 0 triggers the tutorial message. doneClicked and the Done dialog
		// handlers save 1, so the message shows until the player leaves through one of those
		// paths.
		if(PlayerProgressDB.Load() == 0)
		{
			tutorialDialog.ShowDialog("This is the Tuning shop where you can customize your snail!",DialogWindow.DialogButtons.OK);
		}

		TLabel coinMesaureTemp = coinMesaure;
		coinMesaureTemp.Text = CoinsDB.getInstance().load().ToString();
        
        // Set the current snails parts
        snailPreview.head       = menuPlayer.CurrentSnail.PartCodes[0];
        snailPreview.shell      = menuPlayer.CurrentSnail.PartCodes[2];
        snailPreview.adornment  = menuPlayer.CurrentSnail.PartCodes[3];
        snailPreview.extension  = menuPlayer.CurrentSnail.PartCodes[4];
		
		if(isTuning)
		{
			partMode = SelectedPartMode.EXTENSION;
		}
		else
		{
			partMode = SelectedPartMode.BODY;
		}

		// Make a working copy of the snails parts
		currentSnail[0] = menuPlayer.CurrentSnail.PartCodes[0];
		// The same index mapping as the preview above, so preview and working copy start out
		// equal.
		currentSnail[1] = menuPlayer.CurrentSnail.PartCodes[2];
		currentSnail[2] = menuPlayer.CurrentSnail.PartCodes[3];
		currentSnail[3] = menuPlayer.CurrentSnail.PartCodes[4];
		
		partList.Initialize((int)partMode);

		// This sets the sign and speed bar for the opening tab. For extension codes 1 to 3 the bar
		// width is 0.25 times the code; code 2, for example, gives tier2 and a scale of 0.5. An
		// extension code outside 0 to 3 matches no case and leaves the sign and bar as they were.
		switch(partMode)
		{
			case SelectedPartMode.BODY:
				chainedSign.gameObject.SetActiveRecursively(true);
				chainedSignUVSetter.SetUVs(chainedSignAtlas.free);
				switchBuyButtonOff();
				speedBarTransform.localScale = new Vector3(0, 1, 1);
				break;
			case SelectedPartMode.SHELL:
				chainedSign.gameObject.SetActiveRecursively(true);
				chainedSignUVSetter.SetUVs(chainedSignAtlas.free);
				switchBuyButtonOff();
				speedBarTransform.localScale = new Vector3(0, 1, 1);
				break;
			case SelectedPartMode.ADORNMENT:
				switch(currentSnail[2])
				{
					case 0: chainedSign.gameObject.SetActiveRecursively(false); break;
					default: chainedSign.gameObject.SetActiveRecursively(true); break;
				}
				chainedSignUVSetter.SetUVs(chainedSignAtlas.free);
				switchBuyButtonOff();
				speedBarTransform.localScale = new Vector3(0, 1, 1);
				break;
			case SelectedPartMode.EXTENSION:
				switch(currentSnail[3])
				{
					case 0:
						chainedSignUVSetter.SetUVs(chainedSignAtlas.free);
						speedBarTransform.localScale = new Vector3(0, 1, 1);
						switchBuyButtonOff();
						chainedSign.gameObject.SetActiveRecursively(false);
						break;
					case 1: 
						chainedSign.gameObject.SetActiveRecursively(true);
						chainedSignUVSetter.SetUVs(chainedSignAtlas.tier1);
						speedBarTransform.localScale = new Vector3(.25f, 1, 1);
						switchBuyButtonOff();
						break;
					case 2: 
						chainedSign.gameObject.SetActiveRecursively(true);
						chainedSignUVSetter.SetUVs(chainedSignAtlas.tier2);
						speedBarTransform.localScale = new Vector3(.50f, 1, 1);
						switchBuyButtonOff();
						break;
					case 3: 
						chainedSign.gameObject.SetActiveRecursively(true); 
						chainedSignUVSetter.SetUVs(chainedSignAtlas.tier3);
						speedBarTransform.localScale = new Vector3(.75f, 1, 1);
						switchBuyButtonOff();
						break;
				}
				break;
		}
		
		// The selector bar is told which code to highlight: the preview's extension when tuning,
		// and snailPreview.body otherwise.
		if(isTuning)
			partSelectorBuilder.Initialize(partMode, snailPreview.extension);
		else
			partSelectorBuilder.Initialize(partMode, snailPreview.body);
		
		mySkins = SkinsDB.getInstance();
		// mySkins must be loaded before checkBodyParts runs, because that method reads it.
		mySkins.load();
		
		// This must follow partSelectorBuilder.Initialize, since SetPartNameLabel reads that bar's
		// selected button.
		SetPartNameLabel(true);		
	}

	void OnDestroy()
	{
		CoinsDB.getInstance().OnCoinChanged -= HandleCoinsDBOnCoinChanged;
	}

	void HandleCoinsDBOnCoinChanged (int newCoinAmount)
	{
		coinMesaure.Text = newCoinAmount.ToString();
	}
	
	void HandleBuyNowButtonhandleclicked (BaseThreeStateButton button)
	{
		buyCurrentBodyPart();
	}
	
void buyCurrentBodyPart()
{
	// The price comes from the icon currently selected in the bar, not from checkBodyParts, so a
	// single charge of that icon's price commits the whole preview.
	SnailParts thisCharacter = BodypartLoader.DecodeFromCode(int.Parse(partSelectorBuilder.radioButtonGroup.SelectedButton.name));	
	int thisCharactersPartcode = thisCharacter.partcode;
	currency = thisCharacter.price;
	
	// The check passes at equal amounts. With a price of 50 and 50 coins the purchase goes through
	// and leaves 0.
	if(currency <= CoinsDB.getInstance().load())
	{
		switchBuyButtonOff();
		
		// On success all four preview slots are committed, not just the part that was priced.
		currentSnail[0] = snailPreview.head;
		currentSnail[1] = snailPreview.shell;
		currentSnail[2] = snailPreview.adornment;
		currentSnail[3] = snailPreview.extension;
		CoinsDB c = CoinsDB.getInstance();
		// CoinCount is reloaded before the subtraction so the deduction starts from the stored
		// balance.
		c.load();
		c.CoinCount -= currency;
		c.save();
		coinMesaure.Text = CoinsDB.getInstance().load().ToString();
		coinMesaure.forceRedraw();
		menuPlayer.CurrentSnail.PartCodes[0] = currentSnail[0];
		menuPlayer.CurrentSnail.PartCodes[2] = currentSnail[1];
		menuPlayer.CurrentSnail.PartCodes[3] = currentSnail[2];
		menuPlayer.CurrentSnail.PartCodes[4] = currentSnail[3];
		
		SkinsDB.getInstance().unlockSkin(SnailPartType.SHELL,currentSnail[1],menuPlayer.CurrentSnail.Name);
		SkinsDB.getInstance().unlockSkin(SnailPartType.ADORNMENT,currentSnail[2],menuPlayer.CurrentSnail.Name);
		// Extensions are tiered: choosing code 3 unlocks codes 1, 2 and 3, and code 0 unlocks
		// nothing.
		for (int i = 1; i <= currentSnail[3]; ++i)
		{
			SkinsDB.getInstance().unlockSkin(SnailPartType.EXTENSION,i,menuPlayer.CurrentSnail.Name);
		}
		SkinsDB.getInstance().unlockSkin(SnailPartType.BODY,currentSnail[0],menuPlayer.CurrentSnail.Name);
		SkinsDB.getInstance().save();
		menuPlayer.CurrentSnail.SaveMeFull();
	}
	else
	{
		// Without enough coins, the player is sent to the coin store when in-app purchasing is
		// active, and shown a message otherwise.
		if (PluginManager.activePlugins.inAppPurchasing)
		{
			menuHandler.LoadScene(menuHandler.coinStoreMenuSceneId);
		}
		else
		{
			tutorialDialog.ShowDialog("You don't have enough coins!", DialogWindow.DialogButtons.OK);
		}
	}
	
}

	void HandleCoinStorehandleclicked (BaseThreeStateButton button)
	{
		MenuHandler menuHandler = MenuHandler.GetInstance();
		menuHandler.LoadScene(menuHandler.coinStoreMenuSceneId);
	}
	
	/// <summary>
	/// Dispatches on the button's tagInfo: "DONE" commits through doneClicked, and any other tag is
	/// taken as a tab name.
	/// </summary>
	void HandleMyWindowrightButtonhandleclicked (BaseThreeStateButton button)
	{
		if(button.tagInfo == "DONE")
		{
			doneClicked();
		}
		else
		{
			tableButtonClicked(button.tagInfo);
		}
	}
	
	/// <summary>
	/// Unless the tag is the coin-store tag, this copies the whole preview into currentSnail and
	/// deducts the current value of currency without checking the balance. It then routes by tag
	/// just as the right-button handler does.
	/// </summary>
	void HandleMyWindowleftButtonhandleclicked (BaseThreeStateButton button)
	{
		if(button.tagInfo == buyCoinButton)
		{
			if (PluginManager.activePlugins.inAppPurchasing)
			{
				menuHandler.LoadScene(menuHandler.coinStoreMenuSceneId);
			}
			else
			{
				tutorialDialog.ShowDialog("You don't have enough coins!", DialogWindow.DialogButtons.OK);
			}
		}
		else
		{
			currentSnail[0] = snailPreview.head;
			currentSnail[1] = snailPreview.shell;
			currentSnail[2] = snailPreview.adornment;
			currentSnail[3] = snailPreview.extension;
			CoinsDB c = CoinsDB.getInstance();
			c.load();
			c.CoinCount -= currency;
			c.save();
			coinMesaure.Text = CoinsDB.getInstance().load().ToString();
			coinMesaure.forceRedraw();
			if(button.tagInfo == "DONE")
			{
				doneClicked();
			}
			else
			{
				tableButtonClicked(button.tagInfo);
			}
		}
	}

	
	/// <summary>
	/// The icon's name decodes to a SnailParts entry. The preview always takes the new code, but
	/// currentSnail takes it only when the part is unlocked. CheckHandleLocked also slides the
	/// price sign in or out.
	/// </summary>
	void RefreshWhenIconClicked(BaseRadioButtonGroup button)
	{
		SnailParts thisCharacter = BodypartLoader.DecodeFromCode(int.Parse(button.name));
		if (thisCharacter.snailpart != SelectedPartMode.EXTENSION)
			bodyPartNameLabel.Text = thisCharacter.name;
		else
			bodyPartNameLabel.Text = string.Empty;
		
switch (thisCharacter.snailpart)
{
	case SelectedPartMode.BODY:
			chainedSign.gameObject.SetActiveRecursively(true);
			snailPreview.head = thisCharacter.partcode;
			chainedSignUVSetter.SetUVs(chainedSignAtlas.free);
			speedBarTransform.localScale = new Vector3(0, 1, 1);
			switchBuyButtonOff();
			// For body, shell and adornment, the sign is retracted first, so a locked part's sign
			// is started again by CheckHandleLocked, which then shows the new price.
			if (SkinsDB.getInstance().isPartUnlocked(SnailPartType.BODY,thisCharacter.partcode, menuPlayer.CurrentSnail.Name) == true)
				currentSnail[0] = thisCharacter.partcode;
			if (CheckHandleLocked(SnailPartType.BODY, SelectedPartMode.BODY, thisCharacter.partcode) == false)
				currentSnail[0] = thisCharacter.partcode;
		break;
		case SelectedPartMode.SHELL:
			chainedSign.gameObject.SetActiveRecursively(true);
			snailPreview.shell = thisCharacter.partcode;
			chainedSignUVSetter.SetUVs(chainedSignAtlas.free);
			speedBarTransform.localScale = new Vector3(0, 1, 1);
			switchBuyButtonOff();
			if (SkinsDB.getInstance().isPartUnlocked(SnailPartType.SHELL,thisCharacter.partcode, menuPlayer.CurrentSnail.Name) == true)
				currentSnail[1] = thisCharacter.partcode;
			if (CheckHandleLocked(SnailPartType.SHELL, SelectedPartMode.SHELL, thisCharacter.partcode) == false)
				currentSnail[1] = thisCharacter.partcode;
			break;
	case SelectedPartMode.ADORNMENT:
			switch(thisCharacter.partcode)
			{
				case 0: chainedSign.gameObject.SetActiveRecursively(false); break;
				default: chainedSign.gameObject.SetActiveRecursively(true); break;
			}
			snailPreview.adornment = thisCharacter.partcode;
			chainedSignUVSetter.SetUVs(chainedSignAtlas.free);
			speedBarTransform.localScale = new Vector3(0, 1, 1);
			switchBuyButtonOff();
			if (SkinsDB.getInstance().isPartUnlocked(SnailPartType.ADORNMENT,thisCharacter.partcode, menuPlayer.CurrentSnail.Name) == true)
				currentSnail[2] = thisCharacter.partcode;
			if (CheckHandleLocked(SnailPartType.ADORNMENT, SelectedPartMode.ADORNMENT, thisCharacter.partcode) == false)
				currentSnail[2] = thisCharacter.partcode;
		break;
	case SelectedPartMode.SKIN:
		break;
	// Extensions skip the isPartUnlocked test and rely only on CheckHandleLocked. The speed bar
	// animates over 0.5 s for codes 1 to 3 and snaps to 0 for code 0.
	case SelectedPartMode.EXTENSION:
			snailPreview.extension = thisCharacter.partcode;
			switch(thisCharacter.partcode)
			{
				case 0:
					chainedSignUVSetter.SetUVs(chainedSignAtlas.free);
					speedBarTransform.localScale = new Vector3(0, 1, 1);					
					chainedSign.gameObject.SetActiveRecursively(false);
					break;
				case 1: 	
					chainedSign.gameObject.SetActiveRecursively(true);
					chainedSignUVSetter.SetUVs(chainedSignAtlas.tier1);
					iTween.ScaleTo(speedBarTransform.gameObject,new Vector3(.25f,1,1),.5f);					
					break;
                case 2: 
                    chainedSign.gameObject.SetActiveRecursively(true);
                    chainedSignUVSetter.SetUVs(chainedSignAtlas.tier2);
                    iTween.ScaleTo(speedBarTransform.gameObject,new Vector3(.50f,1,1),.5f);
                    break;
				case 3:  
					chainedSign.gameObject.SetActiveRecursively(true);
					chainedSignUVSetter.SetUVs(chainedSignAtlas.tier3);
					iTween.ScaleTo(speedBarTransform.gameObject,new Vector3(.75f,1,1),.5f);
					break;
			}
			if (CheckHandleLocked(SnailPartType.EXTENSION, SelectedPartMode.EXTENSION, thisCharacter.partcode) == false)
				currentSnail[3] = thisCharacter.partcode;
			break;
			
		}
	}	
		
	/// <summary>
	/// Handles a tab or Done click. checkBodyParts runs first to find any locked part in the
	/// preview. When nothing is locked the click acts at once; otherwise the shared tutorialDialog
	/// is set up as a buy/cancel prompt. Each dialog handler detaches itself, so handlers do not
	/// pile up over repeated prompts.
	/// </summary>
	void RefreshIconsWhenTableClicked(BaseRadioButtonGroup button)
	{
		SelectedPartMode partToUnlock = checkBodyParts();
		if(button.name == "DONE")
		{
			if(partToUnlock == SelectedPartMode.NONE)
			{
				doneClicked();
			}
			else
			{
				// On Done, the price shown comes only from the preview's extension, whichever slot
				// checkBodyParts reported, and it replaces the sum checkBodyParts computed.
				int partID =  BodypartLoader.CodeFromBodyPart(SelectedPartMode.EXTENSION, snailPreview.extension);
				currency = BodypartLoader.DecodeFromCode(partID).price;
				if(currency <= CoinsDB.getInstance().load())
				{
					tutorialDialog.leftButton.clicked += HandlePopupLeftButtonClicked;
					tutorialDialog.leftButton.normalImage = myUvAtlas.buyButtonNormal;
					tutorialDialog.leftButton.clickedImage = myUvAtlas.buyButtonClicked;

				}
				else
				{
					tutorialDialog.leftButton.clicked += HandlePopupBuyCoinLeftButtonClicked;
					tutorialDialog.leftButton.normalImage = myUvAtlas.buyCoinButtonNormal;
					tutorialDialog.leftButton.clickedImage = myUvAtlas.buyCoinButtonClicked;
				}

				tutorialDialog.rightButton.clicked += HandlePopupRightButtonClicked;
				tutorialDialog.rightButton.normalImage = myUvAtlas.cancelButtonNormal;
				tutorialDialog.rightButton.clickedImage = myUvAtlas.cancelButtonClicked;
				switch(snailPreview.extension)
				{
					case 1: tutorialDialog.ShowDialog("Do you really want to buy the Bronze speed package?",DialogWindow.DialogButtons.LeftRightCustom);
						break;
					case 2: tutorialDialog.ShowDialog("Do you really want to buy the Silver speed package?",DialogWindow.DialogButtons.LeftRightCustom);
						break;
					case 3: tutorialDialog.ShowDialog("Do you really want to buy the Gold speed package?",DialogWindow.DialogButtons.LeftRightCustom);
						break;
					// If the extension is not 1 to 3, for example 0 while the body is locked, the
					// handlers just attached are removed again and no dialog opens.
					default: tutorialDialog.leftButton.clicked -= HandlePopupLeftButtonClicked;									
							 tutorialDialog.leftButton.clicked -= HandlePopupBuyCoinLeftButtonClicked;
							 tutorialDialog.rightButton.clicked -= HandlePopupRightButtonClicked;		
							break;
				}															
			}
		}
		else
		{					
			if(partToUnlock == SelectedPartMode.NONE)
			{
				tableButtonClicked(button.name);
			}
			else
			{
				// The left button gets the same handler whether or not the player can afford the
				// part; only its image changes. buyCurrentBodyPart itself decides between buying
				// and the coin store.
				int partID =  GetPartID(partToUnlock);
				currency =  BodypartLoader.DecodeFromCode(partID).price;
				if(currency <= CoinsDB.getInstance().load())
				{
					tutorialDialog.leftButton.normalImage = myUvAtlas.buyButtonNormal;
					tutorialDialog.leftButton.clickedImage = myUvAtlas.buyButtonClicked;
					
				}
				else
				{
					tutorialDialog.leftButton.normalImage = myUvAtlas.buyCoinButtonNormal;
					tutorialDialog.leftButton.clickedImage = myUvAtlas.buyCoinButtonClicked;
				}
				
				tutorialDialog.leftButton.clicked += HandleTableButtonPopupLeftButtonClicked;
				// Both dialog buttons carry the clicked tab's name, so either choice ends by
				// switching to that tab.
				tutorialDialog.leftButton.tagInfo = button.name;

				tutorialDialog.rightButton.clicked += HandleTableButtonPopupRightButtonClicked;
				tutorialDialog.rightButton.tagInfo = button.name;
				tutorialDialog.rightButton.normalImage = myUvAtlas.cancelButtonNormal;
				tutorialDialog.rightButton.clickedImage = myUvAtlas.cancelButtonClicked;

				tutorialDialog.ShowDialog(string.Format("Would you like to buy the {0}?",BodypartLoader.DecodeFromCode(partID).name),DialogWindow.DialogButtons.LeftRightCustom);
			}
		}		
	}

	/// <summary>
	/// Returns the encoded ID of the preview's part for the given mode, or -1 for any other mode.
	/// For BODY it reads snailPreview.body, while checkBodyParts reads snailPreview.head.
	/// </summary>
	int GetPartID(SelectedPartMode partToBeUnlocked)
	{
		int ID = -1;
		switch(partToBeUnlocked)
		{
			case SelectedPartMode.BODY: ID = BodypartLoader.CodeFromBodyPart(SelectedPartMode.BODY, snailPreview.body);
				break;
			case SelectedPartMode.SHELL: ID = BodypartLoader.CodeFromBodyPart(SelectedPartMode.SHELL, snailPreview.shell);
				break;
			case SelectedPartMode.ADORNMENT: ID = BodypartLoader.CodeFromBodyPart(SelectedPartMode.ADORNMENT, snailPreview.adornment);
				break;
			case SelectedPartMode.EXTENSION: ID = BodypartLoader.CodeFromBodyPart(SelectedPartMode.EXTENSION, snailPreview.extension);
				break;
			default: break;
		}
		return ID;
	}
	
	/// <summary>
	/// Shows or hides the label mesh. When the label is shown, its text is the name of the icon
	/// selected in the bar.
	/// </summary>
	void SetPartNameLabel(bool isVisible)
	{
		MeshRenderer mr = (MeshRenderer)bodyPartNameLabel.getMeshBuilderObject().renderer;
		mr.enabled = isVisible;
		if(isVisible)
		{
			SnailParts thisCharacter = BodypartLoader.DecodeFromCode(int.Parse(partSelectorBuilder.radioButtonGroup.SelectedButton.name));
			bodyPartNameLabel.Text = thisCharacter.name;
		}
	}

	/// <summary>
	/// Detaches the Done-dialog handlers before going to the coin store. The analytics event logs
	/// the player's committed parts, which this path leaves unchanged.
	/// </summary>
	void HandlePopupBuyCoinLeftButtonClicked (BaseThreeStateButton button)
	{
		tutorialDialog.leftButton.clicked -= HandlePopupBuyCoinLeftButtonClicked;
		tutorialDialog.rightButton.clicked -= HandlePopupRightButtonClicked;
		
		menuHandler.LoadScene(menuHandler.coinStoreMenuSceneId);
		flurryTuningDone();
	}

	/// <summary>
	/// Cancel on a tab prompt: switching tabs resets the preview to currentSnail, which drops the
	/// locked part.
	/// </summary>
	void HandleTableButtonPopupRightButtonClicked(BaseThreeStateButton button)
	{
		tutorialDialog.rightButton.clicked -= HandleTableButtonPopupRightButtonClicked;
		tutorialDialog.leftButton.clicked -= HandleTableButtonPopupLeftButtonClicked;
		tableButtonClicked(button.tagInfo);
	}

	/// <summary>
	/// Buy on a tab prompt: the purchase attempt comes first, so the tab switch sees the updated
	/// currentSnail when the purchase succeeded.
	/// </summary>
	void HandleTableButtonPopupLeftButtonClicked(BaseThreeStateButton button)
	{
		tutorialDialog.rightButton.clicked -= HandleTableButtonPopupRightButtonClicked;
		tutorialDialog.leftButton.clicked -= HandleTableButtonPopupLeftButtonClicked;
		buyCurrentBodyPart();
		tableButtonClicked(button.tagInfo);
	}
	/// <summary>
	/// Cancel on the Done prompt leaves the screen only while the customise scene is loaded. A
	/// doneSceneId of 0 or below falls back to mainSceneId.
	/// </summary>
	void HandlePopupRightButtonClicked(BaseThreeStateButton button)
	{
		tutorialDialog.leftButton.clicked -= HandlePopupLeftButtonClicked;
		tutorialDialog.leftButton.clicked -= HandlePopupBuyCoinLeftButtonClicked;
		tutorialDialog.rightButton.clicked -= HandlePopupRightButtonClicked;

		if (PlayerProgressDB.Load() == 0)
		{
			PlayerProgressDB.Save(1);
		}

		if (menuHandler.LoadedScene == menuHandler.customizeMenuSceneId)
		{
			if (menuHandler.doneSceneId <= 0)
				menuHandler.doneSceneId = menuHandler.mainSceneId;
			menuHandler.LoadScene(menuHandler.doneSceneId);
		}
		flurryTuningDone();
	}
	/// <summary>
	/// The done scene is loaded after the purchase attempt, whatever that attempt did.
	/// </summary>
	void HandlePopupLeftButtonClicked(BaseThreeStateButton button)
	{
		tutorialDialog.leftButton.clicked -= HandlePopupLeftButtonClicked;
		tutorialDialog.rightButton.clicked -= HandlePopupRightButtonClicked;
		buyCurrentBodyPart();

		if (menuHandler.doneSceneId <= 0)
			menuHandler.doneSceneId = menuHandler.mainSceneId;
				
		menuHandler.LoadScene(menuHandler.doneSceneId);
		
		if (PlayerProgressDB.Load() == 0)
		{
			PlayerProgressDB.Save(1);
		}
		
		flurryTuningDone();
	}
	/// <summary>
	/// Logs the raw codes from the player's snail, not the preview, and leaves without committing
	/// anything.
	/// </summary>
	void backButton_OnClick(BaseThreeStateButton sender)
	{
        var Param = new System.Collections.Generic.Dictionary<string,string>();
        Param.Add("body",menuPlayer.CurrentSnail.PartCodes[0].ToString());
        Param.Add("shell",menuPlayer.CurrentSnail.PartCodes[2].ToString());
        Param.Add("adornments",menuPlayer.CurrentSnail.PartCodes[3].ToString());
        Param.Add("boost settings",menuPlayer.CurrentSnail.PartCodes[4].ToString());

        FlurryLogger.LogEvent("tuning_back",Param);
		menuHandler.NavigateBack();
	}
	
	/// <summary>
	/// Returns the preview's code for the mode, or -1 for modes without a slot.
	/// </summary>
	int GetCurrentPartCodeByBodyPart(SelectedPartMode bodyPart)
	{
		switch(bodyPart)
		{
			case SelectedPartMode.BODY:
				return snailPreview.head;
			case SelectedPartMode.SHELL:
				return snailPreview.shell;
			case SelectedPartMode.ADORNMENT:
				return snailPreview.adornment;
			case SelectedPartMode.EXTENSION:
				return snailPreview.extension;
			default: 
				return -1;
		}
	}
	
	
	
	/// <summary>
	/// Sums into currency the prices of every locked part in the preview and returns the slot found
	/// last. Checks run in the order adornment, extension, body, shell. If the adornment costs 100
	/// and the shell 200, and both are locked, it returns SHELL with currency at 300. NONE means
	/// everything shown is owned.
	/// </summary>
	SelectedPartMode checkBodyParts()
	{
		SelectedPartMode returnValue = SelectedPartMode.NONE;
		currency = 0;
		
		// When the head code does not map to a SKIN ID, all four slots are checked. Adornment and
		// extension code 0 count as none, but body and shell have no zero exemption.
		if(BodypartLoader.CodeFromBodyPart(SelectedPartMode.SKIN, snailPreview.head) == -1)
		{
			if ((snailPreview.adornment != 0) && 
				(!mySkins.isPartUnlocked(SnailPartType.ADORNMENT,snailPreview.adornment, menuPlayer.CurrentSnail.Name)) )
			{
				returnValue =  SelectedPartMode.ADORNMENT;
				int partID =  BodypartLoader.CodeFromBodyPart(SelectedPartMode.ADORNMENT, snailPreview.adornment);
				currency += BodypartLoader.DecodeFromCode(partID).price;
			}
			if ((snailPreview.extension != 0) && 
				(!mySkins.isPartUnlocked(SnailPartType.EXTENSION,snailPreview.extension, menuPlayer.CurrentSnail.Name)) )
			{
				returnValue =  SelectedPartMode.EXTENSION;
				int partID =  BodypartLoader.CodeFromBodyPart(SelectedPartMode.EXTENSION, snailPreview.extension);
				currency +=  BodypartLoader.DecodeFromCode(partID).price;
			}
			if (!mySkins.isPartUnlocked(SnailPartType.BODY,snailPreview.head, menuPlayer.CurrentSnail.Name))
			{
				returnValue = SelectedPartMode.BODY;
				int partID =  BodypartLoader.CodeFromBodyPart(SelectedPartMode.BODY, snailPreview.head);
				currency +=  BodypartLoader.DecodeFromCode(partID).price;
			}
			
			if (!mySkins.isPartUnlocked(SnailPartType.SHELL,snailPreview.shell, menuPlayer.CurrentSnail.Name))
			{
				returnValue = SelectedPartMode.SHELL;
				int partID =  BodypartLoader.CodeFromBodyPart(SelectedPartMode.SHELL, snailPreview.shell);
				currency += BodypartLoader.DecodeFromCode(partID).price;
			}
		}
		else
		{
			// When the head is a skin, only the body is checked, and it is priced through its SKIN
			// ID.
			if (!mySkins.isPartUnlocked(SnailPartType.BODY,snailPreview.head, menuPlayer.CurrentSnail.Name))
			{					
				returnValue = SelectedPartMode.BODY;
				int partID =  BodypartLoader.CodeFromBodyPart(SelectedPartMode.SKIN, snailPreview.head);
				currency += BodypartLoader.DecodeFromCode(partID).price;
			}
		}
		return returnValue;
	}
	
	
	/// <summary>
	/// Commits currentSnail, not the preview, and saves the unlocks and the snail before leaving.
	/// Callers reach this only when checkBodyParts found nothing locked, so the two copies then
	/// hold only owned parts.
	/// </summary>
	void doneClicked()
	{
		menuPlayer.CurrentSnail.PartCodes[0] = currentSnail[0];
		menuPlayer.CurrentSnail.PartCodes[2] = currentSnail[1];
		menuPlayer.CurrentSnail.PartCodes[3] = currentSnail[2];
		menuPlayer.CurrentSnail.PartCodes[4] = currentSnail[3];
		
		SkinsDB.getInstance().unlockSkin(SnailPartType.SHELL,currentSnail[1],menuPlayer.CurrentSnail.Name);
		SkinsDB.getInstance().unlockSkin(SnailPartType.ADORNMENT,currentSnail[2],menuPlayer.CurrentSnail.Name);
		for (int i = 1; i <= currentSnail[3]; ++i)
		{
			SkinsDB.getInstance().unlockSkin(SnailPartType.EXTENSION,i,menuPlayer.CurrentSnail.Name);
		}
		SkinsDB.getInstance().unlockSkin(SnailPartType.BODY,currentSnail[0],menuPlayer.CurrentSnail.Name);
		SkinsDB.getInstance().save();
		menuPlayer.CurrentSnail.SaveMeFull();
		if (menuHandler.doneSceneId <= 0)
			menuHandler.doneSceneId = menuHandler.mainSceneId;
			
		menuHandler.LoadScene(menuHandler.doneSceneId);
		
		if (PlayerProgressDB.Load() == 0)
		{
			PlayerProgressDB.Save(1);
		}
		
		flurryTuningDone();
	}

	/// <summary>
	/// Logs the names of the committed parts, looked up through GetBodyPartName.
	/// </summary>
	void flurryTuningDone()
	{
		var Param = new System.Collections.Generic.Dictionary<string, string>();
		Param.Add("body", GetBodyPartName(SelectedPartMode.BODY,menuPlayer.CurrentSnail.PartCodes[0]));
		Param.Add("shell", GetBodyPartName(SelectedPartMode.SHELL,menuPlayer.CurrentSnail.PartCodes[2]));
		Param.Add("adornments", GetBodyPartName(SelectedPartMode.ADORNMENT,menuPlayer.CurrentSnail.PartCodes[3]));
		Param.Add("boost settings", GetBodyPartName(SelectedPartMode.EXTENSION,menuPlayer.CurrentSnail.PartCodes[4]));

		FlurryLogger.LogEvent("tuning_done", Param);
	}

	string GetBodyPartName(SelectedPartMode partMode, int code)
	{
		return BodypartLoader.DecodeFromCode(BodypartLoader.CodeFromBodyPart(partMode, code)).name;
	}
	
	/// <summary>
	/// Switches tabs. The preview is first reset to the working copy, so any locked part shown on
	/// the old tab is dropped.
	/// </summary>
	void tableButtonClicked(string buttonTag)
	{			
		snailPreview.head = currentSnail[0];
		snailPreview.shell = currentSnail[1];
		snailPreview.adornment = currentSnail[2];
		snailPreview.extension = currentSnail[3];
		
		// Buttons tags are identical to SelectedPartMode corresponding enums
		partMode = (SelectedPartMode)Enum.Parse(typeof(SelectedPartMode), buttonTag);
		// Stays 0 for SKIN and any other mode without a case, and is passed to the selector bar as
		// the code to highlight.
		int partCode = 0;
		
		switch(partMode)
		{
			case SelectedPartMode.BODY:
				chainedSign.gameObject.SetActiveRecursively(true);
				chainedSignUVSetter.SetUVs(chainedSignAtlas.free);		
				speedBarTransform.localScale = new Vector3(0, 1, 1);
				switchBuyButtonOff();
				partCode = snailPreview.head;
				// This checks the committed code, so the buy sign appears only if a committed part
				// is itself still locked.
				CheckHandleLocked(SnailPartType.BODY, SelectedPartMode.BODY, currentSnail[0]);
				break;
			case SelectedPartMode.SHELL:
				chainedSign.gameObject.SetActiveRecursively(true);
				chainedSignUVSetter.SetUVs(chainedSignAtlas.free);		
				speedBarTransform.localScale = new Vector3(0, 1, 1);
				switchBuyButtonOff();
				partCode = snailPreview.shell;
				CheckHandleLocked(SnailPartType.SHELL, SelectedPartMode.SHELL, currentSnail[1]);
				break;
			case SelectedPartMode.ADORNMENT:
				switch(currentSnail[2])
				{
					case 0: chainedSign.gameObject.SetActiveRecursively(false); break;
					default: chainedSign.gameObject.SetActiveRecursively(true); break;
				}
				chainedSignUVSetter.SetUVs(chainedSignAtlas.free);			
				speedBarTransform.localScale = new Vector3(0, 1, 1);
				switchBuyButtonOff();
				partCode = snailPreview.adornment;
				CheckHandleLocked(SnailPartType.ADORNMENT, SelectedPartMode.ADORNMENT, currentSnail[2]);
				break;
			case SelectedPartMode.SKIN:
				break;
			case SelectedPartMode.EXTENSION:
				switch(currentSnail[3])
				{
				case 0:
						chainedSignUVSetter.SetUVs(chainedSignAtlas.free);		
						speedBarTransform.localScale = new Vector3(0, 1, 1);					
						chainedSign.gameObject.SetActiveRecursively(false);
						break;
				case 1: 	
						chainedSign.gameObject.SetActiveRecursively(true);
						chainedSignUVSetter.SetUVs(chainedSignAtlas.tier1);						
						speedBarTransform.localScale = new Vector3(.25f,1,1);				
						break;
				case 2: 
						chainedSign.gameObject.SetActiveRecursively(true);	
						chainedSignUVSetter.SetUVs(chainedSignAtlas.tier2);						
						speedBarTransform.localScale = new Vector3(.50f,1,1);
						break;
				case 3: 
						chainedSign.gameObject.SetActiveRecursively(true);	
						chainedSignUVSetter.SetUVs(chainedSignAtlas.tier3);						
						speedBarTransform.localScale = new Vector3(.75f,1,1);
						break;
				}
				partCode = snailPreview.extension;
				CheckHandleLocked(SnailPartType.EXTENSION, SelectedPartMode.EXTENSION, currentSnail[3]);
				break;
		}	

		// After the reset the preview equals currentSnail, so these unlocks record the committed
		// parts. Extensions unlock every tier up to the current one.
		SkinsDB.getInstance().unlockSkin(SnailPartType.SHELL,snailPreview.shell,menuPlayer.CurrentSnail.Name);
		SkinsDB.getInstance().unlockSkin(SnailPartType.ADORNMENT,snailPreview.adornment,menuPlayer.CurrentSnail.Name);
		for (int i = 1; i <= snailPreview.extension; ++i)
		{
			SkinsDB.getInstance().unlockSkin(SnailPartType.EXTENSION,i,menuPlayer.CurrentSnail.Name);
		}	
		SkinsDB.getInstance().unlockSkin(SnailPartType.BODY,snailPreview.head,menuPlayer.CurrentSnail.Name);
		SkinsDB.getInstance().save();
		
		partSelectorBuilder.Refresh(partMode, partCode);	
		// The name label is hidden on the extension tab, matching the empty label
		// RefreshWhenIconClicked sets for extensions.
		SetPartNameLabel(!(partMode == SelectedPartMode.EXTENSION));		
	}
	
	/// <summary>
	/// Returns true for a locked part, after showing its decoded price on the slid-in sign. Returns
	/// false for an owned part, after retracting the sign. A true result from
	/// CheckHandlePartUnlocked counts as owned.
	/// </summary>
	bool CheckHandleLocked(SnailPartType partType, SelectedPartMode partMode, int partCode)
	{
		if (SkinsDB.getInstance().CheckHandlePartUnlocked(partType, partMode, partCode, menuPlayer.CurrentSnail.Name) != false)
		{
			switchBuyButtonOff();
			return false;
		}

		buyNowSignPrice.Text = BodypartLoader.DecodeFromCode(BodypartLoader.CodeFromBodyPart(partMode, partCode)).price.ToString();
		buyNowSignPrice.forceRedrawImmediate();
		switchBuyButtonOn();
		return true;
	}

	/// <summary>
	/// Starts the particles and shows the sign, then slides it to the local position with z 5.37228
	/// over 0.3 s. The button is enabled only in the completion callback, which iTween calls by its
	/// method name; renaming that method breaks the call without an error.
	/// </summary>
	void switchBuyButtonOn()
	{

		if (!buyNowIsOn)
		{
			peBuyNowSign.emit = true;
			peGlowBuyNowSign.emit = true;
			buyNowSign.renderer.enabled = true;
			iTween.MoveTo(buyNowSign, iTween.Hash("isLocal",true, "position", new Vector3(0.0f,-10,5.37228f), "time", 0.3f, "oncomplete","switchBuyButtonOnComplete", "oncompletetarget",gameObject));
			buyNowIsOn = true;
		}

	}

	/// <summary>
	/// Called when the iTween animation for moving the swith buy sign onto the screen
	/// completes.
	/// </summary>
	void switchBuyButtonOnComplete()
	{
		buyNowButton.ButtonState = ButtonState.Enabled;
		buyNowSignPrice.forceRedrawImmediate();
	}

	/// <summary>
	/// The button is disabled at once, before the 1.3 s slide back to z 0. Particles and the
	/// renderer are switched off only when the slide completes.
	/// </summary>
	void switchBuyButtonOff()
	{
		if (buyNowIsOn)
		{
			buyNowButton.ButtonState = ButtonState.Disabled;
			iTween.MoveTo(buyNowSign, iTween.Hash("isLocal",true, "position", new Vector3(0.0f,-10,0.0f), "time", 1.3f, "oncomplete","switchBuyButtonOffComplete", "oncompletetarget",gameObject));
			buyNowIsOn = false;
		}
	}

	/// <summary>
	/// Called by name from the slide-out tween; it stops both emitters and hides the sign, which
	/// switchBuyButtonOn shows again.
	/// </summary>
	void switchBuyButtonOffComplete()
	{
		peBuyNowSign.emit = false;
		peGlowBuyNowSign.emit = false;

		buyNowSignPrice.forceRedrawImmediate(); // This allows object to remain constant now that it is finished animating.

		buyNowSign.renderer.enabled = false;

	}
}
