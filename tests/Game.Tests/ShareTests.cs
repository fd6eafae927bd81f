/*
 * Checks the camera button: it hides the room, captures a screenshot into the save folder, shares
 * it, and grants one fever only when the saved tweet time is older than the span. TweetedNow reads
 * that saved time back as six integers and counts it only if it is under a minute old.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class ShareTests : GameTest
{
	static bool TweetedNow ()
	{
		int[] i = Array.ConvertAll (PlayerPrefsX.GetStringArray ("sTweetTimeArray"), int.Parse);
		return (DateTime.Now - new DateTime (i [0], i [1], i [2], i [3], i [4], i [5])).TotalMinutes < 1;
	}

	[Fact]
	public void CameraSharesAScreenshotAndGivesAFeverOncePerCooldown ()
	{
		Preset ();
		Launch ();
		string sFile = Path.Combine (sDataPath, "Screenshot.png");
		// During the capture the items, settings and fever buttons are gone; two seconds later the
		// share is printed and they are back.
		Click ("Camera");
		Assert.Null (Find ("Items"));
		Assert.Null (Find ("BtnSettingWigdet"));
		Assert.Null (Find ("FeverBtn"));
		Assert.True (Printed ("CaptureScreenshot: " + sFile));
		Assert.True (File.Exists (sFile));
		Wait (2f);
		Assert.True (Printed ("share: text=\"https://example.com/twitter\" url=\" https://share.example/app\" image=\"" + sFile + "\""));
		Assert.NotNull (Find ("Items"));
		Assert.NotNull (Find ("Camera"));
		Assert.Equal (1, PlayerPrefs.GetInt ("iFeverNum"));
		Assert.Equal ("1", Text ("FeverBtn/Num"));
		Assert.True (TweetedNow ());
		// A second share within the span still shares but adds no fever, and taps then count
		// normally.
		Click ("Camera", 2f);
		Assert.Equal (2, Engine.Printed.FindAll (s => s.StartsWith ("share: ")).Count);
		Assert.Equal (1, PlayerPrefs.GetInt ("iFeverNum"));
		Click ("Item1");
		Assert.Equal (1, PlayerPrefs.GetInt ("iTotalTapValue"));
		NoExceptions ();
	}

	[Fact]
	public void TweetTimeOlderThanTheSpanGivesAFeverAgain ()
	{
		Preset ();
		DateTime dt = DateTime.Now.AddHours (-25);
		// A tweet time 25 hours old is past the span, so the next share grants a fever and saves a
		// new time.
		PlayerPrefsX.SetStringArray ("sTweetTimeArray", new string[] { dt.Year.ToString (), dt.Month.ToString (), dt.Day.ToString (), dt.Hour.ToString (), dt.Minute.ToString (), dt.Second.ToString () });
		Launch ();
		Click ("Camera", 2f);
		Assert.Equal (1, PlayerPrefs.GetInt ("iFeverNum"));
		Assert.True (TweetedNow ());
		NoExceptions ();
	}

	[Fact]
	public void CameraDoesNothingDuringAFever ()
	{
		Preset ();
		PlayerPrefs.SetInt ("iFeverNum", 1);
		Launch ();
		Click ("FeverBtn");
		// FeverBtn uses the one saved fever, and while that fever runs the camera captures
		// nothing.
		Click ("Camera", 2f);
		Assert.False (Engine.Printed.Exists (s => s.StartsWith ("CaptureScreenshot: ")));
		Assert.Equal (0, PlayerPrefs.GetInt ("iFeverNum"));
		Assert.NotNull (Find ("Items"));
		NoExceptions ();
	}
}
