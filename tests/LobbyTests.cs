/*
 * Covers the lobby's main panels: hero upgrades, the item shop, gold and crystal purchases, the
 * first-play walkthrough, reward prompts, the back-key order, reset and exit, the three ways into
 * a run, and rank and sharing. Each test builds a profile through Lobby, which saves every group
 * of PlayerData before loading the scene, then taps Lobby_Manager handlers by name and reads
 * screen labels, PlayerData and PlayerPrefs. Later Lobby calls in one test reload the scene from
 * what the earlier steps saved.
 */
using System;
using UnityEngine;
using Xunit;

public class LobbyTests : Game
{
	static Lobby_Manager M { get { return Lobby_Manager.me; } }
	static PlayerData.Character Hero(int i) { return PlayerData.character_Data[i]; }
	/// <summary>
	/// True when Engine.Find returns the named object, used to tell whether a panel is open.
	/// </summary>
	static bool On(string name) { return Engine.Find(name) != null; }

	/// <summary>Saves a played profile changed by set, opens the lobby and runs its first frames.</summary>
	static string Lobby(Action set = null)
	{
		Played();
		if (set != null) set();
		// All five Save calls run so a change made by set to any group of fields reaches the prefs
		// the lobby loads from.
		PlayerData.Save(); PlayerData.Save_Fight(); PlayerData.Save_Item(); PlayerData.Save_Status(); PlayerData.Save_Option();
		Engine.LoadScene("Lobby");
		return Run("wait 0.1", "screen");
	}

	[Fact]
	public void Opening_fills_both_heroes_purse_and_floors_plays_its_music_and_starts_the_walkthrough()
	{
		// A best floor of 250 shows 250F, and the hundred-step label reads 201F; only hero 0's HP
		// level is changed, so the others read LV.1.
		string s = Lobby(() => { PlayerData.All_Play_Count = 1; PlayerData.Best_Stage = 250; PlayerData.Now_Gold = 98765; Hero(0).HP_Lv = 33; });
		foreach (string l in new[] { "label_Now_Gold: 98,765", "label_Noe_Crystal: 5", "Floor_Label: 250F", "Floor_Label_100: 201F",
			"label_Hp_LV[0]: LV.33", "label_Hp_LV[1]: LV.1", "label_Power_LV[1]: LV.1", "label_Critic_LV[0]: LV.1" })
			Assert.True(s.Contains(l), s);
		// Sliders show level over the cap, 99 before an ending: 33/99 for hero 0's HP.
		Assert.Equal(33 / 99f, M.Hp_Lv_Slider[0].sliderValue);
		Assert.Equal(1 / 99f, M.Critic_Lv_Slider[1].sliderValue);
		// Hero 1 is the hero chosen when the lobby opens, which is why the later upgrades without
		// a switch act on it.
		Assert.Equal(1, M.now_Player_number);
		Assert.True(SoundManager.me.BGM_Source.isPlaying);
		Assert.Equal("BGM_Lobby", SoundManager.me.BGM_Source.clip.name);
		// A play count of 1 opens the first walkthrough panel.
		Assert.True(On("panel_Firt_tip_A"));
	}

	[Fact]
	public void Upgrades_open_then_buy_for_the_chosen_hero_borrow_a_hundred_million_or_say_no_gold()
	{
		Lobby();
		// The first tap only opens the power popup with its price of 100; gold stays 1500.
		Assert.Contains("price_Text: 100", Run("tap Lobby_Manager Power_Upgrade_pop", "wait 0.6", "screen"));
		Assert.Equal(1500, PlayerData.Now_Gold);
		// A second tap buys; a third within Click_Wait's 0.1 s does nothing.
		string s = Run("tap Lobby_Manager Power_Upgrade_pop", "tap Lobby_Manager Power_Upgrade_pop", "wait 0.2", "screen");
		// Level 2 cost 100, 1,500 − 100 = 1,400, and the next price is 400.
		Assert.Contains("label_Power_LV[1]: LV.2", s);
		Assert.Contains("label_Now_Gold: 1,400", s);
		Assert.Contains("price_Text: 400", s);
		Assert.Equal(2, PlayerPrefs.GetInt("CH_Power_Lv_1"));
		// Player_Change_A switches to hero 0, whose HP and critic are each bought once.
		Run("tap Lobby_Manager Player_Change_A", "tap Lobby_Manager HP_Upgrade_pop", "wait 0.6", "tap Lobby_Manager HP_Upgrade_pop", "wait 0.2",
			"tap Lobby_Manager Critic_Upgrade_pop", "wait 0.6", "tap Lobby_Manager Critic_Upgrade_pop", "wait 0.2");
		// The two hero 0 upgrades cost 1,400 − 1,220 = 180 together, and the upgrade total 280
		// adds the earlier 100.
		Assert.Equal((1, 2, 2, 1220, 280), (Hero(0).Power_Lv, Hero(0).HP_Lv, Hero(0).Critic_Lv, PlayerData.Now_Gold, PlayerData.All_Spend_Gold_ToUpgrade));
		Assert.Equal((2, 2), (PlayerPrefs.GetInt("CH_HP_Lv_0"), PlayerPrefs.GetInt("CH_Critic_Lv_0")));

		// Gold is set to 50 without saving; that is too little for hero 1's critic, so the no-gold
		// popup opens with UI_Number 13 and nothing changes.
		PlayerData.Now_Gold = 50;
		Run("tap Lobby_Manager Player_Change_B", "tap Lobby_Manager Critic_Upgrade_pop", "wait 0.6", "tap Lobby_Manager Critic_Upgrade_pop", "wait 0.2");
		Assert.True(On("popup_NO_Gold"));
		Assert.Equal((13, 1, 50), (M.UI_Number, Hero(1).Critic_Lv, PlayerData.Now_Gold));
		Run("key Escape");
		Assert.False(On("popup_NO_Gold"));
		// With a Now_Gold_UK of 1 the purchase borrows 100,000,000: 50 + 100,000,000 − 100 =
		// 99,999,950, and the reserve drops to 0.
		PlayerData.Now_Gold_UK = 1;
		Assert.Contains("label_Now_Gold: 99,999,950", Run("tap Lobby_Manager Critic_Upgrade_pop", "wait 0.2", "screen"));
		Assert.Equal((0, 2), (PlayerData.Now_Gold_UK, Hero(1).Critic_Lv));
	}

	[Fact]
	public void Levels_stop_at_99_and_after_an_ending_at_999_but_the_swordsmans_critical_stays_at_99()
	{
		// Before an ending the power cap is 99, so the buying tap leaves the level and the gold
		// unchanged, shows max_Word and hides the price row.
		Lobby(() => { Hero(1).Power_Lv = 99; PlayerData.Now_Gold = 99999999; });
		Run("tap Lobby_Manager Power_Upgrade_pop", "wait 0.6", "tap Lobby_Manager Power_Upgrade_pop", "wait 0.2");
		Assert.Equal((99, 99999999), (Hero(1).Power_Lv, PlayerData.Now_Gold));
		Assert.True(M.popup_PowerUpgrade[1].max_Word.activeSelf);
		Assert.False(On("price_Row"));

		// After an ending the cap is 999: the floor label moves to 1001F and hero 1's critic
		// slider reads 99/999.
		string s = Lobby(() => { PlayerData.Endding = 1; Hero(1).HP_Lv = 999; Hero(0).Critic_Lv = 99; Hero(1).Critic_Lv = 99; });
		Assert.Contains("Floor_Label: 1001F", s);
		Assert.Equal(99 / 999f, M.Critic_Lv_Slider[1].sliderValue);
		Run("tap Lobby_Manager HP_Upgrade_pop", "wait 0.6", "tap Lobby_Manager HP_Upgrade_pop", "wait 0.2",
			"tap Lobby_Manager Critic_Upgrade_pop", "wait 0.6", "tap Lobby_Manager Critic_Upgrade_pop", "wait 0.2",
			"tap Lobby_Manager Player_Change_A", "tap Lobby_Manager Critic_Upgrade_pop", "wait 0.6", "tap Lobby_Manager Critic_Upgrade_pop", "wait 0.2");
		// HP at 999 stays put, hero 1's critic rises from 99 to 100, and hero 0's critic stays at
		// 99 as the test name says.
		Assert.Equal((999, 100, 99), (Hero(1).HP_Lv, Hero(1).Critic_Lv, Hero(0).Critic_Lv));
		// Only hero 1's critic was bought, for 100 × 99 × 99 = 980,100, leaving 99,019,899.
		Assert.Equal(99999999 - 100 * 99 * 99, PlayerData.Now_Gold);
	}

	[Fact]
	public void The_item_shop_sells_for_gold_and_item_9_for_crystals_and_item_8_for_an_ad_and_shows_owned_items_as_bought()
	{
		Lobby(() => { PlayerData.Now_Crystal = 20; PlayerData.Item_Having[9] = 0; });
		// The first tap on an item button selects it and opens its popup, showing price 1,250 and
		// count 0; the next tap buys.
		Run("tap Lobby_Manager Item_Panel_Open", "wait 0.6", "tap item_Button[3] OnClick", "wait 0.6");
		Assert.True(M.item_Popup[3].gameObject.activeSelf && M.item_Button[3].Selected.activeSelf);
		Assert.Equal(("1,250", "0"), (M.item_Button[3].Price.text, M.item_Button[3].Count.text));
		Run("tap item_Button[3] OnClick", "wait 0.1", "tap item_Button[9] OnClick", "wait 0.6", "tap item_Button[9] OnClick", "wait 0.1");
		// Item 3 costs 1,500 − 1,250 = 250 left, and item 9 costs crystals, 20 − 10 = 10.
		Assert.Equal((250, 10, 1, 1), (PlayerData.Now_Gold, PlayerData.Now_Crystal, PlayerData.Item_Having[3], PlayerData.Item_Having[9]));
		Assert.Equal((1, 1, 1250), (PlayerPrefs.GetInt("Item_Having_3"), PlayerPrefs.GetInt("Item_Buy_count_9"), PlayerData.All_Spend_Gold_ToItem));
		Assert.True(M.item_Button[3].Buy_Fin.activeSelf && M.item_Popup[9].Buy_Fin.activeSelf);
		Assert.False(M.item_Button[3].Price.gameObject.activeSelf || M.item_Popup[9].item_Button.gameObject.activeSelf);
		// Item 2 costs more than the 250 left, so the no-gold popup opens and the item stays
		// unowned.
		Run("tap item_Button[2] OnClick", "wait 0.6", "tap item_Button[2] OnClick");
		Assert.True(On("popup_NO_Gold"));
		Assert.Equal(0, PlayerData.Item_Having[2]);
		// Item 8 shows the ad label; its buying tap shows an ad and grants the item without
		// touching gold.
		Run("tap Lobby_Manager Close_NoGold", "tap item_Button[8] OnClick", "wait 0.6");
		Assert.True(M.item_Button[8].ADlabel.activeSelf);
		Assert.Contains("Advertisement: Show", Said("tap item_Button[8] OnClick"));
		Assert.Equal((1, 250), (PlayerPrefs.GetInt("Item_Having_8"), PlayerData.Now_Gold));

		// A reloaded lobby shows the owned item as bought with count 1 and hides the popup's buy
		// button.
		Lobby();
		Run("tap Lobby_Manager Item_Panel_Open", "wait 0.6", "tap item_Button[3] OnClick", "wait 0.1");
		Assert.Equal("1", M.item_Button[3].Count.text);
		Assert.True(M.item_Button[3].Buy_Fin.activeSelf && M.item_Popup[3].Buy_Fin.activeSelf);
		Assert.False(M.item_Popup[3].item_Button.gameObject.activeSelf);
	}

	[Fact]
	public void Crystals_buy_gold_after_the_confirm_and_too_few_open_the_no_crystal_popup()
	{
		Lobby();
		// Gold offer 0 trades 5 crystals for 5,000 gold and opens the confirm step with UI_Number
		// 11.
		string s = Run("tap Lobby_Manager Open_Gold_Recharge", "tap gold_Offer[0] OnClick", "screen");
		Assert.Contains("label_A: 5,000Gold", s);
		Assert.Contains("label_Crystal_Option: 5", s);
		Assert.Contains("label_Gold_Option: 5,000", s);
		Assert.Equal(11, M.UI_Number);
		Run("tap Lobby_Manager Real_Buy");
		// Confirming gives 1,500 + 5,000 = 6,500 gold, spends 5 − 5 = 0 crystals and returns
		// UI_Number to 0.
		Assert.Equal((6500, 0, 0), (PlayerData.Now_Gold, PlayerData.Now_Crystal, M.UI_Number));
		Assert.False(On("popup_RealBuy") || On("panel_Gold_Recharge"));
		// With no crystals left the same offer opens the no-crystal popup, UI_Number 8, and skips
		// the confirm.
		Run("tap Lobby_Manager Open_Gold_Recharge", "tap gold_Offer[0] OnClick");
		Assert.True(On("popup_NO_Crystal"));
		Assert.False(On("popup_RealBuy"));
		Assert.Equal(8, M.UI_Number);
	}

	[Fact]
	public void Billing_refuses_a_cash_pack_and_its_success_answer_credits_the_crystals()
	{
		Lobby();
		Assert.Contains("label_A: 55Crystal", Run("tap Lobby_Manager Open_Crystal_Recharge", "screen"));
		// The billing service refuses pack 1, so the internet-error panel opens and neither
		// crystals nor the purchase count change.
		Assert.Contains("UM_Billing: BuyItem 1 refused", Said("tap cash_Offer[1] OnClick", "wait 0.6"));
		Assert.True(On("panel_InternetBad"));
		Assert.Equal((5, 0), (PlayerData.Now_Crystal, PlayerData.InApp_count));
		Run("key Escape");
		Assert.False(On("panel_InternetBad"));
		Assert.True(On("panel_Crystal_Recharge"));

		// GetCrystal is the success path, called directly: 5 + 55 = 60 crystals, one purchase
		// counted, G_Name cleared, UI_Number 12, all saved.
		M.GetCrystal(1);
		Assert.True(On("panel_InApp_Fin"));
		Assert.Equal((60, 1, "", 12), (PlayerData.Now_Crystal, PlayerData.InApp_count, PlayerData.G_Name, M.UI_Number));
		Assert.Equal((60, 1), (PlayerPrefs.GetInt("Now_Crystal"), PlayerPrefs.GetInt("InApp_count")));
		Assert.Contains("label_Noe_Crystal: 60", Run("key Escape", "screen"));
		Assert.False(On("panel_InApp_Fin"));
	}

	[Fact]
	public void The_walkthrough_opens_each_tab_and_ends_with_the_paid_users_reward()
	{
		// The walkthrough tabs open the player, skill and item panels in turn, each tab closing
		// the one before.
		Lobby(() => { PlayerData.All_Play_Count = 1; PlayerData.G_Name = "Paid"; });
		Run("tap Lobby_Manager Tip_A_Open", "wait 0.6");
		Assert.True(M.panel_Firt_tip_Button_A.activeSelf && On("Player_Panel"));
		Assert.False(M.panel_Firt_tip_Button.activeSelf);
		Run("tap Lobby_Manager Tip_B_Open", "wait 0.6");
		Assert.True(M.panel_Firt_tip_Button_B.activeSelf && On("Skill_Panel"));
		Assert.False(M.panel_Firt_tip_Button_A.activeSelf || On("Player_Panel"));
		Run("tap Lobby_Manager Tip_C_Open", "wait 0.6");
		Assert.True(M.panel_Firt_tip_Button_C.activeSelf && On("Item_Panel"));
		Assert.False(On("Skill_Panel"));
		Run("tap Lobby_Manager Tip_Close", "wait 0.6");
		// Tip_Close returns to the player panel and, with a G_Name of "Paid", opens the paid-user
		// reward and clears the saved name.
		Assert.True(On("panel_PaidUser") && On("Player_Panel"));
		Assert.False(On("panel_Firt_tip_A") || On("Item_Panel"));
		Assert.Equal("", PlayerPrefs.GetString("G_Name"));
		// The reward adds 10 crystals, 5 + 10 = 15, and Get_Crystal_Ten becomes 2.
		Assert.Contains("label_Noe_Crystal: 15", Run("tap Lobby_Manager PaidUser_Get", "screen"));
		Assert.Equal((2, 15), (PlayerPrefs.GetInt("Get_Crystal_Ten"), PlayerPrefs.GetInt("Now_Crystal")));
		Assert.False(On("panel_PaidUser"));

		// A second play does not open the walkthrough.
		Lobby(() => PlayerData.All_Play_Count = 2);
		Assert.False(On("panel_Firt_tip_A"));
	}

	[Fact]
	public void Reward_prompts_reviews_events_and_ending_tips_pay_out()
	{
		// A play count of 10 with the reward unclaimed opens the review and before panels.
		Lobby(() => { PlayerData.All_Play_Count = 10; PlayerData.G_Name = ""; PlayerData.Get_Crystal_Ten = 1; });
		Assert.True(On("panel_Review") && On("panel_Before"));
		Run("tap Lobby_Manager Cancel_Review", "tap Lobby_Manager GoToReview_Second", "wait 1.1");
		// Cancel then the second review button saves Review_Count 10 and pays 10 crystals, 5 + 10
		// = 15.
		Assert.Equal((10, 15, 2), (PlayerPrefs.GetInt("Review_Count"), PlayerData.Now_Crystal, PlayerData.Get_Crystal_Ten));
		Lobby();
		Assert.False(On("panel_Review"));
		// The next opening counts Review_Count down from 10 to 9 and shows no review panel.
		Assert.Equal(9, PlayerPrefs.GetInt("Review_Count"));
		Lobby(() => PlayerData.Review_Count = 0);
		// At a Review_Count of 0, GoToReview opens the store link and marks Review as 1.
		Assert.Contains("OpenURL " + PlayerData.Android_Link, Said("tap Lobby_Manager GoToReview", "wait 1.1"));
		Assert.Equal(1, PlayerData.Review);
		Assert.False(On("panel_Review"));

		// Event C pays into the bonus, which Get_Bonus_Money banks; event A pays gold.
		Lobby(() => { PlayerData.All_Play_Count = 21; PlayerData.Review = 1; });
		Assert.True(On("panel_Event_C"));
		Assert.Contains("label_Get_Gold: 999", Run("tap Lobby_Manager GoToEvent_C", "wait 1.1", "screen"));
		// Event C's 999 goes into the bonus, and Get_Bonus_Money banks it: 1,500 + 999 = 2,499,
		// with get_Coin back to 0.
		Assert.Contains("label_Now_Gold: 2,499", Run("tap Lobby_Manager Get_Bonus_Money", "screen"));
		Assert.Equal((1, 0), (PlayerPrefs.GetInt("Event_C"), Now_Data.me.get_Coin));
		Lobby(() => PlayerData.All_Play_Count = 81);
		Assert.True(On("panel_Event_A"));
		int gold = PlayerData.Now_Gold;
		Run("tap Lobby_Manager GoToEvent_A", "wait 1.1");
		// Event A adds 10,000 gold and saves Event_A as 1.
		Assert.Equal((gold + 10000, 1), (PlayerPrefs.GetInt("Now_Gold"), PlayerPrefs.GetInt("Event_A")));
		Run("tap Lobby_Manager GoToEvent_B");
		Assert.Equal(1, PlayerPrefs.GetInt("Event_B"));
		// Cancel_Event_B clears the Event_B flag that GoToEvent_B set.
		Run("tap Lobby_Manager Cancel_Event_B");
		Assert.Equal(0, PlayerPrefs.GetInt("Event_B"));

		Lobby(() => PlayerData.Endding = 1);
		int crystal = PlayerData.Now_Crystal;
		Assert.True(On("Endding_tip_A"));
		Run("tap Lobby_Manager Close_Endding_tip_A");
		Assert.True(On("Endding_tip_B"));
		Run("tap Lobby_Manager Close_Endding_tip_B");
		// Closing the second ending tip saves Endding_tip as 1 and adds 100 crystals.
		Assert.Equal((1, crystal + 100), (PlayerPrefs.GetInt("Endding_tip"), PlayerPrefs.GetInt("Now_Crystal")));
		Assert.False(On("Endding_tip_B"));
	}

	[Fact]
	public void The_back_key_closes_the_top_panel_or_the_open_popup_and_else_offers_the_exit()
	{
		Lobby();
		// With nothing open, the back key opens the exit popup with UI_Number 3.
		Run("key Escape");
		Assert.True(On("Popup_Exit"));
		Assert.Equal(3, M.UI_Number);
		Run("key Escape", "tap Lobby_Manager Info_Open", "tap Lobby_Manager Reset_Open");
		Assert.False(On("Popup_Exit"));
		Assert.Equal(4, M.UI_Number);
		// The back key closes the reset panel on top and leaves the info panel open under it.
		Run("key Escape");
		Assert.True(On("panel_Info"));
		Assert.False(On("panel_Real_Reset"));
		Run("tap Lobby_Manager Slime_Library_Open", "key Escape");
		Assert.True(On("panel_Info"));
		Assert.False(On("popup_NotYet"));
		Run("key Escape", "tap Lobby_Manager Option_Open");
		Assert.False(On("panel_Info"));
		Assert.Equal(5, M.UI_Number);
		// Opening gold recharge replaces crystal recharge, giving UI_Number 7.
		Run("key Escape", "tap Lobby_Manager Open_Crystal_Recharge", "tap Lobby_Manager Open_Gold_Recharge");
		Assert.False(On("panel_option") || On("panel_Crystal_Recharge"));
		Assert.Equal(7, M.UI_Number);
		// The back key closes the HP popup as well, leaving UI_Number 0 and nothing open.
		Run("key Escape", "tap Lobby_Manager HP_Upgrade_pop", "wait 0.6", "key Escape", "wait 0.6");
		Assert.False(On("panel_Gold_Recharge") || On("Popup_Exit") || M.popup_HpUpgrade[1].gameObject.activeSelf);
		Assert.Equal(0, M.UI_Number);
	}

	[Fact]
	public void Real_Reset_wipes_the_data_and_restarts_and_Exit_goes_to_the_title()
	{
		Lobby(() => { PlayerData.Now_Gold = 9999; Hero(0).Power_Lv = 5; });
		// The back key after Real_Reset leaves the black screen and reset panel in place while the
		// reset runs.
		Run("tap Lobby_Manager Reset_Open", "tap Lobby_Manager Real_Reset", "key Escape");
		Assert.True(On("black_Screen") && On("panel_Real_Reset"));
		// About 1.8 s later the prologue is loaded and prefs hold the start values: 1,500 gold,
		// power level 1 and FirstPlay 0.
		Assert.Contains("scene Prolouge", Run("wait 1.6", "wait 0.2", "screen"));
		Assert.Equal((1500, 1, 0), (PlayerPrefs.GetInt("Now_Gold"), PlayerPrefs.GetInt("CH_Power_Lv_0"), PlayerPrefs.GetInt("FirstPlay")));

		Lobby(() => PlayerData.GameSpeed = 2f);
		// Exit cancels the notifications and sets the time scale to the saved game speed, 2,
		// before the title loads.
		Assert.Contains("UM_Notifications: End_Noti", Said("tap Lobby_Manager Exit"));
		Assert.Equal(2f, Time.timeScale);
		Assert.Contains("scene Title", Run("wait 1.6", "screen"));
	}

	/// <summary>
	/// GotoPlay starts at 1F with the first-floor gold bonus; the other two start from a best of
	/// 250 at 201F and 250F without it.
	/// </summary>
	[Theory]
	[InlineData("GotoPlay", "1F", true)]
	[InlineData("GotoPlay_Recent_100F", "201F", false)]
	[InlineData("GotoPlay_RecentF", "250F", false)]
	public void Each_way_into_a_run_reaches_its_floor_through_Play_Loading(string way, string floor, bool bonus)
	{
		Lobby(() => PlayerData.Best_Stage = 250);
		Run("tap Lobby_Manager " + way, "wait 1.6");
		// After 1.6 s every way is on the loading scene, and 0.2 s later MainPlay shows the floor.
		Assert.Equal("Play_Loading", Engine.SceneName);
		string s = Run("wait 0.2", "screen");
		Assert.Contains("scene MainPlay", s);
		Assert.Contains("stage_Label: " + floor, s);
		Assert.Equal(bonus, PlayerData.GoldBonus1F);
	}

	[Fact]
	public void Rank_achievements_and_sharing_reach_their_services_and_each_share_pays_with_the_carry()
	{
		// Starting just under 100,000,000 shows how shared gold carries over the limit.
		Lobby(() => PlayerData.Now_Gold = 99995000);
		string said = Said("tap Lobby_Manager Rank_Open", "tap Lobby_Manager Architecture_Open", "tap Lobby_Manager Share_to_Facebook",
			"tap Lobby_Manager Share_to_Twitter", "tap Lobby_Manager GoToFaceBook", "wait 1.1", "tap Lobby_Manager GoToTwitter", "wait 1.1");
		foreach (string l in new[] { "UM_GameService: Show_Board", "UM_GameService: Show_Arch", "UM_Social: ScreenshotToFacebook",
			"UM_Social: ScreenshotToTwitter", "UM_Social: ShareLinkToFaceBook", "UM_Social: ShareLinkToTwitter" })
			Assert.Contains(l, said);
		// The shares add 20,000 together: 99,995,000 + 20,000 = 100,015,000, held as 15,000 plus
		// one reserve in Now_Gold_UK.
		Assert.Equal((15000, 1, 1), (PlayerData.Now_Gold, PlayerData.Now_Gold_UK, PlayerData.Facebook_Like));
		Assert.Contains("label_Now_Gold: 100015000", Run("screen"));
	}
}
