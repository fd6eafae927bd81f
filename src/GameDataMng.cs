/*
 * Holds the player's progress and loads all of it from PlayerPrefs in Awake, sizing its arrays
 * from the GameSettingMng on the same object. It reads only plain field values there, which exist
 * before any Awake runs, so component order does not matter. The fever charges, the review flag
 * and the share time are written back and saved as soon as they change; the other fields are only
 * loaded here.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GameDataMng : MonoBehaviour
{
	[System.NonSerialized]
	public int iNowSection = 0;
	[System.NonSerialized]
	public int iPersonality = 0;
	[System.NonSerialized]
	public int iTotalTapValue = 0;
	[System.NonSerialized]
	public int clearFlg = 0;
	[System.NonSerialized]
	public int iTutorialEndFlg = 0;
	[System.NonSerialized]
	public int iClearNum = 0;
	[System.NonSerialized]
	public string sBgName = string.Empty;

	//場所0-12のパーツ番号(0は未使用、10-12はアクセサリー)
	[System.NonSerialized]
	public int[] iPartsNo;
	[System.NonSerialized]
	public int iPartsNum = 0;
	//[セクション, アイテム]
	[System.NonSerialized]
	public int[,] iItemTapValue;
	//女の子タップで選ぶアイテム
	[System.NonSerialized]
	public List<int> iRandomTarget;

	[System.NonSerialized]
	public int iFeverNum = 0;
	[System.NonSerialized]
	public int iSuperFeverNum = 0;
	//年,月,日,時,分,秒
	[System.NonSerialized]
	public string[] sTweetTimeArray;

	[System.NonSerialized]
	public bool bSoundFlg = true;
	[System.NonSerialized]
	public bool bGyroFlg = true;
	[System.NonSerialized]
	public bool bGalleryFlg = false;
	public int iGalleryNum = 6;

	/// <summary>
	/// Loaded in Awake; setReviewFlg can only raise it to 1, and nothing here lowers it.
	/// </summary>
	int iReviewFlg = 0;
	GameSettingMng gSEM;

	void Awake ()
	{
		gSEM = this.gameObject.GetComponent<GameSettingMng> ();

		iNowSection = PlayerPrefs.GetInt ("iNowSection", 0);
		iPersonality = PlayerPrefs.GetInt ("iPersonality", 0);
		iTotalTapValue = PlayerPrefs.GetInt ("iTotalTapValue", 0);
		clearFlg = PlayerPrefs.GetInt ("clearFlg", 0);
		iTutorialEndFlg = PlayerPrefs.GetInt ("iTutorialEndFlg", 0);
		iClearNum = PlayerPrefs.GetInt ("iClearNum", 0);
		sBgName = PlayerPrefs.GetString ("sBgName", string.Empty);

		// iPartsNo12 + 1 slots: with 12 that gives 13 entries, indices 0 to 12, read from keys
		// iPartsNo0 to iPartsNo12, each 0 if unsaved.
		iPartsNo = new int[gSEM.iPartsNo12 + 1];
		iPartsNum = iPartsNo.Length;
		for (int i = 0; i < iPartsNum; i++) {
			iPartsNo [i] = PlayerPrefs.GetInt ("iPartsNo" + i.ToString (), 0);
		}

		// Sized [iSectionNum + 1, iMaxItemNum + 1], which is [8, 6] by default. Column 0 is never
		// loaded and stays 0, so items are indexed from 1. Keys look like iItem3_2TapValue for
		// section 3, item 2.
		iItemTapValue = new int[gSEM.iSectionNum + 1, gSEM.iMaxItemNum + 1];
		for (int i = 0; i <= gSEM.iSectionNum; i++) {
			for (int j = 1; j <= gSEM.iMaxItemNum; j++) {
				iItemTapValue [i, j] = PlayerPrefs.GetInt ("iItem" + i + "_" + j.ToString () + "TapValue", 0);
			}
		}

		// Holds item numbers 1 to iMaxItemNum (1-5 by default), so index 0 holds item 1.
		iRandomTarget = new List<int> ();
		for (int i = 1; i <= gSEM.iMaxItemNum; i++) {
			iRandomTarget.Add (i);
		}

		iFeverNum = PlayerPrefs.GetInt ("iFeverNum", 0);
		iSuperFeverNum = PlayerPrefs.GetInt ("iSuperFeverNum", 0);
		iReviewFlg = PlayerPrefs.GetInt ("iReviewFlg", 0);

		sTweetTimeArray = PlayerPrefsX.GetStringArray ("sTweetTimeArray");
		//未保存なら空文字6つ
		if (sTweetTimeArray.Length != 6) {
			sTweetTimeArray = new string[] { "", "", "", "", "", "" };
		}
	}

	public void calucFeverNum (int iAddNum)
	{
		// Pass a negative amount to spend a charge; the new count is saved at once.
		iFeverNum += iAddNum;
		PlayerPrefs.SetInt ("iFeverNum", iFeverNum);
		PlayerPrefs.Save ();
	}

	public void calucSuperFeverNum (int iAddNum)
	{
		iSuperFeverNum += iAddNum;
		PlayerPrefs.SetInt ("iSuperFeverNum", iSuperFeverNum);
		PlayerPrefs.Save ();
	}

	public int getReviewFlg ()
	{
		return iReviewFlg;
	}

	public void setReviewFlg ()
	{
		iReviewFlg = 1;
		PlayerPrefs.SetInt ("iReviewFlg", iReviewFlg);
		PlayerPrefs.Save ();
	}

	public void setTweetTime ()
	{
		System.DateTime dtNow = System.DateTime.Now;
		// Local time fields as unpadded numbers: 9:05 stores hour "9" and minute "5".
		sTweetTimeArray = new string[] {
			dtNow.Year.ToString (),
			dtNow.Month.ToString (),
			dtNow.Day.ToString (),
			dtNow.Hour.ToString (),
			dtNow.Minute.ToString (),
			dtNow.Second.ToString ()
		};
		PlayerPrefsX.SetStringArray ("sTweetTimeArray", sTweetTimeArray);
		PlayerPrefs.Save ();
	}
}
