/*
 * Runs MainPlay's story events through scripted taps and waits, checking the talk window, the game
 * state and what is saved once an event is seen. Floor loads a floor, Fight clears it, and Line
 * and CrazyPanel hold the repeated checks. Two tests replay a floor after clearing it to show its
 * seen event is skipped.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class EventTests : Game
{
	/// <summary>
	/// Loads MainPlay at the given floor and waits half a second before returning the scene's
	/// PlayManager, so a floor's opening event is already up when the test checks it.
	/// </summary>
	static PlayManager Floor(int stage)
	{
		Played();
		PlayerData.CurrentStage = stage;
		Engine.LoadScene("MainPlay");
		Run("wait 0.5");
		return PlayManager.me;
	}

	// Kills the floor's slimes as they come until the floor leaves play.
	static void Fight()
	{
		Run("tap PlayManager RealStart");
		// The 40 rounds of half a second bound the loop to 20 s of game time should the floor
		// never leave Play.
		for (int i = 0; i < 40 && PlayManager.me.GS == GameState.Play; i++)
		{
			foreach (Enemy e in Now_Data.me.Slimes.Where(e => e.gameObject.activeSelf)) e.Hit(e.HP);
			Run("wait 0.5");
		}
	}

	/// <summary>
	/// Checks the talk window shows one line of panel: both event targets are that panel, speaker
	/// and wording carry the given keys, and the window and its next button are up.
	/// </summary>
	static void Line(GameObject panel, string speaker, string key)
	{
		Event_Talk_Window t = Event_Talk_Window.me;
		Assert.Same(panel, t.Target_Event.target);
		Assert.Same(panel, t.Target_Event_B.target);
		Assert.Equal(speaker, t.speaker_name.key);
		Assert.Equal(key, t.wording.key);
		Assert.True(t.Main_Window.activeSelf && t.button_next.activeSelf);
	}

	static void CrazyPanel(PlayManager m)
	{
		Assert.Equal(GameState.Event, m.GS);
		Assert.True(m.Boss_Panel.gameObject.activeSelf && m.Crazy_Player_A.gameObject.activeSelf && m.Crazy_Player_B.gameObject.activeSelf);
		Assert.Equal("Crazy_101", m.Boss_Panel.boss_Image.spriteName);
		Assert.Equal("Crazy_101_Name", m.Boss_Panel.boss_Name.key);
		Assert.Equal("Crazy_101_Word", m.Boss_Panel.boss_Word.key);
		Assert.DoesNotContain(Now_Data.me.Boss_Slimes, e => e.gameObject.activeSelf);
	}

	[Fact]
	public void An_event_floors_talk_pages_to_its_end_readies_the_floor_and_shows_once()
	{
		PlayManager m = Floor(3);
		Event_Talk_Window t = Event_Talk_Window.me;
		GameObject panel = m.Event_Panel[0];
		Assert.Equal(GameState.Event, m.GS);
		Assert.True(panel.activeSelf && t.BG.activeSelf && Player.me.Malpung.activeSelf);
		Assert.False(t.button_before.activeSelf || m.panel_Start.activeSelf);
		Line(panel, "Swordman", "Event_000_01");
		Run("tap button_next OnClick");
		Line(panel, "Wizard", "Event_000_02");
		Assert.True(t.button_before.activeSelf && Player_Magician.me.Malpung_Exmark.activeSelf); // a Jump line
		Run("tap button_before OnClick");
		Line(panel, "Swordman", "Event_000_01");
		Assert.False(t.button_before.activeSelf);
		Run("tap button_next OnClick", "tap button_next OnClick");
		Line(panel, "Both", "Event_000_03");
		Assert.Equal(GameState.Event, m.GS);

		// Next on the last line closes the talk, readies the floor and marks event 0 as finished
		// in PlayerData.
		Run("tap button_next OnClick");
		Assert.False(panel.activeSelf || t.BG.activeSelf || t.Main_Window.activeSelf || t.button_next.activeSelf);
		Assert.Equal(GameState.Ready, m.GS);
		Assert.True(m.panel_Start.activeSelf);
		Assert.Equal(1, PlayerData.Event_Fin[0]);

		Fight();
		Run("wait 3.5"); // floor 4, a new best, saves the event as seen
		Assert.Equal(4, Now_Data.me.stage_LV);
		// Back on floor 3 after reaching floor 4, the event is skipped and the floor opens ready.
		m = Floor(3);
		Assert.Equal(GameState.Ready, m.GS);
		Assert.False(m.Event_Panel[0].activeSelf || Event_Talk_Window.me.BG.activeSelf);
	}

	[Fact]
	public void An_after_event_plays_after_the_fight_then_hands_on_to_the_next_floor()
	{
		PlayManager m = Floor(5);
		Assert.Equal(GameState.Ready, m.GS); // floor 5's event comes after the fight only
		Fight();
		// Floor 5 opens its after-fight panel at index 1, and that index is the one saved to
		// PlayerPrefs as Event_Fin_1 below.
		GameObject panel = m.Event_After_Panel[1];
		Assert.Equal(GameState.Event, m.GS);
		Assert.True(panel.activeSelf);
		Line(panel, "Swordman", "Event_001_After_01");
		Run("tap button_next OnClick", "tap button_next OnClick");
		Line(panel, "Both", "Event_001_After_03");

		Run("tap button_next OnClick");
		Assert.False(panel.activeSelf || Event_Talk_Window.me.BG.activeSelf);
		// Ending the talk does not move the floor on at once: the level is still 5 until the wait
		// shows 6F.
		Assert.Equal(5, Now_Data.me.stage_LV);
		Assert.Contains("stage_Label: 6F", Run("wait 3.5", "screen"));
		Assert.Equal(GameState.Ready, m.GS);
		Assert.Equal(1, PlayerPrefs.GetInt("Event_Fin_1"));
	}

	[Fact]
	public void Floor_666_shows_its_crazy_players_panel_after_its_event_and_clears_when_they_fall()
	{
		PlayManager m = Floor(666);
		Assert.True(m.SpecialStage && m.BossStage && m.Event_Panel[8].activeSelf);
		// Three pages of the floor's talk, then 1.2 s for the crazy players' panel to come up.
		Run("tap button_next OnClick", "tap button_next OnClick", "tap button_next OnClick", "wait 1.2");
		CrazyPanel(m);

		Run("tap PlayManager Boss_Tip_Clear", "tap PlayManager RealStart");
		Assert.False(m.Boss_Panel.gameObject.activeSelf);
		Assert.Equal(GameState.Play, m.GS);
		m.Crazy_Player_A.Hit(m.Crazy_Player_A.HP);
		Assert.Equal(GameState.Play, m.GS); // one still stands
		m.Crazy_Player_B.Hit(m.Crazy_Player_B.HP);
		Assert.Equal(GameState.End, m.GS);
		Run("wait 3.5");
		Assert.Equal(667, Now_Data.me.stage_LV);
		Assert.False(m.SpecialStage || m.BossStage);

		// Its event seen (saved with the new best), the floor goes straight to the same panel.
		m = Floor(666);
		Assert.False(m.Event_Panel[8].activeSelf);
		Run("wait 1.2");
		CrazyPanel(m);
	}
}
