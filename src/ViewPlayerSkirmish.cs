/*
 * Animates one racing snail from the state of its Player. Awake randomizes clip speeds and intro
 * timings; Update then, only in the debug start mode or the prototype or tutorial scene, places
 * the model along the track, plays the shell-opening intro until the first push, and afterwards
 * picks or blends walk, run and sprint once per push interval. AnimateOnPush ends the intro and
 * retimes the cycle, the bomb and lasso handlers pause movement clips for a one-off clip that
 * fades out, and a finished race gets a win or lose clip.
 */
using System;
using AssemblyCSharp;
using AssemblyCSharp.Debug.LogInterface;
using AssemblyCSharp.Game;
using UnityEngine;

public class ViewPlayerSkirmish : MonoBehaviour
{
	/// <summary>
	/// Signature of useSpecialAbility; abilityId defaults to 1, the value Update passes.
	/// </summary>
	public delegate void UseSpecialAbility(SelectedPartMode bodyPartMode, int bodyPartCode, int abilityId = 1);

	public AnimationType animationType;

	public bool useDynamicAnimationSpeed = true;

	public bool useSpeedDependentAnimation = true;

	public float walkAnimationSpeed;

	public float runAnimationSpeed;

	public float sprintAnimationSpeed;

	public bool animationUseDefaultSpeed;

	/// <summary>
	/// CurrentSpeed below this picks walk, and above it but below animSprintTreshold picks run; a
	/// speed exactly equal to it keeps the previous choice.
	/// </summary>
	public float animRunTreshold = 20f;

	/// <summary>
	/// CurrentSpeed above this picks sprint; a speed exactly equal to it keeps the previous choice.
	/// </summary>
	public float animSprintTreshold = 40f;

	/// <summary>
	/// Dust emits while the absolute CurrentSpeed exceeds this and the race is not finished.
	/// </summary>
	public float useDustTreshold = 30f;

	/// <summary>
	/// Upper bound of the random delay, in seconds, before idle is started again during the intro.
	/// </summary>
	public float animationRandomStartTime = 0.2f;

	/// <summary>
	/// Width of the random band around each clip's base speed; Awake centers the band on the base,
	/// so 0.1 gives idle a speed between 0.95 and 1.05.
	/// </summary>
	public float animationRandomSpeedOffset = 0.1f;

	/// <summary>
	/// Seconds until the next special-ability event; it first fires after 5 s, then every 3 to 9
	/// whole seconds.
	/// </summary>
	private float dragonFlameTimer = 5f;

	public bool dbg_enableDebugMessages;

	/// <summary>
	/// Counts down to the next switch of movement clip; calculateAnimationSpeed resets it to one
	/// push interval, and after the finish it also delays the end-of-race clip.
	/// </summary>
	private float timeUntilNextAnimation;

	private float timeUntilIdleAnimationStart;

	private bool useMyBreakPoints;

	private float animationSpeed = 1f;

	private bool startAnimation = true;

	private bool doRaceMoveAnimations = true;

	private bool outOfShell = true;

	/// <summary>
	/// State codes shared with desiredAnimationState: 1 is no movement clip, 2 walk, 3 run, 4
	/// sprint, matching getAnimationState.
	/// </summary>
	private int currentAnimationState = 1;

	private bool doItOnceLooseAnimation = true;

	private Player player;

	private float scale;

	private Vector3 position;

	private Vector3 size;

	private bool turnedBack;

	private bool isHulkActive;

	private float animationOffset;

	/// <summary>
	/// Length of the current blend; blendAnimations measures progress against it.
	/// </summary>
	private float totalBlendTime;

	private bool useBlend;

	private int desiredAnimationState;

	private bool playAnimation;

	private SkillViewBase activeSkillView;

	private ParticleEmitter dust;

	private bool playerGlowOn;

	/// <summary>
	/// Picks lose1, lose2 or lose3 (0, 1, 2) for a finish that is not first; fixed in Awake.
	/// </summary>
	private int randomAnimation;

	private bool alreadyfalled;

	/// <summary>
	/// Remaining seconds of the intro crossfade from open1 to idle; starts at
	/// blendingTimeBeforeRaceOriginal.
	/// </summary>
	private float blendingTimeBeforeRace;

	private float blendingTimeBeforeRaceOriginal = 1f;

	/// <summary>
	/// Seconds to wait before the shell-opening intro begins, random per snail.
	/// </summary>
	private float startTime;

	private string animationName = string.Empty;

	/// <summary>
	/// Interrupt blend state: set by AnimateOnBombExplosion and AnimateOnLassoDrop and read by the
	/// interrupt branch of Update while doRaceMoveAnimations is false.
	/// </summary>
	private bool blendToInterruptAnimation;

	private bool blendFromInterruptAnimation;

	private bool blendFromInterruptAnimationdoItOnce = true;

	private bool interruptAnimationStarted;

	private float blendToInterruptAnimationTime = 1f;

	private float blendFromInterruptAnimationTime = 1f;

	private float interruptAnimationDelay;

	private float walkAnimationDelay;

	private float runAnimationDelay;

	private float sprintAnimationDelay;

	/// <summary>
	/// True on a frame where a movement switch was triggered; a second trigger in a row makes
	/// chooseSpeedDependentAnimation recompute speeds and restart the timer.
	/// </summary>
	private bool isAnimationStartedLastFrame;

	public event UseSpecialAbility useSpecialAbility;

	public Player Player
	{
		get
		{
			return this.player;
		}
		set
		{
			this.player = value;
			// Removing before adding keeps at most one AnimateOnPush subscription on this player
			// when the same player is assigned again.
			this.player.OnPush -= new Player.snailPushDelegate(this.AnimateOnPush);
			this.player.OnPush += new Player.snailPushDelegate(this.AnimateOnPush);
			base.gameObject.name = "ViewPlayer" + this.player.Id;
			AssemblyCSharp.Debug.LogInterface.Console.writeToConsole(base.gameObject.name, AssemblyCSharp.Debug.Severity.ERROR, null);
		}
	}

	public bool TurnedBack
	{
		get
		{
			return this.turnedBack;
		}
		set
		{
			this.turnedBack = value;
		}
	}

	public bool IsHulkActive
	{
		get
		{
			return this.isHulkActive;
		}
		set
		{
			this.isHulkActive = value;
		}
	}

	public SkillViewBase ActiveSkillView
	{
		get
		{
			return this.activeSkillView;
		}
		set
		{
			this.activeSkillView = value;
		}
	}

	public float Scale
	{
		set
		{
			this.scale = value;
		}
	}

	public Vector3 Position
	{
		get
		{
			return this.position;
		}
		set
		{
			this.position = value;
		}
	}

	public bool PlayAnimation
	{
		get
		{
			return this.playAnimation;
		}
		set
		{
			this.playAnimation = value;
		}
	}

	public bool PlayerGlowOn
	{
		get
		{
			return this.playerGlowOn;
		}
		set
		{
			this.playerGlowOn = value;
			// The glow is the renderer of child playerglow_01; Awake applies the initial value.
			base.transform.FindChild("playerglow_01").renderer.enabled = value;
		}
	}

	public GameObject MyPlayerObject
	{
		get
		{
			return base.gameObject;
		}
	}

	public Vector3 Size
	{
		get
		{
			return base.gameObject.transform.localScale;
		}
		set
		{
			base.gameObject.transform.localScale = value;
		}
	}

	private void Awake()
	{
		// Layer numbers follow the state codes of getAnimationState (walk 2, run 3, sprint 4),
		// with the intro clip on the highest layer.
		base.animation["idle"].layer = 1;
		base.animation["walk"].layer = 2;
		base.animation["run"].layer = 3;
		base.animation["sprint"].layer = 4;
		base.animation["open1"].layer = 5;
		this.size = new Vector3(2.8f, 2.8f, 2.8f);
		base.transform.localScale = this.size;
		this.timeUntilIdleAnimationStart = this.animationRandomStartTime * UnityEngine.Random.value;
		float speedOffset = this.animationRandomSpeedOffset * UnityEngine.Random.value;
		// With animationUseDefaultSpeed set, the clips keep the speeds already on them.
		if (!this.animationUseDefaultSpeed)
		{
			base.animation["open1"].speed = UnityEngine.Random.Range(0.03f, 0.2f);
			base.animation["idle"].speed = 1f - this.animationRandomSpeedOffset / 2f + speedOffset;
			base.animation["walk"].speed = this.animationSpeed - this.animationRandomSpeedOffset / 2f + speedOffset;
			base.animation["run"].speed = this.animationSpeed - this.animationRandomSpeedOffset / 2f + speedOffset;
			base.animation["sprint"].speed = this.animationSpeed - this.animationRandomSpeedOffset / 2f + speedOffset;
		}
		this.dust = base.transform.FindChild("snail_dust_01").GetComponent<ParticleEmitter>();
		base.transform.FindChild("playerglow_01").renderer.enabled = this.playerGlowOn;
		// Random intro timings per snail: crossfade 1 to 3 s and start delay 0.1 to 0.6 s; the
		// integer Range yields 0, 1 or 2.
		this.blendingTimeBeforeRaceOriginal = UnityEngine.Random.Range(1f, 3f);
		this.blendingTimeBeforeRace = this.blendingTimeBeforeRaceOriginal;
		this.startTime = UnityEngine.Random.Range(0.1f, 0.6f);
		this.randomAnimation = UnityEngine.Random.Range(0, 3);
	}

	private void Update()
	{
		// Runs every frame, outside the scene check below.
		this.dragonFlameTimer -= Time.deltaTime;
		if (this.dragonFlameTimer <= 0f)
		{
			// Integer Range excludes its upper bound, so the next delay is 3 to 9 whole seconds.
			this.dragonFlameTimer = UnityEngine.Random.Range(3, 10);
			this.onUseSpecialAbility(SelectedPartMode.SKIN, 7, 1);
		}
		// Everything below only runs in the debug start mode or in the prototype or tutorial
		// scene.
		if (InitGame2.raceStartMode == RACE_START_MODE.DEBUG || MenuHandler.GetInstance().LoadedScene == MenuHandler.GetInstance().protoLevelSceneId || MenuHandler.GetInstance().LoadedScene == MenuHandler.GetInstance().tutorialSceneId)
		{
			if (this.player == null)
			{
				return;
			}
			if (!this.turnedBack)
			{
				// Track position is scaled onto z and shifted by half the model's depth, backward
				// when facing forward and forward when turned back. Example: position.z 0,
				// player.Position 10, scale 0.5 and size.z 2.8 give 5 - 1.4 - 0.5 = 3.1, or 5.9
				// when turned back.
				base.transform.position = new Vector3(this.position.x, this.position.y, this.position.z + this.player.Position * this.scale - this.size.z / 2f - 0.5f);
			}
			else
			{
				base.transform.position = new Vector3(this.position.x, this.position.y, this.position.z + this.player.Position * this.scale + this.size.z / 2f - 0.5f);
			}
			if (!this.playAnimation)
			{
				this.dust.emit = false;
			}
			if (this.playAnimation)
			{
				this.dust.emit = Mathf.Abs(this.player.CurrentSpeed) > this.useDustTreshold;
				if (this.player.FinishedTheRace)
				{
					this.dust.emit = false;
				}
				// Intro phase, active until the first push clears startAnimation in AnimateOnPush.
				if (this.startAnimation)
				{
					if (this.startTime <= 0f)
					{
						// Runs once: shows the ingame_snail_ao child flattened to zero height and
						// plays open1 alone at full weight; the crossfade below starts in the same
						// frame.
						if (this.outOfShell)
						{
							base.gameObject.transform.FindChild("ingame_snail_ao").renderer.enabled = true;
							base.gameObject.transform.FindChild("ingame_snail_ao").gameObject.transform.localScale = new Vector3(1f, 0f, 1f);
							base.animation.Play("open1");
							base.animation["open1"].weight = 1f;
							base.animation["idle"].weight = 0f;
							this.outOfShell = false;
						}
						if (!this.outOfShell)
						{
							if (this.blendingTimeBeforeRace >= 0f)
							{
								// The step is deltaTime over the full crossfade length, so open1
								// falls from 1 to 0, idle rises to 1 and ingame_snail_ao grows
								// back to full height in about blendingTimeBeforeRaceOriginal
								// seconds; 2 s at 60 fps gives about 0.0083 per frame.
								float weightStep = 1f / this.blendingTimeBeforeRaceOriginal * Time.deltaTime;
								base.animation["open1"].weight -= weightStep;
								base.animation["idle"].weight += weightStep;
								base.gameObject.transform.FindChild("ingame_snail_ao").gameObject.transform.localScale += new Vector3(0f, weightStep, 0f);
								// Clamps the weights and height once the crossfade overshoots.
								if (base.animation["open1"].weight < 0f)
								{
									base.gameObject.transform.FindChild("ingame_snail_ao").gameObject.transform.localScale = new Vector3(1f, 1f, 1f);
									base.animation["open1"].enabled = false;
									base.animation["open1"].weight = 0f;
								}
								if (base.animation["idle"].weight > 1f)
								{
									base.animation["idle"].weight = 1f;
								}
								this.blendingTimeBeforeRace -= Time.deltaTime;
							}
							// Idle is replayed whenever its short random delay runs out, and the
							// delay is then drawn again.
							if (this.timeUntilIdleAnimationStart <= 0f)
							{
								base.animation.Play("idle");
								this.timeUntilIdleAnimationStart = this.animationRandomStartTime * UnityEngine.Random.value;
							}
							else
							{
								this.timeUntilIdleAnimationStart -= Time.deltaTime;
							}
						}
					}
					else
					{
						this.startTime -= Time.deltaTime;
					}
				}
				// Normal movement: each time the timer runs out after the intro, the desired clip
				// becomes current and is either played as set or chosen by speed.
				if (this.doRaceMoveAnimations && !this.player.FinishedTheRace)
				{
					if (this.timeUntilNextAnimation <= 0f && !this.startAnimation)
					{
						if (this.dbg_enableDebugMessages)
						{
							UnityEngine.Debug.LogWarning("Starting next animation");
						}
						this.currentAnimationState = this.desiredAnimationState;
						// Fixed mode plays the clip chosen by animationType at its configured
						// speed and ignores CurrentSpeed.
						if (!this.useSpeedDependentAnimation)
						{
							switch (this.animationType)
							{
							case AnimationType.WALK:
								base.animation["walk"].speed = this.walkAnimationSpeed;
								base.animation.Play("walk");
								break;
							case AnimationType.RUN:
								base.animation["run"].speed = this.runAnimationSpeed;
								base.animation.Play("run");
								break;
							case AnimationType.SPRINT:
								base.animation["sprint"].speed = this.sprintAnimationSpeed;
								base.animation.Play("sprint");
								break;
							}
						}
						else
						{
							this.chooseSpeedDependentAnimation();
						}
						// If the timer is still out next frame, chooseSpeedDependentAnimation sees
						// this flag and restarts it.
						this.isAnimationStartedLastFrame = true;
					}
					else
					{
						this.isAnimationStartedLastFrame = false;
						this.timeUntilNextAnimation -= Time.deltaTime;
						// Between switches, blends from the current to the desired clip as the
						// timer runs down.
						if (this.useBlend)
						{
							this.blendAnimations();
						}
					}
				}
				else if (!this.player.FinishedTheRace)
				{
					if (this.interruptAnimationStarted)
					{
						// Fade-in path: raises the interrupt clip and lowers the movement clips at
						// their per-second rates, then zeroes the movement clips when time is up.
						if (this.blendToInterruptAnimation)
						{
							this.blendToInterruptAnimationTime -= Time.deltaTime;
							if (this.blendToInterruptAnimationTime > 0f)
							{
								base.animation[this.animationName].weight += this.interruptAnimationDelay * Time.deltaTime;
								base.animation["walk"].weight -= this.walkAnimationDelay * Time.deltaTime;
								base.animation["run"].weight -= this.runAnimationDelay * Time.deltaTime;
								base.animation["sprint"].weight -= this.sprintAnimationDelay * Time.deltaTime;
							}
							else
							{
								this.interruptAnimationStarted = false;
								base.animation["walk"].weight = 0f;
								base.animation["run"].weight = 0f;
								base.animation["sprint"].weight = 0f;
							}
						}
						else
						{
							// Without a fade-in, the interrupt clip starts at once and the
							// movement clips drop to zero weight; the fade-out below begins in the
							// same frame.
							base.animation.Play(this.animationName);
							base.animation["walk"].weight = 0f;
							base.animation["run"].weight = 0f;
							base.animation["sprint"].weight = 0f;
							this.interruptAnimationStarted = false;
						}
					}
					if (!this.interruptAnimationStarted)
					{
						if (this.blendFromInterruptAnimation)
						{
							// Fade-out path: lowers the interrupt clip and brings walk, run and
							// sprint back toward the weights captured when the interrupt began;
							// when time is up, movement animations resume.
							this.blendFromInterruptAnimationTime -= Time.deltaTime;
							if (this.blendFromInterruptAnimationTime > 0f)
							{
								base.animation[this.animationName].weight -= this.interruptAnimationDelay * Time.deltaTime;
								base.animation["walk"].weight += this.walkAnimationDelay * Time.deltaTime;
								base.animation["run"].weight += this.runAnimationDelay * Time.deltaTime;
								base.animation["sprint"].weight += this.sprintAnimationDelay * Time.deltaTime;
							}
							else
							{
								this.interruptAnimationStarted = true;
								this.doRaceMoveAnimations = true;
							}
						}
						else
						{
							// Without a fade-out, the interrupt clip stops and the movement clips
							// are re-enabled right away.
							base.animation.Stop(this.animationName);
							base.animation["walk"].enabled = true;
							base.animation["run"].enabled = true;
							base.animation["sprint"].enabled = true;
							this.doRaceMoveAnimations = true;
						}
					}
				}
				// End of race, handled until the final clip has been started; movement clips are
				// disabled and the timer left from the last push serves as a delay.
				if (this.player.FinishedTheRace && this.doItOnceLooseAnimation)
				{
					base.animation["walk"].enabled = false;
					base.animation["run"].enabled = false;
					base.animation["sprint"].enabled = false;
					if (this.timeUntilNextAnimation < 0f)
					{
						// The winner plays win once nothing else is playing; any other position
						// plays the lose clip picked in Awake.
						if (this.player.GetRacePosition() == 1)
						{
							if (!base.animation.isPlaying)
							{
								base.animation.Play("win");
								this.doItOnceLooseAnimation = false;
							}
						}
						else if (!base.animation.isPlaying)
						{
							switch (this.randomAnimation)
							{
							case 0:
								base.animation.Play("lose1");
								this.doItOnceLooseAnimation = false;
								break;
							case 1:
								base.animation.Play("lose2");
								this.doItOnceLooseAnimation = false;
								break;
							case 2:
								// The lose3 choice plays the fall first, then lose3 after the fall
								// has stopped playing.
								if (!this.alreadyfalled)
								{
									base.animation.Play("lose3_fall");
									this.alreadyfalled = true;
								}
								else
								{
									base.animation.Play("lose3");
									this.doItOnceLooseAnimation = false;
								}
								break;
							}
						}
					}
					else
					{
						this.timeUntilNextAnimation -= Time.deltaTime;
					}
				}
			}
		}
	}

	private void AnimateOnPush(Player p)
	{
		// The first push ends the intro: idle and open1 drop to zero and walk blends in from no
		// clip (state 1 to 2) over the next interval.
		if (this.startAnimation)
		{
			this.startAnimation = false;
			if (base.animation["idle"].weight != 0f)
			{
				base.animation["idle"].weight = 0f;
			}
			if (base.animation["open1"].weight != 0f)
			{
				base.animation["open1"].weight = 0f;
			}
			base.animation["walk"].enabled = true;
			this.currentAnimationState = 1;
			this.desiredAnimationState = 2;
			this.useBlend = true;
		}
		// Every push retimes the cycle to the player's current push delay.
		this.calculateAnimationSpeed();
	}

	private void calculateAnimationSpeed()
	{
		// Dynamic speed fits one clip cycle into one push interval: a 1.5 s walk clip with a 3 s
		// delay and animationSpeed 1 plays at 0.5.
		if (this.useDynamicAnimationSpeed)
		{
			this.walkAnimationSpeed = base.animation["walk"].length / (float)this.player.CurrentAttributes.DelayBetweenPushes * this.animationSpeed;
			this.runAnimationSpeed = base.animation["run"].length / (float)this.player.CurrentAttributes.DelayBetweenPushes * this.animationSpeed;
			this.sprintAnimationSpeed = base.animation["sprint"].length / (float)this.player.CurrentAttributes.DelayBetweenPushes * this.animationSpeed;
		}
		else
		{
			this.walkAnimationSpeed = this.animationSpeed;
			this.runAnimationSpeed = this.animationSpeed;
			this.sprintAnimationSpeed = this.animationSpeed;
		}
		// Timer and blend length both start at the push delay less animationOffset divided by
		// animationSpeed.
		this.timeUntilNextAnimation = (float)this.player.CurrentAttributes.DelayBetweenPushes - this.animationOffset / this.animationSpeed;
		this.totalBlendTime = this.timeUntilNextAnimation;
		if (this.dbg_enableDebugMessages)
		{
			UnityEngine.Debug.Log("***** TIME UNTIL NEXT ANIMATION: " + this.timeUntilNextAnimation + " *****");
		}
	}

	public void AnimateOnBombExplosion(SkillBase sender)
	{
		// The movement weights at impact become per-second rates over the fade-out, so the fade
		// restores them: walk at 0.6 with the 1 s bomb fade climbs back at 0.6 per second while
		// bomb falls at 1 per second.
		this.doRaceMoveAnimations = false;
		this.animationName = "bomb";
		this.blendToInterruptAnimation = false;
		this.blendFromInterruptAnimation = true;
		this.blendFromInterruptAnimationTime = 1f;
		this.interruptAnimationStarted = true;
		this.interruptAnimationDelay = 1f / this.blendFromInterruptAnimationTime;
		this.walkAnimationDelay = base.animation["walk"].weight / this.blendFromInterruptAnimationTime;
		this.runAnimationDelay = base.animation["run"].weight / this.blendFromInterruptAnimationTime;
		this.sprintAnimationDelay = base.animation["sprint"].weight / this.blendFromInterruptAnimationTime;
	}

	public void AnimateOnLassoDrop(SkillBase sender)
	{
		// Same setup as the bomb with a 2 s fade-out, so the lasso clip falls at 0.5 per second.
		this.doRaceMoveAnimations = false;
		this.animationName = "lasso";
		this.blendToInterruptAnimation = false;
		this.blendFromInterruptAnimation = true;
		this.blendFromInterruptAnimationTime = 2f;
		this.interruptAnimationStarted = true;
		this.interruptAnimationDelay = 1f / this.blendFromInterruptAnimationTime;
		this.walkAnimationDelay = base.animation["walk"].weight / this.blendFromInterruptAnimationTime;
		this.runAnimationDelay = base.animation["run"].weight / this.blendFromInterruptAnimationTime;
		this.sprintAnimationDelay = base.animation["sprint"].weight / this.blendFromInterruptAnimationTime;
	}

	public void onUseSpecialAbility(SelectedPartMode bodyPartMode, int bodyPartCode, int abilityId = 1)
	{
		// Raises useSpecialAbility only when something is subscribed.
		if (this.useSpecialAbility != null)
		{
			this.useSpecialAbility(bodyPartMode, bodyPartCode, abilityId);
		}
	}

	private void chooseSpeedDependentAnimation()
	{
		// Set when the previous frame also triggered a switch; recalculating restarts
		// timeUntilNextAnimation.
		if (this.isAnimationStartedLastFrame)
		{
			this.calculateAnimationSpeed();
		}
		if (this.dbg_enableDebugMessages)
		{
			UnityEngine.Debug.Log("Choosing animation depending on snails current speed...\nCurrent speed of the snail: " + this.player.CurrentSpeed + "\nAnimation speeds: \n Walk: " + this.walkAnimationSpeed + "\n Run: " + this.runAnimationSpeed + "\n Sprint: " + this.sprintAnimationSpeed + "\n\n");
		}
		base.animation["walk"].speed = this.walkAnimationSpeed;
		base.animation["run"].speed = this.runAnimationSpeed;
		base.animation["sprint"].speed = this.sprintAnimationSpeed;
		base.animation["idle"].enabled = false;
		base.animation["open1"].enabled = false;
		// Speed bands: below animRunTreshold walk, between the two thresholds run, above
		// animSprintTreshold sprint, and exactly 0 walk. With the defaults 20 and 40, speed 25
		// picks run, while exactly 20 or 40 matches no band and keeps the previous desired state.
		if (this.animRunTreshold > this.player.CurrentSpeed)
		{
			this.desiredAnimationState = 2;
		}
		if (this.animRunTreshold < this.player.CurrentSpeed && this.animSprintTreshold > this.player.CurrentSpeed)
		{
			this.desiredAnimationState = 3;
		}
		if (this.animSprintTreshold < this.player.CurrentSpeed)
		{
			this.desiredAnimationState = 4;
		}
		if (this.player.CurrentSpeed == 0f)
		{
			this.desiredAnimationState = 2;
		}
		if (this.dbg_enableDebugMessages)
		{
			UnityEngine.Debug.Log("Animation choosen...\nCurrent animation: " + this.currentAnimationState + "\nDesired animation: " + this.desiredAnimationState + "\n\n");
		}
		// A change of state blends over the next interval; current only takes the new value at the
		// next switch in Update.
		if (this.desiredAnimationState != this.currentAnimationState)
		{
			if (this.dbg_enableDebugMessages)
			{
				UnityEngine.Debug.Log("Blending animations");
			}
			this.useBlend = true;
		}
		else
		{
			if (this.dbg_enableDebugMessages)
			{
				UnityEngine.Debug.Log("No need to blend. Setting animation weigths explicitly.");
			}
			// Same state: no blend, and weights are set outright, with the current clip at 1 and
			// state 1 clearing all four.
			this.useBlend = false;
			base.animation["walk"].enabled = false;
			base.animation["run"].enabled = false;
			base.animation["sprint"].enabled = false;
			switch (this.currentAnimationState)
			{
			case 1:
				base.animation["idle"].weight = 0f;
				base.animation["walk"].weight = 0f;
				base.animation["run"].weight = 0f;
				base.animation["sprint"].weight = 0f;
				break;
			case 2:
				base.animation["idle"].weight = 0f;
				base.animation["walk"].weight = 1f;
				base.animation["run"].weight = 0f;
				base.animation["sprint"].weight = 0f;
				break;
			case 3:
				base.animation["idle"].weight = 0f;
				base.animation["walk"].weight = 0f;
				base.animation["run"].weight = 1f;
				base.animation["sprint"].weight = 0f;
				break;
			case 4:
				base.animation["idle"].weight = 0f;
				base.animation["walk"].weight = 0f;
				base.animation["run"].weight = 0f;
				base.animation["sprint"].weight = 1f;
				break;
			}
			// If nothing is playing, the current clip is re-enabled after being disabled above.
			if (!base.animation.isPlaying)
			{
				this.getAnimationState(this.currentAnimationState).enabled = true;
			}
		}
		this.isAnimationStartedLastFrame = false;
	}

	private void blendAnimations()
	{
		// Progress is the elapsed share of the blend, clamped to 0..1. Example: total 3 s with 1 s
		// left gives 0.667, so the current clip gets weight 0.333 and the desired clip 0.667.
		float blendProgress = (this.totalBlendTime - this.timeUntilNextAnimation) / this.totalBlendTime;
		if (blendProgress >= 1f)
		{
			blendProgress = 1f;
		}
		if (blendProgress <= 0f)
		{
			blendProgress = 0f;
		}
		// State 1 has no clip, so its side of the blend is skipped.
		if (this.getAnimationState(this.currentAnimationState) != null)
		{
			this.getAnimationState(this.currentAnimationState).weight = 1f - blendProgress;
		}
		if (this.getAnimationState(this.desiredAnimationState) != null)
		{
			this.getAnimationState(this.desiredAnimationState).weight = blendProgress;
		}
	}

	private AnimationState getAnimationState(int n)
	{
		// State 1 and unknown codes have no clip and return null.
		switch (n)
		{
		case 1:
			return null;
		case 2:
			return base.animation["walk"];
		case 3:
			return base.animation["run"];
		case 4:
			return base.animation["sprint"];
		default:
			return null;
		}
	}
}
