// Stand-in for NGUI's TweenAlpha: fades the object's widget alpha from "from" to "to" over frames while enabled.
using UnityEngine;

public class TweenAlpha : UITweener
{
	public float from = 1f;
	public float to = 1f;

	float fTime = 0f;

	public static TweenAlpha Begin (GameObject go, float duration, float alpha)
	{
		TweenAlpha tw = go.GetComponent<TweenAlpha> ();
		if (tw == null) {
			tw = go.AddComponent<TweenAlpha> ();
		}
		tw.from = go.GetComponent<UIWidget> ().alpha;
		tw.to = alpha;
		tw.duration = duration;
		tw.ResetToBeginning ();
		tw.enabled = true;
		return tw;
	}

	public void ResetToBeginning ()
	{
		fTime = 0f;
	}

	void Update ()
	{
		fTime += Time.deltaTime;
		if (fTime < delay) {
			return;
		}
		float fFactor = duration > 0f ? Mathf.Clamp01 ((fTime - delay) / duration) : 1f;
		GetComponent<UIWidget> ().alpha = Mathf.Lerp (from, to, fFactor);
		if (fFactor >= 1f) {
			enabled = false;
		}
	}
}
