/*
 * A ground piece that shakes, sinks and fades after the player touches it, then hides itself;
 * enabling it again resets it.
 */
using UnityEngine;

public class Ground_Dummy : MonoBehaviour {

	private Vector3 BasicPosition;

	public void Awake(){

		BasicPosition = transform.localPosition;
	}

	public void OnEnable(){
		transform.localPosition = BasicPosition;
		// Stops leftover tweens so an earlier sink cannot keep moving it after the reset.
		iTween.Stop(gameObject);
		iTween.ColorTo(gameObject,iTween.Hash("a",1.0f,"time",0.1f,"easetype", "easeInBack"));
	}

	void OnTriggerEnter2D(Collider2D Target){
		if(Target.gameObject.tag == "Player"){
			iTween.RotateTo(gameObject,iTween.Hash("z",-3f,"delay",0f, "time",0.1f,"looptype","pingPong"));
			// When the sink ends, iTween calls Exit by name.
			iTween.MoveBy(gameObject,iTween.Hash("y",-5f,"delay",1f,"time",1.5f,"oncomplete","Exit"));
			iTween.ColorTo(gameObject,iTween.Hash("a",0.0f,"delay",1f,"time",0.5f,"easetype", "easeInBack"));
		}
	}

	void Exit(){
		gameObject.SetActive (false);
	}
}
