/*
 * Drives the lobby's skill panel: unlocking a skill with crystals, levelling it with gold, the
 * new-skill popup that names the next skill of a chain, and filling skill slots before a run, with
 * one test on the boss panel of floor 20. Results are read three ways: screen labels,
 * Lobby_Manager fields and the values written to PlayerPrefs.
 */
using UnityEngine;
using Xunit;

public class LobbySkillTests : Game
{
	/// <summary>
	/// Saves a played profile with the given gold, loads the lobby and opens the skill panel; the
	/// waits let the panel's opening finish before Lobby_Manager.me is returned.
	/// </summary>
	static Lobby_Manager Lobby(int gold = 1500)
	{
		Played();
		PlayerData.Now_Gold = gold;
		PlayerData.Save();
		Engine.LoadScene("Lobby");
		Run("wait 0.5", "tap Lobby_Manager Skill_Panel_Open", "wait 0.6");
		return Lobby_Manager.me;
	}

	/// <summary>
	/// The popup shows with UI_Number 9, and its image, name key and word key all come from the
	/// skill's sprite name, e.g. "Skill_006" gives "Skill_006_Name" and "Skill_006_Word".
	/// </summary>
	static void NewSkill(Lobby_Manager m, string skill)
	{
		Assert.True(m.popup_NewSkill.gameObject.activeSelf);
		Assert.Equal(9, m.UI_Number);
		Assert.Equal(skill, m.popup_NewSkill.skill_Image.spriteName);
		Assert.Equal(skill + "_Name", m.popup_NewSkill.skill_Name.key);
		Assert.Equal(skill + "_Word", m.popup_NewSkill.skill_Word.key);
	}

	[Fact]
	public void A_skill_unlocked_with_crystals_and_upgraded_with_gold_unlocks_the_next_of_its_chain()
	{
		Lobby_Manager m = Lobby(30000);
		Popup_Skill p = m.Skill_Popup[6];
		// A locked skill's icon opens its popup at level 0 with a crystal price of 5; the next
		// skill in the chain stays locked.
		string open = Run("tap skill_button[6] OnClick", "wait 0.6", "screen");
		Assert.Contains("skill_LV: LV.0", open);
		Assert.Contains("Skill_Price: 5", open);
		Assert.True(p.Unlock_Button.activeSelf && m.skill_button[6].Lock.activeSelf && m.skill_button[7].Lock.activeSelf);
		Assert.False(m.popup_NewSkill.gameObject.activeSelf);

		// Unlocking spends all 5 starting crystals, 5 − 5 = 0, sets level 1 and shows the first
		// gold price, 100.
		string unlocked = Run("tap Unlock_Button OnClick", "screen");
		Assert.Contains("label_Noe_Crystal: 0", unlocked);
		Assert.Contains("skill_LV: LV.1", unlocked);
		Assert.Contains("Skill_Price: 100", unlocked);
		Assert.False(p.Unlock_Button.activeSelf || m.skill_button[6].Lock.activeSelf);
		NewSkill(m, "Skill_006");
		Assert.Equal(0, PlayerPrefs.GetInt("Now_Crystal"));
		Assert.Equal(1, PlayerPrefs.GetInt("Wizard_Skill_LV_6"));

		Run("key Escape");
		Assert.False(m.popup_NewSkill.gameObject.activeSelf);
		// Nine more taps take the skill from level 1 to 10; the nine payments total 28,500,
		// leaving 30,000 − 28,500 = 1,500.
		for (int i = 0; i < 9; i++) Run("tap skill_button[6] OnClick", "wait 0.2");
		string upgraded = Run("screen");
		Assert.Contains("skill_LV: LV.10", upgraded);
		Assert.Contains("Skill_Price: 10,000", upgraded);
		Assert.Contains("label_Now_Gold: 1,500", upgraded); // 30,000 - 100 * (1 + 4 + ... + 81)
		NewSkill(m, "Skill_007");
		// Reaching level 10 of skill 6 opens skill 7 at level 1 without spending crystals.
		Assert.False(m.skill_button[7].Lock.activeSelf);
		Assert.Equal(10, PlayerPrefs.GetInt("Wizard_Skill_LV_6"));
		Assert.Equal(1, PlayerPrefs.GetInt("Wizard_Skill_LV_7"));
	}

	[Fact]
	public void Too_few_crystals_open_the_no_crystal_popup_and_a_second_icon_tap_closes_the_locked_skill()
	{
		Lobby_Manager m = Lobby();
		string s = Run("tap skill_button[1] OnClick", "wait 0.6", "tap Unlock_Button OnClick", "screen"); // 6 needed, 5 owned
		Assert.True(m.popup_NO_Crystal.activeSelf);
		// UI_Number 8 marks the no-crystal popup; nothing is spent and the level stays 0.
		Assert.Equal(8, m.UI_Number);
		Assert.Contains("label_Noe_Crystal: 5", s);
		Assert.Contains("skill_LV: LV.0", s);
		Assert.Equal(0, PlayerData.Skill_LV[1, 1]);
		Assert.False(m.popup_NewSkill.gameObject.activeSelf);

		// Escape closes the no-crystal popup, and a second tap on the same icon closes its skill
		// popup.
		Run("key Escape", "tap skill_button[1] OnClick", "wait 0.6");
		Assert.False(m.popup_NO_Crystal.activeSelf || m.Skill_Popup[1].gameObject.activeSelf);
	}

	[Fact]
	public void A_slots_skill_chosen_by_taps_or_the_back_key_is_kept_after_the_lobby_reloads()
	{
		Lobby_Manager m = Lobby();
		// Ready_To_Go opens the slot row after the 1 s wait; slot 2's button then opens the
		// chooser with UI_Number 14.
		Run("tap Lobby_Manager Ready_To_Go", "wait 1", "tap skill_select_button[2] OnClick");
		Assert.True(m.Skill_select_Popup.activeSelf);
		Assert.Equal(14, m.UI_Number);
		Run("tap select_Skill[1] OnClick"); // locked: nothing chosen
		Assert.True(m.Skill_select_Popup.activeSelf);
		// 999 marks an empty slot, so a tap on a locked skill leaves it unchanged.
		Assert.Equal(999, PlayerData.Selected_Skill[2]);
		Run("tap select_Skill[3] OnClick");
		// Choosing skill 3 closes the chooser, hides the slot's Empty mark, returns UI_Number to
		// 10 and saves Selected_Skill_2 as 3.
		Assert.False(m.Skill_select_Popup.activeSelf || m.skill_select_button[2].Empty.activeSelf);
		Assert.Equal(10, m.UI_Number);
		Assert.Equal("Skill_003", m.skill_select_button[2].skill_Image.spriteName);
		Assert.Equal(3, PlayerPrefs.GetInt("Selected_Skill_2"));

		Run("tap skill_select_button[3] OnClick");
		m.select_skill_number = 0; // the choice pending in the popup, committed by the back key
		Run("key Escape");
		Assert.False(m.Skill_select_Popup.activeSelf);
		Assert.Equal(10, m.UI_Number);
		Assert.Equal(0, PlayerPrefs.GetInt("Selected_Skill_3"));

		Engine.LoadScene("Lobby");
		Run("wait 0.5", "tap Lobby_Manager Ready_To_Go", "wait 1");
		// The reloaded lobby reads the slots back from prefs, holding skill 3 in slot 2 and skill
		// 0 in slot 3 as set above.
		Assert.Equal(new[] { 0, 3, 3, 0 }, PlayerData.Selected_Skill);
		Assert.Equal("Skill_003", Lobby_Manager.me.skill_select_button[2].skill_Image.spriteName);
		// Skill 0 shows its own image, Skill_000, and is not treated as an empty slot.
		Assert.Equal("Skill_000", Lobby_Manager.me.skill_select_button[3].skill_Image.spriteName);
	}

	[Fact]
	public void A_boss_floor_fills_the_boss_panel_and_its_tip_readies_the_floor()
	{
		Played();
		PlayerData.CurrentStage = 20;
		Engine.LoadScene("MainPlay");
		PlayManager m = PlayManager.me;
		// Two and a half seconds let the floor's opening run before the boss panel is checked;
		// floor 20 shows boss 2.
		Run("wait 2.5");
		Assert.Equal(2, Now_Data.me.boss_Number);
		Assert.True(m.Boss_Panel.gameObject.activeSelf);
		Assert.Equal("Boss_002", m.Boss_Panel.boss_Image.spriteName);
		Assert.Equal("Boss_002_Name", m.Boss_Panel.boss_Name.key);
		Assert.Equal("Boss_002_Word", m.Boss_Panel.boss_Word.key);
		// Boss_Tip_Clear closes the panel and RealStart moves the floor into Play.
		Run("tap PlayManager Boss_Tip_Clear", "tap PlayManager RealStart");
		Assert.False(m.Boss_Panel.gameObject.activeSelf);
		Assert.Equal(GameState.Play, m.GS);
	}
}
