/*
 * Checks small scene behaviours, one per test: fireball and effect objects, mp particles, the
 * ground dummy, the lobby camera and a slime's attack. Each test starts from a played profile.
 * Most of them start floor 1 through Play_Floor_1, advance time with Run("wait ..."), and check
 * object state through Now_Data.me, PlayManager.me and the player objects.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class SmallPartsTests : Game
{
	/// <summary>
	/// xUnit builds a new instance for each test, so every test gets this played profile.
	/// </summary>
	public SmallPartsTests() { Played(); }

	static Now_Data D { get { return Now_Data.me; } }

	static void Play_Floor_1()
	{
		Engine.LoadScene("MainPlay");
		Run("wait 0.5", "tap PlayManager RealStart");
	}

	[Fact]
	public void A_fireball_leaves_its_hit_effect_and_hides_and_effects_reset_their_scale_and_hide_at_their_clips_end()
	{
		Play_Floor_1();
		GameObject f = D.effect_FireBall[0];
		f.transform.position = new Vector3(1.5f, 0.5f, 0);
		f.SetActive(true);
		// Exit hides the fireball and shows exactly one hit effect at its x of 1.5.
		f.SendMessage("Exit");
		Assert.False(f.activeSelf);
		GameObject hit = Assert.Single(D.effect_FireBall_Get, g => g.activeSelf);
		Assert.Equal(1.5f, hit.transform.position.x);

		GameObject e = D.effect_Change[0];
		e.SetActive(false);
		e.transform.localScale = new Vector3(3, 3, 3);
		Run("wait 0.3");
		e.SetActive(true);
		// Reactivating the effect puts its scale back to 1 from the 3 set above.
		Assert.Equal(1f, e.transform.localScale.x);
		Run("wait 0.4");
		// The effect is still shown at 0.4 s and hidden by 0.6 s, so its clip ends between those
		// times.
		Assert.True(e.activeSelf);
		Run("wait 0.2");
		Assert.False(e.activeSelf);
	}

	[Fact]
	public void An_mp_particle_adds_the_wizards_mp_only_in_play_and_clears_the_floor_at_the_target()
	{
		PlayerData.character_Data[1].Critic_Lv = 51;
		PlayerData.Save_Status();
		Engine.LoadScene("MainPlay");
		Run("wait 0.5");
		GameObject mp = D.mp_Particle[0];
		mp.SetActive(true);
		mp.SendMessage("Exit");
		Assert.False(mp.activeSelf);
		// Before RealStart, the particle shows an upgrade effect but leaves mp at 0.
		Assert.Contains(D.effect_Upgrade, g => g.activeSelf);
		Assert.Equal(0f, D.mp);
		Run("tap PlayManager RealStart");
		for (int i = 0; i < 2; i++)
		{
			mp.SetActive(true);
			mp.SendMessage("Exit");
		}
		Assert.Equal(2f, D.mp);
		mp.SetActive(true);
		// The third particle reaches the floor's target of 3, shown as 0/3 at the start in
		// StartTests. This ends the floor with a full slider.
		mp.SendMessage("Exit");
		Assert.Equal(GameState.End, PlayManager.me.GS);
		Assert.Equal("STAGE CLEAR!", PlayManager.me.mp_Label.text);
		Assert.Equal(1f, PlayManager.me.mp_Slider.sliderValue);
	}

	[Fact]
	public void The_ground_dummy_sinks_and_hides_after_the_player_walks_onto_it()
	{
		Play_Floor_1();
		GameObject dummy = Engine.Find("Ground_Dummy");
		// The click walks the player onto the dummy, which has dropped to y -1 after one second.
		Run("click 840 260", "wait 1");
		Assert.Equal(-1f, dummy.transform.position.y);
		Run("wait 1.2");
		Assert.Equal(new Vector3(2, -1, -0.5f), Player.me.transform.position);
		Assert.True(dummy.activeSelf && dummy.transform.position.y < -1.5f);
		Run("wait 1.2");
		Assert.False(dummy.activeSelf);
		Assert.Equal(-6f, dummy.transform.position.y, 3);
		// With the dummy shown again, a 0.5 s MoveBy of 1 still takes the player from x 2 to x 3.
		iTween.MoveBy(Player.me.gameObject, iTween.Hash("x", 1f, "time", 0.5f));
		dummy.SetActive(true);
		Run("wait 0.6");
		Assert.Equal(3f, Player.me.transform.position.x, 3);
	}

	[Fact]
	public void The_lobby_camera_stays_for_3_s_then_follows_the_hero()
	{
		Engine.LoadScene("Lobby");
		Transform cam = Engine.Find("Lobby_Camera").transform;
		Run("wait 2.9");
		Assert.Equal(Vector3.zero, cam.position);
		// After 7.9 s in total, the camera has reached (-1, 1, -10) within the given tolerances.
		Run("wait 5");
		Assert.Equal(-1f, cam.position.x, 2);
		Assert.Equal(1f, cam.position.y, 2);
		Assert.Equal(-10f, cam.position.z, 1);
	}

	[Fact]
	public void A_slimes_sprite_relays_the_attack_blow_and_its_end_so_the_slime_strikes_again()
	{
		Play_Floor_1();
		Run("wait 0.1");
		Enemy slime = D.Slimes.First(e => e.gameObject.activeSelf);
		slime.transform.position = Player_Magician.me.transform.position;
		Run("wait 0.05");
		Assert.Equal(EnemyState.Attack, slime.ES);
		Assert.Equal(30f, D.Wizard_hp);
		// Two blows of 2.5 take the wizard from 30 to 25. The second blow only lands if the end of
		// the first one is relayed back to the slime.
		Run("wait 0.3");
		Assert.Equal(27.5f, D.Wizard_hp);
		Run("wait 0.65");
		Assert.Equal(25f, D.Wizard_hp);
	}
}
