/*
 * Each test presets PlayerPrefs, launches MainScene, runs frames, and then checks printed lines,
 * the objects that exist, label and sprite values and the saved keys. Together they cover how the
 * game starts: the opening scene on the first launch, the title logo and its voice, restoring
 * saved progress, the debug reset button, the test flag's small quotas and figures, and the three
 * ways a restart late in the game resolves: replaying the ending, starting a new round, or going
 * on to the ending.
 */
using System;
using UnityEngine;
using Xunit;

public class LaunchTests : GameTest
{
	[Fact]
	public void FirstLaunchGoesToTheOpeningThenTheTitleAndTheDoll ()
	{
		Launch ();
		// With no Preset the opening flag is unset, so the first launch loads the opening scene
		// and saves the flag as 1 before MainScene comes up.
		Assert.True (Printed ("LoadLevel: OpenningScene"));
		Assert.Equal (1, PlayerPrefs.GetInt ("iOPShowFlg"));
		Assert.True (Printed ("audio VOICE: System/Title"));
		Assert.NotNull (Find ("CharaStand"));
		Assert.NotNull (Find ("Items/Item5"));
		// Section 0 starts with 0 taps against a quota of 50, so the counter shows the full 50
		// still to go.
		Assert.Equal ("50", Text ("TotalCounter/Number"));
		NoExceptions ();
	}

	[Fact]
	public void SavedProgressComesBack ()
	{
		Preset (iSection: 2);
		PlayerPrefs.SetInt ("iTotalTapValue", 5);
		PlayerPrefs.SetInt ("iItem2_1TapValue", 15);
		PlayerPrefs.SetInt ("iItem2_3TapValue", 45);
		Launch ();
		Assert.Equal ("Hair2_front", Sprite ("HairFront"));
		Assert.Equal ("face_eye2", Sprite ("FaceGroup/Eyes"));
		// Section 2's quota is 30, so 30 minus the 5 saved taps leaves 25; item 1's gauge then
		// fills 15 of 30, which is 0.5.
		Assert.Equal ("25", Text ("TotalCounter/Number"));
		Assert.Equal (0.5f, Find ("Guage1/Guage").GetComponent<UISprite> ().fillAmount, 3);
		// A saved 45 on item 3, whose gauge holds 40, is brought back to 39, one short of full.
		Assert.Equal (39, PlayerPrefs.GetInt ("iItem2_3TapValue"));
		Assert.Equal (39f / 40f, Find ("Guage3/Guage").GetComponent<UISprite> ().fillAmount, 3);
		Assert.Null (Find ("TutorialPanel"));
		Assert.NotNull (Find ("Camera"));
		NoExceptions ();
	}

	[Fact]
	public void TitleShowsTheLogoSpeaksAtOneSecondAndGoes ()
	{
		Preset ();
		// At 0.5 s the logo is up but the title voice, due at 1 s, has not played; 4 more seconds
		// remove both the logo and the full-screen collider.
		Launch (fWait: 0.5f);
		Assert.NotNull (Find ("Logo"));
		Assert.False (Printed ("audio VOICE: System/Title"));
		Wait (1f);
		Assert.True (Printed ("audio VOICE: System/Title"));
		Wait (4f);
		Assert.Null (Find ("Logo"));
		Assert.Null (Find ("dummyColliderFull"));
		NoExceptions ();
	}

	[Fact]
	public void DebugResetWipesTheSaveAndReloads ()
	{
		Preset (iSection: 2);
		PlayerPrefs.SetInt ("iClearNum", 3);
		PlayerPrefs.SetInt ("GalleryEndindType1", 2);
		PlayerPrefs.SetInt ("ED_4", 1);
		Launch (bDebug: true);
		Click ("BtnResetWigdet");
		Assert.True (Printed ("LoadLevel: OpenningScene"));
		Assert.Equal (0, PlayerPrefs.GetInt ("iNowSection"));
		Assert.Equal (0, PlayerPrefs.GetInt ("iClearNum"));
		Assert.Equal (0, PlayerPrefs.GetInt ("GalleryEndindType1"));
		Assert.Equal (0, PlayerPrefs.GetInt ("ED_4"));
		Assert.Equal (0, PlayerPrefs.GetInt ("iTutorialEndFlg"));
		// The reset set the tutorial flag back to 0, so the reloaded game shows the tutorial panel
		// again.
		Wait (7f);
		Assert.NotNull (Find ("TutorialPanel"));
		NoExceptions ();
	}

	[Fact]
	public void DebugResetAfterTheAccessoryDrawWipesEveryAccessory ()
	{
		Preset (iSection: 6);
		for (int i = 1; i <= 12; i++) {
			PlayerPrefs.SetInt ("GetData_10_" + i, 1);
		}
		// With bTest the quota is 3 taps, so the third click reaches it, and its 3-second wait
		// lets the draw that follows run before the reset.
		Launch (bDebug: true, bTest: true);
		Click ("Item1");
		Click ("Item2");
		Click ("Item3", 3f);
		Click ("BtnResetWigdet");
		for (int i = 1; i <= 12; i++) {
			Assert.Equal (0, PlayerPrefs.GetInt ("GetData_10_" + i));
		}
		NoExceptions ();
	}

	[Fact]
	public void NoResetButtonWithoutDebug ()
	{
		Preset ();
		Launch ();
		Assert.Null (Find ("BtnResetWigdet"));
		NoExceptions ();
	}

	[Fact]
	public void TestFlagUsesTheTestQuotas ()
	{
		Preset (iSection: 1);
		Launch (bTest: true);
		// bTest makes section 1's counter start at 3 instead of 30.
		Assert.Equal ("3", Text ("TotalCounter/Number"));
		NoExceptions ();
	}

	/// <summary>
	/// Puts the save in the middle of an ending at section 7, with parts 10 to 12 set to 1 to 3 and
	/// section 0 item taps of 90, 45 and 45.
	/// </summary>
	void PresetEnding ()
	{
		Preset (iSection: 7);
		PlayerPrefs.SetInt ("EndingPlay", 1);
		for (int i = 10; i <= 12; i++) {
			PlayerPrefs.SetInt ("iPartsNo" + i, i - 9);
		}
		PlayerPrefs.SetInt ("iItem0_1TapValue", 90);
		PlayerPrefs.SetInt ("iItem0_2TapValue", 45);
		PlayerPrefs.SetInt ("iItem0_3TapValue", 45);
	}

	[Fact]
	public void RestartDuringTheEndingReplaysIt ()
	{
		PresetEnding ();
		Launch ();
		Assert.True (Printed ("audio BGM: END1"));
		Assert.Equal ("我现在能自己站起来了。", Text ("FooterSerif/Text"));
		Assert.True (Printed ("audio VOICE: ItemTap/EDDollTalk1"));
		Assert.Equal (1, PlayerPrefs.GetInt ("ED_1_1"));
		Assert.Equal (1, PlayerPrefs.GetInt ("clearFlg"));
		Assert.Null (Find ("BtnSettingWigdet"));
		NoExceptions ();
	}

	[Fact]
	public void RestartAfterTheMusicBoxStartsTheNextRound ()
	{
		Preset (iSection: 7);
		// resetFlg together with clearFlg makes the next launch wipe the round back to section 0
		// and clear resetFlg.
		PlayerPrefs.SetInt ("resetFlg", 1);
		PlayerPrefs.SetInt ("clearFlg", 1);
		Launch ();
		Assert.True (Printed ("LoadLevel: OpenningScene"));
		Assert.Equal (0, PlayerPrefs.GetInt ("iNowSection"));
		Assert.Equal (0, PlayerPrefs.GetInt ("resetFlg"));
		Assert.NotNull (Find ("Items/Item1"));
		Assert.Equal ("50", Text ("TotalCounter/Number"));
		NoExceptions ();
	}

	[Fact]
	public void RestartAfterTheLastQuotaGoesToTheEnding ()
	{
		Preset (iSection: 6);
		// Three test-mode clicks reach section 6's quota and save the state that the next launch
		// reads as the way into the ending.
		Launch (bTest: true);
		Click ("Item1");
		Click ("Item2");
		Click ("Item3");
		// Closed without a save of its own.
		Engine.Reset (sDataPath);
		Launch (bTest: true);
		Assert.Contains (Engine.Printed, s => s.StartsWith ("audio BGM: END"));
		NoExceptions ();
	}

	[Fact]
	public void LeavingTheSceneSetsTheTitleToShow ()
	{
		PresetEnding ();
		Launch ();
		// The flag is cleared first, so only the game itself can set it back before the load.
		PlayerPrefs.SetInt ("iTitleShowFlg", 0);
		int iFlg = -1;
		Action<string> aLoad = Engine.LevelLoader;
		// The wrapper reads iTitleShowFlg when the load is requested, before passing it on, so the
		// check sees the value set while leaving the scene.
		Engine.LevelLoader = s => { iFlg = PlayerPrefs.GetInt ("iTitleShowFlg"); aLoad (s); };
		Application.LoadLevel ("MainScene");
		Wait (0.5f);
		Assert.Equal (1, iFlg);
		Assert.NotNull (Find ("Logo"));
		NoExceptions ();
	}

	[Fact]
	public void TestFlagShowsTheEndingFiguresUntilTapped ()
	{
		PresetEnding ();
		Launch (bTest: true);
		Assert.StartsWith ("性格 : 1", Text ("Text/Bg"));
		Click ("Text/Bg");
		Assert.Null (Find ("Text/Bg"));
		NoExceptions ();
	}
}
