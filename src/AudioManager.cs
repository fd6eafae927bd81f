/*
 * Plays sounds from Resources/Sounds by clip name. It creates one AudioSource per name on demand
 * and caches it in one of three dictionaries, one each for BGM, SE and VOICE. Other components
 * reach it through the static instance set in Awake. Each public method picks a dictionary and
 * hands off to the shared get, stop and destroy helpers. Only the play calls consult the sound
 * setting; stopping and destroying ignore it. Fades run as a coroutine on this component.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// One AudioSource a loaded clip, on a child object named BGM, SE or VOICE, kept by name. While
/// sound is off (GameDataMng.bSoundFlg) nothing is started.
/// </summary>
public class AudioManager : MonoBehaviour
{
	/// <summary>
	/// Set in Awake, so it can be used only after this component's Awake has run.
	/// </summary>
	public static AudioManager instance;

	/// <summary>
	/// Keys are clip names, and each name maps to one source, so replaying a name restarts that
	/// source instead of layering a second copy.
	/// </summary>
	Dictionary<string, AudioSource> dicBGM = new Dictionary<string, AudioSource> ();
	Dictionary<string, AudioSource> dicSE = new Dictionary<string, AudioSource> ();
	Dictionary<string, AudioSource> dicVOICE = new Dictionary<string, AudioSource> ();

	/// <summary>
	/// Fetched lazily from the object named GameManager; Unity's null check also refetches it if
	/// that component was destroyed.
	/// </summary>
	GameDataMng gDM = null;
	/// <summary>
	/// Shared by every running fade: BGMFadeOut reads it each frame, so a later _BGM_EffectStop
	/// call also changes the length of a fade already in progress.
	/// </summary>
	float fFadeTime;

	void Awake ()
	{
		instance = this;
	}

	bool chkSound ()
	{
		if (!gDM) {
			gDM = GameObject.Find ("GameManager").GetComponent<GameDataMng> ();
		}
		return gDM.bSoundFlg;
	}

	//sKindはResources/Sounds/以下のフォルダ名と子オブジェクト名
	AudioSource getSource (Dictionary<string, AudioSource> dicTmp, string sKind, string sName)
	{
		if (dicTmp.ContainsKey (sName)) {
			return dicTmp [sName];
		}
		// Each name gets a new child, and several children can share the name BGM, so look sources
		// up through the dictionary, not by object name.
		GameObject goTmp = new GameObject (sKind);
		goTmp.transform.SetParent (transform, false);
		AudioSource asTmp = goTmp.AddComponent<AudioSource> ();
		asTmp.clip = Resources.Load<AudioClip> ("Sounds/" + sKind + "/" + sName);
		asTmp.clip.name = sName;
		dicTmp [sName] = asTmp;
		return asTmp;
	}

	void stopSource (Dictionary<string, AudioSource> dicTmp, string sName)
	{
		if (dicTmp.ContainsKey (sName)) {
			dicTmp [sName].Stop ();
		}
	}

	void destroySource (Dictionary<string, AudioSource> dicTmp, string sName)
	{
		if (dicTmp.ContainsKey (sName)) {
			Destroy (dicTmp [sName].gameObject);
			dicTmp.Remove (sName);
		}
	}

	void stopAll (Dictionary<string, AudioSource> dicTmp)
	{
		foreach (AudioSource asTmp in dicTmp.Values) {
			asTmp.Stop ();
		}
	}

	void destroyAll (Dictionary<string, AudioSource> dicTmp)
	{
		foreach (AudioSource asTmp in dicTmp.Values) {
			Destroy (asTmp.gameObject);
		}
		// Destroy takes effect later in the frame, but the dictionary is cleared now, so the next
		// getSource for a name builds a fresh source.
		dicTmp.Clear ();
	}

	//BGM
	public void _BGM_SetData (string sName, bool bPlayFlg, float fVolume, bool bLoop)
	{
		// The source is created and configured even while sound is off, so a later _BGM_Play call
		// finds it.
		AudioSource asTmp = getSource (dicBGM, "BGM", sName);
		asTmp.volume = fVolume;
		asTmp.loop = bLoop;
		if (bPlayFlg) {
			_BGM_Play (sName);
		}
	}

	public void _BGM_Play (string sName)
	{
		// Only names set up by _BGM_SetData can play; an unknown name is ignored rather than
		// loaded.
		if (!chkSound () || !dicBGM.ContainsKey (sName)) {
			return;
		}
		dicBGM [sName].Play ();
	}

	public void _BGM_StopALL ()
	{
		stopAll (dicBGM);
	}

	public void _BGM_DestroyALL ()
	{
		destroyAll (dicBGM);
	}

	//止まっているBGMを削除
	public void _BGM_Destroy ()
	{
		// Keys are collected first because removing entries from a Dictionary while enumerating it
		// throws InvalidOperationException.
		List<string> lsStopped = new List<string> ();
		foreach (KeyValuePair<string, AudioSource> kvTmp in dicBGM) {
			if (!kvTmp.Value.isPlaying) {
				lsStopped.Add (kvTmp.Key);
			}
		}
		foreach (string sName in lsStopped) {
			destroySource (dicBGM, sName);
		}
	}

	//fTime秒で音量を0にして止める
	public void _BGM_EffectStop (string sName, float fTime)
	{
		if (!dicBGM.ContainsKey (sName)) {
			return;
		}
		fFadeTime = fTime;
		StartCoroutine ("BGMFadeOut", dicBGM [sName]);
	}

	IEnumerator BGMFadeOut (AudioSource asTmp)
	{
		float fStartVolume = asTmp.volume;
		float fTime = 0f;
		// With a time of 0 the loop never runs and the source stops at once. Lerp clamps its
		// fraction, so an overshooting last frame still gives 0; from volume 0.8 over 2 s the
		// volume is 0.4 after 1 s. The source check ends the fade quietly if the source was
		// destroyed meanwhile.
		while (fTime < fFadeTime && asTmp) {
			fTime += Time.deltaTime;
			asTmp.volume = Mathf.Lerp (fStartVolume, 0f, fTime / fFadeTime);
			yield return null;
		}
		if (asTmp) {
			asTmp.Stop ();
		}
	}

	//SE
	public void _SE_Play (string sName)
	{
		_SE_PlayVolume (sName, 1f);
	}

	public void _SE_PlayVolume (string sName, float fVolume)
	{
		// Unlike BGM, no source is created while sound is off.
		if (!chkSound ()) {
			return;
		}
		AudioSource asTmp = getSource (dicSE, "SE", sName);
		asTmp.volume = fVolume;
		asTmp.Play ();
	}

	public void _SE_Stop (string sName)
	{
		stopSource (dicSE, sName);
	}

	public void _SE_Destroy (string sName)
	{
		destroySource (dicSE, sName);
	}

	public void _SE_StopALL ()
	{
		stopAll (dicSE);
	}

	public void _SE_DestroyALL ()
	{
		destroyAll (dicSE);
	}

	//VOICE (sNameは "System/Title" などのパス)
	public void _VOICE_Play (string sName, bool bLoop, bool bStopOtherFlg)
	{
		if (!chkSound ()) {
			return;
		}
		// With bStopOtherFlg set, every voice stops before this one is created or restarted, so
		// only one voice is heard.
		if (bStopOtherFlg) {
			stopAll (dicVOICE);
		}
		AudioSource asTmp = getSource (dicVOICE, "VOICE", sName);
		asTmp.loop = bLoop;
		asTmp.Play ();
	}

	public void _VOICE_Destroy (string sName)
	{
		destroySource (dicVOICE, sName);
	}

	//全部
	public void _Audio_StopALL ()
	{
		stopAll (dicBGM);
		stopAll (dicSE);
		stopAll (dicVOICE);
	}

	public void _Audio_DestroyALL ()
	{
		destroyAll (dicBGM);
		destroyAll (dicSE);
		destroyAll (dicVOICE);
	}
}
