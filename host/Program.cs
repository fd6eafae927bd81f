// The start: does what Unity and the missing MainScene would do, and no more. It builds MainScene, stands in
// for OpenningScene (not part of this project), and reads `wait SECONDS`, `click NAME` and `show` from stdin.
using System;
using System.Globalization;
using System.Text;
using UnityEngine;

public static class Program
{
	static bool bDebugFlg;
	static bool bTestFlg;

	// The GameManager of the scene now loaded.
	public static GameManager Game;

	public static int Main (string[] args)
	{
		Engine.Reset ();
		Launch (Array.IndexOf (args, "debug") >= 0, Array.IndexOf (args, "test") >= 0);
		string sLine;
		while ((sLine = Console.ReadLine ()) != null) {
			if (sLine.Trim ().Length > 0) {
				Command (sLine.Trim ());
			}
		}
		PlayerPrefs.Save ();
		return 0;
	}

	public static void Launch (bool bDebug, bool bTest)
	{
		bDebugFlg = bDebug;
		bTestFlg = bTest;
		Engine.LevelLoader = LoadLevel;
		Engine.LoadLevel ("MainScene");
	}

	static void LoadLevel (string sLevel)
	{
		if (sLevel == "OpenningScene") {
			Engine.Print ("OpenningScene is not part of this project: the opening is recorded as shown");
			PlayerPrefs.SetInt ("iOPShowFlg", 1);
			PlayerPrefs.Save ();
			Application.LoadLevel ("MainScene");
			return;
		}
		BuildMainScene ();
	}

	// MainScene: the GameManager object with its components, UIPanel and the ad utility, and the AudioManager.
	public static GameManager BuildMainScene ()
	{
		GameObject goGameManager = new GameObject ("GameManager");
		GameObject goUIPanel = new GameObject ("UIPanel");
		goUIPanel.transform.SetParent (goGameManager.transform);
		GameObject goAMRU = new GameObject ("AdfurikunMovieRewardUtility");
		goAMRU.transform.SetParent (goGameManager.transform);
		goAMRU.AddComponent<AdfurikunMovieRewardUtility> ();
		goAMRU.SetActive (false);
		goGameManager.AddComponent<GameStatusMng> ();
		goGameManager.AddComponent<GameSettingMng> ();
		goGameManager.AddComponent<GameDataMng> ();
		goGameManager.AddComponent<FeverTimeManager> ();
		goGameManager.AddComponent<TalkingFrameManager> ();
		Game = goGameManager.AddComponent<GameManager> ();
		Game.goUIPanel = goUIPanel;
		Game.goTapEffect = (GameObject)Resources.Load ("Prefabs/Common/TapEffect");
		Game.goAddMobNo = (GameObject)Resources.Load ("Prefabs/Common/AddMobNo");
		Game.webViewURL = "https://example.com/news";
		Game.bDebugFlg = bDebugFlg;
		Game.bTestFlg = bTestFlg;
		new GameObject ("AudioManager").AddComponent<AudioManager> ();
		return Game;
	}

	public static void Command (string sLine)
	{
		Engine.Print ("> " + sLine);
		string[] sWords = sLine.Split (new char[] { ' ' }, 2);
		string sArg = sWords.Length > 1 ? sWords [1].Trim () : string.Empty;
		switch (sWords [0]) {
		case "wait":
			Engine.Run (float.Parse (sArg, CultureInfo.InvariantCulture));
			break;
		case "click":
			Click (sArg);
			break;
		case "show":
			Show ();
			break;
		default:
			Engine.Print ("unknown command: " + sWords [0]);
			break;
		}
	}

	// The newest active object whose name or path ends in sName.
	public static GameObject Find (string sName)
	{
		GameObject goFound = null;
		foreach (GameObject go in Engine.Objects ()) {
			if (go.activeInHierarchy && (go.name == sName || Engine.PathOf (go).EndsWith ("/" + sName))) {
				goFound = go;
			}
		}
		return goFound;
	}

	// Sends OnClick to that object, as NGUI does for a tap.
	public static bool Click (string sName)
	{
		GameObject goTarget = Find (sName);
		if (goTarget == null) {
			Engine.Print ("click: no active " + sName);
			return false;
		}
		foreach (BoxCollider bc in goTarget.GetComponents<BoxCollider> ()) {
			if (!bc.enabled) {
				Engine.Print ("click: " + sName + " is not enabled");
				return false;
			}
		}
		goTarget.SendMessage ("OnClick");
		// The tap ends its frame: what it destroyed is gone.
		Engine.EndOfFrame ();
		return true;
	}

	public static void Show ()
	{
		StringBuilder sb = new StringBuilder ();
		foreach (Transform t in Game.goUIPanel.transform) {
			ShowTree (t.gameObject, 0, sb);
		}
		Engine.Print (sb.ToString ().TrimEnd ());
	}

	static void ShowTree (GameObject go, int iDepth, StringBuilder sb)
	{
		if (!go.activeSelf) {
			return;
		}
		sb.Append (new string (' ', iDepth * 2)).Append (go.name);
		foreach (UISprite uis in go.GetComponents<UISprite> ()) {
			if (!string.IsNullOrEmpty (uis.spriteName)) {
				sb.Append (" sprite=").Append (uis.spriteName);
			}
			if (uis.fillAmount != 1f) {
				sb.Append (" fill=").Append (uis.fillAmount.ToString ("0.00", CultureInfo.InvariantCulture));
			}
		}
		foreach (UILabel uil in go.GetComponents<UILabel> ()) {
			sb.Append (" \"").Append ((uil.text ?? string.Empty).Replace ("\n", "\\n")).Append ('"');
		}
		sb.Append ('\n');
		foreach (Transform t in go.transform) {
			ShowTree (t.gameObject, iDepth + 1, sb);
		}
	}
}
