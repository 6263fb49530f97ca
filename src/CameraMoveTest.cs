/*
 * Runs a three-phase camera move from Update. Phase one hands a start path and rotation to
 * InterpolateCameraScript and waits out its duration. Phase two pushes the transform along +z at a
 * constant speed until a set distance is covered. Phase three hands the end path to
 * InterpolateCameraScript. The phase number only moves forward, and the phase1 and phase3 flags
 * make each hand-off happen once. InterpolateCameraScript must be on the same GameObject, since
 * Interpolate fetches it with GetComponent.
 */
using UnityEngine;

public class CameraMoveTest : MonoBehaviour {

    private float totalTimeForMove;
    /// <summary>
    /// Remaining distance for phase two, reset from diatanceOriginal only in Start.
    /// </summary>
    private float diatance;

    public Vector3 moveFromStart = new Vector3(16.87f,3.54f,35.67f);
    public Vector3 moveToStart = new Vector3(23.5f,8.5f,12.04f);

    public Vector3 rotateFromStart = new Vector3(42.2f,177.85f,0f);
    public Vector3 rotateToStart = new Vector3(45f,318f,0f);


    public Vector3 moveFromEnd = new Vector3(25f,9f,369.17f);
    public Vector3 moveToEnd = new Vector3(20.02462f,4.487164f,384.0676f);


    public Vector3 rotateFromEnd = new Vector3(45f,318f,0f);
    public Vector3 rotateToEnd = new Vector3(38.60341f,199.951f,2.614588f);

    /// <summary>
    /// Phase one counts this down in place, so the inspector value is used up and not restored.
    /// </summary>
    public float interpolateStartTime = 3f;
    public float interpolateEndTime = 5f;
   

    public float totalTimeForMoveOriginal = 3f;
    public float diatanceOriginal = 355.13f;
    public float timeToArrive = 60f;


    private bool phase1 = true;
    private bool phase3 = true;
    /// <summary>
    /// Selects the phase method Update runs; any value other than 1, 2 or 3 leaves the camera idle.
    /// </summary>
    private int currentPhase = 1;



    // Use this for initialization
    void Start () {
        this.diatance = diatanceOriginal;
    }
	
	// Update is called once per frame
	void Update () {
        switch (this.currentPhase)
        {
            case 1:
                phaseOne();
                break;
            case 2:
                phaseTwo();
                break;
            case 3:
                phaseThree();
                break;
            default:
                break;
        }
	}

    private void phaseOne()
    {
        if (this.phase1)
        {
            // Passes interpolateStartTime before the countdown below, so phase two begins after
            // the same span as the interpolation's totalTime, 3 s by default.
            Interpolate(moveFromStart, moveToStart, rotateFromStart, rotateToStart, interpolateStartTime);
            phase1 = false;
        }
        this.interpolateStartTime -= Time.deltaTime;
        if (interpolateStartTime < 0)
        {
            currentPhase = 2;
        }
       
    }

    private void phaseTwo()
    {
        
        // With the defaults this is 355.13 / 60 ≈ 5.92 units per second, so phase two lasts about
        // a minute.
        float speed = diatanceOriginal / timeToArrive;
        float translateDistance = speed* Time.deltaTime ;

        transform.position = new Vector3(transform.position.x, transform.position.y, transform.position.z + translateDistance);
        this.diatance -= translateDistance;
        if (this.diatance < 0)
        {
            currentPhase = 3;
        }
    }

    private void phaseThree()
    {
        if (this.phase3)
        {
            print(this.moveFromEnd.ToString());
            print(this.moveToEnd.ToString());
            print(this.rotateFromEnd.ToString());
            print(this.rotateToEnd.ToString());
            print(this.interpolateEndTime.ToString());
            Interpolate(moveFromEnd, moveToEnd, rotateFromEnd, rotateToEnd, this.interpolateEndTime);
            phase3 = false;
        }
    }


    /// <summary>
    /// Sets up the component for a two-point path, restarts its clock at 0 and enables it,
    /// replacing any path set by an earlier call.
    /// </summary>
    private void Interpolate(Vector3 moveStart, Vector3 moveEnd, Vector3 rotateStart, Vector3 rotateEnd, float time)
    {
        InterpolateCameraScript camInterp = GetComponent<InterpolateCameraScript>();
        camInterp.pointsToFollowForPosition = new Vector3[] { moveStart, moveEnd };
        camInterp.pointsToFollowForRotation = new Vector3[] { rotateStart, rotateEnd };
        camInterp.ElapsedTime = 0;
        camInterp.enabled = true;
        camInterp.EnableInterpolation = true;
        camInterp.totalTime = time;

    }
}
