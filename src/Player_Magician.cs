using UnityEngine;

/// <summary>
/// The wizard. Joystick moves him while PS is Play; the mp that kills bring flies to him. The
/// animator sits on the sprite child, whose x scale (±2) mirrors him.
/// </summary>
public class Player_Magician : MonoBehaviour {

	public static Player_Magician me;
	public Animator animator;
	public PlayerState PS;
	public CH_Direction direction = CH_Direction.Right;

	public GameObject Malpung;
	public GameObject Malpung_Exmark;
	public GameObject Clear_Particle;
	public GameObject Shield_Particle;
	public GameObject Charging_Particle;
	public bool Charging;

	/// <summary>
	/// The in-play skill buttons; Clear empties their mana.
	/// </summary>
	public Skill_Button[] skill_Buttons;

	void Awake()
	{
		me = this;
	}

	void Update()
	{
		// The lobby has no PlayManager: the hero only stands there.
		if(PlayManager.me == null)	return;

		if(PS == PlayerState.Normal && (PlayManager.me.GS == GameState.Play || PlayManager.me.GS == GameState.Tutorial))
		{
			PS = PlayerState.Play;
		}
	}

	public void Heal(float amount)
	{
		Now_Data.me.Wizard_hp = Mathf.Min(Now_Data.me.Wizard_hp + amount, Now_Data.me.Wizard_max_hp);
	}

	public void LookatTarget(Transform target)
	{
		direction = Player.Look(transform, animator, target);
	}
}
