using UnityEngine;

/// <summary>
/// Music and sound effects. Every scene that calls it holds one; me is the latest woken.
/// Effect clips are named SE_ + their method (a field can't share a method's name).
/// </summary>
public class SoundManager : MonoBehaviour {

	public static SoundManager me;

	public AudioSource BGM_Source, SE_Source;

	public AudioClip BGM_Play, BGM_Event, BGM_Danger, BGM_End, BGM_Lobby;
	public AudioClip SE_Attack_A, SE_Buff_End, SE_Cancel, SE_Clear, SE_Click, SE_Click_2;
	public AudioClip SE_Congretu, SE_Counting, SE_Counting_Fin, SE_CreateMonster, SE_Crystal_Spend, SE_Explosion;
	public AudioClip SE_GameOver, SE_GetCoin, SE_GetCoins, SE_GetCrystal, SE_GoGoGo, SE_Gold_Spend;
	public AudioClip SE_HP_Get, SE_Hurt, SE_Warning;

	public void Awake ()
	{
		me = this;
	}

	// Applies the saved options as soon as the scene opens.
	public void Start ()
	{
		Setting();
	}

	/// <summary>
	/// PlayerData.BGM and PlayerData.Sound: 0 is on, anything else mutes that source.
	/// </summary>
	public void Setting ()
	{
		BGM_Source.mute = PlayerData.BGM != 0;
		SE_Source.mute = PlayerData.Sound != 0;
	}

	void PlayBGM (AudioClip clip)
	{
		BGM_Source.clip = clip;
		BGM_Source.loop = true;
		BGM_Source.Play();
	}

	public void PlayBGM_Play ()	{ PlayBGM(BGM_Play); }
	public void PlayBGM_Event ()	{ PlayBGM(BGM_Event); }
	public void PlayBGM_Danger ()	{ PlayBGM(BGM_Danger); }
	public void PlayBGM_End ()	{ PlayBGM(BGM_End); }
	public void PlayBGM_Lobby ()	{ PlayBGM(BGM_Lobby); }

	public void Attack_A ()	{ SE_Source.PlayOneShot(SE_Attack_A); }
	public void Buff_End ()	{ SE_Source.PlayOneShot(SE_Buff_End); }
	public void Cancel ()	{ SE_Source.PlayOneShot(SE_Cancel); }
	public void Clear ()	{ SE_Source.PlayOneShot(SE_Clear); }
	public void Click ()	{ SE_Source.PlayOneShot(SE_Click); }
	public void Click_2 ()	{ SE_Source.PlayOneShot(SE_Click_2); }
	public void Congretu ()	{ SE_Source.PlayOneShot(SE_Congretu); }
	public void Counting ()	{ SE_Source.PlayOneShot(SE_Counting); }
	public void Counting_Fin ()	{ SE_Source.PlayOneShot(SE_Counting_Fin); }
	public void CreateMonster ()	{ SE_Source.PlayOneShot(SE_CreateMonster); }
	public void Crystal_Spend ()	{ SE_Source.PlayOneShot(SE_Crystal_Spend); }
	public void Explosion ()	{ SE_Source.PlayOneShot(SE_Explosion); }
	public void GameOver ()	{ SE_Source.PlayOneShot(SE_GameOver); }
	public void GetCoin ()	{ SE_Source.PlayOneShot(SE_GetCoin); }
	public void GetCoins ()	{ SE_Source.PlayOneShot(SE_GetCoins); }
	public void GetCrystal ()	{ SE_Source.PlayOneShot(SE_GetCrystal); }
	public void GoGoGo ()	{ SE_Source.PlayOneShot(SE_GoGoGo); }
	public void Gold_Spend ()	{ SE_Source.PlayOneShot(SE_Gold_Spend); }
	public void HP_Get ()	{ SE_Source.PlayOneShot(SE_HP_Get); }
	public void Hurt ()	{ SE_Source.PlayOneShot(SE_Hurt); }
	public void Warning ()	{ SE_Source.PlayOneShot(SE_Warning); }
}
