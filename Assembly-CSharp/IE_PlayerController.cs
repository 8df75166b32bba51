/*
 * Moves a first-person character with a CharacterController and drives the view-bob scripts from
 * its state. Each frame it reads movement, jump and sprint input while grounded, and tracks the
 * change between ground and air to tell the second bob manager when a jump begins and ends.
 * Gravity is applied before Move is called. Whether the player counts as moving is measured from
 * the actual change in position, not from input.
 */
using UnityEngine;

public class IE_PlayerController : MonoBehaviour {

	public float f_RunSpeed;
	/// <summary>
	/// Scales the input vector. It swaps between f_WalkingSpeed and f_RunSpeed with Left Shift.
	/// </summary>
	float f_CurrentSpeed;

	CharacterController cc_Player;
	Vector3 v3_LastPos;
	Transform t_ThisTransform;

	bool b_IsMoving;
	bool b_IsRunning;

	public float f_WalkingSpeed = 6.0f;
	public float jumpSpeed = 8.0f;
	public float gravity = 20.0f;

	private Vector3 moveDirection = Vector3.zero;

	/// <summary>
	/// True while airborne, so the takeoff and landing transitions each fire only once.
	/// </summary>
	bool b_JumpToggle;

	public PlayerState _CurrentState = PlayerState.Idling;
	public PlayerAirState _CurrentAirState;

	public IE_BobManager _BobManager;
	public IE_BobManager _BobManager2;

	public float f_JumpOffset;

	public enum PlayerState
	{
		Idling,
		Walking,
		Running
	}

	public enum PlayerAirState
	{
		OnJump,
		OnGround
	}

	void Awake()
	{
		cc_Player = GetComponent<CharacterController> ();
		v3_LastPos = transform.position;
		t_ThisTransform = transform;

		f_CurrentSpeed = f_WalkingSpeed;
	}

	void Start()
	{
	}

	void Update() 
	{
		if (Input.GetKeyDown(KeyCode.K))
		{
			// Reloads the current scene through the legacy level API.
			Application.LoadLevel(Application.loadedLevel);
		}

		// Called every frame so that v3_LastPos stays one frame behind.
		b_IsMoving = IsMoving ();

		if (cc_Player.isGrounded) 
		{
			if (b_JumpToggle)
			{
				b_JumpToggle = false;
				_CurrentAirState = PlayerAirState.OnGround;
				_BobManager2.JumpStatus(false);
			}

			// Horizontal movement is rebuilt only on the ground. In the air the last grounded
			// vector carries on and only its y changes.
			moveDirection = new Vector3 (Input.GetAxis ("Horizontal"), 0, Input.GetAxis ("Vertical"));
			moveDirection = transform.TransformDirection (moveDirection);
			// The speed used here is the one from before this frame's Shift check, so sprinting
			// takes effect a frame late.
			moveDirection *= f_CurrentSpeed;
			if (Input.GetButton ("Jump") && !b_JumpToggle)
				moveDirection.y = jumpSpeed;

			if (Input.GetKey (KeyCode.LeftShift))
			{
				b_IsRunning = true;
				f_CurrentSpeed = f_RunSpeed;
			}

			// Bob calls run only when the player is measured as moving on the ground. Standing
			// still or being airborne leaves _CurrentState as it was.
			if (b_IsMoving && _CurrentAirState == PlayerAirState.OnGround)
			{
				if (!b_IsRunning)
				{
					_CurrentState = PlayerState.Walking;
					_BobManager.WalkMovement();
					_BobManager2.WalkMovement();
				}
				else {
					_CurrentState = PlayerState.Running;
					_BobManager.RunMovement();
					_BobManager2.RunMovement();
				}
			}
		} 
		else
		{
			if (!b_JumpToggle)
			{
				b_JumpToggle = true;
				_CurrentAirState = PlayerAirState.OnJump;
				_BobManager2.JumpStatus(true);
			}
		}

		if (Input.GetKeyUp(KeyCode.LeftShift))
		{
			b_IsRunning = false;
			f_CurrentSpeed = f_WalkingSpeed;
		}

		// Gravity also acts on the ground. With gravity 20 and 0.02 s frames, y is -0.4 on each
		// grounded frame, which keeps the controller pressed onto the floor.
		moveDirection.y -= gravity * Time.deltaTime;
		cc_Player.Move(moveDirection * Time.deltaTime);
	}

	bool IsMoving()
	{
		// When time is stopped, deltaTime is 0, so this returns before the division and leaves
		// v3_LastPos unchanged.
		if (Time.timeScale == 0)
		{
			return false;
		}
		Vector3 v3_Change = t_ThisTransform.position - v3_LastPos;
		v3_LastPos = t_ThisTransform.position;
		// Threshold speed of 0.001 units per second.
		return v3_Change.magnitude / Time.deltaTime > 0.001;
	}
}
