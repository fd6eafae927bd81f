/*
 * Taps items and the doll the way a player would, then checks the per-item and total tap counts
 * saved as iItem{section}_{item}TapValue and iTotalTapValue, the counter label, the item gauges,
 * the tutorial steps, the sounds and the idle eye movement. The counter shows the section's quota
 * minus the saved total.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class PlayTests : GameTest
{
	/// <summary>
	/// Each click gets 0.1 s of frames, so every tap is handled before the next one.
	/// </summary>
	void Tap (string sName, int iTimes)
	{
		for (int i = 0; i < iTimes; i++) {
			Click (sName, 0.1f);
		}
	}

	[Fact]
	public void EveryTenTapsAdvanceTheTutorialUntilFortyEndIt ()
	{
		Preset (bTutorialDone: false);
		Launch ();
		Assert.Null (Find ("Camera"));
		// Taps on any item add to one total: 9 leave the first step, the 10th moves to Tutorial2,
		// each further 10 moves one step, and 40 ends the tutorial with 10 of the 50-tap quota
		// left.
		Tap ("Item1", 9);
		Assert.NotEqual ("Tutorial2", Sprite ("TutorialPanel"));
		Tap ("Item2", 1);
		Assert.Equal ("Tutorial2", Sprite ("TutorialPanel"));
		Assert.Null (Find ("Cursor"));
		Tap ("Item3", 10);
		Assert.Equal ("Tutorial3", Sprite ("TutorialPanel"));
		Assert.NotNull (Find ("Cursor"));
		Tap ("Item4", 10);
		Assert.Equal ("Tutorial4", Sprite ("TutorialPanel"));
		Assert.NotNull (Find ("CursorSetting"));
		Assert.Null (Find ("Cursor"));
		Tap ("Item5", 10);
		Assert.Equal (1, PlayerPrefs.GetInt ("iTutorialEndFlg"));
		Assert.Null (Find ("TutorialPanel"));
		Assert.Null (Find ("CursorSetting"));
		Assert.NotNull (Find ("Camera"));
		Assert.Equal ("10", Text ("TotalCounter/Number"));
		NoExceptions ();
	}

	[Fact]
	public void TapAddsToTheItemAndSpeaksAfterSectionZero ()
	{
		Preset (iSection: 1);
		Launch ();
		Click ("Item2");
		Assert.Equal (1, PlayerPrefs.GetInt ("iItem1_2TapValue"));
		Assert.Equal (1, PlayerPrefs.GetInt ("iTotalTapValue"));
		// Section 1's quota is 30, so one tap leaves 29, and item 2's gauge fills 1/30.
		Assert.Equal ("29", Text ("TotalCounter/Number"));
		Assert.Equal (1f / 30f, Find ("Guage2/Guage").GetComponent<UISprite> ().fillAmount, 3);
		Assert.Equal ("+1", Text ("UIPanel/Under"));
		Assert.True (Printed ("audio SE: tap"));
		Assert.Contains (Engine.Printed, s => s.StartsWith ("audio VOICE: ItemTap/ItemTap"));
		Assert.False (string.IsNullOrEmpty (Text ("TalkingFrame/Text")));
		NoExceptions ();
	}

	[Fact]
	public void NoItemTapLineInSectionZero ()
	{
		Preset ();
		Launch ();
		Click ("Item1");
		Assert.Equal (1, PlayerPrefs.GetInt ("iItem0_1TapValue"));
		Assert.DoesNotContain (Engine.Printed, s => s.StartsWith ("audio VOICE: ItemTap/"));
		Assert.Null (Find ("TalkingFrame"));
		NoExceptions ();
	}

	[Fact]
	public void TappingTheDollTapsARandomItem ()
	{
		Preset (iSection: 1);
		Launch ();
		// A tap on the doll plays its own sound instead of the item sound and adds one to exactly
		// one of the five item counters, chosen at random.
		Click ("CharaStandSkin");
		Assert.True (Printed ("audio SE: tapGirl"));
		Assert.False (Printed ("audio SE: tap"));
		Assert.Equal (1, PlayerPrefs.GetInt ("iTotalTapValue"));
		Assert.Equal (1, Enumerable.Range (1, 5).Sum (i => PlayerPrefs.GetInt ("iItem1_" + i + "TapValue")));
		Assert.Equal ("29", Text ("TotalCounter/Number"));
		// The wait lets further frames run after the doll tap before exceptions are checked.
		Wait (2f);
		NoExceptions ();
	}

	[Fact]
	public void IdleEyesMove ()
	{
		Preset ();
		// After 3.5 s the eyes still rest at the origin; the loop allows up to 2 more seconds, in
		// 0.1 s steps, for an idle move to start.
		Launch (fWait: 3.5f);
		Transform tEyes = Find ("FaceGroup/Eyes").transform;
		Assert.Equal (Vector3.zero, tEyes.localPosition);
		bool bMoved = false;
		for (int i = 0; i < 20 && !bMoved; i++) {
			Wait (0.1f);
			bMoved = tEyes.localPosition != Vector3.zero;
		}
		Assert.True (bMoved);
		NoExceptions ();
	}

	[Fact]
	public void IdleEyesMoveAgainAfterATapDuringAMove ()
	{
		Preset ();
		Launch (fWait: 3.5f);
		Transform tEyes = Find ("FaceGroup/Eyes").transform;
		while (tEyes.localPosition == Vector3.zero) {
			Wait (0.1f);
		}
		// A tap during a move must not leave the eyes stuck: they are still off-centre a second
		// later and return to the origin within 10 s.
		Click ("Item1", 1f);
		Assert.NotEqual (Vector3.zero, tEyes.localPosition);
		for (int i = 0; i < 100 && tEyes.localPosition != Vector3.zero; i++) {
			Wait (0.1f);
		}
		Assert.Equal (Vector3.zero, tEyes.localPosition);
		NoExceptions ();
	}

	[Fact]
	public void TutorialGoesOnFromTheSavedTaps ()
	{
		Preset (bTutorialDone: false);
		PlayerPrefs.SetInt ("iTotalTapValue", 25);
		Launch ();
		// 25 saved taps fall in the 20 to 29 band, so the tutorial resumes at step 3; 15 more taps
		// reach 40 and end it, with the game still in section 0.
		Assert.Equal ("Tutorial3", Sprite ("TutorialPanel"));
		Assert.NotNull (Find ("Cursor"));
		Tap ("Item3", 15);
		Assert.Equal (1, PlayerPrefs.GetInt ("iTutorialEndFlg"));
		Assert.Equal (0, PlayerPrefs.GetInt ("iNowSection"));
		NoExceptions ();
	}

	[Fact]
	public void ReachingTheQuotaStartsTheEvent ()
	{
		Preset (iSection: 1);
		PlayerPrefs.SetInt ("iTotalTapValue", 28);
		Launch ();
		// The 29th tap of section 1's 30 does not advance; the 30th, given 1 s, moves to section
		// 2, zeroes the total and starts BGM4.
		Click ("Item1");
		Assert.Equal (1, PlayerPrefs.GetInt ("iNowSection"));
		Assert.False (Printed ("audio BGM: BGM4"));
		Click ("Item1", 1f);
		Assert.Equal (2, PlayerPrefs.GetInt ("iNowSection"));
		Assert.Equal (0, PlayerPrefs.GetInt ("iTotalTapValue"));
		Assert.True (Printed ("audio BGM: BGM4"));
		NoExceptions ();
	}
}
