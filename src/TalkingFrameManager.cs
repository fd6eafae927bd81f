/*
 * Drives the speech text, face sprites and voice lines from CSV tables. loadCSV loads each table
 * into stLoadTextCommonVoice, and the caller then keeps it under its own field: item-tap lines
 * load once in Start, section events load on demand. Footer and frame taps arrive as messages and
 * step a shared row index through a table. At the end of a table, control passes to GameManager
 * coroutines by name. Voices wait on bVoiceOKFlg, which an item-tap line clears for three seconds.
 */
using UnityEngine;
using System.Collections;

public class TalkingFrameManager : MonoBehaviour
{
	//読み込んだCSV [行, 列] 0:ボイス 1:まぶた 2:眉 3:口 7:テキスト
	[System.NonSerialized]
	public string[,] stLoadTextCommonVoice;

	/// <summary>
	/// Gates both playVoice and StartTalking; cleared for 3 s after each item-tap line.
	/// </summary>
	[System.NonSerialized]
	public bool bVoiceOKFlg = true;

	/// <summary>
	/// Appended to every string ViewText shows.
	/// </summary>
	[System.NonSerialized]
	public string EndMark = string.Empty;

	[System.NonSerialized]
	public GameObject goTextField = null;
	[System.NonSerialized]
	public UILabel uLbTextField = null;

	GameManager gm;
	GameDataMng gDM;

	string[,] stItemTapText;
	string[,] stEventText;
	/// <summary>
	/// Row index shared by event talk and ending talk; resetIndex must run before each new
	/// sequence.
	/// </summary>
	int iTalkIndex = 0;
	string sVoiceName = string.Empty;
	GameObject goTalkingFrame = null;

	void Start ()
	{
		gm = this.gameObject.GetComponent<GameManager> ();
		gDM = this.gameObject.GetComponent<GameDataMng> ();
		loadItemTapCSV ();
	}

	public void loadCSV (string name)
	{
		// The name supplies the separator: "/ItemTap/ItemTap" loads the Resources path
		// CSV/ItemTap/ItemTap.
		TextAsset taCsv = Resources.Load ("CSV" + name) as TextAsset;
		// Removing \r and trailing newlines keeps a final line break from adding an empty last
		// row.
		string[] stLines = taCsv.text.Replace ("\r", string.Empty).TrimEnd ('\n').Split ('\n');
		// At least 8 columns, so column 7 (text) and columns 1-3 (face) always exist; a row "a,b"
		// is padded with six empty cells.
		int iColumnNum = 8;
		for (int i = 0; i < stLines.Length; i++) {
			if (stLines [i].Split (',').Length > iColumnNum) {
				iColumnNum = stLines [i].Split (',').Length;
			}
		}
		// A new array on each load, so tables already kept in stItemTapText or stEventText are not
		// overwritten.
		stLoadTextCommonVoice = new string[stLines.Length, iColumnNum];
		for (int i = 0; i < stLines.Length; i++) {
			// Plain comma split, so cells cannot hold commas; '@' stands for a line break in text
			// instead.
			string[] stCells = stLines [i].Split (',');
			for (int j = 0; j < iColumnNum; j++) {
				stLoadTextCommonVoice [i, j] = j < stCells.Length ? stCells [j] : string.Empty;
			}
		}
	}

	public void ViewText (string text)
	{
		uLbTextField.text = text.Replace ('@', '\n') + EndMark;
	}

	public void commonTextChange (int row)
	{
		ViewText (stLoadTextCommonVoice [row, 0]);
	}

	//空のセルは今の表情のまま
	public void faceChange (string[,] table, int row)
	{
		if (table [row, 1].Length > 0) {
			gm.uisMabuta.spriteName = "face_mabuta" + table [row, 1];
		}
		if (table [row, 2].Length > 0) {
			gm.uisEyebrows.spriteName = "face_eyebrows" + table [row, 2];
		}
		if (table [row, 3].Length > 0) {
			gm.uisMouth.spriteName = "face_mouth" + table [row, 3];
		}
	}

	public void faceDefault ()
	{
		gm.uisMabuta.spriteName = "face_mabuta1";
		gm.uisEyebrows.spriteName = "face_eyebrows1";
		gm.uisMouth.spriteName = "face_mouth1";
	}

	//ボイスはdelay秒後、bVoiceOKFlgが立っている時だけ
	public void playVoice (string name, float delay)
	{
		if (!bVoiceOKFlg) {
			return;
		}
		sVoiceName = name;
		// Only the latest request plays: a pending earlier voice is cancelled.
		CancelInvoke ("voicePlay");
		Invoke ("voicePlay", delay);
	}

	void voicePlay ()
	{
		// Stops any other voice first and plays this one once, not looped.
		AudioManager.instance._VOICE_Play (sVoiceName, false, true);
	}

	void voiceFlgOn ()
	{
		bVoiceOKFlg = true;
	}

	/*******************
	 * アイテムタップ時のセリフ
	 */
	public void loadItemTapCSV ()
	{
		loadCSV ("/ItemTap/ItemTap");
		stItemTapText = stLoadTextCommonVoice;
	}

	public void StartTalking (string sType)
	{
		if (!bVoiceOKFlg) {
			return;
		}
		// Random.Range with ints excludes the top, so rows 0 to count-1 can be chosen, row 0
		// included.
		int iRow = Random.Range (0, stItemTapText.GetLength (0));
		// Removes the previous frame so that only one speech frame exists.
		hideSerif ();
		goTalkingFrame = MyLibrary.MyMethod._ObjectInstanceStartRetrun ("Prefabs/GameSecne/TalkingFrame", gm.goUIPanel.transform);
		goTalkingFrame.transform.FindChild ("Text").gameObject.GetComponent<UILabel> ().text = stItemTapText [iRow, 7].Replace ('@', '\n');
		faceChange (stItemTapText, iRow);
		// Played before the flag is cleared below, since playVoice refuses while the flag is
		// false.
		playVoice (sType + "/" + stItemTapText [iRow, 0], 0);
		//次のセリフまで待つ
		bVoiceOKFlg = false;
		// Taps within 3 s show no new line.
		Invoke ("voiceFlgOn", 3f);
	}

	public void hideSerif ()
	{
		Destroy (goTalkingFrame);
		goTalkingFrame = null;
	}

	/*******************
	 * セクションのイベント会話
	 */
	public void loadEventCSV ()
	{
		loadCSV ("/Event/Section" + gDM.iNowSection.ToString ());
		stEventText = stLoadTextCommonVoice;
	}

	public void StartTalkingEvent ()
	{
		resetIndex ();
		// Repoints the footer button so its taps call nextTalkingEvent; the last row points it
		// back to continueGame.
		gm.goSerifFotterBtn.GetComponent<AppButtonManager> ().functionName = "nextTalkingEvent";
		ViewText (stEventText [iTalkIndex, 7]);
	}

	//フッターのボタン 最後の行の次はパーツ製作(Section6はパーツ変更パネル)
	void nextTalkingEvent ()
	{
		iTalkIndex++;
		if (iTalkIndex < stEventText.GetLength (0)) {
			ViewText (stEventText [iTalkIndex, 7]);
			return;
		}
		gm.goSerifFotterBtn.GetComponent<AppButtonManager> ().functionName = "continueGame";
		if (gDM.iNowSection == 6) {
			gm.callPartsChangePanel ();
		} else {
			// Started on gm by name, so the coroutine runs on GameManager, not here.
			gm.StartCoroutine ("newPartsProduction");
		}
	}

	public void resetIndex ()
	{
		iTalkIndex = 0;
	}

	//Section6で変更せずに終了
	public void EndTalking ()
	{
		resetIndex ();
		// Sent to this object, so every component here that has continueGame receives it.
		this.gameObject.SendMessage ("continueGame");
	}

	/*******************
	 * エンディング
	 */
	void EDFrameTap ()
	{
		resetIndex ();
		// The index is reset first so that EDTxtFrameTap counts from row 0.
		gm.StartCoroutine ("endingProduction");
	}

	//endingProductionが0行目を表示済み
	void EDTxtFrameTap ()
	{
		iTalkIndex++;
		// Walks whichever table was loaded last; rows with an empty voice cell stay silent.
		if (iTalkIndex < stLoadTextCommonVoice.GetLength (0)) {
			ViewText (stLoadTextCommonVoice [iTalkIndex, 7]);
			faceChange (stLoadTextCommonVoice, iTalkIndex);
			if (stLoadTextCommonVoice [iTalkIndex, 0] != string.Empty) {
				playVoice ("ED/" + stLoadTextCommonVoice [iTalkIndex, 0], 0);
			}
			return;
		}
		// After the last row, hands over to GameManager's endingFinish with argument 1.
		gm.StartCoroutine ("endingFinish", 1);
	}
}
