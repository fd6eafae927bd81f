using UnityEngine;

/// <summary>
/// The gallery list on Prefabs/GalleryScene/GalleryBg. gDM.bGalleryFlg is set while it exists.
/// During the ending's save prompt a slot asks to save the doll there; otherwise a saved slot
/// replays its ending, and endingFinish shows the list again afterwards.
/// </summary>
public class GalleryScene : MonoBehaviour
{
	[System.NonSerialized] public GameObject goBackBtn = null;

	GameManager gm;
	GameDataMng gDM;

	void Awake ()
	{
		GameObject goGameManager = GameObject.Find ("GameManager");
		gm = goGameManager.GetComponent<GameManager> ();
		gDM = goGameManager.GetComponent<GameDataMng> ();
		// Set before callGallery's closeSettingPanel, so that play is not restored under the list.
		gDM.bGalleryFlg = true;

		goBackBtn = transform.FindChild ("BackBtn").gameObject;
		// During the save prompt NonSaveBtn is the way out.
		goBackBtn.SetActive (!gm.bEDProductionFlg);

		for (int i = 1; i <= gDM.iGalleryNum; i++) {
			int iEDType = PlayerPrefs.GetInt ("GalleryEndindType" + i, 0);
			if (iEDType > 0) {
				// A saved slot shows its ending's logo (numbered as in endingFinish).
				UISprite uisBtn = transform.FindChild ("GalleryBtn" + i).gameObject.GetComponent<UISprite> ();
				if (iEDType == 4) {
					uisBtn.spriteName = "ED10_rogo";
				} else {
					uisBtn.spriteName = "ED" + (PlayerPrefs.GetInt ("GalleryPersonality" + i) + 3 * (iEDType - 1)) + "_rogo";
				}
			}
		}
	}

	void Start ()
	{
		// From the settings there is no text yet; endingFinish shows it again after a replay.
		if (!gm.goCommonText) {
			gm.callCommonText ("请选择@要播放的文件");
		}
	}

	void selectGallery (int iGalleryNo)
	{
		if (gm.bEDProductionFlg) {
			gm.SendMessage ("saveConfirmGallery", iGalleryNo);
			return;
		}
		if (PlayerPrefs.GetInt ("GalleryEndindType" + iGalleryNo, 0) == 0) {
			return;
		}

		gDM.iPartsNo = PlayerPrefsX.GetIntArray ("GalleryPartsNo" + iGalleryNo);
		gDM.iPersonality = PlayerPrefs.GetInt ("GalleryPersonality" + iGalleryNo);
		gm.iEndingType = PlayerPrefs.GetInt ("GalleryEndindType" + iGalleryNo);

		Destroy (gm.goCharaStand);
		gm.goCharaStand = null;
		Destroy (gm.goAccessory1);
		gm.goAccessory1 = null;
		Destroy (gm.goAccessory2);
		gm.goAccessory2 = null;
		Destroy (gm.goAccessory3);
		gm.goAccessory3 = null;
		gm.callMainChara ();
		for (int i = 1; i <= gm.gSEM.iTotalPartsKind; i++) {
			gm.callParts (i);
		}

		// endingFinish shows these again.
		for (int i = 1; i <= gDM.iGalleryNum; i++) {
			transform.FindChild ("GalleryBtn" + i).gameObject.SetActive (false);
		}
		goBackBtn.SetActive (false);
		gm.goOverlay.SetActive (false);
		gm.goCommonText.SetActive (false);
		gameObject.SetActive (false);

		gm.endingPlay ();
	}

	void OnDestroy ()
	{
		gDM.bGalleryFlg = false;
	}
}
