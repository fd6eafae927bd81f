/*
 * Takes a finished ending to the gallery choice and checks sharing, saving to a slot, overwriting,
 * skipping the save before a second run, and replaying a saved ending from the settings gallery,
 * through sprite names, shown text, printed lines and saved keys. ToPosting and SaveSlot1 set up
 * the state the tests start from.
 */
using UnityEngine;
using Xunit;

public class GalleryTests : GameTest
{
	// A happy ending (personality 1, accessories 3, 5, 7) played from launch up to the posting choice.
	void ToPosting ()
	{
		Preset (iSection: 7);
		PlayerPrefs.SetInt ("EndingPlay", 1);
		for (int i = 10; i <= 12; i++) {
			// 2 * i - 17 gives accessories 3, 5 and 7 for places 10 to 12.
			PlayerPrefs.SetInt ("iPartsNo" + i, 2 * i - 17);
		}
		PlayerPrefs.SetInt ("iItem0_1TapValue", 100);
		PlayerPrefs.SetInt ("iItem0_2TapValue", 50);
		PlayerPrefs.SetInt ("iItem0_3TapValue", 50);
		Launch ();
		Click ("FooterBtn", 8f);
		for (int i = 0; i < 3; i++) {
			Click ("FooterBtn");
		}
		Wait (1f);
		Click ("EDLogo", 7f);
		Click ("MusicBox");
		Click ("FooterBtn");
	}

	[Fact]
	public void SharedEndingIsSavedToASlot ()
	{
		ToPosting ();
		Click ("BtnShare", 5f);
		Assert.Contains (Engine.Printed, s => s.StartsWith ("share: "));
		Click ("EDGalleryButton");
		Assert.Equal ("这个文件\n要保存吗?", Text ("CommonText/Text"));
		Assert.NotNull (Find ("NonSaveBtn"));
		// Choosing a slot first previews the ending doll in place of the gallery; only Yes saves
		// it.
		Click ("GalleryBtn2");
		Assert.Null (Find ("GalleryBg"));
		Assert.Equal ("choker2", Sprite ("Choker"));
		Assert.Equal ("tops2_1", Sprite ("Tops"));
		Click ("EDGalleryConfirm/BtnNo");
		Assert.Null (Find ("EDGalleryConfirm"));
		Click ("GalleryBtn2");
		Click ("EDGalleryConfirm/BtnYes");
		// Thirteen comma-joined values ending with accessories 3, 5 and 7, as ToPosting set them.
		Assert.Equal ("0,2,1,2,2,2,2,2,2,2,3,5,7", PlayerPrefs.GetString ("GalleryPartsNo2"));
		Assert.Equal (1, PlayerPrefs.GetInt ("GalleryPersonality2"));
		Assert.Equal (1, PlayerPrefs.GetInt ("GalleryEndindType2"));
		Assert.Equal ("已经保存了。", Text ("FooterSerif/Text"));
		Click ("FooterBtn");
		Assert.NotNull (Find ("BtnClearResetWigdet"));
		NoExceptions ();
	}

	// Slot 1 holds a doll of personality 2, ending 3, hair 4.
	static void SaveSlot1 ()
	{
		// Thirteen values, as in a saved slot: hair 4 at index 3 and accessories 1, 2 and 3 last.
		PlayerPrefsX.SetIntArray ("GalleryPartsNo1", new int[] { 0, 3, 1, 4, 3, 3, 3, 3, 4, 3, 1, 2, 3 });
		PlayerPrefs.SetInt ("GalleryPersonality1", 2);
		PlayerPrefs.SetInt ("GalleryEndindType1", 3);
	}

	[Fact]
	public void OverwritingASlotSavesTheEndingDollNotThePreview ()
	{
		SaveSlot1 ();
		ToPosting ();
		Click ("BtnNoShare");
		Click ("EDGalleryButton");
		Click ("GalleryBtn1");
		// The preview shows the slot's hair 4; after Yes the ending doll's hair 2 is shown and
		// saved.
		Assert.Equal ("Hair4_front", Sprite ("HairFront"));
		Click ("EDGalleryConfirm/BtnYes");
		Assert.Equal ("Hair2_front", Sprite ("HairFront"));
		Assert.Equal ("0,2,1,2,2,2,2,2,2,2,3,5,7", PlayerPrefs.GetString ("GalleryPartsNo1"));
		Assert.Equal (1, PlayerPrefs.GetInt ("GalleryPersonality1"));
		Assert.Equal (1, PlayerPrefs.GetInt ("GalleryEndindType1"));
		NoExceptions ();
	}

	[Fact]
	public void NotSavedClearResetStartsASecondRun ()
	{
		ToPosting ();
		Click ("BtnNoShare");
		Assert.DoesNotContain (Engine.Printed, s => s.StartsWith ("share: "));
		Click ("EDGalleryButton");
		Click ("NonSaveBtn");
		Assert.Null (Find ("GalleryBg"));
		Click ("BtnClearResetWigdet", 8f);
		// After the reset the opening scene loads and section, parts and taps read 0.
		Assert.True (Printed ("LoadLevel: OpenningScene"));
		Assert.Equal (0, PlayerPrefs.GetInt ("GalleryEndindType1"));
		Assert.Equal (0, PlayerPrefs.GetInt ("iNowSection"));
		Assert.Equal (0, PlayerPrefs.GetInt ("iPartsNo8"));
		Assert.Equal (0, PlayerPrefs.GetInt ("iItem0_1TapValue"));
		Click ("Item1");
		// In this second run a tap is worth 2: the counter reads 48 and the first gauge is 2/40
		// full, checked to three decimals.
		Assert.Equal ("48", Text ("TotalCounter/Number"));
		Assert.Equal (2, PlayerPrefs.GetInt ("iItem0_1TapValue"));
		Assert.Equal (2 / 40.0, Find ("Guage1/Guage").GetComponent<UISprite> ().fillAmount, 3);
		NoExceptions ();
	}

	[Fact]
	public void BackFromTheGalleryTalksAgainOnTaps ()
	{
		Preset (iSection: 2);
		Launch ();
		Click ("Item1");
		Click ("BtnSettingWigdet");
		Click ("Btn/Gallery");
		Click ("BackBtn", 3f);
		// Only lines printed after the return are searched for a tap voice.
		int iPrinted = Engine.Printed.Count;
		Click ("Item2");
		Assert.Contains (Engine.Printed.GetRange (iPrinted, Engine.Printed.Count - iPrinted), s => s.StartsWith ("audio VOICE: ItemTap/"));
		NoExceptions ();
	}

	[Fact]
	public void SavedEndingReplaysFromTheSettingsGallery ()
	{
		Preset (iSection: 3);
		SaveSlot1 ();
		Launch ();
		Click ("BtnSettingWigdet");
		Click ("Btn/Gallery");
		Assert.Equal ("ED8_rogo", Sprite ("GalleryBtn1"));
		int iPrinted = Engine.Printed.Count;
		// Slot 2 is empty: a click prints nothing and leaves the gallery open.
		Click ("GalleryBtn2");
		Assert.Equal (iPrinted, Engine.Printed.Count);
		Assert.NotNull (Find ("GalleryBtn2"));
		Click ("GalleryBtn1");
		Assert.True (Printed ("audio BGM: END3"));
		Assert.Null (Find ("GalleryBg"));
		Assert.Equal ("Hair4_front", Sprite ("HairFront"));
		Assert.Equal ("是不是该谢幕了？", Text ("FooterSerif/Text"));
		Click ("FooterBtn", 8f);
		Assert.Equal ("我会在这里等你。", Text ("FooterSerif/Text"));
		for (int i = 0; i < 3; i++) {
			Click ("FooterBtn");
		}
		Assert.True (Printed ("audio VOICE: ED/ED2_3_3"));
		Assert.NotNull (Find ("GalleryBg/GalleryBtn1"));
		Assert.NotNull (Find ("ReadOverlay"));
		// A replay from the gallery does not count as a clear.
		Assert.Equal (0, PlayerPrefs.GetInt ("iClearNum"));
		Click ("BackBtn");
		Assert.False (gm.gDM.bGalleryFlg);
		Assert.Null (Find ("GalleryBg"));
		Assert.NotNull (Find ("Items/Item1"));
		Assert.NotNull (Find ("BtnSettingWigdet"));
		// Back restores the current doll's hair 2, with blinking on and eye movement off.
		Assert.Equal ("Hair2_front", Sprite ("HairFront"));
		Assert.True (gm.bMabatakiFlg);
		Assert.False (gm.bEyesMoveFlg);
		NoExceptions ();
	}
}
