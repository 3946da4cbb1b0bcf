/*
 * On enable, hides the linked item button and shows Buy_Fin if the item is already owned.
 */
using UnityEngine;

public class Item_Popup : MonoBehaviour {

	public Item_Button item_Button;
	public GameObject Buy_Fin;

	public void OnEnable () 
	{
		if(PlayerData.Item_Having[item_Button.Item_Number] == 1)
		{
			item_Button.gameObject.SetActive(false);
			Buy_Fin.SetActive(true);
		}
	}

}
