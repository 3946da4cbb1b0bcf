using UnityEngine;

public class FireBall : MonoBehaviour {

	/// <summary>
	/// Spawns the pickup effect and plays the explosion at this spot, then hides itself.
	/// </summary>
	public void Exit () {
		Now_Data.Make_OBJ(Now_Data.me.effect_FireBall_Get, ref Now_Data.effect_FireBall_Get_Number, transform.position);
		SoundManager.me.Explosion ();
		gameObject.SetActive (false);
	}
}
