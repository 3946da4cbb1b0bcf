using UnityEngine;

/// <summary>
/// A skill's popup. Shows the wizard's level of Skill_Number (row 1 of PlayerData.Skill_LV) and
/// its price: crystals to unlock while locked, else gold for the next level.
/// </summary>
public class Popup_Skill : MonoBehaviour {

	public int Skill_Number;
	public UILabel Skill_Price;
	public UILabel skill_LV;
	public GameObject Unlock_Button;	// shown while locked; its UIButtonMessage sends "Unlock" here

	public void OnEnable ()
	{
		Update_Unlock();
	}

	public void Update_Unlock ()
	{
		int level = PlayerData.Skill_LV[1 , Skill_Number];
		skill_LV.text = string.Format("LV.{0}" , level);
		Unlock_Button.SetActive(level == 0);

		if(level == 0)
			Skill_Price.text = string.Format("{0:N0}" , GameData.Skill_UnlockPrice[1 , Skill_Number]);
		else if(level >= 50)	// Skill_Popup_Open upgrades only below 50
			Skill_Price.text = "MAX";
		else
			Skill_Price.text = string.Format("{0:N0}" , GameData.Skill_Price(Skill_Number , level));
	}

	public void Unlock ()
	{
		Lobby_Manager.me.Skill_Unlock(Skill_Number);
	}
}
