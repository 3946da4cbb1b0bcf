/*
 * Checks GameData's hero and floor formulas as plain numbers, then loads MainPlay on chosen floors
 * to see what PlayManager and Now_Data build from them. Game's constructor gives each test a fresh
 * engine, scene list and prefs file, so floors and saved data never leak between tests.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class GameDataTests : Game
{
	[Fact]
	public void Heroes_start_at_the_defaults_rise_a_level_at_a_time_and_stay_payable_at_the_caps()
	{
		// At level 1 both heroes start with 30 HP and 30 power.
		Assert.Equal(new[] { 30, 30, 30, 30 }, new[] { GameData.Swordman_HP(1), GameData.Wizard_HP(1), GameData.Swordman_Power(1), GameData.Wizard_Power(1) });
		Assert.Equal(0.5f, GameData.Wizard_Critic(1));
		Assert.Equal(new[] { 3f, 3f }, GameData.Move_Speed);
		// Each level is compared with the next at 1, 98 and 998, so growth is checked at the
		// start, just below the 99 cap and just below the 999 cap.
		foreach (int lv in new[] { 1, 98, 998 })
		{
			Assert.True(GameData.Swordman_HP(lv + 1) > GameData.Swordman_HP(lv) && GameData.Wizard_Power(lv + 1) > GameData.Wizard_Power(lv));
			Assert.True(GameData.Wizard_Critic(lv + 1) > GameData.Wizard_Critic(lv));
			Assert.True(GameData.Swordman_HP_Price(lv + 1) > GameData.Swordman_HP_Price(lv) && GameData.Wizard_Critic_Price(lv + 1) > GameData.Wizard_Critic_Price(lv));
		}
		// The swordsman's critic is a percentage capped at level 99; the last price before 999 is paid with one borrow of 100,000,000.
		Assert.True(GameData.Swordman_Critic(1) < GameData.Swordman_Critic(2) && GameData.Swordman_Critic(99) <= 100);
		Assert.InRange(GameData.Swordman_Power_Price(998), 1, 100000000);
		Assert.InRange(GameData.Wizard_HP_Price(998), 1, 100000000);
	}

	[Fact]
	public void Floor_values_at_floors_1_10_100_and_999()
	{
		int[] f = { 1, 10, 100, 999 };
		// Select applies each formula to floors 1, 10, 100 and 999 in that order, so each expected
		// array lines up with the floor list.
		Assert.Equal(new[] { 40f, 60f, 60f, 40f }, f.Select(GameData.Stage_Limit_time));
		// Regen time is rounded to two places so a float such as 2.2 compares exactly.
		Assert.Equal(new[] { 4f, 4f, 4f, 2.2f }, f.Select(s => (float)System.Math.Round(GameData.Stage_Regentime(s), 2)));
		Assert.Equal(new[] { 3f, 3f, 6f, 11f }, f.Select(GameData.Stage_need_MP));
		// Bonus gold is ten times the floor in all four cases, e.g. floor 999 gives 9990.
		Assert.Equal(new[] { 10, 100, 1000, 9990 }, f.Select(GameData.Stage_BonusGold));
		Assert.Equal(new[] { 7, 7, 7, 9 }, f.Select(GameData.Change_SlimeNumber));
		Assert.Equal(new[] { 25f, 70f, 520f, 5015f }, f.Select(GameData.Slime_HP));
		Assert.True(GameData.Boss_HP(10) > GameData.Slime_HP(10) && GameData.Slime_Power(999) > GameData.Slime_Power(1) && GameData.Slime_Gold(1) > 0);
		// Floor 9999 lies past the last floor; its regen time stays between 2 and 4 and its slime
		// number stays 9.
		Assert.InRange(GameData.Stage_Regentime(9999), 2f, 4f);
		Assert.Equal(9, GameData.Change_SlimeNumber(9999));
	}

	[Fact]
	public void Loading_an_event_floor_finds_its_EventStage_row_and_opens_its_panel()
	{
		// Played saves FirstPlay as 1, so the scene loads as it does for a returning player.
		Played();
		// Floor 3: row 0, before the fight. Floor 5: row 1, after only. Floor 10: row 2, before and after, ahead of its boss.
		foreach ((int floor, bool before, bool after, int row) in new[] { (3, true, false, 0), (5, false, true, 1), (10, true, true, 2) })
		{
			PlayerData.CurrentStage = floor;
			Engine.LoadScene("MainPlay");
			// A short wait runs the scene's first frames, after which PlayManager.me holds the
			// floor's event fields.
			Run("wait 0.1");
			PlayManager m = PlayManager.me;
			Assert.Equal((before, after, row), (m.EventStage, m.EventStage_After, m.EventNumber));
			// The panel is looked up by its row index and exists only on floors with an event
			// before the fight.
			Assert.Equal(before, Engine.Find("Event_Panel[" + row + "]") != null);
			Assert.Equal(before ? GameState.Event : GameState.Ready, m.GS);
		}
	}

	[Fact]
	public void Each_floors_slimes_bring_its_mp_target_at_level_one()
	{
		Played();
		foreach (int floor in new[] { 1, 9, 10, 100, 219, 220, 999, 9999 })
		{
			PlayerData.CurrentStage = floor;
			Engine.LoadScene("MainPlay");
			Run("wait 0.1");
			// At level 1 the cure value equals Wizard_Critic(1), 0.5.
			Assert.Equal(0.5f, Now_Data.me.Wizard_mp_Cure_Value);
			// The upper bound is the floor's max_Slime times 0.5, so a floor with 8 slimes would
			// allow at most 4 mp; floors 219, 220 and 9999 test the edges around ground and floor
			// limits.
			Assert.InRange(Now_Data.me.Target_mp, 1f, PlayManager.me.Stages[floor].max_Slime * GameData.Wizard_Critic(1));
		}
	}
}
