/*
 * Moves one of two player characters in response to arrow keys, a held mouse click on a control
 * zone, or a dragged on-screen stick, and keeps the character's facing and Move animation in step.
 * Update reads input only while play is allowed. It then runs keyboard input, plus either touch or
 * mouse input depending on Controlling. Key and stick input move the target each frame by
 * move_Speed scaled by Drag_X or Drag_Y. A click instead sets Target_Position and Moving, so
 * Update walks the target there. The four Move_ flags record which directions have already set up
 * facing and animation.
 */
using UnityEngine;

public class Joystick : MonoBehaviour {
	public int PlayerNumber;
	public static Joystick me;
	public GameObject target_gameObject;
	public Animator target_animator;
	public float move_Speed;
	private int fingerNumber;

	public bool Move_Left,Move_Right,Move_Up,Move_Down;
	/// <summary>
	/// Direction inputs in the range -1 to 1. Keys set them to exactly ±1, while the touch stick
	/// sets them to the components of a unit vector. Each frame's translation is scaled by them.
	/// </summary>
	public float Drag_Y;
	public float Drag_X;

	public bool Controlling;

	private Vector2 TouchBeganPosition;
	private Vector2 TouchNowPosition;
	private Vector2 TouchEndPosition;
	private float Look_x = 0;
	private float Look_y = 0;

	public GameObject stick;
	private RaycastHit hit;
	/// <summary>
	/// Resting local position of the stick. Touch offsets and the 50-unit radius clamp are measured
	/// from it, and MoveEnd puts the stick back here.
	/// </summary>
	private Vector3 Defalut_Joystic_Position = new Vector3(0,0,-20);
	public Vector3 Target_Position;
	public bool Moving;
	private Vector3 currentPositon;
	private Vector3 deltaPositon;
	private Vector3 lastPositon;

	private float radius = 50;
	private float distance;
	private Vector3 axis;
	private Vector2 stick_position_world;
	public void Awake()
	{
		me = this;
		switch(PlayerNumber)
		{
		case 0:
			target_gameObject = Player.me.gameObject;
			target_animator = Player.me.animator;
			move_Speed = GameData.Move_Speed[0];
			break;
		case 1:
			target_gameObject = Player_Magician.me.gameObject;
			target_animator = Player_Magician.me.animator;
			move_Speed = GameData.Move_Speed[1];
			break;
		}
		// PlayerCheck assigns the same target again and also clears any movement flags and Drag
		// values.
		PlayerCheck (PlayerNumber);

	}

	/// <summary>
	/// Clears movement before retargeting, so All_Stop turns off the Move bool on the character
	/// being left rather than the new one. A number other than 0 or 1 changes PlayerNumber but
	/// keeps the old target.
	/// </summary>
	public void PlayerCheck(int Target_Number)
	{
		Move_Left = false;
		Move_Right = false;
		Move_Up = false;
		Move_Down = false;
		All_Stop();
		PlayerNumber = Target_Number;
		switch(PlayerNumber)
		{
		case 0:
			target_gameObject = Player.me.gameObject;
			target_animator = Player.me.animator;
			move_Speed = GameData.Move_Speed[0];
			break;
		case 1:
			target_gameObject = Player_Magician.me.gameObject;
			target_animator = Player_Magician.me.animator;
			move_Speed = GameData.Move_Speed[1];
			break;
		}
	}
	/// <summary>
	/// Any PlayerNumber other than 1 reads the first player's state.
	/// </summary>
	public PlayerState target_PS{
		get{
			switch(PlayerNumber)
			{
			case 0:
				return Player.me.PS;
			case 1:
				return Player_Magician.me.PS;
			default:
				return Player.me.PS;
			}
		}
	}

	public void Update()
	{
		// Input is ignored while Auto is on, outside the Play and Tutorial states, or while the
		// targeted character is not in its Play state.
		if(!Now_Data.me.Auto)
		{
			if(PlayManager.me.GS == GameState.Play || PlayManager.me.GS == GameState.Tutorial)
			{
				if(target_PS == PlayerState.Play)
				{
					Keyboard_Input();
					if(Controlling)
					{
						Touch_Input();
					}
					else
					{
						Mouse_Input();
					}

					if(Moving)
					{
						
						// Arrival is tested before the step, so MoveEnd runs on the frame after
						// MoveTowards lands exactly on the target. MoveTowards does not overshoot,
						// which lets the exact comparison succeed. With move_Speed 5 and a 0.02 s
						// frame, each step covers at most 0.1 units.
						if(target_gameObject.transform.position.x == Target_Position.x)
						{
							if(target_gameObject.transform.position.y == Target_Position.y)
							{
								MoveEnd();
							}
						}
						target_gameObject.transform.position = Vector3.MoveTowards(target_gameObject.transform.position,Target_Position,move_Speed * Time.deltaTime);
					}
				}
			}
		}
	}

	/// <summary>
	/// Moves by move_Speed times Drag_X times deltaTime along local right, doubled in Fast mode, so
	/// a Drag_X of 0.6 gives 0.6 of full speed. The facing, scale and animator block runs only on
	/// the first frame of rightward movement.
	/// </summary>
	public void Right_Move()
	{
		Left_Stop();
		if(Now_Data.me.Fast)
		{
			target_gameObject.transform.Translate(move_Speed * Vector3.right * Drag_X * Time.deltaTime * 2);
		}
		else
		{
			target_gameObject.transform.Translate(move_Speed * Vector3.right * Drag_X * Time.deltaTime);
		}

		if(!Move_Right)
		{
			switch(PlayerNumber)
			{
			case 0:
				Player.me.direction = CH_Direction.Right;
				break;
			case 1:
				Player_Magician.me.direction = CH_Direction.Right;
				Player_Magician.me.Charging_Particle.SetActive(false);
				break;
			}
			target_animator.gameObject.transform.localScale = new Vector3(2,2,1);
			target_animator.SetBool("Move",true);
			Move_Right = true;
		}
	}

	/// <summary>
	/// Drag_X is negative here, so the same Vector3.right translation moves the target left, and an
	/// x scale of -2 mirrors the sprite.
	/// </summary>
	public void Left_Move()
	{
		Right_Stop();
		if(Now_Data.me.Fast)
		{
			target_gameObject.transform.Translate(move_Speed * Vector3.right * Drag_X * Time.deltaTime * 2);
		}
		else
		{
			target_gameObject.transform.Translate(move_Speed * Vector3.right * Drag_X * Time.deltaTime);
		}

		if(!Move_Left)
		{
			switch(PlayerNumber)
			{
			case 0:
				Player.me.direction = CH_Direction.Left;
				break;
			case 1:
				Player_Magician.me.direction = CH_Direction.Left;
				Player_Magician.me.Charging_Particle.SetActive(false);
				break;
			}
			target_animator.gameObject.transform.localScale = new Vector3(-2,2,1);
			target_animator.SetBool("Move",true);
			Move_Left = true;
		}
	}

	/// <summary>
	/// Vertical speed is half of move_Speed normally and the full move_Speed in Fast mode. Drag_Y
	/// sets the sign, so Down_Move uses the same formula.
	/// </summary>
	public void Up_Move()
	{
		if(Now_Data.me.Fast)
		{
			target_gameObject.transform.Translate(move_Speed * Vector3.up * Drag_Y * Time.deltaTime);
		}
		else
		{
			target_gameObject.transform.Translate(move_Speed /2* Vector3.up  * Drag_Y * Time.deltaTime );
		}

		if(!Move_Up)
		{
			
			if(PlayerNumber == 1)
			{
				Player_Magician.me.Charging_Particle.SetActive(false);
			}
			target_animator.SetBool("Move",true);
			Move_Up = true;
		}
	}

	public void Down_Move()
	{
		if(Now_Data.me.Fast)
		{
			target_gameObject.transform.Translate(move_Speed * Vector3.up * Drag_Y * Time.deltaTime);
		}
		else
		{
			target_gameObject.transform.Translate(move_Speed /2 * Vector3.up * Drag_Y * Time.deltaTime);
		}

		if(!Move_Down)
		{
			if(PlayerNumber == 1)
			{
				Player_Magician.me.Charging_Particle.SetActive(false);
			}
			target_animator.SetBool("Move",true);
			Move_Down = true;
		}
	}

	public void Right_Stop()
	{
		Move_Right = false;
		All_Stop();
	}
	public void Left_Stop()
	{
		Move_Left = false;
		All_Stop();
	}
	public void Up_Stop()
	{
		Move_Up = false;
		All_Stop();
	}
	public void Down_Stop()
	{
		Move_Down = false;
		All_Stop();
	}
	/// <summary>
	/// Drag is zeroed and the Move animation turned off only when no direction flag is set.
	/// Releasing one key while another is held therefore keeps the character animated.
	/// </summary>
	public void All_Stop()
	{
		if(!Move_Left && !Move_Up && !Move_Down && !Move_Right)
		{
			Drag_X = 0;
			Drag_Y = 0;
			if(target_animator != null)
			{
				target_animator.SetBool("Move",false);
			}
		}
	}

	public void Keyboard_Input()
	{
		// A fresh arrow press calls MoveEnd first, which cancels any click-to-move target before
		// key movement takes over.
		if(Input.GetKeyDown(KeyCode.LeftArrow) || Input.GetKeyDown(KeyCode.RightArrow) ||
			Input.GetKeyDown(KeyCode.UpArrow) || Input.GetKeyDown(KeyCode.DownArrow))
		{
			MoveEnd();
		}
		// Because of the else-if chains, Left wins when both horizontal keys are held, and Up wins
		// over Down.
		if(Input.GetKey(KeyCode.LeftArrow))
		{
			Drag_X = -1;
			Left_Move();
		}
		else if(Input.GetKey(KeyCode.RightArrow))
		{
			Drag_X = 1;
			Right_Move();
		}

		if(Input.GetKey(KeyCode.UpArrow))
		{
			Drag_Y = 1;
			Down_Stop();
			Up_Move();
		}
		else if(Input.GetKey(KeyCode.DownArrow))
		{
			Drag_Y = -1;
			Up_Stop();
			Down_Move();
		}

		if(Input.GetKeyUp(KeyCode.LeftArrow))
		{
			Left_Stop();
		}
		if(Input.GetKeyUp(KeyCode.RightArrow))
		{
			Right_Stop();
		}
		if(Input.GetKeyUp(KeyCode.UpArrow))
		{
			Up_Stop();
		}
		if(Input.GetKeyUp(KeyCode.DownArrow))
		{
			Down_Stop();
		}

		// LeftControl calls the first player's Attack_Setting whatever PlayerNumber is.
		if(Input.GetKeyDown(KeyCode.LeftControl))
		{
			Player.me.Attack_Setting();
		}
	}
	public void Mouse_Input()
	{
		// Releasing the button ends movement only when no click target is active, so a walk
		// started by a click continues after release.
		if(Input.GetMouseButtonUp(0))
		{
			if(!Moving && !Controlling)
				MoveEnd();
		}
		else if(Input.GetMouseButton(0) && !Controlling)
		{
			Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
			// While the button is held, each frame's hit on an object tagged Ctrlzone resets
			// movement and replaces the walk target.
			if(Physics.Raycast(ray, out hit,Mathf.Infinity))
			{
				if(hit.transform.gameObject.tag == "Ctrlzone")
				{
					MoveEnd();
					Moving = true;
					// Clamps x to -4..4 and y to -2..3, then sets z to half the clamped y. For
					// example, a hit at (6, 1) gives (4, 1, 0.5).
					Target_Position = new Vector3(Mathf.Clamp(hit.point.x,-4,4),Mathf.Clamp(hit.point.y,-2,3),Mathf.Clamp(hit.point.y,-2,3) * 0.5f);
					// Turning the click effect off and on again restarts it at the new spot.
					Now_Data.me.Click_EF.SetActive(false);
					Now_Data.me.Click_EF.SetActive(true);

					Now_Data.me.Click_EF.transform.position =  Target_Position;
					// Facing depends on which side of the character the target lies. An equal x
					// takes the right-facing branch.
					if(Target_Position.x < target_gameObject.transform.position.x)
					{
						if(!Move_Left)
						{
							Right_Stop();
							switch(PlayerNumber)
							{
							case 0:
								Player.me.direction = CH_Direction.Left;
								break;
							case 1:
								Player_Magician.me.direction = CH_Direction.Left;
								Player_Magician.me.Charging_Particle.SetActive(false);
								break;
							}
							target_animator.gameObject.transform.localScale = new Vector3(-2,2,1);
							target_animator.SetBool("Move",true);
							Move_Left = true;
						}
					}
					else
					{
						if(!Move_Right)
						{
							Left_Stop();
							switch(PlayerNumber)
							{
							case 0:
								Player.me.direction = CH_Direction.Right;
								break;
							case 1:
								Player_Magician.me.direction = CH_Direction.Right;
								Player_Magician.me.Charging_Particle.SetActive(false);
								break;
							}
							target_animator.gameObject.transform.localScale = new Vector3(2,2,1);
							target_animator.SetBool("Move",true);
							Move_Right = true;
						}
					}
				}
			}
		}
	}

	public void Touch_Input()
	{
		if(Input.touchCount > 0)
		{
			// The stick follows the touch only while the touch is moving or held still.
			if(Input.GetTouch(fingerNumber).phase == TouchPhase.Moved || Input.GetTouch(fingerNumber).phase == TouchPhase.Stationary)
			{
				Ray ray =Player.me.UI_Camera.ScreenPointToRay(Input.GetTouch(fingerNumber).position);
				if(Physics.Raycast(ray, out hit,Mathf.Infinity))
				{
					// A touch on the stick's own collider snaps it to the hit point. A touch
					// anywhere else shifts it by the touch's screen delta.
					if(hit.transform.gameObject.tag == "Joystick")
					{
						stick.transform.position = new Vector3(hit.point.x,hit.point.y,0);
					}
					else
					{
						stick.transform.localPosition += new Vector3(Input.GetTouch(fingerNumber).deltaPosition.x,Input.GetTouch(fingerNumber).deltaPosition.y,0);
					}
					axis = (stick.transform.localPosition - Defalut_Joystic_Position).normalized;
					distance = Vector3.Distance(Defalut_Joystic_Position,stick.transform.localPosition);
					// Keeps the stick within radius of its rest point. For example, an offset of
					// (60, 80) is 100 long and is pulled back to (30, 40).
					if(distance > radius)
					{
						stick.transform.localPosition = Defalut_Joystic_Position + axis * radius;
					}
					else
					{
						stick.transform.localPosition = Defalut_Joystic_Position + axis * distance;
					}
				}

				// Only the offset's direction counts, so (30, 40) gives Drag_X 0.6 and Drag_Y 0.8
				// at any length. A zero offset gives 0 on both axes.
				Drag_X = (stick.transform.localPosition - Defalut_Joystic_Position).normalized.x;
				Drag_Y = (stick.transform.localPosition - Defalut_Joystic_Position).normalized.y;

				// When an axis is exactly 0, neither of its branches runs, and that axis's flags
				// keep their previous values.
				if(Drag_Y > 0)
				{
					Down_Stop();
					Up_Move();
				}
				else if(Drag_Y < 0)
				{
					Up_Stop();
					Down_Move();
				}

				if(Drag_X > 0)
				{
					Right_Move();
				}
				else if(Drag_X < 0)
				{
					Left_Move();
				}
			}
		}
	}

	/// <summary>
	/// Clears every flag before All_Stop so that its all-clear check passes and the Move animation
	/// stops.
	/// </summary>
	public void MoveEnd()
	{
		Moving = false;

		Move_Up = false;
		Move_Down = false;
		Move_Right = false;
		Move_Left = false;

		All_Stop();
		if(stick != null)
		{
			stick.transform.localPosition = Defalut_Joystic_Position;
		}
		Drag_X = 0;
		Drag_Y = 0;
	}

	/// <summary>
	/// Setting Controlling makes Update use Touch_Input instead of Mouse_Input. The guard stops a
	/// repeated call from resetting an active drag.
	/// </summary>
	public void CTRL_Start()
	{
		if(!Controlling)
		{
			MoveEnd();
			Controlling = true;
			Mouse_Input();
		}
	}
	/// <summary>
	/// Switches back to mouse input and recentres the stick.
	/// </summary>
	public void CTRL_End()
	{
		Controlling = false;
		MoveEnd();
	}
}
