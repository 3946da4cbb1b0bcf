using UnityEngine;

/// <summary>
/// A hero's power, HP or critical upgrade popup. Lobby_Manager fills it; price_Text's parent is
/// the price row, hidden at the level cap.
/// </summary>
public class Popup_Status : MonoBehaviour {

	public GameObject max_Word;
	public GameObject word;
	public UILabel skill_LV;
	public UILabel price_Text;
	public UILabel value_Text;
	public UILabel value_name;
}
