/*
 * Runs one play scene, from floor setup to the result screen. Start builds a window of four floor
 * objects around the current floor and places the scrolling backgrounds. It then either prepares a
 * playable floor through StageSetting or, in demo mode, scrolls floors up and down in an endless
 * loop. During play, Update ticks the mana bar, buff and skill timers, the HP bars and the floor
 * countdown. Clear leads to StageClear, which advances the floor and calls StageSetting again,
 * while GameOver leads to Result, which tallies and banks the run. The game state field GS gates
 * input, pausing and the end-screen buttons; Now_Data.me and PlayerData hold shared run and saved
 * data.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.Advertisements;

public class PlayManager : MonoBehaviour
{
    public GameState GS;
    /// <summary>
    /// Static handle assigned in Awake. Every instance overwrites it, so the most recently woken
    /// one is what PlayManager.me returns.
    /// </summary>
    public static PlayManager me;

    /// <summary>
    /// In demo mode Start skips the play count and floor setup, hides both HP bars and runs
    /// Demo_Move. Update also skips the HP and timer updates, and Pause opens the exit panel
    /// instead of the pause panel.
    /// </summary>
    public bool Demo;
    /// <summary>
    /// When false, each demo scroll chains into the opposite direction with a random run of 8 to 34
    /// floors. When true, it repeats 10-floor runs in one direction and reverses only after
    /// stopping at floor 204 or 296.
    /// </summary>
    public bool Endding;      // Ending?
    /// <summary>
    /// Together with Proluoge, selects demo start floor 204 and a first scroll toward higher
    /// floors; otherwise the demo starts at 294 and scrolls lower first.
    /// </summary>
    public bool Title;
    public UILabel stage_Label;
    public UILabel coin_Label;
    public UILabel Get_Coin_Label;
    public UILabel time_Label;

    public UILabel P_hp_Label;                    // Player's Hp
    public UILabel M_hp_Label;
    public UILabel mp_Label;                      // mp

    public UISlider Player_hp_Slider;           // Player's Hp Bars
    public UISlider Magician_hp_Slider;

    public UISlider mp_Slider;

    public Transform target_Cam;
    public GameObject Bot_Block;
    public GameObject Top_Block;

    public Player Player_OBJ;
    public Player_Magician Wizard_OBJ;
    public Enemy Crazy_Player_A;
    public Enemy Crazy_Player_B;

    public GameObject black_Screen;
    public GameObject panel_Pause;                      // Pause Window
    public GameObject panel_GameOver;                   // Player Dead&GameOver Window

    public GameObject End_Button_01;
    public GameObject End_Button_02;

    public GameObject Best_Kill;
    public GameObject Best_Stage;
    public GameObject Best_Gold;
    public GameObject Bonus_1F;
    public GameObject panel_Clear;
    public GameObject panel_LastClear;

    public GameObject GetCrystal_Panel;             // Crystal
    public UILabel Get_Crystal_label;

    public GameObject panel_Start;       // Ready to Go
    public GameObject Rank_BTN;
    public UILabel label_Final_Stage;
    public UILabel label_Remain_Stage;
    public UILabel label_Remain_Stage_word;
    public UILabel label_Hunting_Score;
    public UILabel label_final_Gold;
    public UILabel label_BonusGold;

    /// <summary>
    /// Accumulators for the count-up animations in Result. Nothing here resets them, so each counts
    /// up once per scene load. Gold_for_recoding is also added to the bonus in the final gold
    /// label.
    /// </summary>
    float Final_Score_for_recoding = 0;
    float Stage_for_recoding = 0;
    float Hunting_for_recoding = 0;
    float Bonus_Coin_for_recoding = 0;
    float Gold_for_recoding = 0;

    public UILabel Last_Playtime_Label;
    public UILabel Last_Hunting_Label;
    public UILabel Last_Boss_Label;
    public UILabel Last_DMG_Label;
    public UILabel Last_Coin_Label;


    /// <summary>
    /// Accumulators for the count-up animations in Final_Result, which fill them with lifetime
    /// totals rather than run totals.
    /// </summary>
    float Last_Playtime_recoding = 0;
    float Last_Hunting_for_recoding = 0;
    float Last_Boss_recoding = 0;
    float Last_DMG_recoding = 0;
    float Last_Coin_for_recoding = 0;

    /// <summary>
    /// LimitTime is the floor's allowance from GameData, plus 10 with Comedown. PlayTime starts
    /// equal to it and TimeUpdate counts it down to zero.
    /// </summary>
    public float LimitTime;
    public float PlayTime;
    /// <summary>
    /// Latches once PlayTime reaches zero, which stops the countdown for the rest of the floor.
    /// StageSetting clears it for each new floor.
    /// </summary>
    public bool TimeOver;
    public bool BossStage;
    public bool SpecialStage;

    /// <summary>
    /// Set only on boss floors in StageSetting; on other floors they keep the values from the last
    /// boss floor.
    /// </summary>
    public bool Already_Cleared_Boss;
    public int Reward_Crystal;

    /// <summary>
    /// Event flags for the current floor. EventStage shows an event panel before play, and
    /// EventStage_After makes Clear show Event_After_Panel[EventNumber] instead of running
    /// StageClear.
    /// </summary>
    public bool EventStage;
    public bool EventStage_After;
    public int EventNumber;

    public int Need_BossCount;

    /// <summary>
    /// Per-floor statistics zeroed in StageSetting, except Bonus_Gold_ThisStage, which is reloaded
    /// from GameData. They are shown on the clear panel by Clear_Data_Update.
    /// </summary>
    public float playtime_ThisStage;
    public int kill_Slime_ThisStage;
    public int Get_Gold_ThisStage;
    public int Get_Crystal_ThisStage;
    public int Bonus_Gold_ThisStage;

    public UILabel Clear_playtime;
    public UILabel Clear_kill_Slime;
    public UILabel Clear_Get_Gold;
    public UILabel Clear_Get_Crystal;
    public UILabel Clear_Bonus_Gold;

    /// <summary>
    /// Hint popups. Callers switch one off and on again so that its animation restarts even when it
    /// is already showing.
    /// </summary>
    public GameObject Need_CoolTime;
    public GameObject Need_Mana;
    public GameObject Need_Time;
    public GameObject Need_Potion;


    /// <summary>
    /// Length in seconds of the floor-scroll tweens in StageClear. Stage_Down and Stage_Up
    /// overwrite it, starting at 0.1 and growing toward 1.
    /// </summary>
    public float TransitionTime = 1.5f;

    public GameObject TimeOver_Panel;        // 타임 오버 출력 GO

    public Popup_Boss Boss_Panel;    // 보스 등장 출력 GO
    public GameObject Warning_Panel;
    public GameObject Exit_Panel;

    /// <summary>
    /// Indexed by EventNumber, so each needs an entry for every event row in GameData.EventStage.
    /// </summary>
    public GameObject[] Event_Panel;
    public GameObject[] Event_After_Panel;

    public GameObject[] Item_Get_Effect;
    public GameObject[] Item_Fin_Effect;
    public GameObject[] Potion_image;
    public GameObject joystick;
    public GameObject skill_button;
    public GameObject potion_button;

    public Animator Lobby_Icon;

    public GameObject AutoPlayNoButton;
    public GameObject AutoNeed_panel;

    public GameObject ShareWindow;
    public GameObject panel_Event_B;

    /// <summary>
    /// Parallel arrays indexed by item number. ItemGet arms an entry, and Buff_Time_Update counts
    /// it down during play and calls Item_Finish once it reaches zero.
    /// </summary>
    public float[] Buff_Time;
    public bool[] Buff_Checker;

    /// <summary>
    /// Skill_Time and Skill_Checker are counted down the same way, with Player.me.Skill_Finish
    /// called on expiry.
    /// </summary>
    public float[] Skill_Time;
    public bool[] Skill_Checker;
    /// <summary>
    /// Indexed by floor number, so the array must reach the highest floor plus 2. Start aliases
    /// slots 0 to 3 into the window around the current floor.
    /// </summary>
    public Ground[] Stages;
    /// <summary>
    /// Two scrolling backgrounds stacked 1500 units apart, with the upper one kept in slot 0; slot
    /// 2 is only scratch for swapping slots 0 and 1.
    /// </summary>
    public GameObject[] Background;

    public iTween.EaseType easeType = new iTween.EaseType();   // << iTween 타입 설정. 이기능을 쓰려먼 유니티 에셋
                                                               // 스토어에서 아래 스크립트 받아야함. (무료로 다운로드)
    public bool Logining;
    public GameObject First_Screen;
    /// <summary>
    /// Prologue variant of the demo: it selects start floor 204 like Title, and Start waits 23
    /// seconds instead of 0.5 before Demo_Move begins.
    /// </summary>
    public bool Proluoge;

    // 게임 시작과 함께 스테이지 설정 및 유저 버프 설정, 보상설정, 초기 설정
    void Awake()  // 싱글턴 설정에 쓰여질 변수 선언
    {
        me = this;
        // Lets the loading screen finish by starting its Loading_End coroutine by name.
        if (Loading.me != null) { Loading.me.StartCoroutine("Loading_End"); }
        // Initializes Unity Ads with a game id for each platform, with test mode off through the
        // false argument. Platforms not listed skip initialization.
        switch (Application.platform)
        {
            case RuntimePlatform.Android:
                Advertisement.Initialize("YOUR_ANDROID_GAME_ID", false);
                break;
            case RuntimePlatform.IPhonePlayer:
                Advertisement.Initialize("YOUR_IOS_GAME_ID", false);
                break;
            case RuntimePlatform.WindowsEditor:
                Advertisement.Initialize("YOUR_EDITOR_GAME_ID", false);
                break;
        }
    }
    /// <summary>
    /// Runs after every Awake. It has to set up floor objects and backgrounds before StageSetting
    /// or the demo loop index into them.
    /// </summary>
    void Start()
    {
        if (!Demo)
        {
            // Counted at the start of each real run. Result reads this count plus one to decide
            // when to show panel_Event_B.
            PlayerData.All_Play_Count += 1;
            // Three calls because Potion_Get adds one potion per call and caps the count at 3.
            if (Now_Data.me.SparePotion == true)
            {
                Potion_Get();
                Potion_Get();
                Potion_Get();
            }
        }
        else
        {
            if (Lobby_Icon != null)
            {
                // Integer Random.Range excludes its upper bound, so this picks an index from 0 to
                // 11, and Boss_Slime_animators needs at least 12 entries.
                Lobby_Icon.runtimeAnimatorController = Now_Data.me.Boss_Slime_animators[UnityEngine.Random.Range(0, 12)];
            }
            Magician_hp_Slider.gameObject.SetActive(false);
            Player_hp_Slider.gameObject.SetActive(false);
            // Both start floors sit just inside the 204 and 296 limits where Stage_Up and
            // Stage_Down stop, so the demo never leaves that band.
            if (Proluoge || Title)
            {
                Now_Data.me.stage_LV = 204;
            }
            else
            {
                Now_Data.me.stage_LV = 294;
            }
            // Integer division gives one monster level per hundred floors: floor 100 gives 0,
            // floor 101 gives 1, and floor 204 gives 2.
            Now_Data.me.Monster_Lv = (Now_Data.me.stage_LV - 1) / 100;
            Player_Magician.me.animator.SetBool("Event", false);
            Player_Magician.me.animator.SetBool("Idle", false);
        }

        // 스테이지들 불러오는 코드
        Stages[Now_Data.me.stage_LV + 2] = Stages[2 + 1];
        // With the line above, this maps the four prefab floors in slots 0 to 3 onto floors
        // stage_LV-1 to stage_LV+2. For floor 50, Stages[49] to Stages[52] become the objects from
        // slots 0 to 3.
        Stages[Now_Data.me.stage_LV + 1] = Stages[1 + 1];
        Stages[Now_Data.me.stage_LV] = Stages[0 + 1];
        Stages[Now_Data.me.stage_LV - 1] = Stages[0];

        // Each aliased object is stamped with its real floor number before Map_Setting builds it,
        // so the order of these two blocks matters.
        Stages[Now_Data.me.stage_LV + 2].stage_Lv = Now_Data.me.stage_LV + 2;
        Stages[Now_Data.me.stage_LV + 1].stage_Lv = Now_Data.me.stage_LV + 1;
        Stages[Now_Data.me.stage_LV].stage_Lv = Now_Data.me.stage_LV;
        Stages[Now_Data.me.stage_LV - 1].stage_Lv = Now_Data.me.stage_LV - 1;

        Stages[Now_Data.me.stage_LV + 2].Map_Setting();
        Stages[Now_Data.me.stage_LV + 1].Map_Setting();
        Stages[Now_Data.me.stage_LV].Map_Setting();
        Stages[Now_Data.me.stage_LV - 1].Map_Setting();


        // The background rises 15 units per floor within each hundred: floor 250 puts slot 0 at
        // 750 and slot 1 at -750.
        Background[0].transform.position = new Vector3(0, (Now_Data.me.stage_LV % 100) * 15, 0);
        Background[1].transform.position = new Vector3(0, Background[0].transform.position.y - 1500, 0);
        // Floors ending 00 to 13 give y of 195 or less. There the second background goes 1500
        // above and the slots swap, so slot 0 is still the upper one.
        if (Background[0].transform.position.y <= 200)
        {
            Background[1].transform.position = new Vector3(0, Background[0].transform.position.y + 1500, 0);
            Background[2] = Background[0];
            Background[0] = Background[1];
            Background[1] = Background[2];
        }

        // A real run prepares the floor and control layout. The demo only starts music and
        // schedules Demo_Move, whose scroll coroutines call Making_Start themselves.
        if (!Demo)
        {
            StageSetting();     // 스테이지 설정
            Controller_Setting();
        }
        else
        {
            SoundManager.me.PlayBGM_Play();
            if (!Proluoge)
            {
                StartCoroutine("Demo_Move", 0.5f);
            }
            else
            {
                StartCoroutine("Demo_Move", 23f);
            }
        }
        UM_Ad.me.Post_Load();
    }

    /// <summary>
    /// Runs every frame in every state, but only the mana bar refreshes outside Play and Pause
    /// handling.
    /// </summary>
    public void Update()
    {

        // The Lerp step is fixed per frame rather than scaled by time, so the mana bar keeps
        // easing even while Time.timeScale is 0.
        Mp_Update();

        // Timers and buffs tick only in Play, so the pause, event, ready and end states freeze
        // them. Demo mode still runs the buff timers.
        if (GS == GameState.Play)
        {
            Buff_Time_Update();
            if (!Demo)
            {
                Hp_Update();
                TimeUpdate();
            }

            // A time scale of 0 while the state is still Play means the demo's exit panel is open,
            // because the demo Pause freezes time without changing state. A second Back press
            // therefore closes the exit panel.
            if (Input.GetKeyDown(KeyCode.Escape)) // press Back key
            {
                if (Time.timeScale == 0)
                {
                    Exit_Close();
                }
                else
                {
                    Pause();
                }
            }
        }
        else if (GS == GameState.Pause)
        {
            // In Pause state, including the AutoNeed popup, Back resumes play, and UnPause hides
            // both panels.
            if (Input.GetKeyDown(KeyCode.Escape) && !Demo)
            {
                UnPause();
            }
        }
    }

    public void Controller_Setting()
    {
        // Controller 0 puts the joystick at the left and the skill button at the right; any other
        // value mirrors the layout by flipping the x coordinates.
        if (PlayerData.Controller == 0)
        {
            joystick.transform.localPosition = new Vector3(-140, 200, 0);
            skill_button.transform.localPosition = new Vector3(140, 200, 0);
            potion_button.transform.localPosition = new Vector3(70, 326, 0);
        }
        else
        {
            joystick.transform.localPosition = new Vector3(140, 200, 0);
            skill_button.transform.localPosition = new Vector3(-140, 200, 0);
            potion_button.transform.localPosition = new Vector3(-70, 326, 0);
        }
        // The button is shown whenever auto play is off, and AutoPlay or ChangePlayerToSwordman
        // hide it again.
        if (!Now_Data.me.Auto)
        {
            AutoPlayNoButton.SetActive(true);
        }
    }

    /// <summary>
    /// Flips control between player numbers 0 and 1.
    /// </summary>
    public void ChangePlayer()
    {
        if (Joystick.me.PlayerNumber == 0)
        {
            Joystick.me.PlayerCheck(1);
        }
        else
        {
            Joystick.me.PlayerCheck(0);
        }
    }

    public void ChangePlayerToWizard()
    {
        // Turning auto off only when it is possible keeps Auto false for players who never had it.
        // Player 1 is selected either way.
        if (Now_Data.me.Auto_Possible)
        {
            Now_Data.me.Auto = false;
            AutoPlayNoButton.SetActive(true);
        }
        Joystick.me.PlayerCheck(1);
    }

    public void ChangePlayerToSwordman()
    {
        // Auto turns on only when it is possible, and joystick control ends first so that manual
        // input does not fight the auto movement.
        if (Now_Data.me.Auto_Possible)
        {
            Now_Data.me.Auto = true;
            Joystick.me.CTRL_End();
            AutoPlayNoButton.SetActive(false);
        }
        Joystick.me.PlayerCheck(0);
    }

    public void AutoPlay()  // if Now_Data.me.Auto false -> auto change true & true -> false
    {
        if (Now_Data.me.Auto_Possible)
        {
            // Switching off puts the player back to Normal, stops the move animation and restores
            // the base speed from Now_Data.
            if (Now_Data.me.Auto)
            {
                Player.me.PS = PlayerState.Normal;
                Player.me.animator.SetBool("Move", false);
                Player.me.move_Speed = Now_Data.me.Player_move_Speed;
                Now_Data.me.Auto = false;
                SoundManager.me.Setting();
                AutoPlayNoButton.SetActive(true);
            }
            else
            {        // Auto play start!
                // Switching on ends joystick control and calls Player.me.Finding.
                // SoundManager.Setting runs on both paths.
                Now_Data.me.Auto = true;
                Joystick.me.CTRL_End();
                SoundManager.me.Setting();
                AutoPlayNoButton.SetActive(false);
                Player.me.Finding();
            }
        }
        else
        {
            AutoNeed_Open();
        }
    }

    /// <summary>
    /// Acts only in Play. It freezes time and enters Pause state, so the Back key's UnPause can
    /// also close this popup.
    /// </summary>
    public void AutoNeed_Open()
    {
        if (GS == GameState.Play)
        {
            SoundManager.me.Warning();
            Time.timeScale = 0;
            AutoNeed_panel.SetActive(true);
            GS = GameState.Pause;
        }
    }

    public void AutoNeed_Close()
    {
        SoundManager.me.Click_2();
        // Resumes at the player's chosen GameSpeed rather than 1, and always returns to Play.
        Time.timeScale = PlayerData.GameSpeed;
        AutoNeed_panel.SetActive(false);
        GS = GameState.Play;
    }

    void OnApplicationPause(bool pauseStatus)
    {
        // Skipped while Logining is set. The warning sound plays on both pause and resume, but
        // Pause runs only when pausing and itself acts only in Play.
        if (!Logining)
        {
            SoundManager.me.Warning();
            if (pauseStatus)
            {
                Pause();
            }
        }
    }
    public void Exit_Close()
    {
        SoundManager.me.Click_2();
        // GS is not touched because the demo Pause that opens this panel never changed it.
        Time.timeScale = PlayerData.GameSpeed;
        Exit_Panel.SetActive(false);
    }

    public IEnumerator Exit()
    {
        SoundManager.me.Click_2();
        // WaitForSeconds runs on scaled time, so time is restored first; with a time scale of 0
        // the 1.5-second wait would never end and the quit would never happen.
        Time.timeScale = PlayerData.GameSpeed;
        black_Screen.SetActive(true);
        UM_Notifications.me.End_Noti();
        yield return new WaitForSeconds(1.5f);
        Application.Quit();
    }

    // 스테이지 GO 출력, 씬 초기 설정
    public void StageSetting()
    {
        SoundManager.me.PlayBGM_Play();
        // N0 adds group separators and drops decimals, so floor 1234 shows as "1,234F".
        stage_Label.text = string.Format("{0:N0}F", Now_Data.me.stage_LV);
        coin_Label.text = string.Format("{0:N0}", Now_Data.me.get_Coin);
        playtime_ThisStage = 0;
        kill_Slime_ThisStage = 0;
        Get_Gold_ThisStage = 0;
        Get_Crystal_ThisStage = 0;

        TimeOver = false;
        EventStage = false;
        EventStage_After = false;
        BossStage = false;
        // Bonus gold, time limit, spawn interval and mana target all come from GameData for this
        // floor. Comedown extends the limit by 10 seconds before PlayTime copies it.
        Bonus_Gold_ThisStage = GameData.Stage_BonusGold(Now_Data.me.stage_LV);
        LimitTime = GameData.Stage_Limit_time(Now_Data.me.stage_LV);
        if (Now_Data.me.Comedown)
        {
            LimitTime += 10;
        }
        PlayTime = LimitTime;
        time_Label.text = string.Format("{0:N2}", PlayTime);
        Stages[Now_Data.me.stage_LV].regen_Time = GameData.Stage_Regentime(Now_Data.me.stage_LV);

        // Mana restarts at zero each floor, and the new target also drives the ratio in Mp_Update.
        Now_Data.me.mp = 0;
        Now_Data.me.Target_mp = GameData.Stage_need_MP(Now_Data.me.stage_LV);
        mp_Label.text = string.Format("{0:N0}/{1:N0}", Now_Data.me.mp, Now_Data.me.Target_mp);

        // 스테이지 Slime Level들 초기화
        GameData.Stage_slime_Setting();

        // Every floor divisible by 10 is a boss floor, with boss_Number equal to floor / 10. Floor
        // 250 gives boss 25 and a reward of 1 + 25 / 10 = 3 crystals.
        if (Now_Data.me.stage_LV % 10 == 0)
        {
            BossStage = true;
            Now_Data.me.boss_Number = Now_Data.me.stage_LV / 10;
            // The comparison is strict. StageClear raises Best_Stage to a newly reached floor
            // before calling this, so a first visit to floor 30 sees 30 < 30 as false and still
            // earns crystals.
            if (Now_Data.me.stage_LV < PlayerData.Best_Stage)
            {
                Already_Cleared_Boss = true;
                Reward_Crystal = 0;
            }
            else
            {
                Already_Cleared_Boss = false;
                Reward_Crystal = 1 + (Now_Data.me.boss_Number / 10);
            }
        }

        // EventStage has two columns, so Length / 2 is the row count. Column 0 is the floor, and
        // column 1 is 0 for an event before play, 1 for before and after, or 2 for after only.
        for (int i = 0; i < GameData.EventStage.Length / 2; i++)
        {
            // Rows whose Event_Fin entry is non-zero are skipped. If several rows match this
            // floor, the last one wins.
            if (GameData.EventStage[i, 0] == Now_Data.me.stage_LV && PlayerData.Event_Fin[i] == 0)
            {
                if (GameData.EventStage[i, 1] == 0)
                {
                    EventStage = true;
                    EventStage_After = false;
                    EventNumber = i;
                }
                else if (GameData.EventStage[i, 1] == 1)
                {
                    EventStage = true;
                    EventStage_After = true;
                    EventNumber = i;
                }
                else if (GameData.EventStage[i, 1] == 2)
                {
                    EventStage = false;
                    EventStage_After = true;
                    EventNumber = i;
                }
            }
        }
        // An event takes priority: the boss setup waits until Event_Clear. A plain floor goes to
        // Ready and waits for RealStart.
        if (EventStage)
        {
            SoundManager.me.PlayBGM_Event();
            Event_Panel[EventNumber].SetActive(true);
            GS = GameState.Event;
            Player_Magician.me.animator.SetBool("Idle", true);
            me.Player_hp_Slider.gameObject.SetActive(false);
            me.Magician_hp_Slider.gameObject.SetActive(false);
            Time.timeScale = PlayerData.GameSpeed;
        }
        else if (BossStage)
        {
            // Started by name, so renaming either coroutine breaks this call with no compile
            // error.
            StartCoroutine(SpecialStage ? "Crazy_Player_Setting" : "Boss_Setting");
        }
        else
        {
            GS = GameState.Ready;
            if (panel_Start != null) { panel_Start.SetActive(true); }
        }
    }

    public void RealStart()
    {
        // Only the Ready state starts play, so repeated taps on the start panel do nothing.
        if (GS == GameState.Ready)
        {
            GS = GameState.Play;
            Stages[Now_Data.me.stage_LV].Making_Start();
            Player.me.PS = PlayerState.Normal;
            Player.me.Finding();
            Player_Magician.me.PS = PlayerState.Normal;
            Player_Magician.me.animator.SetBool("Event", false);
            Player_Magician.me.animator.SetBool("Idle", false);
            // Only the first active, living boss gets the Idle trigger because of the break. In
            // the next loop, every active, living crazy player gets it.
            for (int i = 0; i < Now_Data.me.Boss_Slimes.Length; i++)
            {
                if (Now_Data.me.Boss_Slimes[i].gameObject.active && Now_Data.me.Boss_Slimes[i].ES != EnemyState.Die)
                {
                    Now_Data.me.Boss_Slimes[i].animator.SetTrigger("Idle");
                    break;
                }
            }
            for (int i = 0; i < Now_Data.me.Crazy_Players.Length; i++)
            {
                if (Now_Data.me.Crazy_Players[i].gameObject.active && Now_Data.me.Crazy_Players[i].ES != EnemyState.Die)
                {
                    Now_Data.me.Crazy_Players[i].animator.SetTrigger("Idle");
                }
            }
        }
    }

    public void Pause()
    {   // 게임 일시 정지 함수
        // Only Play can pause. The real game enters Pause state and shows the pause panel, while
        // the demo only freezes time and asks to exit.
        if (GS == GameState.Play)
        {
            if (!Demo)
            {
                if (GS != GameState.Event && GS != GameState.End)
                {
                    GS = GameState.Pause;
                }
                panel_Pause.SetActive(true);
                Time.timeScale = 0;
            }
            else
            {
                Time.timeScale = 0;
                Exit_Panel.SetActive(true);
            }
        }
    }

    public void UnPause()
    {   // 게임 일시 정지 해제 함수
        // An event or end state is kept as it is; only other states return to Play.
        if (GS != GameState.Event && GS != GameState.End)
        {
            GS = GameState.Play;
        }
        panel_Pause.SetActive(false);
        AutoNeed_panel.SetActive(false);
        // Restores the player's chosen game speed, not a fixed 1.
        Time.timeScale = PlayerData.GameSpeed;
    }

    public IEnumerator Replay()
    {
        // Moving to End first makes further taps fail this check, so the scene reloads only once.
        if (GS == GameState.End_Possible)
        {
            GS = GameState.End;
            SoundManager.me.Click_2();
            black_Screen.SetActive(true);
            yield return new WaitForSeconds(1.5f);
            Application.LoadLevel("MainPlay");
        }
    }

    // 코인 획득 함수
    public void CoinGet(int Count)
    {
        // All of the work, including adding the coins, happens only when Get_Coin_Label is
        // assigned.
        if (Get_Coin_Label != null)
        {
            // Switching the label off before switching it on restarts its popup animation for each
            // pickup.
            Get_Coin_Label.gameObject.SetActive(false);
            Get_Coin_Label.text = "+" + Count;
            Get_Coin_Label.gameObject.SetActive(true);
            Now_Data.me.get_Coin += Count;
            Get_Gold_ThisStage += Count;
            coin_Label.text = string.Format("{0:N0}", Now_Data.me.get_Coin);
        }
    }

    public IEnumerator CrystalGet()
    {
        // Both counters rise at once; only the label update waits for the end of the frame.
        PlayerData.Now_Crystal += 1;
        Get_Crystal_ThisStage += 1;

        // The label shows the floor's running total, so the third crystal on a floor shows "+3".
        yield return new WaitForEndOfFrame();
        GetCrystal_Panel.SetActive(false);
        Get_Crystal_label.text = "+" + Get_Crystal_ThisStage;
        GetCrystal_Panel.SetActive(true);
    }

    // 아이템을 획득했을 시   함수
    public void ItemGet(int Item_Number)
    {
        // Picking up an active item resets its timer to 10 seconds rather than adding to it.
        // Item_Time_Buff makes it 20.
        me.Buff_Checker[Item_Number] = true;
        me.Buff_Time[Item_Number] = 10;
        if (Now_Data.me.Item_Time_Buff)
        {
            me.Buff_Time[Item_Number] += 10;
        }
        // Every get and finish effect is cleared first, so only the newest pickup's effect plays.
        // Item_Fin_Effect must be at least as long as Item_Get_Effect.
        for (int i = 0; i < Item_Get_Effect.Length; i++)
        {
            Item_Get_Effect[i].SetActive(false);
            Item_Fin_Effect[i].SetActive(false);
        }
        switch (Item_Number)        // 획득한 아이템이 어느 것인지 번호가 날아옴 switch로 체크
        {
            case 0:    // 무적 아이템
                Item_Get_Effect[Item_Number].SetActive(false);
                Item_Get_Effect[Item_Number].SetActive(true);
                Now_Data.me.Infinity_mode = true;
                break;
            case 1:    // 코인 습득 범위 증가 아이템
                Item_Get_Effect[Item_Number].SetActive(false);
                Item_Get_Effect[Item_Number].SetActive(true);
                Now_Data.me.Magnetic = true;
                break;
            case 2:                                                 // 공격력 더블 아이템
                Item_Get_Effect[Item_Number].SetActive(false);
                Item_Get_Effect[Item_Number].SetActive(true);
                Now_Data.me.Attack_Double = true;
                break;
            case 3:                                                 // 회복의 물약 아이템
                // Numbers 3 and 6 still arm a buff timer above, but they only add a potion, and
                // Item_Finish does nothing for them.
                Potion_Get();
                break;
            case 4:                                                 // 무적 아이템
                Item_Get_Effect[Item_Number].SetActive(false);
                Item_Get_Effect[Item_Number].SetActive(true);
                Now_Data.me.Invinsible = true;
                break;
            case 5:                                                 // 가속 아이템
                Item_Get_Effect[Item_Number].SetActive(false);
                Item_Get_Effect[Item_Number].SetActive(true);
                Now_Data.me.Fast = true;
                Player.me.Bless_EF.SetActive(true);
                break;
            case 6:                                                // 회복의 물약 아이템
                Potion_Get();
                break;
        }
    }

    public void Item_Finish(int Number)
    {    // 아이템 누적시간이 끝나면 해제 함수
        for (int i = 0; i < Item_Get_Effect.Length; i++)
        {
            Item_Get_Effect[i].SetActive(false);
            Item_Fin_Effect[i].SetActive(false);
        }
        // Only the finished item's effect is replayed after the loop clears the rest.
        Item_Fin_Effect[Number].SetActive(false);
        Item_Fin_Effect[Number].SetActive(true);
        switch (Number)        // 해제된 아이템이 어느 것인지 번호가 날아옴 switch로 체크
        {
            case 0:    // 무적 아이템
                Now_Data.me.Infinity_mode = false;
                SoundManager.me.Buff_End();
                Now_Data.Make_OBJ(Now_Data.me.effect_Buff_End, ref Now_Data.effect_Buff_End_Number, Player.me.animator.transform.position);
                Now_Data.Make_OBJ(Now_Data.me.effect_Buff_End, ref Now_Data.effect_Buff_End_Number, Player_Magician.me.animator.transform.position);
                break;
            case 1:    // 코인 습득 범위 증가 아이템
                Now_Data.me.Magnetic = false;
                SoundManager.me.Buff_End();
                Now_Data.Make_OBJ(Now_Data.me.effect_Buff_End, ref Now_Data.effect_Buff_End_Number, Player.me.animator.transform.position);
                Now_Data.Make_OBJ(Now_Data.me.effect_Buff_End, ref Now_Data.effect_Buff_End_Number, Player_Magician.me.animator.transform.position);
                break;
            case 2:                                                 // 공격력 더블 아이템
                Now_Data.me.Attack_Double = false;
                SoundManager.me.Buff_End();
                Now_Data.Make_OBJ(Now_Data.me.effect_Buff_End, ref Now_Data.effect_Buff_End_Number, Player.me.animator.transform.position);
                Now_Data.Make_OBJ(Now_Data.me.effect_Buff_End, ref Now_Data.effect_Buff_End_Number, Player_Magician.me.animator.transform.position);
                break;
            case 3:                                                 // 회복의 물약 아이템
                break;
            case 4:                                                 // 무적 아이템
                Now_Data.me.Invinsible = false;
                Player.me.Shield_Particle.SetActive(false);
                Player_Magician.me.Shield_Particle.SetActive(false);
                SoundManager.me.Buff_End();
                Now_Data.Make_OBJ(Now_Data.me.effect_Buff_End, ref Now_Data.effect_Buff_End_Number, Player.me.animator.transform.position);
                Now_Data.Make_OBJ(Now_Data.me.effect_Buff_End, ref Now_Data.effect_Buff_End_Number, Player_Magician.me.animator.transform.position);
                break;
            case 5:                                                 // 가속 아이템
                // Fast stays on while skill 0 is still running, so an expiring item does not cut
                // that skill's speed short.
                if (!Skill_Checker[0])
                {
                    Now_Data.me.Fast = false;
                }
                Player.me.Bless_EF.SetActive(false);
                SoundManager.me.Buff_End();
                Now_Data.Make_OBJ(Now_Data.me.effect_Buff_End, ref Now_Data.effect_Buff_End_Number, Player.me.animator.transform.position);
                Now_Data.Make_OBJ(Now_Data.me.effect_Buff_End, ref Now_Data.effect_Buff_End_Number, Player_Magician.me.animator.transform.position);
                break;
            case 6:                                                // 회복의 물약 아이템
                break;
        }
    }

    /// <summary>
    /// The potion count is capped at 3, and icons are lit as a stack, one per held potion.
    /// </summary>
    public void Potion_Get()
    {
        Item_Get_Effect[6].SetActive(false);
        Item_Get_Effect[6].SetActive(true);
        Now_Data.me.HealingPotion_count += 1;
        // At the cap the count stays 3 and no icon is lit. Otherwise the icon at count - 1 lights,
        // so the first potion lights image 0.
        if (Now_Data.me.HealingPotion_count > 3)
        {
            Now_Data.me.HealingPotion_count = 3;
        }
        else
        {
            Now_Data.Make_OBJ(Now_Data.me.effect_Blink, ref Now_Data.effect_Blink_Number, Potion_image[Now_Data.me.HealingPotion_count - 1].transform.position);
            Potion_image[Now_Data.me.HealingPotion_count - 1].SetActive(true);
        }
    }

    /// <summary>
    /// Allowed in Ready as well as Play. In every other state, the button does nothing.
    /// </summary>
    public void Potion_Using()
    {
        if (GS == GameState.Play || GS == GameState.Ready)
        {
            // With no potions, the warning plays and the Need_Potion hint restarts instead.
            if (Now_Data.me.HealingPotion_count <= 0)
            {
                SoundManager.me.Warning();
                Need_Potion.SetActive(false);
                Need_Potion.SetActive(true);
            }
            else
            {
                Joystick.me.MoveEnd();
                Now_Data.me.HealingPotion_count -= 1;
                Now_Data.Make_OBJ(Now_Data.me.effect_Hitted, ref Now_Data.effect_Hitted_Number, Potion_image[Now_Data.me.HealingPotion_count].transform.position);
                // The count drops first, so the icon hidden is the top of the stack: going from 3
                // to 2 hides image 2.
                Potion_image[Now_Data.me.HealingPotion_count].SetActive(false);
                HealingPotion_Get();
            }
        }
    }

    // HealingPotion 획득시 호출되는 함수
    public void HealingPotion_Get()
    {
        SoundManager.me.HP_Get();
        float Temp_Player_Hp = 0;
        float Temp_Magician_Hp = 0;
        // Each character heals 10% of its own maximum HP, or 15% with Potion_Buff: a maximum of
        // 2000 heals 200, or 300.
        Temp_Player_Hp += (Now_Data.me.Player_max_hp * 0.1f);
        Temp_Magician_Hp += (Now_Data.me.Wizard_max_hp * 0.1f);
        if (Now_Data.me.Potion_Buff)
        {
            Temp_Player_Hp += (Now_Data.me.Player_max_hp * 0.05f);
            Temp_Magician_Hp += (Now_Data.me.Wizard_max_hp * 0.05f);
        }
        Player.me.Heal(Temp_Player_Hp);
        Player_Magician.me.Heal(Temp_Magician_Hp);
    }

    // 타이머 기능(함수)
    public void TimeUpdate()
    {
        // Called from Update only in Play, outside demo, so the countdown uses scaled time and
        // stops during pauses.
        if (!TimeOver)
        {
            coin_Label.text = string.Format("{0:N0}", Now_Data.me.get_Coin);
            PlayTime -= Time.deltaTime;
            time_Label.text = string.Format("{0:N2}", PlayTime);
            // The Need_Time check makes the warning fire once as PlayTime crosses 5 seconds
            // instead of every frame.
            if (PlayTime <= 5)
            {
                if (!Need_Time.active)
                {
                    Need_Time.SetActive(true);
                    SoundManager.me.Warning();
                }
            }
            // Time-out clamps the clock at zero, latches TimeOver, switches to the danger music,
            // turns every active slime crazy and tells the floor it has timed out.
            if (PlayTime <= 0)    // 타임 오버 체크
            {
                SoundManager.me.PlayBGM_Danger();
                PlayTime = 0;
                TimeOver = true;                // 타임 오버 후에 몬스터 머리 위 표시 지우려고 체크하는 불값
                Need_Time.SetActive(false);
                TimeOver_Panel.SetActive(true);
                time_Label.text = "Danger";
                AllSlimeChange();
                Stages[Now_Data.me.stage_LV].TimeOver();
            }
        }
        // Placed outside the TimeOver check, so the floor's play time keeps growing after the
        // time-out.
        playtime_ThisStage += Time.deltaTime;
    }

    /// <summary>
    /// The move to End blocks a second tap while the ad plays. Get_AD_Call restores End_Possible.
    /// If no ad is ready, End_Possible is restored at once.
    /// </summary>
    public IEnumerator Get_BonusCoin()
    {
        if (GS == GameState.End_Possible)
        {
            SoundManager.me.Click_2();
            GS = GameState.End;
            label_BonusGold.text = string.Format("{0:N0}", Now_Data.me.Bonus_Coin);
            if (Advertisement.isReady())
            {
                Advertisement.Show();
                yield return new WaitForSeconds(0.3f);
                Get_AD_Call();
            }
            else
            {
                GS = GameState.End_Possible;
            }
        }
    }


    public IEnumerator Share_to_Facebook()
    {
        // The window is hidden before the screenshot call.
        if (ShareWindow != null)
        {
            ShareWindow.SetActive(false);
        }
        UM_Social.me.ScreenshotToFacebook();
        Debug.Log("SNS.");
        yield return new WaitForSeconds(1.5f);
        // The bonus is credited 1.5 seconds after the screenshot call, and only when a share
        // window is assigned.
        if (ShareWindow != null)
        {
            Get_AD_Call();
        }
    }

    public IEnumerator Share_to_Twitter()
    {
        if (ShareWindow != null)
        {
            ShareWindow.SetActive(false);
        }
        UM_Social.me.ScreenshotToTwitter();
        Debug.Log("SNS.");
        yield return new WaitForSeconds(1.5f);
        if (ShareWindow != null)
        {
            Get_AD_Call();
        }
    }

    public void Get_AD_Call()
    {
        SoundManager.me.GetCoins();
        PlayerData.Now_Gold += Now_Data.me.Bonus_Coin;
        // The final gold label becomes the bonus plus the animated run gold from Result.
        label_final_Gold.text = string.Format("{0:N0}", (Now_Data.me.Bonus_Coin + Gold_for_recoding));
        // Gold is held below 100,000,000. Reaching it sets Now_Gold_UK to 1 and keeps the
        // remainder: 99,999,000 plus 5,000 leaves 4,000.
        if (PlayerData.Now_Gold >= 100000000)
        {
            PlayerData.Now_Gold_UK = 1;
            PlayerData.Now_Gold %= 100000000;
        }
        PlayerData.All_Get_Gold += Now_Data.me.Bonus_Coin;
        Now_Data.Make_OBJ(Now_Data.me.effect_Hitted, ref Now_Data.effect_Hitted_Number, label_BonusGold.transform.position);
        // Zeroing the bonus makes a second credit add nothing. State returns to End_Possible so
        // the other end buttons work again.
        Now_Data.me.Bonus_Coin = 0;
        label_BonusGold.text = string.Format("{0:N0}", Now_Data.me.Bonus_Coin);
        PlayerData.Save_Fight();
        GS = GameState.End_Possible;
    }


    public IEnumerator GoToP()
    {
        SoundManager.me.Click_2();
        black_Screen.SetActive(true);
        yield return new WaitForSeconds(1.5f);
        Application.LoadLevel("Prolouge");
    }

    public IEnumerator GoToVill()
    {
        // Run coins go into both the lifetime total and current gold, with the same rollover as
        // Get_AD_Call. After Result, get_Coin is already 0, so nothing is added twice.
        PlayerData.All_Get_Gold += Now_Data.me.get_Coin;
        PlayerData.Now_Gold += Now_Data.me.get_Coin;
        if (PlayerData.Now_Gold >= 100000000)
        {
            PlayerData.Now_Gold_UK = 1;
            PlayerData.Now_Gold %= 100000000;
        }
        // Clears GoldBonus1F before saving, as Result also does.
        PlayerData.GoldBonus1F = false;
        PlayerData.Save_Fight();
        // Time is restored before the wait so the scaled 1.5-second fade can finish.
        Time.timeScale = PlayerData.GameSpeed;
        GS = GameState.End;
        SoundManager.me.Click_2();
        black_Screen.SetActive(true);
        yield return new WaitForSeconds(1.5f);
        Application.LoadLevel("Lobby");
    }

    public IEnumerator Rank_Check()
    {
        // Only in End_Possible; the half-second delay runs before the leaderboard opens.
        if (GS == GameState.End_Possible)
        {
            SoundManager.me.Click();
            yield return new WaitForSeconds(0.5f);
            UM_GameService.me.Show_Board();
            Debug.Log("Rank");
        }
    }

    public void Share_now()
    {
        UM_Social.me.ScreenshotToFacebook();
        Debug.Log("SNS");
    }

    public void Buff_Time_Update()
    {
        // Timers run on scaled time, so pauses freeze them. Each entry expires exactly once,
        // because its checker is cleared before its finish call runs.
        for (int i = 0; i < Buff_Checker.Length; i++)
        {
            if (Buff_Checker[i])
            {
                Buff_Time[i] -= Time.deltaTime;
                if (Buff_Time[i] <= 0)
                {
                    Buff_Checker[i] = false;
                    Item_Finish(i);
                }
            }
        }
        for (int i = 0; i < Skill_Checker.Length; i++)
        {
            if (Skill_Checker[i])
            {
                Skill_Time[i] -= Time.deltaTime;
                if (Skill_Time[i] <= 0)
                {
                    Skill_Checker[i] = false;
                    Player.me.Skill_Finish(i);
                }
            }
        }
    }

    public void Mp_Update()
    {
        // The ratio of mana to target sets the bar fill: 30 of 60 mana aims the bar at 0.5.
        float Temp_Mp_Amount = (Now_Data.me.mp / Now_Data.me.Target_mp);
        // Each frame closes 5% of the gap, so from 0 toward 1 the bar reads 0.05, then 0.0975, and
        // so on. The speed depends on frame rate.
        mp_Slider.sliderValue = Mathf.Lerp(mp_Slider.sliderValue, Temp_Mp_Amount, 0.05f);
        if (GS == GameState.Play || GS == GameState.Ready)
        {
            mp_Label.text = string.Format("{0:N0}/{1:N0}", Now_Data.me.mp, Now_Data.me.Target_mp);
        }
    }

    public void Hp_Update()
    {
        // Negative HP is clamped to zero so that the bars and labels never show values below zero.
        if (Now_Data.me.Player_hp < 0)
        {
            Now_Data.me.Player_hp = 0;
        }
        if (Now_Data.me.Wizard_hp < 0)
        {
            Now_Data.me.Wizard_hp = 0;
        }

        // Each bar eases toward current HP over maximum HP the same way as the mana bar; the
        // labels show exact values.
        float Temp_Percent = Now_Data.me.Player_hp / Now_Data.me.Player_max_hp;
        float Temp_Percent_2 = Now_Data.me.Wizard_hp / Now_Data.me.Wizard_max_hp;
        Player_hp_Slider.sliderValue = Mathf.Lerp(Player_hp_Slider.sliderValue, Temp_Percent, 0.05f);
        Magician_hp_Slider.sliderValue = Mathf.Lerp(Magician_hp_Slider.sliderValue, Temp_Percent_2, 0.05f);
        if (P_hp_Label != null)
        {
            P_hp_Label.text = string.Format("{0:N0}/{1:N0}", Now_Data.me.Player_hp, Now_Data.me.Player_max_hp);
        }
        if (M_hp_Label != null)
        {
            M_hp_Label.text = string.Format("{0:N0}/{1:N0}", Now_Data.me.Wizard_hp, Now_Data.me.Wizard_max_hp);
        }
    }

    public IEnumerator GameOver()                                           // 게임오버 체크후 Leaderboard 값 갱신
    {
        // The floor, slimes and missiles stop and the state becomes End at once, so Update stops
        // the timers and Pause stops working.
        Stages[Now_Data.me.stage_LV].End();
        AllSlimeDie();
        AllMisile_Remove();
        GS = GameState.End;
        SoundManager.me.PlayBGM_End();
        SoundManager.me.GameOver();

        // The bars are set straight to zero, because Hp_Update no longer runs outside Play to ease
        // them down.
        Player_hp_Slider.sliderValue = 0;
        Magician_hp_Slider.sliderValue = 0;
        panel_GameOver.SetActive(true);

        // Pauses two seconds on the game-over panel before clearing held items and tallying.
        yield return new WaitForSeconds(2.0f);
        for (int i = 0; i < PlayerData.Item_Having.Length - 1; i++)
        {
            PlayerData.Item_Having[i] = 0;
        }

        // Bonus_From1F adds a tenth of the run coins before Result counts them: 1,000 coins become
        // 1,100.
        if (Now_Data.me.Bonus_From1F)
        {
            Now_Data.me.get_Coin += Now_Data.me.get_Coin / 10;
        }
        StartCoroutine("Result");
    }

    /// <summary>
    /// Every counter animates in ten steps of one tenth each. Best floor, gold and kills are
    /// updated along the way. Coins and crystals are banked and saved before the end buttons
    /// appear, and the coins zeroed so that leaving banks them no more. Finally End_Possible
    /// unlocks Replay, the bonus and rank.
    /// </summary>
    public IEnumerator Result()
    {
        yield return new WaitForSeconds(0.1f);
        SoundManager.me.Counting();
        // Each of the ten steps adds a tenth, reaching the full value in about 0.5 seconds. Floor
        // 57 shows 6F, 11F, and so on up to 57F, because N0 rounds.
        for (int i = 0; i < 10; i++)
        {
            Stage_for_recoding += (Now_Data.me.stage_LV * 0.1f);
            label_Final_Stage.text = string.Format("{0:N0}F", Stage_for_recoding);
            yield return new WaitForSeconds(0.05f);
        }
        Now_Data.Make_OBJ(Now_Data.me.effect_Hitted, ref Now_Data.effect_Hitted_Number, label_Final_Stage.gameObject.transform.position);
        SoundManager.me.Counting_Fin();
        yield return new WaitForSeconds(0.6f);
        // Only a new best floor shows the badge and is sent to the leaderboard.
        if (PlayerData.Best_Stage < Now_Data.me.stage_LV)
        {
            Best_Stage.SetActive(true);
            PlayerData.Best_Stage = Now_Data.me.stage_LV;
            UM_GameService.me.ReportScore(PlayerData.Best_Stage);
        }

        yield return new WaitForSeconds(0.1f);
        // Remaining floors count toward 999 before the first ending and toward 9999 after it:
        // floor 120 shows "879F!!!" in the first case.
        if (PlayerData.Endding == 0)
        {
            label_Remain_Stage.text = (999 - Now_Data.me.stage_LV) + "F!!!";
            label_Remain_Stage_word.gameObject.SetActive(true);
            label_Remain_Stage.gameObject.SetActive(true);
        }
        else
        {
            label_Remain_Stage.text = (9999 - Now_Data.me.stage_LV) + "F!!!";
            label_Remain_Stage_word.gameObject.SetActive(true);
            label_Remain_Stage.gameObject.SetActive(true);
        }
        Now_Data.Make_OBJ(Now_Data.me.effect_Hitted, ref Now_Data.effect_Hitted_Number, label_Remain_Stage.gameObject.transform.position);
        SoundManager.me.Counting_Fin();

        yield return new WaitForSeconds(0.3f);
        Rank_BTN.SetActive(true);

        yield return new WaitForSeconds(0.3f);
        // Only players with no purchases reach this. When the play count plus one is a multiple of
        // 8, for example a count of 7, panel_Event_B opens instead of an ad.
        if (PlayerData.InApp_count == 0)
        {
            if ((PlayerData.All_Play_Count + 1) % 8 == 0)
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

        SoundManager.me.Counting();
        for (int i = 0; i < 10; i++)
        {
            Gold_for_recoding += (Now_Data.me.get_Coin * 0.1f);
            label_final_Gold.text = string.Format("{0:N0}", Gold_for_recoding);
            yield return new WaitForSeconds(0.05f);
        }
        Now_Data.Make_OBJ(Now_Data.me.effect_Hitted, ref Now_Data.effect_Hitted_Number, label_final_Gold.gameObject.transform.position);
        SoundManager.me.Counting_Fin();

        if (Now_Data.me.Bonus_From1F)
        {
            Bonus_1F.SetActive(true);
        }
        // The best-gold record compares against the run coins, including any Bonus_From1F addition
        // made in GameOver.
        if (PlayerData.Best_Gold < Now_Data.me.get_Coin)
        {
            Best_Gold.SetActive(true);
            PlayerData.Best_Gold = Now_Data.me.get_Coin;
        }

        yield return new WaitForSeconds(0.3f);
        SoundManager.me.Counting();
        for (int i = 0; i < 10; i++)
        {
            Hunting_for_recoding += (Now_Data.me.total_Kill * 0.1f);
            label_Hunting_Score.text = string.Format("{0:N0}", Hunting_for_recoding);
            yield return new WaitForSeconds(0.05f);
        }
        SoundManager.me.Counting_Fin();
        Now_Data.Make_OBJ(Now_Data.me.effect_Hitted, ref Now_Data.effect_Hitted_Number, label_Hunting_Score.gameObject.transform.position);

        yield return new WaitForSeconds(0.1f);
        if (PlayerData.Best_Kill < Now_Data.me.total_Kill)
        {
            Best_Kill.SetActive(true);
            PlayerData.Best_Kill = Now_Data.me.total_Kill;
        }

        yield return new WaitForSeconds(0.3f);
        // The bonus is half the run coins plus the kill count: 1,000 coins and 80 kills give 580.
        // It stays pending until Get_AD_Call credits it.
        Now_Data.me.Bonus_Coin = (Now_Data.me.get_Coin / 2) + Now_Data.me.total_Kill;
        SoundManager.me.Counting();
        for (int i = 0; i < 10; i++)
        {
            Bonus_Coin_for_recoding += (Now_Data.me.Bonus_Coin * 0.1f);
            label_BonusGold.text = string.Format("{0:N0}", Bonus_Coin_for_recoding);
            yield return new WaitForSeconds(0.05f);
        }
        SoundManager.me.Counting_Fin();
        Now_Data.Make_OBJ(Now_Data.me.effect_Hitted, ref Now_Data.effect_Hitted_Number, label_BonusGold.transform.position);

        yield return new WaitForSeconds(0.2f);
        // Coins and run crystals are banked with the usual rollover and saved before the end
        // buttons appear.
        PlayerData.All_Get_Gold += Now_Data.me.get_Coin;
        PlayerData.Now_Gold += Now_Data.me.get_Coin;
        if (PlayerData.Now_Gold >= 100000000)
        {
            PlayerData.Now_Gold_UK = 1;
            PlayerData.Now_Gold %= 100000000;
        }
        PlayerData.Now_Crystal += Now_Data.me.Get_Crystal;
        PlayerData.GoldBonus1F = false;
        PlayerData.Save_Fight();
        // Zeroing the coins makes GoToVill and GoToLobby add nothing more for this run.
        Now_Data.me.get_Coin = 0;

        yield return new WaitForSeconds(0.2f);
        SoundManager.me.GetCoins();
        End_Button_01.SetActive(true);

        yield return new WaitForSeconds(0.2f);
        SoundManager.me.GetCoins();
        End_Button_02.SetActive(true);


        yield return new WaitForSeconds(0.1f);
        // End_Possible unlocks Replay, Get_BonusCoin and Rank_Check.
        GS = GameState.End_Possible;
        StopCoroutine("Result");
    }

    public void GoToEvent_B()
    {
        SoundManager.me.Click_2();
        panel_Event_B.SetActive(false);
        // Opens the store page for the current platform only; other platforms open nothing but
        // still record the choice.
        switch (Application.platform)
        {
            case RuntimePlatform.Android:
                Application.OpenURL("https://play.google.com/store/apps/details?id=com.dalnenia.Dungeon999F");
                break;
            case RuntimePlatform.IPhonePlayer:
                Application.OpenURL("https://itunes.apple.com/app/dungeon-999f/id969388298");
                break;
        }
        // The choice is stored in PlayerPrefs as 1, and Cancel_Event_B stores 0 under the same
        // key.
        PlayerData.Event_B = 1;
        PlayerPrefs.SetInt("Event_B", PlayerData.Event_B);
    }

    public void Cancel_Event_B()
    {
        PlayerData.Event_B = 0;
        panel_Event_B.SetActive(false);
        PlayerPrefs.SetInt("Event_B", PlayerData.Event_B);
    }

    public void AllSlimeDie()
    {
        // Only active slimes are removed, through their own Remove.
        for (int i = 0; i < Now_Data.me.Slimes.Length; i++)
        {
            if (Now_Data.me.Slimes[i].active)
            {
                Now_Data.me.Slimes[i].Remove();
            }
        }
    }

    /// <summary>
    /// Every pooled missile in the six pools is deactivated, whether or not it is in flight.
    /// </summary>
    public void AllMisile_Remove()
    {
        for (int i = 0; i < Now_Data.me.Misile_A.Length; i++)
        {
            Now_Data.me.Misile_A[i].SetActive(false);
        }
        for (int i = 0; i < Now_Data.me.Misile_B.Length; i++)
        {
            Now_Data.me.Misile_B[i].SetActive(false);
        }
        for (int i = 0; i < Now_Data.me.Misile_C.Length; i++)
        {
            Now_Data.me.Misile_C[i].SetActive(false);
        }
        for (int i = 0; i < Now_Data.me.Misile_D.Length; i++)
        {
            Now_Data.me.Misile_D[i].SetActive(false);
        }
        for (int i = 0; i < Now_Data.me.Misile_E.Length; i++)
        {
            Now_Data.me.Misile_E[i].SetActive(false);
        }
        for (int i = 0; i < Now_Data.me.Misile_F.Length; i++)
        {
            Now_Data.me.Misile_F[i].SetActive(false);
        }
    }

    public void AllSlimeChange()
    {
        // Each active slime starts its ChangeToCrazy coroutine by name.
        for (int i = 0; i < Now_Data.me.Slimes.Length; i++)
        {
            if (Now_Data.me.Slimes[i].active)
            {
                Now_Data.me.Slimes[i].StartCoroutine("ChangeToCrazy");
            }
        }
    }

    public void Clear()
    {
        // Achievements are checked before anything resets, while stage_LV is still the cleared
        // floor.
        Archiments_Check();
        SoundManager.me.Clear();
        Stages[Now_Data.me.stage_LV].End();
        TimeOver_Panel.SetActive(false);
        Need_Time.SetActive(false);
        Player.me.Follow_Target_Slime = null;
        // Mana and every skill button's charge reset, so no skill carries over to the next floor.
        Now_Data.me.mp = 0;
        for (int i = 0; i < Player_Magician.me.skill_Buttons.Length; i++)
        {
            Player_Magician.me.skill_Buttons[i].ManaEnough = false;
            Player_Magician.me.skill_Buttons[i].MP_Slider.sliderValue = 0;
        }
        AllSlimeDie();
        AllMisile_Remove();
        Player_Magician.me.Charging = false;
        Player_Magician.me.Charging_Particle.SetActive(false);
        // Without an after-event, the floor moves on at once through StageClear. With one, the
        // state becomes Event and the after-event panel shows instead.
        if (!EventStage_After)
        {
            GS = GameState.End;
            mp_Label.text = "STAGE CLEAR!";
            StartCoroutine("StageClear");
        }
        else
        {
            GS = GameState.Event;
            Event_After_Panel[EventNumber].SetActive(true);
            Player_Magician.me.animator.SetBool("Idle", true);
            me.Player_hp_Slider.gameObject.SetActive(false);
            me.Magician_hp_Slider.gameObject.SetActive(false);
            Time.timeScale = PlayerData.GameSpeed;
        }
    }

    public void Archiments_Check()
    {
        // Only the hundredth floors and 999 report an achievement. The score sent is Best_Stage,
        // which StageClear raises only afterwards.
        if (Now_Data.me.stage_LV == 100)
        {
            UM_GameService.me.ReportArchievement("100F");
            UM_GameService.me.ReportScore(PlayerData.Best_Stage);
        }
        else if (Now_Data.me.stage_LV == 200)
        {
            UM_GameService.me.ReportArchievement("200F");
            UM_GameService.me.ReportScore(PlayerData.Best_Stage);
        }
        else if (Now_Data.me.stage_LV == 300)
        {
            UM_GameService.me.ReportArchievement("300F");
            UM_GameService.me.ReportScore(PlayerData.Best_Stage);
        }
        else if (Now_Data.me.stage_LV == 400)
        {
            UM_GameService.me.ReportArchievement("400F");
            UM_GameService.me.ReportScore(PlayerData.Best_Stage);
        }
        else if (Now_Data.me.stage_LV == 500)
        {
            UM_GameService.me.ReportArchievement("500F");
            UM_GameService.me.ReportScore(PlayerData.Best_Stage);
        }
        else if (Now_Data.me.stage_LV == 600)
        {
            UM_GameService.me.ReportArchievement("600F");
            UM_GameService.me.ReportScore(PlayerData.Best_Stage);
        }
        else if (Now_Data.me.stage_LV == 700)
        {
            UM_GameService.me.ReportArchievement("700F");
            UM_GameService.me.ReportScore(PlayerData.Best_Stage);
        }
        else if (Now_Data.me.stage_LV == 800)
        {
            UM_GameService.me.ReportArchievement("800F");
            UM_GameService.me.ReportScore(PlayerData.Best_Stage);
        }
        else if (Now_Data.me.stage_LV == 900)
        {
            UM_GameService.me.ReportArchievement("900F");
            UM_GameService.me.ReportScore(PlayerData.Best_Stage);
        }
        else if (Now_Data.me.stage_LV == 999)
        {
            UM_GameService.me.ReportArchievement("999F");
            UM_GameService.me.ReportScore(PlayerData.Best_Stage);
        }
    }

    public IEnumerator StageClear()
    {
        // The after-event panel for this EventNumber is closed if one exists.
        if (Event_After_Panel[EventNumber] != null)
        {
            Event_After_Panel[EventNumber].SetActive(false);
        }
        ClearSetting();
        // Kills add to the floor bonus: a base of 50 with 30 kills pays 80.
        Bonus_Gold_ThisStage += kill_Slime_ThisStage;
        Clear_Data_Update();
        panel_Clear.SetActive(false);
        panel_Clear.SetActive(true);
        // The four floor objects shift one slot upward, with local y moving in steps of 6 and z in
        // steps of 2. The topmost, which has scrolled off, gets Deactive when its tween completes.
        iTween.MoveTo(Stages[Now_Data.me.stage_LV - 1].gameObject, iTween.Hash("y", 12, "z", -4, "easetype", easeType, "time", TransitionTime, "islocal", true, "oncomplete", "Deactive"));
        iTween.MoveTo(Stages[Now_Data.me.stage_LV + 0].gameObject, iTween.Hash("y", 6, "z", -2, "easetype", easeType, "time", TransitionTime, "islocal", true));
        iTween.MoveTo(Stages[Now_Data.me.stage_LV + 1].gameObject, iTween.Hash("y", 0, "z", 0, "easetype", easeType, "time", TransitionTime, "islocal", true));
        // The floor two below the new current floor is switched on before it slides into the
        // bottom slot.
        Stages[Now_Data.me.stage_LV + 2].gameObject.SetActive(true);
        iTween.MoveTo(Stages[Now_Data.me.stage_LV + 2].gameObject, iTween.Hash("y", -6, "z", 2, "easetype", easeType, "time", TransitionTime, "islocal", true));

        // Both backgrounds rise 15 units, matching the 15 units per floor set in Start.
        iTween.MoveBy(Background[0], iTween.Hash("y", 15, "easetype", easeType, "time", TransitionTime, "islocal", true));
        iTween.MoveBy(Background[1], iTween.Hash("y", 15, "easetype", easeType, "time", TransitionTime, "islocal", true));

        // Both characters drift to random points within x -3.2 to 3.2 and y -1.8 to 2 during the
        // transition.
        iTween.MoveTo(Player.me.gameObject, iTween.Hash("x", UnityEngine.Random.Range(-3.2f, 3.2f), "y", UnityEngine.Random.Range(-1.8f, 2f), "easetype", "easeInSine", "time", 1.5f));
        iTween.MoveTo(Player_Magician.me.gameObject, iTween.Hash("x", UnityEngine.Random.Range(-3.2f, 3.2f), "y", UnityEngine.Random.Range(-1.8f, 2f), "easetype", "easeInSine", "time", 1.5f));

        yield return new WaitForSeconds(1.0f);
        Clear_Data_Update();
        // The bonus is paid through CoinGet, so it also counts toward Get_Gold_ThisStage, and the
        // refreshes show it arrive.
        CoinGet(Bonus_Gold_ThisStage);

        yield return new WaitForSeconds(0.5f);
        Clear_Data_Update();
        iTween.MoveTo(Player.me.gameObject, iTween.Hash("x", UnityEngine.Random.Range(-3.2f, 3.2f), "y", UnityEngine.Random.Range(-1.8f, 2f), "easetype", "easeInOutSine", "time", 1.5f));
        // On the second drift, the magician returns to the origin while the player goes to another
        // random point.
        iTween.MoveTo(Player_Magician.me.gameObject, iTween.Hash("x", 0f, "y", 0f, "easetype", "easeInOutSine", "time", 1.5f));

        yield return new WaitForSeconds(1.5f);
        Clear_Data_Update();
        Player.me.Clear_Particle.SetActive(false);
        Player.me.animator.SetTrigger("Falling");
        Player_Magician.me.Clear_Particle.SetActive(false);
        Player_Magician.me.animator.SetTrigger("Falling");

        // Once the upper background passes 2000, it is moved down to -985 and the slots swap, so
        // the old lower one becomes slot 0.
        if (Background[0].transform.position.y >= 2000)
        {
            Background[0].transform.position = new Vector3(0, -985, 0);
            Background[2] = Background[0];
            Background[0] = Background[1];
            Background[1] = Background[2];
        }

        // The floor advances before the end check below, so clearing floor 999 on a first
        // playthrough gives 1000 and starts the final sequence.
        Now_Data.me.stage_LV += 1;
        // Reaching floor 1000 before the first ending, or 10000 after it, ends the run with the
        // final sequence instead of setting up another floor.
        if (Now_Data.me.stage_LV >= (PlayerData.Endding == 0 ? 1000 : 10000))
        {
            StartCoroutine("LastStageClear");
        }
        else
        {
            // Monster level uses the same per-hundred division as in Start.
            Now_Data.me.Monster_Lv = (Now_Data.me.stage_LV - 1) / 100;
            PlayerData.CurrentStage = Now_Data.me.stage_LV;
            // A new best is saved immediately, before StageSetting runs, so its strict boss check
            // still pays crystals on this first visit.
            if (Now_Data.me.stage_LV > PlayerData.Best_Stage)
            {
                PlayerData.Best_Stage = Now_Data.me.stage_LV;
                PlayerPrefs.SetInt("Best_Stage", PlayerData.Best_Stage);
                PlayerData.Save_Fight();
                UM_Notifications.me.End_Noti();
            }
            StageSetting();
        }
    }

    public void Clear_Data_Update()
    {
        // N1 keeps one decimal, so 42.35 seconds shows as "42.4 sec". Called several times during
        // StageClear so the panel tracks the payout.
        Clear_playtime.text = string.Format("{0:N1} sec", playtime_ThisStage);
        Clear_kill_Slime.text = string.Format("{0:N0}", kill_Slime_ThisStage);
        Clear_Get_Crystal.text = string.Format("{0:N0}", Get_Crystal_ThisStage);
        Clear_Get_Gold.text = string.Format("{0:N0}", Get_Gold_ThisStage);
        Clear_Bonus_Gold.text = string.Format("+{0:N0}", Bonus_Gold_ThisStage);
    }

    /// <summary>
    /// Leaves the boss panel for the Ready state, where the start panel waits for RealStart.
    /// </summary>
    public void Boss_Tip_Clear()
    {
        SoundManager.me.Click_2();
        Boss_Panel.gameObject.SetActive(false);
        panel_Start.SetActive(true);
        GS = GameState.Ready;
    }

    public void Event_Clear()
    {
        Event_Panel[EventNumber].SetActive(false);
        Player.me.Malpung.SetActive(false);
        Player_Magician.me.Malpung.SetActive(false);
        // After the opening event, a boss floor continues into its boss or crazy-player setup, and
        // any other floor goes to Ready.
        if (BossStage)
        {
            if (SpecialStage)
            {
                StartCoroutine("Crazy_Player_Setting");
            }
            else
            {
                StartCoroutine("Boss_Setting");
            }
        }
        else
        {
            GS = GameState.Ready;
            panel_Start.SetActive(true);
            SoundManager.me.PlayBGM_Play();
        }
    }


    public IEnumerator Boss_Setting()
    {
        // The player's game speed is restored and the state is held at Event, so the timers stay
        // frozen while the boss appears.
        Time.timeScale = PlayerData.GameSpeed;
        GS = GameState.Event;
        Player_Magician.me.animator.SetBool("Idle", true);
        Warning_Panel.SetActive(false);
        Warning_Panel.SetActive(true);
        me.Player_hp_Slider.gameObject.SetActive(false);
        me.Magician_hp_Slider.gameObject.SetActive(false);
        SoundManager.me.PlayBGM_Danger();
        // Started by name on the floor's own object, so it runs alongside this coroutine.
        Stages[Now_Data.me.stage_LV].StartCoroutine("Boss_Making");
        yield return new WaitForSeconds(1.0f);
        iTween.ShakePosition(Player.me.MainCamera.gameObject, iTween.Hash("x", 0.5f, "y", 0.5f, "time", 0.4f));
        SoundManager.me.Explosion();

        // The boss is taken from the slot just before Boss_Slimes_Number, wrapping round: 3 gives
        // slot 2, and 0 gives the last slot.
        int boss_Slot = Now_Data.me.Boss_Slimes_Number - 1;
        if (boss_Slot < 0)
        {
            boss_Slot = Now_Data.me.Boss_Slimes.Length - 1;
        }

        Player.me.LookatTarget(Now_Data.me.Boss_Slimes[boss_Slot].gameObject.transform);
        Player.me.Malpung_Exmark.SetActive(false);
        Player.me.Malpung_Exmark.SetActive(true);
        Player.me.animator.SetTrigger("Jump");

        Player_Magician.me.LookatTarget(Now_Data.me.Boss_Slimes[boss_Slot].gameObject.transform);
        Player_Magician.me.Malpung_Exmark.SetActive(false);
        Player_Magician.me.Malpung_Exmark.SetActive(true);
        Player_Magician.me.animator.SetTrigger("Jump");

        yield return new WaitForSeconds(0.2f);
        Player.me.animator.SetTrigger("Falling");
        Player_Magician.me.animator.SetTrigger("Falling");

        yield return new WaitForSeconds(1.0f);
        Boss_Panel.Data_Update();
        Boss_Panel.gameObject.SetActive(true);
        // In auto mode the panel dismisses itself after 5 seconds, but only if nothing has left
        // the Event state in the meantime.
        if (Now_Data.me.Auto)
        {
            yield return new WaitForSeconds(5.0f);
            if (GS == GameState.Event)
            {
                Boss_Tip_Clear();
            }
        }
        SoundManager.me.Click();
    }

    public IEnumerator Crazy_Player_Setting()
    {
        Time.timeScale = PlayerData.GameSpeed;
        GS = GameState.Event;
        Player_Magician.me.animator.SetBool("Idle", true);
        Warning_Panel.SetActive(false);
        Warning_Panel.SetActive(true);
        me.Player_hp_Slider.gameObject.SetActive(false);
        me.Magician_hp_Slider.gameObject.SetActive(false);
        SoundManager.me.PlayBGM_Danger();
        // Only floors 111, 666 and 999 load crazy-player data; on other floors the panel keeps
        // whatever it last held. This setup has no automatic dismiss.
        if (Now_Data.me.stage_LV == 111)
        {
            Boss_Panel.Data_Update_Crazy(100);
        }
        else if (Now_Data.me.stage_LV == 666)
        {
            Boss_Panel.Data_Update_Crazy(101);
        }
        else if (Now_Data.me.stage_LV == 999)
        {
            Boss_Panel.Data_Update_Crazy(102);
        }
        yield return new WaitForSeconds(1.0f);
        iTween.ShakePosition(Player.me.MainCamera.gameObject, iTween.Hash("x", 0.5f, "y", 0.5f, "time", 0.4f));
        SoundManager.me.Explosion();

        Boss_Panel.gameObject.SetActive(true);
        SoundManager.me.Click();
    }



    public IEnumerator LastStageClear()
    {
        // The final clear reuses the demo scroll, running up to 95 floors through Stage_Up behind
        // the end panel.
        ClearSetting();
        StartCoroutine("Stage_Up", 95);
        Clear_Data_Update();

        yield return new WaitForSeconds(1.0f);
        panel_LastClear.SetActive(true);

        yield return new WaitForSeconds(1.0f);
        // Final_Result runs in parallel. After 6.5 seconds and a 1.5-second fade, about 10 seconds
        // in total, the ending scene loads.
        StartCoroutine("Final_Result");
        yield return new WaitForSeconds(6.5f);
        black_Screen.SetActive(true);
        yield return new WaitForSeconds(1.5f);
        Application.LoadLevel("Final_Ending");
    }

    public IEnumerator Stage_Down(int number)
    {
        // The scroll starts with 0.1-second steps. The characters' drift takes 0.1 × number × 10
        // seconds, so 10 floors take 10 seconds.
        TransitionTime = 0.1f;
        // Step i adds i × 0.1 / number, capped at 1 second. For 10 floors the steps last 0.1,
        // 0.11, 0.13, 0.16, 0.20 seconds, and so on up to 0.55.
        float Increase = 0.1f / number;
        ClearSetting();
        // Integer Random.Range gives 0 or 1 and chooses which character drifts to the left half,
        // so the two never share a side.
        int R = UnityEngine.Random.Range(0, 2); //Random Position 0~1
        if (R == 0)
        {
            iTween.MoveTo(Player.me.gameObject, iTween.Hash("x", UnityEngine.Random.Range(-3.2f, 0), "y", UnityEngine.Random.Range(-1.8f, 2f), "easetype", "easeInOutSine", "time", TransitionTime * number * 10));
            iTween.MoveTo(Player_Magician.me.gameObject, iTween.Hash("x", UnityEngine.Random.Range(0, 3.2f), "y", UnityEngine.Random.Range(-1.8f, 2f), "easetype", "easeInOutSine", "time", TransitionTime * number * 10));
        }
        else
        {
            iTween.MoveTo(Player.me.gameObject, iTween.Hash("x", UnityEngine.Random.Range(0f, 3.2f), "y", UnityEngine.Random.Range(-1.8f, 2f), "easetype", "easeInOutSine", "time", TransitionTime * number * 10));
            iTween.MoveTo(Player_Magician.me.gameObject, iTween.Hash("x", UnityEngine.Random.Range(-3.2f, 0), "y", UnityEngine.Random.Range(-1.8f, 2f), "easetype", "easeInOutSine", "time", TransitionTime * number * 10));
        }

        yield return new WaitForEndOfFrame();
        for (int i = 0; i < number; i++)
        {
            // Each step retargets all four floor objects one slot upward, the same layout that
            // StageClear uses.
            TransitionTime += (i * Increase);
            if (TransitionTime > 1f)
            {
                TransitionTime = 1f;
            }
            iTween.MoveTo(Stages[Now_Data.me.stage_LV - 1].gameObject, iTween.Hash("y", 12, "z", -4, "easetype", "linear", "time", TransitionTime, "islocal", true));
            iTween.MoveTo(Stages[Now_Data.me.stage_LV + 0].gameObject, iTween.Hash("y", 6, "z", -2, "easetype", "linear", "time", TransitionTime, "islocal", true));
            iTween.MoveTo(Stages[Now_Data.me.stage_LV + 1].gameObject, iTween.Hash("y", 0, "z", 0, "easetype", "linear", "time", TransitionTime, "islocal", true));
            iTween.MoveTo(Stages[Now_Data.me.stage_LV + 2].gameObject, iTween.Hash("y", -6, "z", 2, "easetype", "linear", "time", TransitionTime, "islocal", true));

            // Once the upper background passes 2000, it is placed 1500 below the lower one and the
            // slots swap. Both tweens restart toward targets of ((stage_LV + 1) % 100) × 15 and
            // 1500 below that.
            if (Background[0].transform.position.y >= 2000)
            {
                Background[0].transform.position = new Vector3(0, Background[1].transform.position.y - 1500, 0);
                Background[2] = Background[0];
                Background[0] = Background[1];
                Background[1] = Background[2];
                iTween.Stop(Background[0]);
                iTween.Stop(Background[1]);
                iTween.MoveTo(Background[0], iTween.Hash("y", ((Now_Data.me.stage_LV + 1) % 100) * 15, "easetype", "linear", "time", TransitionTime, "islocal", true));
                iTween.MoveTo(Background[1], iTween.Hash("y", ((Now_Data.me.stage_LV + 1) % 100) * 15 - 1500, "easetype", "linear", "time", TransitionTime, "islocal", true));
            }
            else
            {
                iTween.MoveTo(Background[0], iTween.Hash("y", ((Now_Data.me.stage_LV + 1) % 100) * 15, "easetype", "linear", "time", TransitionTime, "islocal", true));
                iTween.MoveTo(Background[1], iTween.Hash("y", ((Now_Data.me.stage_LV + 1) % 100) * 15 - 1500, "easetype", "linear", "time", TransitionTime, "islocal", true));
            }

            yield return new WaitForSeconds(TransitionTime);
            // After each step the floor that scrolled off is deactivated before stage_LV rises.
            Stages[Now_Data.me.stage_LV - 1].Deactive();
            Now_Data.me.stage_LV += 1;
            Now_Data.me.Monster_Lv = (Now_Data.me.stage_LV - 1) / 100;
            // Passing 295 sets the floor to 296 and ends the run early, which keeps the demo
            // band's upper end.
            if (Now_Data.me.stage_LV > 295)
            {
                Now_Data.me.stage_LV = 296;
                Debug.Log("Stage - " + Now_Data.me.stage_LV);
                break;
            }
        }
        iTween.Stop(Player.me.gameObject);
        iTween.Stop(Player_Magician.me.gameObject);
        Player.me.Clear_Particle.SetActive(false);
        Player.me.animator.SetTrigger("Falling");
        Player_Magician.me.Clear_Particle.SetActive(false);
        Player_Magician.me.animator.SetTrigger("Falling");
        iTween.ShakePosition(Player.me.MainCamera.gameObject, iTween.Hash("x", 0.3f, "y", 0.3f, "time", 0.3f));
        SoundManager.me.Explosion();

        yield return new WaitForSeconds(1.0f);
        // After landing, play resumes on this floor with fresh slime levels and spawning.
        GS = GameState.Play;
        GameData.Stage_slime_Setting();
        Stages[Now_Data.me.stage_LV].Making_Start();

        // Five seconds later the next run starts; with Endding set, it turns round only at floor
        // 296.
        yield return new WaitForSeconds(5.0f);
        if (!Endding)
        {
            StartCoroutine("Stage_Up", UnityEngine.Random.Range(8, 35));
        }
        else
        {
            if (Now_Data.me.stage_LV == 296)
            {
                StartCoroutine("Stage_Up", 10);
            }
            else
            {
                StartCoroutine("Stage_Down", 10);
            }
        }
    }

    public IEnumerator Stage_Up(int number)
    {
        // Mirrors Stage_Down with the same timing, but moves toward lower floor numbers one step
        // at a time.
        TransitionTime = 0.1f;
        float Increase = 0.1f / number;
        ClearSetting();
        int R = UnityEngine.Random.Range(0, 2); //Random Position 0~1

        if (R == 0)
        {
            iTween.MoveTo(Player.me.gameObject, iTween.Hash("x", UnityEngine.Random.Range(-3.2f, 0), "y", UnityEngine.Random.Range(-1.8f, 2f), "easetype", "easeInOutSine", "time", TransitionTime * number * 10));
            iTween.MoveTo(Player_Magician.me.gameObject, iTween.Hash("x", UnityEngine.Random.Range(0, 3.2f), "y", UnityEngine.Random.Range(-1.8f, 2f), "easetype", "easeInOutSine", "time", TransitionTime * number * 10));
        }
        else
        {
            iTween.MoveTo(Player.me.gameObject, iTween.Hash("x", UnityEngine.Random.Range(0, 3.2f), "y", UnityEngine.Random.Range(-1.8f, 2f), "easetype", "easeInOutSine", "time", TransitionTime * number * 10));
            iTween.MoveTo(Player_Magician.me.gameObject, iTween.Hash("x", UnityEngine.Random.Range(-3.2f, 0), "y", UnityEngine.Random.Range(-1.8f, 2f), "easetype", "easeInOutSine", "time", TransitionTime * number * 10));
        }

        for (int i = 0; i < number; i++)
        {
            TransitionTime += (i * Increase);
            if (TransitionTime > 1f)
            {
                TransitionTime = 1f;
            }
            // The floor two above the current one is deactivated on its way out, and the other
            // four shift one slot downward.
            Stages[Now_Data.me.stage_LV + 2].Deactive_Up();
            iTween.MoveTo(Stages[Now_Data.me.stage_LV - 2].gameObject, iTween.Hash("y", 6, "z", -2, "easetype", "linear", "time", TransitionTime, "islocal", true));
            iTween.MoveTo(Stages[Now_Data.me.stage_LV - 1].gameObject, iTween.Hash("y", 0, "z", 0, "easetype", "linear", "time", TransitionTime, "islocal", true));
            iTween.MoveTo(Stages[Now_Data.me.stage_LV + 0].gameObject, iTween.Hash("y", -6, "z", 2, "easetype", "linear", "time", TransitionTime, "islocal", true));
            iTween.MoveTo(Stages[Now_Data.me.stage_LV + 1].gameObject, iTween.Hash("y", -12, "z", 4, "easetype", "linear", "time", TransitionTime, "islocal", true));

            // Once the upper background has fallen to 750 or below, the lower one is placed 1500
            // above it and the slots swap. Targets follow ((stage_LV - 1) % 100) × 15, with slot 0
            // 1500 higher.
            if (Background[0].transform.position.y <= 750)
            {
                iTween.Stop(Background[0]);
                iTween.Stop(Background[1]);
                Background[1].transform.position = new Vector3(0, Background[0].transform.position.y + 1500, 0);
                Background[2] = Background[0];
                Background[0] = Background[1];
                Background[1] = Background[2];
                iTween.MoveTo(Background[0], iTween.Hash("y", ((Now_Data.me.stage_LV - 1) % 100) * 15 + 1500, "easetype", "linear", "time", TransitionTime, "islocal", true));
                iTween.MoveTo(Background[1], iTween.Hash("y", ((Now_Data.me.stage_LV - 1) % 100) * 15, "easetype", "linear", "time", TransitionTime, "islocal", true));
            }
            else
            {
                iTween.MoveTo(Background[0], iTween.Hash("y", ((Now_Data.me.stage_LV - 1) % 100) * 15 + 1500, "easetype", "linear", "time", TransitionTime, "islocal", true));
                iTween.MoveTo(Background[1], iTween.Hash("y", ((Now_Data.me.stage_LV - 1) % 100) * 15, "easetype", "linear", "time", TransitionTime, "islocal", true));
            }
            yield return new WaitForSeconds(TransitionTime);
            // Each step lowers the floor and recomputes monster level.
            Now_Data.me.stage_LV -= 1;
            Now_Data.me.Monster_Lv = (Now_Data.me.stage_LV - 1) / 100;

            // Dropping below 205 sets the floor to 204 and stops, the lower end of the demo band;
            // this also keeps the Stages[stage_LV - 2] index valid.
            if (Now_Data.me.stage_LV < 205)
            {
                Now_Data.me.stage_LV = 204;
                Now_Data.me.Monster_Lv = (Now_Data.me.stage_LV - 1) / 100;
                Debug.Log("Stage - " + Now_Data.me.stage_LV);
                break;
            }
        }

        Player.me.Clear_Particle.SetActive(false);
        Player.me.animator.SetTrigger("Falling");
        Player_Magician.me.Clear_Particle.SetActive(false);
        Player_Magician.me.animator.SetTrigger("Falling");
        iTween.Stop(Player.me.gameObject);
        iTween.Stop(Player_Magician.me.gameObject);
        iTween.ShakePosition(Player.me.MainCamera.gameObject, iTween.Hash("x", 0.3f, "y", 0.3f, "time", 0.3f));
        SoundManager.me.Explosion();

        yield return new WaitForSeconds(1.0f);
        GS = GameState.Play;
        GameData.Stage_slime_Setting();
        Stages[Now_Data.me.stage_LV].Making_Start();

        // Five seconds after landing the next run starts; with Endding set, it turns round only at
        // floor 204.
        yield return new WaitForSeconds(5.0f);
        if (!Endding)
        {
            StartCoroutine("Stage_Down", UnityEngine.Random.Range(8, 35));
        }
        else
        {
            if (Now_Data.me.stage_LV == 204)
            {
                StartCoroutine("Stage_Down", 10);
            }
            else
            {
                StartCoroutine("Stage_Up", 10);
            }
        }
    }

    public IEnumerator Demo_Move(float Wait_Time)
    {
        yield return new WaitForSeconds(Wait_Time);
        Debug.Log("TestData Get");
        // The prologue and title scroll 2 floors upward from 204; otherwise the demo scrolls 6
        // floors down from 294. Each run then chains into the next indefinitely.
        if (Proluoge || Title)
        {
            StartCoroutine("Stage_Down", 2);
        }
        else
        {
            StartCoroutine("Stage_Up", 6);
        }

        // The first screen stays up for 2.5 seconds after the first scroll begins.
        yield return new WaitForSeconds(2.5f);
        if (First_Screen != null)
        {
            First_Screen.SetActive(false);
        }
    }

    public void ClearSetting()
    {
        // Shared reset before every floor transition: both characters return to Normal with a jump
        // and a restarted clear particle, and shields, charging, slimes and missiles are cleared.
        Player.me.Malpung.SetActive(false);
        Player_Magician.me.Malpung.SetActive(false);


        // EventNumber keeps its last value, 0 before any event, so Event_After_Panel must have an
        // entry at that index; an unassigned entry is skipped by this check.
        if (Event_After_Panel[EventNumber])
        {
            Event_After_Panel[EventNumber].SetActive(false);
        }

        Player.me.Follow_Target_Slime = null;

        SoundManager.me.Clear();
        // Joystick input stops before states are reset, so no held direction carries into the
        // transition.
        Joystick.me.All_Stop();

        Player.me.PS = PlayerState.Normal;
        Player.me.animator.SetTrigger("Jump");
        Player.me.animator.SetBool("Move", false);
        Player.me.Clear_Particle.SetActive(false);
        Player.me.Clear_Particle.SetActive(true);
        Player.me.Shield_Particle.SetActive(false);
        Joystick.me.CTRL_End();

        Player_Magician.me.PS = PlayerState.Normal;
        Player_Magician.me.animator.SetBool("Event", false);
        Player_Magician.me.animator.SetBool("Idle", false);
        Player_Magician.me.animator.SetTrigger("Jump");
        Player_Magician.me.animator.SetBool("Move", false);
        Player_Magician.me.Clear_Particle.SetActive(false);
        Player_Magician.me.Clear_Particle.SetActive(true);
        Player_Magician.me.Shield_Particle.SetActive(false);
        Player_Magician.me.Charging = false;
        Player_Magician.me.Charging_Particle.SetActive(false);
        // The current floor is ended last, after its slimes and missiles are gone.
        AllSlimeDie();
        AllMisile_Remove();
        Stages[Now_Data.me.stage_LV].End();
    }

    public IEnumerator GoToLobby()
    {
        SoundManager.me.Click_2();
        // Adds run coins to current gold only, with the usual 100,000,000 rollover, then zeroes
        // them so nothing is banked twice.
        PlayerData.Now_Gold += Now_Data.me.get_Coin;
        if (PlayerData.Now_Gold >= 100000000)
        {
            PlayerData.Now_Gold_UK = 1;
            PlayerData.Now_Gold %= 100000000;
        }
        coin_Label.text = "Get!!";
        PlayerData.Save_Fight();
        Now_Data.me.get_Coin = 0;
        black_Screen.SetActive(true);
        yield return new WaitForSeconds(1.5f);
        // Before the first play has been recorded, this flags and saves it and then loads MainPlay
        // instead of the lobby.
        if (PlayerData.FirstPlay > 0)
        {
            Application.LoadLevel("Lobby");
        }
        else
        {
            PlayerData.FirstPlay = 1;
            PlayerData.Save_Fight();
            Application.LoadLevel("MainPlay");
        }
    }

    /// <summary>
    /// Opens an external community page in the browser.
    /// </summary>
    public void Go_To_Community()
    {
        SoundManager.me.Click_2();
        Application.OpenURL("https://game.nanoo.so/dungeon999f");
    }

    public IEnumerator Final_Result()
    {
        yield return new WaitForSeconds(0.1f);
        SoundManager.me.Counting();
        for (int i = 0; i < 10; i++)
        {
            // Each lifetime total counts up in ten steps of a tenth, like Result.
            Last_Playtime_recoding += (PlayerData.All_Play_Count * 0.1f);
            Last_Playtime_Label.text = string.Format("{0:N0}", Last_Playtime_recoding);
            yield return new WaitForSeconds(0.05f);
        }
        Now_Data.Make_OBJ(Now_Data.me.effect_Hitted, ref Now_Data.effect_Hitted_Number, Last_Playtime_Label.gameObject.transform.position);
        SoundManager.me.Counting_Fin();

        yield return new WaitForSeconds(0.5f);
        SoundManager.me.Counting();
        for (int i = 0; i < 10; i++)
        {
            Last_Hunting_for_recoding += (PlayerData.All_Kill * 0.1f);
            Last_Hunting_Label.text = string.Format("{0:N0}", Last_Hunting_for_recoding);
            yield return new WaitForSeconds(0.05f);
        }
        Now_Data.Make_OBJ(Now_Data.me.effect_Hitted, ref Now_Data.effect_Hitted_Number, Last_Hunting_Label.gameObject.transform.position);
        SoundManager.me.Counting_Fin();

        yield return new WaitForSeconds(0.5f);
        SoundManager.me.Counting();
        for (int i = 0; i < 10; i++)
        {
            Last_Boss_recoding += (PlayerData.All_Boss_Kill * 0.1f);
            Last_Boss_Label.text = string.Format("{0:N0}", Last_Boss_recoding);
            yield return new WaitForSeconds(0.05f);
        }
        Now_Data.Make_OBJ(Now_Data.me.effect_Hitted, ref Now_Data.effect_Hitted_Number, Last_Boss_Label.gameObject.transform.position);
        SoundManager.me.Counting_Fin();

        yield return new WaitForSeconds(0.5f);
        SoundManager.me.Counting();
        for (int i = 0; i < 10; i++)
        {
            Last_DMG_recoding += (PlayerData.All_DMG * 0.1f);
            Last_DMG_Label.text = string.Format("{0:N0}", Last_DMG_recoding);
            yield return new WaitForSeconds(0.05f);
        }
        Now_Data.Make_OBJ(Now_Data.me.effect_Hitted, ref Now_Data.effect_Hitted_Number, Last_DMG_Label.gameObject.transform.position);
        SoundManager.me.Counting_Fin();

        yield return new WaitForSeconds(0.5f);
        SoundManager.me.Counting();
        for (int i = 0; i < 10; i++)
        {
            Last_Coin_for_recoding += (PlayerData.All_Get_Gold * 0.1f);
            Last_Coin_Label.text = string.Format("{0:N0}", Last_Coin_for_recoding);
            yield return new WaitForSeconds(0.05f);
        }
        Now_Data.Make_OBJ(Now_Data.me.effect_Hitted, ref Now_Data.effect_Hitted_Number, Last_Coin_Label.gameObject.transform.position);
        SoundManager.me.Counting_Fin();

        yield return new WaitForSeconds(0.5f);
        // Raising PlayerData.Endding is what later switches Result and StageClear to the 9999 and
        // 10000 limits. Current and best floor are both set to 1001 before the full save.
        PlayerData.Endding += 1;
        PlayerData.CurrentStage = 1001;
        PlayerData.Best_Stage = 1001;
        PlayerData.Save();
    }
}
