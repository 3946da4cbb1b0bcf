/*
 * Plays fights on the MainPlay scene through scripted keys, clicks, taps and waits, checking
 * kills, gold, drops, bosses, hit points, auto-play and movement. Floor builds a floor, Slime
 * picks the first living slime shown, Strike swings beside an enemy and KillUntil repeats it until
 * a condition holds, while Click turns a world point into a screen point.
 */
using System.Globalization;
using System.Linq;
using UnityEngine;
using Xunit;

public class FightTests : Game
{
	/// <summary>MainPlay as the start builds it, at a floor, started by RealStart unless told not to;
	/// auto 1 owns item 9 (auto-play), which a reset keeps, so each test sets it.</summary>
	static void Floor(int stage = 1, bool start = true, int auto = 0)
	{
		PlayerData.Item_Having[9] = auto;
		Played();
		PlayerData.CurrentStage = stage;
		Engine.LoadScene("MainPlay");
		Run("wait 0.1");
		if (start) Run("tap PlayManager RealStart", "wait 1");
	}

	static Enemy Slime()
	{
		return Now_Data.me.Slimes.FirstOrDefault(s => s.gameObject.activeSelf && s.ES != EnemyState.Die);
	}

	/// <summary>The swordsman stands by the enemy, facing it, and swings (the key or the attack button).</summary>
	static void Strike(Enemy e, string swing = "key LeftControl")
	{
		Player.me.transform.position = e.transform.position - new Vector3(1, 0, 0);
		Player.me.direction = CH_Direction.Right;
		Run(swing);
	}

	/// <summary>
	/// At most 80 rounds, so a condition that never holds still ends; each round strikes a slime or
	/// waits 0.3 s for one.
	/// </summary>
	static void KillUntil(System.Func<bool> done)
	{
		for (int n = 0; !done() && n < 80; n++)
		{
			Enemy e = Slime();
			if (e == null) Run("wait 0.3");
			else Strike(e);
		}
	}

	static string Click(Vector3 at)
	{
		// With the stub camera's 1280 by 720 pixels and size 3.6, one world unit is 100 pixels
		// from the centre (640, 360), so (2, -1) gives "click 840 260", as long as the camera sits
		// at x = 0, y = 0.
		return string.Format(CultureInfo.InvariantCulture, "click {0} {1}", 640 + 100 * at.x, 360 + 100 * at.y);
	}

	[Fact]
	public void The_swordsmans_blows_kill_slimes_for_gold_and_mp_until_the_floor_clears_to_the_next()
	{
		Floor();
		Enemy e = Slime();
		// One unit to the right of the slime and facing right, away from it, so the swing must
		// leave its HP full.
		Player.me.transform.position = e.transform.position + new Vector3(1, 0, 0);
		Player.me.direction = CH_Direction.Right;
		Run("key LeftControl");
		Assert.Equal(GameData.Slime_HP(1), e.HP);

		KillUntil(() => Now_Data.me.total_Kill == 6);
		Assert.Equal(6, Now_Data.me.total_Kill);
		Assert.Equal(6, PlayerData.All_Kill);
		Assert.Equal(6, PlayManager.me.kill_Slime_ThisStage);
		Assert.Equal(36, Now_Data.me.get_Coin);
		Assert.True(PlayerData.All_DMG >= 180);
		// The floor is still in play right after the sixth kill; the clear text comes within 0.6 s
		// and floor 2 within 4 more seconds.
		Assert.Equal(GameState.Play, PlayManager.me.GS);
		Assert.Contains("mp_Label: STAGE CLEAR!", Run("wait 0.6", "screen"));
		string next = Run("wait 4", "screen");
		Assert.Contains("stage_Label: 2F", next);
		Assert.Contains("Clear_kill_Slime: 6", next);
		Assert.Contains("coin_Label: 52", next);
		Assert.Equal(2, PlayerData.CurrentStage);
		Assert.Equal(GameState.Ready, PlayManager.me.GS);
	}

	[Fact]
	public void A_dropped_item_is_picked_up_by_walking_to_it_and_starts_its_buff()
	{
		Floor();
		KillUntil(() => Now_Data.me.Items.Any(i => i.activeSelf));
		// Items and Buff_Checker share one index, so the item that dropped names the buff that
		// should start.
		int k = System.Array.FindIndex(Now_Data.me.Items, i => i.activeSelf);
		Assert.True(k >= 0);
		Assert.False(PlayManager.me.Buff_Checker[k]);
		Run(Click(Now_Data.me.Items[k].transform.position), "wait 3");
		Assert.False(Now_Data.me.Items[k].activeSelf);
		Assert.True(PlayManager.me.Buff_Checker[k]);
	}

	[Fact]
	public void A_boss_floor_starts_after_the_boss_intro_and_the_bosss_death_clears_it()
	{
		Floor(20, false);
		Run("wait 2.5");
		Assert.Equal(GameState.Event, PlayManager.me.GS);
		Assert.True(PlayManager.me.Boss_Panel.gameObject.activeSelf);
		Run("tap PlayManager Boss_Tip_Clear", "tap PlayManager RealStart");
		Assert.Equal(GameState.Play, PlayManager.me.GS);

		Enemy boss = Now_Data.me.Boss_Slimes.First(b => b.gameObject.activeSelf);
		for (int n = 0; boss.gameObject.activeSelf && n < 40; n++) Strike(boss, "tap Player Attack_Setting");
		Assert.False(boss.gameObject.activeSelf);
		Assert.Equal(1, PlayerData.All_Boss_Kill);
		Assert.Equal(GameState.End, PlayManager.me.GS);
		string next = Run("wait 4", "screen");
		Assert.Contains("Get_Crystal_label: +1", next);
		Assert.Contains("stage_Label: 21F", next);
		Assert.Equal(6, PlayerData.Now_Crystal);
	}

	[Fact]
	public void A_slimes_blow_takes_hp_except_under_the_invincible_items_and_zero_hp_brings_the_results()
	{
		Floor();
		Enemy e = Slime();
		// Both heroes stand on the slime; 0.4 s costs each 2.5 HP, which the label shows as 28 of
		// 30.
		Player.me.transform.position = Player_Magician.me.transform.position = e.transform.position;
		Assert.Contains("P_hp_Label: 28/30", Run("wait 0.4", "screen"));
		Assert.Equal(27.5f, Now_Data.me.Player_hp);
		Assert.Equal(27.5f, Now_Data.me.Wizard_hp);
		Player_Magician.me.transform.position = new Vector3(-4, -2.5f, 0);

		// Item 4 runs for 1.2 s and is finished before item 0 starts, so each on its own must keep
		// the HP at 27.5.
		Run("tap PlayManager ItemGet 4", "wait 1.2", "tap PlayManager Item_Finish 4", "tap PlayManager ItemGet 0", "wait 1.2");
		Assert.Equal(27.5f, Now_Data.me.Player_hp);

		Run("tap PlayManager Item_Finish 0");
		Now_Data.me.Player_hp = 2;
		Run("wait 1.2");
		Assert.Equal(0, Now_Data.me.Player_hp);
		Assert.True(PlayManager.me.panel_GameOver.activeSelf);
		Assert.Equal(GameState.End, PlayManager.me.GS);
		Assert.Null(Slime());
		Assert.Contains("label_Final_Stage: 1F", Run("wait 8", "screen"));
		Assert.Equal(GameState.End_Possible, PlayManager.me.GS);
		Assert.True(PlayManager.me.End_Button_02.activeSelf);
	}

	[Fact]
	public void Auto_play_hunts_slimes_and_taking_the_wizard_or_the_swordsman_turns_it_off_and_on()
	{
		// Owning item 9 turns auto-play on as the floor starts, and it kills within 2 s without
		// input.
		Floor(1, true, 1);
		Assert.True(Now_Data.me.Auto);
		Run("wait 2");
		Assert.True(Now_Data.me.total_Kill > 0);

		Run("tap PlayManager ChangePlayerToWizard", "wait 0.1");
		Vector3 sword = Player.me.transform.position, wizard = Player_Magician.me.transform.position;
		// An arrow key while auto-play runs gives control to the chosen hero, the wizard here, and
		// switches auto-play off.
		Run("key LeftArrow 0.5");
		Assert.False(Now_Data.me.Auto);
		Assert.Equal(1, Joystick.me.PlayerNumber);
		Assert.True(Player_Magician.me.transform.position.x < wizard.x - 1);
		Assert.Equal(sword, Player.me.transform.position);

		int kills = Now_Data.me.total_Kill;
		Run("tap PlayManager ChangePlayerToSwordman", "wait 2");
		Assert.True(Now_Data.me.Auto);
		Assert.Equal(0, Joystick.me.PlayerNumber);
		Assert.True(Now_Data.me.total_Kill > kills);

		// Tapping AutoPlay while it runs switches it off, and the arrow then moves the swordsman.
		Run("tap PlayManager AutoPlay", "wait 0.1");
		sword = Player.me.transform.position;
		Run("key RightArrow 0.5");
		Assert.False(Now_Data.me.Auto);
		Assert.True(Player.me.transform.position.x > sword.x + 1);
	}

	[Fact]
	public void Arrow_keys_a_click_on_the_ground_and_the_stick_move_and_turn_the_chosen_hero()
	{
		Floor();
		Run("key LeftArrow 0.5");
		Assert.Equal(-2.45f, Player.me.transform.position.x, 2);
		Assert.Equal(CH_Direction.Left, Player.me.direction);
		Assert.Equal(-2, Player.me.animator.transform.localScale.x);
		Run("key UpArrow 0.5");
		Assert.Equal(0.72f, Player.me.transform.position.y, 2);

		Run(Click(new Vector3(2, -1, 0)));
		Assert.Equal(CH_Direction.Right, Player.me.direction);
		Assert.True(Player.me.animator.GetBool("Move"));
		Run("wait 2");
		// Vector3 equality in the stub allows 1e-5 of difference, so this checks the arrival point
		// closely rather than exactly.
		Assert.Equal(new Vector3(2, -1, -0.5f), Player.me.transform.position);
		Assert.False(Player.me.animator.GetBool("Move"));

		// The stick, started and touched to the left, moves the swordsman from x = 2 to 0.55 and
		// turns him left.
		Run("tap joystick CTRL_Start", "touch -5 0 0.5");
		Assert.Equal(0.55f, Player.me.transform.position.x, 2);
		Assert.Equal(CH_Direction.Left, Player.me.direction);
		Run("tap joystick CTRL_End");
		Assert.Equal(new Vector3(0, 0, -20), Joystick.me.stick.transform.localPosition);
		Assert.False(Player.me.animator.GetBool("Move"));

		Vector3 sword = Player.me.transform.position;
		// ChangePlayer switches between the heroes, so the arrow moves the wizard and a second tap
		// hands back to the swordsman.
		Run("tap PlayManager ChangePlayer", "key DownArrow 0.5");
		Assert.Equal(-0.72f, Player_Magician.me.transform.position.y, 2);
		Assert.Equal(sword, Player.me.transform.position);
		Run("tap PlayManager ChangePlayer");
		Assert.Equal(0, Joystick.me.PlayerNumber);

		// With item 9 not owned (Floor's auto 0), AutoPlay leaves auto-play off and shows the
		// panel asking for it.
		Run("tap PlayManager AutoPlay");
		Assert.False(Now_Data.me.Auto);
		Assert.True(PlayManager.me.AutoNeed_panel.activeSelf);
	}
}
