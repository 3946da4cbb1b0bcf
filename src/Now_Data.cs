/*
 * Holds the state of one play session for a scene: character stats, skill values, item buff flags,
 * counters, and pools of reusable objects. Awake sets the static me handle, loads PlayerData from
 * PlayerPrefs and takes the current stage from it. Only when Lobby_Manager.me is null does it then
 * copy stats through Get_DB_from_Data. Each pool array is paired with a counter that Make_OBJ
 * advances in a ring. Most of those counters are static, so all instances share them.
 */
using UnityEngine;

public class Now_Data : MonoBehaviour {
	
	/// <summary>
	/// Stays null until an instance has run Awake, and a later instance replaces it.
	/// </summary>
	public static Now_Data me = null;
	
	public int stage_LV=1;
	
	public int Monster_Lv=0;
	
	public int Player_max_hp=30;
	public float Player_hp=30f;
	public float Player_move_Speed=3.0f;
	public float Player_attack_DMG = 30f;
	public float Player_attack_delay=0.3f;
	/// <summary>
	/// Stays 0 until Get_DB_from_Data fills it from the swordman critic formula.
	/// </summary>
	public float Player_Critic_Per;
	
	public int Wizard_max_hp=30;
	public float Wizard_hp=30f;
	public float Wizard_move_Speed=3.0f;
	public float Wizard_attack_DMG = 30f;
	/// <summary>
	/// Get_DB_from_Data fills this from GameData.Wizard_Critic, and Wizard_Critic_Per keeps its
	/// default.
	/// </summary>
	public float Wizard_mp_Cure_Value=0.5f;
	public float Wizard_Critic_Per;
	
	/// <summary>
	/// Each slot holds a skill index copied from PlayerData.Selected_Skill. A value of 999 marks an
	/// empty slot, as Reset writes for slots 2 and 3.
	/// </summary>
	public int[] Set_Skill_Number = new int[4]{0,1,2,3};
	/// <summary>
	/// For a slot holding 999, the level is not looked up and keeps its previous value (0 by
	/// default).
	/// </summary>
	public int[] Set_Skill_Lv = new int[4]{0,0,0,0};
	
	/// <summary>
	/// Holds one entry per wizard skill index 0 to 11, matching the 12 columns of
	/// PlayerData.Skill_LV.
	/// </summary>
	public float[] Skill_Value_A = new float[12];
	public float[] Skill_Value_B = new float[12];

	public float mp=0;
	public float Target_mp=100.0f;

	
	public int total_Kill=0;
	public int get_Coin =0;
	public int Bonus_Coin = 0;
	
	public int Combo =0;
	
	public int Get_Crystal=0;
	
	public int boss_Number=0;
	
	/// <summary>
	/// Get_DB_from_Data sets some of these flags from held items. The rest start false here.
	/// </summary>
	public bool SparePotion = false;
	public bool BonusGold = false;
	public bool Bonus_From1F = false;
	public bool Luckyguy =false;
	public bool Bless =false;
	public bool Comedown= false;
	public bool CriticCritical= false;
	public bool Potion_Buff= false;
	public bool MPcost_Buff= false;
	public bool Cooltime_Buff= false;
	public bool Magnetic= false;
	public bool Fast= false;
	public bool Attack_Double= false;
	public bool Invinsible = false;
	public bool Knockbak= false;
	public bool Item_Time_Buff = false;
	public bool Infinity_mode = false;

	public bool Auto= false;
	public bool Auto_Possible = false;

	public int HealingPotion_count=0;
	
	public RuntimeAnimatorController[] Slime_animators;
	public RuntimeAnimatorController[] Boss_Slime_animators;
	
	
	private void Awake()
	{
		// Assigned first, so the stage arithmetic below can read me.stage_LV from this instance.
		me = this;

		// On a save whose FirstPlay is 0 or less, this first resets and writes defaults, then
		// reads them back.
		PlayerData.Load();
		
		stage_LV = PlayerData.CurrentStage;
		
		// Integer division groups stages in hundreds: stage 1 gives 0, stage 100 gives 0, stage
		// 101 gives 1 and stage 250 gives 2.
		Monster_Lv = (me.stage_LV-1)/100;
		
		// When a Lobby_Manager.me exists, the inspector defaults stay unless Get_DB_from_Data is
		// called separately.
		if(Lobby_Manager.me == null)
		{
			Get_DB_from_Data();
		}
		
	}

	/// <summary>
	/// Runs upgrade levels from PlayerData through GameData formulas. character_Data[0] feeds the
	/// Player_ fields and character_Data[1] feeds the Wizard_ fields.
	/// </summary>
	public void Get_DB_from_Data()
	{
		Player_max_hp = GameData.Swordman_HP(PlayerData.character_Data[0].HP_Lv);
		// Current HP starts full at the computed maximum.
		Player_hp = Player_max_hp;
		Player_move_Speed = GameData.Move_Speed[0];
		Player_attack_DMG = GameData.Swordman_Power(PlayerData.character_Data[0].Power_Lv);
		Player_Critic_Per = GameData.Swordman_Critic(PlayerData.character_Data[0].Critic_Lv);
		
		Wizard_max_hp = GameData.Wizard_HP(PlayerData.character_Data[1].HP_Lv);
		Wizard_hp = Wizard_max_hp;
		Wizard_move_Speed =GameData.Move_Speed[1];
		Wizard_attack_DMG = GameData.Wizard_Power(PlayerData.character_Data[1].Power_Lv);
		Wizard_mp_Cure_Value = GameData.Wizard_Critic(PlayerData.character_Data[1].Critic_Lv);
		
		// Skill levels come from row 1 of PlayerData.Skill_LV, the only row that Load and
		// Save_Skill persist.
		for(int i = 0; i < 4 ; i++)
		{
			Set_Skill_Number[i] = PlayerData.Selected_Skill[i];
			if(Set_Skill_Number[i] != 999)
			{
				Set_Skill_Lv[i] = PlayerData.Skill_LV[1,Set_Skill_Number[i]];
			}
		}
		
		for(int i = 0 ; i < Skill_Value_A.Length ; i ++)
		{
			// Each value depends on the skill index, that skill's row-1 level and the wizard's
			// Power_Lv.
			Skill_Value_A[i] = GameData.Skill_A_value(i,PlayerData.Skill_LV[1,i],PlayerData.character_Data[1].Power_Lv);
		}
		for(int i = 0 ; i < Skill_Value_B.Length ; i ++)
		{
			Skill_Value_B[i] = GameData.Skill_B_value(i,PlayerData.Skill_LV[1,i],PlayerData.character_Data[1].Power_Lv);
		}
		
		// Slots 0 to 7 each switch on one flag, and only when the slot holds exactly 1.
		if(PlayerData.Item_Having[0] == 1 )
			SparePotion = true;
		if(PlayerData.Item_Having[1] == 1 )
			CriticCritical = true;
		if(PlayerData.Item_Having[2] == 1 )
			Comedown = true;
		if(PlayerData.Item_Having[3] == 1 )
			Potion_Buff = true;
		if(PlayerData.Item_Having[4] == 1 )
			Luckyguy = true;
		if(PlayerData.Item_Having[5] == 1 )
			MPcost_Buff = true;
		if(PlayerData.Item_Having[6] == 1 )
			Cooltime_Buff = true;
		if(PlayerData.Item_Having[7] == 1 )
			Item_Time_Buff = true;
		
		// Slot 8 and slot 9 both enable auto play and turn it on.
		if(PlayerData.Item_Having[8] == 1 )
		{
			Auto_Possible = true;
			Auto = true;
		}
		if(PlayerData.Item_Having[9] == 1 )
		{
			Auto_Possible = true;
			Auto = true;
		}
		
		// Consumes the items by clearing slots 0 to 8. The loop stops at Length-1, so slot 9 keeps
		// its value. Nothing here writes PlayerPrefs, so the cleared slots reach storage only when
		// a PlayerData save method runs.
		for(int i = 0; i < PlayerData.Item_Having.Length-1 ; i ++)
		{
			PlayerData.Item_Having[i] = 0;
		}
		
		Bonus_From1F = PlayerData.GoldBonus1F;
		
	}
	
	/// <summary>
	/// Each static counter marks the next index to reuse in its paired array. Awake does not reset
	/// them.
	/// </summary>
	public static int Block_number = 0;
	public GameObject[] Block;

	/// <summary>
	/// Enemy pools keep their counters on the instance rather than as statics.
	/// </summary>
	public Enemy[] Slimes;
	public int Slimes_Number = 0;
	public Enemy[] Boss_Slimes;
	public int Boss_Slimes_Number = 0;
	
	public Enemy[] Crazy_Players;
	public int Crazy_Players_Number = 0;
	
	public static int Misile_A_Number = 0;
	public static int Misile_B_Number = 0;
	public static int Misile_C_Number = 0;
	public static int Misile_D_Number = 0;
	public static int Misile_E_Number = 0;
	public static int Misile_F_Number = 0;
	public static int Misile_G_Number = 0;
	public GameObject[] Misile_A;
	public GameObject[] Misile_B;
	public GameObject[] Misile_C;
	public GameObject[] Misile_D;
	public GameObject[] Misile_E;
	public GameObject[] Misile_F;
	public GameObject[] Misile_G;

	public static int Coin_Number = 0;
	public GameObject[] Coin;
	public static int Crystal_Number = 0;
	public GameObject[] Crystal;
	public static int Gem_A_Number = 0;
	public static int Gem_B_Number = 0;
	public static int Gem_C_Number = 0;
	public GameObject[] Gem_A;
	public GameObject[] Gem_B;
	public GameObject[] Gem_C;
	public static int Item_Number = 0;
	public GameObject[] Items;
	public static int Potion_Number = 0;
	public GameObject[] Potions;

	public static int effect_Hitted_Number = 0;
	public static int effect_Die_Number = 0;
	public static int effect_Attack_Number = 0;
	public static int effect_Upgrade_Number = 0;
	public static int effect_Change_Number = 0;
	
	public GameObject[] effect_Hitted;
	public GameObject[] effect_Die;
	public GameObject[] effect_Attack;
	public GameObject[] effect_Upgrade;
	public GameObject[] effect_Change;
	
	public static int mp_Particle_Number = 0;
	public GameObject[] mp_Particle;
	
	public GameObject[] effect_FireBall;
	public static int effect_FireBall_Number = 0;
	public GameObject[] effect_FireBall_Get;
	public static int effect_FireBall_Get_Number = 0;
	
	public GameObject[] effect_Ice;
	public static int effect_Ice_Number = 0;
	public GameObject[] effect_Ice_End;
	public static int effect_Ice_End_Number = 0;

	public GameObject[] effect_Confuse;
	public static int effect_Confuse_Number = 0;

	public GameObject[] effect_Blink;
	public static int effect_Blink_Number = 0;
	public GameObject[] effect_Casting;
	public static int effect_Casting_Number = 0;
	public GameObject[] effect_Buff_End;
	public static int effect_Buff_End_Number = 0;

	public GameObject Click_EF;
	
	/// <summary>
	/// Reuses pooled objects in a ring: the one at index number is turned off, moved to position
	/// and turned on again, which restarts its OnEnable logic. number wraps to 0 both before and
	/// after, so a count left out of range by a shorter array is pulled back. An empty array
	/// throws. Returns the object it used.
	/// </summary>
	public static GameObject Make_OBJ(GameObject[] pool, ref int number, Vector3 position)
	{
		// Example: with a pool of 3 and number left at 5, number becomes 0, element 0 is reused,
		// and number ends at 1.
		if(number >=pool.Length)
			number =0;
		
		GameObject made = pool[number];
		pool[number].SetActive(false);
		pool[number].transform.position = position;
		pool[number].SetActive(true);
		number++;
		if(number >=pool.Length)
			number =0;
		return made;
	}
	/// <summary>
	/// Same ring reuse for enemies, but number is not checked before use, so it must already be
	/// below pool.Length.
	/// </summary>
	public static void Make_OBJ(Enemy[] pool, ref int number, Vector3 position)
	{
		// Example: with a pool of 4 and number 3, element 3 is reused and number wraps to 0.
		pool[number].gameObject.SetActive(false);
		pool[number].gameObject.transform.position = position;
		pool[number].gameObject.SetActive(true);
		number++;
		if(number >=pool.Length)
			number =0;
	}
}
