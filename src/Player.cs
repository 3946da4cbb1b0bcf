using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The swordsman. Joystick moves him while PS is Play; under auto-play he walks to the nearest
/// enemy and attacks it himself. The animator sits on the sprite child, whose x scale (±2) mirrors
/// him.
/// </summary>
public class Player : MonoBehaviour {

	public static Player me;
	public Animator animator;
	public PlayerState PS;
	public CH_Direction direction = CH_Direction.Right;

	public GameObject Malpung;
	public GameObject Malpung_Exmark;
	public GameObject Clear_Particle;
	public GameObject Shield_Particle;
	public GameObject Bless_EF;

	public Camera UI_Camera;
	public Camera MainCamera;

	public Enemy Follow_Target_Slime;
	public float move_Speed;
	public float attack_Range = 1.5f;
	public float pickup_Range = 0.5f;

	float attack_Wait;

	void Awake()
	{
		me = this;
	}

	void Start()
	{
		move_Speed = Now_Data.me.Player_move_Speed;
	}

	void Update()
	{
		// The lobby has no PlayManager: the hero only stands there.
		if(PlayManager.me == null)	return;

		if(PS == PlayerState.Normal && (PlayManager.me.GS == GameState.Play || PlayManager.me.GS == GameState.Tutorial))
		{
			PS = PlayerState.Play;
		}
		if(PlayManager.me.GS == GameState.Play)
		{
			if(Now_Data.me.Auto && !PlayManager.me.Demo)	Auto_Play();
			Pick_Items();
		}
	}

	// Walks to the target, faces it and attacks it every Player_attack_delay once in reach.
	void Auto_Play()
	{
		if(Follow_Target_Slime == null || !Follow_Target_Slime.gameObject.active || Follow_Target_Slime.ES == EnemyState.Die)
		{
			Finding();
		}
		attack_Wait -= Time.deltaTime;
		if(Follow_Target_Slime == null)
		{
			animator.SetBool("Move", false);
			return;
		}

		Vector3 target = Follow_Target_Slime.transform.position;
		float distance = Flat_Distance(transform.position, target);
		LookatTarget(Follow_Target_Slime.transform);
		if(distance > attack_Range * 0.5f)
		{
			float speed = move_Speed;
			if(Now_Data.me.Fast)	speed *= 2;
			// z follows y at half scale, as Joystick places a walking hero.
			transform.position = Vector3.MoveTowards(transform.position, new Vector3(target.x, target.y, target.y * 0.5f), speed * Time.deltaTime);
			animator.SetBool("Move", true);
		}
		else
		{
			animator.SetBool("Move", false);
		}
		if(distance <= attack_Range && attack_Wait <= 0)
		{
			attack_Wait = Now_Data.me.Player_attack_delay;
			Attack_Setting();
		}
	}

	public void Finding()
	{
		Follow_Target_Slime = Nearest(transform.position);
	}

	/// <summary>
	/// The living, active enemy (slime, boss or crazy player) nearest to the point, or null.
	/// </summary>
	public static Enemy Nearest(Vector3 from)
	{
		Enemy target = null;
		float nearest = Mathf.Infinity;
		foreach(Enemy enemy in Living())
		{
			float distance = Flat_Distance(from, enemy.transform.position);
			if(distance < nearest)
			{
				nearest = distance;
				target = enemy;
			}
		}
		return target;
	}

	/// <summary>
	/// The living, active enemies of the three pools (slimes, bosses, crazy players), each checked
	/// as it is reached.
	/// </summary>
	public static IEnumerable<Enemy> Living()
	{
		foreach(Enemy[] enemies in new Enemy[][] { Now_Data.me.Slimes, Now_Data.me.Boss_Slimes, Now_Data.me.Crazy_Players })
		{
			for(int i = 0; i < enemies.Length; i++)
			{
				if(enemies[i].gameObject.active && enemies[i].ES != EnemyState.Die)	yield return enemies[i];
			}
		}
	}

	/// <summary>
	/// One swing: every living enemy within attack_Range on the side he faces takes
	/// Player_attack_DMG, doubled under Attack_Double and again on a critical.
	/// </summary>
	public void Attack_Setting()
	{
		if(PlayManager.me.GS != GameState.Play || Now_Data.me.Player_hp <= 0)	return;

		animator.SetTrigger("Attack_A");
		SoundManager.me.Attack_A();
		Now_Data.Make_OBJ(Now_Data.me.effect_Attack, ref Now_Data.effect_Attack_Number, transform.position);
		foreach(Enemy enemy in Living())
		{
			Vector3 position = enemy.transform.position;
			bool in_Front = direction == CH_Direction.Right ? position.x >= transform.position.x : position.x <= transform.position.x;
			if(in_Front && Flat_Distance(transform.position, position) <= attack_Range)
			{
				float damage = Now_Data.me.Player_attack_DMG;
				if(Now_Data.me.Attack_Double)	damage *= 2;
				if(Random.Range(0f, 100f) < Now_Data.me.Player_Critic_Per)	damage *= 2;
				enemy.Hit(damage);
			}
		}
	}

	// A dropped item within pickup_Range starts its buff through ItemGet.
	void Pick_Items()
	{
		for(int k = 0; k < Now_Data.me.Items.Length; k++)
		{
			GameObject item = Now_Data.me.Items[k];
			if(item.active && Flat_Distance(transform.position, item.transform.position) <= pickup_Range)
			{
				item.SetActive(false);
				PlayManager.me.ItemGet(k);
			}
		}
	}

	public void Heal(float amount)
	{
		Now_Data.me.Player_hp = Mathf.Min(Now_Data.me.Player_hp + amount, Now_Data.me.Player_max_hp);
	}

	/// <summary>
	/// The end of a skill's timed effect. Skill 0 shares Fast with the speed item (Buff_Checker[5]),
	/// so Fast stays while that item still runs.
	/// </summary>
	public void Skill_Finish(int number)
	{
		if(number == 0 && !PlayManager.me.Buff_Checker[5])
		{
			Now_Data.me.Fast = false;
		}
	}

	public void LookatTarget(Transform target)
	{
		direction = Look(transform, animator, target);
	}

	// Turns a hero's sprite (the ±2 x scale, as Joystick does) toward the target; both heroes use it.
	public static CH_Direction Look(Transform hero, Animator sprite, Transform target)
	{
		bool left = target.position.x < hero.position.x;
		sprite.transform.localScale = new Vector3(left ? -2 : 2, 2, 1);
		return left ? CH_Direction.Left : CH_Direction.Right;
	}

	// Distance on the floor plane; z only orders the sprites.
	public static float Flat_Distance(Vector3 a, Vector3 b)
	{
		return new Vector3(a.x - b.x, a.y - b.y, 0).magnitude;
	}
}
