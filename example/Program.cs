using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;

/// <summary>
/// The start: loads the first scene (or the one named after --), then reads one command a line
/// from standard input and plays the engine's part: frames of 1/60 s, taps, keys and touches.
/// </summary>
public static class Program
{
	public static void Main(string[] args)
	{
		Scenes.Register();
		Engine.LoadScene(args.Length > 0 ? args[0] : "00_Dalnenia_Title");
		string line;
		while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
			if (!Command(line, Console.Out)) break;
		PlayerPrefs.Flush();
	}

	static float Number(string[] w, int i, float otherwise)
	{
		return w.Length > i ? float.Parse(w[i], CultureInfo.InvariantCulture) : otherwise;
	}

	static int Frames(float seconds)
	{
		return Math.Max(1, (int)Math.Round(seconds * 60));
	}

	/// <summary>Runs one command; false on quit.</summary>
	public static bool Command(string line, TextWriter output)
	{
		string[] w = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
		if (w.Length == 0) return true;
		switch (w[0])
		{
		case "tap":
			GameObject target = w.Length > 2 ? Engine.Find(w[1]) : null;
			if (target == null) output.WriteLine("no active object " + (w.Length > 1 ? w[1] : ""));
			else if (w.Length > 3) target.SendMessage(w[2], int.Parse(w[3], CultureInfo.InvariantCulture));
			else target.SendMessage(w[2]);
			break;
		case "key":
			KeyCode key = (KeyCode)Enum.Parse(typeof(KeyCode), w[1]);
			Input.SetKey(key, true);
			for (int i = Frames(Number(w, 2, 0)); i > 0; i--) Engine.Frame();
			Input.SetKey(key, false);
			Engine.Frame();
			break;
		case "click":
			Input.SetMouse(true, new Vector3(Number(w, 1, 0), Number(w, 2, 0), 0));
			Engine.Frame();
			Input.SetMouse(false, Input.mousePosition);
			Engine.Frame();
			break;
		case "touch":
			Vector2 at = new Vector2(640, 360), delta = new Vector2(Number(w, 1, 0), Number(w, 2, 0));
			for (int i = Frames(Number(w, 3, 0)); i > 0; i--)
			{
				at = new Vector2(at.x + delta.x, at.y + delta.y);
				Input.SetTouches(new Touch { phase = TouchPhase.Moved, position = at, deltaPosition = delta });
				Engine.Frame();
			}
			Input.SetTouches();
			Engine.Frame();
			break;
		case "wait":
			Engine.Run(Number(w, 1, 0));
			break;
		case "screen":
			output.WriteLine("scene " + Engine.SceneName);
			foreach (UILabel l in Engine.Objects.Where(o => o.activeInHierarchy).Select(o => o.GetComponent<UILabel>()).Where(l => l != null))
				output.WriteLine(l.name + ": " + l.text);
			foreach (UISlider s in Engine.Objects.Where(o => o.activeInHierarchy).Select(o => o.GetComponent<UISlider>()).Where(s => s != null))
				output.WriteLine(s.transform.parent.name + "/" + s.name + ": " + s.sliderValue.ToString("0.00", CultureInfo.InvariantCulture));
			foreach (GameObject hero in new[] { "Player", "Player_Magician" }.Select(Engine.Find).Where(o => o != null))
				output.WriteLine(hero.name + " at " + hero.transform.position.x.ToString("0.00", CultureInfo.InvariantCulture) + "," + hero.transform.position.y.ToString("0.00", CultureInfo.InvariantCulture));
			break;
		case "quit":
			return false;
		default:
			output.WriteLine("commands: tap OBJECT METHOD [NUMBER] | key KEYCODE [SECONDS] | click X Y | touch DX DY [SECONDS] | wait SECONDS | screen | quit");
			break;
		}
		return !Engine.QuitRequested;
	}
}
