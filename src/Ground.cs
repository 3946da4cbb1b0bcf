/*
 * Spawns slime waves at the Monster_Regen points for one stage level and sets that level's
 * background and slime cap. Making_Start resets the counters and calls Choose_Pattern, which
 * starts one spawning coroutine by name. Each coroutine, after its round and pause, calls
 * Choose_Pattern again while NowWorking holds, so waves repeat until End stops them. TimeOver
 * switches to the Crazy loop, which restarts while CrazyWorking is true. Deactive and Deactive_Up
 * move the ground and re-register it four levels away in PlayManager.me.Stages.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Ground : MonoBehaviour
{
	/// <summary>
	/// Incremented per spawn in Generate_Slime; every spawn loop stops once it reaches max_Slime.
	/// </summary>
	public int slime_count;
	public int max_Slime;
	public int stage_Lv;
	/// <summary>
	/// Toggles between 0 and 1 so low monster levels alternate patterns B and A.
	/// </summary>
	int pattern_Turn;

	public int generate_count;
	public float regen_Time;

	public int[] SlimeType;
	public Transform[] Monster_Regen;
	public GameObject[] BG_Type;
	public bool NowWorking;
	public bool CrazyWorking;

	
	public GameObject LastStone;

	public void Map_Setting()
	{
		// Picks the background from the level within its hundred. Stage 57 gives 56, so index 5;
		// stage 1 gives 0, raised to 1, so index 0; exact hundreds such as 200 use index 9.
		int level_In_Block = stage_Lv % 100 - 1;
		if(level_In_Block <= 0)	level_In_Block = 1;
		int BG_Type_Number = level_In_Block / 10;
		if(stage_Lv % 100 == 0)	BG_Type_Number = 9;
		for(int count = 0; count < BG_Type.Length; count++)
		{
			BG_Type[count].SetActive(false);
		}
		BG_Type[BG_Type_Number].SetActive(true);
		if(stage_Lv == 999)	LastStone.SetActive(true);
		else				LastStone.SetActive(false);

		// The cap grows by one per ten levels: stage 57 gives 8 + 5 = 13, and from stage 220 on it
		// stays at 30.
		max_Slime = 8 + stage_Lv / 10;
		if(max_Slime > 30)	max_Slime = 30;
	}

	public void Making_Start()
	{
		NowWorking = true;
		slime_count = 0;
		generate_count = 0;
		Choose_Pattern ();
	}

	//현재 패턴 정지
	public void End()
	{
		NowWorking = false;
		CrazyWorking = false;
		// Stopping by name only affects coroutines started by name, as all of these are.
		StopCoroutine ("Making_Slime_A");
		StopCoroutine ("Making_Slime_B");
		StopCoroutine ("Making_Slime_C");
		StopCoroutine ("Making_Slime_D");
		StopCoroutine ("Making_Slime_E");
		StopCoroutine ("Making_Crazy");
	}

	public void Deactive()
	{
		// Moves the ground down and takes the slot four levels on; Map_Setting then refreshes its
		// background and cap for the new level.
		transform.position = new Vector3(0, -12, 4);
		stage_Lv += 4;
		PlayManager.me.Stages [stage_Lv] = this;
		Map_Setting ();
	}
	public void Deactive_Up()
	{
		// Mirror of Deactive: moves up and takes the slot four levels back.
		transform.position = new Vector3(0, 12, -4);
		stage_Lv -= 4;
		PlayManager.me.Stages [stage_Lv] = this;
		Map_Setting ();
	}
	public void TimeOver()
	{
		// End clears CrazyWorking, so it is set again afterwards for Making_Crazy and
		// Choose_Pattern to see.
		End ();
		CrazyWorking = true;
		StartCoroutine ("Making_Crazy");
	}

	//원 패턴 레벨 선택
	public void Choose_Pattern()
	{
		// Outside GameState.Play no coroutine starts, so the spawn cycle ends here.
		if(PlayManager.me.GS == GameState.Play)
		{
			if(CrazyWorking == false)
			{
				// On boss stages no wave starts here.
				if(PlayManager.me.BossStage == false)
				{
					if(Now_Data.me.Monster_Lv < 1)
					{
						if(pattern_Turn == 0)
						{
							pattern_Turn = 1;
							StartCoroutine ("Making_Slime_B");
						}
						else
						{
							pattern_Turn = 0;
							StartCoroutine ("Making_Slime_A");
						}
					}
					else if(Now_Data.me.Monster_Lv < 5)
					{
						StartCoroutine ("Making_Slime_C");
					}
					else if(Now_Data.me.Monster_Lv < 10)
					{
						StartCoroutine ("Making_Slime_E");
					}
					else
					{
						StartCoroutine ("Making_Slime_A");
					}
				}
			}
			else
			{
				StartCoroutine ("Making_Crazy");
			}
		}
	}
	
	public IEnumerator Making_Slime_A()
	{
		// Spawns at points 0, 4, 8 and so on. slime_count counts the slimes alive (Enemy.Die
		// lowers it), so a round spawns only while fewer than max_Slime live.
		for(int count = 0; count < Monster_Regen.Length && slime_count < max_Slime; count++)
		{
			if((count + 1) % 4 == 1)
			{
				// The slime's waypoint is the spawn point after the one it appears at, wrapping to
				// 0 past the last. It is written to the pool entry at Slimes_Number before
				// Generate_Slime passes that index by ref to Make_OBJ.
				Now_Data.me.Slimes[Now_Data.me.Slimes_Number].waypoint_Number = (count + 1);
				if(Now_Data.me.Slimes[Now_Data.me.Slimes_Number].waypoint_Number >= Monster_Regen.Length)	Now_Data.me.Slimes[Now_Data.me.Slimes_Number].waypoint_Number = 0;	
				int Slime_N = SlimeType[Random.Range(0, SlimeType.Length)];
				Generate_Slime(Slime_N, count);

				SoundManager.me.CreateMonster();

				yield return new WaitForSeconds(0.3f);
			}
		}
		yield return new WaitForSeconds(regen_Time * 0.5f);
		// The cycle continues only while NowWorking holds; End clears it.
		if(NowWorking)
		{
			StopCoroutine ("Making_Slime_A");
			Choose_Pattern ();
		}

	}
	
	public IEnumerator Making_Slime_B()
	{
		for(int count = 0; count < Monster_Regen.Length && slime_count < max_Slime; count++)
		{
			// Spawns at points 2, 6, 10 and so on.
			if((count + 1) % 4 == 3)
			{
				Now_Data.me.Slimes[Now_Data.me.Slimes_Number].waypoint_Number = (count + 1);
				if(Now_Data.me.Slimes[Now_Data.me.Slimes_Number].waypoint_Number >= Monster_Regen.Length)	Now_Data.me.Slimes[Now_Data.me.Slimes_Number].waypoint_Number = 0;	
				int Slime_N = SlimeType[Random.Range(0, SlimeType.Length)];
				Generate_Slime(Slime_N, count);
				SoundManager.me.CreateMonster();
				yield return new WaitForSeconds(0.3f);
			}
		}
		yield return new WaitForSeconds(regen_Time * 0.5f);
		if(NowWorking)
		{
			StopCoroutine ("Making_Slime_B");
			Choose_Pattern ();
		}
	}

	public IEnumerator Making_Slime_C()
	{
		for(int count = 0; count < Monster_Regen.Length && slime_count < max_Slime; count++)
		{
			// Spawns at every odd point, 1, 3, 5 and so on, then waits 0.7 of regen_Time.
			if((count + 1) % 2 == 0)
			{
				Now_Data.me.Slimes[Now_Data.me.Slimes_Number].waypoint_Number = (count + 1);
				if(Now_Data.me.Slimes[Now_Data.me.Slimes_Number].waypoint_Number >= Monster_Regen.Length)	Now_Data.me.Slimes[Now_Data.me.Slimes_Number].waypoint_Number = 0;	
				int Slime_N = SlimeType[Random.Range(0, SlimeType.Length)];
				Generate_Slime(Slime_N, count);
				SoundManager.me.CreateMonster();
				yield return new WaitForSeconds(0.3f);
			}
		}
		yield return new WaitForSeconds(regen_Time*0.7f);
		if(NowWorking)
		{
			StopCoroutine ("Making_Slime_C");
			Choose_Pattern ();
		}
	}

	public IEnumerator Making_Slime_D(int Start_Point)
	{
		// Spawns up to four slimes at consecutive points from Start_Point, so Monster_Regen must
		// hold at least Start_Point + 4 points.
		for(int count = Start_Point; count < Start_Point+4 && slime_count < max_Slime; count++)
		{
			Now_Data.me.Slimes[Now_Data.me.Slimes_Number].waypoint_Number = (count + 1);
			if(Now_Data.me.Slimes[Now_Data.me.Slimes_Number].waypoint_Number >= Monster_Regen.Length)	Now_Data.me.Slimes[Now_Data.me.Slimes_Number].waypoint_Number = 0;	
			int Slime_N = SlimeType[Random.Range(0, SlimeType.Length)];
			Generate_Slime(Slime_N, count);
			SoundManager.me.CreateMonster();
			yield return new WaitForSeconds(0.4f);
		}
		yield return new WaitForSeconds(regen_Time);
		if(NowWorking)
		{
			StopCoroutine ("Making_Slime_D");
			Choose_Pattern ();
		}
	}

	public IEnumerator Making_Slime_E()
	{
		// Spawns at every point in order, 0.4 s apart, then waits a full regen_Time.
		for(int count = 0; count < Monster_Regen.Length && slime_count < max_Slime; count++)
		{
			Now_Data.me.Slimes[Now_Data.me.Slimes_Number].waypoint_Number = (count + 1);
			if(Now_Data.me.Slimes[Now_Data.me.Slimes_Number].waypoint_Number >= Monster_Regen.Length)	Now_Data.me.Slimes[Now_Data.me.Slimes_Number].waypoint_Number = 0;	
			int Slime_N = SlimeType[Random.Range(0, SlimeType.Length)];
			Generate_Slime(Slime_N, count);
			SoundManager.me.CreateMonster();
			yield return new WaitForSeconds(0.4f);
		}
		yield return new WaitForSeconds(regen_Time);
		if(NowWorking)
		{
			StopCoroutine ("Making_Slime_E");
			Choose_Pattern ();
		}
	}

	public void Generate_Slime(int Slime_Number, int Waypoint_Number)
	{
		// Outside Play nothing spawns and slime_count is left unchanged.
		if(PlayManager.me.GS == GameState.Play)
		{
			// The type is set on the pool entry before Make_OBJ places it at the spawn point,
			// after the hit effect there.
			Now_Data.me.Slimes[Now_Data.me.Slimes_Number].Slime_Number = Slime_Number;
			
			Now_Data.Make_OBJ(Now_Data.me.effect_Hitted, ref Now_Data.effect_Hitted_Number, Monster_Regen[Waypoint_Number].position);
			Now_Data.Make_OBJ(Now_Data.me.Slimes, ref Now_Data.me.Slimes_Number, Monster_Regen[Waypoint_Number].position);
			slime_count++;
		}
	}

	void OnDrawGizmos ()
	{
		// Draws a small red sphere at each spawn point in the editor view.
		if(Monster_Regen.Length != 0)
		{
			for(int count = 0; count < Monster_Regen.Length; count++)
			{
				Gizmos.color = Color.red;
				Gizmos.DrawSphere(Monster_Regen[count].position, 0.1f);
			}
		}
	}
	public IEnumerator Making_Crazy()
	{
		for(int count = 0; count < Monster_Regen.Length && slime_count < max_Slime; count++)
		{
			Now_Data.me.Slimes[Now_Data.me.Slimes_Number].waypoint_Number = (count + 1);
			if(Now_Data.me.Slimes[Now_Data.me.Slimes_Number].waypoint_Number >= Monster_Regen.Length)	Now_Data.me.Slimes[Now_Data.me.Slimes_Number].waypoint_Number = 0;	
			int Slime_N = SlimeType[Random.Range(0, SlimeType.Length)];
			// Crazy mode uses the type GameData.Change_SlimeNumber gives for this stage level.
			Generate_Slime(GameData.Change_SlimeNumber(stage_Lv), count);
			SoundManager.me.CreateMonster();
			yield return new WaitForSeconds(0.3f);
		}
		yield return new WaitForSeconds(0.5f);
		// Rounds repeat every 0.5 s while CrazyWorking holds; they don't check NowWorking, which
		// TimeOver's End cleared.
		if(CrazyWorking)
		{
			Choose_Pattern ();
		}
	}

	public IEnumerator Boss_Making()
	{
		// Uses one random spawn point, and the boss heads for the next one; with 8 points, point 7
		// gives waypoint 0.
		int Waypoint_Number = Random.Range(0, Monster_Regen.Length);
		Now_Data.me.Boss_Slimes[Now_Data.me.Boss_Slimes_Number].Slime_Number = Now_Data.me.boss_Number;
		Now_Data.me.Boss_Slimes[Now_Data.me.Boss_Slimes_Number].waypoint_Number = (Waypoint_Number + 1) % Monster_Regen.Length;
		
		Now_Data.Make_OBJ(Now_Data.me.Boss_Slimes, ref Now_Data.me.Boss_Slimes_Number, Monster_Regen[Waypoint_Number].position);

		// The hit effect appears at the spawn point one second after the boss.
		yield return new WaitForSeconds(1f);
		Now_Data.Make_OBJ(Now_Data.me.effect_Hitted, ref Now_Data.effect_Hitted_Number, Monster_Regen[Waypoint_Number].position);

	}
}
