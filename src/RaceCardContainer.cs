/*
 * Builds the race menu's grid of race cards for the selected tournament and keeps its scroll
 * limits in step with the ad banner. Init picks the tournament and creates one card per race with
 * its lock state, stars and atlas images, then refreshes the table. Once the table stops
 * refreshing, Update fades in the level-number mesh. Reset has to run before each Init: it deletes
 * that mesh, unsubscribes the banner handler and destroys the cards. Clicking an unlocked card
 * stores the race key and loads the race once.
 */
using System;
using UnityEngine;
using System.Linq;
using System.Collections.Generic;
using AssemblyCSharp;

[RequireComponent(typeof(TableLayout))]
public class RaceCardContainer : MonoBehaviour
{
	[Serializable]
	public class RaceCardAnimationAttribs
	{
		public float levelLabelFadeTime = 0.5f;
		
		public float raceCardMoveTime = 2f;
		public int raceCardRotationRndMin = 15;
		public int raceCardRotationRndMax = 15;
		public float raceCardPunchTimeRndMin = 1.5f;
		public float raceCardPunchTimeRndMax = 2.5f;
		public float raceCardPunchDelay = 0.4f;
	}
	public RaceCardAnimationAttribs animationAttribs = new RaceCardAnimationAttribs();
	
	
	[Serializable]
	public class RaceCardImagePosition
	{
		public UVUtils.AtlasImagePosition open;
		public UVUtils.AtlasImagePosition locked;
		public UVUtils.AtlasImagePosition bossOpen;
		public UVUtils.AtlasImagePosition bossLocked;
	}
	/// <summary>
	/// Indexed by the selected tournament number minus one, so tournament 1 uses entry 0.
	/// </summary>
	public RaceCardImagePosition[] cardUVsOfTournament;
	
	
	public float cardRowHeight = 1.5f;
	
	public TournamentInfo tournament;
	
	public RaceCard raceCardPrefab;
	public DraggableSlider slider;

	private List<RaceCard> cards = new List<RaceCard>();
	
	public TableLayout table;
	
	public Transform raceCardSpawnPosition;
	
	public Material raceCardAtlas;

	/// <summary>
	/// Set after a card click, so further clicks are ignored until the next Init.
	/// </summary>
	private bool exiting = false;
	
	private Texture bossImage = null;
	
	private bool updateLevelLabel = false;
	
	public static GameObject levelFontMeshBuilder;
	
	private static RaceCardContainer instance = null;
	public static RaceCardContainer Instance
	{
		get { return instance; }
	}
	
	public Vector3 tweenScale;
	public float scaleAnimationTime;
	
	[Serializable]
	public class BannerLayout
	{
		[System.NonSerialized]
		public float initSliderMax = 0f;
		[System.NonSerialized]
		public float initSliderMin = 0f;
		
		public float bannerSliderMax = 0f;
		public float bannerSliderMin = 0f;
		public float bannerSlider4RowsMax = 0f;
	}
	public BannerLayout bannerLayout;

	void Awake()
	{
		instance = this;
	}
	
	void Update()
	{
		// Label setup waits until the table has finished refreshing.
		if(updateLevelLabel && table.isRefreshing == false)
		{
			InitLevelLabel();
		}
	}

	public static bool doInitMeshBuilder = true;
	
	public void Init()
	{
		tournament = TournamentControl.getInstance().Tournaments[TournamentControl.getInstance().SelectedTournament];
		
		InitCards();
		
		// Captured after InitCards, so these values include the extra rows added by SetSliderSize.
		bannerLayout.initSliderMax = slider.maximumPosition.y;
		bannerLayout.initSliderMin = slider.minimumPosition.y;

		exiting = false;
		
		// Subscribed on every Init and removed on Reset, which runs before each Init.
		MenuHandler.Instance.adBanner.bannerChangedEvent += BannerChanged;
		SetBannerSensitiveLayout(MenuHandler.Instance.adBanner.ActiveBannerType);
	}
	
	public void Reset()
	{
		if(levelFontMeshBuilder != null)
		{
			TFontRepository.getInstance().DeleteMeshBuilders(new string[] { levelFontMeshBuilder.name });
		}
		levelFontMeshBuilder = null;
		doInitMeshBuilder = true;
		MenuHandler.Instance.adBanner.bannerChangedEvent -= BannerChanged;
		
		// Destroyed immediately so the cleared table does not still see old cards. The children are
		// copied first, because destroying one while walking the transform skips the next.
		foreach(Transform child in transform.Cast<Transform>().ToList())
		{
			DestroyImmediate(child.gameObject);
		}
		
		cards.Clear();

		table.Reset();
	}
	
	void InitCards()
	{
		if (tournament.Races.Count > 0)
		{
			// Carries the unlock state from one card to the next, so the first card is always
			// open.
			bool cardOpen = true;
			
			TournamentInfo loadedTournament = null;
			// Saved progress is read only when the reference scores are not used; otherwise
			// loadedTournament stays null and the next race's saved completion is not looked up.
			if(!MenuPlayer.getMenuPlayerInstance().getPlayerScoreFromReference)
			{
				loadedTournament = DBObj.RacesDB.getInstance().load()[TournamentControl.getInstance().SelectedTournament];
			}
		
			table.Clear();

			for (int i = 1; i < tournament.Races.Values.Count + 1; i++)
			{
				// The card number i is 1-based, while ElementAt is 0-based.
				var pair = tournament.Races.ElementAt(i - 1);
				
				bool isBossRace = false;
				// A race counts as a boss race when the AiInfo of its first human-controlled
				// player says so.
				foreach(KeyValuePair<int, PlayerInfo> player in pair.Value.Players)
				{
					if(player.Value.ControlledBy == PlayerControl.Human)
					{
						isBossRace = player.Value.AiInfo.IsBoss;
						break;
					}
				}
				
				int nextCardLevel = i + 1;
				RaceCard card = Instantiate(raceCardPrefab) as RaceCard;
				card.name = string.Format("RaceCard_{0}", pair.Key);
				card.transform.parent = transform;

				RaceInfo nextInfo = null;
				if(loadedTournament != null) loadedTournament.Races.TryGetValue(nextCardLevel, out nextInfo);
				bool nextInfoIsCompleted = (nextInfo != null)? nextInfo.IsCompleted : false;
				
				// A card is open when the previous race was completed or the saved race at key i+1
				// is. For example, card 3 opens if race 2 or race 4 is completed.
				cardOpen = (cardOpen ? true: nextInfoIsCompleted);
				
				// Unlock all the cards
				if(MenuPlayer.getMenuPlayerInstance().unlockAllLevels)
					cardOpen = true;
				
				card.Locked = !cardOpen;
				
				card.levelNumber = pair.Key;
				
				ThreeStateUVButton button = card.GetComponent<ThreeStateUVButton>();
				button.clicked += OnRaceCardClicked;
				
				table.tableItems.Add(card.transform);
				
				// Sets cardOpen for the following card from this race's completion, taken from the
				// reference data or from the save. A race missing from the save counts as not
				// completed.
				if(MenuPlayer.getMenuPlayerInstance().getPlayerScoreFromReference)
				{
					card.starCount = pair.Value.StarsAquired;		
					cardOpen = pair.Value.IsCompleted;
				}
				else
				{
					RaceInfo savedPair = null;
					loadedTournament.Races.TryGetValue(i, out savedPair);
					if(savedPair != null)
					{
						card.starCount = savedPair.StarsAquired;		
						cardOpen = savedPair.IsCompleted;
					}
					else
					{
						card.starCount = 0;
						cardOpen = false;
					}
				}
				int tournamentLevel = TournamentControl.getInstance().SelectedTournament - 1;
				if(isBossRace)
				{
					button.normalImage = cardUVsOfTournament[tournamentLevel].bossOpen;
					button.clickedImage = cardUVsOfTournament[tournamentLevel].bossOpen;
					button.disabledImage = cardUVsOfTournament[tournamentLevel].bossLocked;
				}
				else
				{
					button.normalImage = cardUVsOfTournament[tournamentLevel].open;
					button.clickedImage = cardUVsOfTournament[tournamentLevel].open;
					button.disabledImage = cardUVsOfTournament[tournamentLevel].locked;
				}
				
				// Locked and starCount have to be set before this call, which reads them.
				card.Initialize(pair.Value);
				
				cards.Add(card);
			}

			// Runs after Initialize, which turns every glow off, and marks the last unlocked card
			// as current.
			TrySelectCurrentCard();
			
			slider.Reset();
			SetSliderSize();
			slider.HandlePositionMarkers();
			
			table.Refresh();
			
			// Signals Update to set up the level labels once the table refresh ends.
			updateLevelLabel = true;
		}
		else
		{
			Debug.LogError(string.Format("There are no races in this Tournament '{0}'.", tournament.Name));
		}
	}
	
	void InitLevelLabel()
	{
		foreach(RaceCard raceCard in cards)
		{
			raceCard.levelLabel.forceRedrawImmediate();
		}
		
		// The first card's label mesh builder is the one reparented here, faded in and later
		// deleted by name in Reset.
		levelFontMeshBuilder = cards.First().levelLabel.getMeshBuilderObject();
		if(levelFontMeshBuilder != null)
		{
			levelFontMeshBuilder.transform.parent = transform;
			
			// Starts fully transparent and fades to alpha 1 over levelLabelFadeTime.
			Color colorAlpha = new Color(0.5f, 0.5f, 0.5f, 0f);
			levelFontMeshBuilder.renderer.material.SetColor("_Color", colorAlpha);
			iTween.FadeTo(levelFontMeshBuilder, iTween.Hash(
				"NamedColorValue", "_Color",
				"a", 1f,
				"time", animationAttribs.levelLabelFadeTime,
				"amount", 1
			));
		}
		
		updateLevelLabel = false;
	}
	
	void SetBannerSensitiveLayout(AdwareBanner.BannerType newBannerType)
	{
		if(newBannerType != AdwareBanner.BannerType.NOTHING)
		{
			// With a banner, 5 to 12 cards use bannerSliderMax and 13 or more use
			// bannerSlider4RowsMax. With 4 or fewer, both limits are set to bannerSliderMin, so
			// the grid cannot scroll.
			if(cards.Count > 4 && cards.Count < 13)
			{
				slider.maximumPosition.y = bannerLayout.bannerSliderMax;
				slider.minimumPosition.y = bannerLayout.bannerSliderMin;
			}
			else if(cards.Count > 12)
			{
				slider.maximumPosition.y = bannerLayout.bannerSlider4RowsMax;
				slider.minimumPosition.y = bannerLayout.bannerSliderMin;
			}
			else
			{
				slider.minimumPosition.y = bannerLayout.bannerSliderMin;
				slider.maximumPosition.y = bannerLayout.bannerSliderMin;
			}
		}
		else
		{
			slider.maximumPosition.y = bannerLayout.initSliderMax;
			slider.minimumPosition.y = bannerLayout.initSliderMin;
		}
		slider.movableTransform.localPosition = new Vector3(slider.maximumPosition.x, slider.minimumPosition.y, slider.movableTransform.localPosition.z);
	}
	
	void SetSliderSize()
	{
		// The integer division happens before the float conversion. With 4 columns, 10 cards give
		// 10/4+1 = 3 rows and 14 cards give 4.
		float numRaces = cards.Count / this.GetComponent<TableLayout>().columns + 1;
		
		for(int i = 0; i < numRaces; i++)
		{
			// Each row beyond the third extends the scroll range by one cardRowHeight, so 4 rows
			// add one height and 3 rows add none.
			if(i > 2)
			{
				this.slider.GetComponent<DraggableSlider>().maximumPosition.y += cardRowHeight;
			}
		}
	}
	
	void OnRaceCardClicked(BaseThreeStateButton button)
	{
		if (exiting) { return; }
		
		// The fade starts before the lock check, so a locked card also triggers it.
		ScreenFader.FadeTo(1.0f, 3);
		
		RaceCard clickedCard = button.gameObject.GetComponent<RaceCard>();
		
		if(clickedCard.Locked)
		{
			return;
		}
		
		// Finds the race by reference to the card's RaceInfo; if none matches, the key is 0.
		TournamentControl.getInstance().SelectedRace = 
				tournament.Races.FirstOrDefault(r => r.Value == clickedCard.raceInfo).Key;
		
		MenuHandler.GetInstance().LoadRace();
		
		exiting = true;
	}
	
	void TrySelectCurrentCard()
	{
		// The last unlocked card in table order, or none when every card is locked.
		RaceCard current = cards.Where(c => !c.Locked).LastOrDefault();
		
		if(current != null)
		{
			current.IsCurrent = true;
		}
	}
	
	void BannerChanged(AdwareBanner.BannerType newBannerType)
	{
		SetBannerSensitiveLayout(newBannerType);
	}
}
