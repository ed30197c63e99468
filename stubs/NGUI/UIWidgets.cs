// Stand-in for the NGUI interface kit: the widgets (UIWidget, UILabel, UISprite) and the alpha tween.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public Color color = Color.white;

	public float alpha
	{
		get { return color.a; }
		set { color.a = value; }
	}
}

public class UILabel : UIWidget
{
	public string text = "";
	public Font trueTypeFont;
}

public class UISprite : UIWidget
{
	public string spriteName;
	public float fillAmount = 1f;

	// Sprite sizes are not modelled, so there is nothing to resize.
	public void MakePixelPerfect() { }
}

// Fades the alpha of the widgets on its GameObject linearly over the duration.
public class TweenAlpha : MonoBehaviour
{
	float from, to, duration, elapsed;

	public static TweenAlpha Begin(GameObject go, float duration, float alpha)
	{
		TweenAlpha t = go.GetComponent<TweenAlpha>();
		if (t == null) t = go.AddComponent<TweenAlpha>();
		UIWidget w = go.GetComponent<UIWidget>();
		t.from = w != null ? w.alpha : 1f;
		t.to = alpha;
		t.duration = duration;
		t.elapsed = 0f;
		t.enabled = true;
		return t;
	}

	void Update()
	{
		elapsed += Time.deltaTime;
		float f = duration > 0f ? Mathf.Clamp01(elapsed / duration) : 1f;
		foreach (UIWidget w in GetComponents<UIWidget>())
			w.alpha = Mathf.Lerp(from, to, f);
		if (f >= 1f) enabled = false;
	}
}
