using UnityEngine;

/// <summary>
/// The script on each story-event panel (PlayManager.Event_Panel / Event_After_Panel). Plays its
/// lines through Event_Talk_Window, whose buttons send "Next" and "Before" here.
/// </summary>
public class Event_Story : MonoBehaviour {

	// One entry a line, all three the same length.
	public Speaker[] speakers;
	public string[] message_keys;
	public Event_Action[] actions;
	public bool After;	// set on the after-fight panels

	int line = 0;

	public void OnEnable ()
	{
		line = 0;
		Event_Talk_Window.me.EventStart();
		Show_Line();
	}

	void Show_Line ()
	{
		Event_Talk_Window.me.Message_Setting(speakers[line], message_keys[line], actions[line], After);
		Event_Talk_Window.me.button_before.SetActive(line > 0);
	}

	public void Next ()
	{
		if(line < message_keys.Length - 1)
		{
			line ++;
			Show_Line();
		}
		else
			Finish();
	}

	public void Before ()
	{
		if(line > 0)
		{
			line --;
			Show_Line();
		}
	}

	// Marks the event shown, then hands on: Event_Clear closes a before-panel, StageClear an
	// after-panel.
	void Finish ()
	{
		Event_Talk_Window.me.EventEnd();
		PlayerData.Event_Fin[PlayManager.me.EventNumber] = 1;
		if(After)
			PlayManager.me.StartCoroutine("StageClear");
		else
			PlayManager.me.Event_Clear();
	}
}
