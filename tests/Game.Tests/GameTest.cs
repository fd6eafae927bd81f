// Shared start for the tests: a fresh save folder, preset PlayerPrefs, MainScene built by the host's own
// builder, frames run and buttons clicked as the host does.
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

public abstract class GameTest : IDisposable
{
	protected readonly string sDataPath = Path.Combine (Path.GetTempPath (), "doll-test-" + Guid.NewGuid ().ToString ("N"));

	protected GameTest ()
	{
		Directory.CreateDirectory (sDataPath);
		Engine.Reset (sDataPath);
		UnityEngine.Random.InitState (1);
	}

	public void Dispose ()
	{
		Directory.Delete (sDataPath, true);
	}

	protected GameManager gm {
		get { return Program.Game; }
	}

	// The opening shown; with bTutorialDone the tutorial finished too. From section 1 on the skin and the parts
	// of the sections before are set (variant 2, skin 1) and the personality is iPersonality.
	protected void Preset (bool bTutorialDone = true, int iSection = 0, int iPersonality = 1)
	{
		PlayerPrefs.SetInt ("iOPShowFlg", 1);
		PlayerPrefs.SetInt ("iTutorialEndFlg", bTutorialDone ? 1 : 0);
		PlayerPrefs.SetInt ("iNowSection", iSection);
		if (iSection >= 1) {
			PlayerPrefs.SetInt ("iSkinChangeFlg", 1);
			for (int i = 1; i <= 9; i++) {
				PlayerPrefs.SetInt ("iPartsNo" + i, i == 2 ? 1 : 2);
			}
			PlayerPrefs.SetInt ("iPersonality", iPersonality);
		}
	}

	protected void Launch (bool bDebug = false, bool bTest = false, float fWait = 7f)
	{
		Program.Launch (bDebug, bTest);
		Wait (fWait);
	}

	protected void Wait (float fSeconds)
	{
		Engine.Run (fSeconds);
	}

	protected void Click (string sName, float fWait = 0.2f)
	{
		Assert.True (Program.Click (sName), "could not click " + sName);
		Wait (fWait);
	}

	protected GameObject Find (string sName)
	{
		return Program.Find (sName);
	}

	protected string Text (string sName)
	{
		return Find (sName).GetComponent<UILabel> ().text;
	}

	protected string Sprite (string sName)
	{
		return Find (sName).GetComponent<UISprite> ().spriteName;
	}

	// The hour band of the background and BGM now: 1 (6-16), 2 (17-18) or 3.
	protected static int Band ()
	{
		int h = DateTime.Now.Hour;
		return 6 <= h && h < 17 ? 1 : 17 <= h && h < 19 ? 2 : 3;
	}

	protected bool Printed (string sLine)
	{
		return Engine.Printed.Contains (sLine);
	}

	protected void NoExceptions ()
	{
		Assert.Empty (Engine.Exceptions);
	}
}
