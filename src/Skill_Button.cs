using UnityEngine;

/// <summary>
/// A skill's icon. In the lobby a tap opens its popup, or, with Select_OR_Popup set (the buttons
/// of Skill_select_Popup), chooses the skill for Lobby_Manager.Select_Slot. The wizard's in-play
/// skill buttons are Skill_Buttons too (ManaEnough, MP_Slider); there Lobby_Manager.me is null and
/// the lobby parts do nothing.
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

	public void Icon_Update ()
	{
		Lock.SetActive(PlayerData.Skill_LV[1 , Skill_Number] == 0);
	}

	public void OnClick ()
	{
		if(Lobby_Manager.me == null || Lobby_Manager.me.GS != GameState.Play)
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
}
