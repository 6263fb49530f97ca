/*
 * Tests the tuning shop, the skills screen and the coin store by building each scene from
 * GameObjects and driving it with clicks, drags and frames. Dialog builds the dialog window both
 * the store and the shop use, and DialogText reads its private message box, which is how tests
 * check what was said. Balances are checked through CoinsDB, so a failed buy must leave the saved
 * total unchanged.
 */
using System.Collections.Generic;
using System.Linq;
using AssemblyCSharp;
using AssemblyCSharp.DBObj;
using AssemblyCSharp.UVUtils;
using UnityEngine;
using Xunit;

namespace Tests
{
	public class ShopTests : GameTest
	{
		/// <summary>
		/// The dialog stays inactive until its three buttons are assigned and its message field is
		/// set by reflection.
		/// </summary>
		private static DialogWindow Dialog(GameObject parent)
		{
			GameObject go = new GameObject("dialog");
			go.transform.parent = parent.transform;
			go.SetActive(false);
			DialogWindow dialog = go.AddComponent<DialogWindow>();
			dialog.okButton = Scenes.Child<ThreeStateUVButton>(go, "ok");
			dialog.leftButton = Scenes.Child<ThreeStateUVButton>(go, "left");
			dialog.rightButton = Scenes.Child<ThreeStateUVButton>(go, "right");
			Scenes.Set(dialog, "message", Scenes.Child<TextBoxBehaviour>(go, "message"));
			go.SetActive(true);
			return dialog;
		}

		/// <summary>
		/// Reads the same TextBoxBehaviour that Dialog placed in the private message field.
		/// </summary>
		private static string DialogText(DialogWindow dialog)
		{
			return Private<TextBoxBehaviour>(dialog, "message").Text;
		}

		/// <summary>The coin store scene: two products, the dialog and the spinner.</summary>
		private static CoinStoreMenu CoinStore()
		{
			GameObject root = new GameObject("CoinStoreScene");
			root.SetActive(false);
			CoinStoreMenu store = root.AddComponent<CoinStoreMenu>();
			Scenes.Set(store, "coinStoreCamera", Scenes.Camera(root, "storeCamera"));
			Scenes.Set(store, "coinLabel", Scenes.Child<TLabel>(root, "balance"));
			GameObject barsObject = new GameObject("bars", typeof(TableLayout));
			barsObject.transform.parent = root.transform;
			ProductBarContainer bars = barsObject.AddComponent<ProductBarContainer>();
			// Two products, the second marked best buy; the whitelist holds the one currency
			// symbol their prices use.
			bars.prods = new List<Product> {
				new Product { ID = "coins_100", Name = "100 coins", Price = "$0.99", Value = 100, Icon = new AtlasImagePosition() },
				new Product { ID = "coins_500", Name = "500 coins", Price = "$3.99", Value = 500, IsBestBuy = true, Icon = new AtlasImagePosition() }
			};
			bars.currencyWhiteList = new[] { "$" };
			bars.dialogWindow = Dialog(root);
			bars.progressIndicator = Scenes.Child<ProgressIndicator>(root, "spinner", typeof(MeshRenderer));
			GameObject protoObject = new GameObject("protoBar");
			protoObject.SetActive(false);
			ProductBar proto = protoObject.AddComponent<ProductBar>();
			proto.coinIcon = Scenes.Child<UVSetter>(protoObject, "icon", typeof(MeshFilter));
			proto.nameLabel = Scenes.Child<TLabel>(protoObject, "name");
			proto.priceLabel = Scenes.Child<TLabel>(protoObject, "price");
			proto.buyButton = Scenes.Child<ThreeStateUVButton>(protoObject, "buy", typeof(MeshFilter));
			proto.adFreeSticker = new GameObject("adFree");
			proto.adFreeSticker.transform.parent = protoObject.transform;
			// A switch time of 1 lets the best-buy bar change its price label within the 50 frames
			// the store test waits.
			proto.bestBuySwitchTime = 1;
			protoObject.transform.position = new Vector3(0, 0, 1000);
			protoObject.SetActive(true);
			bars.protoBar = proto;
			store.productBarContainer = bars;
			root.SetActive(true);
			return store;
		}

		/// <summary>
		/// Builds the customize scene: a part bar with an icon slider, five radio tabs named as the
		/// test clicks them, and the menu wired to the ReferenceTests snail and its signs. The
		/// snail is activated only after SetSnailPartsScript is added.
		/// </summary>
		private static CharacterCreateMenu TuningShop()
		{
			GameObject root = new GameObject("CustomizeScene");
			root.SetActive(false);
			BuildPartSelectorBar bar = Scenes.Child<BuildPartSelectorBar>(root, "partBar");
			bar.mySlider = new GameObject("icons");
			bar.mySlider.transform.parent = bar.transform;
			GameObject tabs = new GameObject("tabs");
			tabs.transform.parent = root.transform;
			foreach (string tab in new[] { "BODY", "SHELL", "ADORNMENT", "EXTENSION", "DONE" }) Scenes.Child<RadioButtonGroupButtonMaterial>(tabs, tab, typeof(MeshRenderer));

			CharacterCreateMenu menu = Scenes.Child<CharacterCreateMenu>(root, "menu");
			menu.customizeCamera = Scenes.Camera(root, "customizeCamera");
			menu.partSelectorBuilder = bar;
			menu.partList = tabs.AddComponent<RadioButtonGroupContainer>();
			menu.tutorialDialog = Dialog(root);
			menu.backButton = Scenes.Child<BaseThreeStateButton>(root, "back");
			menu.coinStore = Scenes.Child<ThreeStateUVButton>(root, "coinStore");
			menu.coinMesaure = Scenes.Child<TLabel>(root, "coins");
			GameObject snail = ReferenceTests.Snail();
			snail.transform.parent = root.transform;
			menu.snailPreview = snail.AddComponent<SetSnailPartsScript>();
			snail.SetActive(true);
			menu.chainedSign = Scenes.Child<MeshRenderer>(root, "chainedSign", typeof(MeshFilter));
			menu.chainedSignUVSetter = menu.chainedSign.gameObject.AddComponent<UVSetter>();
			menu.chainedSignAtlas = new CharacterCreateMenu.ChainedSignAtlas { free = new AtlasImagePosition(), tier1 = new AtlasImagePosition(), tier2 = new AtlasImagePosition(), tier3 = new AtlasImagePosition() };
			menu.speedBarTransform = new GameObject("speedBar").transform;
			menu.speedBarTransform.parent = root.transform;
			menu.bodyPartNameLabel = Scenes.Child<TLabel>(root, "partName");
			menu.buyNowSign = new GameObject("buyNowSign", typeof(MeshRenderer));
			menu.buyNowSign.transform.parent = root.transform;
			menu.buyNowSignPrice = Scenes.Child<TLabel>(menu.buyNowSign, "price");
			menu.peBuyNowSign = Scenes.Child<ParticleEmitter>(root, "pe1");
			menu.peGlowBuyNowSign = Scenes.Child<ParticleEmitter>(root, "pe2");
			menu.buyNowButton = Scenes.Child<BaseThreeStateButton>(menu.buyNowSign, "buyNow");
			root.SetActive(true);
			return menu;
		}

		[Fact]
		public void TheTuningShopPreviewsBuysWithCoinsAndSavesOnDone()
		{
			MenuHandler mh = Scenes.Start();
			FlurryLogger flurry = new GameObject("flurry").AddComponent<FlurryLogger>();
			EngineHost.SetPlatform(RuntimePlatform.Android);
			flurry.Initialize();
			Snails snail = MenuPlayer.getMenuPlayerInstance().CurrentSnail;
			// Body 2 is saved as the snail's first part code before the shop opens; the DONE event
			// later logs that body by name.
			snail.PartCodes[0] = 2;
			snail.SaveMeFull();
			CoinsDB.getInstance().CoinCount = 100;
			CoinsDB.getInstance().save();
			Scenes.RaceMenu();
			CharacterCreateMenu menu = TuningShop();
			Frames(2);
			// The race menu is loaded before the customize scene, and leaving the shop must bring
			// it back.
			mh.LoadScene(mh.raceMenuSceneId);
			mh.LoadScene(mh.customizeMenuSceneId);
			Frames(1);

			Assert.Equal("This is the Tuning shop where you can customize your snail!", DialogText(menu.tutorialDialog));
			Assert.Equal("EXTENSION", menu.partList.SelectedButton.name);
			Transform icons = menu.partSelectorBuilder.mySlider.transform;
			// Icon 1 is extension 1 priced 50; buying it with 100 coins leaves 50, stores the part
			// in slot 4 and unlocks it.
			Click(icons.GetChild(1).gameObject);
			Assert.Equal(1, menu.snailPreview.extension);
			Assert.Equal("50", menu.buyNowSignPrice.Text);
			Frames(30);
			Assert.Equal(ButtonState.Enabled, menu.buyNowButton.ButtonState);

			Click(menu.buyNowButton.gameObject);
			Assert.Equal(50, CoinsDB.getInstance().CoinCount);
			Assert.Equal("50", menu.coinMesaure.Text);
			Assert.Equal(1, Snails.loadCurrentSnail().PartCodes[4]);
			Assert.True(SkinsDB.getInstance().isPartUnlocked(SnailPartType.EXTENSION, 1, snail.Name));

			// Icon 3 costs more than the 50 left, so the buy shows the not-enough-coins message
			// and spends nothing.
			Click(icons.GetChild(3).gameObject);
			Frames(30);
			Click(menu.buyNowButton.gameObject);
			Assert.Equal("You don't have enough coins!", DialogText(menu.tutorialDialog));
			Assert.Equal(50, CoinsDB.getInstance().CoinCount);

			// DONE with that package still selected asks to buy it; the right button returns to
			// the race menu with slot 4 still 1 and progress saved as 1.
			Click(menu.partList.transform.Find("DONE").gameObject);
			Assert.Equal("Do you really want to buy the Gold speed package?", DialogText(menu.tutorialDialog));
			Click(menu.tutorialDialog.rightButton.gameObject);
			Assert.Equal(mh.raceMenuSceneId, mh.LoadedScene);
			Assert.Equal(1, PlayerProgressDB.Load());
			Assert.Equal("tuning_done", FlurryAgent.Instance.Events.Last());
			Assert.Equal("Bigboy", FlurryAgent.Instance.Parameters.Last()["body"]);
			Assert.Equal(1, Snails.loadCurrentSnail().PartCodes[4]);

			// With the coins at hand, the next DONE buys the package and does not go to the coin store.
			CoinsDB.getInstance().CoinCount = 15000;
			CoinsDB.getInstance().save();
			mh.LoadScene(mh.customizeMenuSceneId);
			Frames(1);
			Click(icons.GetChild(3).gameObject);
			Click(menu.partList.transform.Find("DONE").gameObject);
			// With 15000 coins, the left button buys the icon-3 package: slot 4 becomes 3 and the
			// coin store is never loaded additively.
			Click(menu.tutorialDialog.leftButton.gameObject);
			Assert.Equal(3, Snails.loadCurrentSnail().PartCodes[4]);
			Assert.DoesNotContain(mh.coinStoreMenuSceneId, Application.additiveLevels);
			Assert.Equal(mh.raceMenuSceneId, mh.LoadedScene);

			mh.LoadScene(mh.customizeMenuSceneId);
			Click(menu.partList.transform.Find("SHELL").gameObject);
			Assert.Equal("SHELL", menu.partList.SelectedButton.name);
			Frames(1);
			// On the SHELL tab, icon 5 followed by DONE saves part code 18 in slot 2.
			Click(icons.GetChild(5).gameObject);
			Click(menu.partList.transform.Find("DONE").gameObject);
			Assert.Equal(18, Snails.loadCurrentSnail().PartCodes[2]);
			Assert.Equal(mh.raceMenuSceneId, mh.LoadedScene);
		}

		/// <summary>
		/// The renderer and collider let the slot be clicked and dragged; a child named New is
		/// added under it.
		/// </summary>
		private static GUISkillSlot Slot(GameObject parent, string name, Vector3 position)
		{
			GUISkillSlot slot = Scenes.Child<GUISkillSlot>(parent, name, typeof(MeshRenderer), typeof(BoxCollider));
			new GameObject("New").transform.parent = slot.transform;
			slot.transform.position = position;
			return slot;
		}

		/// <summary>Presses the slot and moves the pointer to the target over five frames, then releases.</summary>
		private static void Drag(Camera cam, GameObject slot, Vector3 to)
		{
			Vector3 from = slot.transform.position;
			EngineHost.SetMouse(cam.WorldToScreenPoint(from), true);
			EngineHost.Mouse(slot, "OnMouseDown");
			Frames(1);
			for (int i = 1; i <= 5; i++) {
				// i / 5 gives 0.2, 0.4 and so on up to 1.0, so the last move lands exactly on the
				// target before the release.
				EngineHost.SetMouse(cam.WorldToScreenPoint(Vector3.Lerp(from, to, i / 5f)), true);
				Frames(1);
			}
			EngineHost.SetMouse(cam.WorldToScreenPoint(to), false);
			EngineHost.Mouse(slot, "OnMouseUp");
		}

		[Fact]
		public void TheSkillsScreenSortsThePoolAndEquipsByDragging()
		{
			MenuHandler mh = Scenes.Start();
			Snails snail = MenuPlayer.getMenuPlayerInstance().CurrentSnail;
			// Skill 1 at charge 3 and skill 5 at charge -1 are saved, skill 1 is equipped, and
			// skill 5 is flagged new.
			new Skills(snail.Name, 1, 1, 3).save(true);
			new Skills(snail.Name, 5, 1, -1).save(true);
			new CurrentSkills { Name = snail.Name, ActualSkills = { 1 } }.save();
			NewSkillsDB.Add(5, 1);
			NewSkillsDB.Save();

			GameObject root = new GameObject("CharacterSheetScene");
			root.SetActive(false);
			root.AddComponent<SkillSelectionMenu>();
			Camera cam = Scenes.Camera(root, "sheetCamera");
			cam.transform.position = new Vector3(0, 0, -10);
			GUISelectedSkillContainer selected = Scenes.Child<GUISelectedSkillContainer>(root, "selected");
			// Six selected slots run from x -3 to 2 along y 4; each shelf holds two slots and is
			// copied from the prototype at z 50.
			selected.skillSlots = Enumerable.Range(0, 6).Select(i => Slot(selected.gameObject, "selected" + i, new Vector3(-3 + i, 4, 0))).ToArray();
			GameObject shelf = new GameObject("protoShelf");
			ShelfSkillSlots proto = shelf.AddComponent<ShelfSkillSlots>();
			proto.slot1 = Slot(shelf, "slot1", new Vector3(-1, 0, 0));
			proto.slot2 = Slot(shelf, "slot2", new Vector3(1, 0, 0));
			shelf.transform.position = new Vector3(0, 0, 50);
			GUISkillPool pool = Scenes.Child<GUISkillPool>(root, "pool");
			pool.skillContainer = new GameObject("shelves", typeof(TableLayout));
			pool.skillContainer.transform.parent = pool.transform;
			pool.skillContainer.GetComponent<TableLayout>().verticalPadding = 1.5f;
			pool.skillSlider = pool.gameObject.AddComponent<DraggableSlider>();
			pool.skillSlider.movableTransform = pool.skillContainer.transform;
			pool.protoShelf = shelf;
			pool.shelfHeight = 1.5f;
			pool.selectedContainer = selected;
			pool.centerCalculatorCamera = cam;
			root.SetActive(true);
			Frames(1);

			mh.LoadScene(mh.characterSheetSceneId);
			Frames(1);
			Assert.Equal(1, selected.skillSlots[0].Skill.SkillCode);
			List<GUISkillSlot> poolSlots = pool.allShelves.SelectMany(s => new[] { s.slot1, s.slot2 }).Where(s => s.Skill != null).ToList();
			// The pool lists the new skill 5 first and then the other codes in order without
			// equipped skill 1; the new slot is active and the next one is not.
			Assert.Equal(new[] { 5, 2, 3, 4, 6, 7, 8 }, poolSlots.Select(s => s.Skill.SkillCode));
			Assert.True(poolSlots[0].IsNew && poolSlots[0].IsActive);
			Assert.False(poolSlots[1].IsActive);
			Frames(150);

			// Dragging skill 5 onto the second selected slot saves it after 1, and once the
			// shelves refresh it is gone from the pool.
			Drag(cam, poolSlots[0].gameObject, selected.skillSlots[1].transform.position);
			Assert.Equal(new[] { 1, 5 }, CurrentSkills.load(snail.Name).Select(s => s.SkillCode));
			Frames(150);
			Assert.DoesNotContain(pool.allShelves.SelectMany(s => new[] { s.slot1, s.slot2 }), s => s.Skill != null && s.Skill.SkillCode == 5);

			// Dragging skill 1 down to y -3, off the selected row, unequips it and puts it back on
			// the first shelf.
			Drag(cam, selected.skillSlots[0].gameObject, new Vector3(0, -3, 0));
			Assert.Equal(new[] { 5 }, CurrentSkills.load(snail.Name).Select(s => s.SkillCode));
			Frames(150);
			Assert.Equal(1, pool.allShelves[0].slot1.Skill.SkillCode);

			Click(selected.skillSlots[1].gameObject);
			Assert.Equal(5, selected.ActiveSkillCode);
		}

		[Fact]
		public void FromTheShippedStartABuyReachesBillingAndIsAnsweredUnpaid()
		{
			MenuHandler mh = StartScene.Build();
			// The start-up scene must finish its splash within the limit of 30 passed here.
			Assert.True(StartScene.RunUntilSplashFinished(30));
			CoinStoreMenu store = null;
			EngineHost.RegisterLevel(mh.coinStoreMenuSceneId, () => store = CoinStore());
			mh.LoadScene(mh.coinStoreMenuSceneId);
			Frames(60);
			Assert.Equal(mh.coinStoreMenuSceneId, mh.LoadedScene);

			// The buy is answered with the error dialog and no coins are saved.
			Click(store.productBarContainer.GetComponentsInChildren<ProductBar>()[0].buyButton.gameObject);
			Frames(1);
			Assert.Equal("There was an error with the transaction. Please try again!", DialogText(store.productBarContainer.dialogWindow));
			Assert.Equal(0, CoinsDB.getInstance().load());
		}

		[Fact]
		public void TheCoinStoreBuysFromTheStoreAndCreditsCoinsOnlyOnSuccess()
		{
			EngineHost.SetPlatform(RuntimePlatform.Android);
			// The platform is set before start-up, and the activation enables purchasing and the
			// banner.
			MenuHandler mh = Scenes.Start(new PluginManager.PluginActivation { inAppPurchasing = true, adMobBanner = true });
			new GameObject("billing").AddComponent<InAppBillingManager>();
			// The PluginManager is given the same activation object, its logger and the menu's
			// banner while inactive, then activated.
			GameObject plugins = Inactive("plugins");
			PluginManager pm = plugins.AddComponent<PluginManager>();
			pm.androidFreePluginActivation = PluginManager.activePlugins;
			pm.flurry = plugins.AddComponent<FlurryLogger>();
			pm.adBanner = mh.adBanner;
			plugins.SetActive(true);

			CoinStoreMenu store = CoinStore();
			ProductBarContainer bars = store.productBarContainer;
			Frames(1);
			pm.InitializePlugins();
			Frames(30);

			ProductBar[] productBars = bars.GetComponentsInChildren<ProductBar>();
			Assert.Equal("$0.99", productBars[0].priceLabel.Text);
			Assert.True(productBars[0].adFreeSticker.activeInHierarchy);
			// The best-buy price label alternates, so 50 frames later it must read differently.
			string bestBuyPrice = productBars[1].priceLabel.Text;
			Frames(50);
			Assert.NotEqual(bestBuyPrice, productBars[1].priceLabel.Text);

			mh.LoadScene(mh.coinStoreMenuSceneId);
			// Before any store inventory arrives a buy fails: error dialog, no coins, nothing
			// marked as purchased.
			Click(productBars[0].buyButton.gameObject);
			Frames(1);
			Assert.Equal("There was an error with the transaction. Please try again!", DialogText(bars.dialogWindow));
			Assert.Equal(0, CoinsDB.getInstance().load());
			Assert.False(PurchasedCoins.Load());

			// The inventory answer replaces names and prices; the price keeps only its number, so
			// "0.89 €" shows as 0.89 and "2 €" as 2.
			GoogleIAB.TestQueryInventory(new List<GooglePurchase>(), new List<GoogleSkuInfo> {
				new GoogleSkuInfo { productId = "coins_100", price = "0.89 €", title = "Bag of coins" },
				new GoogleSkuInfo { productId = "coins_500", price = "2 €", title = "Chest of coins" }
			});
			Assert.Equal("0.89", productBars[0].priceLabel.Text);
			Assert.Equal("Bag of coins", productBars[0].nameLabel.Text);
			Assert.Equal("2", productBars[1].PriceText);

			// The error dialog is closed first; a successful coins_100 purchase then credits 100
			// coins, updates the balance label, marks coins as purchased, hides the ad-free
			// sticker and turns the banner off.
			Click(bars.dialogWindow.okButton.gameObject);
			Click(productBars[0].buyButton.gameObject);
			GoogleIAB.TestSucceedPurchase("coins_100");
			Frames(1);
			Assert.False(bars.dialogWindow.gameObject.activeInHierarchy);
			Assert.Equal(100, CoinsDB.getInstance().load());
			Assert.Equal("100", Private<TLabel>(store, "coinLabel").Text);
			Assert.True(PurchasedCoins.Load());
			Assert.False(productBars[0].adFreeSticker.activeInHierarchy);
			Assert.False(mh.adBanner.enableBanner);
		}
	}
}
