/*
 * Plays the MainPlay, Title, Prolouge and Final_Ending scenes on the engine's clock: floor
 * start-up with owned items, slime refills and time-out, buffs and potions, clearing a floor,
 * pause, game-over rewards, event B and ads, the title demos and the floor 999 ending. The
 * constructor makes every test a returning player, Floor saves owned items before loading so the
 * run consumes them, and waits move game time forward before screen labels, fields and prefs are
 * checked.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class PlayTests : Game
{
	public PlayTests() { Played(); }
	static PlayManager M { get { return PlayManager.me; } }
	static Now_Data D { get { return Now_Data.me; } }

	/// <summary>Saved owned items, then the floor loaded as a run starts it.</summary>
	static void Floor(int stage, params int[] items)
	{
		foreach (int i in items) PlayerData.Item_Having[i] = 1;
		// Save_Item writes the items to prefs, which the loaded floor reads.
		PlayerData.Save_Item();
		PlayerData.CurrentStage = stage;
		Engine.LoadScene("MainPlay");
	}

	[Fact]
	public void A_floor_opens_with_the_saved_stats_and_consumes_the_owned_items()
	{
		PlayerData.character_Data[0].HP_Lv = 5;
		PlayerData.Save_Status();
		Floor(12, 0, 2, 8);
		string s = Run("wait 0.5", "tap PlayManager RealStart", "wait 0.1", "screen");
		Assert.Contains("stage_Label: 12F", s);
		// One tenth of a second into play on floor 12 the timer reads 49.9, 50 − 0.1.
		Assert.Contains("time_Label: 49.9", s);
		// HP level 5, saved before loading, shows as 70/70.
		Assert.Contains("P_hp_Label: 70/70", s);
		// Items 0, 2 and 8 start the run with 3 potions and auto play on; every owned item is
		// spent, and the play count rises to 1.
		Assert.Equal(3, D.HealingPotion_count);
		Assert.All(M.Potion_image, p => Assert.True(p.activeSelf));
		Assert.All(PlayerData.Item_Having, n => Assert.Equal(0, n));
		Assert.True(D.Auto && D.Comedown && !M.AutoPlayNoButton.activeSelf);
		Assert.Equal(1, PlayerData.All_Play_Count);
	}

	[Fact]
	public void Slimes_killed_make_room_for_more_and_time_running_out_warns_then_turns_them_crazy_and_spawns_crazy_ones()
	{
		Floor(1);
		Run("wait 0.5", "tap PlayManager RealStart", "wait 12");
		Ground g = M.Stages[1];
		// After 12 s floor 1 holds 8 slimes; killing two drops the count to 6, and 3 s later it is
		// back to 8.
		Assert.Equal(8, g.slime_count);
		foreach (Enemy e in D.Slimes.Where(e => e.gameObject.activeSelf).Take(2).ToList()) e.Die();
		Assert.Equal(6, g.slime_count);
		Run("wait 3");
		Assert.Equal(8, D.Slimes.Count(e => e.gameObject.activeSelf));
		// Setting PlayTime to 5.5 and waiting 0.6 s leaves 4.90 and shows the time warning.
		M.PlayTime = 5.5f;
		Run("wait 0.6");
		Assert.True(M.Need_Time.activeSelf);
		Assert.Equal("4.90", M.time_Label.text);
		Run("wait 5");
		// Once time runs out the label reads Danger, the time-over panel shows, the warning hides
		// and the ground turns crazy.
		Assert.Equal("Danger", M.time_Label.text);
		Assert.True(M.TimeOver && M.TimeOver_Panel.activeSelf && !M.Need_Time.activeSelf && g.CrazyWorking);
		Run("wait 3");
		foreach (Enemy e in D.Slimes.Where(e => e.gameObject.activeSelf).Take(3).ToList()) e.Die();
		Run("wait 2");
		Enemy[] live = D.Slimes.Where(e => e.gameObject.activeSelf).ToArray();
		Assert.Equal(8, live.Length);
		// Slimes killed after time-out come back as 8 crazy slimes, all of number 7.
		Assert.All(live, e => Assert.True(e.Crazy && e.Slime_Number == 7));
	}

	[Fact]
	public void Picked_up_buffs_end_after_10_s_and_picked_up_potions_heal_when_drunk()
	{
		Floor(1, 3);
		Run("wait 0.5", "tap PlayManager Potion_Using", "wait 0.1");
		// Before RealStart, Potion_Using only shows the need-potion notice.
		Assert.True(M.Need_Potion.activeSelf);
		Run("tap PlayManager RealStart");
		foreach (int k in new[] { 2, 5 })
		{
			// Item objects are moved onto the player and switched on so the next frame picks them
			// up.
			D.Items[k].transform.position = Player.me.transform.position;
			D.Items[k].SetActive(true);
		}
		Run("wait 0.1");
		Assert.True(D.Attack_Double && D.Fast && Player.me.Bless_EF.activeSelf && M.Item_Get_Effect[5].activeSelf);
		Run("wait 9.8");
		// At 9.9 s both buffs are still on; 0.2 s later, past 10 s, they end and the end effect
		// shows.
		Assert.True(D.Attack_Double && D.Fast);
		Run("wait 0.2");
		Assert.False(D.Attack_Double || D.Fast || Player.me.Bless_EF.activeSelf);
		Assert.True(M.Item_Fin_Effect[5].activeSelf);

		foreach (int k in new[] { 3, 6 })
		{
			D.Items[k].transform.position = Player.me.transform.position;
			D.Items[k].SetActive(true);
		}
		Run("wait 0.1");
		// Picking up items 3 and 6 gives 2 potions.
		Assert.Equal(2, D.HealingPotion_count);
		D.Player_hp = 10;
		D.Wizard_hp = 29;
		Run("tap PlayManager Potion_Using", "wait 0.1");
		Assert.Equal(1, D.HealingPotion_count);
		Assert.Equal(new[] { true, false, false }, M.Potion_image.Select(p => p.activeSelf));
		// One potion raises 10 HP to 14.5, while the wizard's 29 stops at 30, the level-1 maximum.
		Assert.Equal(14.5f, D.Player_hp);
		Assert.Equal(30f, D.Wizard_hp);
	}

	[Fact]
	public void A_cleared_floor_moves_to_the_next_one_and_saves_the_best_floor()
	{
		Floor(4, 8);
		Run("wait 0.5", "tap PlayManager RealStart");
		Ground top = M.Stages[3];
		// Waits one second at a time, for up to 60, until the floor leaves 4.
		for (int i = 0; i < 60 && D.stage_LV == 4; i++) Run("wait 1");
		string s = Run("screen");
		Assert.Contains("stage_Label: 5F", s);
		Assert.Contains("mp_Label: 0/3", s);
		Assert.True(M.panel_Clear.activeSelf);
		// The clear bonus is floor 4's 40 gold plus one per slime killed.
		Assert.Equal("+" + (40 + int.Parse(M.Clear_kill_Slime.text)), M.Clear_Bonus_Gold.text);
		// The ground of floor 3 is reused as floor 7.
		Assert.Same(top, M.Stages[7]);
		Assert.Equal(7, top.stage_Lv);
		Assert.Equal(5, PlayerData.CurrentStage);
		// Clearing saves floor 5 as both the current and the best floor, and the state returns to
		// Ready.
		Assert.Equal(5, PlayerPrefs.GetInt("Best_Stage"));
		Assert.Equal(GameState.Ready, M.GS);
	}

	[Fact]
	public void Pause_the_back_key_the_auto_panel_and_the_app_pause_then_leaving_for_the_lobby()
	{
		Floor(1);
		Run("wait 0.5", "tap PlayManager RealStart", "wait 1", "key Escape");
		// The back key pauses the floor, stopping time; a second press resumes.
		Assert.True(M.GS == GameState.Pause && Time.timeScale == 0 && M.panel_Pause.activeSelf);
		Run("wait 1", "key Escape");
		Assert.True(M.GS == GameState.Play && Time.timeScale == 1 && !M.panel_Pause.activeSelf);
		Run("tap PlayManager AutoPlay");
		// AutoPlay without auto owned opens the auto panel and pauses; the back key or
		// AutoNeed_Close resumes.
		Assert.True(M.GS == GameState.Pause && Time.timeScale == 0 && M.AutoNeed_panel.activeSelf);
		Run("key Escape");
		Assert.True(M.GS == GameState.Play && !M.AutoNeed_panel.activeSelf);
		Run("tap PlayManager AutoPlay", "tap PlayManager AutoNeed_Close");
		Assert.True(M.GS == GameState.Play && Time.timeScale == 1 && !M.AutoNeed_panel.activeSelf);
		// While Logining is set an app pause leaves play running; cleared, it pauses the floor.
		M.Logining = true;
		M.gameObject.SendMessage("OnApplicationPause", true);
		Assert.Equal(GameState.Play, M.GS);
		M.Logining = false;
		M.gameObject.SendMessage("OnApplicationPause", true);
		Assert.True(M.GS == GameState.Pause && M.panel_Pause.activeSelf);

		D.get_Coin = 300;
		Run("tap PlayManager GoToVill", "wait 1.4");
		Assert.Equal("MainPlay", Engine.SceneName);
		// After 1.4 s MainPlay is still shown with the black screen; 0.2 s later the lobby has
		// 1,500 + 300 = 1,800 gold saved.
		Assert.True(Time.timeScale == 1 && M.black_Screen.activeSelf);
		Assert.Contains("label_Now_Gold: 1,800", Run("wait 0.2", "screen"));
		Assert.Equal(1800, PlayerPrefs.GetInt("Now_Gold"));
	}

	[Fact]
	public void Game_over_tallies_the_run_banks_the_gold_and_offers_the_ad_then_share_rank_and_replay()
	{
		PlayerData.GoldBonus1F = true;
		Floor(12);
		Run("wait 0.5", "tap PlayManager RealStart", "wait 1");
		D.get_Coin = 1000;
		D.total_Kill = 30;
		Run("tap PlayManager GameOver", "wait 0.1");
		Assert.True(M.GS == GameState.End && M.panel_GameOver.activeSelf);
		// Replay tapped during End starts no run; after 8 s the score is reported, an ad posted
		// and the state is End_Possible.
		string c = Said("tap PlayManager Replay", "wait 8");
		Assert.Contains("UM_GameService: ReportScore 12", c);
		Assert.Contains("UM_Ad: Post_AD", c);
		string s = Run("screen");
		Assert.Contains("label_Final_Stage: 12F", s);
		// 999 − 12 leaves 987 floors.
		Assert.Contains("label_Remain_Stage: 987F!!!", s);
		Assert.Contains("label_final_Gold: 1,100", s);
		Assert.Contains("label_BonusGold: 580", s);
		Assert.Contains("label_Hunting_Score: 30", s);
		Assert.True(M.Best_Stage.activeSelf && M.Best_Gold.activeSelf && M.Best_Kill.activeSelf && M.Bonus_1F.activeSelf);
		Assert.True(M.End_Button_01.activeSelf && M.End_Button_02.activeSelf && M.Rank_BTN.activeSelf && !M.panel_Event_B.activeSelf);
		Assert.Equal(GameState.End_Possible, M.GS);
		// Game over banks the run's gold, 1,500 + 1,100 = 2,600, saves the three bests and clears
		// the first-floor bonus flag.
		Assert.Equal(new[] { 12, 1100, 30, 2600, 0 }, new[] { PlayerPrefs.GetInt("Best_Stage"), PlayerPrefs.GetInt("Best_Gold"),
			PlayerPrefs.GetInt("Best_Kill"), PlayerPrefs.GetInt("Now_Gold"), PlayerData.GoldBonus1F ? 1 : 0 });

		Assert.Contains("UM_GameService: Show_Board", Said("tap PlayManager Rank_Check", "wait 0.6"));
		Assert.Contains("UM_Social: ScreenshotToFacebook", Said("tap PlayManager Share_to_Facebook", "wait 1.6"));
		// Sharing pays the 580 bonus: 2,600 + 580 = 3,180 saved, the final label becomes 1,100 +
		// 580 = 1,680 and the bonus label 0.
		Assert.Equal(3180, PlayerPrefs.GetInt("Now_Gold"));
		Assert.Equal("0", M.label_BonusGold.text);
		Assert.Equal("1,680", M.label_final_Gold.text);
		// Replay blacks the screen for 1.4 s, then reloads floor 12 in Ready.
		Run("tap PlayManager Replay", "wait 1.4");
		Assert.True(M.black_Screen.activeSelf);
		Assert.Contains("stage_Label: 12F", Run("wait 0.2", "screen"));
		Assert.Equal(GameState.Ready, M.GS);
	}

	[Fact]
	public void Every_eighth_run_asks_for_event_B_and_an_ad_pays_the_bonus_then_leaving_banks_nothing_more()
	{
		PlayerData.All_Play_Count = 6;
		PlayerData.Save();
		Floor(2);
		Run("wait 0.5", "tap PlayManager RealStart");
		D.get_Coin = 200;
		// With a saved play count of 6 the game over shows event B and posts no ad.
		string c = Said("tap PlayManager GameOver", "wait 8");
		Assert.DoesNotContain("Post_AD", c);
		Assert.True(M.panel_Event_B.activeSelf);
		Run("tap PlayManager GoToEvent_B");
		Assert.False(M.panel_Event_B.activeSelf);
		Assert.Equal(1, PlayerPrefs.GetInt("Event_B"));
		Run("tap PlayManager Cancel_Event_B");
		Assert.Equal(0, PlayerPrefs.GetInt("Event_B"));

		// Game over banked 1,500 + 200 = 1,700.
		Assert.Equal(1700, PlayerData.Now_Gold);
		UnityEngine.Advertisements.Advertisement.initialized = false;
		// Without an initialized ad service, Get_BonusCoin shows no ad and the state stays
		// End_Possible.
		Assert.DoesNotContain("Advertisement: Show", Said("tap PlayManager Get_BonusCoin", "wait 1"));
		Assert.Equal(GameState.End_Possible, M.GS);
		UnityEngine.Advertisements.Advertisement.initialized = true;
		Assert.Contains("Advertisement: Show", Said("tap PlayManager Get_BonusCoin", "wait 1"));
		Assert.Equal(GameState.End_Possible, M.GS);
		Assert.Equal("0", M.label_BonusGold.text);
		Assert.Equal("300", M.label_final_Gold.text);
		// The ad pays 100: gold rises to 1,800, the final label to 300 and the bonus label to 0.
		Assert.Equal(1800, PlayerData.Now_Gold);
		Assert.Contains("OpenURL https://game.nanoo.so/dungeon999f", Said("tap PlayManager Go_To_Community"));

		Run("tap PlayManager GoToVill", "wait 1.6");
		// Leaving for the lobby adds nothing more to the banked 1,800.
		Assert.Contains("label_Now_Gold: 1,800", Run("screen"));

		Engine.LoadScene("Title");
		// On the title, GoToP reaches the prologue and GoToLobby the lobby, each after 1.6 s.
		Run("wait 0.1", "tap PlayManager GoToP", "wait 1.6");
		Assert.Equal("Prolouge", Engine.SceneName);
		Run("tap PlayManager GoToLobby", "wait 1.6");
		Assert.Equal("Lobby", Engine.SceneName);
	}

	[Fact]
	public void The_title_and_prologue_demos_move_floor_after_floor_without_hunting_and_the_back_key_opens_the_exit_panel()
	{
		PlayerData.Item_Having[9] = 1;
		PlayerData.Save_Item();
		Engine.LoadScene("Title");
		Run("wait 0.4");
		// The title demo starts at floor 204 and reaches 206 a second in.
		Assert.Equal(204, D.stage_LV);
		Run("wait 0.6");
		Assert.Equal(206, D.stage_LV);
		Run("wait 2.5");
		Assert.False(M.First_Screen.activeSelf);
		Assert.Contains(D.Slimes, e => e.gameObject.activeSelf);
		// After 3.5 s the first screen hides and the demo plays on auto with slimes alive, while
		// the player follows none.
		Assert.True(D.Auto && M.GS == GameState.Play && Player.me.Follow_Target_Slime == null);
		Run("wait 4");
		// By 7.5 s the demo is back at 204, and 8 s later past 206.
		Assert.Equal(204, D.stage_LV);
		Run("wait 8");
		Assert.True(D.stage_LV > 206);
		int at = D.stage_LV;
		Run("key Escape");
		Assert.True(M.Exit_Panel.activeSelf && Time.timeScale == 0);
		Run("wait 2");
		// With the exit panel open time is stopped, so the floor does not move.
		Assert.Equal(at, D.stage_LV);
		Run("key Escape");
		Assert.True(!M.Exit_Panel.activeSelf && Time.timeScale == 1);
		Run("key Escape", "tap PlayManager Exit", "wait 1.4");
		Assert.False(Engine.QuitRequested);
		Run("wait 0.2");
		// The quit request comes between 1.4 and 1.6 s after Exit.
		Assert.True(Engine.QuitRequested);

		Engine.Reset();
		Engine.LoadScene("Prolouge");
		// The prologue demo reaches floor 204 at 22.5 s and 206 a second later.
		Run("wait 22.5");
		Assert.Equal(204, D.stage_LV);
		Run("wait 1");
		Assert.Equal(206, D.stage_LV);
	}

	[Fact]
	public void Clearing_floor_999_plays_the_last_clear_saves_the_ending_and_loads_the_ending_demo_and_after_it_999_goes_on()
	{
		Clear_999();
		Assert.Equal(GameState.End, M.GS);
		// After 4.5 s the last-clear panel shows.
		Run("wait 4.5");
		Assert.True(M.panel_LastClear.activeSelf);
		Run("wait 6.5");
		string s = Run("screen");
		Assert.Contains("Last_Playtime_Label: 1", s);
		Assert.Contains("Last_Coin_Label: 500", s);
		// Eleven seconds in the panel shows 1 for play time and 500 coins, and the ending is saved
		// with current and best floor at 1001.
		Assert.Equal(new[] { 1, 1001, 1001 }, new[] { PlayerPrefs.GetInt("Endding"), PlayerData.CurrentStage, PlayerData.Best_Stage });
		Run("wait 2.2");
		Assert.Equal("Final_Ending", Engine.SceneName);
		// Two more seconds load the ending demo at floor 294, which moves down to 288 3 s later.
		Assert.Equal(294, D.stage_LV);
		Run("wait 3");
		Assert.Equal(288, D.stage_LV);
		PlayerData.Load();
		Assert.Equal(1001, PlayerPrefs.GetInt("Best_Stage"));

		Clear_999();
		// With the ending already saved, a second clear of 999 goes on to 1,000F and shows no
		// last-clear panel.
		Assert.Contains("stage_Label: 1,000F", Run("wait 4.5", "screen"));
		Assert.False(M.panel_LastClear.activeSelf);
	}

	/// <summary>Floor 999, its story seen: its two crazy players fall.</summary>
	static void Clear_999()
	{
		// Marking event 9 finished and saving it makes floor 999 open with only its boss tip.
		PlayerData.Event_Fin[9] = 1;
		PlayerData.Save_Fight();
		Floor(999);
		// The 1.2 s wait shows the boss tip, which is cleared before the floor starts.
		Run("wait 1.2", "tap PlayManager Boss_Tip_Clear", "tap PlayManager RealStart");
		// Each crazy player is hit for its full HP.
		M.Crazy_Player_A.Hit(M.Crazy_Player_A.HP);
		M.Crazy_Player_B.Hit(M.Crazy_Player_B.HP);
	}
}
