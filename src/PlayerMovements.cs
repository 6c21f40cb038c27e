/*
 * Drives a first-person physics character. Update reads move and look input from the shared input
 * mapping, turning the body for yaw and the camera for pitch, and FixedUpdate uses the stored move
 * value to set horizontal velocity. FixedUpdate then rewrites the CharacterStateWrapper flags from
 * the rigidbody velocity and a short ground raycast. Action callbacks subscribed in Start and
 * removed in OnDestroy handle jump, sprint, filter toggling and a delayed attack that damages
 * whatever is inside this object's triggers. Walking far enough spawns alternating left and right
 * decal footprints, landing plays a visual effect tinted from the ground texture, and a coroutine
 * counts the seconds shown when the health component reports death. Awake must run first, since it
 * creates the state holder most methods use.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.Rendering.Universal;
using UnityEngine.VFX;

public class PlayerMovements : MonoBehaviour
{

    [SerializeField] GameObject FootprintPrefab;
    /// <summary>
    /// Sideways distance from the centre line to each footprint, applied toward transform.right for
    /// right prints and the opposite way for left ones.
    /// </summary>
    [SerializeField] float FootprintsOffsetBetweenLeftRight;
    [SerializeField] Material LeftFootprintMaterial;
    [SerializeField] Material RightFootprintMaterial;

    [SerializeField] ParticleSystem ParticleSystem;
    [SerializeField] GameObject UIObj;
    [SerializeField] TextMeshProUGUI UIMsg;

    [SerializeField] Camera MyCamera;
    [SerializeField] Rigidbody MyRigidbody;
    [SerializeField] VisualEffect MyVisualEffectComponent;
    [SerializeField] CapsuleCollider MyCapsuleCollider;

    [SerializeField] HealthComponent MyHealthComponent;

    [SerializeField] GameObject MyFilter;

    [SerializeField] Collider MyAttackCollider;

    [SerializeField] private float MoveSpeed = 3f;
    [SerializeField] private float JumpHeight = 1f;
    [SerializeField] private float DashSpeed = 1000;
    /// <summary>
    /// Pitch limits in degrees; DispatchMouseMovements clamps the accumulated x rotation into this
    /// range.
    /// </summary>
    [SerializeField] private Vector2 PitchAngleMinMax = new Vector2(-80f, 80f);
    [SerializeField] private Vector2 YawAngleMinMax = new Vector2(-180f, 180f);
    /// <summary>
    /// Multiplies the raw look delta read each frame, so a look y of 0.2 turns the camera 3 degrees
    /// with the default 15.
    /// </summary>
    [SerializeField] private float MouseSensitivity = 15f;
    
    [SerializeField] Vector3 FootprintingOffsetPos = Vector3.zero;
    [SerializeField] float FootprintingOffsetForward = .75f;
    [SerializeField] float DistanceBetweenFootprints = 1f;

    [SerializeField] float BaseFOV = 60;
    [SerializeField] float SprintFOV = 70;



    private Vector2 LastMoveInputValue = Vector2.zero;
    private Vector3 LastRotationByMouse = Vector3.zero;
    private Vector2 LastLookValues = Vector2.zero;

    private Vector3 LastFootprintLocation = Vector3.zero;
    /// <summary>
    /// Flipped before each print is placed, so starting at true makes the first footprint a left
    /// one.
    /// </summary>
    private bool bNextIsRightFootprint = true;

    /// <summary>
    /// Set to 1 for normal movement and to DashSpeed while sprinting; Move multiplies MoveSpeed by
    /// it, so the defaults give 3 walking and 3000 sprinting.
    /// </summary>
    private float CurrentSpeedMultiplier = 1f;

    private CharacterStateWrapper MyCharacterState;


    private PlayerInputsMapping MyPIM;


    //Check if ground below
    private void CheckAndApplyIsGrounded()
    {
        // Only a hit within 0.3 units below the pivot counts as ground.
        if(Physics.Raycast(transform.position, Vector3.down, 0.3f))
        {
            // Read before OnGround is added, so OnLanded fires only on the step where the
            // character goes from not grounded to grounded, including the first grounded step,
            // since the state starts empty.
            bool bWasAirborne = MyCharacterState.NotHasAnyState(ECharacterState.OnGround);
            MyCharacterState.AddState(ECharacterState.OnGround);
            MyCharacterState.RemoveState(ECharacterState.Falling);
            if(bWasAirborne)
            {
                OnLanded();
            }
        }
        else
        {
            // Falling is not set here; DispatchMovementStates sets it from downward velocity.
            MyCharacterState.RemoveState(ECharacterState.OnGround);
        }
    }


    //Check actual player velocity and dispatch correct state
    private void DispatchMovementStates(Vector3 Velocity)
    {
        // The new mask is built from the current flags, so unrelated flags such as OnGround
        // survive the SetState below.
        ECharacterState GivenStateMask = MyCharacterState.GetAllStates();

        // Any downward speed marks falling and ends the Flying flag a jump set; the ground check
        // that runs after this in FixedUpdate clears Falling again when ground is within reach.
        if (Velocity.y < 0f)
        {
            GivenStateMask |= ECharacterState.Falling;
            GivenStateMask &= ~ECharacterState.Flying;
        }

        // Horizontal speed counts as motion once either axis differs from zero by at least
        // 0.000001, the NearlyEqual default.
        if (!WHelpers.NearlyEqual(Velocity.x, 0f) || !WHelpers.NearlyEqual(Velocity.z, 0f))
        {
            GivenStateMask |= ECharacterState.Walking;
            GivenStateMask &= ~ECharacterState.Idle;
        }
        else
        {
            // Standing still clears Running as well, so the sprint flag drops even while the
            // button is held.
            GivenStateMask |= ECharacterState.Idle;
            GivenStateMask &= ~ECharacterState.Running;
            GivenStateMask &= ~ECharacterState.Walking;
        }

        MyCharacterState.SetState(GivenStateMask);

    }

    //Deal with player and camera rotations
    private void DispatchMouseMovements()
    {
        // Look deltas accumulate into absolute angles: vertical input drives pitch, subtracted so
        // pushing up tilts the camera up, and horizontal input drives yaw.
        LastRotationByMouse.x -= LastLookValues.y * MouseSensitivity;
        LastRotationByMouse.y += LastLookValues.x * MouseSensitivity;

        LastRotationByMouse.z = MyCamera.transform.localEulerAngles.z;

        // Only pitch is clamped; yaw keeps accumulating without bounds.
        LastRotationByMouse.x = Mathf.Clamp(LastRotationByMouse.x, PitchAngleMinMax.x, PitchAngleMinMax.y);


        // Pitch goes to the camera alone and yaw to the body, so transform.forward used by Move
        // stays level.
        MyCamera.transform.localRotation = Quaternion.Euler(new Vector3(LastRotationByMouse.x, 0f, 0f));

        transform.localRotation = Quaternion.Euler(new Vector3(0f, LastRotationByMouse.y, 0f));
    }

    private void Move()
    {
        float TempSpeed = MoveSpeed * CurrentSpeedMultiplier;

        // Desired velocity minus current velocity; applied as a VelocityChange it ignores mass and
        // sets the planar velocity straight to the target. For example, input (0,1), speed 3 and a
        // current forward speed of 1 give a change of 2 forward.
        Vector3 TargetAcceleration = (transform.forward * LastMoveInputValue.y + transform.right * LastMoveInputValue.x) * TempSpeed - MyRigidbody.linearVelocity;

        // Zeroing y leaves vertical speed to gravity and jump impulses.
        TargetAcceleration.y = 0;

        MyRigidbody.AddForce(TargetAcceleration, ForceMode.VelocityChange);

        // The spacing is measured from the last footprint to where the next one would be placed,
        // FootprintingOffsetForward ahead. For example, with 1 a new print appears after each unit.
        if((LastFootprintLocation - (transform.position + FootprintingOffsetPos + transform.forward * FootprintingOffsetForward)).magnitude >= DistanceBetweenFootprints)
        {
            DrawFootprint();
        }
    }

    /// <summary>
    /// Each start of the action flips the filter object between active and inactive.
    /// </summary>
    private void OnChangeFilter(UnityEngine.InputSystem.InputAction.CallbackContext obj)
    {
        MyFilter.SetActive(!MyFilter.activeSelf);
    }

    private void DrawFootprint()
    {
        bNextIsRightFootprint = !bNextIsRightFootprint;

        Vector3 SpawnPos = transform.position + FootprintingOffsetPos;
        SpawnPos += FootprintsOffsetBetweenLeftRight * (bNextIsRightFootprint ? transform.right : -transform.right);
        SpawnPos += transform.forward * FootprintingOffsetForward;
        // The stored point includes the sideways offset, and Move measures the next spacing from
        // it.
        LastFootprintLocation = SpawnPos;

        // The toe direction is the body's forward flattened onto the ground plane; if it nearly
        // vanishes, right is used so LookRotation still gets a usable up vector.
        Vector3 ToeDirection = transform.forward;
        ToeDirection.y = 0;
        if (ToeDirection.sqrMagnitude < 0.0001f) // Fail safe
        {
            ToeDirection = transform.right;
        }

        // The projector points straight down with its up axis along the toe direction, so each
        // decal lines up with the walking direction.
        Quaternion ProjectorLookAt = Quaternion.LookRotation(Vector3.down, ToeDirection.normalized);


        DecalProjector SpawnedProjector = Instantiate(FootprintPrefab, SpawnPos, ProjectorLookAt).GetComponent<DecalProjector>();
        // Without a DecalProjector the spawned object stays in the scene but gets no material and
        // is not passed to Globals.
        if (!SpawnedProjector)
        {
            Debug.LogError("Decal projector not found of footprint projector object. Are you sure this object has the Decal projector component?");
            return;
        }

        SpawnedProjector.material = bNextIsRightFootprint ? RightFootprintMaterial : LeftFootprintMaterial;

        Globals.AddFootprint(SpawnedProjector.gameObject);
    }

    private void OnLanded()
    {
        // Ray normalizes the direction, and the cast below passes no distance limit, so any
        // collider below the pivot can be hit.
        Ray TempRay = new Ray(transform.position, Vector3.down * 0.50f);

        RaycastHit TempHit;

        if(Physics.Raycast(TempRay, out TempHit))
        {
            Renderer GroundRenderer = TempHit.transform.GetComponent<Renderer>();

            // This returns before Play, so surfaces without a renderer or this texture property give
            // no landing effect at all.
            if(!GroundRenderer || !GroundRenderer.material.HasTexture("_Texture2D"))
            {
                return;
            }
    
            Texture2D Texture = GroundRenderer.material.GetTexture("_Texture2D") as Texture2D;
            if(!Texture)
            {
                return;
            }

            // UV is scaled to pixel indices and truncated; for example UV (0.5, 0.25) on a 256 by
            // 256 texture samples pixel (128, 64).
            Vector2 pixelUV = TempHit.textureCoord;

            int x = (int)(pixelUV.x * Texture.width);
            int y = (int)(pixelUV.y * Texture.height);
    
            Color pixelColor = Texture.GetPixel(x,y);

            // The sampled colour tints the landing particles through the effect's ParticleColor
            // property.
            MyVisualEffectComponent.SetVector4("ParticleColor", pixelColor);
        }
        // Also reached when the ray hits nothing, in which case the effect plays with whatever
        // colour was last set.
        MyVisualEffectComponent.Play();
        

    }






    void Awake()
    {
        Globals.Init();
        // The static holder means every caller of RegisterInputObject gets this same mapping
        // object.
        MyPIM = InputsWrapper<PlayerInputsMapping>.RegisterInputObject();
        if (MyPIM == null)
        {
            Debug.LogError("Player inputs mapping not found.");
            return;
        }

        MyCharacterState = new CharacterStateWrapper();
    }

    void Start()
    {
        // The mapping is enabled here, before its actions raise callbacks or give values to
        // ReadValue.
        MyPIM.Enable();

        // For the jump, started fires before performed, so OnJumpStarted sets the horizontal
        // velocity and then OnJumpPerformed adds the upward impulse.
        MyPIM.Player.Jump.started += OnJumpStarted;
        MyPIM.Player.Jump.performed += OnJumpPerformed;
        MyPIM.Player.ChangeFilter.started += OnChangeFilter;
        MyPIM.Player.Sprint.started += OnSprintStarted;
        MyPIM.Player.Sprint.performed += OnSprintPerformed;
        MyPIM.Player.Sprint.canceled += OnSprintCanceled;
        MyPIM.Player.Attack.performed += OnAttackPerformed;

        // Locking the cursor also turns on mouse look, since Update rotates only while the lock
        // state is Locked.
        Cursor.lockState = CursorLockMode.Locked;
        Cursor.visible = false;

        // Started once; the clock's loop has no exit and keeps counting while the component runs
        // coroutines.
        StartCoroutine(GameClock());

        MyHealthComponent.OnDeathEvent.AddListener(OnDeath);
    }

    
    void OnDestroy()
    {
        // The mapping lives in a static holder and outlives this component, so each handler
        // subscribed in Start is removed here to keep callbacks from reaching a destroyed object.
        MyPIM.Disable();

        MyPIM.Player.Jump.started -= OnJumpStarted;
        MyPIM.Player.Jump.performed -= OnJumpPerformed;
        MyPIM.Player.ChangeFilter.started -= OnChangeFilter;
        MyPIM.Player.Sprint.started -= OnSprintStarted;
        MyPIM.Player.Sprint.performed -= OnSprintPerformed;
        MyPIM.Player.Sprint.canceled -= OnSprintCanceled;
        MyPIM.Player.Attack.performed -= OnAttackPerformed;
    }

    // Update is called once per frame
    void Update()
    {
        // Input is read every frame and kept in fields; FixedUpdate and the jump callback use the
        // latest stored move value.
        LastMoveInputValue = MyPIM.Player.Move.ReadValue<Vector2>();
        LastLookValues = MyPIM.Player.Look.ReadValue<Vector2>();

        if(Cursor.lockState == CursorLockMode.Locked)
        {
            DispatchMouseMovements();
        }

        // Publishes the player position, raised by the capsule radius, as the global shader vector
        // _Player.
        Shader.SetGlobalVector("_Player", transform.position + Vector3.up * MyCapsuleCollider.radius);
    }

    void FixedUpdate()
    {
        // With no move input no force is applied, so the body keeps whatever velocity physics
        // leaves it.
        if(LastMoveInputValue != Vector2.zero)
        {
            Move();
        }

        // States come from velocity first and the ground check second; this order lets a grounded
        // character lose the Falling flag that negative vertical speed just set.
        DispatchMovementStates(MyRigidbody.linearVelocity);
        CheckAndApplyIsGrounded();
    }

    void OnJumpStarted(UnityEngine.InputSystem.InputAction.CallbackContext ctx)
    {
        // With the defaults of 3 and 1 this speed is 4.
        float TempSpeed = MoveSpeed + CurrentSpeedMultiplier;
        if (LastMoveInputValue != Vector2.zero)
        {
            // The direction follows the camera, including its pitch, and is normalized before y is
            // replaced with the current vertical speed.
            Vector3 TargetMoveDir = LastMoveInputValue.y * MyCamera.transform.forward + LastMoveInputValue.x * MyCamera.transform.right;
            TargetMoveDir = TargetMoveDir.normalized * TempSpeed;
            TargetMoveDir.y = MyRigidbody.linearVelocity.y;

            MyRigidbody.linearVelocity = TargetMoveDir;
        }
        else
        {
            MyRigidbody.linearVelocity = new Vector3(0, MyRigidbody.linearVelocity.y, 0);
        }
        // States are refreshed at once, so OnJumpPerformed, which follows, reads a current
        // OnGround flag.
        DispatchMovementStates(MyRigidbody.linearVelocity);
        CheckAndApplyIsGrounded();
    }

    private List<GameObject> objInCollider = new List<GameObject>();
    private bool bCanAttack = true;
    IEnumerator EndAttack()
    {
        // 0.75 s pass between the press and the hit, and another 0.5 s before the next attack, so
        // attacks are at least 1.25 s apart.
        yield return new WaitForSeconds(0.75f);
        // The loop runs over a copy because destroyed entries are removed from the list during it;
        // Unity's bool test treats destroyed objects as false.
        foreach (GameObject obj in objInCollider.ToList())
        {
            if(!obj)
            {
                objInCollider.Remove(obj);
                continue;
            }

            HealthComponent objHealth = obj.GetComponent<HealthComponent>();
            // Each tracked object with a HealthComponent loses 1 point; others stay in the list
            // untouched.
            if (objHealth)
            {
                objHealth.TakeDamage(1);
            }
        }
        yield return new WaitForSeconds(0.5f);
        bCanAttack = true;
    }

    void OnJumpPerformed(UnityEngine.InputSystem.InputAction.CallbackContext ctx)
    {
        // Only a grounded character gets the impulse; Flying then marks the ascent until downward
        // velocity sets Falling.
        if (MyCharacterState.HasAnyState(ECharacterState.OnGround))
        {
            MyRigidbody.AddForce(new Vector3(0f, JumpHeight, 0f), ForceMode.Impulse);
            MyCharacterState.AddState(ECharacterState.Flying);
            MyCharacterState.RemoveState(ECharacterState.Falling);
        }
    }

    void OnSprintStarted(UnityEngine.InputSystem.InputAction.CallbackContext context)
    {
        MyCamera.fieldOfView = SprintFOV;
        // The camera moves one unit along the body's forward; ResetCurrentSpeed moves it back
        // along the forward of that later moment.
        MyCamera.transform.position += transform.forward; 
        ParticleSystem.Play();
    }

    void OnSprintPerformed(UnityEngine.InputSystem.InputAction.CallbackContext context)
    {
        // A repeated performed event while already running leaves the multiplier unchanged.
        if(MyCharacterState.HasAnyState(ECharacterState.Running))
        {
            return;
        }
        CurrentSpeedMultiplier = DashSpeed;

        MyCharacterState.AddState(ECharacterState.Running);
        MyCharacterState.RemoveState(ECharacterState.Walking);
    }

    void OnSprintCanceled(UnityEngine.InputSystem.InputAction.CallbackContext context)
    {
        // The reset waits 0.1 s before restoring speed, field of view and camera position.
        StartCoroutine(ResetCurrentSpeed(0.1f));
    }

    void OnAttackPerformed(UnityEngine.InputSystem.InputAction.CallbackContext ctx)
    {
        // Presses during the 1.25 s of a running EndAttack are ignored.
        if (!bCanAttack)
        {
            return;
        }

        bCanAttack = false;
        StartCoroutine(EndAttack());
    }

    IEnumerator ResetCurrentSpeed(float delay)
    {
        yield return new WaitForSeconds(delay);
        CurrentSpeedMultiplier = 1;
        MyCamera.fieldOfView = BaseFOV;
        MyCamera.transform.position -= transform.forward;

        MyCharacterState.RemoveState(ECharacterState.Running);
    }

    void OnTriggerEnter(Collider other)
    {
        if(!other)
        {
            return;
        }

        // The list accepts duplicates, so a GameObject added twice is damaged twice per attack.
        objInCollider.Add(other.gameObject);
    }

    void OnTriggerExit(Collider other)
    {
        if (!other)
        {
            return;
        }

        // Remove drops one matching entry, pairing each exit with one earlier enter.
        objInCollider.Remove(other.gameObject);
    }

    /// <summary>
    /// Whole seconds counted by GameClock since Start.
    /// </summary>
    int gameLengthInSeconds = 0;
    void OnDeath()
    {
        // Shows the end screen and frees the cursor, which also stops mouse look in Update.
        UIObj.SetActive(true);
        UIMsg.SetText("Time survived: " + gameLengthInSeconds + " seconds.");
        Cursor.lockState = CursorLockMode.None;
        Cursor.visible = true;
    }

    IEnumerator GameClock()
    {
        while(true)
        {
            yield return new WaitForSeconds(1f);
            // Incremented once per elapsed second, so the shown time is rounded down.
            gameLengthInSeconds += 1;
        }
    }

}
