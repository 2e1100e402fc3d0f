using UnityEngine;
using System.Collections;
using UnityEngine.InputSystem;
using UnityEngine.Playables;
using Unity.Mathematics;
//a script that moves the player.
public class PlayerMovementScript : MonoBehaviour
{
    /// <summary>
    /// The order of these values must match the flag order of playerStateGate, which indexes its
    /// array with (int)currentPlayerState.
    /// </summary>
    public enum enPlayerState
    {
        Moving,
        Rolling,
        Stuck,
        Cutscene,
        Reset
    }


    // Movement related variables
    public float speed = 4f;
    public float sprintMult = 1.75f;
    private float speedMult = 1;
    //can be toggled to disable reset
    private bool playerCanReset = true;
    private Animator animator;
    private PlayableDirector _director;
    private Vector3 playerNextRespawnLocation = Vector3.zero;
    private float currentSpeed;
    private Rigidbody rb;
    private PlayerAnimationSubScript animationSubScript;
    private enPlayerState currentPlayerState = enPlayerState.Moving;
    public PlayerInputActions inputActions;
    private Vector2 moveInput;
    private Vector2 lastMoveDirection;

    private bool playerUnlockedRolling = false;

    // turning variables
    bool startedRightTurn = false;
    bool startedLeftTurn = false;
    public Transform spriteParent;
    public float turnDuration = 0.05f;
    private Coroutine _currentTurn;
    private float _currentAngle = 0f;
    private float _rollingWindUp;
    private float _rollingWindRate = 0.3f;
    private float _turnRate = -180f;
    //hack for long rolling continue sprite
    private bool continousRoll;


    //jump
    private bool isJumping;

    private void Awake()
    {
        inputActions = new PlayerInputActions();

    }
    private void OnEnable()
    {
        inputActions.DefaultPlayerMovement.Enable();

        // moveInput holds the latest stick value until canceled zeroes it, so FixedUpdate keeps
        // moving on a held direction without new events.
        inputActions.DefaultPlayerMovement.MovementAxis.performed += ctx =>
        {
            moveInput = ctx.ReadValue<Vector2>();

        };

        inputActions.DefaultPlayerMovement.MovementAxis.canceled += ctx =>
        {
            moveInput = Vector2.zero;

        };

        inputActions.DefaultPlayerMovement.Push.performed += ctx =>
        {
            tryPush();
        };
        inputActions.DefaultPlayerMovement.Sprint.performed += ctx =>
        {
            // The Rolling gate and the unlock check in setPlayerState still decide whether this
            // takes effect.
            if (currentPlayerState != enPlayerState.Cutscene)
                setPlayerState(enPlayerState.Rolling);
        };
        inputActions.DefaultPlayerMovement.Sprint.canceled += ctx =>
        {
            //attempt to return to moving, use the collider trigger to force back into Rolling state 
            if (currentPlayerState != enPlayerState.Cutscene && currentPlayerState != enPlayerState.Reset)
                setPlayerState(enPlayerState.Moving);
        };
        inputActions.DefaultPlayerMovement.Jump.performed += ctx =>
        {
            isJumping = true;
        };
        inputActions.DefaultPlayerMovement.Jump.canceled += ctx =>
        {
            isJumping = false;
        };
        inputActions.DefaultPlayerMovement.Reset.performed += ctx =>
        {
            playerReset();
        };
    }
    private void OnDisable()
    {
        inputActions.DefaultPlayerMovement.Disable();
        // OnEnable adds its handlers again, so fresh actions keep them from running twice.
        inputActions = new PlayerInputActions();
    }
    void Start()
    {
        animator = GetComponent<Animator>();
        rb = GetComponent<Rigidbody>();
        animationSubScript = GetComponentInChildren<PlayerAnimationSubScript>();
        _director = GetComponent<PlayableDirector>();
    }

    private void tryPush()
    {
        // Pushing works only while walking, never while rolling, stuck, in a cutscene or
        // resetting.
        if (currentPlayerState != enPlayerState.Moving)
        {
            return;
        }

        // Determine push direction based on the last direction moved
        if (lastMoveDirection.x > 0)
        {
            rightSphere.PushStone();
        }
        else if (lastMoveDirection.x < 0)
        {
            leftSphere.PushStone();
        }

        if (lastMoveDirection.y > 0)
        {
            upSphere.PushStone();
        }
        else if (lastMoveDirection.y < 0)
        {
            downSphere.PushStone();
        }
    }
    public void playerSetNextResetPos(Vector3 newPos)
    {
        playerNextRespawnLocation = newPos;
    }
    private void playerReset()
    {
        if (!playerCanReset)
            return;
        setPlayerState(enPlayerState.Reset);
    }

    public void playerSetContinousRoll(bool newRoll)
    {
        //only allow to be toggled in cutscene state
        if (!playerStateGate(false, false, false, true, false))
            return;

        continousRoll = newRoll;
    }
    private void setPlayerState(enPlayerState state)
    {

        switch (state)
        {
            case enPlayerState.Moving:
                // Moving is reachable from every state, which is how triggerReset and the end of a
                // cutscene get back to normal control.
                if (!playerStateGate(true, true, true, true, true))
                    break;
                animationSubScript.setIsRolling(false);
                speedMult = 1f;
                currentPlayerState = enPlayerState.Moving;
                break;
            case enPlayerState.Rolling:
                //can't go from stuck or reset -> to rolling
                if (!playerStateGate(true, true, false, true, false))
                    break;
                // While rolling is locked the request is dropped and the current state stays.
                if (!playerUnlockedRolling)
                    break;
                speedMult = sprintMult;
                animationSubScript.setIsRolling(true);
                currentPlayerState = enPlayerState.Rolling;
                break;
            case enPlayerState.Stuck:
                if (!playerStateGate(false,false,false,false,false))
                    break;
                animationSubScript.setIsRolling(false);
                currentPlayerState = enPlayerState.Stuck;
                break;

            case enPlayerState.Cutscene:
                if (!playerStateGate(true, true, false, true, false))
                    break;
                currentPlayerState = enPlayerState.Cutscene;
                break;

            case enPlayerState.Reset:
                // A reset can start only from Moving or Rolling, so the reset input does nothing
                // during a cutscene or a reset.
                if (!playerStateGate(true, true, false, false, false))
                    break;
                animationSubScript.setIsRolling(false);
                StartReset();
                // Once in Reset, Update and FixedUpdate stop applying input until triggerReset
                // returns to Moving.
                currentPlayerState = enPlayerState.Reset;
                break;
        }
    }
    public enPlayerState getPlayerState()
    {
        return currentPlayerState;
    }
    private void StartReset()
    {            
        // This only plays the director; the teleport and stone reset happen in triggerReset.
        _director.Play();
    }
    public void triggerReset()
    {
        if (rb != null)
        {
            //do a bit of physics clean up
            rb.linearVelocity = Vector3.zero;
            rb.angularVelocity = Vector3.zero;
            // Writing rb.position moves the body at the next physics step without sweeping through
            // colliders.
            rb.position = playerNextRespawnLocation;

        }
        foreach (var obj in FindObjectsByType<PushingStone>())
        {
            obj.PlayerReset();
        }
        setPlayerState(enPlayerState.Moving);
    }
    //this is really only here to remove the gravity check from the PushingStones
    //in their private code. 
    //its a signal called from the end of the timeline
    public void OnResetEnd()
    {
        foreach (var obj in FindObjectsByType<PushingStone>())
        {
            obj.PlayerResetFinished();
        }
    }
    public void enterCutscene()
    {

        setPlayerState(enPlayerState.Cutscene);
    }
    public void exitCutscene()
    {

        // A Sprint press made during the cutscene was ignored, so a button still held here resumes
        // rolling.
        if (inputActions.DefaultPlayerMovement.Sprint.IsPressed() && playerUnlockedRolling)
            setPlayerState(enPlayerState.Rolling);
        else
            setPlayerState(enPlayerState.Moving);
    }

    //At the buttom of the jump animation we call a method that reads from this class.
    //This is incase the player has inputted to stop jumping while the jumping animation
    //is currently going. We wait until the specified key cut point before we trigger from the Jumping state to idle state. 
    public bool enterJumpCutscene()
    {
        return isJumping;
    }

    //each flag says whether the current state allows the transition
    private bool playerStateGate(bool fromMove, bool fromRoll, bool fromStuck, bool fromCutscene, bool fromReset)
    {
        // The array order must follow enPlayerState.
        bool[] allowedStates = { fromMove, fromRoll, fromStuck, fromCutscene, fromReset };
        return allowedStates[(int)currentPlayerState];
    }


    public void unlockRoll()
    {
        playerUnlockedRolling = true;
    }
    // Interaction related variables
    public PlayerInteractSphere upSphere;
    public PlayerInteractSphere downSphere;
    public PlayerInteractSphere leftSphere;
    public PlayerInteractSphere rightSphere;


    void Update()
    {
        // Turning and animation updates run only while Moving or Rolling.
        if (!playerStateGate(true, true, false, false, false))
            return;

        // Check for turning input
        if (moveInput.x > 0.1f)
        {
            TurnRight();
        }
        else if (moveInput.x < -0.1f)
        {
            TurnLeft();
        }
        //animation transition control
        animationSubScript.updateParameters(rb.linearVelocity.magnitude, currentPlayerState == enPlayerState.Rolling);
    }

    void FixedUpdate()
    {

        Vector3 motion = Vector3.zero;
        // In Stuck, Cutscene and Reset the velocity is left as it is rather than zeroed.
        if (playerStateGate(true, true, false, false, false))
        {
            // Get player movement direction based on keyboard inputs
            Vector3 direction = transform.right * moveInput.x + transform.forward * moveInput.y;
            // Normalizing gives diagonals the same speed as straight moves, so (1,1) gives length
            // 1, not 1.41. It also means a partial tilt moves at full speed.
            direction = direction.normalized;
            // calc velocity
            motion = direction * speed * speedMult;


            //save last direction for push
            if (motion.x != 0 || motion.z != 0)
            {
                // This stores the world x and z of the motion, not the raw input; tryPush reads
                // only their signs.
                lastMoveDirection.x = motion.x; lastMoveDirection.y = motion.z;
            }

            // Apply the velocity to the rigidbody
            motion.y = rb.linearVelocity.y;
            rb.linearVelocity = motion;
        }
        //for a continous roll we will always have it rolling until the player explicitly does anything that isn't rolling
        if (continousRoll)
        {
            // A continuous roll spins at the full rate whatever the state or motion.
            animationSubScript.adjustRotation(_turnRate * 1f * Time.fixedDeltaTime);
        }
        else if (currentPlayerState == enPlayerState.Rolling)
        {
            if (motion.magnitude > 0)
            {
                // At 0.3 per fixed step the wind-up reaches 1 after four steps (0.3, 0.6, 0.9,
                // 1.0). At 1 the sprite turns -180 degrees per second.
                _rollingWindUp += _rollingWindRate;

                _rollingWindUp = math.clamp(_rollingWindUp, 0, 1f);
            }
            else //need to decay to 0
            {
                _rollingWindUp -= _rollingWindRate;

                _rollingWindUp = math.clamp(_rollingWindUp, 0, 1f);
            }
            animationSubScript.adjustRotation(_turnRate * _rollingWindUp * Time.fixedDeltaTime);
        }
    }

    // turning animation code
    public void TurnRight()
    {
        // This guard stops Update from restarting the coroutine every frame while the stick is
        // held.
        if (startedRightTurn)
            return;

        startedLeftTurn = false;
        startedRightTurn = true;
        // 0 degrees faces right and 180 faces left.
        StartTurn(0f);
    }
    public void TurnLeft()
    {
        if (startedLeftTurn)
            return;

        startedRightTurn = false;
        startedLeftTurn = true;
        StartTurn(180f);
    }


    void StartTurn(float targetAngle)
    {
        if (_currentTurn != null)
        {
            // Stopping the running turn keeps two coroutines from fighting over the rotation.
            StopCoroutine(_currentTurn);
        }

        _currentTurn = StartCoroutine(SmoothTurn(targetAngle));
    }
    IEnumerator SmoothTurn(float targetAngle)
    {
        // Starting from the current angle lets an interrupted turn reverse smoothly.
        float startAngle = spriteParent.eulerAngles.y;
        _currentAngle = targetAngle;
        float elapsed = 0f;

        while (elapsed < turnDuration)
        {
            elapsed += Time.deltaTime;
            float t = Mathf.SmoothStep(0f, 1f, elapsed / turnDuration); // Ease-in-out
            // LerpAngle takes the shorter way across the 0/360 wrap.
            float angle = Mathf.LerpAngle(startAngle, targetAngle, t);
            spriteParent.rotation = Quaternion.Euler(spriteParent.eulerAngles.x, angle, spriteParent.eulerAngles.z);
            yield return null;
        }

        // Ensure final angle is set
        spriteParent.rotation = Quaternion.Euler(spriteParent.eulerAngles.x, targetAngle, spriteParent.eulerAngles.z);
        // Both flags are cleared so that the next call to TurnLeft or TurnRight is not ignored.
        startedRightTurn = false;
        startedLeftTurn = false;
        _currentTurn = null;
    }
}
