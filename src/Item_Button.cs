/*
 * Shows an item's bought count and price, refreshing on enable. In GameState.Play only, a click
 * either opens the item popup and marks the button selected, or buys directly through Item_Buy.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class Item_Button : MonoBehaviour {
	
	public int Item_Number;
	public bool Popup_OR_Buy;
	public UILabel Price;
	public UILabel Count;
	public GameObject Buy_Fin;
	public GameObject Selected;

	public GameObject ADlabel;
	public GameObject PricePa;

	public void OnEnable ()
	{
		Update_Data ();
	}

	public void OnClick()
	{
		if (Lobby_Manager.me.GS == GameState.Play) 
		{
			if(Popup_OR_Buy)
			{
				Lobby_Manager.me.Item_Popup_Open(Item_Number);
				Selected.SetActive(true);
			}
			else
			{
				Lobby_Manager.me.Item_Buy(Item_Number);
			}
		}
	}

	public void Update_Data ()
	{
		if(Count != null)	Count.text = string.Format("{0:N0}", PlayerData.Item_Buy_count[Item_Number]);

		if(Price != null)	
		{
			// While a Unity Ads advertisement is ready, item 8 shows the ad label instead of a
			// price.
			if(Item_Number == 8)
			{
				if(Advertisement.isReady())
				{
					ADlabel.SetActive(true);
					PricePa.SetActive(false);
				}
				else
				{
					ADlabel.SetActive(false);
					PricePa.SetActive(true);
					Price.text = string.Format("{0:N0}", GameData.Item_Price(Item_Number));
				}
			}
			else					
			{
				Price.text = string.Format("{0:N0}", GameData.Item_Price(Item_Number));
			}
		}

		// An owned item shows Buy_Fin and hides its price; direct-buy buttons hide themselves
		// entirely.
		if(PlayerData.Item_Having[Item_Number] == 1)
		{
			Buy_Fin.SetActive(true);
			Price.gameObject.SetActive(false);
			if(ADlabel != null)	ADlabel.SetActive(false);
			if(Popup_OR_Buy == false)
			{
				gameObject.SetActive(false);
			}
		}
	}
}
