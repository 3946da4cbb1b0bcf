using UnityEngine;

/// <summary>
/// One of the ready screen's four skill slots. A tap opens Skill_select_Popup for this slot.
/// </summary>
public class Skill_Select_Button : MonoBehaviour {

	public int Slot_Number;
	public UISprite skill_Image;
	public GameObject Empty;

	/// <summary>
	/// 999 in PlayerData.Selected_Skill is an empty slot.
	/// </summary>
	public void ImageUpdate ()
	{
		int n = PlayerData.Selected_Skill[Slot_Number];
		skill_Image.gameObject.SetActive(n != 999);
		Empty.SetActive(n == 999);
		if(n != 999)
			skill_Image.spriteName = string.Format("Skill_{0:000}" , n);
	}

	public void OnClick ()
	{
		if(Lobby_Manager.me.GS != GameState.Play)
			return;

		SoundManager.me.Click();
		Lobby_Manager.me.Select_Slot = Slot_Number;
		Lobby_Manager.me.select_skill_number = PlayerData.Selected_Skill[Slot_Number];
		Lobby_Manager.me.Skill_select_Popup.SetActive(true);
		Lobby_Manager.me.UI_Number = 14;
	}
}
