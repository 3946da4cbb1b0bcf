using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

/// <summary>
/// The scenes, made as the editor would have set them: every object that a script reaches through
/// its fields, named after the field it fills, with blank art. Panels, popups, pools and effects
/// start hidden. Fields left empty are filled by reflection (Fill); what a scene needs beyond
/// that is set by hand below.
/// </summary>
public static class Scenes
{
	public static void Register()
	{
		Engine.Scenes["00_Dalnenia_Title"] = () => Loader("Lobby");
		Engine.Scenes["Play_Loading"] = () => Loader("MainPlay");
		Engine.Scenes["Lobby"] = Lobby;
		Engine.Scenes["MainPlay"] = () => Play(false, false, false);
		Engine.Scenes["Title"] = () => Play(true, false, false);
		Engine.Scenes["Prolouge"] = () => Play(false, true, false);
		Engine.Scenes["Final_Ending"] = () => Play(false, false, true);
	}

	static readonly Type[] Widgets = { typeof(UILabel), typeof(UISlider), typeof(UISprite), typeof(UILocalize),
		typeof(UIButtonMessage), typeof(TweenAlpha), typeof(Animator), typeof(AudioSource), typeof(Camera) };

	public static GameObject Obj(string name, Transform parent = null, bool active = true)
	{
		GameObject o = new GameObject(name);
		o.transform.parent = parent;
		o.SetActive(active);
		return o;
	}

	public static T Add<T>(string name, Transform parent = null, bool active = true) where T : Component, new()
	{
		T c = Obj(name, parent, active).AddComponent<T>();
		Fill(c);
		return c;
	}

	static Component AddComponent(GameObject o, Type t)
	{
		return (Component)typeof(GameObject).GetMethod("AddComponent").MakeGenericMethod(t).Invoke(o, null);
	}

	/// <summary>Fills each empty public field: objects hidden, widgets and scripts on children
	/// named after the field, arrays of the given sizes (else empty).</summary>
	public static void Fill(Component c, Dictionary<string, int> sizes = null)
	{
		if (Widgets.Contains(c.GetType())) return;
		foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
		{
			if (f.DeclaringType.Assembly != typeof(PlayManager).Assembly || f.DeclaringType.Namespace != null) continue;
			object v = f.GetValue(c);
			if (f.FieldType.IsArray)
			{
				if (v != null && ((Array)v).Length > 0) continue;
				Type e = f.FieldType.GetElementType();
				int n = sizes != null && sizes.ContainsKey(f.Name) ? sizes[f.Name] : 0;
				Array a = Array.CreateInstance(e, n);
				for (int i = 0; i < n; i++) a.SetValue(New(e, string.Format("{0}[{1}]", f.Name, i), c.transform), i);
				f.SetValue(c, a);
			}
			else if (v == null)
				f.SetValue(c, New(f.FieldType, f.Name, c.transform));
		}
	}

	static object New(Type t, string name, Transform parent)
	{
		if (t == typeof(GameObject)) return Obj(name, parent, false);
		if (t == typeof(Transform)) return Obj(name, parent).transform;
		if (t == typeof(AudioClip)) return new AudioClip { name = name };
		if (t == typeof(RuntimeAnimatorController)) return Controller(name);
		if (!typeof(Component).IsAssignableFrom(t) || t.IsAbstract || t == typeof(Enemy)) return null;
		Component c = AddComponent(Obj(name, parent), t);
		Fill(c);
		return c;
	}

	/// <summary>An animator controller whose attack clip calls the slime's Attack, then Attack_Fin.</summary>
	static RuntimeAnimatorController Controller(string name)
	{
		RuntimeAnimatorController r = new RuntimeAnimatorController { name = name };
		r.events.Add(("Attack", 0.3f, "Attack"));
		r.events.Add(("Attack", 0.6f, "Attack_Fin"));
		return r;
	}

	/// <summary>The object of a field, or of an array entry ("name[i]").</summary>
	static GameObject Field(Component c, string name)
	{
		string[] part = name.TrimEnd(']').Split('[');
		object v = c.GetType().GetField(part[0]).GetValue(c);
		if (part.Length > 1) v = ((Array)v).GetValue(int.Parse(part[1]));
		return v is GameObject g ? g : ((Component)v).gameObject;
	}

	/// <summary>Moves the objects of these fields under the object of the first.</summary>
	static void Under(Component c, string parent, params string[] names)
	{
		Transform p = Field(c, parent).transform;
		foreach (string n in names) Field(c, n).transform.parent = p;
	}

	static void Show(Component c, params string[] names)
	{
		foreach (string n in names) Field(c, n).SetActive(true);
	}

	static T Hero<T>(string name, Vector3 at) where T : Component, new()
	{
		GameObject o = Obj(name);
		o.tag = "Player";
		o.transform.position = at;
		o.AddComponent<Collider2D>().size = new Vector2(0.5f, 0.5f);
		T hero = o.AddComponent<T>();
		Fill(hero, new Dictionary<string, int> { { "skill_Buttons", 4 } });
		return hero;
	}

	static void Sound()
	{
		Add<SoundManager>("SoundManager");
	}

	static Now_Data Data(bool play)
	{
		Dictionary<string, int> sizes = new Dictionary<string, int>();
		foreach (FieldInfo f in typeof(Now_Data).GetFields().Where(f => f.FieldType == typeof(GameObject[])))
			sizes[f.Name] = 5;
		sizes["mp_Particle"] = 10;
		sizes["Items"] = 7;
		sizes["Slime_animators"] = 10;
		sizes["Boss_Slime_animators"] = 12;
		Now_Data d = Obj("Now_Data").AddComponent<Now_Data>();
		if (play)
		{
			d.Slimes = Enemies("Slimes", 30, d.transform);
			d.Boss_Slimes = Enemies("Boss_Slimes", 2, d.transform);
			d.Crazy_Players = Enemies("Crazy_Players", 2, d.transform);
			foreach (Enemy e in d.Boss_Slimes) e.Boss = true;
			foreach (Enemy e in d.Crazy_Players)
			{
				e.CrazyPlayer = true;
				e.animator.runtimeAnimatorController = Controller(e.name);
			}
		}
		Fill(d, sizes);
		foreach (GameObject g in d.mp_Particle) g.AddComponent<GettingEffect>();
		foreach (GameObject g in d.effect_FireBall) g.AddComponent<FireBall>();
		foreach (GameObject g in d.effect_Hitted.Concat(d.effect_Die).Concat(d.effect_Attack).Concat(d.effect_Upgrade).Concat(d.effect_Change))
			Fades(g, 0.5f);
		return d;
	}

	/// <summary>Deativation, and a clip whose end (after that long) sends its Deactive.</summary>
	static void Fades(GameObject g, float time)
	{
		g.AddComponent<Deativation>();
		RuntimeAnimatorController clip = new RuntimeAnimatorController { name = g.name };
		clip.events.Add(("", time, "Deactive"));
		g.AddComponent<Animator>().runtimeAnimatorController = clip;
	}

	static Enemy[] Enemies(string name, int n, Transform parent)
	{
		Enemy[] a = new Enemy[n];
		for (int i = 0; i < n; i++)
		{
			a[i] = Add<Enemy>(string.Format("{0}[{1}]", name, i), parent, false);
			a[i].animator.gameObject.AddComponent<Enemy_Sprite>().enemy = a[i];
		}
		return a;
	}

	static void Loader(string next)
	{
		Loading l = Add<Loading>("Loading");
		l.SceneName = next;
		l.Loading_Sprite.SetActive(true);
		l.Loading_Images.enabled = false;
	}

	static void Lobby()
	{
		Data(false);
		Sound();
		Player p = Hero<Player>("Player", new Vector3(-1, 0, 0));
		Player_Magician w = Hero<Player_Magician>("Player_Magician", new Vector3(1, 0, 0));

		Lobby_Manager m = Obj("Lobby_Manager").AddComponent<Lobby_Manager>();
		m.Players = new GameObject[] { p.gameObject, w.gameObject };
		Fill(m, new Dictionary<string, int> {
			{ "Skill_Popup", 12 }, { "skill_button", 12 }, { "item_Popup", 10 }, { "item_Button", 10 }, { "skill_select_button", 4 },
			{ "popup_PowerUpgrade", 2 }, { "label_Power_LV", 2 }, { "Power_Lv_Slider", 2 },
			{ "popup_HpUpgrade", 2 }, { "label_Hp_LV", 2 }, { "Hp_Lv_Slider", 2 },
			{ "popup_CriticUpgrade", 2 }, { "label_Critic_LV", 2 }, { "Critic_Lv_Slider", 2 } });
		Show(m, "Basic_UI", "Ready_UI", "main_UI", "Player_Panel");
		m.Ready_UI.transform.localPosition = new Vector3(1000, 0, 0);
		Under(m, "Player_Panel", "popup_PowerUpgrade[0]", "popup_PowerUpgrade[1]", "popup_HpUpgrade[0]", "popup_HpUpgrade[1]", "popup_CriticUpgrade[0]", "popup_CriticUpgrade[1]");
		m.popup_NewSkill.gameObject.SetActive(false);
		Under(m, "popup_RealBuy", "label_Crystal_Option", "label_Gold_Option");
		Under(m, "panel_Firt_tip_A", "panel_Firt_tip_Button", "panel_Firt_tip_Button_A", "panel_Firt_tip_Button_B", "panel_Firt_tip_Button_C");
		Show(m, "panel_Firt_tip_Button");
		foreach (Popup_Status s in m.popup_PowerUpgrade.Concat(m.popup_HpUpgrade).Concat(m.popup_CriticUpgrade))
		{
			s.gameObject.SetActive(false);
			s.price_Text.transform.parent = Obj("price_Row", s.transform).transform;
		}
		for (int i = 0; i < 12; i++)
		{
			m.Skill_Popup[i].Skill_Number = i;
			m.Skill_Popup[i].gameObject.SetActive(false);
			m.Skill_Popup[i].transform.parent = m.Skill_Panel.transform;
			m.Skill_Popup[i].Unlock_Button.AddComponent<UIButtonMessage>().functionName = "Unlock";
			m.Skill_Popup[i].Unlock_Button.GetComponent<UIButtonMessage>().target = m.Skill_Popup[i].gameObject;
			m.skill_button[i].Skill_Number = i;
			m.skill_button[i].transform.parent = m.Skill_Panel.transform;
			Skill_Button choice = Add<Skill_Button>(string.Format("select_Skill[{0}]", i), m.Skill_select_Popup.transform);
			choice.Skill_Number = i;
			choice.Select_OR_Popup = true;
		}
		for (int i = 0; i < 10; i++)
		{
			m.item_Button[i].Item_Number = i;
			m.item_Button[i].Popup_OR_Buy = true;
			m.item_Button[i].transform.parent = m.Item_Panel.transform;
			m.item_Popup[i].gameObject.SetActive(false);
			m.item_Popup[i].transform.parent = m.Item_Panel.transform;
			m.item_Popup[i].item_Button.Item_Number = i;
		}
		for (int i = 0; i < 4; i++)
		{
			m.skill_select_button[i].Slot_Number = i;
			m.skill_select_button[i].transform.parent = m.Ready_UI.transform;
		}
		for (int i = 0; i < GameData.Gold_Option.Length; i++)
			Offer(string.Format("gold_Offer[{0}]", i), i, true, m.panel_Gold_Recharge.transform);
		for (int i = 0; i < GameData.Crystal_Option_ByCash.Length; i++)
			Offer(string.Format("cash_Offer[{0}]", i), i, false, m.panel_Crystal_Recharge.transform);

		Lobby_Camera cam = Obj("Lobby_Camera").AddComponent<Lobby_Camera>();
		cam.Target = p.transform;
		cam.Distance = new Vector3(0, 1, -10);
	}

	static void Offer(string name, int number, bool gold, Transform parent)
	{
		InApp_Button b = Obj(name, parent).AddComponent<InApp_Button>();
		b.Item_Number = number;
		b.Gold_OR_Cash = gold;
		Fill(b);
	}

	static void Play(bool title, bool prologue, bool ending)
	{
		Now_Data d = Data(true);
		Sound();
		Camera main = Add<Camera>("MainCamera");
		main.gameObject.tag = "MainCamera";
		main.transform.position = new Vector3(0, 0, -10);
		Camera ui = Add<Camera>("UI_Camera");
		ui.transform.position = new Vector3(0, 0, -10);

		Player p = Obj("Player").AddComponent<Player>();
		p.UI_Camera = ui;
		p.MainCamera = main;
		p.gameObject.tag = "Player";
		p.gameObject.AddComponent<Collider2D>().size = new Vector2(0.5f, 0.5f);
		p.transform.position = new Vector3(-1, 0, 0);
		Fill(p);
		Player_Magician w = Hero<Player_Magician>("Player_Magician", new Vector3(1, 0, 0));
		foreach (Skill_Button b in w.skill_Buttons) b.Lock.SetActive(false);

		Joystick j = Obj("joystick").AddComponent<Joystick>();
		Fill(j);
		j.stick.SetActive(true);

		Event_Talk_Window t = Obj("Event_Talk_Window").AddComponent<Event_Talk_Window>();
		t.button_next = Obj("button_next", t.transform, false);
		t.button_before = Obj("button_before", t.transform, false);
		t.Target_Event = t.button_next.AddComponent<UIButtonMessage>();
		t.Target_Event.functionName = "Next";
		t.Target_Event_B = t.button_before.AddComponent<UIButtonMessage>();
		t.Target_Event_B.functionName = "Before";
		Fill(t);
		t.speaker_name.transform.parent = t.Main_Window.transform;
		t.wording.transform.parent = t.Main_Window.transform;

		int rows = GameData.EventStage.GetLength(0);
		PlayManager m = Obj("PlayManager").AddComponent<PlayManager>();
		m.Demo = title || prologue || ending;
		m.Title = title;
		m.Proluoge = prologue;
		m.Endding = ending;
		m.Player_OBJ = p;
		m.Wizard_OBJ = w;
		m.Crazy_Player_A = d.Crazy_Players[0];
		m.Crazy_Player_B = d.Crazy_Players[1];
		m.joystick = j.gameObject;
		m.target_Cam = main.transform;
		m.Event_Panel = new GameObject[rows];
		m.Event_After_Panel = new GameObject[rows];
		for (int i = 0; i < rows; i++)
		{
			m.Event_Panel[i] = Story(string.Format("Event_Panel[{0}]", i), i, false, m.transform);
			m.Event_After_Panel[i] = Story(string.Format("Event_After_Panel[{0}]", i), i, true, m.transform);
		}
		m.Stages = new Ground[10006];
		for (int i = 0; i < 4; i++) m.Stages[i] = Floor(i, m.transform);
		Fill(m, new Dictionary<string, int> {
			{ "Item_Get_Effect", 7 }, { "Item_Fin_Effect", 7 }, { "Potion_image", 3 }, { "Buff_Time", 7 }, { "Buff_Checker", 7 },
			{ "Skill_Time", 12 }, { "Skill_Checker", 12 }, { "Background", 3 } });
		Show(m, "skill_button", "potion_button");
		foreach (GameObject b in m.Background) b.SetActive(true);
		if (m.Demo) Show(m, "First_Screen");
		m.Boss_Panel.gameObject.SetActive(false);
		Under(m, "panel_GameOver", "label_Final_Stage", "label_Remain_Stage", "label_Remain_Stage_word", "label_Hunting_Score",
			"label_final_Gold", "label_BonusGold", "Best_Kill", "Best_Stage", "Best_Gold", "Bonus_1F", "End_Button_01", "End_Button_02", "Rank_BTN");
		Under(m, "panel_Clear", "Clear_playtime", "Clear_kill_Slime", "Clear_Get_Gold", "Clear_Get_Crystal", "Clear_Bonus_Gold");
		Under(m, "panel_LastClear", "Last_Playtime_Label", "Last_Hunting_Label", "Last_Boss_Label", "Last_DMG_Label", "Last_Coin_Label");
		Under(m, "GetCrystal_Panel", "Get_Crystal_label");
		foreach (GameObject g in new[] { m.Need_Mana, m.Need_CoolTime })
		{
			g.AddComponent<UILabel>().text = g.name;
			Fades(g, 1f);
		}
		m.Get_Coin_Label.gameObject.SetActive(false);
		m.label_Remain_Stage.gameObject.SetActive(false);
		m.label_Remain_Stage_word.gameObject.SetActive(false);

		GameObject dummy = Obj("Ground_Dummy", m.Stages[1].transform);
		dummy.transform.localPosition = new Vector3(2, -1, 0);
		dummy.AddComponent<Collider2D>();
		dummy.AddComponent<Ground_Dummy>();
	}

	/// <summary>A floor: ten backgrounds, the last stone, twelve regen points around the middle,
	/// and the ground the heroes walk on (tagged Ctrlzone, with a collider).</summary>
	static Ground Floor(int slot, Transform parent)
	{
		Ground g = Obj(string.Format("Stages[{0}]", slot), parent).AddComponent<Ground>();
		g.gameObject.tag = "Ctrlzone";
		g.transform.localPosition = new Vector3(0, 6 - 6 * slot, 2 * slot - 2);
		g.gameObject.AddComponent<Collider>().size = new Vector3(10, 6, 1);
		Fill(g, new Dictionary<string, int> { { "BG_Type", 10 }, { "Monster_Regen", 12 } });
		for (int i = 0; i < 12; i++)
		{
			double a = i * Math.PI / 6;
			g.Monster_Regen[i].localPosition = new Vector3((float)(3.5 * Math.Cos(a)), (float)(0.5 + 2.2 * Math.Sin(a)), 0);
		}
		return g;
	}

	/// <summary>A story event's panel: a few lines, with keys as the localisation names them.</summary>
	static GameObject Story(string name, int number, bool after, Transform parent)
	{
		Event_Story s = Obj(name, parent, false).AddComponent<Event_Story>();
		s.After = after;
		s.speakers = new[] { Speaker.Swordman, Speaker.Wizard, Speaker.Both };
		s.actions = new[] { Event_Action.None, Event_Action.Jump, Event_Action.None };
		s.message_keys = Enumerable.Range(1, 3).Select(l => string.Format(after ? "Event_{0:000}_After_{1:00}" : "Event_{0:000}_{1:00}", number, l)).ToArray();
		return s.gameObject;
	}
}
