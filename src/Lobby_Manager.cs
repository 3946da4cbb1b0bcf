/*
 * Runs the lobby scene: it loads player data, keeps the gold and crystal labels current, and
 * handles lobby buttons for stat, skill and item purchases, reward events, ads, in-app crystals
 * and entry into play. GS gates input: Click_Wait and Close_Popup pause it briefly, and scene
 * changes set End. UI_Number records the topmost overlay so Update can route the back key to its
 * close method. Gold is split into Now_Gold, kept below 100,000,000, and Now_Gold_UK, a count of
 * whole 100,000,000 units; grants carry into the count and spends borrow from it. Upgrades and
 * items open a popup on the first tap and buy on the second.
 */
using UnityEngine;
using System.Collections;

public class Lobby_Manager : MonoBehaviour {

	/// <summary>
	/// Input gate read by Update and by the upgrade and popup handlers. Only Play accepts clicks;
	/// Pause is set for short waits, and End once a scene change has started.
	/// </summary>
	public GameState GS = GameState.Play;

	public GameObject[] Players;
	/// <summary>
	/// Index of the character whose stats are shown. It indexes character_Data and the
	/// per-character popup, label and slider arrays, and the price switches handle only 0 and 1.
	/// Awake leaves it at 1.
	/// </summary>
	public int now_Player_number = 0;
	public int now_choice_Price;

	public UILabel label_Now_Gold;
	public UILabel label_Noe_Crystal; 
	public UILabel label_Get_Gold;

	public GameObject Click_EF;
	public GameObject Go_EF;

	public GameObject Player_Panel;
	public GameObject Skill_Panel;
	public GameObject Item_Panel;

	/// <summary>
	/// These arrays are indexed by skill or item number, the same index that is passed to
	/// Skill_Popup_Open, Skill_Upgrade, Item_Popup_Open and Item_Buy.
	/// </summary>
	public Popup_Skill[] Skill_Popup;
	public Skill_Button[] skill_button;
	public Item_Popup[] item_Popup;
	public Item_Button[] item_Button;
	public Skill_Select_Button[] skill_select_button;

	public GameObject Basic_UI;
	public GameObject Ready_UI;
	public GameObject Skill_select_Popup;
	public Popup_NewSkill popup_NewSkill;

	/// <summary>
	/// Slot in PlayerData.Selected_Skill that Update's case 14 fills with select_skill_number.
	/// </summary>
	public int Select_Slot;

	public GameObject black_Screen;
	public GameObject main_UI;
	public GameObject popup_NO_Gold;
	public GameObject popup_NO_Crystal;
	public GameObject panel_Gold_Recharge;
	public GameObject panel_Crystal_Recharge;
	public GameObject popup_RealBuy;
	public GameObject popup_NotYet;

	/// <summary>
	/// Per-character power popups, level labels and sliders, indexed by now_Player_number. The
	/// private ints below cache the price and the current and next values computed by
	/// Power_Upgrade_Reset, and power_LV is the level the cap is checked against.
	/// </summary>
	public Popup_Status[] popup_PowerUpgrade;
	public UILabel[] label_Power_LV;
	public UISlider[] Power_Lv_Slider;
	public int power_LV = 0;
	int powerUpgrade_Price = 0;
	int powerUpgrade_value = 0;
	int powervalue_Now = 0;

	public Popup_Status[] popup_HpUpgrade;
	public UILabel[] label_Hp_LV;
	public UISlider[] Hp_Lv_Slider;
	/// <summary>
	/// Cached by HP_Upgrade_Reset. HP_Upgrade tests hp_LV and charges hpUpgrade_Price, so the reset
	/// must run after any level or character change before another purchase.
	/// </summary>
	int hp_LV = 0;
	int hpUpgrade_Price = 0;
	float hpUpgrade_value = 0;
	float hpvalue_Now = 0;

	public Popup_Status[] popup_CriticUpgrade;
	public UILabel[] label_Critic_LV;
	public UISlider[] Critic_Lv_Slider;
	/// <summary>
	/// Cached by Critic_Upgrade_Reset and read by Critic_Upgrade in the same way as the HP fields
	/// above.
	/// </summary>
	int critic_LV = 0;
	int criticUpgrade_Price = 0;
	float criticUpgrade_value = 0;
	float criticvalue_Now = 0;

	/// <summary>
	/// select_Gold holds the option index chosen in Open_RealBuy or Buy_Crystal and is read back by
	/// Real_Buy.
	/// </summary>
	int select_Gold;
	int select_Crystal;

	public UILabel label_Crystal_Option;
	public UILabel label_Gold_Option;

	/// <summary>
	/// The popup that Close_Popup is sliding out. It is set at the start of that coroutine and
	/// replaced only by the next run.
	/// </summary>
	GameObject Target_Pop;

	public GameObject panel_CH;
	public GameObject popup_RealBuy_CH;

	public GameObject panel_Slime;
	public GameObject popup_RealBuy_Slime;

	public GameObject panel_Info;
	public GameObject panel_Real_Reset;

	public GameObject panel_option;
	public GameObject Popup_Exit;
	public GameObject panel_InternetBad;
	public GameObject panel_InApp_Fin;

	public GameObject panel_Review;
	public GameObject panel_Facebook;
	public GameObject panel_Event_A;
	public GameObject panel_Event_B;
	public GameObject panel_Event_C;
	public GameObject panel_PaidUser;

	public GameObject Endding_tip_A;
	public GameObject Endding_tip_B;

	public GameObject panel_Firt_tip_A;
	public GameObject panel_Firt_tip_Button;
	public GameObject panel_Firt_tip_Button_A;
	public GameObject panel_Firt_tip_Button_B;
	public GameObject panel_Firt_tip_Button_C;

	public GameObject panel_Before;

	public GameObject[] Tutorial_panel;

	public UILabel   Floor_Label;
	public UILabel Floor_Label_100;

	/// <summary>
	/// Set in Awake to the running lobby instance, so other scripts and this class's own handlers
	/// can reach it.
	/// </summary>
	public static Lobby_Manager me;

	/// <summary>
	/// Code of the topmost overlay, used by the back-key switch in Update: 0 lobby, 1 info, 2
	/// not-yet, 3 exit, 4 reset, 5 options, 6 crystal recharge, 7 gold recharge, 8 no-crystal, 9
	/// new skill, 10 ready screen, 11 exchange confirm, 12 purchase done, 13 no-gold, 14 skill
	/// selection. Open methods set their code, and close methods restore the code of the screen
	/// they return to.
	/// </summary>
	public int UI_Number = 0;
	/// <summary>
	/// Skill id written into Select_Slot when the back key is pressed with UI_Number at 14.
	/// </summary>
	public int select_skill_number = 0;

	public void Awake()
	{
		// Initializes Unity Ads with a game id chosen by platform; any other platform gets no
		// initialization.
		switch (Application.platform)	 
		{
		case  RuntimePlatform.Android :
			UnityEngine.Advertisements.Advertisement.Initialize("ANDROID_GAME_ID");

			break;
		case RuntimePlatform.IPhonePlayer:
			UnityEngine.Advertisements.Advertisement.Initialize("IOS_GAME_ID");
			
			break;
		case RuntimePlatform.WindowsEditor:
			UnityEngine.Advertisements.Advertisement.Initialize("EDITOR_GAME_ID");
			
			break;
		}


		// Lets a loading screen that carried over from the previous scene run its closing
		// coroutine.
		if(Loading.me != null)
			Loading.me.StartCoroutine("Loading_End");


		// Data must be loaded before the label and upgrade refreshes below read PlayerData.
		PlayerData.Load();

		// Restores normal speed; Exit later sets the time scale to PlayerData.GameSpeed on the way
		// out.
		Time.timeScale = 1.0f;
		me = this;
		// PlayerUpdate refreshes only the character at now_Player_number. It therefore runs once
		// for index 0 and once for index 1, which fills both characters' labels and sliders and
		// leaves character 1 selected.
		PlayerUpdate();
		now_Player_number = 1;
		PlayerUpdate();
		GoldUpdate();


		// Floor_Label_100 shows the first floor of the hundred-floor block that holds the best
		// stage, the same stage GotoPlay_Recent_100F starts at. A best of 257 gives
		// (256/100)*100+1 = 201, and a best of 100 gives 1.
		Floor_Label.text = string.Format("{0}F" , PlayerData.Best_Stage);

		Floor_Label_100.text = string.Format("{0}F" , ((PlayerData.Best_Stage-1)/100)*100 +1);
	}

	public void Start()
	{
		SoundManager.me.PlayBGM_Lobby();
		Player_Magician.me.animator.SetBool("Idle",false);

		// Decides which reward or event panel, if any, greets the player on entering the lobby.
		EventUpdate();

		UM_Ad.me.Post_Load();
	}

	void Update()
	{
		// Only the back key is handled, and only while GS is Play, so it is ignored during popup
		// slides, Click_Wait and scene changes.
		if(GS == GameState.Play)
		{ 
			//Back_button in android 
			if (Input.GetKeyDown(KeyCode.Escape)) 
			{
				// The failed-purchase notice is checked before UI_Number, so the back key closes
				// it whatever code is set.
				if(panel_InternetBad.active)
				{
					InAppFail_Close();
					return;
				}

				switch(UI_Number)
				{
				// On the bare lobby the back key first slides away an open stat, skill or item
				// popup. Only when none is open does it ask to exit.
				case 0:
					
					bool popup_Open = false;
					
					for(int i = 0 ; i < popup_PowerUpgrade.Length ; i++)
					{
						if(popup_PowerUpgrade[i].gameObject.active)
							popup_Open = true;
					}
					for(int i = 0 ; i < popup_HpUpgrade.Length ; i++)
					{
						if(popup_HpUpgrade[i].gameObject.active)
							popup_Open = true;
					}
					for(int i = 0 ; i < popup_CriticUpgrade.Length ; i++)
					{
						if(popup_CriticUpgrade[i].gameObject.active)
							popup_Open = true;
					}
					for(int i = 0 ; i < Skill_Popup.Length ; i ++)
					{
						if(Skill_Popup[i].gameObject.active)
							popup_Open = true;
					}
					for(int i = 0 ; i < item_Popup.Length ; i ++)
					{
						if(item_Popup[i].gameObject.active)
							popup_Open = true;
					}

					if(! popup_Open)
						Exit_Open();
					else
						StartCoroutine("Close_Popup");
					break;
				case 1 : Info_Close(); break;
				case 2 : NotYet_Close(); break;
				case 3 : Exit_Close();break;
				case 4 : Reset_Close();break;
				case 5 : Option_Close();break;
				// Codes 6 and 7 both close both recharge panels, since either one may be showing.
				case 6 : Close_Crystal_Recharge();Close_Gold_Recharge(); break;
				case 7 : Close_Crystal_Recharge();Close_Gold_Recharge(); break;
				case 8 : Close_NoCrystal();break;
				case 9 : Close_New_Skill();break;
				case 10 : Back_To_Ready();break;
				case 11 : Close_RealBuy();break;
				case 12 : GetCrystal_Close();break;
				case 13 : Close_NoGold();break;
				// In skill selection the back key commits the highlighted skill to Select_Slot and
				// saves it before returning to the ready screen; it does not discard the choice.
				case 14 : 
					SoundManager.me.Click();
					PlayerData.Selected_Skill[me.Select_Slot] = select_skill_number;
					PlayerData.Save_Skill();
					me.SelectSkill_Update();
					UI_Number = 10;
					break;
				}
			}
		}
	}

	/// <summary>
	/// Checks the saved counters on lobby entry. The order matters: several branches return early
	/// and skip the later checks for that visit. The first-use panel is shown while G_Name is empty
	/// and Get_Crystal_Ten is 1. Both claim paths and both paid-user buttons set Get_Crystal_Ten to
	/// 2, so the panel stops appearing.
	/// </summary>
	public void EventUpdate()
	{
		//첫사용시.
		if(PlayerData.G_Name == string.Empty && PlayerData.Get_Crystal_Ten == 1)
		{
			SoundManager.me.Congretu();
			panel_Before.SetActive(true);
		}

		//유저이벤트
		if(PlayerData.All_Play_Count >= 1 && PlayerData.G_Name != string.Empty)
		{
			// G_Name is still set after a play only until the first-tip tour ends, because
			// Tip_Close clears it. The tour therefore opens once, and on that visit none of the
			// checks below run.
			First_Tip_Open();
			return;
		}		
		if(PlayerData.All_Play_Count >= 10)
		{
			//별평점 업데이트
			if(PlayerData.Review == 0)
			{
				// Review_Count counts down lobby visits. From the tenth play on, each visit lowers
				// it by one, and at 0 the review panel opens and ends the check. Cancel_Review
				// sets it to 10, so the panel returns on the eleventh visit after that.
				if(PlayerData.Review_Count == 0) 
				{
					SoundManager.me.Congretu();
					panel_Review.SetActive(true);
					return;
				}
				else
				{
					PlayerData.Review_Count--;
					PlayerData.Save();
				}
			}

			// At most one of these four panels opens per visit. Event_C shows past 20 plays while
			// its flag is 0, again at exactly 25 and 40 plays whatever the flag, and past 50 plays
			// if it was declined once (value 2). Event_A shows past 80 plays until it is set to 1.
			if(PlayerData.All_Play_Count > 20 && PlayerData.Event_C == 0)
			{
				SoundManager.me.Congretu();
				panel_Event_C.SetActive(true);
			}
			else if(PlayerData.All_Play_Count == 25 || PlayerData.All_Play_Count == 40)
			{
				SoundManager.me.Congretu();
				panel_Event_C.SetActive(true);
			}
			else if(PlayerData.All_Play_Count > 50 && PlayerData.Event_C == 2)
			{
				SoundManager.me.Congretu();
				panel_Event_C.SetActive(true);
			}
			else if(PlayerData.All_Play_Count > 80 && PlayerData.Event_A == 0)
			{
				SoundManager.me.Congretu();
				panel_Event_A.SetActive(true);
			}

			//엔딩 추가 재화 업데이트
			if(PlayerData.Endding > 0&& PlayerData.Endding_tip == 0)
			{
				// After the ending has been reached, the two-step ending tip runs once.
				// Close_Endding_tip_B increments Endding_tip, which keeps this branch closed
				// afterwards.
				SoundManager.me.Congretu();
				Endding_tip_A.SetActive(true);
				return;
			}
		}

	}

	/// <summary>
	/// Coroutine that must be started with StartCoroutine. It opens the store page for the
	/// platform, waits a second, then sets Review to 1 so EventUpdate stops prompting.
	/// </summary>
	public IEnumerator GoToReview()
	{
		SoundManager.me.Click_2();
		panel_Review.SetActive(false);
		Debug.Log("Review.");
		switch (Application.platform) 
		{
		case RuntimePlatform.Android :
			Application.OpenURL (PlayerData.Android_Link);
			break;
		case RuntimePlatform.IPhonePlayer:
			Application.OpenURL (PlayerData.IOS_Link);
			break;
		}
		
		yield return new WaitForSeconds(1);
		PlayerData.Review = 1;
		GoldUpdate();
	}


	public void Cancel_Review()
	{
		SoundManager.me.Click_2();
		panel_Review.SetActive(false);
		// Restarts the ten-visit countdown that EventUpdate runs before asking again.
		PlayerData.Review_Count = 10;
		PlayerData.Save();
	}
	
	/// <summary>
	/// First-use reward: opens the store page and, a second later, grants 10 crystals. Setting
	/// Get_Crystal_Ten to 2 keeps the panel from reopening. Cancel_Review_Second grants the same
	/// reward without opening the page.
	/// </summary>
	public IEnumerator GoToReview_Second()
	{
		SoundManager.me.Click_2();
		panel_Before.SetActive(false);
		
		switch (Application.platform) 
		{
		case RuntimePlatform.Android :
			Application.OpenURL (PlayerData.Android_Link);
			break;
		case RuntimePlatform.IPhonePlayer:
			Application.OpenURL (PlayerData.IOS_Link);
			break;
		}
		
		yield return new WaitForSeconds(1);
		SoundManager.me.GetCrystal();
		PlayerData.Now_Crystal += 10;
		PlayerData.Get_Crystal_Ten = 2;
		GoldUpdate();
	}
	
	
	public void Cancel_Review_Second()
	{
		panel_Before.SetActive(false);
		SoundManager.me.GetCrystal();
		PlayerData.Now_Crystal += 10;
		PlayerData.Get_Crystal_Ten = 2;
		GoldUpdate();
		PlayerData.Save();
	}


	/// <summary>
	/// Shares a link, then after one second grants 10,000 gold with the usual carry: 99,995,000
	/// plus 10,000 becomes 5,000, with Now_Gold_UK raised by one. GoToTwitter does the same through
	/// the other share call, and both set Facebook_Like.
	/// </summary>
	public IEnumerator GoToFaceBook()
	{
		SoundManager.me.Click_2();

		Debug.Log("Dalnenia.");
		panel_Facebook.SetActive(false);
		Share_Link_to_Facebook();
		
		yield return new WaitForSeconds(1);
		SoundManager.me.GetCoins();
		PlayerData.Now_Gold += 10000;
		if(PlayerData.Now_Gold >= 100000000)
		{
			PlayerData.Now_Gold %= 100000000;
			PlayerData.Now_Gold_UK++;
		}
		PlayerData.Facebook_Like = 1;

		GoldUpdate();
	}
	
	
	public IEnumerator GoToTwitter()
	{
		SoundManager.me.Click_2();

		Debug.Log("Twitter.");
		panel_Facebook.SetActive(false);
		Share_Link_to_Twitter();
		
		yield return new WaitForSeconds(1);

		SoundManager.me.GetCoins();
		PlayerData.Now_Gold += 10000;
		if(PlayerData.Now_Gold >= 100000000)
		{
			PlayerData.Now_Gold %= 100000000;
			PlayerData.Now_Gold_UK++;
		}
		PlayerData.Facebook_Like = 1;
		
		GoldUpdate();
	}

	/// <summary>
	/// Declining also sets Facebook_Like to 1.
	/// </summary>
	public void Cancel_Facebook()
	{
		PlayerData.Facebook_Like = 1;
		panel_Facebook.SetActive(false);
		PlayerData.Save();
	}

	/// <summary>
	/// Opens another app's store page and, after a second, grants 10,000 gold. Event_A becomes 1
	/// whether the offer is accepted here or declined, which ends EventUpdate's past-80-plays
	/// branch.
	/// </summary>
	public IEnumerator GoToEvent_A()
	{
		panel_Event_A.SetActive(false);
		SoundManager.me.Click_2();
		switch (Application.platform) 
		{
		case RuntimePlatform.Android :
			Application.OpenURL ("https://play.google.com/store/apps/details?id=com.example.WeddingRun");
			break;
		case RuntimePlatform.IPhonePlayer:
			Application.OpenURL ("https://itunes.apple.com/us/app/weddingrun/id000000001");
			break;
		}

		yield return new WaitForSeconds(1);
		SoundManager.me.GetCoins();
		PlayerData.Now_Gold += 10000;
		if(PlayerData.Now_Gold >= 100000000)
		{
			PlayerData.Now_Gold %= 100000000;
			PlayerData.Now_Gold_UK++;
		}
		PlayerData.Event_A = 1;
		
		GoldUpdate();
		PlayerData.Save();
	}

	public void Cancel_Event_A()
	{
		PlayerData.Event_A = 1;
		panel_Event_A.SetActive(false);
		PlayerData.Save();
	}

	/// <summary>
	/// The Event_B panel is opened from Ready_To_Go. Accepting opens the store page and sets
	/// Event_B to 1, with no reward.
	/// </summary>
	public void GoToEvent_B()
	{
		SoundManager.me.Click_2();
		panel_Event_B.SetActive(false);
		switch (Application.platform) 
		{
		case RuntimePlatform.Android :
			Application.OpenURL ("https://play.google.com/store/apps/details?id=com.example.Dungeon999F");
			break;
		case RuntimePlatform.IPhonePlayer:
			Application.OpenURL ("https://itunes.apple.com/app/dungeon-999f/id000000002");
			break;
		}

		PlayerData.Event_B = 1;

		PlayerData.Save();
	}
	
	public void Cancel_Event_B()
	{
		PlayerData.Event_B = 0;
		panel_Event_B.SetActive(false);
		PlayerData.Save();
	}
	
	/// <summary>
	/// The 999 coins go through CoinGet into the pending coin count, not straight into Now_Gold;
	/// Get_Bonus_Money moves them later.
	/// </summary>
	public IEnumerator GoToEvent_C()
	{
		panel_Event_C.SetActive(false);
		SoundManager.me.Click_2();
		switch (Application.platform) 
		{
		case RuntimePlatform.Android :
			Application.OpenURL ("https://links.example/event-c-android");
			break;
		case RuntimePlatform.IPhonePlayer:
			Application.OpenURL ("https://links.example/event-c-ios");
			break;
		}
		yield return new WaitForSeconds(1);
		
		PlayerData.Event_C = 1;
		
		CoinGet(999);
		PlayerData.Save();
	}
	
	/// <summary>
	/// The first decline sets 2, which lets EventUpdate reopen the panel past 50 plays. A decline
	/// at 2 sets 3, which no longer matches that branch; the 25 and 40 play branch ignores the
	/// flag.
	/// </summary>
	public void Cancel_Event_C()
	{
		if(PlayerData.Event_C == 2)
			PlayerData.Event_C = 3;		
		else
			PlayerData.Event_C = 2;
		
		panel_Event_C.SetActive(false);
		PlayerData.Save();
	}

	/// <summary>
	/// Tip A only hands over to tip B. Closing B is what counts the tip as seen and pays 100
	/// crystals.
	/// </summary>
	public void Close_Endding_tip_A()
	{
		SoundManager.me.Click_2();
		Endding_tip_A.SetActive(false);
		Endding_tip_B.SetActive(true);
	}

	public void Close_Endding_tip_B()
	{
		SoundManager.me.Click_2();
		Endding_tip_B.SetActive(false);
		PlayerData.Endding_tip ++;
		CrystalGet(100);
	}


	/// <summary>
	/// Adds to Now_Data.me.get_Coin, a pending amount shown in label_Get_Gold, rather than to the
	/// wallet.
	/// </summary>
	public void CoinGet(int Count)
	{
		Now_Data.me.get_Coin += Count;
		SoundManager.me.GetCoin();
		Get_GoldUpdate();
		PlayerData.Save();
	}

	/// <summary>
	/// Crystals have no carry split, so the count is added directly and saved.
	/// </summary>
	public void CrystalGet(int Count)
	{
		PlayerData.Now_Crystal += Count;
		SoundManager.me.GetCrystal();
		GoldUpdate();
		PlayerData.Save();
	}

	/// <summary>
	/// Moves the pending coins into Now_Gold with one carry step, then zeroes the pending count.
	/// With nothing pending the effect still spawns, but the labels are left as they are.
	/// </summary>
	public void Get_Bonus_Money()
	{
		SoundManager.me.GetCoins();
		PlayerData.Now_Gold += Now_Data.me.get_Coin;
		if(PlayerData.Now_Gold >= 100000000)
		{
			PlayerData.Now_Gold %= 100000000;
			PlayerData.Now_Gold_UK++;
		}
		Now_Data.Make_OBJ(Now_Data.me.effect_Hitted, ref Now_Data.effect_Hitted_Number,label_Get_Gold.gameObject.transform.position);
		if(Now_Data.me.get_Coin > 0)
		{
			Now_Data.me.get_Coin = 0;
			Debug.Log("여기도 광고넣기 좋을 듯.");
			GoldUpdate();
		}
	}

	/// <summary>
	/// Blocks GS-gated clicks for 0.1 seconds after an upgrade tap; taps that arrive within that
	/// window fail the GS checks and are ignored.
	/// </summary>
	public IEnumerator Click_Wait()
	{
		GS = GameState.Pause;
		yield return new WaitForSeconds(0.1f);
		GS = GameState.Play;
	}
	
	/// <summary>
	/// Refreshes all three stats, but only for the character at now_Player_number.
	/// </summary>
	public void PlayerUpdate()
	{
		Power_Upgrade_Reset();
		HP_Upgrade_Reset();
		Critic_Upgrade_Reset();
	}
	
	/// <summary>
	/// Refreshes only the pending-coin label, with an effect spawned at its position.
	/// </summary>
	public void Get_GoldUpdate()
	{
		Now_Data.Make_OBJ(Now_Data.me.effect_Hitted, ref Now_Data.effect_Hitted_Number,label_Get_Gold.gameObject.transform.position);
		label_Get_Gold.text = string.Format("{0:N0}",Now_Data.me.get_Coin);
		
	}
	
	/// <summary>
	/// Redraws the pending, wallet and crystal labels and spawns an effect at the wallet label. It
	/// is called after nearly every balance change.
	/// </summary>
	public void GoldUpdate()
	{
		Now_Data.Make_OBJ(Now_Data.me.effect_Hitted, ref Now_Data.effect_Hitted_Number,label_Now_Gold.gameObject.transform.position);
		label_Get_Gold.text = string.Format("{0:N0}",Now_Data.me.get_Coin);
		label_Now_Gold.text = string.Format("{0:N0}",PlayerData.Now_Gold);

		// With whole units held, the display is the unit count followed by Now_Gold padded to
		// eight digits: 3 units and 5,000 show as 300005000.
		if(PlayerData.Now_Gold_UK >0)
			label_Now_Gold.text = string.Format("{0:N0}{1:00000000}",PlayerData.Now_Gold_UK,PlayerData.Now_Gold);
		

		label_Noe_Crystal.text = string.Format("{0:N0}",PlayerData.Now_Crystal);
		
	}
	
	
	/// <summary>
	/// These only switch the index. The reset methods, for example through PlayerUpdate, must run
	/// before the labels and cached prices follow.
	/// </summary>
	public void Player_Change_A()
	{
		now_Player_number = 0;
	}
	
	public void Player_Change_B()
	{
		now_Player_number = 1;
	}
	
	/// <summary>
	/// The first tap opens this character's popup, and a tap while it is open buys a level.
	/// Close_Popup is started before the new popup is activated, so its scan, which runs at once up
	/// to the coroutine's first yield, sees the popup being replaced and not the new one.
	/// </summary>
	public void Power_Upgrade_pop()
	{
		if(GS == GameState.Play)
		{
			if(! popup_PowerUpgrade[now_Player_number].gameObject.active)
			{
				StartCoroutine("Close_Popup");
				SoundManager.me.Click();
				// The price row is re-enabled because the max-level branch of Power_Upgrade_Reset
				// hides it. The reset hides it again if the level is still capped.
				popup_PowerUpgrade[now_Player_number].price_Text.gameObject.transform.parent.gameObject.SetActive(true);
				popup_PowerUpgrade[now_Player_number].gameObject.SetActive(true);
				Power_Upgrade_Reset();
			}
			else
			{
				Power_Upgrade();
			}
		}
	}
	
	/// <summary>
	/// Allows levels up to 99 before the ending and up to 999 after it. Gold is checked against the
	/// price cached by the last Power_Upgrade_Reset.
	/// </summary>
	public void Power_Upgrade()	
	{
		if(GS == GameState.Play)
		{
			if(PlayerData.Endding >= 1 || power_LV < 99)
			{
				if(power_LV < 999)
				{
					StartCoroutine("Click_Wait");
					// Refuses only when Now_Gold is short and there are no whole units to break.
					if(PlayerData.Now_Gold < powerUpgrade_Price && PlayerData.Now_Gold_UK == 0)
					{
						SoundManager.me.Warning();
						popup_NO_Gold.SetActive(true);
						UI_Number = 13;
					}
					else
					{
						SoundManager.me.Gold_Spend();
						// Borrows one unit when Now_Gold alone is short: 1 unit, 30,000 gold and a
						// price of 50,000 become 0 units and 100,030,000 - 50,000 = 99,980,000.
						if(PlayerData.Now_Gold_UK > 0 && PlayerData.Now_Gold < powerUpgrade_Price)
						{
							PlayerData.Now_Gold_UK --;
							PlayerData.Now_Gold += 100000000;
						}
						
						PlayerData.Now_Gold -= powerUpgrade_Price;
						PlayerData.All_Spend_Gold_ToUpgrade+= powerUpgrade_Price;
						PlayerData.character_Data[now_Player_number].Power_Lv += 1;
						
						
						PlayerData.Save();
						PlayerData.Save_Status();
						
						// The reset must follow the level change, since it re-reads character_Data
						// and recomputes power_LV and the next price.
						Power_Upgrade_Reset();
						GoldUpdate();
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Reads the selected character's level and fills the popup. Below the cap it shows the price
	/// at the current level and the values now &gt;&gt; next. At the cap it shows only the current
	/// value, hides the price row, shows max_Word and moves the value labels to fixed positions.
	/// </summary>
	public void Power_Upgrade_Reset()
	{
		power_LV = PlayerData.character_Data[now_Player_number].Power_Lv;
		// The cap is 99 until PlayerData.Endding is at least 1, then 999.
		if(power_LV<99 || (PlayerData.Endding >= 1 && power_LV < 999))
		{
			switch(now_Player_number)
			{
			case 0:
				powerUpgrade_Price = GameData.Swordman_Power_Price(PlayerData.character_Data[now_Player_number].Power_Lv);
				powerUpgrade_value = GameData.Swordman_Power(PlayerData.character_Data[now_Player_number].Power_Lv + 1);
				powervalue_Now = GameData.Swordman_Power(PlayerData.character_Data[now_Player_number].Power_Lv);
				break;
			case 1:
				powerUpgrade_Price = GameData.Wizard_Power_Price(PlayerData.character_Data[now_Player_number].Power_Lv);
				powerUpgrade_value = GameData.Wizard_Power(PlayerData.character_Data[now_Player_number].Power_Lv + 1);
				powervalue_Now = GameData.Wizard_Power(PlayerData.character_Data[now_Player_number].Power_Lv);
				break;
			}

			popup_PowerUpgrade[now_Player_number].max_Word.SetActive(false);
			popup_PowerUpgrade[now_Player_number].word.SetActive(true);
			label_Power_LV[now_Player_number].text = string.Format("LV.{0}" , power_LV);
			popup_PowerUpgrade[now_Player_number].skill_LV.text = string.Format("LV.{0}" , power_LV);
			popup_PowerUpgrade[now_Player_number].price_Text.text = string.Format("{0:N0}" , powerUpgrade_Price);
			popup_PowerUpgrade[now_Player_number].value_Text.text = string.Format("{0:N0} [FFFFFF]>>[-] {1:N0}" , powervalue_Now , powerUpgrade_value);
			
		}
		else
		{
			switch(now_Player_number)
			{
			case 0:
				powerUpgrade_Price = GameData.Swordman_Power_Price(PlayerData.character_Data[now_Player_number].Power_Lv);
				powerUpgrade_value = GameData.Swordman_Power(PlayerData.character_Data[now_Player_number].Power_Lv);
				powervalue_Now = GameData.Swordman_Power(PlayerData.character_Data[now_Player_number].Power_Lv);
				break;
			case 1:
				powerUpgrade_Price = GameData.Wizard_Power_Price(PlayerData.character_Data[now_Player_number].Power_Lv);
				powerUpgrade_value = GameData.Wizard_Power(PlayerData.character_Data[now_Player_number].Power_Lv);
				powervalue_Now = GameData.Wizard_Power(PlayerData.character_Data[now_Player_number].Power_Lv);
				break;
			}
			
			popup_PowerUpgrade[now_Player_number].max_Word.SetActive(true);
			popup_PowerUpgrade[now_Player_number].word.SetActive(false);
			label_Power_LV[now_Player_number].text = string.Format("LV.{0}" , power_LV);
			popup_PowerUpgrade[now_Player_number].skill_LV.text = string.Format("LV.{0}" , power_LV);
			popup_PowerUpgrade[now_Player_number].price_Text.gameObject.transform.parent.gameObject.SetActive(false);
			popup_PowerUpgrade[now_Player_number].value_Text.text = string.Format("{0}" , powervalue_Now );
			
			popup_PowerUpgrade[now_Player_number].value_name.transform.localPosition = new Vector3(0 , -38 , 0);
			popup_PowerUpgrade[now_Player_number].value_Text.transform.localPosition = new Vector3(0 , -62 , 0);
		}

		// The slider fraction uses the cap that applies: level 50 shows 50/99 ≈ 0.51 before the
		// ending and 50/999 ≈ 0.05 after it.
		if(PlayerData.Endding == 0)
			Power_Lv_Slider[now_Player_number].sliderValue = power_LV/99f;
		else
			Power_Lv_Slider[now_Player_number].sliderValue = power_LV/999f;
	}

	
	/// <summary>
	/// Same open-then-buy flow as Power_Upgrade_pop, for HP.
	/// </summary>
	public void HP_Upgrade_pop()
	{
		if(GS == GameState.Play)
		{
			if(! popup_HpUpgrade[now_Player_number].gameObject.active)
			{
				StartCoroutine("Close_Popup");
				SoundManager.me.Click();
				popup_HpUpgrade[now_Player_number].price_Text.gameObject.transform.parent.gameObject.SetActive(true);
				popup_HpUpgrade[now_Player_number].gameObject.SetActive(true);
				HP_Upgrade_Reset();
			}
			else
			{
				HP_Upgrade();
			}
		}
	}
	
	/// <summary>
	/// Same gate, borrow step and save-then-reset order as Power_Upgrade, acting on HP_Lv.
	/// </summary>
	public void HP_Upgrade()	
	{
		if(GS == GameState.Play)
		{
			if(hp_LV < 99 ||PlayerData.Endding >= 1)
			{
				if(hp_LV < 999)
				{
					StartCoroutine("Click_Wait");
					if(PlayerData.Now_Gold < hpUpgrade_Price && PlayerData.Now_Gold_UK == 0)
					{
						SoundManager.me.Warning();
						popup_NO_Gold.SetActive(true);
						UI_Number = 13;
					}
					else
					{
						SoundManager.me.Gold_Spend();
						if(PlayerData.Now_Gold_UK > 0 && PlayerData.Now_Gold < hpUpgrade_Price)
						{
							PlayerData.Now_Gold_UK --;
							PlayerData.Now_Gold += 100000000;
						}
						
						PlayerData.Now_Gold -= hpUpgrade_Price;
						PlayerData.All_Spend_Gold_ToUpgrade+= hpUpgrade_Price;
						PlayerData.character_Data[now_Player_number].HP_Lv += 1;
						
						PlayerData.Save();
						PlayerData.Save_Status();
						
						HP_Upgrade_Reset();
						GoldUpdate();
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Mirrors Power_Upgrade_Reset, including the 99/999 cap, with float HP values.
	/// </summary>
	public void HP_Upgrade_Reset()
	{
		hp_LV = PlayerData.character_Data[now_Player_number].HP_Lv;
		if(hp_LV<99 || (PlayerData.Endding >= 1 &&hp_LV < 999))
		{
			switch(now_Player_number)
			{
			case 0:
				hpUpgrade_Price = GameData.Swordman_HP_Price(PlayerData.character_Data[now_Player_number].HP_Lv);
				hpUpgrade_value = GameData.Swordman_HP(PlayerData.character_Data[now_Player_number].HP_Lv + 1);
				hpvalue_Now = GameData.Swordman_HP(PlayerData.character_Data[now_Player_number].HP_Lv);
				break;
			case 1:
				hpUpgrade_Price = GameData.Wizard_HP_Price(PlayerData.character_Data[now_Player_number].HP_Lv);
				hpUpgrade_value = GameData.Wizard_HP(PlayerData.character_Data[now_Player_number].HP_Lv + 1);
				hpvalue_Now = GameData.Wizard_HP(PlayerData.character_Data[now_Player_number].HP_Lv);
				break;
			}
			
			popup_HpUpgrade[now_Player_number].max_Word.SetActive(false);
			popup_HpUpgrade[now_Player_number].word.SetActive(true);
			label_Hp_LV[now_Player_number].text = string.Format("LV.{0}" , hp_LV);
			popup_HpUpgrade[now_Player_number].skill_LV.text = string.Format("LV.{0}" , hp_LV);
			popup_HpUpgrade[now_Player_number].price_Text.text = string.Format("{0:N0}" , hpUpgrade_Price);
			popup_HpUpgrade[now_Player_number].value_Text.text = string.Format("{0:N0} [FFFFFF]>>[-] {1:N0}" , hpvalue_Now , hpUpgrade_value);
			
			
		}
		else
		{
			switch(now_Player_number)
			{
			case 0:
				hpUpgrade_Price = GameData.Swordman_HP_Price(PlayerData.character_Data[now_Player_number].HP_Lv);
				hpUpgrade_value = GameData.Swordman_HP(PlayerData.character_Data[now_Player_number].HP_Lv);
				hpvalue_Now = GameData.Swordman_HP(PlayerData.character_Data[now_Player_number].HP_Lv);
				break;
			case 1:
				hpUpgrade_Price = GameData.Wizard_HP_Price(PlayerData.character_Data[now_Player_number].HP_Lv);
				hpUpgrade_value = GameData.Wizard_HP(PlayerData.character_Data[now_Player_number].HP_Lv);
				hpvalue_Now = GameData.Wizard_HP(PlayerData.character_Data[now_Player_number].HP_Lv);
				break;
			}
			
			popup_HpUpgrade[now_Player_number].max_Word.SetActive(true);
			popup_HpUpgrade[now_Player_number].word.SetActive(false);
			label_Hp_LV[now_Player_number].text = string.Format("LV.{0}" , hp_LV);
			popup_HpUpgrade[now_Player_number].skill_LV.text = string.Format("LV.{0}" , hp_LV);
			popup_HpUpgrade[now_Player_number].price_Text.gameObject.transform.parent.gameObject.SetActive(false);
			popup_HpUpgrade[now_Player_number].value_Text.text = string.Format("{0}" , hpvalue_Now );
			popup_HpUpgrade[now_Player_number].value_name.transform.localPosition = new Vector3(0 , -38 , 0);
			popup_HpUpgrade[now_Player_number].value_Text.transform.localPosition = new Vector3(0 , -62 , 0);
		}
		
		
		if(PlayerData.Endding == 0)
			Hp_Lv_Slider[now_Player_number].sliderValue = hp_LV/99f;
		else
			Hp_Lv_Slider[now_Player_number].sliderValue = hp_LV/999f;
	}
	
	
	
	/// <summary>
	/// Same open-then-buy flow as Power_Upgrade_pop, for the critic stat.
	/// </summary>
	public void Critic_Upgrade_pop()
	{
		if(GS == GameState.Play)
		{
			if(! popup_CriticUpgrade[now_Player_number].gameObject.active)
			{
				StartCoroutine("Close_Popup");
				SoundManager.me.Click();
				popup_CriticUpgrade[now_Player_number].price_Text.gameObject.transform.parent.gameObject.SetActive(true);
				popup_CriticUpgrade[now_Player_number].gameObject.SetActive(true);
				Critic_Upgrade_Reset();
			}
			else
			{
				Critic_Upgrade();
			}
		}
	}
	
	/// <summary>
	/// Follows the HP rules, except that character 0 stays capped at 99 even after the ending.
	/// </summary>
	public void Critic_Upgrade()	
	{
		if(GS == GameState.Play)
		{
			if(critic_LV < 99 ||PlayerData.Endding > 0)
			{
				if(critic_LV < 999)
				{
					// The tests above let any level below 999 through once Endding is set, so
					// character 0 is stopped here at 99.
					if(now_Player_number == 0 && critic_LV >= 99)
						return;

					StartCoroutine("Click_Wait");
					if(PlayerData.Now_Gold < criticUpgrade_Price && PlayerData.Now_Gold_UK == 0)
					{
						SoundManager.me.Warning();
						popup_NO_Gold.SetActive(true);
						UI_Number = 13;
					}
					else
					{
						SoundManager.me.Gold_Spend();
						if(PlayerData.Now_Gold_UK > 0 && PlayerData.Now_Gold < criticUpgrade_Price)
						{
							PlayerData.Now_Gold_UK --;
							PlayerData.Now_Gold += 100000000;
						}
						
						PlayerData.Now_Gold -= criticUpgrade_Price;
						PlayerData.All_Spend_Gold_ToUpgrade+= criticUpgrade_Price;
						PlayerData.character_Data[now_Player_number].Critic_Lv += 1;
						
						PlayerData.Save();
						PlayerData.Save_Status();
						
						Critic_Upgrade_Reset();
						GoldUpdate();
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Fills the critic popup the same way as the other resets. Character 0's values are shown as
	/// percentages with two decimals, and character 1's as plain numbers.
	/// </summary>
	public void Critic_Upgrade_Reset()
	{
		critic_LV = PlayerData.character_Data[now_Player_number].Critic_Lv;
		if(critic_LV<99 || (PlayerData.Endding >= 1 &&critic_LV < 999))
		{
			// Character 0 at 99 or more gets the max-level layout, even though the outer test
			// passes for it after the ending.
			if(now_Player_number == 0 && critic_LV >=  99)
			{
				criticUpgrade_Price = GameData.Swordman_Critic_Price(PlayerData.character_Data[now_Player_number].Critic_Lv);
				criticUpgrade_value = GameData.Swordman_Critic(PlayerData.character_Data[now_Player_number].Critic_Lv);
				criticvalue_Now = GameData.Swordman_Critic(PlayerData.character_Data[now_Player_number].Critic_Lv);

				popup_CriticUpgrade[now_Player_number].max_Word.SetActive(true);
				popup_CriticUpgrade[now_Player_number].word.SetActive(false);
				label_Critic_LV[now_Player_number].text = string.Format("LV.{0}" , critic_LV);
				popup_CriticUpgrade[now_Player_number].skill_LV.text = string.Format("LV.{0}" , critic_LV);
				popup_CriticUpgrade[now_Player_number].price_Text.gameObject.transform.parent.gameObject.SetActive(false);
				popup_CriticUpgrade[now_Player_number].value_Text.text = string.Format("{0:N2}%" , criticvalue_Now);
				popup_CriticUpgrade[now_Player_number].value_name.transform.localPosition = new Vector3(0 , -38 , 0);
				popup_CriticUpgrade[now_Player_number].value_Text.transform.localPosition = new Vector3(0 , -62 , 0);
			}
			else
			{
				switch(now_Player_number)
				{
				case 0:
					criticUpgrade_Price = GameData.Swordman_Critic_Price(PlayerData.character_Data[now_Player_number].Critic_Lv);
					criticUpgrade_value = GameData.Swordman_Critic(PlayerData.character_Data[now_Player_number].Critic_Lv + 1);
					criticvalue_Now = GameData.Swordman_Critic(PlayerData.character_Data[now_Player_number].Critic_Lv);
					break;
				case 1:
					criticUpgrade_Price = GameData.Wizard_Critic_Price(PlayerData.character_Data[now_Player_number].Critic_Lv);
					criticUpgrade_value = GameData.Wizard_Critic(PlayerData.character_Data[now_Player_number].Critic_Lv + 1);
					criticvalue_Now = GameData.Wizard_Critic(PlayerData.character_Data[now_Player_number].Critic_Lv);
					break;
				}
				
				popup_CriticUpgrade[now_Player_number].max_Word.SetActive(false);
				popup_CriticUpgrade[now_Player_number].word.SetActive(true);
				label_Critic_LV[now_Player_number].text = string.Format("LV.{0}" , critic_LV);
				popup_CriticUpgrade[now_Player_number].skill_LV.text = string.Format("LV.{0}" , critic_LV);
				popup_CriticUpgrade[now_Player_number].price_Text.text = string.Format("{0:N0}" , criticUpgrade_Price);

				if(now_Player_number == 0)
					popup_CriticUpgrade[now_Player_number].value_Text.text = string.Format("{0:N2}% [FFFFFF]>>[-] {1:N2}%" , criticvalue_Now , criticUpgrade_value);
				else
					popup_CriticUpgrade[now_Player_number].value_Text.text = string.Format("{0:N2} [FFFFFF]>>[-] {1:N2}" , criticvalue_Now , criticUpgrade_value);
			}
		}
		else
		{
			switch(now_Player_number)
			{
			case 0:
				criticUpgrade_Price = GameData.Swordman_Critic_Price(PlayerData.character_Data[now_Player_number].Critic_Lv);
				criticUpgrade_value = GameData.Swordman_Critic(PlayerData.character_Data[now_Player_number].Critic_Lv);
				criticvalue_Now = GameData.Swordman_Critic(PlayerData.character_Data[now_Player_number].Critic_Lv);
				break;
			case 1:
				criticUpgrade_Price = GameData.Wizard_Critic_Price(PlayerData.character_Data[now_Player_number].Critic_Lv);
				criticUpgrade_value = GameData.Wizard_Critic(PlayerData.character_Data[now_Player_number].Critic_Lv);
				criticvalue_Now = GameData.Wizard_Critic(PlayerData.character_Data[now_Player_number].Critic_Lv);
				break;
			}
			
			popup_CriticUpgrade[now_Player_number].max_Word.SetActive(true);
			popup_CriticUpgrade[now_Player_number].word.SetActive(false);
			label_Critic_LV[now_Player_number].text = string.Format("LV.{0}" , critic_LV);
			popup_CriticUpgrade[now_Player_number].skill_LV.text = string.Format("LV.{0}" , critic_LV);
			popup_CriticUpgrade[now_Player_number].price_Text.gameObject.transform.parent.gameObject.SetActive(false);
			
			if(now_Player_number == 0)
			{
				popup_CriticUpgrade[now_Player_number].value_Text.text = string.Format("{0:N2}%" , criticvalue_Now);
			}
			else
			{
				popup_CriticUpgrade[now_Player_number].value_Text.text = string.Format("{0:N2}" , criticvalue_Now);
			}
			
			
			popup_CriticUpgrade[now_Player_number].value_name.transform.localPosition = new Vector3(0 , -38 , 0);
			popup_CriticUpgrade[now_Player_number].value_Text.transform.localPosition = new Vector3(0 , -62 , 0);
		}
		
		// Character 0's slider always uses 99 as its full scale, matching its fixed cap.
		if(PlayerData.Endding == 0 || now_Player_number == 0)
			Critic_Lv_Slider[now_Player_number].sliderValue = critic_LV/99f;
		else
			Critic_Lv_Slider[now_Player_number].sliderValue = critic_LV/999f;
	}
	


	
	/// <summary>
	/// The first tap opens the skill popup. A second tap upgrades the skill if it is unlocked and
	/// below level 50, does nothing at 50, and closes the popup if the skill is still locked;
	/// unlocking goes through Skill_Unlock. Only row 1 of PlayerData.Skill_LV is used in this
	/// class.
	/// </summary>
	public void Skill_Popup_Open(int Skill_Number)
	{
		if(GS != GameState.Play)
			return;
		else
		{
			if(!Skill_Popup[Skill_Number].active)
			{
				StartCoroutine("Close_Popup");
				SoundManager.me.Click();
				Skill_Popup[Skill_Number].gameObject.SetActive(true);
			}
			else if(PlayerData.Skill_LV[1 , Skill_Number] > 0)
			{
				if(PlayerData.Skill_LV[1 , Skill_Number] < 50)
					Skill_Upgrade(Skill_Number);
			}
			else
			{
				StartCoroutine("Close_Popup");
			}
		}
	}
	
	
	/// <summary>
	/// Pays GameData.Skill_UnlockPrice in crystals and sets the skill to level 1, then shows the
	/// new-skill popup and refreshes the popup and every skill button icon.
	/// </summary>
	public void Skill_Unlock(int Number)
	{
		if(me.GS == GameState.Play)
		{
			if(PlayerData.Now_Crystal < GameData.Skill_UnlockPrice[1 , Number])
			{
				SoundManager.me.Warning();
				popup_NO_Crystal.SetActive(true);
				UI_Number = 8;
			}
			else
			{
				SoundManager.me.Crystal_Spend();

				PlayerData.Now_Crystal -= GameData.Skill_UnlockPrice[1 , Number];
				PlayerData.Skill_LV[1 , Number] = 1;
				PlayerData.Save();
				PlayerData.Save_Skill();
				
				Open_New_Skill(Number);
				Skill_Popup[Number].Update_Unlock();
				for(int i = 0 ; i <skill_button.Length ; i ++)
				{
					skill_button[i].Icon_Update();
				}
			}
		}
		
		// This runs even when GS blocks the unlock.
		GoldUpdate();
	}
	
	/// <summary>
	/// The price is computed from the level before the increment, so the amount added to
	/// All_Spend_Gold_ToUpgrade equals the amount subtracted.
	/// </summary>
	public void Skill_Upgrade(int Number)
	{
		if(me.GS != GameState.Play)
			return;

		StartCoroutine("Click_Wait");
		if(PlayerData.Now_Gold < GameData.Skill_Price(Number,PlayerData.Skill_LV[1 , Number]) && PlayerData.Now_Gold_UK == 0)
		{
			SoundManager.me.Warning();
			popup_NO_Gold.SetActive(true);
			UI_Number = 13;
		}
		else
		{
			SoundManager.me.Gold_Spend();
			if(PlayerData.Now_Gold_UK > 0 && PlayerData.Now_Gold < GameData.Skill_Price(Number,PlayerData.Skill_LV[1 , Number]) )
			{
				PlayerData.Now_Gold_UK --;
				PlayerData.Now_Gold += 100000000;
			}
			PlayerData.Now_Gold -= GameData.Skill_Price(Number,PlayerData.Skill_LV[1 , Number]);
			PlayerData.All_Spend_Gold_ToUpgrade+= GameData.Skill_Price(Number,PlayerData.Skill_LV[1 , Number]);
			PlayerData.Skill_LV[1 , Number] ++;
			PlayerData.Save();

			// For these numbers, reaching GameData.SkillUP_LV for the skill unlocks the next
			// number at level 1 if it is still 0, and shows the new-skill popup. This path unlocks
			// no successor for 2, 5, 8 or 11.
			if(Number == 0 || Number == 1 || Number == 3 ||
			   Number == 4 || Number == 6 || Number == 7 ||
			   Number == 9 || Number ==10
			   )
			{
				if(PlayerData.Skill_LV[1 , Number] == GameData.SkillUP_LV[1 , Number] && PlayerData.Skill_LV[1 , Number + 1] == 0)
				{
					Open_New_Skill(Number+1);
					PlayerData.Skill_LV[1 , Number + 1] = 1;
				}
			}

			// Runs after the chained unlock, so the successor's new level is stored as well.
			PlayerData.Save_Skill();
			Skill_Popup[Number].Update_Unlock();
			for(int i = 0 ; i <skill_button.Length ; i ++)
			{
				skill_button[i].Icon_Update();
			}
			Now_Data.Make_OBJ(Now_Data.me.effect_Upgrade, ref Now_Data.effect_Upgrade_Number,Skill_Popup[Number].Skill_Price.gameObject.transform.position);
			GoldUpdate();
		}
	}

	/// <summary>
	/// Opening an item popup clears the Selected marker on every item button; a tap while the popup
	/// is open buys the item.
	/// </summary>
	public void Item_Popup_Open(int ItemNumber)
	{
		if(GS != GameState.Play)
			return;

		if(! item_Popup[ItemNumber].gameObject.active)
		{
			StartCoroutine("Close_Popup");
			SoundManager.me.Click();
			item_Popup[ItemNumber].gameObject.SetActive(true);

			for(int i = 0 ; i < item_Button.Length ; i++)
			{
				item_Button[i].Selected.SetActive(false);
			}
		}
		else 
		{
			Item_Buy(ItemNumber);
		}
	}

	public void Item_Buy(int ItemNumber)
	{
		// Nothing happens for an item already held, that is when Item_Having is not 0.
		if(PlayerData.Item_Having[ItemNumber] == 0)
		{
			// Item 8 is granted without cost by showing a Unity ad when one is ready. If none is
			// ready, it falls through to the gold branch below.
			if(ItemNumber == 8 && UnityEngine.Advertisements.Advertisement.isReady())
			{
				UnityEngine.Advertisements.Advertisement.Show();
				Debug.Log("AD");
				PlayerData.Item_Having[ItemNumber] = 1;
				PlayerData.Item_Buy_count[ItemNumber] ++;
				PlayerData.Save();
				PlayerData.Save_Item();
				item_Popup[ItemNumber].item_Button.gameObject.SetActive(false);
				item_Popup[ItemNumber].item_Button.gameObject.SetActive(true);
				item_Popup[ItemNumber].item_Button.gameObject.SetActive(false);
				item_Popup[ItemNumber].Buy_Fin.SetActive(true);
				item_Button[ItemNumber].Update_Data();
			}
			else if(ItemNumber < 9)
			{
				if(PlayerData.Now_Gold < GameData.Item_Price(ItemNumber) && PlayerData.Now_Gold_UK == 0)
				{
					SoundManager.me.Warning();
					popup_NO_Gold.SetActive(true);
					UI_Number = 13;
				}
				else
				{
					SoundManager.me.Gold_Spend();
					if(PlayerData.Now_Gold_UK > 0 && PlayerData.Now_Gold < GameData.Item_Price(ItemNumber))
					{
						PlayerData.Now_Gold_UK --;
						PlayerData.Now_Gold += 100000000;
					}
					PlayerData.Now_Gold -= GameData.Item_Price(ItemNumber);
					PlayerData.All_Spend_Gold_ToItem += GameData.Item_Price(ItemNumber);
					PlayerData.Item_Having[ItemNumber] = 1;
					PlayerData.Item_Buy_count[ItemNumber] += 1;
					PlayerData.Save();
					PlayerData.Save_Item();
					item_Popup[ItemNumber].item_Button.gameObject.SetActive(false);
					item_Popup[ItemNumber].item_Button.gameObject.SetActive(true);
					item_Popup[ItemNumber].item_Button.gameObject.SetActive(false);
					item_Popup[ItemNumber].Buy_Fin.SetActive(true);
					item_Button[ItemNumber].Update_Data();
					GoldUpdate();
				}
			}
			else
			{
				// Items 9 and above cost crystals, with no borrow step.
				if(PlayerData.Now_Crystal < GameData.Item_Price(ItemNumber))
				{
					SoundManager.me.Warning();
					popup_NO_Crystal.SetActive(true);
					UI_Number = 8;
				}
				else
				{
					SoundManager.me.Crystal_Spend();
					PlayerData.Now_Crystal -= GameData.Item_Price(ItemNumber);
					PlayerData.Item_Having[ItemNumber] = 1;
					PlayerData.Item_Buy_count[ItemNumber] += 1;
					PlayerData.Save();
					PlayerData.Save_Item();
					item_Popup[ItemNumber].item_Button.gameObject.SetActive(false);
					item_Popup[ItemNumber].item_Button.gameObject.SetActive(true);
					item_Popup[ItemNumber].item_Button.gameObject.SetActive(false);
					item_Popup[ItemNumber].Buy_Fin.SetActive(true);
					item_Button[ItemNumber].Update_Data();
					GoldUpdate();
				}
			}
		}
	}

	/// <summary>
	/// Pauses input, slides the active stat, skill or item popup 800 units left in local space over
	/// half a second, hides it and resumes input. If several popups are active, only the last one
	/// found is moved, in the scan order power, HP, critic, skill, item. With none active it still
	/// pauses for the same half second.
	/// </summary>
	public IEnumerator Close_Popup()
	{
		SoundManager.me.Click_2();
		GS = GameState.Pause;

		Target_Pop = null;
		for(int i = 0 ; i < popup_PowerUpgrade.Length ; i++)
		{
			if(popup_PowerUpgrade[i].gameObject.active)
				Target_Pop = popup_PowerUpgrade[i].gameObject;
		}
		for(int i = 0 ; i < popup_HpUpgrade.Length ; i++)
		{
			if(popup_HpUpgrade[i].gameObject.active)
				Target_Pop = popup_HpUpgrade[i].gameObject;
		}
		for(int i = 0 ; i < popup_CriticUpgrade.Length ; i++)
		{
			if(popup_CriticUpgrade[i].gameObject.active)
				Target_Pop = popup_CriticUpgrade[i].gameObject;
		}
		for(int i = 0 ; i < Skill_Popup.Length ; i ++)
		{
			if(Skill_Popup[i].gameObject.active)
				Target_Pop = Skill_Popup[i].gameObject;
		}
		for(int i = 0 ; i < item_Popup.Length ; i ++)
		{
			if(item_Popup[i].gameObject.active)
				Target_Pop = item_Popup[i].gameObject;
		}

		if(Target_Pop != null)
			iTween.MoveTo(Target_Pop,iTween.Hash("x",-800f,"easetype","easeInOutSine","time",0.5f , "islocal" , true));
		
		yield return new WaitForSeconds(0.5f);
		
		if(Target_Pop != null)
			Target_Pop.SetActive(false);
		
		GS = GameState.Play;
	}

	/// <summary>
	/// The three lobby tabs exclude each other: each open method hides the other two and closes any
	/// open popup.
	/// </summary>
	public void Player_Panel_Open()
	{
		SoundManager.me.Click();
		StartCoroutine("Close_Popup");
		Skill_Panel.SetActive(false);
		Item_Panel.SetActive(false);
		Player_Panel.SetActive(true);

	}
	
	public void Skill_Panel_Open()
	{
		SoundManager.me.Click();
		StartCoroutine("Close_Popup");
		Item_Panel.SetActive(false);
		Player_Panel.SetActive(false);
		Skill_Panel.SetActive(true);

	}
	
	public void Item_Panel_Open()
	{
		SoundManager.me.Click();
		StartCoroutine("Close_Popup");
		Player_Panel.SetActive(false);
		Skill_Panel.SetActive(false);
		Item_Panel.SetActive(true);

	}

	public void Close_NoGold()
	{
		SoundManager.me.Click();
		popup_NO_Gold.SetActive(false);
		UI_Number = 0;
	}

	/// <summary>
	/// Returns to code 6, so the next back key runs the recharge-close case.
	/// </summary>
	public void Close_NoCrystal()
	{
		SoundManager.me.Click();
		popup_NO_Crystal.SetActive(false);
		UI_Number = 6;
	}

	/// <summary>
	/// The gold and crystal recharge panels replace each other and the shortage popup that may have
	/// led here.
	/// </summary>
	public void Open_Gold_Recharge()
	{
		SoundManager.me.Click();
		popup_NO_Gold.SetActive(false);
		panel_Crystal_Recharge.SetActive(false);
		panel_Gold_Recharge.SetActive(true);
		UI_Number = 7;
	}

	public void Close_Gold_Recharge()
	{
		SoundManager.me.Cancel();
		panel_Gold_Recharge.SetActive(false);
		UI_Number = 0;
	}

	public void Open_Crystal_Recharge()
	{
		SoundManager.me.Click();
		popup_NO_Crystal.SetActive(false);
		panel_Gold_Recharge.SetActive(false);
		panel_Crystal_Recharge.SetActive(true);
		UI_Number = 6;
	}
	
	public void Close_Crystal_Recharge()
	{
		SoundManager.me.Cancel();
		panel_Crystal_Recharge.SetActive(false);
		UI_Number = 0;
	}
	
	/// <summary>
	/// Exchanges crystals for gold. Select_Option indexes GameData.Crystal_Option and Gold_Option
	/// and is kept in select_Gold for Real_Buy. After the ending, the gold shown and paid is ten
	/// times the table value, so 50,000 becomes 500,000.
	/// </summary>
	public void Open_RealBuy(int Select_Option)
	{
		SoundManager.me.Click();
		select_Gold = Select_Option;
		if(PlayerData.Now_Crystal >= GameData.Crystal_Option[Select_Option])
		{
			
			label_Crystal_Option.text = string.Format("{0:N0}" , GameData.Crystal_Option[Select_Option]);
			
			if(PlayerData.Endding == 0)
				label_Gold_Option.text = string.Format("{0:N0}" , GameData.Gold_Option[Select_Option]);
			else
				label_Gold_Option.text = string.Format("{0:N0}" , GameData.Gold_Option[Select_Option]*10);
			
			popup_RealBuy.SetActive(true);
			UI_Number = 11;
		}
		else
		{
			SoundManager.me.Warning();
			popup_NO_Crystal.SetActive(true);
			UI_Number = 8;
		}
	}
	
	
	public void Close_RealBuy()
	{
		SoundManager.me.Cancel();
		popup_RealBuy.SetActive(false);
		UI_Number = 7;
	}
	
	
	/// <summary>
	/// The crystal balance is checked only in Open_RealBuy, so this is meant to be reached from its
	/// confirm popup. Gold is added with one carry step, then the crystal cost is subtracted.
	/// </summary>
	public void Real_Buy()
	{
		SoundManager.me.Congretu();
		panel_Gold_Recharge.SetActive(false);
		popup_RealBuy.SetActive(false);
		
		if(PlayerData.Endding == 0)
			PlayerData.Now_Gold += GameData.Gold_Option[select_Gold];
		else
			PlayerData.Now_Gold += GameData.Gold_Option[select_Gold]*10;
		
		if(PlayerData.Now_Gold >= 100000000)
		{
			PlayerData.Now_Gold %= 100000000;
			PlayerData.Now_Gold_UK++;
		}
		PlayerData.Now_Crystal -= GameData.Crystal_Option[select_Gold];
		
		GoldUpdate();
		UI_Number = 0;
	}


	#region First_tip
	/// <summary>
	/// First-tip tour: tips A, B and C each switch to a lobby tab and move the highlight to the
	/// next tip button, and Tip_Close ends the tour.
	/// </summary>
	public void First_Tip_Open()
	{
		SoundManager.me.Click_2();
		panel_Firt_tip_A.SetActive(true);
	} 

	public void Tip_A_Open()
	{
		SoundManager.me.Click();
		Player_Panel_Open();
		panel_Firt_tip_Button.SetActive(false);
		panel_Firt_tip_Button_A.SetActive(true);
	}

	public void Tip_B_Open()
	{
		SoundManager.me.Click();
		Skill_Panel_Open();
		panel_Firt_tip_Button_A.SetActive(false);
		panel_Firt_tip_Button_B.SetActive(true);
		
	}

	public void Tip_C_Open()
	{
		SoundManager.me.Click();
		Item_Panel_Open();
		panel_Firt_tip_Button_B.SetActive(false);
		panel_Firt_tip_Button_C.SetActive(true);
	}

	public void Tip_Close()
	{
		SoundManager.me.Click_2();
		panel_Firt_tip_A.SetActive(false);
		Player_Panel_Open();
		// The Paid check must come before G_Name is cleared; clearing it is what stops EventUpdate
		// from reopening the tour.
		if(PlayerData.G_Name == "Paid")
		{
			PaidUser_Open();
		}
		PlayerData.G_Name = string.Empty;
		PlayerData.Save();
	}

	public void PaidUser_Open()
	{
		SoundManager.me.Congretu();
		panel_PaidUser.SetActive(true);
	}

	/// <summary>
	/// Both paid-user choices set Get_Crystal_Ten to 2, which stops EventUpdate's first-use panel;
	/// only this one adds 10 crystals.
	/// </summary>
	public void PaidUser_Get()
	{
		PlayerData.G_Name = string.Empty;
		PlayerData.Get_Crystal_Ten = 2;
		SoundManager.me.Click_2();
		SoundManager.me.GetCrystal();
		PlayerData.Now_Crystal += 10;
		GoldUpdate();
		panel_PaidUser.SetActive (false);
		PlayerData.Save();
	}

	public void PaidUser_Close()
	{
		PlayerData.G_Name = string.Empty;
		PlayerData.Get_Crystal_Ten = 2;
		SoundManager.me.Click_2();
		GoldUpdate();
		panel_PaidUser.SetActive (false);
		PlayerData.Save();
	}


	#endregion

	#region RealMoney_InApp

	/// <summary>
	/// In the Windows editor the purchase is credited at once through GetCrystal. On devices it is
	/// handed to UM_Billing.me.BuyItem with the same option index. GetCrystal and InAppFail both
	/// put GS back to Play.
	/// </summary>
	public IEnumerator Buy_Crystal(int Select_Option)
	{
		SoundManager.me.Click();
		select_Gold = Select_Option;

		if(Application.platform == RuntimePlatform.WindowsEditor)
		{
			me.GetCrystal(Select_Option);
			me.GS = GameState.Play;
		}
		else
		{
			UM_Billing.me.BuyItem(Select_Option);
		}
		
		yield return new WaitForSeconds(0.5f);	
	}
	
	/// <summary>
	/// Adds GameData.Crystal_Option_ByCash for the option and counts the purchase. A nonzero
	/// InApp_count turns off the ads and the Event_B panel in Ready_To_Go.
	/// </summary>
	public void GetCrystal(int Select_Option)
	{
		SoundManager.me.GetCrystal();
		PlayerData.Now_Crystal += GameData.Crystal_Option_ByCash[Select_Option];
		PlayerData.InApp_count ++;
		PlayerData.G_Name = string.Empty;
		PlayerData.Save();

		Debug.Log("INAPP!!!!---" + PlayerData.InApp_count + " count");
		GoldUpdate();
		panel_InApp_Fin.SetActive(true);
		GS = GameState.Play;
		// Code 12 lets the back key close the confirmation through GetCrystal_Close, which returns
		// to the crystal recharge code 6.
		UI_Number = 12;
	}
	
	public void GetCrystal_Close()
	{
		SoundManager.me.Click_2();
		panel_InApp_Fin.SetActive(false);
		UI_Number = 6;
	}
	
	/// <summary>
	/// Update checks this panel before UI_Number, so the back key closes it from any screen.
	/// </summary>
	public void InAppFail()
	{
		SoundManager.me.Warning();
		panel_InternetBad.SetActive(true);
		GS = GameState.Play;
	}
	
	public void InAppFail_Close()
	{
		SoundManager.me.Click();
		panel_InternetBad.SetActive(false);
		GS = GameState.Play;
	}

	#endregion
	
	/// <summary>
	/// Pauses input for half a second before opening the page.
	/// </summary>
	public IEnumerator FaceBook_Open()
	{
		SoundManager.me.Click();
		GS = GameState.Pause;
		yield return new WaitForSeconds(0.5f);	
		GS = GameState.Play;
		Application.OpenURL("https://www.facebook.com/example.page");
	}
	
	public void Info_Open()
	{
		SoundManager.me.Click();
		panel_Info.SetActive(true);
		UI_Number = 1;
	}
	
	public void Info_Close()
	{
		SoundManager.me.Cancel();
		panel_Info.SetActive(false);
		UI_Number = 0;
	}
	
	/// <summary>
	/// The reset panel is reached from the info panel, and closing it returns to code 1.
	/// </summary>
	public void Reset_Open()
	{
		SoundManager.me.Warning();
		panel_Real_Reset.SetActive(true);
		UI_Number = 4;
	}
	
	public void Reset_Close()
	{
		SoundManager.me.Cancel();
		panel_Real_Reset.SetActive(false);
		UI_Number = 1;
	}
	
	/// <summary>
	/// GS End stops all further input. PlayerData.Reset runs before the fade wait, then the title
	/// scene loads.
	/// </summary>
	public IEnumerator Real_Reset()
	{
		GS = GameState.End;
		black_Screen.SetActive(true);
		PlayerData.Reset();
		yield return new WaitForSeconds(1.5f);
		Application.LoadLevel("00_Dalnenia_Title");
	}

	public void Rank_Open()
	{
		SoundManager.me.Click_2();
		UM_GameService.me.Show_Board();

		Debug.Log("Rank");
	}

	public void Architecture_Open()
	{
		SoundManager.me.Click_2();
		UM_GameService.me.Show_Arch();

		Debug.Log("Arch");
	}

	public void Share_to_Facebook()
	{
		UM_Social.me.ScreenshotToFacebook();
		
		Debug.Log("SNS");
	}
	
	public void Share_to_Twitter()
	{
		UM_Social.me.ScreenshotToTwitter();
		
		Debug.Log("SNS");
	}

	public void Share_Link_to_Facebook()
	{
		UM_Social.me.ShareLinkToFaceBook();
		
		Debug.Log("SNS.");
	}
	
	public void Share_Link_to_Twitter()
	{
		UM_Social.me.ShareLinkToTwitter();
		
		Debug.Log("SNS");
	}

	public void Option_Open()
	{
		SoundManager.me.Click();
		panel_option.SetActive(true);
		UI_Number = 5;
	}

	public void Option_Close()
	{
		SoundManager.me.Cancel();
		panel_option.SetActive(false);
		UI_Number = 0;
	}
	
	public void Exit_Open()
	{
		SoundManager.me.Warning();
		Popup_Exit.SetActive(true);
		UI_Number = 3;
	}
	
	public void Exit_Close()
	{
		SoundManager.me.Click_2();
		Popup_Exit.SetActive(false);
		UI_Number = 0;
	}
	
	/// <summary>
	/// Sets the time scale to the saved game speed, saves, ends notifications through
	/// UM_Notifications, and loads the Title scene after 1.5 seconds.
	/// </summary>
	public IEnumerator Exit()
	{
		SoundManager.me.Click_2();
		Time.timeScale = PlayerData.GameSpeed;
		black_Screen.SetActive(true);

		PlayerData.Save();
		UM_Notifications.me.End_Noti();

		yield return new WaitForSeconds(1.5f);
		Application.LoadLevel("Title");
	}
	
	
	
	/// <summary>
	/// Slides the lobby UI 1000 units left and brings the ready UI to x 0 over one second;
	/// Back_To_Ready reverses both moves.
	/// </summary>
	public void Ready_To_Go()
	{
		SoundManager.me.Click();
		StartCoroutine("Close_Popup");
		SelectSkill_Update();
		iTween.MoveTo(Basic_UI,iTween.Hash("x",-1000f,"easetype","easeInOutSine","time",1.0f , "islocal" , true));
		iTween.MoveTo(Ready_UI,iTween.Hash("x",0,"easetype","easeInOutSine","time",1.0f , "islocal" , true));
		UI_Number = 10;


		// Ads are shown only to players with no in-app purchase, and not when All_Play_Count is a
		// multiple of 3. Among the remaining counts, a multiple of 5 shows the Event_B panel
		// instead: a count of 5 gives the panel, 7 an ad, and 6 or 15 nothing.
		if(PlayerData.InApp_count == 0 && PlayerData.All_Play_Count % 3 != 0)
		{
			if(PlayerData.All_Play_Count % 5 == 0)
			{
				SoundManager.me.Click_2();
				panel_Event_B.SetActive(true);
			}
			else
			{
				Debug.Log("Show AD");
				UM_Ad.me.Post_AD();
			}
		}
	}

	/// <summary>
	/// Refreshes the four selected-skill slot buttons, so skill_select_button needs at least four
	/// entries, and hides the selection popup.
	/// </summary>
	public void SelectSkill_Update()
	{
		for(int i = 0 ; i < 4 ;i ++)
		{
			skill_select_button[i].ImageUpdate();
		}
		Skill_select_Popup.SetActive(false);
	}

	public void Back_To_Ready()
	{
		SoundManager.me.Click();
		StartCoroutine("Close_Popup");
		iTween.MoveTo(Basic_UI,iTween.Hash("x",0f,"easetype","easeInOutSine","time",1.0f , "islocal" , true));
		iTween.MoveTo(Ready_UI,iTween.Hash("x",1000,"easetype","easeInOutSine","time",1.0f , "islocal" , true));
		UI_Number = 0;
	}
	
	/// <summary>
	/// Starts a new run from stage 1 with GoldBonus1F on. Data is saved before the 1.5 second fade
	/// and the Play_Loading scene.
	/// </summary>
	public IEnumerator GotoPlay()
	{
		GS = GameState.End;
		SoundManager.me.GoGoGo();
		
		
		PlayerData.GoldBonus1F = true;
		PlayerData.CurrentStage = 1;
		
		black_Screen.SetActive(true);
		PlayerData.Save();
		
		yield return new WaitForSeconds(1.5f);
		Application.LoadLevel("Play_Loading");
	}


	/// <summary>
	/// Restarts at the first floor of the best stage's hundred block, matching Floor_Label_100,
	/// with GoldBonus1F off.
	/// </summary>
	public IEnumerator GotoPlay_Recent_100F()
	{
		GS = GameState.End;
		PlayerData.GoldBonus1F = false;
		PlayerData.CurrentStage = ((PlayerData.Best_Stage-1)/100)*100 +1;

		SoundManager.me.GoGoGo();
		
		
		
		black_Screen.SetActive(true);
		
		yield return new WaitForSeconds(1.5f);
		Application.LoadLevel("Play_Loading");
	}
	
	/// <summary>
	/// Restarts at the best stage itself, with GoldBonus1F off.
	/// </summary>
	public IEnumerator GotoPlay_RecentF()
	{
		GS = GameState.End;
		PlayerData.GoldBonus1F = false;
		PlayerData.CurrentStage = PlayerData.Best_Stage;
		Debug.Log("PlayerData.CurrentStage---" + PlayerData.CurrentStage);
		SoundManager.me.GoGoGo();
		black_Screen.SetActive(true);
		yield return new WaitForSeconds(1.5f);
		Application.LoadLevel("Play_Loading");
	}


	/// <summary>
	/// Skill numbers are padded to three digits for the sprite name and localization keys: 7 gives
	/// Skill_007, Skill_007_Name and Skill_007_Word. Code 9 lets the back key close the popup.
	/// </summary>
	public void Open_New_Skill(int skill_number)
	{
		SoundManager.me.Congretu();

		popup_NewSkill.skill_Image.spriteName = string.Format("Skill_{0:000}" , skill_number);
		popup_NewSkill.skill_Name.key = string.Format("Skill_{0:000}_Name" , skill_number);
		popup_NewSkill.skill_Word.key = string.Format("Skill_{0:000}_Word" , skill_number);

		popup_NewSkill.gameObject.SetActive(true);
		UI_Number = 9;
	}

	public void Close_New_Skill()
	{
		SoundManager.me.Click();
		popup_NewSkill.gameObject.SetActive(false);
		UI_Number = 0;
	}

	/// <summary>
	/// Only shows the not-yet popup; both of its close methods return to code 1.
	/// </summary>
	public void Slime_Library_Open()
	{
		SoundManager.me.Warning();
		popup_NotYet.SetActive(true);
		UI_Number = 2;
	}
	
	public void Slime_Library_Close()
	{
		SoundManager.me.Click();
		popup_NotYet.SetActive(false);
		UI_Number = 1;
	}
	
	public void NotYet_Close()
	{
		SoundManager.me.Click();
		popup_NotYet.SetActive(false);
		UI_Number = 1;
	}
}
