/*
 * Checks how PlayerData is reset on start and restored from PlayerPrefs. The first test loads the
 * Lobby on a fresh profile and checks the free and the paid starting values. The second test saves
 * each data group through its own Save method, imitates a restart, and checks that every value
 * comes back. Both tests load scenes with Engine.LoadScene and read label text from Run(...,
 * "screen").
 */
using UnityEngine;
using Xunit;

public class SavedDataTests : Game
{
	[Fact]
	public void A_first_start_is_free_and_a_player_who_bought_before_starts_paid()
	{
		// Item 2 is owned beforehand so that the reset check below can show it cleared back to 0.
		PlayerData.Item_Having[2] = 1;
		Engine.LoadScene("Lobby");
		string s = Run("wait 0.1", "screen");
		Assert.Contains("label_Now_Gold: 1,500", s);
		Assert.Contains("label_Noe_Crystal: 5", s);
		Assert.Equal(("Free", 1, 0, 0), (PlayerData.G_Name, PlayerData.AD, PlayerData.Event_B, PlayerData.Item_Having[2]));
		// Only the first two slots hold skills, 0 and 3. These match the two active buttons that
		// WizardTests expects.
		Assert.Equal(new[] { 0, 3, 999, 999 }, PlayerData.Selected_Skill);
		Assert.Equal("Free", PlayerPrefs.GetString("G_Name"));

		// FirstPlay stays 0, so the next start resets again; a purchase count held in memory makes it paid.
		PlayerData.InApp_count = 2;
		Engine.LoadScene("Lobby");
		// Having a purchase count raises the starting gold from 1,500 to 2,500 and takes the 5
		// crystals down to 0.
		Assert.Contains("label_Now_Gold: 2,500", Run("wait 0.1", "screen"));
		Assert.Equal(("Paid", 0, 0, 1), (PlayerData.G_Name, PlayerData.AD, PlayerData.Now_Crystal, PlayerData.Event_B));
		Assert.Equal((2, "Paid", 1), (PlayerPrefs.GetInt("InApp_count"), PlayerPrefs.GetString("G_Name"), PlayerPrefs.GetInt("Event_B")));
	}

	[Fact]
	public void Every_save_group_comes_back_after_a_restart()
	{
		// A played profile keeps the Lobby load below from resetting the values this test saves.
		Played();
		// An empty G_Name is saved to check that an empty string survives the round trip.
		PlayerData.Now_Gold = 12345; PlayerData.Now_Gold_UK = 2; PlayerData.G_Name = ""; PlayerData.Review_Count = 4; PlayerData.Event_C = 2; PlayerData.InApp_count = 3;
		PlayerData.Save();
		PlayerData.Best_Stage = 77; PlayerData.All_DMG = 1.5f; PlayerData.All_Kill = 9; PlayerData.Event_Fin[100] = 1;
		PlayerData.Save_Fight();
		PlayerData.Item_Having[4] = 1; PlayerData.Item_Buy_count[4] = 6;
		PlayerData.Save_Item();
		PlayerData.Selected_Skill[2] = 6; PlayerData.Skill_LV[1, 6] = 7;
		PlayerData.Save_Skill();
		PlayerData.BGM = 1; PlayerData.GameSpeed = 2f; PlayerData.Laguage_Number = 1;
		PlayerData.Save_Option();
		PlayerData.character_Data[1].Power_Lv = 9; PlayerData.character_Data[0].Die = 1;
		PlayerData.Save_Status();

		// A new run of the program: memory forgotten, statics back to other values.
		PlayerPrefs.Reload();
		Engine.Reset();
		// Each checked value is overwritten first, so a passing assertion can only come from the
		// stored data.
		PlayerData.Now_Gold = 0; PlayerData.Best_Stage = 0; PlayerData.Item_Having[4] = 0; PlayerData.Selected_Skill[2] = 0;
		PlayerData.Skill_LV[1, 6] = 0; PlayerData.GameSpeed = 1; PlayerData.character_Data[1].Power_Lv = 1; PlayerData.InApp_count = 0;
		Engine.LoadScene("Lobby");
		string s = Run("wait 0.1", "screen");
		// Now_Gold_UK 2 is shown ahead of Now_Gold 12345 as 200012345, with no thousands commas,
		// unlike the 1,500 on a first start.
		Assert.Contains("label_Now_Gold: 200012345", s);
		Assert.Contains("Floor_Label: 77F", s);
		Assert.Contains("label_Power_LV[1]: LV.9", s);
		Assert.Equal(("", 4, 2, 3), (PlayerData.G_Name, PlayerData.Review_Count, PlayerData.Event_C, PlayerData.InApp_count));
		Assert.Equal((1.5f, 9, 1), (PlayerData.All_DMG, PlayerData.All_Kill, PlayerData.Event_Fin[100]));
		Assert.Equal((1, 6, 6, 7), (PlayerData.Item_Having[4], PlayerData.Item_Buy_count[4], PlayerData.Selected_Skill[2], PlayerData.Skill_LV[1, 6]));
		Assert.Equal((1, 2f, 1, 1), (PlayerData.BGM, PlayerData.GameSpeed, PlayerData.Laguage_Number, PlayerData.character_Data[0].Die));
		// BGM = 1, saved through Save_Option, comes back as a muted music source.
		Assert.True(SoundManager.me.BGM_Source.mute);
	}
}
