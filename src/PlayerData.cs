/*
 * Keeps saved progress, currencies, settings, item slots, character levels and skill choices in
 * static fields, backed by PlayerPrefs under fixed string keys. Load reads every group back. If
 * FirstPlay is 0 or less, Load first calls Reset, which sets defaults and writes them through all
 * the Save methods, so the reads that follow return those defaults. Each Save method writes one
 * subset of the keys, and some keys such as Item_Having_i and FirstPlay are written by more than
 * one method. PlayerPrefs.GetInt and GetFloat return 0, and GetString returns an empty string, for
 * keys never written.
 */
using UnityEngine;

public static class PlayerData
{
	public static int Best_Stage = 0;
	
	public static bool GoldBonus1F = false;

	public static int BGM = 0;
	public static int Sound = 0;
	public static int Vibe = 0;
	public static int AD = 0;
	public static int Controller = 0;
	
	public static int All_Play_Count = 0;
	public static int All_Kill = 0;
	public static int All_Boss_Kill = 0;
	public static float All_DMG = 0;
	public static int All_Get_Gold = 0;
	public static int All_Spend_Gold_ToUpgrade = 0;
	public static int All_Spend_Gold_ToItem = 0;

	public static int Best_Kill = 0;
	public static int Best_Gold = 0;
	
	public static int Endding = 0;
	public static int Endding_tip = 0;
	
	public static string G_Name = "Free"; // or "Paid"
	
	public static int InApp_count = 0;

	public static string Android_Link = "https://play.google.com/store/apps/details?id=YOUR_ANDROID_APP_ID";
	public static string IOS_Link = "https://itunes.apple.com/app/YOUR_IOS_APP_ID";

	public static int Get_Crystal_Ten = 0;

	public static int Now_Gold = 2000;
	public static int Now_Crystal = 1;
	public static int Now_Gold_UK = 0;
	/// <summary>
	/// Now_Data.Awake copies this into stage_LV after Load. Load reads no CurrentStage key and sets
	/// this field only in its Endding branch, and Reset sets it to 1.
	/// </summary>
	public static int CurrentStage = 666;

	public static int Laguage_Number = 0;

	public static float GameSpeed = 1.0f;
	public static int FirstPlay = 0;
	public static int Facebook_Like = 0;
	public static int Review = 0;
	public static int Review_Count = 0;

	public static int Event_A = 0;
	public static int Event_B = 0;
	public static int Event_C = 0;
	
	/// <summary>
	/// Ten item slots, where a slot counts as held only at value 1. Now_Data maps slots 0 to 7 to
	/// buffs and slots 8 and 9 to auto play.
	/// </summary>
	public static int[] Item_Having = new int[10];
	public static int[] Item_Buy_count = new int[10];
	
	/// <summary>
	/// Entry 0 feeds the swordman (Player_) stats and entry 1 the wizard stats. ManaRegen is not
	/// written or read by the save and load methods here.
	/// </summary>
	public static Character[] character_Data = new Character[2] {
		new Character(){ HaveOrNot = 1, Power_Lv = 1,HP_Lv=1,Critic_Lv=1,}
		,new Character(){ HaveOrNot = 1, Power_Lv = 1,HP_Lv=1,Critic_Lv=1,},
	};
	
	/// <summary>
	/// Each slot holds a skill index, and 999 marks an empty slot.
	/// </summary>
	public static int[] Selected_Skill = new int[4] { 0,6,5,3 };
	/// <summary>
	/// Two rows of 12 levels. Only row 1 is saved and loaded, as Wizard_Skill_LV_0 to
	/// Wizard_Skill_LV_11, so row 0 keeps these initial values.
	/// </summary>
	public static int[,] Skill_LV = new int[2,12] {{1,2,3,4,5,6,7,8,9,10,11,12},{1,0,0,1,0,0,0,0,0,0,0,0}};
	
	public static int Last_Boss = 0;
	
	/// <summary>
	/// Holds 101 flags, stored as Event_Fin_0 to Event_Fin_100.
	/// </summary>
	public static int[] Event_Fin = new int[101];
	
	public class Character
	{
		public int HaveOrNot;
		public int Power_Lv;
		public int HP_Lv;
		public int Critic_Lv;
		public int ManaRegen;
		public int Die;
	}
	
	#region Save
	
	/// <summary>
	/// None of the save methods call PlayerPrefs.Save, so values reach disk whenever Unity flushes
	/// PlayerPrefs.
	/// </summary>
	public static void Save_Fight()
	{
		PlayerPrefs.SetFloat("All_DMG",All_DMG);
		PlayerPrefs.SetInt("All_Get_Gold",All_Get_Gold);
		PlayerPrefs.SetInt("All_Kill",All_Kill);
		PlayerPrefs.SetInt("All_Boss_Kill",All_Boss_Kill);
		PlayerPrefs.SetInt("All_Play_Count",All_Play_Count);
		
		PlayerPrefs.SetInt("Best_Stage",Best_Stage);
		PlayerPrefs.SetInt("Best_Kill",Best_Kill);
		PlayerPrefs.SetInt("Best_Gold",Best_Gold);
		
		PlayerPrefs.SetInt("Now_Gold",Now_Gold);
		PlayerPrefs.SetInt("Now_Crystal",Now_Crystal);
		PlayerPrefs.SetInt("Now_Gold_UK",Now_Gold_UK);
		PlayerPrefs.SetInt("InApp_count",InApp_count);
		
		for(int i = 0 ; i < PlayerData.Item_Having.Length ; i++ )
		{
			PlayerPrefs.SetInt(string.Format("Item_Having_{0}",i),Item_Having[i]);
		}
		for(int i = 0 ; i < PlayerData.Event_Fin.Length ; i++ )
		{
			PlayerPrefs.SetInt(string.Format("Event_Fin_{0}",i),Event_Fin[i]);
		}
		
		
		PlayerPrefs.SetInt("FirstPlay",FirstPlay);
		
	}							
	
	public static void Save_Option()
	{
		PlayerPrefs.SetInt("BGM",BGM);
		PlayerPrefs.SetInt("Sound",Sound);
		PlayerPrefs.SetInt("Vibe",Vibe);
		PlayerPrefs.SetInt("AD",AD);
		PlayerPrefs.SetInt("Controller",Controller);
		
		PlayerPrefs.SetInt("Laguage_Number",Laguage_Number);
		
		PlayerPrefs.SetFloat("GameSpeed",GameSpeed);
	}
	
	public static void Save_Item()
	{
		for(int i = 0 ; i < PlayerData.Item_Having.Length ; i++ )
		{
			PlayerPrefs.SetInt(string.Format("Item_Having_{0}",i),Item_Having[i]);
		}
		for(int i = 0 ; i < Item_Buy_count.Length ; i ++)
		{
			PlayerPrefs.SetInt(string.Format("Item_Buy_count_{0}",i),Item_Buy_count[i]);
		}
	}
	
	public static void Save_Skill()
	{
		for(int i = 0 ; i < PlayerData.Selected_Skill.Length ; i++ )
		{
			PlayerPrefs.SetInt(string.Format("Selected_Skill_{0}",i),Selected_Skill[i]);
		}
		
		// Skill_LV.Length counts both rows (24), so halving it gives the 12 columns. This holds
		// only while there are exactly two rows.
		for(int i = 0; i < Skill_LV.Length/2 ; i++)
		{
			PlayerPrefs.SetInt(string.Format("Wizard_Skill_LV_{0}",i),Skill_LV[1,i]);
		}
	}
	
	public static void Save_Status()
	{
		// Writes five fields per character under keys suffixed with the character index.
		for(int i = 0; i < PlayerData.character_Data.Length ; i++)
		{
			PlayerPrefs.SetInt(string.Format("CH_HaveOrNot_{0}",i), PlayerData.character_Data[i].HaveOrNot );
			PlayerPrefs.SetInt(string.Format("CH_Power_Lv_{0}",i), PlayerData.character_Data[i].Power_Lv );
			PlayerPrefs.SetInt(string.Format("CH_HP_Lv_{0}",i), PlayerData.character_Data[i].HP_Lv );
			PlayerPrefs.SetInt(string.Format("CH_Critic_Lv_{0}",i), PlayerData.character_Data[i].Critic_Lv );
			PlayerPrefs.SetInt(string.Format("CH_Die_{0}",i), PlayerData.character_Data[i].Die );
		}
		
	}
	
	
	/// <summary>
	/// Currencies and FirstPlay here overlap with Save_Fight, so whichever runs later wins for
	/// those keys.
	/// </summary>
	public static void Save()
	{
		PlayerPrefs.SetInt("FirstPlay",FirstPlay);
		
		PlayerPrefs.SetInt("Now_Gold",Now_Gold);
		PlayerPrefs.SetInt("Now_Crystal",Now_Crystal);
		PlayerPrefs.SetInt("Now_Gold_UK",Now_Gold_UK);
		PlayerPrefs.SetString("G_Name",G_Name);
		PlayerPrefs.SetInt("InApp_count",InApp_count);
		
		PlayerPrefs.SetInt("Facebook_Like",Facebook_Like);
		PlayerPrefs.SetInt("Review",Review);
		PlayerPrefs.SetInt("Review_Count",Review_Count);
		
		PlayerPrefs.SetInt("Event_A",Event_A);
		PlayerPrefs.SetInt("Event_B",Event_B);
		PlayerPrefs.SetInt("Event_C",Event_C);
		
		
		PlayerPrefs.SetInt("All_Play_Count",All_Play_Count);
		PlayerPrefs.SetInt("All_Spend_Gold_ToUpgrade",All_Spend_Gold_ToUpgrade);
		PlayerPrefs.SetInt("All_Spend_Gold_ToItem",All_Spend_Gold_ToItem);
		
		PlayerPrefs.SetInt("Endding",Endding);
		PlayerPrefs.SetInt("Endding_tip",Endding_tip);
		PlayerPrefs.SetInt("Get_Crystal_Ten",Get_Crystal_Ten);
	}
	
	#endregion Save
	
	#region Load
	
	public static void Load() 
	{
		
		// Read first because its value decides whether Reset runs.
		FirstPlay = PlayerPrefs.GetInt("FirstPlay");
		
		All_Play_Count = PlayerPrefs.GetInt("All_Play_Count");
		
		// Reads the stored count only while the in-memory value is 0, so a nonzero value set
		// earlier this session is kept. Reset uses the count to choose free or paid defaults.
		if(InApp_count ==0)
			InApp_count = PlayerPrefs.GetInt("InApp_count");
		
		// A missing key reads as 0, so a fresh install resets here. Reset also stores FirstPlay as
		// 0, so every Load resets again until FirstPlay is saved above 0.
		if(FirstPlay <= 0)
			Reset ();
		
		Now_Gold = PlayerPrefs.GetInt("Now_Gold");
		Now_Crystal = PlayerPrefs.GetInt("Now_Crystal");
		Now_Gold_UK = PlayerPrefs.GetInt("Now_Gold_UK");
		// Read after any Reset, so on a first run this returns the name Reset chose.
		G_Name = PlayerPrefs.GetString("G_Name");

		BGM = PlayerPrefs.GetInt("BGM");
		Sound = PlayerPrefs.GetInt("Sound");
		Vibe = PlayerPrefs.GetInt("Vibe");
		AD = PlayerPrefs.GetInt("AD");
		Controller = PlayerPrefs.GetInt("Controller");
		
		Laguage_Number = PlayerPrefs.GetInt("Laguage_Number");
		
		// Reset stores 1.0 here, but a save lacking the key yields 0.
		GameSpeed = PlayerPrefs.GetFloat("GameSpeed");
		
		Facebook_Like = PlayerPrefs.GetInt("Facebook_Like");
		Review = PlayerPrefs.GetInt("Review");
		Review_Count = PlayerPrefs.GetInt("Review_Count");
		
		Event_A = PlayerPrefs.GetInt("Event_A");
		Event_B = PlayerPrefs.GetInt("Event_B");
		Event_C = PlayerPrefs.GetInt("Event_C");

		All_Kill = PlayerPrefs.GetInt("All_Kill");
		All_Boss_Kill = PlayerPrefs.GetInt("All_Boss_Kill");
		All_DMG = PlayerPrefs.GetFloat("All_DMG");
		All_Get_Gold = PlayerPrefs.GetInt("All_Get_Gold");
		All_Spend_Gold_ToUpgrade = PlayerPrefs.GetInt("All_Spend_Gold_ToUpgrade");
		All_Spend_Gold_ToItem = PlayerPrefs.GetInt("All_Spend_Gold_ToItem");

		Best_Stage = PlayerPrefs.GetInt("Best_Stage");
		Best_Kill = PlayerPrefs.GetInt("Best_Kill");
		Best_Gold = PlayerPrefs.GetInt("Best_Gold");
		
		Endding = PlayerPrefs.GetInt("Endding");
		Endding_tip = PlayerPrefs.GetInt("Endding_tip");
		
		
		// Once Endding is positive, both stages are raised to at least 1001 and stored
		// immediately. Example: Endding 1 with Best_Stage 950 sets both fields to 1001.
		if(Endding > 0 && Best_Stage < 1001)
		{
			Best_Stage = 1001;
			CurrentStage = 1001;
			PlayerPrefs.SetInt("Best_Stage",Best_Stage);
			PlayerPrefs.SetInt("CurrentStage",CurrentStage);
		}
		
		for(int i = 0 ; i < PlayerData.Item_Having.Length ; i++ )
		{
			Item_Having[i] = PlayerPrefs.GetInt(string.Format("Item_Having_{0}",i));
		}
		
		for(int i = 0 ; i < Item_Buy_count.Length; i ++)
		{
			Item_Buy_count[i] = PlayerPrefs.GetInt(string.Format("Item_Buy_count_{0}",i));
		}
		
		// Relies on both entries existing, which the array initializer guarantees.
		for(int i = 0; i < character_Data.Length; i++)
		{
			character_Data[i].HaveOrNot = PlayerPrefs.GetInt(string.Format("CH_HaveOrNot_{0}",i));
			character_Data[i].Power_Lv = PlayerPrefs.GetInt(string.Format("CH_Power_Lv_{0}",i));
			character_Data[i].HP_Lv = PlayerPrefs.GetInt(string.Format("CH_HP_Lv_{0}",i));
			character_Data[i].Critic_Lv = PlayerPrefs.GetInt(string.Format("CH_Critic_Lv_{0}",i));
			character_Data[i].Die = PlayerPrefs.GetInt(string.Format("CH_Die_{0}",i));
		}
		
		for(int i = 0 ; i < PlayerData.Selected_Skill.Length ; i++ )
		{
			Selected_Skill[i] = PlayerPrefs.GetInt(string.Format("Selected_Skill_{0}",i));
		}
		
		// Fills row 1 only, using the same Length/2 column count as Save_Skill.
		for(int i = 0; i < Skill_LV.Length/2 ; i++)
		{
			Skill_LV[1,i] = PlayerPrefs.GetInt(string.Format("Wizard_Skill_LV_{0}",i));
		}
		
		for(int i = 0 ; i < PlayerData.Event_Fin.Length ; i++ )
		{
			Event_Fin[i] = PlayerPrefs.GetInt(string.Format("Event_Fin_{0}",i));
		}
		
		Get_Crystal_Ten = PlayerPrefs.GetInt("Get_Crystal_Ten");
	}
	
	#endregion Load
	
	#region Reset
	
	public static void Reset()
	{
		// An InApp_count of 0 gives "Free" with ads on, 5 crystals and 1500 gold. Any other value
		// gives "Paid" with ads off, 0 crystals, 2500 gold and Event_B set to 1.
		if(InApp_count ==0 )
		{
			G_Name = "Free";
			AD =1;
			Now_Crystal = 5;
			Event_B = 0;
			
			Now_Gold = 1500;
			Now_Gold_UK = 0;
		}
		else
		{
			G_Name = "Paid";
			AD = 0;
			Now_Crystal = 0;
			Event_B = 1;
			
			Now_Gold = 2500;
			Now_Gold_UK = 0;
		}
		
		// Keeping 0 leaves the first-run condition in Load true after this save.
		FirstPlay = 0;
		CurrentStage=1;
		
		BGM = 0;
		Sound = 0;
		Vibe = 0;
		Controller = 0;
		
		GameSpeed = 1.0f;
		
		Facebook_Like = 0;
		Review = 0;
		Review_Count = 0;
		Event_A =0;
		Event_C =0;
		
		All_Play_Count = 0;	
		
		All_Kill = 0;
		All_Boss_Kill = 0;
		All_DMG = 0;
		// Lifetime gold starts at 500, not 0.
		All_Get_Gold = 500;
		All_Spend_Gold_ToUpgrade = 0;
		All_Spend_Gold_ToItem = 0;
		
		Best_Stage = 1;
		Best_Kill = 0;
		Best_Gold = 0;
		
		Endding = 0;
		Endding_tip = 0;
		
		// Clears slots 0 to 8. The loop stops at Length-1, so slot 9 keeps its value.
		for(int i = 0 ; i < PlayerData.Item_Having.Length-1 ; i ++)
		{
			Item_Having[i] = 0;
		}
		for(int i = 0 ; i < Item_Buy_count.Length ; i ++)
		{
			Item_Buy_count[i] = 0;
		}
		
		for(int a = 0 ; a < character_Data.Length ; a ++)
		{
			character_Data[a].HaveOrNot = 1;
			character_Data[a].Power_Lv = 1;
			character_Data[a].HP_Lv=1;
			character_Data[a].Critic_Lv=1;
			character_Data[a].Die=0;
		}
		
		// Starting loadout puts skills 0 and 3 in the first two slots and leaves the last two
		// empty. The lines below give those two skills level 1.
		Selected_Skill[0] = 0;
		Selected_Skill[1] = 3;
		Selected_Skill[2] = 999;
		Selected_Skill[3] = 999;
		
		for(int i = 0; i < Skill_LV.Length/2 ; i++)
		{
			Skill_LV[1,i] = 0;
		}
		Skill_LV[1,0] =1;
		Skill_LV[1,3] =1;
		
		for(int i = 0 ; i < PlayerData.Event_Fin.Length ; i++)
		{
			Event_Fin[i] = 0;
		}
		Get_Crystal_Ten = 0;

		// Writes every group so that Load's reads after Reset find the defaults. Laguage_Number is
		// not changed here, so Save_Option stores its current value.
		Save();
		
		Save_Fight();
		Save_Item();
		Save_Skill();
		Save_Option();
		Save_Status();
	}
	
	#endregion Reset
}
