using UnityEngine;

/// <summary>
/// The new-skill popup; Lobby_Manager.Open_New_Skill fills it.
/// </summary>
public class Popup_NewSkill : MonoBehaviour {

	public UISprite skill_Image;
	public UILocalize skill_Name;
	public UILocalize skill_Word;
}
