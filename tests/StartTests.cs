/*
 * Follows the title scene across three runs of the program. A fresh profile goes through the
 * prologue to floor 1. The next run opens the Lobby with the starting values. The third run shows
 * the item bought in the second run still owned, with its cost taken.
 */
using UnityEngine;
using Xunit;

public class StartTests : Game
{
	[Fact]
	public void First_play_shows_the_prologue_then_floor_one_and_later_starts_the_lobby_keeping_a_bought_item()
	{
		Engine.LoadScene("00_Dalnenia_Title");
		Assert.Contains("scene Prolouge", Run("wait 1", "screen"));
		string floor = Run("tap PlayManager GoToLobby", "wait 2", "screen");
		Assert.Contains("scene MainPlay", floor);
		Assert.Contains("stage_Label: 1F", floor);
		Assert.Contains("time_Label: 40.00", floor);
		Assert.Contains("mp_Label: 0/3", floor);

		// Because the second run opens the Lobby, the first run's play on floor 1 must have marked
		// the profile as played.
		Engine.Reset();
		PlayerPrefs.Reload();
		Engine.LoadScene("00_Dalnenia_Title");
		string lobby = Run("wait 1", "screen");
		Assert.Contains("scene Lobby", lobby);
		Assert.Contains("label_Now_Gold: 1,500", lobby);
		Assert.Contains("label_Noe_Crystal: 5", lobby);
		Assert.Contains("Floor_Label: 1F", lobby);
		// Item 2 costs 1,000 gold, since the third run shows 500 left from 1,500.
		Run("tap Lobby_Manager Item_Buy 2", "wait 0.1");

		Engine.Reset();
		PlayerPrefs.Reload();
		Engine.LoadScene("00_Dalnenia_Title");
		Assert.Contains("label_Now_Gold: 500", Run("wait 1", "screen"));
		Assert.Equal(1, PlayerData.Item_Having[2]);
	}
}
