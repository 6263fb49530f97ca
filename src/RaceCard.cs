/*
 * Shows one race in the race menu as a button with a level number, up to three snail icons for
 * earned stars and a glow that marks the current race. The container sets Locked, starCount and
 * levelNumber first, then calls Initialize, which derives the button state and icons from them.
 * The label's mesh builder may not exist yet, so Update applies its render queue once it appears.
 */
using UnityEngine;
using AssemblyCSharp;

public class RaceCard : MonoBehaviour
{
	public RaceInfo raceInfo;
	public ThreeStateUVButton Button
	{
		get { return GetComponent<ThreeStateUVButton>(); }
	}

	[System.NonSerialized]
	public bool Locked;
	
	[System.NonSerialized]
	public int starCount;
	
	[System.NonSerialized]
	public int levelNumber;
	
	public TLabel levelLabel;
	public int fontRenderQueue;
	
	public BaseThreeStateButton snail1;
	public BaseThreeStateButton snail2;
	public BaseThreeStateButton snail3;
	
	public ParticleEmitter glow;
	
	public bool doRefreshLabels = false;
	
	private bool doInitializeMeshBuilder = false;
	
	private bool isCurrent = false;
	public bool IsCurrent
	{
		get { return isCurrent; }
		set
		{
			isCurrent = value;
			// Only switches the glow on; setting false leaves it running, and Initialize is what
			// hides it.
			if (isCurrent)
			{
				glow.gameObject.active = true;
				glow.emit = true;
			}
		}
	}
	
	void Update()
	{
		// Runs once, because the flag is cleared after the render queue is set.
		if(doInitializeMeshBuilder && levelLabel.getMeshBuilderObject() != null)
		{
			levelLabel.RenderQueue = fontRenderQueue;
			
			doInitializeMeshBuilder = false;
		}
	}
	
	public void Initialize(RaceInfo info)
	{
		raceInfo = info;
		
		Button.ButtonState = (Locked? ButtonState.Disabled : ButtonState.Enabled);
		SetStars();
		glow.gameObject.active = false;
		
		if(!Locked)
		{
			levelLabel.Text = levelNumber.ToString();
			
			doInitializeMeshBuilder = true;
		}
	}
	
	void SetStars()
	{
		snail1.renderer.enabled = !Locked;
		snail2.renderer.enabled = !Locked;
		snail3.renderer.enabled = !Locked;
		levelLabel.enabled = !Locked;
		
		if(Locked)
			return;
		
		// One snail per star: 1 enables the first, 2 the first two, and 3 or more all three. A
		// negative count matches no branch.
		if(starCount == 0)
		{
			snail1.ButtonState = ButtonState.Disabled; 
			snail2.ButtonState = ButtonState.Disabled; 
			snail3.ButtonState = ButtonState.Disabled; 
		}
		else if(starCount == 1)
		{
			snail1.ButtonState = ButtonState.Enabled; 
			snail2.ButtonState = ButtonState.Disabled; 
			snail3.ButtonState = ButtonState.Disabled; 
		}
		else if(starCount == 2)
		{
			snail1.ButtonState = ButtonState.Enabled; 
			snail2.ButtonState = ButtonState.Enabled; 
			snail3.ButtonState = ButtonState.Disabled; 
		}
		else if(starCount > 2)
		{
			snail1.ButtonState = ButtonState.Enabled; 
			snail2.ButtonState = ButtonState.Enabled; 
			snail3.ButtonState = ButtonState.Enabled; 
		}
	}
	
	void OnPositioningInTable(Vector3 position)
	{
		RaceCardContainer rcc = RaceCardContainer.Instance;
		
		// Starts from the spawn point's x and z but already at the target y, then eases
		// elastically to the target in local space.
		transform.position = RaceCardContainer.Instance.raceCardSpawnPosition.position;
		transform.localPosition = new Vector3(transform.localPosition.x, position.y, transform.localPosition.z);
		iTween.MoveTo(gameObject, iTween.Hash(
			"position", position,
			"time", rcc.animationAttribs.raceCardMoveTime,
			"easeType", iTween.EaseType.easeOutElastic,
			"islocal", true
		));
		
		// With the default minimum and maximum of 15, the angle is always 15 degrees.
		int degVal = Random.Range(rcc.animationAttribs.raceCardRotationRndMin, rcc.animationAttribs.raceCardRotationRndMax);
		float punchTime = Random.Range(rcc.animationAttribs.raceCardPunchTimeRndMin, rcc.animationAttribs.raceCardPunchTimeRndMax);
		iTween.PunchRotation(gameObject, iTween.Hash(
			"y", degVal,
			"time", punchTime,
			"delay", rcc.animationAttribs.raceCardPunchDelay,
			"islocal", true
		));
	}
}
