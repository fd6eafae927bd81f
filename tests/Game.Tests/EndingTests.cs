/*
 * Drives endings through the UI and checks saved keys, shown text, printed audio and logos against
 * the CSV resources: the last quota's accessories and the clear, the ending type chosen from
 * preset tap totals, the bare-stand ending 4, and the weighted accessory draw. Rows and Cell read
 * the CSVs, so expected text follows the data files.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class EndingTests : GameTest
{
	/// <summary>
	/// Carriage returns and trailing newlines go first, so a final blank line is not counted as a
	/// row.
	/// </summary>
	static string[] Rows (string sCsv)
	{
		return Resources.Load<TextAsset> ("CSV/" + sCsv).text.Replace ("\r", "").TrimEnd ('\n').Split ('\n');
	}

	static string Cell (string sRow, int iCol)
	{
		return sRow.Split (',') [iCol];
	}

	[Fact]
	public void LastQuotaGivesAccessoriesThenTheEndingToTheClearMessage ()
	{
		Preset (iSection: 6);
		Launch (bTest: true);
		Click ("Item1");
		Click ("Item2");
		Click ("Item3", 3);
		// One footer click per row of Section7 steps through the whole talk.
		for (int i = 0; i < Rows ("Event/Section7").Length; i++) {
			Click ("FooterBtn");
		}
		Wait (7);
		int[] iAcc = Enumerable.Range (10, 3).Select (i => PlayerPrefs.GetInt ("iPartsNo" + i)).ToArray ();
		Assert.Equal (3, iAcc.Distinct ().Count ());
		Assert.All (iAcc, i => Assert.InRange (i, 1, 12));
		Assert.All (iAcc, i => Assert.Equal (1, PlayerPrefs.GetInt ("GetData_10_" + i)));
		Assert.Equal (1, PlayerPrefs.GetInt ("EndingPlay"));
		string[] sNames = Rows ("Event/Accessory");
		// Accessory numbers index the Accessory rows directly, and the three names are shown one
		// per line.
		Assert.Equal (string.Join ("\n", iAcc.Select (i => sNames [i])), Text ("FooterSerif/Text"));
		Click ("FooterBtn");
		Assert.Equal (2, gm.iEndingType);
		Assert.Equal (1, PlayerPrefs.GetInt ("ED_1_2"));
		Assert.Equal (1, PlayerPrefs.GetInt ("clearFlg"));
		Assert.Equal (1, PlayerPrefs.GetInt ("iClearNum"));
		Assert.True (Printed ("audio BGM: END2"));
		Assert.Equal (Cell (Rows ("Event/EDDollTalk1") [0], 7), Text ("FooterSerif/Text"));
		Click ("FooterBtn", 2);
		Assert.NotNull (Find ("CurtainLeft"));
		Wait (6);
		Assert.Null (Find ("CurtainLeft"));
		string[] sED = Rows ("ED/ED1_2");
		for (int i = 0; i < sED.Length; i++) {
			if (i > 0) {
				Click ("FooterBtn");
			}
			// An @ in the CSV text is a line break on screen, and column 0 names the row's voice
			// clip under ED/.
			Assert.Equal (Cell (sED [i], 7).Replace ('@', '\n'), Text ("FooterSerif/Text"));
			Assert.True (Printed ("audio VOICE: ED/" + Cell (sED [i], 0)));
		}
		Click ("FooterBtn");
		Assert.Equal ("ED4_rogo", Sprite ("EDLogo/EDLogoImg"));
		// Program.Click reports false for the logo straight after it appears; after a one-second
		// wait the click goes through.
		Assert.False (Program.Click ("EDLogo"));
		Wait (1);
		Click ("EDLogo", 5);
		Assert.NotNull (Find ("MusicBox"));
		Assert.True (Printed ("audio BGM: END4"));
		Assert.Equal (0, PlayerPrefs.GetInt ("EndingPlay"));
		Click ("MusicBox");
		Assert.Equal ("恭喜完成。", Text ("FooterSerif/Text"));
		Assert.True (Printed ("audio VOICE: ED/clear"));
		NoExceptions ();
	}

	// Taps on items 1-5 out of the quota sum 290 (1% = 2.9 taps).
	[Theory]
	[InlineData (1, 90, 45, 45, 0, 0, 1)]
	[InlineData (1, 120, 45, 0, 0, 0, 2)]
	[InlineData (1, 130, 20, 20, 0, 0, 3)]
	[InlineData (2, 0, 90, 45, 0, 45, 1)]
	[InlineData (2, 0, 120, 45, 0, 0, 2)]
	[InlineData (2, 0, 130, 20, 0, 20, 3)]
	[InlineData (3, 0, 45, 0, 90, 45, 1)]
	[InlineData (3, 0, 0, 0, 120, 45, 2)]
	[InlineData (3, 0, 20, 0, 130, 20, 3)]
	[InlineData (2, 0, 20, 0, 0, 100, 2)]
	public void EndingTypeFollowsTheShareOfTaps (int iPersonality, int i1, int i2, int i3, int i4, int i5, int iType)
	{
		// In the first row, personality 1 with 90, 45 and 45 taps on items 1 to 3 makes 180 of 290
		// taps, about 62%, and expects type 1.
		PresetEnding (iPersonality, i1, i2, i3, i4, i5);
		Launch ();
		Assert.Equal (iType, gm.iEndingType);
		Assert.Equal (1, PlayerPrefs.GetInt ("ED_" + iPersonality + "_" + iType));
	}

	[Fact]
	public void SuperBadEndingHasTheBareStandAndItsOwnTexts ()
	{
		// Taps of 0, 20, 100, 20 and 120 under personality 3 give type 4, saved as ED_4 with no
		// personality in the key.
		PresetEnding (3, 0, 20, 100, 20, 120);
		Launch ();
		Assert.Equal (4, gm.iEndingType);
		Assert.Equal (1, PlayerPrefs.GetInt ("ED_4"));
		Click ("FooterBtn", 4);
		Assert.NotNull (Find ("CharaStand"));
		Assert.Null (Find ("CharaStandSkin"));
		Assert.Null (Find ("AccessoryParts"));
		string[] sED = Rows ("ED/ED_4");
		Assert.Equal (Cell (sED [0], 7), Text ("FooterSerif/Text"));
		for (int i = 0; i < sED.Length; i++) {
			Click ("FooterBtn");
		}
		Assert.Equal ("ED10_rogo", Sprite ("EDLogo/EDLogoImg"));
		NoExceptions ();
	}

	[Fact]
	public void AnAccessoryDrawnIsNotDrawnAgain ()
	{
		Preset (iSection: 6);
		Launch (bTest: true);
		// Entry 5 gets nearly all the weight and the total grows with it, so 5 is all but sure to
		// be drawn; three distinct values show it is not drawn twice.
		gm.gSEM.iAccessoryArrayPer [5] = 10000;
		gm.gSEM.iAccessoryPerTotal += 9990;
		Click ("Item1");
		Click ("Item2");
		Click ("Item3", 3);
		int[] iAcc = Enumerable.Range (10, 3).Select (i => PlayerPrefs.GetInt ("iPartsNo" + i)).ToArray ();
		Assert.Contains (5, iAcc);
		Assert.Equal (3, iAcc.Distinct ().Count ());
	}

	/// <summary>
	/// Presets section 7 with EndingPlay set, accessories 1, 4 and 7 (3 * i + 1 for places 10 to
	/// 12) and the five tap totals; iTaps needs at least five values or the loop throws.
	/// </summary>
	void PresetEnding (int iPersonality, params int[] iTaps)
	{
		Preset (iSection: 7, iPersonality: iPersonality);
		PlayerPrefs.SetInt ("EndingPlay", 1);
		for (int i = 0; i < 3; i++) {
			PlayerPrefs.SetInt ("iPartsNo" + (10 + i), 3 * i + 1);
		}
		for (int i = 0; i < 5; i++) {
			PlayerPrefs.SetInt ("iItem1_" + (i + 1) + "TapValue", iTaps [i]);
		}
	}
}
