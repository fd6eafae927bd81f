/*
 * Checks fever and super fever through the UI, saved counts, gm.FTM flags and printed BGM lines:
 * start and end, tap multiplier, the review and video rewards, and the fairy's timing.
 */
using System;
using UnityEngine;
using Xunit;

public class FeverTests : GameTest
{
	string LastBgm ()
	{
		// FindLast gives null when no BGM line has been printed.
		return Engine.Printed.FindLast (s => s.StartsWith ("audio BGM: "));
	}

	[Fact]
	public void FeverOwnedDoublesTapsUntilItsGaugeRunsOut ()
	{
		Preset ();
		PlayerPrefs.SetInt ("iFeverNum", 1);
		Launch ();
		string sBgm = LastBgm ();
		Assert.Equal ("1", Text ("FeverBtn/Num"));
		Assert.Equal ("0", Text ("SuperFeverBtn/Num"));
		// No super fever is owned, so this click starts nothing.
		Click ("SuperFeverBtn");
		Assert.False (Printed ("audio BGM: fever"));
		Click ("FeverBtn");
		Assert.Equal (0, PlayerPrefs.GetInt ("iFeverNum"));
		Assert.Equal ("audio BGM: fever", LastBgm ());
		Assert.Null (Find ("FeverBtn"));
		Click ("Item1");
		Assert.Equal ("+2", Text ("Under"));
		Assert.Equal (2, PlayerPrefs.GetInt ("iItem0_1TapValue"));
		Assert.Equal (2, PlayerPrefs.GetInt ("iTotalTapValue"));
		// 4.6 s in, the gauge fill is about 0.5; 5.5 s later the fever is over, so it runs about
		// ten seconds.
		Wait (4.6f);
		Assert.InRange (Find ("FeverGuage").GetComponent<UISprite> ().fillAmount, 0.45f, 0.55f);
		Wait (5.5f);
		Assert.False (gm.FTM.bFeverTimeFlg);
		Assert.Equal (1, gm.gSEM.iTapKeisu);
		Assert.Null (Find ("FeverGuage"));
		Assert.Equal (sBgm, LastBgm ());
		Assert.Equal ("0", Text ("FeverBtn/Num"));
		Click ("Item1");
		// After the fever one tap adds 1, taking the total from 2 to 3.
		Assert.Equal (3, PlayerPrefs.GetInt ("iItem0_1TapValue"));
		NoExceptions ();
	}

	[Fact]
	public void ReviewGivesASuperFeverOfFiveTimesForFifteenSeconds ()
	{
		Preset ();
		Launch ();
		Click ("BtnSettingWigdet");
		Click ("Btn/Review");
		Click ("BtnClose");
		Assert.Equal ("1", Text ("SuperFeverBtn/Num"));
		Click ("SuperFeverBtn");
		Assert.Equal (0, PlayerPrefs.GetInt ("iSuperFeverNum"));
		Assert.True (gm.FTM.bSuperFeverTimeFlg);
		Click ("Item2");
		Assert.Equal ("+5", Text ("Under"));
		Assert.Equal (5, PlayerPrefs.GetInt ("iItem0_2TapValue"));
		// Still on at 14 s and off by 15 s.
		Wait (14f);
		Assert.True (gm.FTM.bSuperFeverTimeFlg);
		Wait (1f);
		Assert.False (gm.FTM.bSuperFeverTimeFlg);
		Assert.Equal (1, gm.gSEM.iTapKeisu);
		Assert.NotNull (Find ("SuperFeverBtn"));
		NoExceptions ();
	}

	[Fact]
	public void AfterAClearTheFeverEndsBackToTheClearBonus ()
	{
		Preset ();
		PlayerPrefs.SetInt ("clearFlg", 1);
		PlayerPrefs.SetInt ("iFeverNum", 1);
		Launch ();
		Click ("FeverBtn");
		Click ("Item3");
		// With clearFlg set the fever tap gives 4, and when the fever ends iTapKeisu goes back to
		// 2, not 1.
		Assert.Equal (4, PlayerPrefs.GetInt ("iItem0_3TapValue"));
		Wait (10f);
		Assert.Equal (2, gm.gSEM.iTapKeisu);
		NoExceptions ();
	}

	[Fact]
	public void FairyComesAfterPlayTimeAndGoesAwayOrOpensTheMoviePanel ()
	{
		Preset ();
		Launch ();
		// The fairy is absent at 55 s and has come with its sound by 60 s; after No, another comes
		// within 60 s, and one left untapped is gone 10 s later without giving a super fever.
		Wait (55f);
		Assert.Null (Find ("Fairy"));
		Wait (5f);
		Assert.True (Printed ("audio SE: Fairy1"));
		Click ("Fairy");
		Assert.Null (Find ("Fairy"));
		Click ("MoviePanel/BtnNo");
		Assert.Null (Find ("MoviePanel"));
		Wait (60f);
		Assert.NotNull (Find ("Fairy"));
		Wait (10f);
		Assert.Null (Find ("Fairy"));
		Assert.Equal (0, PlayerPrefs.GetInt ("iSuperFeverNum"));
		NoExceptions ();
	}

	[Fact]
	public void NoFairyOverTheSettingsOpenedRightAfterTheTitle ()
	{
		Preset ();
		// Settings opened after a 5.3 s launch wait and kept open for 62 s, past the 60 s the
		// fairy takes in play, still show no fairy.
		Launch (fWait: 5.3f);
		Click ("BtnSettingWigdet", 62f);
		Assert.Null (Find ("Fairy"));
		NoExceptions ();
	}

	[Fact]
	public void FairysVideoGivesASuperFever ()
	{
		Preset ();
		Launch ();
		Wait (60f);
		Click ("Fairy");
		Click ("MoviePanel/BtnYes");
		Assert.True (Printed ("ad: movie reward play"));
		// Marks the printed lines so the BGM restart is looked for only after the video.
		int iPrinted = Engine.Printed.Count;
		Wait (4.5f);
		Assert.Contains ("audio BGM: BGM" + Band (), Engine.Printed.GetRange (iPrinted, Engine.Printed.Count - iPrinted));
		Assert.Equal (1, PlayerPrefs.GetInt ("iSuperFeverNum"));
		Assert.Equal ("+1", Text ("AddMsg"));
		Assert.Null (Find ("MoviePanel"));
		Assert.Equal ("1", Text ("SuperFeverBtn/Num"));
		Click ("SuperFeverBtn");
		Assert.Equal ("audio BGM: fever", LastBgm ());
		NoExceptions ();
	}

	[Fact]
	public void VideoWithDataResetPendingResetsTheRoundInstead ()
	{
		Preset (iSection: 2);
		PlayerPrefs.SetInt ("iTotalTapValue", 20);
		PlayerPrefs.SetInt ("iDataReset", 1);
		Launch ();
		Wait (60f);
		Click ("Fairy");
		// A pending data reset takes the reward's place: section and taps go to 0 and no super
		// fever is given.
		Click ("MoviePanel/BtnYes", 5f);
		Assert.Equal (0, PlayerPrefs.GetInt ("iDataReset"));
		Assert.Equal (0, PlayerPrefs.GetInt ("iNowSection"));
		Assert.Equal (0, PlayerPrefs.GetInt ("iTotalTapValue"));
		Assert.Equal (0, PlayerPrefs.GetInt ("iSuperFeverNum"));
		Assert.NotNull (Find ("Items/Item1"));
		NoExceptions ();
	}
}
