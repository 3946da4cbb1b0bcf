/*
 * Drives the dialogue window for scripted events. EventStart shows the backdrop and the next
 * button. Each Message_Setting call then points both button messages at the current event panel,
 * shows the speaker's name and speech bubble, sets the text key, and plays the sound and animation
 * for that line's action. EventEnd hides everything again. Other scripts reach the window through
 * the static me, so Awake must run before they call it, and Message_Setting needs PlayManager.me,
 * Player.me, Player_Magician.me and SoundManager.me to exist.
 */
using UnityEngine;

public class Event_Talk_Window : MonoBehaviour
{
	/// <summary>
	/// Set in Awake; holds the most recently awoken window.
	/// </summary>
	public static Event_Talk_Window me;

	public UILocalize speaker_name;
	public UILocalize wording;

	public UIButtonMessage Target_Event;
	public UIButtonMessage Target_Event_B;
	public Animator speaker_Animator; //말하는 캐릭터의 Animation에 따른 상호작용.

	public GameObject BG;
	public GameObject Main_Window;
	public GameObject button_before;
	public GameObject button_next;

	public void Awake ()
	{
		me = this;
	}
	
	/// <summary>
	/// Opens an event with only the backdrop and the next button; the text window stays hidden
	/// until Message_Setting fills it.
	/// </summary>
	public void EventStart ()
	{
		BG.SetActive(true);
		Main_Window.SetActive(false);
		button_before.SetActive(false);
		button_next.SetActive(true);
	}
	public void EventEnd ()
	{
		BG.SetActive(false);
		Main_Window.SetActive(false);
		button_before.SetActive(false);
		button_next.SetActive (false);
	}

	/// <summary>
	/// After picks the panel list the buttons message: Event_Panel when false, Event_After_Panel
	/// when true, both at PlayManager.me.EventNumber.
	/// </summary>
	public void Message_Setting(Speaker speaker, string message_key, Event_Action action, bool After)
	{
		if(After == false)
		{
			Target_Event.target = PlayManager.me.Event_Panel[PlayManager.me.EventNumber];
			Target_Event_B.target = PlayManager.me.Event_Panel[PlayManager.me.EventNumber];
		}
		else
		{
			Target_Event.target = PlayManager.me.Event_After_Panel[PlayManager.me.EventNumber];
			Target_Event_B.target = PlayManager.me.Event_After_Panel[PlayManager.me.EventNumber];
		}
		// Cleared first so Crystal, Box and Both leave it null and skip the bool reset below.
		speaker_Animator = null;
		// Hides both characters' bubbles so only the current speaker's is switched back on.
		Player.me.Malpung.SetActive(false);
		Player_Magician.me.Malpung.SetActive(false);
		Player.me.Malpung_Exmark.SetActive(false);
		Player_Magician.me.Malpung_Exmark.SetActive(false);

		switch(speaker)
		{
		case Speaker.Swordman:
			Player.me.Malpung.SetActive(true);
			speaker_name.key = "Swordman";
			speaker_Animator = Player.me.animator;
			break;

		case Speaker.Wizard:
			Player_Magician.me.Malpung.SetActive(true);
			speaker_name.key = "Wizard";
			speaker_Animator = Player_Magician.me.animator;
			break;

		case Speaker.Crystal:
			speaker_name.key = "Crystal";
			break;

		case Speaker.Box:
			speaker_name.key = "Box";
			break;
			
		case Speaker.Both:
			speaker_name.key = "Both";
			break;
		}
		
		wording.key = message_key;
		Main_Window.SetActive (true);

		// Clears Die and Event so poses from the previous line don't carry into this one.
		if (speaker_Animator != null) 
		{
			speaker_Animator.SetBool ("Die", false);
			speaker_Animator.SetBool ("Event", false);
		}
		// Each action plays its own sound; Jump and Hurt swap the speaker's bubble for the
		// exclamation mark.
		switch(action)
		{
		case Event_Action.None:
			SoundManager.me.Click_2 ();
			switch(speaker)
			{
			case Speaker.Swordman:
				speaker_Animator.SetBool("Event", true);
				break;
				
			case Speaker.Wizard:
				speaker_Animator.SetBool("Event", true);
				break;
			case Speaker.Both:
				Player.me.animator.SetBool("Event", true);
				Player_Magician.me.animator.SetBool("Event", true);
				break;
			}
			break;
			
		case Event_Action.Jump:
			SoundManager.me.Click_2 ();
			switch(speaker)
			{
			case Speaker.Swordman:
				Player.me.Malpung.SetActive(false);
				Player.me.Malpung_Exmark.SetActive(true);
				speaker_Animator.SetTrigger("ShortJump");
				break;
				
			case Speaker.Wizard:
				Player_Magician.me.Malpung.SetActive(false);
				Player_Magician.me.Malpung_Exmark.SetActive(true);
				speaker_Animator.SetTrigger("ShortJump");
				break;
			case Speaker.Both:
				Player.me.Malpung.SetActive(false);
				Player.me.Malpung_Exmark.SetActive(true);
				Player.me.animator.SetTrigger("ShortJump");
				Player_Magician.me.Malpung.SetActive(false);
				Player_Magician.me.Malpung_Exmark.SetActive(true);
				Player_Magician.me.animator.SetTrigger("ShortJump");
				break;
			}
			break;
			
		// JumpJump, Attack, Die and Charge act on speaker_Animator, the animator picked above for
		// Swordman or Wizard.
		case Event_Action.JumpJump:
			SoundManager.me.Click_2 ();
			speaker_Animator.SetTrigger("LongJump");
			break;
			
		case Event_Action.Attack:
			SoundManager.me.Attack_A ();
			speaker_Animator.SetTrigger("Attack_A");
			break;
			
		case Event_Action.Hurt:
			SoundManager.me.Hurt ();
			switch(speaker)
			{
			case Speaker.Swordman:
				Player.me.Malpung.SetActive(false);
				Player.me.Malpung_Exmark.SetActive(true);
				speaker_Animator.SetBool("Event", true);
				speaker_Animator.SetTrigger("Hurt");
				break;
				
			case Speaker.Wizard:
				Player_Magician.me.Malpung.SetActive(false);
				Player_Magician.me.Malpung_Exmark.SetActive(true);
				speaker_Animator.SetBool("Event", true);
				speaker_Animator.SetTrigger("Hurt");
				break;

			case Speaker.Both:
				Player.me.Malpung.SetActive(false);
				Player.me.Malpung_Exmark.SetActive(true);
				Player.me.animator.SetBool("Event", true);
				Player.me.animator.SetTrigger("Hurt");
				Player_Magician.me.Malpung.SetActive(false);
				Player_Magician.me.Malpung_Exmark.SetActive(true);
				Player_Magician.me.animator.SetBool("Event", true);
				Player_Magician.me.animator.SetTrigger("Hurt");
				break;

			}
			break;
			
		case Event_Action.Die:
			SoundManager.me.Cancel ();
			speaker_Animator.SetBool("Die", true);
			break;

		// Charge plays no sound and jumps straight to the charge state with a zero-length
		// crossfade.
		case Event_Action.Charge:
			speaker_Animator.CrossFade("Magician_Charge_Ready", 0);
			break;
		}
	}
}
