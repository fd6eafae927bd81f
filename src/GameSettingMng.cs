/*
 * Holds the tuning values other components read: item and section counts, parts and accessory
 * counts with their draw weights, endurance quotas, tap factors, ending thresholds and the share
 * bonus interval. Awake only turns iAccessoryPerTmp into 1-based lists for weighted draws; the
 * rest are plain fields. iTotalPartsNum 60 is the 48 kinds in iPartsNoNum plus 12 accessories, and
 * the two regular quota arrays both total 290.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GameSettingMng : MonoBehaviour
{
	//アイテム数(Item1-Item5)
	public int iMaxItemNum = 5;
	public int iMaxItemChildNum = 3;
	//ノルマのあるセクション数(0-6)、7でエンディング
	public int iSectionNum = 7;
	//コレクションの場所数(1-9、アクセサリーは10)
	public int iTotalPartsKind = 10;

	//パーツの場所
	public int iPartsNo1 = 1;
	public int iPartsNo2 = 2;
	public int iPartsNo3 = 3;
	public int iPartsNo4 = 4;
	public int iPartsNo5 = 5;
	public int iPartsNo6 = 6;
	public int iPartsNo7 = 7;
	public int iPartsNo8 = 8;
	public int iPartsNo9 = 9;
	public int iPartsNo10 = 10;
	public int iPartsNo11 = 11;
	public int iPartsNo12 = 12;

	//場所ごとの種類数(1:目 2:肌 3:髪 4:ヘッドドレス 5:靴下 6:ボトムス 7:チョーカー 8:トップス 9:エプロン)
	public int[] iPartsNoNum = { 0, 6, 1, 8, 5, 5, 5, 5, 8, 5 };

	//抽選の重み(0は未使用)
	public int[] iParts1ArrayPer = { 0, 25, 20, 20, 15, 10, 10 };
	/// <summary>
	/// Each weight array is indexed by kind number with 0 unused, and its weights sum to 100, so
	/// each weight reads as a percent; place 2 has one kind and no array.
	/// </summary>
	public int[] iParts3ArrayPer = { 0, 20, 15, 15, 10, 10, 10, 10, 10 };
	public int[] iParts4ArrayPer = { 0, 30, 25, 20, 15, 10 };
	public int[] iParts5ArrayPer = { 0, 30, 25, 20, 15, 10 };
	public int[] iParts6ArrayPer = { 0, 30, 25, 20, 15, 10 };
	public int[] iParts7ArrayPer = { 0, 30, 25, 20, 15, 10 };
	public int[] iParts8ArrayPer = { 0, 20, 15, 15, 10, 10, 10, 10, 10 };
	public int[] iParts9ArrayPer = { 0, 30, 25, 20, 15, 10 };

	//アクセサリー1-12の重み(12は翼)
	public int[] iAccessoryPerTmp = { 10, 10, 10, 10, 10, 10, 10, 10, 10, 10, 10, 5 };
	/// <summary>
	/// Built in Awake: accessory numbers 0 to 12.
	/// </summary>
	[System.NonSerialized]
	public List<int> iAccessoryArray;
	/// <summary>
	/// Built in Awake as 0 followed by the 12 weights, so index i holds accessory i's weight.
	/// </summary>
	[System.NonSerialized]
	public List<int> iAccessoryArrayPer;
	/// <summary>
	/// Sum of weights 1-12: eleven 10s and one 5 make 115, so accessory 12 comes up 5 times in 115.
	/// </summary>
	[System.NonSerialized]
	public int iAccessoryPerTotal = 0;

	//場所1-9の種類 + アクセサリー12
	public int iTotalPartsNum = 60;
	public int iEDNum = 10;

	//セクション0-6のノルマ、かつアイテム1-5の耐久値
	public int[] iItemEnduranceValue = { 50, 30, 30, 40, 40, 50, 50 };
	//クリア後(タップ2倍、合計は同じ)
	public int[] iItemEnduranceValueSecond = { 50, 40, 40, 40, 40, 40, 40 };
	public int[] iItemEnduranceValueTest = { 41, 3, 3, 3, 3, 3, 3 };

	/// <summary>
	/// Changed at run time: FeverTimeManager multiplies it for a fever and afterwards resets it to
	/// 1 or iTapKeisuClear.
	/// </summary>
	public int iTapKeisu = 1;
	public int iTapKeisuClear = 2;
	public int iFeverTimeKeisu = 2;
	public int iSuperFeverTimeKeisu = 5;

	//エンディング判定(ノルマ合計に対する%)
	public int iHappyEDThreshold = 30;
	public int iHappyEDThresholdSub1 = 15;
	public int iHappyEDThresholdSub2 = 15;
	public int iNomalEDThreshold = 20;
	public int iNomalEDThresholdSub1 = 10;
	public int iNomalEDThresholdSub2 = 10;
	public int iBadEDThreshold = 40;
	public int iBadEDThresholdSub = 10;
	public int iSuperBadEDThreshold = 40;
	public int iSuperBadEDThresholdSub = 10;

	//ツイート特典の間隔
	public int iTweetIncentiveSpanHour = 24;

	void Awake ()
	{
		iAccessoryArray = new List<int> ();
		// Entry 0 is included although the weights start at 1; i < 13 gives accessories 0 to 12.
		for (int i = 0; i < 13; i++) {
			iAccessoryArray.Add (i);
		}

		iAccessoryArrayPer = new List<int> ();
		// The leading 0 shifts the weights so that each index matches its accessory number.
		iAccessoryArrayPer.Add (0);
		for (int i = 0; i < iAccessoryPerTmp.Length; i++) {
			iAccessoryArrayPer.Add (iAccessoryPerTmp [i]);
		}
		iAccessoryPerTotal = 0;
		for (int i = 1; i < iAccessoryArrayPer.Count; i++) {
			iAccessoryPerTotal += iAccessoryArrayPer [i];
		}
	}

	public string getTwitterURL ()
	{
		return "https://example.com/twitter";
	}

	public string getReviewURL ()
	{
		return "https://example.com/review";
	}
}
