/*
 * After a three-second delay, eases the camera each frame toward Target's position plus the
 * Distance offset.
 */
using UnityEngine;
using System.Collections;

public class Lobby_Camera : MonoBehaviour {
	public Transform Target;
	public Vector3 Distance;
	private bool Starting;

	public void Start()
	{
		StartCoroutine("Follow");
	}

	IEnumerator Follow()
	{
		yield return new WaitForSeconds(3f);
		Starting = true;
	}

	void Update () {
		if(Starting)
		transform.position = Vector3.Lerp(this.gameObject.transform.position,Target.position + Distance,2 * Time.deltaTime);
	}
}
