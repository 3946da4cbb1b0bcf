using UnityEngine;

public class FireBall : MonoBehaviour {

	public float Damage;

	/// <summary>
	/// Hurts the enemies around this spot (Player_Magician.Blast), spawns the pickup effect and
	/// plays the explosion here, then hides itself.
	/// </summary>
	public void Exit () {
		Player_Magician.me.Blast(transform.position, Damage);
		Now_Data.Make_OBJ(Now_Data.me.effect_FireBall_Get, ref Now_Data.effect_FireBall_Get_Number, transform.position);
		SoundManager.me.Explosion ();
		gameObject.SetActive (false);
	}
}
