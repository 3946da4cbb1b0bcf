/*
 * Tests the wizard's skill buttons on floor 1: which slots are shown, mana charging while
 * standing, casting skill 3 (a fireball) and skill 0 (haste), refusals for missing mana or a
 * running skill, and how items 5 and 6 change the charge and run times. Floor saves the owned
 * items before MainPlay loads so that the scene picks them up. Expected times come from GameData
 * and Now_Data rather than from fixed numbers.
 */
using System.Globalization;
using System.Linq;
using UnityEngine;
using Xunit;

public class WizardTests : Game
{
	static PlayManager M { get { return PlayManager.me; } }
	static Now_Data D { get { return Now_Data.me; } }
	/// <summary>
	/// Buttons follow slot order, so with a played profile Buttons[0] holds skill 0 and Buttons[1]
	/// holds skill 3.
	/// </summary>
	static Skill_Button[] Buttons { get { return Player_Magician.me.skill_Buttons; } }

	/// <summary>A played profile (slots 0 and 3, the others empty) with these items owned, on
	/// floor 1 started by RealStart.</summary>
	static void Floor(params int[] items)
	{
		Played();
		foreach (int i in items) PlayerData.Item_Having[i] = 1;
		PlayerData.Save_Item();
		Engine.LoadScene("MainPlay");
		Run("wait 0.1", "tap PlayManager RealStart");
	}

	[Fact]
	public void The_standing_wizard_fills_his_slots_buttons_and_casts_a_fireball_that_kills_and_a_haste_that_ends()
	{
		Floor();
		Assert.Equal(new[] { 0, 3 }, Buttons.Where(b => b.gameObject.activeSelf).Select(b => b.Skill_Number));
		Run("wait 1");
		Assert.True(Player_Magician.me.Charging && Player_Magician.me.Charging_Particle.activeSelf);
		Assert.Contains("skill_Buttons[1]/MP_Slider: 0.3", Run("screen"));
		// Tapping at 0.3 of a charge is refused with Need_Mana.
		Assert.Contains("Need_Mana: Need_Mana", Run("tap skill_Buttons[1] OnClick", "screen"));

		Run("wait 2.1");
		Assert.True(Buttons[1].ManaEnough);
		// The nearest enemy is taken before the cast so that its death can be checked afterwards.
		Enemy e = Player.Nearest(Player_Magician.me.transform.position);
		Run("tap skill_Buttons[1] OnClick");
		Assert.True(M.Skill_Checker[3] && !Buttons[1].ManaEnough && Buttons[1].MP_Slider.sliderValue == 0);
		Assert.Contains(D.effect_Casting, g => g.activeSelf);
		Run("wait 0.6");
		Assert.Equal(EnemyState.Die, e.ES);
		Assert.True(D.get_Coin >= GameData.Slime_Gold(1));
		Assert.Contains(D.effect_FireBall_Get, g => g.activeSelf);

		Run("tap skill_Buttons[0] OnClick");
		Assert.True(D.Fast && M.Skill_Checker[0]);
		// The wait is the skill's run time plus a 0.05 s margin. InvariantCulture keeps a dot in
		// the number whatever the locale.
		Run("wait " + (D.Skill_Value_B[0] + 0.05f).ToString(CultureInfo.InvariantCulture));
		Assert.False(D.Fast || M.Skill_Checker[0]);
	}

	[Fact]
	public void Walking_stops_the_charge_a_running_skill_refuses_and_items_5_and_6_shorten_the_charge_and_the_run()
	{
		Floor(5);
		Run("tap PlayManager ChangePlayer", "click 340 360");
		float filled = Buttons[0].MP_Slider.sliderValue;
		Run("wait 0.5");
		Assert.False(Player_Magician.me.Charging || Player_Magician.me.Charging_Particle.activeSelf);
		// Walking stops the charge and holds the slider where it was.
		Assert.Equal(filled, Buttons[0].MP_Slider.sliderValue);

		Run("wait 1.5");
		Assert.True(Player_Magician.me.Charging);
		Run("wait " + (GameData.Skill_Charge_Time(0, true) + 0.05f).ToString(CultureInfo.InvariantCulture));
		// Item 5 makes the charge time of skill 0 shorter than it is without the item.
		Assert.True(Buttons[0].ManaEnough && GameData.Skill_Charge_Time(0, true) < GameData.Skill_Charge_Time(0, false));
		// Mana refills during the run: after one charge time, the button is full while skill 0 is
		// still active.
		Run("tap skill_Buttons[0] OnClick", "wait " + (GameData.Skill_Charge_Time(0, true) + 0.05f).ToString(CultureInfo.InvariantCulture));
		Assert.True(Buttons[0].ManaEnough && M.Skill_Checker[0]);
		// A tap while skill 0 runs is refused with Need_CoolTime and does not spend the mana.
		Assert.Contains("Need_CoolTime: Need_CoolTime", Run("tap skill_Buttons[0] OnClick", "screen"));
		Assert.True(Buttons[0].ManaEnough);

		Floor(6);
		Run("wait 3.1", "tap skill_Buttons[0] OnClick");
		// Item 6 cuts the run time of skill 0 to 0.7 of Skill_Value_B[0], checked to two decimals.
		Assert.Equal(D.Skill_Value_B[0] * 0.7f, M.Skill_Time[0], 2);
	}
}
