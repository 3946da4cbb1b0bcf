using UnityEngine;

/// <summary>
/// A skill's icon. In the lobby a tap opens its popup, or, with Select_OR_Popup set (the buttons
/// of Skill_select_Popup), chooses the skill for Lobby_Manager.Select_Slot. The wizard's in-play
/// skill buttons are Skill_Buttons too; there Lobby_Manager.me is null, MP_Slider fills while he
/// charges, and a tap once it is full (ManaEnough) casts the skill.
/// </summary>
public class Skill_Button : MonoBehaviour {

	public int Skill_Number;
	public bool ManaEnough;
	public UISlider MP_Slider;

	public bool Select_OR_Popup;
	public GameObject Lock;

	public void OnEnable ()
	{
		if(Lobby_Manager.me != null)
			Icon_Update();
	}

	void Update ()
	{
		if(Lobby_Manager.me != null || ManaEnough || !Player_Magician.me.Charging)	return;

		MP_Slider.sliderValue = Mathf.Min(1, MP_Slider.sliderValue + Time.deltaTime / GameData.Skill_Charge_Time(Skill_Number, Now_Data.me.MPcost_Buff));
		ManaEnough = MP_Slider.sliderValue >= 1;
	}

	public void Icon_Update ()
	{
		Lock.SetActive(PlayerData.Skill_LV[1 , Skill_Number] == 0);
	}

	public void OnClick ()
	{
		if(Lobby_Manager.me == null)
		{
			Cast();
			return;
		}
		if(Lobby_Manager.me.GS != GameState.Play)
			return;

		if(! Select_OR_Popup)
		{
			Lobby_Manager.me.Skill_Popup_Open(Skill_Number);
		}
		else if(PlayerData.Skill_LV[1 , Skill_Number] == 0)
		{
			SoundManager.me.Warning();
		}
		else
		{
			// The same commit as Lobby_Manager.Update's case 14, saved at once.
			SoundManager.me.Click();
			Lobby_Manager.me.select_skill_number = Skill_Number;
			PlayerData.Selected_Skill[Lobby_Manager.me.Select_Slot] = Skill_Number;
			Lobby_Manager.me.SelectSkill_Update();
			Lobby_Manager.me.UI_Number = 10;
			PlayerData.Save_Skill();
		}
	}

	/// <summary>
	/// An in-play tap: refused without mana (Need_Mana) or while the skill still runs
	/// (Need_CoolTime); else the button empties and the skill runs for its Skill_Value_B, 30%
	/// shorter under item 6 (Cooltime_Buff), until Buff_Time_Update ends it.
	/// </summary>
	void Cast ()
	{
		PlayManager play = PlayManager.me;
		if(play.GS != GameState.Play)	return;
		if(!ManaEnough || play.Skill_Checker[Skill_Number])
		{
			SoundManager.me.Warning();
			GameObject refusal = ManaEnough ? play.Need_CoolTime : play.Need_Mana;
			refusal.SetActive(false);
			refusal.SetActive(true);
			return;
		}
		ManaEnough = false;
		MP_Slider.sliderValue = 0;
		play.Skill_Checker[Skill_Number] = true;
		play.Skill_Time[Skill_Number] = Now_Data.me.Skill_Value_B[Skill_Number] * (Now_Data.me.Cooltime_Buff ? 0.7f : 1f);
		Player_Magician.me.Cast(Skill_Number);
	}
}
