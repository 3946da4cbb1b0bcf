/*
 * Unity component holding a level number, an array of transforms and a speed, all editable in the
 * Inspector.
 */
using UnityEngine;

public class Lobby_ground : MonoBehaviour {

	public int ground_Lv;
	public Transform[] Monster_Regen;

	public float speed = 1;

}
