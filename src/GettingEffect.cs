/*
 * Spawns the upgrade effect, then in Play or GameOver adds Wizard_mp_Cure_Value to mp. Reaching
 * Target_mp caps mp, fills the slider and clears a non-boss stage, and the object then hides
 * itself.
 */
using UnityEngine;

public class GettingEffect : MonoBehaviour {

	public void Exit () {
		Now_Data.Make_OBJ(Now_Data.me.effect_Upgrade, ref Now_Data.effect_Upgrade_Number, transform.position);
		if(PlayManager.me.GS == GameState.Play || PlayManager.me.GS == GameState.GameOver)
		{
			Now_Data.me.mp += Now_Data.me.Wizard_mp_Cure_Value;
			if(Now_Data.me.mp >= Now_Data.me.Target_mp)
			{
				Now_Data.me.mp = Now_Data.me.Target_mp;
				PlayManager.me.mp_Slider.sliderValue = 1;
				if(PlayManager.me.BossStage == false)	PlayManager.me.Clear ();
			}
		}
		gameObject.SetActive (false);
	}
}
