/*
 * Labels a shop entry and handles its click, acting on clicks only in GameState.Play. Gold entries
 * show gold and crystal amounts and call Open_RealBuy. Cash entries show crystals and price, and
 * start Lobby_Manager's Buy_Crystal coroutine with Item_Number.
 */
using UnityEngine;


public class InApp_Button : MonoBehaviour {

	public int Item_Number;
	public bool Gold_OR_Cash;
	public UILabel label_A, label_B;

	public void OnEnable ()
	{
		if(Gold_OR_Cash)
		{
			// Once PlayerData.Endding is nonzero, the gold shown is ten times the option value.
			if(PlayerData.Endding == 0)		label_A.text = string.Format("{0:N0}Gold", GameData.Gold_Option[Item_Number]);
			else							label_A.text = string.Format("{0:N0}Gold", GameData.Gold_Option[Item_Number] * 10);
			label_B.text = string.Format("{0:N0}", GameData.Crystal_Option[Item_Number]);
		}
		else
		{
			label_A.text = string.Format("{0:N0}Crystal", GameData.Crystal_Option_ByCash[Item_Number]);
			label_B.text = string.Format("{0:N0}", GameData.Cash_Price[Item_Number]);
		}
	}
	public void OnClick()
	{
		if (Lobby_Manager.me.GS == GameState.Play) 
		{
			if(Gold_OR_Cash)
			{
				Lobby_Manager.me.Open_RealBuy(Item_Number);
			}
			else
			{
				Lobby_Manager.me.StartCoroutine("Buy_Crystal", Item_Number);
			}
		}
	}
}
