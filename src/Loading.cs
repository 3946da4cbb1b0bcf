/*
 * Loads saved player data, then after 0.1 seconds additively loads the Prolouge scene on a first
 * play, or SceneName otherwise.
 */
using UnityEngine;
using System.Collections;

public class Loading : MonoBehaviour {
	public static Loading me;
	public string SceneName;
	public TweenAlpha Loading_Images;
	public GameObject Loading_Sprite;
	// Use this for initialization
	void Start () {
		me = this;
		PlayerData.Load();
		StartCoroutine("Starting");
	}
	
	public IEnumerator Starting()
	{
		yield return new WaitForSeconds(0.1f);
		if(PlayerData.FirstPlay == 0)
		{
			Application.LoadLevelAdditiveAsync("Prolouge");
		}
		else
		{
			Application.LoadLevelAdditiveAsync(SceneName);
		}
	}

	/// <summary>
	/// Fades the loading sprite out over one second, then destroys this object after three seconds.
	/// </summary>
	public IEnumerator Loading_End()
	{
		Loading_Images.enabled = true;
		iTween.FadeTo(Loading_Sprite, iTween.Hash("alpha", 0, "time", 1f));
		yield return new WaitForSeconds(3f);
		Destroy(gameObject);
	}
}
