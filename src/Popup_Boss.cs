using UnityEngine;

/// <summary>
/// The boss intro panel: the floor's boss, or on the special floors a crazy player.
/// </summary>
public class Popup_Boss : MonoBehaviour {

	public UISprite boss_Image;
	public UILocalize boss_Name;
	public UILocalize boss_Word;

	public void Data_Update ()
	{
		Show("Boss" , Now_Data.me.boss_Number);
	}

	public void Data_Update_Crazy (int number)
	{
		Show("Crazy" , number);
	}

	// For example Boss 7 uses "Boss_007", "Boss_007_Name" and "Boss_007_Word".
	void Show (string kind , int number)
	{
		boss_Image.spriteName = string.Format("{0}_{1:000}" , kind , number);
		boss_Name.key = string.Format("{0}_{1:000}_Name" , kind , number);
		boss_Word.key = string.Format("{0}_{1:000}_Word" , kind , number);
	}
}
