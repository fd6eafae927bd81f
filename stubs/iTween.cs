// Stand-in for iTween: MoveTo and ShakePosition run over frames (linear, on localPosition) by an iTween component on the target.
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum LoopType
	{
		none,
		loop,
		pingPong
	}

	bool bShake = false;
	Hashtable args;
	float fTime = 1f;
	float fDelay = 0f;
	LoopType loopType = LoopType.none;
	float fElapsed = 0f;
	int iFrame = 0;
	bool bMoveStarted = false;
	Vector3 vStart;
	Vector3 vEnd;

	public static Hashtable Hash (params object[] args)
	{
		Hashtable hash = new Hashtable ();
		for (int i = 0; i + 1 < args.Length; i += 2) {
			hash [args [i]] = args [i + 1];
		}
		return hash;
	}

	public static void MoveTo (GameObject target, Hashtable args)
	{
		Launch (target, args, false);
	}

	public static void ShakePosition (GameObject target, Hashtable args)
	{
		Launch (target, args, true);
	}

	static void Launch (GameObject target, Hashtable args, bool bShake)
	{
		// As iTween does, a new tween of the same kind replaces the running one.
		foreach (iTween old in target.GetComponents<iTween> ()) {
			if (old.bShake == bShake) {
				old.enabled = false;
				Destroy (old);
			}
		}
		iTween tw = target.AddComponent<iTween> ();
		tw.bShake = bShake;
		tw.args = args;
		tw.fTime = GetFloat (args, "time", 1f);
		tw.fDelay = GetFloat (args, "delay", 0f);
		if (args.ContainsKey ("looptype")) {
			tw.loopType = (LoopType)args ["looptype"];
		}
	}

	static float GetFloat (Hashtable args, string key, float def)
	{
		return args.ContainsKey (key) ? System.Convert.ToSingle (args [key]) : def;
	}

	void Update ()
	{
		fElapsed += Time.deltaTime;
		if (fElapsed < fDelay) {
			return;
		}
		if (!bMoveStarted) {
			bMoveStarted = true;
			vStart = transform.localPosition;
			// Only the x and y keys move the target; iTween also reads z, a position argument and
			// an easing type, which this stub ignores.
			vEnd = bShake ? vStart : new Vector3 (GetFloat (args, "x", vStart.x), GetFloat (args, "y", vStart.y), vStart.z);
		}
		float fFactor = fTime > 0f ? Mathf.Clamp01 ((fElapsed - fDelay) / fTime) : 1f;
		if (bShake) {
			// Alternating jitter that dies away; it ends exactly at the start.
			iFrame++;
			float fSign = iFrame % 2 == 0 ? -1f : 1f;
			float fAmount = (1f - fFactor) * fSign;
			transform.localPosition = vStart + new Vector3 (GetFloat (args, "x", 0f) * fAmount, GetFloat (args, "y", 0f) * fAmount, 0f);
		} else {
			transform.localPosition = Vector3.Lerp (vStart, vEnd, fFactor);
		}
		if (fFactor < 1f) {
			return;
		}
		if (loopType == LoopType.none) {
			enabled = false;
			Destroy (this);
			return;
		}
		if (loopType == LoopType.pingPong) {
			Vector3 vTmp = vStart;
			vStart = vEnd;
			vEnd = vTmp;
		} else {
			transform.localPosition = vStart;
		}
		fElapsed = fDelay;
	}
}
