/*
 * Plays quota events through the UI and checks the talk text, the part rolls and personality, the
 * parts-change panel and the fever pause, reading expected text straight from the CSV files under
 * Resources/CSV in the test output folder.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class EventTests : GameTest
{
	static string Csv (string sName, int iRow, int iCol = 0)
	{
		// The tests read column 7 for talk lines and column 0 for part names; @ becomes a line
		// break as on screen.
		return File.ReadAllLines (Path.Combine (AppContext.BaseDirectory, "Resources/CSV/Event/" + sName + ".csv")) [iRow].Split (',') [iCol].Replace ('@', '\n');
	}

	static string Name (int iPlace)
	{
		// Part numbers count from 1, so part 3 of place 6 is row 2 of Parts6.csv.
		return Csv ("Parts" + iPlace, PlayerPrefs.GetInt ("iPartsNo" + iPlace) - 1);
	}

	static string LastBgm ()
	{
		// Throws when no BGM line has been printed.
		return Engine.Printed.Last (s => s.StartsWith ("audio BGM: "));
	}

	// Taps to the quota (3 in the test table); the curtains close and the talk starts in 2.5 s.
	void Tap (int iItem, int iTimes = 3)
	{
		for (int i = 0; i < iTimes; i++) {
			Click ("Items/Item" + iItem);
		}
		Wait (2.5f);
	}

	void ReachQuota (int iSection)
	{
		// Launches at the given section and taps item 1 up to the quota.
		Preset (true, iSection);
		Launch (bTest: true);
		Tap (1);
	}

	void BackToPlay ()
	{
		// Two footer clicks leave the event; play is back once the counter reads 3 and item 5
		// shows.
		Click ("FooterBtn", 2);
		Assert.Equal ("3", Text ("TotalCounter/Number"));
		Assert.NotNull (Find ("Items/Item5"));
		NoExceptions ();
	}

	[Fact]
	public void QuotaTalksRollsThePartsAndReturnsToPlay ()
	{
		Preset (true, 3);
		Launch (bTest: true);
		string sBgm = LastBgm ();
		Tap (1);
		Assert.NotNull (Find ("CurtainRight"));
		Assert.NotNull (Find ("CurtainLeft"));
		Assert.NotNull (Find ("IllustSection4"));
		Assert.Equal (Csv ("Section4", 0, 7), Text ("FooterSerif/Text"));
		Click ("FooterBtn");
		Assert.Equal (Csv ("Section4", 1, 7), Text ("FooterSerif/Text"));
		Click ("FooterBtn", 7);
		Assert.Null (Find ("CurtainRight"));
		// Each rolled part is flagged under GetData_ followed by its place and part number.
		Assert.Equal (1, PlayerPrefs.GetInt ("GetData_6_" + PlayerPrefs.GetInt ("iPartsNo6")));
		Assert.Equal (1, PlayerPrefs.GetInt ("GetData_7_" + PlayerPrefs.GetInt ("iPartsNo7")));
		Assert.Equal (Name (6) + "\n" + Name (7), Text ("FooterSerif/Text"));
		BackToPlay ();
		Assert.Equal (sBgm, LastBgm ());
	}

	[Theory]
	[InlineData (0, 0f)]
	[InlineData (2, 5f)]
	public void SkipAtTheTalkOrTheCurtainShowsThePartsThenPlay (int iClicks, float fWait)
	{
		ReachQuota (3);
		// Zero clicks skip at the first talk line; two clicks and 5 s skip later in the event.
		for (int i = 0; i < iClicks; i++) {
			Click ("FooterBtn");
		}
		Wait (fWait);
		Click ("SkipEventBtn");
		Assert.Null (Find ("CurtainLeft"));
		Assert.Equal (Name (6) + "\n" + Name (7), Text ("FooterSerif/Text"));
		BackToPlay ();
	}

	[Theory]
	[InlineData (2, 2, 1, 1)]
	[InlineData (2, 1, 2, 1)]
	[InlineData (1, 2, 1, 2)]
	[InlineData (2, 1, 3, 3)]
	public void PersonalityFollowsTheTapTotalsTiesToOne (int iItem1, int iItem2, int iItem4, int iPersonality)
	{
		// The rows pair item 1 with personality 1, item 2 with 2 and item 4 with 3; the two rows
		// with a tie of 2 and 2 give 1.
		Preset (true, 2, 0);
		PlayerPrefs.SetInt ("iItem0_1TapValue", iItem1);
		PlayerPrefs.SetInt ("iItem1_2TapValue", iItem2);
		PlayerPrefs.SetInt ("iItem1_4TapValue", iItem4);
		Launch (bTest: true);
		Tap (3);
		Assert.Equal (iPersonality, PlayerPrefs.GetInt ("iPersonality"));
	}

	[Fact]
	public void APartOfWeightZeroNeverComes ()
	{
		Preset (true, 1);
		Launch (bTest: true);
		// Only index 8 has any weight, so part 8 must be saved.
		gm.gSEM.iParts3ArrayPer = new int[] { 0, 0, 0, 0, 0, 0, 0, 0, 1 };
		Tap (1);
		Assert.Equal (8, PlayerPrefs.GetInt ("iPartsNo3"));
		NoExceptions ();
	}

	void ToPartsChangePanel ()
	{
		ReachQuota (5);
		Click ("FooterBtn");
		Click ("FooterBtn");
	}

	[Fact]
	public void PartsChangeYesRerollsThePlaceToAnotherPart ()
	{
		ToPartsChangePanel ();
		// Nearly all weight on the hair she has (2): the re-roll must still give another.
		gm.gSEM.iParts3ArrayPer = new int[] { 0, 0, 99, 0, 0, 0, 0, 0, 1 };
		Click ("PartsChangePanel/Btn3");
		Click ("AnswerButton/BtnYes", 7);
		Assert.Equal (8, PlayerPrefs.GetInt ("iPartsNo3"));
		Assert.Equal (8, PlayerPrefs.GetInt ("iChangeParts"));
		Assert.Equal (Name (3), Text ("FooterSerif/Text"));
		BackToPlay ();
	}

	[Fact]
	public void PartsChangeNoGoesBackAndCloseChangesNothing ()
	{
		ToPartsChangePanel ();
		Click ("PartsChangePanel/Btn4");
		Click ("AnswerButton/BtnNo");
		Assert.Null (Find ("AnswerButton"));
		Click ("PartsChangePanel/BtnClose", 1);
		Assert.Null (Find ("PartsChangePanel"));
		Assert.Equal (2, PlayerPrefs.GetInt ("iPartsNo4"));
		Assert.False (PlayerPrefs.HasKey ("iChangeParts"));
		Assert.Equal ("3", Text ("TotalCounter/Number"));
		NoExceptions ();
	}

	[Fact]
	public void AnEventPausesTheFeverAndPlayResumesIt ()
	{
		Preset (true, 1);
		Launch (bTest: true);
		gm.gDM.calucFeverNum (1);
		gm.FTM.setFeverBtn ();
		Click ("FeverBtn");
		// Two taps are enough: the fever doubles each one (see FeverTests), which passes the quota
		// of 3.
		Tap (1, 2);
		Assert.False (gm.FTM.bFeverTimeMinusFlg);
		Assert.Null (Find ("FeverGuage"));
		Click ("SkipEventBtn");
		// Only lines printed after this point are searched for the fever BGM.
		int iFrom = Engine.Printed.Count;
		BackToPlay ();
		Assert.True (gm.FTM.bFeverTimeMinusFlg);
		Assert.NotNull (Find ("FeverGuage"));
		Assert.Contains ("audio BGM: fever", Engine.Printed.Skip (iFrom));
	}
}
