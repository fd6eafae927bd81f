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
		Random.InitState (1);
	}

	public void Dispose ()
	{
		Directory.Delete (sDataPath, true);
	}

	protected GameManager gm {
		get { return Program.Game; }
	}

	// Opening shown, title shown; bTutorialDone also marks the tutorial as finished.
	protected void Preset (bool bTutorialDone = true, int iSection = 0)
	{
		PlayerPrefs.SetInt ("iOPShowFlg", 1);
		PlayerPrefs.SetInt ("iTutorialEndFlg", bTutorialDone ? 1 : 0);
		PlayerPrefs.SetInt ("iNowSection", iSection);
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

	protected bool Printed (string sLine)
	{
		return Engine.Printed.Contains (sLine);
	}

	protected void NoExceptions ()
	{
		Assert.Empty (Engine.Exceptions);
	}
}
