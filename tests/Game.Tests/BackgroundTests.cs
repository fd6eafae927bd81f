/*
 * Checks the background sprite and BGM picked at launch, through engine objects, printed audio
 * lines and the saved sBgName key: a fresh start, a saved name equal to the new one, and a
 * different saved one that is kept at depth 2, fades and is removed.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class BackgroundTests : GameTest
{
	/// <summary>
	/// Counts objects named Bg plus one character, such as Bg2.
	/// </summary>
	static int Backgrounds ()
	{
		return Engine.Objects ().Count (go => go.name.Length == 3 && go.name.StartsWith ("Bg"));
	}

	[Fact]
	public void BackgroundAndBgmFollowTheHour ()
	{
		Preset ();
		Launch ();
		Assert.NotNull (Find ("UIPanel/Bg" + Band ()));
		Assert.Equal (1, Backgrounds ());
		Assert.True (Printed ("audio BGM: BGM" + Band ()));
		Assert.Equal ("Bg" + Band (), PlayerPrefs.GetString ("sBgName"));
		NoExceptions ();
	}

	[Fact]
	public void SameSavedBackgroundIsNotFaded ()
	{
		Preset ();
		PlayerPrefs.SetString ("sBgName", "Bg" + Band ());
		Launch (fWait: 1);
		Assert.Equal (1, Backgrounds ());
		Assert.False (Find ("Bg" + Band ()).GetComponent<TweenAlpha> ().enabled);
		NoExceptions ();
	}

	[Fact]
	public void OldBackgroundFadesOutUnderTheNew ()
	{
		// Differs from the current name whenever Band gives 1 to 3: 1 gives Bg2, 2 gives Bg3, 3
		// gives Bg1.
		string sOld = "Bg" + (Band () % 3 + 1);
		Preset ();
		PlayerPrefs.SetString ("sBgName", sOld);
		Launch (fWait: 1);
		GameObject goOld = Find (sOld);
		Assert.NotNull (Find ("Bg" + Band ()));
		Assert.Equal (2, goOld.GetComponent<UISprite> ().depth);
		Assert.True (goOld.GetComponent<TweenAlpha> ().enabled);
		float fAlpha = goOld.GetComponent<UISprite> ().alpha;
		Assert.True (fAlpha < 1f);
		Wait (5);
		Assert.True (goOld.GetComponent<UISprite> ().alpha < fAlpha);
		// Still there 14 s after the launch wait and gone a second later.
		Wait (9);
		Assert.NotNull (Find (sOld));
		Wait (1);
		Assert.Null (Find (sOld));
		Assert.Equal (1, Backgrounds ());
		Assert.Equal ("Bg" + Band (), PlayerPrefs.GetString ("sBgName"));
		Assert.True (Printed ("audio BGM: BGM" + Band ()));
		NoExceptions ();
	}
}
