/*
 * Plays a four-step "3, 2, 1, Go" countdown on this object. startGame records the rest pose,
 * places the stamp toward the camera at ten times its size and arms the timers. Update then waits,
 * slides each digit back to its rest pose and plays its sound, and swaps in the next digit each
 * quarter of the total time. pauseGame and continueGame stop and resume this by changing the layer
 * and a pause flag.
 */
using UnityEngine;

public class CountDown : MonoBehaviour {
	
	public Material				countDown3;
	public Material				countDown2;
	public Material				countDown1;
	public Material				countDownGo;
	
	public Camera				myCamera;
	
	private bool				ispaused;
	
	

	/// <summary>
	/// The first of these counts the whole countdown, the second holds one digit's share (a
	/// quarter), and the third counts down the current digit.
	/// </summary>
	private float				countDownTimeFull;
	private float				countDownTimeOriginal;
	private float				countDownTime;
	
	private float				wait;
	
	private bool				startCountDown;
	
	/// <summary>
	/// Multiplies the object-to-camera offset, so 1.1 places the enlarged stamp just past the
	/// camera along that line; stampScale is its starting size factor.
	/// </summary>
	private float				stampDist = 1.1f;
	private float				stampScale = 10;
	private float				stampTimeToCountDownOriginal = 0.5f;
	private float				stampTimeToCountDown ;
	private Vector3				stampTimeDelayPosition = new Vector3 ();
	private Vector3				stampTimeDelayScale = new Vector3 ();
	private Vector3				stampDistance = new Vector3 ();
	private Vector3				stampCountDownOriginalPosition = new Vector3 ();
	private Vector3				stampCountDownOriginalScale = new Vector3 ();
	
	private int					stampMaterial; 
	
	
	private bool				doItOnce = true;
	
	private AudioClipRepository audioRepo;
	
	// Use this for initialization
	void Start () {
		
		
	}
	
	// Update is called once per frame
	void Update () {
		
		if ( audioRepo == null ) {
			
			audioRepo = AudioClipRepository.getInstance ();			
		}
		
		
		if ( !ispaused ) {			
			// For startGame(4): each digit lasts 1 s and the stamp flies for 0.5 s, so this first
			// delay is 1 - 0.5 = 0.5 s.
			if ( wait < 0 ) {
	
				
				if ( startCountDown ) {
				
				countDownTimeFull -= Time.deltaTime;				
				countDownTime -= Time.deltaTime;
				stampTimeToCountDown -= Time.deltaTime;
				
				// The slide-in speeds are each distance divided by 0.5 s, so after 0.5 s the stamp
				// has about reached its rest pose.
				if ( stampTimeToCountDown > 0 ) {
					gameObject.transform.position -= stampTimeDelayPosition * Time.deltaTime; 
					gameObject.transform.localScale -= stampTimeDelayScale * Time.deltaTime; 					
				}
				else if ( countDownTime < 0 ) {
					// Before the first stamp switch this goes from 0 to 1, so material 2 is shown
					// next; case 0 never runs here, as startGame resets to 0, shows the 3 and this
					// increments first.
					stampMaterial ++;
					switch ( stampMaterial ) {
					case 0 : gameObject.transform.renderer.material = countDown3; break;
					case 1 : gameObject.transform.renderer.material = countDown2; break;
					case 2 : gameObject.transform.renderer.material = countDown1; break;
					case 3 : gameObject.transform.renderer.material = countDownGo; break;
					default : break;
					}
					gameObject.transform.position += stampDistance;
					gameObject.transform.localScale *= stampScale; 					
					countDownTime = countDownTimeOriginal;
					stampTimeToCountDown = stampTimeToCountDownOriginal;
					doItOnce = true;
				}
				else if ( doItOnce ) {					
					
					gameObject.transform.position = stampCountDownOriginalPosition;
					gameObject.transform.localScale = stampCountDownOriginalScale; 					
					doItOnce = false;
					
					// The clip is indexed by the digit number, so countDown needs clips 0 to 3.
					audioRepo.playAudioSource( audioRepo.countDown[ stampMaterial ] ,false, AudioType.EFFECTS );
					
				}				
					
				// When the full time runs out the layer is reset and the digit is left at rest, at
				// its rest position and scale.
				if ( countDownTimeFull < 0 ) {
					gameObject.layer = 0;
					startCountDown = false;
					gameObject.transform.position = stampCountDownOriginalPosition;
					gameObject.transform.localScale = stampCountDownOriginalScale;
				}					
				}	
				
			}
			else {
				wait -= Time.deltaTime;
			}
		}
	}
	
	public void startGame ( float countDownTimeFull ) {			
		stampMaterial = 0;			
		gameObject.transform.renderer.material = countDown3;
		this.countDownTimeFull = countDownTimeFull;
		// With countDownTimeFull = 4, each of the four materials gets 1 s.
		countDownTimeOriginal = countDownTimeFull / 4;
		countDownTime = countDownTimeOriginal;		
		wait = countDownTimeOriginal - stampTimeToCountDownOriginal;
		startCountDown = true;
		
		stampCountDownOriginalPosition = new Vector3 ( gameObject.transform.position.x , gameObject.transform.position.y , gameObject.transform.position.z  );
		stampCountDownOriginalScale = new Vector3 ( gameObject.transform.localScale.x , gameObject.transform.localScale.y , gameObject.transform.localScale.z  );
		
		// The copies above are the rest pose, which Update returns to when each slide ends and
		// when the countdown finishes.
		stampDistance = myCamera.transform.position - gameObject.transform.position;
		stampDistance *= stampDist;
		gameObject.transform.position += stampDistance;
		gameObject.transform.localScale *= stampScale;
		
		stampTimeToCountDown = stampTimeToCountDownOriginal;
		stampTimeDelayPosition  = stampDistance / stampTimeToCountDown;
		// This gives the scale lost per second: with stampScale 10, the stamp shrinks by nine
		// times its rest scale over 0.5 s.
		stampTimeDelayScale = (gameObject.transform.localScale - stampCountDownOriginalScale) / stampTimeToCountDown;
		
		// Layer 8 holds the stamp while it counts, and pauseGame and the finish both reset it to
		// 0.
		gameObject.layer = 8;
	}
	
	public void pauseGame () {
		
		if ( gameObject != null ) {					
			gameObject.layer = 0;
			ispaused = true;		
		}
	}
	
	public void continueGame () {

		if ( gameObject != null ) {					
			// The layer goes back to 8 only if the countdown had not finished, so a finished stamp
			// stays on layer 0.
			if ( startCountDown ) {
				gameObject.layer = 8;
			}			
			ispaused = false;		
		}	
	}
}
