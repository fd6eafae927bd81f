/*
 * Opens the settings panel in a launched game and checks each control: sound and gyro toggles that
 * stay set on reopening, buttons that open an external page or a web view and grant fever items,
 * the collection room with its rates and wrapping pages, and the reset of the current round. Open
 * presets a finished tutorial at a chosen section, launches, and presses the settings button, so
 * most tests start with the panel already up.
 */
using System;
using UnityEngine;
using Xunit;

public class SettingsTests : GameTest
{
	void Open (int iSection = 0)
	{
		Preset (true, iSection);
		Launch ();
		Click ("BtnSettingWigdet");
	}

	[Fact]
	public void OpensAndCloses ()
	{
		Open ();
		Assert.NotNull (Find ("SettingPanel"));
		// While the panel is open the items and the doll leave the scene; closing brings them
		// back, and taps work again.
		Assert.Null (Find ("Items"));
		Assert.Null (Find ("CharaStand"));
		Click ("BtnClose");
		Assert.Null (Find ("SettingPanel"));
		Click ("Item1");
		Assert.True (Printed ("audio SE: tap"));
		NoExceptions ();
	}

	[Fact]
	public void NotDuringTheTutorial ()
	{
		// With the tutorial unfinished the settings button does nothing.
		Preset (false);
		Launch ();
		Click ("BtnSettingWigdet");
		Assert.Null (Find ("SettingPanel"));
		NoExceptions ();
	}

	[Fact]
	public void LockedButtonsDoNothing ()
	{
		Preset ();
		Launch ();
		// MsButtonFlg is a static switch; set false after launch, it keeps the settings button
		// from opening the panel.
		BtnActController.MsButtonFlg = false;
		Click ("BtnSettingWigdet");
		Assert.Null (Find ("SettingPanel"));
		NoExceptions ();
	}

	[Fact]
	public void SoundOffIsSilentUntilOn ()
	{
		Open ();
		Click ("MngFrameSound/Sound");
		Assert.Equal ("button_off", Sprite ("MngFrameSound/Sound"));
		Assert.False (gm.gDM.bSoundFlg);
		Click ("BtnClose");
		// Printed is cleared so the next check sees only what the tap and the reopening print;
		// with sound off, none of it is audio.
		Engine.Printed.Clear ();
		Click ("Item1");
		Click ("BtnSettingWigdet");
		Assert.DoesNotContain (Engine.Printed, s => s.StartsWith ("audio"));
		Assert.Equal ("button_off", Sprite ("MngFrameSound/Sound"));
		Click ("MngFrameSound/Sound");
		Assert.Equal ("button_on", Sprite ("MngFrameSound/Sound"));
		// Turning sound back on restarts the BGM for the current hour band.
		Assert.True (Printed ("audio BGM: BGM" + Band ()));
		NoExceptions ();
	}

	[Fact]
	public void GyroOffAndOn ()
	{
		Open ();
		// The gyro component sits on the background for the current hour band.
		GyroControl gc = Find ("Bg" + Band ()).GetComponent<GyroControl> ();
		Click ("MngFrameSound/Gyro");
		Assert.False (gc.enabled);
		Click ("BtnClose");
		Click ("BtnSettingWigdet");
		Assert.Equal ("button_off", Sprite ("MngFrameSound/Gyro"));
		Click ("MngFrameSound/Gyro");
		Assert.Equal ("button_on", Sprite ("MngFrameSound/Gyro"));
		Assert.True (gc.enabled);
		NoExceptions ();
	}

	[Fact]
	public void ReviewGivesOneSuperFeverOnce ()
	{
		Open ();
		Click ("Btn/Review");
		Assert.True (Printed ("OpenURL: https://example.com/review"));
		Assert.Equal (1, PlayerPrefs.GetInt ("iSuperFeverNum"));
		Assert.Equal (1, PlayerPrefs.GetInt ("iReviewFlg"));
		Click ("BtnClose");
		Assert.Equal ("1", Text ("SuperFeverBtn/Num"));
		Click ("BtnSettingWigdet");
		Assert.False (Find ("Btn/Review").GetComponent<BoxCollider> ().enabled);
		NoExceptions ();
	}

	[Fact]
	public void TweetGivesOneFeverPerSpan ()
	{
		Preset ();
		Launch ();
		GameObject goNotice = Find ("Camera").transform.FindChild ("Notice").gameObject;
		Click ("BtnSettingWigdet");
		Click ("Btn/Twitter");
		Assert.True (Printed ("OpenURL: https://example.com/twitter"));
		Assert.Equal (1, PlayerPrefs.GetInt ("iFeverNum"));
		// The saved tweet time holds year, month, day, hour, minute and second as strings, so
		// index 2 is the day.
		Assert.Equal (DateTime.Now.Day.ToString (), PlayerPrefsX.GetStringArray ("sTweetTimeArray") [2]);
		Click ("BtnClose");
		Assert.False (goNotice.activeSelf);
		Click ("BtnSettingWigdet");
		// Within the span the button frame is dimmed to alpha 0.16, and another press neither
		// opens the page again nor adds a fever.
		Assert.Equal (0.16f, Find ("Btn/Twitter/MngFrame").GetComponent<UISprite> ().alpha);
		Click ("Btn/Twitter");
		Assert.Equal (1, PlayerPrefs.GetInt ("iFeverNum"));
		Assert.Single (Engine.Printed, "OpenURL: https://example.com/twitter");
		NoExceptions ();
	}

	[Theory]
	[InlineData (25, 1)]
	[InlineData (23, 0)]
	public void SavedTweetCountsAfterTheSpan (int iHoursAgo, int iFever)
	{
		// A tweet 25 hours ago is past the span and grants a fever; one 23 hours ago is not, so no
		// fever is given.
		DateTime dt = DateTime.Now.AddHours (-iHoursAgo);
		PlayerPrefsX.SetStringArray ("sTweetTimeArray", new string[] { "" + dt.Year, "" + dt.Month, "" + dt.Day, "" + dt.Hour, "" + dt.Minute, "" + dt.Second });
		Open ();
		Click ("Btn/Twitter");
		Assert.Equal (iFever, PlayerPrefs.GetInt ("iFeverNum"));
		NoExceptions ();
	}

	[Fact]
	public void WebPageOpensAndCloses ()
	{
		Open ();
		Click ("Btn/WebView");
		Assert.Contains (Engine.Printed, s => s.StartsWith ("webview: show " + gm.webViewURL + " "));
		Assert.Null (Find ("SettingPanel"));
		Click ("WebViewClose");
		Assert.True (Printed ("webview: hide"));
		Assert.NotNull (Find ("Items"));
		NoExceptions ();
	}

	[Fact]
	public void CollectionRoomShowsRatesAndWrapsPages ()
	{
		PlayerPrefs.SetInt ("iClearNum", 3);
		foreach (string s in new string[] { "1_1", "1_6", "3_8", "9_5", "10_1", "10_12", "2_1", "1_7" }) {
			PlayerPrefs.SetInt ("GetData_" + s, 1);
		}
		foreach (string s in new string[] { "1_2", "3_3", "4" }) {
			PlayerPrefs.SetInt ("ED_" + s, 1);
		}
		Open ();
		Click ("Btn/CompRoom");
		// The record shows the clear count as 3回, the held GetData items as 12% and the three
		// saved ED_ flags as 30%.
		Assert.Equal ("3回", Text ("Record/ClearNum/Num"));
		Assert.Equal ("12%", Text ("Record/ClothNum/Num"));
		Assert.Equal ("30%", Text ("Record/EdPer/Num"));
		// Back from the record goes to the last page, Page6, where ending 2 is still hidden and
		// endings 4 and 10 are shown.
		Click ("Btn/Back");
		Func<int, string> Ending = i => Find ("Page6/PartsLeft/Parts11_" + i)?.GetComponent<UILabel> ().text;
		Assert.Equal ("???????", Ending (2));
		Assert.NotEqual ("???????", Ending (4));
		Assert.NotEqual ("???????", Ending (10));
		// Pages wrap around: Next from Page6 gives Page1, and two Backs from Page1 give Page6 and
		// then Page5.
		Click ("Btn/Next");
		Assert.NotNull (Find ("Page1"));
		Click ("Btn/Back");
		Click ("Btn/Back");
		Assert.NotNull (Find ("Page5"));
		Click ("Btn/Close");
		Assert.Null (Find ("CompRoom"));
		Assert.NotNull (Find ("Items"));
		NoExceptions ();
	}

	[Fact]
	public void ResetConfirmsThenResetsTheRound ()
	{
		PlayerPrefs.SetInt ("iItem2_1TapValue", 5);
		PlayerPrefs.SetInt ("iTotalTapValue", 5);
		PlayerPrefs.SetInt ("iClearNum", 1);
		PlayerPrefs.SetInt ("GalleryPersonality1", 2);
		Open (2);
		Click ("Btn/Reset");
		Assert.Null (Find ("SettingPanel"));
		// No leaves the round as it was: 30 minus the 5 saved taps still shows 25.
		Click ("ResetPanel/BtnNo");
		Assert.Equal ("25", Text ("TotalCounter/Number"));
		Click ("BtnSettingWigdet");
		Click ("Btn/Reset");
		// Yes shows an interstitial ad and wipes the round; the GetInt default of 9 proves each
		// key now holds 0 rather than being absent, while the clear count and the gallery survive.
		Click ("ResetPanel/BtnYes", 4f);
		Assert.True (Printed ("ad: interstitial show 9999"));
		Assert.Equal (0, PlayerPrefs.GetInt ("iNowSection", 9));
		Assert.Equal (0, PlayerPrefs.GetInt ("iItem2_1TapValue", 9));
		Assert.Equal (0, PlayerPrefs.GetInt ("iPartsNo3", 9));
		Assert.Equal ("50", Text ("TotalCounter/Number"));
		Assert.Equal (1, PlayerPrefs.GetInt ("iClearNum"));
		Assert.Equal (2, PlayerPrefs.GetInt ("GalleryPersonality1"));
		NoExceptions ();
	}
}
