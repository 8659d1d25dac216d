/*
 * Drives the player forward with an impulse on every physics step, capped at maxVel. It also
 * handles a held-button jump of variable height, adds extra gravity while airborne and takes a
 * life on each Ring contact. The collision callbacks keep grounded and currentFloorName up to date
 * for the jump check and the tile spawner, and they switch the Animator's Moving and Jumping
 * flags. After StopPlayer sets stoppedPlayer, FixedUpdate stops the impulse and sets Failed. Awake
 * stores the instance in the static myCharacter for other components.
 */
using UnityEngine;

[RequireComponent(typeof(CapsuleCollider), typeof(Rigidbody))]
public class MainCharacterMovement : MonoBehaviour {

    /// <summary>
    /// On a grounded press, up velocity is set to jumpVelocity on each physics step for
    /// RoundToInt(jumpTimeFrames) steps while the button stays held; with 15, that is 15 steps.
    /// </summary>
    public float jumpVelocity = 12.0f;
    public float jumpTimeFrames = 15f;
    /// <summary>
    /// Airborne, gravity times 3.5 is added as an acceleration on top of any gravity the Rigidbody
    /// applies itself.
    /// </summary>
    public float gravityMultiplier = 3.5f;
    private float walkDeAcc = 0.01f;
    private float speed = 40.0f;
    public float maxVel = 3;
    /// <summary>
    /// A contact counts as floor when its normal is less than 45 degrees from straight up.
    /// </summary>
    private float maxSlopeAngle = 45.0f;

    private Rigidbody my_RigidBody;
    private Animator my_Animator;
    private GameObject jumpDust;
    public Transform footTrans;

    public string currentFloorName;
    public static MainCharacterMovement myCharacter;
    public GameObject startPoint;
    public bool stoppedPlayer;
    private bool inJump;
    private bool jumpPressed;
    private int jumpFramesLeft;
    private float horizontal;
    private float walkDeAccX = 0.0f;
    public float yVel;
    private float xVel;
    private float zVel;
    private bool grounded;
    public int maxLives;

    void Awake(){
        myCharacter = this;
    }

    void Start()
    {
        my_RigidBody = GetComponent<Rigidbody>();
        my_Animator = GetComponent<Animator>();
        jumpDust = Resources.Load("Particles/PolygonJumpLandDust") as GameObject;
        maxLives = 3;
        this.transform.position = new Vector3(startPoint.transform.position.x, startPoint.transform.position.y,
            startPoint.transform.position.z);
    }

	void Update () 
    {
        horizontal = Input.GetAxis("Horizontal");
        yVel = my_RigidBody.velocity.y;
        xVel = my_RigidBody.velocity.x;
        zVel = my_RigidBody.velocity.z;

        // Also runs right after the forward impulse in FixedUpdate, so no physics step moves the
        // player faster than maxVel.
        LimitVelocity();
	}

    void FixedUpdate()
    {
        if (!stoppedPlayer)
        {
            my_RigidBody.AddForce(new Vector3(speed, 0, 0), ForceMode.Impulse);
            LimitVelocity();
            if (!my_Animator.GetBool("Jumping"))
            {
                my_Animator.SetBool("Moving", true);
            }
        }
        else
        {
            my_Animator.SetBool("Moving", false);
            my_Animator.SetBool("Failed", true);
        }
        

        // jumpPressed is true only if Jump ran in the previous step, so releasing the button ends
        // the jump at once and rearms it. Holding past the last frame keeps inJump set, so the
        // next jump needs a release first.
        if (!jumpPressed && inJump)
        {
            jumpFramesLeft = 0;
            inJump = false;
        }
        jumpPressed = false;

        if (jumpFramesLeft != 0)
        {
            jumpFramesLeft--;
        }

        if (Input.GetButton("Jump"))
        {
            Jump();
            my_Animator.SetBool("Jumping", true);
            my_Animator.SetBool("Moving", false);
        }

        if (!grounded)
        {
            my_RigidBody.AddForce(Physics.gravity * gravityMultiplier, ForceMode.Acceleration);
        }
    }

    void OnCollisionEnter(Collision col)
    {
        // Each collision entry with a Ring-tagged collider costs one life, and maxLives stops at
        // 0.
        if(col.collider.gameObject.tag.Equals("Ring") && maxLives > 0)
        {
            maxLives--;
        }
         foreach (ContactPoint c in col.contacts)
        {
            // Landing dust needs a floor-like contact of under 45 degrees while Jumping, held or
            // let go, and moving down, so touching a wall mid-air makes no dust.
            if (Vector3.Angle(c.normal, Vector3.up) < maxSlopeAngle && my_Animator.GetBool("Jumping") && yVel < 0)
            {
                Instantiate(jumpDust, footTrans.position, footTrans.rotation);
                my_Animator.SetBool("Jumping", false);
            }
        }
    }

    /// <summary>
    /// Standing on a floor-like contact sets grounded; on a CollidableTile it also stores the
    /// collider's name, which the tile spawner compares with Tile1 to Tile4.
    /// </summary>
    void OnCollisionStay(Collision col)
    {
        foreach (ContactPoint c in col.contacts)
        {
            if (Vector3.Angle(c.normal, Vector3.up) < maxSlopeAngle)
            {
                grounded = true;
                if (col.collider.tag.Equals("CollidableTile"))
                {
                    currentFloorName = col.collider.name;
                    my_Animator.SetBool("Moving", true);
                    my_Animator.SetBool("Jumping", false);
                }
            }
        }
    }

    /// <summary>
    /// Any contact ending clears grounded, even with another still touching, until the next
    /// OnCollisionStay sets it again.
    /// </summary>
    void OnCollisionExit()
    {
        grounded = false;
    }

    void Jump()
    {
        jumpPressed = true;

        if(jumpFramesLeft == 0 && !inJump && grounded)
        {
            Instantiate(jumpDust, footTrans.position, footTrans.rotation);
            jumpFramesLeft = Mathf.RoundToInt(jumpTimeFrames);
            inJump = true;
        }

        if (jumpFramesLeft != 0){
            Vector3 v = my_RigidBody.velocity;
            v.y = jumpVelocity;
            my_RigidBody.velocity = v;
        }
    }

    /// <summary>
    /// SmoothDamp is called once here, so x velocity gets a single damped step toward zero, not a
    /// stop spread over time.
    /// </summary>
    public void StopPlayer()
    {
        float smoothXVel = Mathf.SmoothDamp(my_RigidBody.velocity.x, 0,
            ref walkDeAccX, walkDeAcc);
        my_RigidBody.velocity = new Vector3(smoothXVel,
            my_RigidBody.velocity.y, my_RigidBody.velocity.z);
        stoppedPlayer = true;
        my_Animator.SetBool("Moving", false);
        
    }

    private void LimitVelocity()
    {
        if (my_RigidBody.velocity.x > 0)
        { 
            if(my_RigidBody.velocity.x > maxVel)
            { 
                my_RigidBody.velocity = new Vector3(maxVel, my_RigidBody.velocity.y, my_RigidBody.velocity.z);
            }
            else
            {
                my_RigidBody.velocity = new Vector3(my_RigidBody.velocity.x, my_RigidBody.velocity.y, my_RigidBody.velocity.z);
            }
        }
    }

    /// <summary>
    /// Returns x velocity as sampled in the last Update, not the Rigidbody's live value.
    /// </summary>
    public float GetXVelocity()
    {
        return xVel;
    }

}
