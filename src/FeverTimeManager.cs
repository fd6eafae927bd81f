/*
 * Runs the fever modes and the fairy timer from Update. A fever or super fever spends one stored
 * charge, multiplies the tap factor in GameSettingMng, swaps in the fever BGM and drains a gauge.
 * feverStart and superFeverStart are private and are reached by message. When the gauge reaches
 * zero, feverEnd restores the factor, the music and the buttons. Separately, play time counted
 * while bTimeAddFlg is set summons a fairy every fFairyTime seconds; it leaves after
 * fFairyShowTime unless tapped first, which opens the movie reward panel.
 */
using UnityEngine;
using System.Collections;

public class FeverTimeManager : MonoBehaviour
{
	//フィーバー中フラグ
	[System.NonSerialized]
	public bool bFeverTimeFlg = false;
	[System.NonSerialized]
	public bool bSuperFeverTimeFlg = false;
	//ゲージを減らすフラグ(イベント中は止める)
	[System.NonSerialized]
	public bool bFeverTimeMinusFlg = false;

	//プレイ時間の加算フラグ
	[System.NonSerialized]
	public bool bTimeAddFlg = false;
	/// <summary>
	/// Seconds toward the next fairy; reset to 0 each time one appears, so with fFairyTime 60 a
	/// fairy comes after every 60 s of counted play.
	/// </summary>
	[System.NonSerialized]
	public float fCourseTime = 0f;

	//フィーバーの長さ
	public float fFeverTime = 10f;
	public float fSuperFeverTime = 15f;
	//妖精が出るまでのプレイ時間と、出ている時間
	public float fFairyTime = 60f;
	public float fFairyShowTime = 10f;

	[System.NonSerialized]
	public GameObject goFairy = null;
	[System.NonSerialized]
	public GameObject goFeverBtn = null;
	[System.NonSerialized]
	public GameObject goSuperFeverBtn = null;
	[System.NonSerialized]
	public GameObject goGuage = null;
	[System.NonSerialized]
	public GameObject goWaku = null;
	[System.NonSerialized]
	public GameObject goMoviePanel = null;

	/// <summary>
	/// Fetched when the gauge is first created; Update touches it only while bFeverTimeMinusFlg is
	/// set, and startGuage raises that flag after this exists.
	/// </summary>
	UISprite uisGuage = null;
	/// <summary>
	/// Length of the running fever, fFeverTime or fSuperFeverTime; fill is fTimeLeft / fTimeMax, so
	/// 6 s left of 10 shows 0.60.
	/// </summary>
	float fTimeMax;
	float fTimeLeft;

	GameManager gm;
	GameDataMng gDM;
	GameSettingMng gSEM;

	void Awake ()
	{
		gDM = this.gameObject.GetComponent<GameDataMng> ();
		gSEM = this.gameObject.GetComponent<GameSettingMng> ();
	}

	// GameManager sits after this component on the object, so it is fetched here.
	void Start ()
	{
		gm = this.gameObject.GetComponent<GameManager> ();
	}

	void Update ()
	{
		if (bFeverTimeMinusFlg) {
			fTimeLeft -= Time.deltaTime;
			uisGuage.fillAmount = fTimeLeft / fTimeMax;
			// Checked after the fill update, so the last frame may set a fill at or below zero
			// just before feverEnd hides the gauge.
			if (fTimeLeft <= 0) {
				feverEnd ();
			}
		}

		if (bTimeAddFlg) {
			fCourseTime += Time.deltaTime;
			if (fCourseTime >= fFairyTime) {
				fCourseTime = 0f;
				callFairy ();
			}
		}
	}

	public void setFeverBtn ()
	{
		if (!goFeverBtn) {
			// Created once and kept, and shown at creation only when no fever is running; the
			// count label is refreshed on every call.
			goFeverBtn = MyLibrary.MyMethod._ObjectInstanceStartRetrun ("Prefabs/Fever/FeverBtn", gm.goUIPanel.transform);
			goFeverBtn.SetActive (!bFeverTimeFlg && !bSuperFeverTimeFlg);
		}
		goFeverBtn.transform.FindChild ("Num").gameObject.GetComponent<UILabel> ().text = gDM.iFeverNum.ToString ();
	}

	public void setSuperFeverBtn ()
	{
		if (!goSuperFeverBtn) {
			goSuperFeverBtn = MyLibrary.MyMethod._ObjectInstanceStartRetrun ("Prefabs/Fever/SuperFeverBtn", gm.goUIPanel.transform);
			goSuperFeverBtn.SetActive (!bFeverTimeFlg && !bSuperFeverTimeFlg);
		}
		goSuperFeverBtn.transform.FindChild ("Num").gameObject.GetComponent<UILabel> ().text = gDM.iSuperFeverNum.ToString ();
	}

	public void showHideFeverBtn (bool bShow = true)
	{
		if (goFeverBtn) {
			goFeverBtn.SetActive (bShow);
		}
		if (goSuperFeverBtn) {
			goSuperFeverBtn.SetActive (bShow);
		}
	}

	/// <summary>
	/// A disabled collider blocks taps while the button stays visible.
	/// </summary>
	public void buttonColliderOnOff (bool bOnOff)
	{
		if (goFeverBtn) {
			goFeverBtn.GetComponent<BoxCollider> ().enabled = bOnOff;
		}
		if (goSuperFeverBtn) {
			goSuperFeverBtn.GetComponent<BoxCollider> ().enabled = bOnOff;
		}
	}

	//フィーバーボタン
	void feverStart ()
	{
		// With no charge left nothing changes, not even the buttons.
		if (gDM.iFeverNum <= 0) {
			return;
		}
		gDM.calucFeverNum (-1);
		setFeverBtn ();
		bFeverTimeFlg = true;
		// Multiplies the current factor rather than setting it: after a clear (factor 2), a fever
		// gives 4 and a super fever 10.
		gSEM.iTapKeisu = gSEM.iTapKeisu * gSEM.iFeverTimeKeisu;
		fTimeMax = fFeverTime;
		startGuage ();
	}

	//スーパーフィーバーボタン
	void superFeverStart ()
	{
		if (gDM.iSuperFeverNum <= 0) {
			return;
		}
		gDM.calucSuperFeverNum (-1);
		setSuperFeverBtn ();
		bSuperFeverTimeFlg = true;
		gSEM.iTapKeisu = gSEM.iTapKeisu * gSEM.iSuperFeverTimeKeisu;
		fTimeMax = fSuperFeverTime;
		startGuage ();
	}

	void startGuage ()
	{
		fTimeLeft = fTimeMax;
		if (!goGuage) {
			goGuage = MyLibrary.MyMethod._ObjectInstanceStartRetrun ("Prefabs/Fever/FeverGuage", gm.goUIPanel.transform);
			uisGuage = goGuage.GetComponent<UISprite> ();
		}
		if (!goWaku) {
			goWaku = MyLibrary.MyMethod._ObjectInstanceStartRetrun ("Prefabs/Fever/FeverWaku", gm.goUIPanel.transform);
		}
		uisGuage.fillAmount = 1f;
		goGuage.SetActive (true);
		goWaku.SetActive (true);
		// Every BGM source is stopped and destroyed so that only the looping fever track plays;
		// feverEnd hands the music back to gm.PlayBGM.
		AudioManager.instance._BGM_StopALL ();
		AudioManager.instance._BGM_DestroyALL ();
		AudioManager.instance._BGM_SetData ("fever", false, gm.fBGMVolume, true);
		AudioManager.instance._BGM_Play ("fever");
		// Hiding the buttons keeps a second fever from stacking its factor on this one.
		showHideFeverBtn (false);
		// Raised last, once the gauge exists, because Update uses uisGuage as soon as this flag is
		// true.
		bFeverTimeMinusFlg = true;
	}

	void feverEnd ()
	{
		bFeverTimeMinusFlg = false;
		bFeverTimeFlg = false;
		bSuperFeverTimeFlg = false;
		// Resets to a base factor instead of dividing: 1 before the first clear, iTapKeisuClear
		// after.
		if (gDM.clearFlg == 1) {
			gSEM.iTapKeisu = gSEM.iTapKeisuClear;
		} else {
			gSEM.iTapKeisu = 1;
		}
		goGuage.SetActive (false);
		goWaku.SetActive (false);
		gm.PlayBGM ();
		showHideFeverBtn (true);
	}

	//妖精の登場
	void callFairy ()
	{
		goFairy = MyLibrary.MyMethod._ObjectInstanceStartRetrun ("Prefabs/Fever/Fairy", gm.goUIPanel.transform);
		AudioManager.instance._SE_Play ("Fairy1");
		// The fairy stays fFairyShowTime seconds unless delFairy runs earlier.
		Invoke ("delFairy", fFairyShowTime);
	}

	public void delFairy ()
	{
		// Cancels the pending timed removal so that an early delete from tapFairy leaves no stray
		// call; the fairy SE is cleared only if a fairy was still there.
		CancelInvoke ("delFairy");
		if (goFairy) {
			Destroy (goFairy);
			goFairy = null;
			AudioManager.instance._SE_Stop ("Fairy1");
			AudioManager.instance._SE_Destroy ("Fairy1");
		}
	}

	//妖精をタップ→動画の確認
	void tapFairy ()
	{
		delFairy ();
		// The panel is made once; delMoviePanel clears the reference, so the next tap builds a new
		// panel.
		if (!goMoviePanel) {
			goMoviePanel = MyLibrary.MyMethod._ObjectInstanceStartRetrun ("Prefabs/Fever/MoviePanel", gm.goUIPanel.transform);
		}
	}

	public void delMoviePanel ()
	{
		Destroy (goMoviePanel);
		goMoviePanel = null;
	}

	//動画の報酬で+1
	public void showAddMsg ()
	{
		// Only shows the +1 text, which is removed after 1.5 s; no charge count changes here.
		GameObject goAddMsg = MyLibrary.MyMethod._ObjectInstanceStartRetrun ("Prefabs/Fever/AddMsg", gm.goUIPanel.transform);
		goAddMsg.GetComponent<UILabel> ().text = "+1";
		Destroy (goAddMsg, 1.5f);
	}
}
