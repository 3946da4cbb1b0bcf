/*
 * Checks SoundManager after the Lobby loads: the lobby clip plays looped and unmuted, and setting
 * Sound to 1 and calling Setting mutes the effects source while the music keeps playing.
 */
using UnityEngine;
using Xunit;

public class SoundTests : Game
{
	[Fact]
	public void The_lobby_opens_with_the_lobby_music_looping()
	{
		Played();
		Engine.LoadScene("Lobby");
		Run("wait 0.2");
		AudioSource bgm = SoundManager.me.BGM_Source;
		Assert.NotNull(bgm.clip);
		Assert.Same(SoundManager.me.BGM_Lobby, bgm.clip);
		Assert.True(bgm.isPlaying && bgm.loop && !bgm.mute);
	}

	[Fact]
	public void The_sound_option_off_mutes_the_effects_and_not_the_music()
	{
		Played();
		Engine.LoadScene("Lobby");
		Run("wait 0.2");
		Assert.False(SoundManager.me.SE_Source.mute);
		PlayerData.Sound = 1;
		SoundManager.me.Setting();
		Assert.True(SoundManager.me.SE_Source.mute);
		Assert.False(SoundManager.me.BGM_Source.mute);
	}
}
