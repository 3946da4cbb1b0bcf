using UnityEngine;

/// <summary>
/// The wizard. Joystick moves him while PS is Play; the mp that kills bring flies to him. Standing
/// in play he charges, which fills his skill buttons. The animator sits on the sprite child, whose
/// x scale (±2) mirrors him.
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
	public float blast_Range = 1f;

	/// <summary>
	/// The in-play skill buttons, one a ready-screen slot; Clear empties their mana.
	/// </summary>
	public Skill_Button[] skill_Buttons;

	void Awake()
	{
		me = this;
	}

	// Each button carries its slot's skill; an empty slot (999) hides its button.
	void Start()
	{
		for(int i = 0; i < skill_Buttons.Length; i++)
		{
			skill_Buttons[i].Skill_Number = Now_Data.me.Set_Skill_Number[i];
			skill_Buttons[i].gameObject.SetActive(Now_Data.me.Set_Skill_Number[i] != 999);
		}
	}

	void Update()
	{
		// The lobby has no PlayManager: the hero only stands there.
		if(PlayManager.me == null)	return;

		if(PS == PlayerState.Normal && (PlayManager.me.GS == GameState.Play || PlayManager.me.GS == GameState.Tutorial))
		{
			PS = PlayerState.Play;
		}
		// Not in a demo, as the swordsman's auto-play; Joystick hides the particle as he starts to walk.
		Charging = PlayManager.me.GS == GameState.Play && !PlayManager.me.Demo && !animator.GetBool("Move");
		if(Charging)	Charging_Particle.SetActive(true);
	}

	/// <summary>
	/// A skill cast from its button: the casting effect at him, then skill 0 makes the heroes fast
	/// (Player.Skill_Finish ends it) and the others throw a fireball at the enemy nearest to him,
	/// whose Exit on arrival hurts the enemies around it for the skill's Skill_Value_A.
	/// </summary>
	public void Cast(int skill)
	{
		Now_Data.Make_OBJ(Now_Data.me.effect_Casting, ref Now_Data.effect_Casting_Number, transform.position);
		if(skill == 0)
		{
			Now_Data.me.Fast = true;
			return;
		}
		Enemy target = Player.Nearest(transform.position);
		if(target == null)	return;

		GameObject ball = Now_Data.Make_OBJ(Now_Data.me.effect_FireBall, ref Now_Data.effect_FireBall_Number, transform.position);
		ball.GetComponent<FireBall>().Damage = Now_Data.me.Skill_Value_A[skill];
		Vector3 at = target.transform.position;
		iTween.MoveTo(ball, iTween.Hash("x", at.x, "y", at.y, "time", 0.5f, "oncomplete", "Exit"));
	}

	/// <summary>
	/// A fireball's hit: every enemy within blast_Range of the point takes the damage.
	/// </summary>
	public void Blast(Vector3 at, float damage)
	{
		foreach(Enemy enemy in Player.Living())
		{
			if(Player.Flat_Distance(at, enemy.transform.position) <= blast_Range)	enemy.Hit(damage);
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
