// Stand-in for NGUI, the interface library: the widgets keep the values the scripts set (a label's
// text, a slider's value, a sprite's name, a localisation key, shown as the key itself), and a
// button message sends its function to its target when tapped (OnClick). Nothing is drawn.
using UnityEngine;

public class UILabel : MonoBehaviour
{
	public string text = "";
}

public class UISlider : MonoBehaviour
{
	public float sliderValue;
}

public class UISprite : MonoBehaviour
{
	public string spriteName = "";
}

public class UILocalize : MonoBehaviour
{
	public string key = "";
}

public class UIButtonMessage : MonoBehaviour
{
	public GameObject target;
	public string functionName;

	void OnClick()
	{
		(target != null ? target : gameObject).SendMessage(functionName);
	}
}

public class TweenAlpha : MonoBehaviour
{
}
