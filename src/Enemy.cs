using UnityEngine;
using System.Collections;

/// <summary>
/// A slime, a boss (Boss) or a crazy player (CrazyPlayer), reused from Now_Data's pools. It walks
/// the current floor's regen points and attacks a hero next to it; the attack animation's events
/// come back through Enemy_Sprite, which sits with the animator on the sprite child.
/// </summary>
public class Enemy : MonoBehaviour {

	public bool Boss;
	public bool CrazyPlayer;
	public EnemyState ES;
	public Animator animator;
	public float HP;
	public int waypoint_Number;
	public int Slime_Number;

	public bool Crazy;
	public float move_Speed = 1.0f;
	public float attack_Range = 0.8f;

	/// <summary>
	/// Make_OBJ re-enables a pooled enemy: alive again, with the looks of its Slime_Number (a crazy
	/// kind, 7 to 9, walks crazy) and the HP of the floor. Crazy players keep the controller the
	/// scene gave them.
	/// </summary>
	void OnEnable()
	{
		ES = EnemyState.Move;
		Crazy = !Boss && Slime_Number >= 7;
		HP = Boss ? GameData.Boss_HP(Now_Data.me.stage_LV) : GameData.Slime_HP(Now_Data.me.stage_LV);
		if(!CrazyPlayer)	animator.runtimeAnimatorController = Controller();
	}

	RuntimeAnimatorController Controller()
	{
		if(Boss)	return Now_Data.me.Boss_Slime_animators[Slime_Number % Now_Data.me.Boss_Slime_animators.Length];
		return Now_Data.me.Slime_animators[Slime_Number % Now_Data.me.Slime_animators.Length];
	}

	void Update()
	{
		if(PlayManager.me.GS != GameState.Play || ES != EnemyState.Move)	return;

		// Stage_slime_Setting may hand a crazy player one past the last point, so the number wraps here.
		Transform[] points = PlayManager.me.Stages[Now_Data.me.stage_LV].Monster_Regen;
		waypoint_Number %= points.Length;
		Vector3 goal = points[waypoint_Number].position;
		float speed = Crazy ? move_Speed * 2 : move_Speed;
		transform.position = Vector3.MoveTowards(transform.position, goal, speed * Time.deltaTime);
		if(Vector3.Distance(transform.position, goal) < 0.01f)
		{
			waypoint_Number = (waypoint_Number + 1) % points.Length;
		}

		if((Now_Data.me.Player_hp > 0 && In_Reach(Player.me.transform)) || (Now_Data.me.Wizard_hp > 0 && In_Reach(Player_Magician.me.transform)))
		{
			ES = EnemyState.Attack;
			animator.SetTrigger("Attack");
		}
	}

	bool In_Reach(Transform hero)
	{
		return Player.Flat_Distance(transform.position, hero.position) <= attack_Range;
	}

	/// <summary>
	/// The blow (an animation event through Enemy_Sprite): each living hero still within reach
	/// loses Slime_Power hp. A hero at 0 hp ends the run, once, since GameOver leaves Play at once.
	/// The demo's slimes never hurt.
	/// </summary>
	public void Attack()
	{
		if(ES == EnemyState.Die || Now_Data.me.Invinsible || Now_Data.me.Infinity_mode)	return;
		if(PlayManager.me.GS != GameState.Play || PlayManager.me.Demo)	return;

		float power = GameData.Slime_Power(Now_Data.me.stage_LV);
		bool landed = false;
		if(Now_Data.me.Player_hp > 0 && In_Reach(Player.me.transform))
		{
			Now_Data.me.Player_hp -= power;
			Player.me.animator.SetTrigger("Hurt");
			landed = true;
		}
		if(Now_Data.me.Wizard_hp > 0 && In_Reach(Player_Magician.me.transform))
		{
			Now_Data.me.Wizard_hp -= power;
			Player_Magician.me.animator.SetTrigger("Hurt");
			landed = true;
		}
		if(!landed)	return;

		SoundManager.me.Hurt();
		PlayManager.me.Hp_Update();
		if(Now_Data.me.Player_hp <= 0 || Now_Data.me.Wizard_hp <= 0)
		{
			PlayManager.me.StartCoroutine("GameOver");
		}
	}

	public void Attack_Fin()
	{
		if(ES == EnemyState.Attack)	ES = EnemyState.Move;
	}

	/// <summary>
	/// The swordsman's blow or the wizard's fireball; the damage counts toward All_DMG.
	/// </summary>
	public void Hit(float damage)
	{
		if(ES == EnemyState.Die || !gameObject.active)	return;

		PlayerData.All_DMG += damage;
		HP -= damage;
		Now_Data.Make_OBJ(Now_Data.me.effect_Hitted, ref Now_Data.effect_Hitted_Number, transform.position);
		if(HP <= 0)	Die();
	}

	/// <summary>
	/// Counts the kill, pays its gold, sends an mp particle to the wizard (GettingEffect.Exit on
	/// arrival), may drop an item, and for a boss or the last crazy player clears the floor; a
	/// slime leaves room on its floor for another.
	/// </summary>
	public void Die()
	{
		// Rewarded once: a dead enemy is neither hit nor removed for a second reward.
		if(ES == EnemyState.Die)	return;
		ES = EnemyState.Die;

		int stage = Now_Data.me.stage_LV;
		Now_Data.me.total_Kill++;
		PlayManager.me.kill_Slime_ThisStage++;
		PlayerData.All_Kill++;
		PlayManager.me.CoinGet(GameData.Slime_Gold(stage));
		Now_Data.Make_OBJ(Now_Data.me.effect_Die, ref Now_Data.effect_Die_Number, transform.position);

		GameObject particle = Now_Data.Make_OBJ(Now_Data.me.mp_Particle, ref Now_Data.mp_Particle_Number, transform.position);
		Vector3 wizard = Player_Magician.me.transform.position;
		iTween.MoveTo(particle, iTween.Hash("x", wizard.x, "y", wizard.y, "time", 0.5f, "oncomplete", "Exit"));

		// Items[k] is an item of ItemGet's kind k.
		if(Random.Range(0, 100) < GameData.Item_Drop_Percent)
		{
			GameObject item = Now_Data.me.Items[Random.Range(0, Now_Data.me.Items.Length)];
			item.transform.position = transform.position;
			item.SetActive(true);
		}

		if(Boss)
		{
			PlayerData.All_Boss_Kill++;
			for(int i = 0; i < PlayManager.me.Reward_Crystal; i++)
			{
				PlayManager.me.StartCoroutine("CrystalGet");
			}
			PlayManager.me.Clear();
		}
		else if(CrazyPlayer)
		{
			bool last = true;
			foreach(Enemy enemy in Player.Living())
			{
				if(enemy.CrazyPlayer)	last = false;
			}
			if(last)	PlayManager.me.Clear();
		}
		else	PlayManager.me.Stages[stage].slime_count--;
		gameObject.SetActive(false);
	}

	/// <summary>
	/// Gone without a reward (AllSlimeDie on a clear or game over).
	/// </summary>
	public void Remove()
	{
		Now_Data.Make_OBJ(Now_Data.me.effect_Die, ref Now_Data.effect_Die_Number, transform.position);
		ES = EnemyState.Die;
		gameObject.SetActive(false);
	}

	/// <summary>
	/// Started by name at time over (AllSlimeChange): the change effect, then a faster, crazy slime
	/// of the floor's crazy kind.
	/// </summary>
	public IEnumerator ChangeToCrazy()
	{
		Now_Data.Make_OBJ(Now_Data.me.effect_Change, ref Now_Data.effect_Change_Number, transform.position);
		yield return new WaitForSeconds(0.5f);
		Slime_Number = GameData.Change_SlimeNumber(Now_Data.me.stage_LV);
		animator.runtimeAnimatorController = Controller();
		// The new controller drops an attack under way, and its Attack_Fin with it.
		if(ES == EnemyState.Attack)	ES = EnemyState.Move;
		Crazy = true;
	}
}
