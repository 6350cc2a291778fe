/*
 * Moves a 2D player from keyboard input and keeps its animation in step with that movement. Update
 * reads the horizontal axis and the W, S and F keys, sets the jump, slide and punch flags, and
 * applies the one-off jump velocity and slide push. FixedUpdate applies running force, flips the
 * sprite and picks the animation state from those flags. The grounded flag is shared by both
 * loops: FixedUpdate clears it when a jump starts and re-checks it through IsGrounded in the
 * punch, slide and fall branches.
 */
using UnityEngine;

public class PlayerController : MonoBehaviour
{
    /// <summary>
    /// Holds -1, 0 or 1 for keyboard keys and is read by FixedUpdate.
    /// </summary>
    public float _inputHorizontal;
    private float _playerSpeed;
    private float _playerSlidingSpeed;
    /// <summary>
    /// FixedUpdate compares this for exact equality with horizontal velocity; it is not used as a
    /// clamp.
    /// </summary>
    private float _playerMaxVelocity;
    private float _playerJumpForce;
    public float _playerGravityScale;

    /// <summary>
    /// Set by IsGrounded from an overlap test, and forced false when FixedUpdate starts a jump.
    /// </summary>
    public bool _isGrounded;
    private bool _isJumping;
    private bool _isFlipped;
    private bool _isSliding;
    /// <summary>
    /// When true, Update stops reading input and the punch timer, but FixedUpdate keeps using the
    /// last _inputHorizontal.
    /// </summary>
    public bool _disablePlayerMovement;

    public bool _isPunching;
    public Vector3 boxSize;
    public float maxDistance;
    public LayerMask layerMask;
    /// <summary>
    /// The first child object, switched on during a grounded punch and off when the punch timer
    /// runs out.
    /// </summary>
    private GameObject attackArea;
    private float timer;
    /// <summary>
    /// A punch lasts this many seconds, which is about 15 frames at 60 frames per second.
    /// </summary>
    private float timeToPunch = 0.25f;
    
    private Animator _animator;
    /// <summary>
    /// The last state passed to ChangeAnimationState, used to skip asking for the same state again.
    /// </summary>
    private string CurrentAnimState;
    private const string PLAYER_IDLE = "Player_idle";
    private const string PLAYER_JUMP = "Player_jump";
    private const string PLAYER_FALL = "Player_fall";
    private const string PLAYER_RUN = "Player_run";
    private const string PLAYER_PUNCH = "Player_punch";
    private const string PLAYER_SLIDE = "Player_slide";
    public Rigidbody2D RB;

    private void Awake()
    {
        _playerSpeed = 60f;
        _playerSlidingSpeed = 120f;
        _playerMaxVelocity = 10f;
        _playerJumpForce = 16f;
        _playerGravityScale = 1f;
        _isGrounded = true;
        _isJumping = false;
        _isFlipped = false;
        _isPunching = false;
        _isSliding = false;
        RB = GetComponent<Rigidbody2D>();
    }

    private void Start()
    {
        _animator = GetComponent<Animator>();
        // Reads the speed of the current layer-0 state once; OnGUI shows this value, but nothing
        // updates it later.
        m_CurrentSpeed = _animator.GetCurrentAnimatorStateInfo(0).speed;
        // Needs at least one child, because the first child becomes the attack area.
        attackArea = transform.GetChild(0).gameObject;
    }

    private void Update()
    {
        if (!_disablePlayerMovement)
        {
            _inputHorizontal = Input.GetAxisRaw("Horizontal");

            // A jump sets vertical speed straight to _playerJumpForce; FixedUpdate then sees
            // _isJumping, clears _isGrounded and plays the jump animation.
            if (Input.GetKeyDown(KeyCode.W) && _isGrounded)
            {
                _isJumping = true;
                RB.velocity = new Vector2(RB.velocity.x, _playerJumpForce);
            }

            // Releasing W while still rising clears the pending jump flag, so FixedUpdate will not
            // start the jump animation if it has not run yet.
            if (Input.GetKeyUp(KeyCode.W))
            {
                if (RB.velocity.y > 0f)
                {
                    _isJumping = false;
                }
            }

            // A slide needs ground contact and a held direction, and it is one push of
            // _inputHorizontal times 120, for example -120 to the left.
            if (Input.GetKeyDown(KeyCode.S) && _isGrounded && Mathf.Abs(_inputHorizontal) != 0)
            {
                _isSliding = true;
                RB.AddForce(new Vector2(_inputHorizontal * _playerSlidingSpeed, 0f));
            }

            // The slide ends on S release only while grounded; releasing S in the air leaves
            // _isSliding set.
            if (Input.GetKeyUp(KeyCode.S))
            {
                if (_isGrounded)
                {
                    _isSliding = false;
                }
            }

            // Pressing F again during a punch does not restart the timer.
            if (Input.GetKeyDown(KeyCode.F))
            {
                _isPunching = true;
            }
            if (_isPunching)
            {
                timer += Time.deltaTime;
                // The punch ends after timeToPunch seconds; the attack area is switched off here
                // and switched on by FixedUpdate.
                if(timer >= timeToPunch)
                {
                    timer = 0f;
                    _isPunching = false;
                    attackArea.SetActive(_isPunching);
                }
            }
        }

        // Drag is higher in the air than on the ground, and it is applied every frame even when
        // movement is disabled.
        if (!_isGrounded)
        {
            RB.drag = 2f;
        }
        else
        {
            RB.drag = 1f;
        }
    }

    private void FixedUpdate()
    {
        // Left input always pushes, and right input pushes unless horizontal velocity equals
        // _playerMaxVelocity exactly; zero input goes to the else branch, which only picks
        // animations.
        if (_inputHorizontal < 0f || (_inputHorizontal > 0f && RB.velocity.x != _playerMaxVelocity))
        {
            if (_inputHorizontal > 0f && _isFlipped)
            {
                FlipPlayer();
            }
            else if (_inputHorizontal < 0f && !_isFlipped)
            {
                FlipPlayer();
            }

            // Applies a continuous force of input times 60 each physics step, for example 60 to
            // the right.
            RB.AddForce(new Vector2(_inputHorizontal * _playerSpeed, 0f));

            // Until the jump animation has finished one pass, no other state is chosen.
            if (!isAnimationPlaying(_animator, PLAYER_JUMP))
            {
                if (_isGrounded && !_isPunching && !_isSliding)
                {
                    ChangeAnimationState(PLAYER_RUN);
                }

                if (_isGrounded && _isPunching && !_isSliding)
                {
                    attackArea.SetActive(_isPunching);

                    ChangeAnimationState(PLAYER_PUNCH);
                    IsGrounded();
                }

                // The run and punch branches both exclude sliding, so a slide always takes over
                // from them; the fall branch re-checks ground every step while airborne.
                if (_isGrounded && _isSliding)
                {
                    ChangeAnimationState(PLAYER_SLIDE);
                    IsGrounded();
                }
                else if (!_isGrounded)
                {
                    ChangeAnimationState(PLAYER_FALL);
                    IsGrounded();
                }
            }
        }
        else
        {
            if (!isAnimationPlaying(_animator, PLAYER_JUMP))
            {
                if (_isGrounded && !_isPunching && !_isSliding)
                {
                    ChangeAnimationState(PLAYER_IDLE);
                }

                if (_isGrounded && _isPunching && !_isSliding)
                {
                    attackArea.SetActive(_isPunching);

                    ChangeAnimationState(PLAYER_PUNCH);
                    IsGrounded();
                }

                if (_isGrounded && _isSliding)
                {
                    ChangeAnimationState(PLAYER_SLIDE);
                    IsGrounded();
                }
                else if (!_isGrounded)
                {
                    ChangeAnimationState(PLAYER_FALL);
                    IsGrounded();
                }
            }
        }

        // A pending jump is used up only while grounded and not sliding; _isGrounded then stays
        // false until a later IsGrounded call finds ground.
        if (_isGrounded)
        {
            if (_isJumping && !_isSliding)
            {
                _isGrounded = false;
                _isJumping = false;
                ChangeAnimationState(PLAYER_JUMP);
            }
        }
    }
    [SerializeField] private Transform groundCheck;
    [SerializeField] private LayerMask groundLayer;
    private float m_CurrentSpeed;
    void OnGUI()
    {
        GUI.Label(new Rect(25, 25, 200, 20), "Speed of State : " + m_CurrentSpeed);
    }
    /// <summary>
    /// Uses a circle of radius 1 around groundCheck, and any collider on groundLayer inside it
    /// counts as ground.
    /// </summary>
    bool IsGrounded()
    {
        _isGrounded = Physics2D.OverlapCircle(groundCheck.position, 1f, groundLayer) != null;
        return _isGrounded;
    }

    /// <summary>
    /// Mirrors the sprite by negating the x scale; _isFlipped is true when facing left, since
    /// FixedUpdate flips to match negative input.
    /// </summary>
    private void FlipPlayer()
    {
        _isFlipped = !_isFlipped;

        Vector3 localScale = new Vector3(-1f, 1f, 1f);
        transform.localScale = Vector3.Scale(transform.localScale, localScale);
    }

    /// <summary>
    /// Calls Play only when the requested state differs from the last one requested.
    /// </summary>
    private void ChangeAnimationState(string newState)
    {
        if (newState == CurrentAnimState)
        {
            return;
        }

        _animator.Play(newState);
        CurrentAnimState = newState;
    }

    /// <summary>
    /// Returns true while layer 0 is in the named state and has not finished one pass, that is,
    /// while normalizedTime is below 1.
    /// </summary>
    private bool isAnimationPlaying(Animator animator, string stateName)
    {
        if (animator.GetCurrentAnimatorStateInfo(0).IsName(stateName) &&
                animator.GetCurrentAnimatorStateInfo(0).normalizedTime < 1.0f)
            return true;
        else
            return false;
    }
}
