/*
 * Runs the main play screen as one Unity component that builds a character, a row of tappable
 * items and their gauges, then moves the player through numbered sections until an ending. Awake
 * fetches the sibling managers and sizes the item arrays, and Start builds the title, the
 * character, the items and the background. After that, the flow comes from button callbacks, the
 * tap coroutines and the blink timer in Update. Every tap adds gSEM.iTapKeisu to a per-section,
 * per-item counter saved in PlayerPrefs. When a section's quota is used up, breakEffect advances
 * gDM.iNowSection, rolls new parts and starts an event, and finishProduction returns to tapping.
 * After the last section the shares of taps decide the ending, which drives the ending sequence,
 * the gallery save slots and the reset for the next run, all sharing the GameObject fields here,
 * gDM, gSEM and PlayerPrefs keys.
 */
using UnityEngine; 
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Most fields are NonSerialized, so the Inspector shows only the debug flags, web view URL, UI
/// panel, item positions, blink timings, tutorial end and the tap effect and label prefabs; the
/// rest are filled at run time from FindChild lookups on instantiated prefabs.
/// </summary>
public class GameManager : MonoBehaviour
{

	/// <summary>
	/// Fetched from this GameObject in Awake and again in Start; it loads CSV text into
	/// stLoadTextCommonVoice, shows lines in the footer, plays voices and sets the face sprites.
	/// </summary>
	[System.NonSerialized]
	public TalkingFrameManager GCtalkingframemanager;
	//Debug用

	public bool bDebugFlg;
	/// <summary>
	/// When set, chkTutorialEnd and dataResetPrefs take their quotas from
	/// gSEM.iItemEnduranceValueTest, and judgeEnding puts its tap sums and shares on screen in a
	/// label.
	/// </summary>
	public bool bTestFlg;
	//自動タップ(Debug用)
	[System.NonSerialized]
	public bool bAutoFlg = false;

	//女の子タップフラグ
	[System.NonSerialized]
	public bool bGirlTapFlg = false;

	//エフェクト中フラグ
	[System.NonSerialized]
	public bool bEffectFlg = false;

	//瞬きフラグ
	[System.NonSerialized]
	public bool bMabatakiFlg = false;

	//瞬きフラグ
	[System.NonSerialized]
	public bool bEyesMoveFlg = false;

	//目覚まし時計起動中フラグ
	[System.NonSerialized]
	public bool bGirlMoveFlg = false;

	//腕動かしアニメーション
	[System.NonSerialized]
	public bool bArmAnimeFlg = false;

	/// <summary>
	/// While set, endingPlay returns at once and endingFinish skips its gallery return branch;
	/// callResetButton clears it again.
	/// </summary>
	[System.NonSerialized]
	public bool bEDBranchFlg = false;

	/// <summary>
	/// Set once endingProduction passes its guard, so a second call returns early; callGallery
	/// reads it to offer the save prompt, and saveGallery, endingFinish's gallery branch,
	/// callResetButton and allResetPrefs clear it.
	/// </summary>
	[System.NonSerialized]
	public bool bEDProductionFlg = false;

	[System.NonSerialized]
	public int[] iItemChildNum;

	[System.NonSerialized]
	public int iSettingShowCnt = 0;

	/// <summary>
	/// Quota table chosen in chkTutorialEnd and dataResetPrefs. The one array is read per item
	/// (callItems and the gauges in itemTap) and per section (changeCounterLabel and the quota
	/// check in itemTap), and judgeEnding sums every entry as the whole game's quota.
	/// </summary>
	[System.NonSerialized]
	public int[] iItemValue;

	//勘違い、スランプ、安心から遠ざかっていく
	[System.NonSerialized]
	public int iEndingType = 0;

	//外部リンク
	public string webViewURL = string.Empty;

	//UIのParent
	public GameObject goUIPanel = null;

	/// <summary>
	/// Camera button made once by callPosCamera and then only toggled; in the gallery ending it
	/// becomes a back button with intArgument 3 and depth 5000, and delGallery sets intArgument 1
	/// and depth 500 again.
	/// </summary>
	[System.NonSerialized]
	public GameObject goPosCamera = null;
	[System.NonSerialized]
	public GameObject goCurtainRight = null;
	[System.NonSerialized]
	public GameObject goCurtainLeft = null;
	[System.NonSerialized]
	public GameObject goIllust = null;
	[System.NonSerialized]
	public GameObject goAnswerButton = null;
	[System.NonSerialized]
	public GameObject goPartsChangePanel = null;
	/// <summary>
	/// Dialogue footer, made on first use by breakEffect, skipEvent or endingDollTalk; its button's
	/// AppButtonManager.functionName is rewritten to choose what the next tap calls, such as
	/// continueGame, EDFrameTap, EDTxtFrameTap, callPostingSelect or callResetButton.
	/// </summary>
	[System.NonSerialized]
	public GameObject goSerifFotter = null;
	[System.NonSerialized]
	public GameObject goSerifFotterBtn = null;
	[System.NonSerialized]
	public GameButtonManager gbmSerifFotter = null;
	[System.NonSerialized]
	public GameObject goDummyCollider = null;
	[System.NonSerialized]
	public GameObject goLoading = null;
	[System.NonSerialized]
	public GameObject goLoadingMsg = null;
	[System.NonSerialized]
	public GameObject goLoadingAnimation = null;
	[System.NonSerialized]
	public GameObject goOverlay = null;
	[System.NonSerialized]
	public GameObject goRed = null;
	[System.NonSerialized]
	public GameObject goChair = null;
	[System.NonSerialized]
	public GameObject goMusicBox = null;

	//CharaStand
	[System.NonSerialized]
	public GameObject goCharaStand = null;
	[System.NonSerialized]
	public BoxCollider bcCharaStand = null;
	[System.NonSerialized]
	public GameObject goHeadGroup = null;
	[System.NonSerialized]
	public GameObject goChest = null;
	[System.NonSerialized]
	public UISprite uisChest = null;
	[System.NonSerialized]
	public GameObject goBody = null;
	[System.NonSerialized]
	public GameObject goThighs = null;
	[System.NonSerialized]
	public UISprite uisThighs = null;
	[System.NonSerialized]
	public GameObject goHairGroup = null;
	[System.NonSerialized]
	public GameObject goHairOption = null;
	[System.NonSerialized]
	public GameObject goHairFrontWidget = null;
	[System.NonSerialized]
	public UISprite uisHairFrontWidget = null;
	[System.NonSerialized]
	public GameObject goHairBuckWidget = null;
	[System.NonSerialized]
	public UISprite uisHairBuckWidget = null;

	//あたらしい部分
	[System.NonSerialized]
	public GameObject goBottoms = null;
	[System.NonSerialized]
	public UISprite uisBottoms = null;
	[System.NonSerialized]
	public GameObject goTops = null;
	[System.NonSerialized]
	public UISprite uisTops = null;
	[System.NonSerialized]
	public GameObject goTops2 = null;
	[System.NonSerialized]
	public UISprite uisTops2 = null;
	[System.NonSerialized]
	public GameObject goTopsRight = null;
	[System.NonSerialized]
	public GameObject goTopsLeft = null;

	//アクセサリー
	[System.NonSerialized]
	public GameObject goAccessory1 = null;
	[System.NonSerialized]
	public GameObject goAccessory2 = null;
	[System.NonSerialized]
	public GameObject goAccessory3 = null;

	[System.NonSerialized]
	public GameObject goApron = null;
	[System.NonSerialized]
	public GameObject goChoker = null;
	[System.NonSerialized]
	public GameObject goHeadDress = null;
	[System.NonSerialized]
	public UISprite uisApron = null;
	[System.NonSerialized]
	public UISprite uisChoker = null;
	[System.NonSerialized]
	public UISprite uisHeadDress = null;

	//エンディング演出
	[System.NonSerialized]
	public GameObject goEDWaku = null;

	//共通テキスト
	[System.NonSerialized]
	public GameObject goCommonText = null;
	[System.NonSerialized]
	public UILabel uilCommonText = null;

	//会話スキップ
	[System.NonSerialized]
	public GameObject goSkipEventBtn = null;


	[System.NonSerialized]
	public GameObject goArmLeftWidget = null;
	[System.NonSerialized]
	public GameObject goSodeLeft = null;
	[System.NonSerialized]
	public Vector3 goSodeLeftPos = Vector3.zero;
	[System.NonSerialized]
	public UISprite uisSodeLeft = null;
	[System.NonSerialized]
	public UISprite uisArmLeft = null;
	[System.NonSerialized]
	public UISpriteAnimation uisaSodeLeft = null;
	[System.NonSerialized]
	public TweenRotation trArmLeftWidget = null;
	[System.NonSerialized]
	public GameObject goSodeLeftBack = null;
	[System.NonSerialized]
	public Vector3 goSodeLeftBackPos = Vector3.zero;
	[System.NonSerialized]
	public GameObject goArmRightWidget = null;
	[System.NonSerialized]
	public GameObject goSodeRight = null;
	[System.NonSerialized]
	public Vector3 goSodeRightPos = Vector3.zero;
	[System.NonSerialized]
	public UISprite uisSodeRight = null;
	[System.NonSerialized]
	public UISprite uisArmRight = null;
	[System.NonSerialized]
	public UISpriteAnimation uisaSodeRight = null;
	[System.NonSerialized]
	public TweenRotation trArmRightWidget = null;
	[System.NonSerialized]
	public GameObject goSodeRightBack = null;
	[System.NonSerialized]
	public Vector3 goSodeRightBackPos = Vector3.zero;
	[System.NonSerialized]
	public GameObject goArmED = null;
	[System.NonSerialized]
	public GameObject goShoulerLeftWidget = null;
	[System.NonSerialized]
	public GameObject goArmLock = null;
	[System.NonSerialized]
	public GameObject goLegLeftWidget = null;
	[System.NonSerialized]
	public UISprite uisLegLeft = null;
	[System.NonSerialized]
	public UISpriteAnimation uisaLegLeft = null;
	[System.NonSerialized]
	public GameObject goSoxLeft = null;
	[System.NonSerialized]
	public UISprite uisSoxLeft = null;
	[System.NonSerialized]
	public GameObject goLegRightWidget = null;
	[System.NonSerialized]
	public UISprite uisLegRight = null;
	[System.NonSerialized]
	public UISpriteAnimation uisaLegRight = null;
	[System.NonSerialized]
	public GameObject goSoxRight = null;
	[System.NonSerialized]
	public UISprite uisSoxRight = null;

	//Y軸移動に使用。
	[System.NonSerialized]
	public Vector3 v3HeadGroupPos = Vector3.zero;
	[System.NonSerialized]
	public Vector3 v3Body = Vector3.zero;

	[System.NonSerialized]
	public Vector3 v3LegLeftWidget = Vector3.zero;
	[System.NonSerialized]
	public Vector3 v3LegRightWidget = Vector3.zero;


	[System.NonSerialized]
	public GameObject goFace = null;
	[System.NonSerialized]
	public UISprite uisFace = null;
	[System.NonSerialized]
	public GameObject goMabuta = null;
	[System.NonSerialized]
	public UISprite uisMabuta = null;
	[System.NonSerialized]
	public GameObject goMabuta2 = null;
	[System.NonSerialized]
	public UISprite uisMabuta2 = null;
	[System.NonSerialized]
	public UISpriteAnimation uisaMabuta = null;
	[System.NonSerialized]
	public GameObject goMouth = null;
	[System.NonSerialized]
	public UISprite uisMouth = null;
	[System.NonSerialized]
	public GameObject goMouth2 = null;
	[System.NonSerialized]
	public UISprite uisMouth2 = null;
	[System.NonSerialized]
	public GameObject goEyebrows = null;
	[System.NonSerialized]
	public UISprite uisEyebrows = null;
	[System.NonSerialized]
	public GameObject goEyebrows2 = null;
	[System.NonSerialized]
	public UISprite uisEyebrows2 = null;
	[System.NonSerialized]
	public GameObject goEyes = null;
	[System.NonSerialized]
	public UISprite uisEyes = null;
	[System.NonSerialized]
	public GameObject goSweat = null;
	[System.NonSerialized]
	public GameObject goTear = null;
	[System.NonSerialized]
	public UISprite uisTear = null;

	//UIのCollider用Widget
	[System.NonSerialized]
	public GameObject goDummyColliderFull = null;

	//背景
	[System.NonSerialized]
	public GameObject goWhite = null;
	[System.NonSerialized]
	public UISprite uisBlack = null;
	[System.NonSerialized]
	public GameObject goBlack = null;
	[System.NonSerialized]
	public GameObject goBg = null;
	[System.NonSerialized]
	public GyroControl GyroComponent = null;
	[System.NonSerialized]
	public GameObject goBgBefore = null;

	//設定ボタン
	[System.NonSerialized]
	public GameObject goSettingBtn = null;

	//リセットボタン(debug用)
	[System.NonSerialized]
	public GameObject goResetBtn = null;
	[System.NonSerialized]
	public GameObject goClearResetBtn = null;

	//設定パネル
	[System.NonSerialized]
	public GameObject goSettingPanel = null;
	[System.NonSerialized]
	public GameObject goSoundSettingBtn = null;
	[System.NonSerialized]
	public UISprite uisSoundSettingBtn = null;
	[System.NonSerialized]
	public GameObject goGyroSettingBtn = null;
	[System.NonSerialized]
	public UISprite uisGyroSettingBtn = null;
	//レビューボタン
	[System.NonSerialized]
	public GameObject goReviewBtn = null;
	[System.NonSerialized]
	public UISprite uisReviewBtn = null;
	[System.NonSerialized]
	public BoxCollider bcReviewBtn = null;

	//Twitterボタン
	[System.NonSerialized]
	public GameObject goTwitterBtn = null;
	[System.NonSerialized]
	public UISprite uisTwitterBtn = null;
	[System.NonSerialized]
	public BoxCollider bcTwitterBtn = null;

	//Lineボタン
	[System.NonSerialized]
	public GameObject goLineBtn = null;
	[System.NonSerialized]
	public UISprite uisLineBtn = null;
	[System.NonSerialized]
	public BoxCollider bcLineBtn = null;

	//リセットパネル
	[System.NonSerialized]
	public GameObject goResetPanel = null;

	//Title
	[System.NonSerialized]
	public GameObject goTitle = null;
	[System.NonSerialized]
	public GameObject goLogo = null;
	[System.NonSerialized]
	public GameObject goCursor = null;

	//他サイトへ移動の場合
	[System.NonSerialized]
	public GameObject goWebViewClose = null;


	//チュートリアル
	[System.NonSerialized]
	public GameObject goTutorialPanel = null;
	[System.NonSerialized]
	public GameObject goTutorialCursor = null;
	[System.NonSerialized]
	public UISprite uisTutorialPanel = null;
	//完成率表示用カウンター
	[System.NonSerialized]
	public UILabel uilCounter0 = null;
	[System.NonSerialized]
	public UILabel uilCounter1 = null;
	[System.NonSerialized]
	public UILabel uilCounter2 = null;
	[System.NonSerialized]
	public UILabel uilCounter3 = null;
	[System.NonSerialized]
	public UILabel uilCounter4 = null;
	[System.NonSerialized]
	public UILabel uilCounter5 = null;

	//耐久値ゲージ
	[System.NonSerialized]
	public GameObject goItemParent;
	/// <summary>
	/// Indexed 1 to gSEM.iMaxItemNum; Awake allocates one more slot, so index 0 stays empty.
	/// callItems fills the entries from the Items prefab children named Item1, Item2 and so on.
	/// </summary>
	[System.NonSerialized]
	public GameObject[] goItem;
	/// <summary>
	/// Rest positions recorded when each item is first found; shakeItem snaps the item back here
	/// after iTween's shake.
	/// </summary>
	[System.NonSerialized]
	public Vector3[] goItemPos;
	//DestroyとRandomで使う
	[System.NonSerialized]
	public GameObject[,] goItemChild;
	[System.NonSerialized]
	public Vector3[,] goItemChildPos;
	//完成率表示ラベル
	[System.NonSerialized]
	public GameObject[] goCounter;
	[System.NonSerialized]
	public GameObject goTotalCounter;
	[System.NonSerialized]
	public UILabel uilTotalCounter;
	[System.NonSerialized]
	public UISprite uisTotalCounterGuage;
	[System.NonSerialized]
	public UISprite uisTotalCounterText;

	//ゲージ
	[System.NonSerialized]
	public GameObject goGuageParent;
	/// <summary>
	/// Fill sprites found under Guages/GuageN/Guage; each fillAmount is the item's tap count in
	/// this section divided by its quota.
	/// </summary>
	[System.NonSerialized]
	public GameObject[] goGuage;
	[System.NonSerialized]
	public UISprite[] uisGuage;

	//カウンター表示
	//アイテムを持つ人形の両腕
	[System.NonSerialized]
	public GameObject goItemSholder = null;

	//パーツ取得エフェクト
	[System.NonSerialized]
	public GameObject goBreakEffect = null;
	[System.NonSerialized]
	public GameObject goBreakChain = null;
	[System.NonSerialized]
	public GameObject goBreakFire = null;

	//キャラ音声
	[System.NonSerialized]
	public AudioSource asCharaVoice = null;

	//PrefabsからアタッチするGameObject
	public GameObject goTapEffect = null;

	[System.NonSerialized]
	public GameObject[] LoadGameObject;



	//エンディング用
	//エンディング演出
	[System.NonSerialized]
	public GameObject goED = null;

	//エンディング演出
	[System.NonSerialized]
	public GameObject goEDWhite = null;

	//完成テロップ
	[System.NonSerialized]
	public GameObject goClearMsg = null;
	//Full用Mask
	[System.NonSerialized]
	public GameObject goMask = null;
	//EDロゴ
	[System.NonSerialized]
	public GameObject goEDLogo = null;
	//ギャラリーへのボタン
	[System.NonSerialized]
	public GameObject goEDGalleryButton = null;

	//SNSのボタン
	[System.NonSerialized]
	public GameObject goSNSBtn = null;

	//保存の確認
	[System.NonSerialized]
	public GameObject goPosting = null;

	[System.NonSerialized]
	public GameObject goNonSaveBtn = null;

	//エンディングのヒント
	[System.NonSerialized]
	public GameObject goHint = null;
	[System.NonSerialized]
	public UISprite uisHint = null;

	//ギャラリーシーン用
	[System.NonSerialized]
	public GameObject goGallery = null;
	[System.NonSerialized]
	public GameObject goGalleryMsg = null;

	//ニセEDギャラリーから通常ED出ずに、ギャラリーに帰る場合のパーツ一時記憶用。
	[System.NonSerialized]
	public bool bTrueEDApFlg = false;

	[System.NonSerialized]
	public GameObject goCompRoom = null;
	[System.NonSerialized]
	public GameButtonManager bgmNext = null;
	[System.NonSerialized]
	public GameButtonManager bgmBack = null;
	[System.NonSerialized]
	public GameObject goPageContent = null;

	/// <summary>
	/// Copies of the item positions taken at the end of callItems; itemTap uses them to place the
	/// tap effect and the +N label over the tapped item.
	/// </summary>
	public Vector3 Item1Pos;
	public Vector3 Item2Pos;
	public Vector3 Item3Pos;
	public Vector3 Item4Pos;
	public Vector3 Item5Pos;
	/// <summary>
	/// Set by itemTap before it starts waitForAddTapMob, which reads it for the label position, so
	/// every tap assigns it first.
	/// </summary>
	[System.NonSerialized]
	public Vector3 effectPos;

	//瞬き制御用
	[System.NonSerialized]
	public float fBlinkTime = 0f;

	//終了タイミング用
	public float fClearBlinkTime = 1f;
	/// <summary>
	/// Seconds of idle time that Update counts before an eye action; fClearBlinkTime above is how
	/// long WaitForIt lets the eyelid animation run.
	/// </summary>
	public float fBlinkWaitTime = 4f;

	/// <summary>
	/// Movie reward helper found as a child GameObject in Start; showVideoAd plays through it and
	/// MovieRewardCallback handles its status values.
	/// </summary>
	AdfurikunMovieRewardUtility aur = null;
	GameObject goAMRU = null;

	/// <summary>
	/// Name of the background prefab on screen. It starts empty, so the first callBgAndBGM always
	/// picks one; PlayBGM compares against it too.
	/// </summary>
	string bgObjName = string.Empty;
	string bgmName = string.Empty;
	string voiceName = string.Empty;
	UISprite uisOverlay = null;

	GameObject parentObj;
	Vector3 tmpObjPos;

	/// <summary>
	/// Event CSV paths set by installingParts or changePartsExec and read by partsMsgShow;
	/// LoadCsvName_2 holds the second part's file, and finishProduction empties it so a one-part
	/// section shows one line.
	/// </summary>
	string LoadCsvName = string.Empty;
	string LoadCsvName_2 = string.Empty;

	int iRandomNumber;
	float fTapPer;
	float fDelayTime;

	/// <summary>
	/// Local clock hour from the last call to callBgAndBGM or PlayBGM.
	/// </summary>
	[System.NonSerialized]
	public int nowHour;

	/// <summary>
	/// Shake amplitudes and the direction sign, rewritten at the start of each shakeItem.
	/// </summary>
	float fShakeX;
	float fShakeY;
	int iShakeKeisu;
	float fShakeKeisu;

	/// <summary>
	/// Main gate for taps: itemTap, girlTap and randomTap return at once while it is false.
	/// Settings, events, endings, sharing and the gallery clear it, and the matching close path
	/// sets it again.
	/// </summary>
	[System.NonSerialized]
	public bool bTapOKFlg = true;
	/// <summary>
	/// Cleared when accessory 6 replaces the right arm sprite; dataResetPrefs sets it again.
	/// </summary>
	[System.NonSerialized]
	public bool bArmChangeFlg = true;

	/// <summary>
	/// Volume passed to every BGM set up in this component.
	/// </summary>
	[System.NonSerialized]
	public float fBGMVolume = 0.4f;

	/// <summary>
	/// Tutorial page counter starting at 1; tutorialStep raises it and ends the tutorial when it
	/// reaches iTutorialEnd.
	/// </summary>
	[System.NonSerialized]
	public int iTutorialStep = 1;
	public int iTutorialEnd = 5;
	/// <summary>
	/// Set by endingPlay and cleared by endingFinish; while set, taps are ignored and endingPlay
	/// does not start a second time.
	/// </summary>
	bool bEndingPlay = false;

	/// <summary>
	/// Track name made of END plus the ending type, kept so endingFinish can fade out that same
	/// track.
	/// </summary>
	string EDBGMName = string.Empty;

	/// <summary>
	/// Sibling components fetched in Awake. gDM holds the player data that this class writes
	/// through to PlayerPrefs, gSEM holds the tuning tables and the part slot numbers, and FTM runs
	/// the fever timer and buttons; CM is not among them, because callMainChara takes it from the
	/// character prefab.
	/// </summary>
	[System.NonSerialized]
	public GameStatusMng gSTM;
	[System.NonSerialized]
	public GameDataMng gDM;
	[System.NonSerialized]
	public GameSettingMng gSEM;
	[System.NonSerialized]
	public FeverTimeManager FTM;
	[System.NonSerialized]
	public CharaManager CM;

	/// <summary>
	/// Debug label made by judgeEnding in test mode; delTestMsg removes it.
	/// </summary>
	GameObject  goTestMsg = null;

	/// <summary>
	/// Background and chair positions saved by endingProduction before it moves them, and put back
	/// by endingFinish.
	/// </summary>
	Vector3 vBgPos;
	Vector3 vChairPos;

	//チュートリアル完了の確認
	int ichangeMsgStep = 0;

	[System.NonSerialized]
	public GameObject goBlackImg = null;

	public GameObject goAddMobNo = null;//タップ時のMobの足し算表示
	UILabel uilAddMobNo = null;
	TweenAlpha twaAddMobNo = null;
	TweenPosition twpAddMobNo = null;

	Vector3 v3setLabeScale;
	GameObject goTmp = null;

	/// <summary>
	/// Confirmation panel from saveConfirmGallery; saveGallery and delConfirmGallery destroy it.
	/// </summary>
	GameObject goConfirmGallery;

	/// <summary>
	/// Collection room page to open with; delCompRoom resets it to 1. iCompRoomMaxPage is the last
	/// page, which lists endings instead of parts.
	/// </summary>
	int iCompRoomPage = 1;
	int iCompRoomMaxPage = 6;

	UILabel uilClearNum;
	UILabel uilPartsGetPer;
	UILabel uilEDGetPer;

	/// <summary>
	/// Seconds elapsed while WaitSS polls for the screenshot file.
	/// </summary>
	float time;


	/// <summary>
	/// Runs one blink and owns bMabatakiFlg meanwhile: the flag is cleared first so Update starts
	/// no second cycle, then after 9 to 10 seconds the eyelid animation plays for fClearBlinkTime
	/// and is rewound before the flag is set again. The checks after each wait end quietly if the
	/// sprite was destroyed, for example by a character rebuild.
	/// </summary>
	IEnumerator WaitForIt (UISpriteAnimation uisaTarget)
	{
		if (!uisaTarget) {
			yield break;
		}

		bMabatakiFlg = false;
		fBlinkTime = 0;
		uisaTarget.enabled = false;
		uisaTarget.ResetToBeginning ();
		// With the default 4 s idle wait in Update and fClearBlinkTime 1 s, one cycle takes about
		// 4 + 9..10 + 1 = 14 to 15 seconds.
		yield return new WaitForSeconds (Random.Range (9.0f, 10.0f));

		if (!uisaTarget) {
			yield break;
		}
		uisaTarget.enabled = true;
		yield return new WaitForSeconds (fClearBlinkTime);

		if (!uisaTarget) {
			yield break;
		}
		uisaTarget.enabled = false;
		uisaTarget.ResetToBeginning ();
		bMabatakiFlg = true;
	}

	/// <summary>
	/// Starts the eyelid sprite animation on its own, without WaitForIt's timing or flag handling.
	/// </summary>
	void Blink ()
	{
		this.uisaMabuta.enabled = true;
	}

	/// <summary>
	/// Counts idle time only while blinking is allowed and no glance is running, so moveEyes and
	/// WaitForIt never overlap.
	/// </summary>
	void Update ()
	{
		if (bMabatakiFlg && !bEyesMoveFlg) {
			fBlinkTime += Time.deltaTime;
			// Past fBlinkWaitTime the counter resets and one eye action is chosen.
			if (fBlinkWaitTime < fBlinkTime) {
				fBlinkTime = 0;
				// Random.Range with int bounds excludes the upper bound, so it yields 1 to 4 and
				// the test passes one time in four; while iSkinChangeFlg is 0 the eyes always
				// glance instead of blinking.
				if (Random.Range (1, 5) < 2 || PlayerPrefs.GetInt ("iSkinChangeFlg", 0) == 0) {
					StartCoroutine ("moveEyes");
				} else {
					// Eyelid frames depend on personality: 1 uses set 3, 3 uses set 1, any other
					// value set 5. The default label sits between the cases, but C# matches by
					// value, not by position.
					switch (gDM.iPersonality) {
					case 1:
						uisaMabuta.namePrefix = "face_mabuta3";
						break;

					default:
						uisaMabuta.namePrefix = "face_mabuta5";
						break;

					case 3:
						uisaMabuta.namePrefix = "face_mabuta1";
						break;
					}
					// Started by name so that resetMabataki, itemTap, breakEffect and endingPlay
					// can stop it with StopCoroutine(string).
					StartCoroutine ("WaitForIt", uisaMabuta);
				}
			}
		}
	}

	/// <summary>
	/// One glance: the eyes tween by a random offset of up to ±4.5 on x and ±2.5 on y from where
	/// they are, stay until 1.2 s, then tween to local (0, 0) rather than to the start.
	/// bEyesMoveFlg blocks new glances and Update's timer for the whole 2 s.
	/// </summary>
	IEnumerator moveEyes ()
	{

		// Returns if a glance is already running or the eye object is gone.
		if (bEyesMoveFlg || !goEyes) {
			yield break;
		}
		bEyesMoveFlg = true;

		float moveValueX = Random.Range (-4.5f, 4.5f);
		float moveValueY = Random.Range (-2.5f, 2.5f);
		iTween.MoveTo (goEyes, iTween.Hash ("x", this.goEyes.transform.localPosition.x + moveValueX,
			"y", this.goEyes.transform.localPosition.y + moveValueY, "time", 0.5f,
			"easetype", "linear", "isLocal", true));
		yield return new WaitForSeconds (1.2f);
		iTween.MoveTo (goEyes, iTween.Hash ("x", 0, "y", 0, "time", 0.5f,
			"easetype", "linear", "isLocal", true));

		yield return new WaitForSeconds (0.8f);
		bEyesMoveFlg = false;
	}

	/// <summary>
	/// Stops both eye coroutines and rewinds the eyelid; bMabatakiFlg stays false, so Update does
	/// nothing until a caller sets it again.
	/// </summary>
	void resetMabataki ()
	{
		bMabatakiFlg = false;
		uisaMabuta.enabled = false;
		uisaMabuta.ResetToBeginning ();
		fBlinkTime = 0;
		StopCoroutine ("WaitForIt");
		StopCoroutine ("moveEyes");
	}

	/// <summary>
	/// Instantiates the character under goUIPanel and fills the body part fields from fixed child
	/// paths, so the prefabs must keep those names. The skin prefab is used once slot iPartsNo2
	/// holds a part; only that branch looks up clothes, tears, sweat and the second face layers, so
	/// those fields keep their earlier values for the base prefab. Callers destroy the old
	/// goCharaStand first; this method does not.
	/// </summary>
	public void callMainChara ()
	{
		// The chair is made only once and survives character rebuilds.
		if (!goChair) {
			goChair = MyLibrary.MyMethod._ObjectInstanceStartRetrun ("Prefabs/GameSecne/Chair", goUIPanel.transform);
		}


		if (gDM.iPartsNo [gSEM.iPartsNo2] >= 1) {
			goCharaStand = MyLibrary.MyMethod._ObjectInstanceStartRetrun ("Prefabs/GameSecne/CharaStandSkin", goUIPanel.transform);
			goBottoms = goCharaStand.transform.FindChild ("LegGroup/Bottoms").gameObject;
			uisBottoms = goBottoms.GetComponent<UISprite> ();
			goTops = goCharaStand.transform.FindChild ("Body-NoAnimation/Chest/Tops").gameObject;
			uisTops = goTops.GetComponent<UISprite> ();
			goTops2 = goCharaStand.transform.FindChild ("Body-NoAnimation/Chest/Bast/Tops2").gameObject;
			uisTops2 = goTops2.GetComponent<UISprite> ();
			goHairGroup = goCharaStand.transform.FindChild ("Body-NoAnimation/HeadGroup/HairGroup").gameObject;
			goApron = goCharaStand.transform.FindChild ("Body-NoAnimation/Chest/Apron").gameObject;
			uisApron = goApron.GetComponent<UISprite> ();
			goChoker = goCharaStand.transform.FindChild ("Body-NoAnimation/HeadGroup/Choker").gameObject;
			uisChoker = goChoker.GetComponent<UISprite> ();
			goHeadDress = goCharaStand.transform.FindChild ("Body-NoAnimation/HeadGroup/HeadDress").gameObject;
			uisHeadDress = goHeadDress.GetComponent<UISprite> ();
			// Hair shows only once slot iPartsNo3 has a part; callParts sets its sprites.
			if (gDM.iPartsNo [gSEM.iPartsNo3] >= 1) {
				goHairGroup.SetActive (true);
			}

			goSoxLeft = goCharaStand.transform.FindChild ("LegGroup/LegLeftWidget").gameObject.transform.FindChild ("SoxLeft").gameObject;
			uisSoxLeft = goSoxLeft.GetComponent<UISprite> ();
			goSoxRight = goCharaStand.transform.FindChild ("LegGroup/LegRightWidget").gameObject.transform.FindChild ("SoxRight").gameObject;
			uisSoxRight = goSoxRight.GetComponent<UISprite> ();


		} else {
			goCharaStand = MyLibrary.MyMethod._ObjectInstanceStartRetrun ("Prefabs/GameSecne/CharaStand", goUIPanel.transform);
		}
			

		// CM and the collider are taken from the new instance, so every rebuild replaces them.
		bcCharaStand = goCharaStand.GetComponent<BoxCollider> ();
		CM = goCharaStand.GetComponent<CharaManager> ();

		//LegCharaStand
		goLegLeftWidget = goCharaStand.transform.FindChild ("LegGroup/LegLeftWidget").gameObject;
		v3LegLeftWidget = goLegLeftWidget.transform.localPosition;
		uisLegLeft = goLegLeftWidget.transform.FindChild ("LegLeft").gameObject.GetComponent<UISprite> ();
		uisaLegLeft = goLegLeftWidget.transform.FindChild ("LegLeft").gameObject.GetComponent<UISpriteAnimation> ();
		goLegRightWidget = goCharaStand.transform.FindChild ("LegGroup/LegRightWidget").gameObject;
		v3LegRightWidget = goLegRightWidget.transform.localPosition;
		uisLegRight = goLegRightWidget.transform.FindChild ("LegRight").gameObject.GetComponent<UISprite> ();
		uisaLegRight = goLegRightWidget.transform.FindChild ("LegRight").gameObject.GetComponent<UISpriteAnimation> ();

		//Chest
		goChest = goCharaStand.transform.FindChild ("Body-NoAnimation/Chest").gameObject;
		uisChest = goChest.GetComponent<UISprite> ();
		goThighs = goCharaStand.transform.FindChild ("LegGroup/West").gameObject;
		uisThighs = goThighs.GetComponent<UISprite> ();
		//Faceのパーツ
		goFace = goCharaStand.transform.FindChild ("Body-NoAnimation/HeadGroup/FaceGroup").gameObject;
		uisFace = goFace.transform.FindChild ("Face").gameObject.GetComponent<UISprite> ();
		goMabuta = goFace.transform.FindChild ("Mabuta").gameObject;
		uisMabuta = goMabuta.GetComponent<UISprite> ();
		uisaMabuta = goMabuta.GetComponent<UISpriteAnimation> ();
		goMouth = goFace.transform.FindChild ("Mouth").gameObject;
		uisMouth = goMouth.gameObject.GetComponent<UISprite> ();
		goEyebrows = goFace.transform.FindChild ("Eyebrows").gameObject;
		uisEyebrows = goEyebrows.GetComponent<UISprite> ();
		goEyes = goFace.transform.FindChild ("Eyes").gameObject;
		uisEyes = goEyes.GetComponent<UISprite> ();
		if (gDM.iPartsNo [gSEM.iPartsNo2] >= 1) {
			//スキン用(本体のファイルを重ねるように)
			goTear = goFace.transform.FindChild ("Tear").gameObject;
			uisTear = goTear.GetComponent<UISprite> ();
			goSweat = goFace.transform.FindChild ("Sweat").gameObject;
			goArmED = goCharaStand.transform.FindChild ("Body-NoAnimation/ArmED").gameObject;

			// Eye sprite name is face_eye plus the eye part number; for example, part 3 gives
			// face_eye3.
			uisEyes.spriteName = "face_eye" + gDM.iPartsNo [gSEM.iPartsNo1].ToString ();
			goMabuta2 = goFace.transform.FindChild ("Mabuta2").gameObject;
			uisMabuta2 = goMabuta2.GetComponent<UISprite> ();
			goMouth2 = goFace.transform.FindChild ("Mouth2").gameObject;
			uisMouth2 = goMouth2.GetComponent<UISprite> ();
			goEyebrows2 = goFace.transform.FindChild ("Eyebrows2").gameObject;
			uisEyebrows2 = goEyebrows2.GetComponent<UISprite> ();
		}

		goHeadGroup = goCharaStand.transform.FindChild ("Body-NoAnimation/HeadGroup").gameObject;
		v3HeadGroupPos = goHeadGroup.transform.localPosition;
		goBody = goCharaStand.transform.FindChild ("Body-NoAnimation").gameObject;
		v3Body = goBody.transform.localPosition;
		goArmLeftWidget = goCharaStand.transform.FindChild ("Body-NoAnimation/ArmLeftWidget").gameObject;
		trArmLeftWidget = goArmLeftWidget.GetComponent<TweenRotation> ();
		uisArmLeft = goArmLeftWidget.transform.FindChild ("ArmLeft").gameObject.GetComponent<UISprite> ();
		goArmRightWidget = goCharaStand.transform.FindChild ("Body-NoAnimation/ArmRightWidget").gameObject;
		trArmRightWidget = goArmRightWidget.GetComponent<TweenRotation> ();
		uisArmRight = goArmRightWidget.transform.FindChild ("ArmRight").gameObject.GetComponent<UISprite> ();
	}

	/// <summary>
	/// Makes the camera button on first use and shows it again afterwards, then sets its two child
	/// hints. Notice is hidden when chkTweetDate fails and is never turned on here. Msg shows only
	/// before section 2 of a first run with no tweet recorded, and then the ad icon is hidden.
	/// </summary>
	void callPosCamera ()
	{

		if (!goPosCamera) {
			goPosCamera = MyLibrary.MyMethod._ObjectInstanceStartRetrun ("Prefabs/GameSecne/Camera", goUIPanel.transform);
		} else {
			goPosCamera.SetActive (true);
		}
		if (!chkTweetDate ()) {
			goPosCamera.transform.FindChild ("Notice").gameObject.SetActive (false);
		}

		if (gDM.iNowSection < 2 && gDM.clearFlg == 0 && gDM.sTweetTimeArray [0].Length == 0) {
			goPosCamera.transform.FindChild ("Msg").gameObject.SetActive (true);
			AdsManager.instance.ctrlShowIcon (1, false);
		} else {
			goPosCamera.transform.FindChild ("Msg").gameObject.SetActive (false);
			if (gDM.iNowSection < 2 && gDM.clearFlg == 1) {
			}
		}

	}

	/// <summary>
	/// Makes both curtain halves at their prefab positions; breakEffect sets them to the open x
	/// ±350 before closing them, and the other callers tween them open.
	/// </summary>
	public void callCurtain ()
	{

		goCurtainRight = MyLibrary.MyMethod._ObjectInstanceStartRetrun ("Prefabs/Common/CurtainRight", goUIPanel.transform);
		goCurtainLeft = MyLibrary.MyMethod._ObjectInstanceStartRetrun ("Prefabs/Common/CurtainLeft", goUIPanel.transform);
	}

	/// <summary>
	/// Runs before Start. If the opening has never been shown, it loads the opening scene and
	/// returns before the arrays are allocated.
	/// </summary>
	void Awake ()
	{
		
		gSTM = this.gameObject.GetComponent<GameStatusMng> ();
		gDM = this.gameObject.GetComponent<GameDataMng> ();
		gSEM = this.gameObject.GetComponent<GameSettingMng> ();
		FTM = this.gameObject.GetComponent<FeverTimeManager> ();
		GCtalkingframemanager = this.gameObject.GetComponent<TalkingFrameManager> ();
		if (PlayerPrefs.GetInt ("iOPShowFlg", 0) == 0) {
			Application.LoadLevel ("OpenningScene");
			return;
		}
		// A title flag of 0 is set back to 1 here, so Start, reading it next, finds 1 and plays
		// the title.
		if (PlayerPrefs.GetInt ("iTitleShowFlg", 1) == 0) {
			PlayerPrefs.SetInt ("iTitleShowFlg", 1);
			PlayerPrefs.Save ();
		}
		// Arrays get iMaxItemNum + 1 slots so items can be indexed from 1. Example: iMaxItemNum 5
		// gives six slots, with items in slots 1 to 5.
		goItem = new GameObject[gSEM.iMaxItemNum + 1];
		goItemPos = new Vector3[gSEM.iMaxItemNum + 1];
		goCounter = new GameObject[gSEM.iMaxItemNum + 1];
		goGuage = new GameObject[gSEM.iMaxItemNum + 1];
		uisGuage = new UISprite[gSEM.iMaxItemNum + 1];
		iItemChildNum = new int[gSEM.iMaxItemNum];
		goItemChild = new GameObject[gSEM.iMaxItemNum + 1, gSEM.iMaxItemChildNum + 1];
		goItemChildPos = new Vector3[gSEM.iMaxItemNum + 1, gSEM.iMaxItemChildNum + 1];
		iItemValue = new int[gSEM.iMaxItemNum + 1];

		// Buttons stay blocked until chkTutorialEnd, called from Start, sets the flag again.
		BtnActController.MsButtonFlg = false;
	}

	/// <summary>
	/// Order matters here. chkTutorialEnd picks iItemValue and builds the items before anything
	/// reads quotas. callMainChara must run before faceDefault and callParts use its fields.
	/// callBgAndBGM sets the background before either the ending path or the normal tap loop
	/// starts.
	/// </summary>
	public void Start ()
	{
		AdsManager.instance.ctrlShowBanner (1, true);
		goAMRU = this.gameObject.transform.FindChild ("AdfurikunMovieRewardUtility").gameObject;
		goAMRU.SetActive (true);
		aur = goAMRU.GetComponent<AdfurikunMovieRewardUtility> ();
		aur.setMovieRewardSrcObject (this.gameObject);

		if (bDebugFlg) {
			//リセットボタンを設置
			goResetBtn = MyLibrary.MyMethod._ObjectInstanceStartRetrun ("Prefabs/Common/BtnResetWigdet", goUIPanel.transform);
		}

		GCtalkingframemanager = this.GetComponent<TalkingFrameManager> ();

		if (PlayerPrefs.GetInt ("iTitleShowFlg", 1) == 1) {
			StartCoroutine ("callTitle");
		}
		chkTutorialEnd ();
		callMainChara ();
		if (PlayerPrefs.GetInt ("iSkinChangeFlg", 0) == 1) {
			GCtalkingframemanager.faceDefault ();
		}
		// Applies each saved part slot from 1 to iTotalPartsKind - 1; each callParts call also
		// checks the section reached.
		for (int i = 1; i < gSEM.iTotalPartsKind; i++) {
			callParts (i);
		}
		// After a clear, taps are worth gSEM.iTapKeisuClear instead of the default coefficient.
		if (gDM.clearFlg == 1) {
			gSEM.iTapKeisu = gSEM.iTapKeisuClear;
		}
		callBgAndBGM ();
		// EndingPlay 1 is written by breakEffect when the last section begins. On this path the
		// character stops and the settings button goes, and iGameFlg 0 makes endingPlay, reached
		// through callTitle, delay the doll talk by 1.5 s.
		if (PlayerPrefs.GetInt ("EndingPlay") == 1) {
			//PlayerPrefsが1の時はEndingへ直接飛ばされた場合です。
			//直接終了シーンを見せる
			CM.StopAnimation ();
			Destroy (goSettingBtn);
			goSettingBtn = null;
			PlayerPrefs.SetInt ("iGameFlg", 0);
		} else {
			FTM.setSuperFeverBtn ();
			FTM.setFeverBtn ();
			StartCoroutine ("defaultAnimationStart");
			bMabatakiFlg = true;
			//ゲーム再起動した時はゲーム途中でアプリをクラッシュした場合と考えられるので、ゲームが起動中フラグをセットする
			PlayerPrefs.SetInt ("iGameFlg", 1);
		}
	}

	/// <summary>
	/// Each call instantiates a new overlay and overwrites goOverlay, so callers pair it with
	/// delOverlay; callWebView deletes the old one first and then makes one at depth 6000.
	/// </summary>
	public void callOverlay (int iDepth = 10)
	{

		goOverlay = MyLibrary.MyMethod._ObjectInstanceStartRetrun ("Prefabs/Common/ReadOverlay", goUIPanel.transform);
		if (iDepth != 10) {//デフォルトが10なので、それ以外が来た場合に変更する
			this.uisOverlay = this.goOverlay.GetComponent<UISprite> ();
			this.uisOverlay.depth = iDepth;
		}
	}

	public void delOverlay ()
	{
		Destroy (goOverlay);
		goOverlay = null;
	}

	/// <summary>
	/// Maps the local hour to background and music: 6 to 16 gives Bg1 with BGM1, 17 and 18 give Bg2
	/// with BGM2, and 19 to 5 give Bg3 with BGM3. A branch fires only when the name differs, so at
	/// hour 10 with Bg1 showing nothing is rebuilt. A change destroys goBg and restarts the music;
	/// bBgmChangeFlg lets callers restart the music without a change.
	/// </summary>
	public void callBgAndBGM (bool bBgmChangeFlg = false)
	{

		nowHour = System.DateTime.Now.Hour;
		bool bChgBgmFlg = false;

		if (6 <= nowHour && nowHour < 17 && bgObjName != "Bg1") {
			bgObjName = "Bg1";
			bgmName = "BGM1";
			bChgBgmFlg = true;
		} else if (17 <= nowHour && nowHour < 19 && bgObjName != "Bg2") {
			bgObjName = "Bg2";
			bgmName = "BGM2";
			bChgBgmFlg = true;
		} else if (19 <= nowHour || nowHour < 6) {
			if (bgObjName != "Bg3") {
				bgObjName = "Bg3";
				bgmName = "BGM3";
				bChgBgmFlg = true;
			}
		}
		if (bChgBgmFlg) {
			Destroy (goBg);
			goBg = null;
			bBgmChangeFlg = true;
		}
		if (bBgmChangeFlg) {
			AudioManager.instance._BGM_StopALL ();
			AudioManager.instance._BGM_DestroyALL ();
			AudioManager.instance._BGM_SetData (bgmName, false, fBGMVolume, true);
			AudioManager.instance._BGM_Play (bgmName);
		}
		
		// With no background object, the previously saved background from gDM.sBgName is placed at
		// depth 2, its TweenAlpha is started, and it is destroyed after 15.5 s while the new
		// background is created.
		if (!goBg) {
			if (gDM.sBgName != bgObjName && gDM.sBgName != string.Empty) {
				goBgBefore = MyLibrary.MyMethod._ObjectInstanceStartRetrun ("Prefabs/" + gDM.sBgName, goUIPanel.transform);
				UISprite uisTmp = goBgBefore.GetComponent<UISprite> ();
				uisTmp.depth = 2;
				TweenAlpha taTmp = goBgBefore.GetComponent<TweenAlpha> ();
				taTmp.enabled = true;
				Destroy (goBgBefore, 15.5f);
				goBgBefore = null;
			}

			goBg = MyLibrary.MyMethod._ObjectInstanceStartRetrun ("Prefabs/" + bgObjName, goUIPanel.transform);
			GyroComponent = goBg.GetComponent<GyroControl> ();
			// Gyro movement follows the saved setting; GyroOnOff toggles this same component
			// later.
			GyroComponent.enabled = gDM.bGyroFlg;
			PlayerPrefs.SetString ("sBgName", bgObjName);
			gDM.sBgName = bgObjName;
		} else {
			// An unchanged background is only activated again.
			goBg.SetActive (true);
		}


	}

	/// <summary>
	/// Picks the track for the current hour and restarts it. When bgObjName already matches the
	/// hour, bgmName keeps the value that callBgAndBGM set together with that background, which is
	/// the same track.
	/// </summary>
	public void PlayBGM ()
	{
		nowHour = System.DateTime.Now.Hour;
		if (6 <= nowHour && nowHour < 17 && bgObjName != "Bg1") {
			bgmName = "BGM1";
		} else if (17 <= nowHour && nowHour < 19 && bgObjName != "Bg2") {
			bgmName = "BGM2";
		} else if (19 <= nowHour || nowHour < 6) {
			if (bgObjName != "Bg3") {
				bgmName = "BGM3";
			}
		}
		AudioManager.instance._BGM_StopALL ();
		AudioManager.instance._BGM_DestroyALL ();
		AudioManager.instance._BGM_SetData (bgmName, false, fBGMVolume, true);
		AudioManager.instance._BGM_Play (bgmName);
	}

	/// <summary>
	/// Title sequence with fixed waits: 1 s, the title voice, 2.5 s, a 1.5 s fade, teardown, then
	/// 1.5 s more. A full-screen dummy collider is made first and destroyed along with the title.
	/// </summary>
	IEnumerator callTitle ()
	{
		goDummyColliderFull = MyLibrary.MyMethod._ObjectInstanceStartRetrun ("Prefabs/GameSecne/dummyColliderFull", goUIPanel.transform);
		goTitle = MyLibrary.MyMethod._ObjectInstanceStartRetrun ("Prefabs/Title/Title", goUIPanel.transform);
		goLogo = MyLibrary.MyMethod._ObjectInstanceStartRetrun ("Prefabs/Title/Logo", goUIPanel.transform);
		iTween.ShakePosition (goLogo, iTween.Hash ("y", 0.1f, "time", 0.5f, "easeType", "linear", "delay", 0.3f));
		yield return new WaitForSeconds (1f);
		AudioManager.instance._SE_StopALL ();
		AudioManager.instance._SE_DestroyALL ();
		GCtalkingframemanager.playVoice ("System/Title", 0);
		yield return new WaitForSeconds (2.5f);
		TweenAlpha.Begin (goTitle, 1.5f, 0.0f);
		TweenAlpha.Begin (goLogo, 1.5f, 0.0f);
		// A pending ending starts endingPlay during the fade; otherwise a pending resetFlg,
		// written by endingFinish, runs dataResetPrefs(1), which loads the opening scene.
		if (PlayerPrefs.GetInt ("EndingPlay") == 1) {
			endingPlay ();
		} else if (PlayerPrefs.GetInt ("resetFlg") == 1) {
			StartCoroutine ("dataResetPrefs", 1);
		}
		yield return new WaitForSeconds (1.5f);
		Destroy (goTitle);
		Destroy (goLogo);
		goTitle = null;
		goLogo = null;
		Destroy (goDummyColliderFull);
		goDummyColliderFull = null;
		Resources.UnloadUnusedAssets ();
		yield return new WaitForSeconds (1.5f);
		// Not when settings, an event or an ending took over after the title.
		if ((gDM.iNowSection >= 2 || gDM.clearFlg == 1) && bTapOKFlg) {
			AdsManager.instance.ctrlShowIcon (1, true);
		}

		// Once the tutorial is done, the day is stored as year, month and day joined without
		// padding, and the fever timer resumes unless an ending is pending or taps are blocked.
		if (gDM.iTutorialEndFlg == 1) {
			string thisDay = System.DateTime.Now.Year.ToString () + System.DateTime.Now.Month.ToString () + System.DateTime.Now.Day.ToString ();
			if (PlayerPrefs.GetString ("gameStart", string.Empty) != thisDay) {
				PlayerPrefs.SetString ("gameStart", thisDay);
				PlayerPrefs.Save ();
			}
			if (PlayerPrefs.GetInt ("EndingPlay") == 0 && bTapOKFlg) {
				FTM.bTimeAddFlg = true;
			}
		}

	}

	/// <summary>
	/// Starts the idle animation after a delay: 2 s and the Face clip for the base character, or 1
	/// s and the Body clip once skin exists. Callers usually stop CM's animation first and start
	/// this by name.
	/// </summary>
	IEnumerator defaultAnimationStart ()
	{
		yield return new WaitForSeconds (1.0f);
		if (gDM.iPartsNo [gSEM.iPartsNo2] < 1) {
			yield return new WaitForSeconds (1.0f);
			CM.changeAnimationName ("CharaStand@Face");
		} else {
			CM.changeAnimationName ("CharaStand@Body");
		}
		CM.playAnimation ();
	}

	/// <summary>
	/// Chooses the quota table (test, second run after a clear, or normal), then either builds the
	/// tutorial panel or shows the camera button, adds the settings button and builds the items.
	/// </summary>
	void chkTutorialEnd ()
	{

		if (bTestFlg) {
			// The gSEM array reference is taken as it is, so the array allocated in Awake is
			// dropped and both names see the same values.
			iItemValue = gSEM.iItemEnduranceValueTest;

		} else {
			if (gDM.clearFlg == 1) {
				iItemValue = gSEM.iItemEnduranceValueSecond;
			} else {
				iItemValue = gSEM.iItemEnduranceValue;
			}
		}


		if (gDM.iTutorialEndFlg == 0) {
			//チュートリアル
			goTutorialPanel = (GameObject)Instantiate (Resources.Load ("Prefabs/GameSecne/Tutorial/TutorialPanel"));
			uisTutorialPanel = goTutorialPanel.GetComponent<UISprite> ();
			MyLibrary.MyMethod.setParrent (ref goTutorialPanel, ref goUIPanel, Vector3.one, goTutorialPanel.transform.localPosition, string.Empty);
			// The steps already passed with the saved taps.
			for (int i = 10; i <= gDM.iTotalTapValue; i += 10) {
				// Example: with 25 saved taps the loop runs for 10 and 20, moving the panel from
				// step 1 to step 3.
				tutorialStep ();
			}
		} else {
			// While an ending is pending, the camera button is left out.
			if (PlayerPrefs.GetInt ("EndingPlay") == 0) {
				callPosCamera ();
			}
		}


		// Settingを設置
		goSettingBtn = MyLibrary.MyMethod._ObjectInstanceStartRetrun ("Prefabs/Common/BtnSettingWigdet", goUIPanel.transform);

		callItems ();
		// Unblocks the buttons that Awake blocked.
		BtnActController.MsButtonFlg = true;
	}

	/// <summary>
	/// Builds or refreshes the total counter, the item row and the gauges; in the last section,
	/// when gDM.iNowSection has reached gSEM.iSectionNum, it builds nothing. A repeat call reuses
	/// the existing objects and only recomputes counts and fills.
	/// </summary>
	public void callItems ()
	{

		//ノルマがSectionの最終のとき
		if (gDM.iNowSection >= gSEM.iSectionNum) {
			return;
		}

		if (!goTotalCounter) {
			//残りクリア回数
			goTotalCounter = MyLibrary.MyMethod._ObjectInstanceStartRetrun ("Prefabs/GameSecne/Counter/TotalCounter", goUIPanel.transform);
			uilTotalCounter = goTotalCounter.transform.FindChild ("Number").gameObject.GetComponent<UILabel> ();
			uisTotalCounterGuage = goTotalCounter.transform.FindChild ("Guage").gameObject.GetComponent<UISprite> ();
			uisTotalCounterText = goTotalCounter.transform.FindChild ("Text").gameObject.GetComponent<UISprite> ();

			// The second-to-last section gets the alternate text sprite; finishProduction repeats
			// this check.
			if (gDM.iNowSection == gSEM.iSectionNum - 2) {
				//最後から2番目
				uisTotalCounterText.spriteName = "gauge_text2";
			} else {
				uisTotalCounterText.spriteName = "gauge_text";
			}
		}

		changeCounterLabel ();
		if (!goItemParent && !goGuageParent) {

			goItemParent = MyLibrary.MyMethod._ObjectInstanceStartRetrun ("Prefabs/GameSecne/Item/Items", goUIPanel.transform);
			goGuageParent = MyLibrary.MyMethod._ObjectInstanceStartRetrun ("Prefabs/GameSecne/Counter/Guages", goUIPanel.transform);

		}

		//Desturoyと随時Random表示で対応させる
		//アイテム読み込み
		for (int i = 1; i <= gSEM.iMaxItemNum; i++) {
			if (!goItem [i]) {
				goItem [i] = goItemParent.transform.FindChild ("Item" + i.ToString ()).gameObject;
				goItemPos [i] = goItem [i].transform.localPosition;
			}

			// A stored count at or above the item's quota is lowered to one below it and saved, so
			// the item shows as almost full. Example: a quota of 50 with 50 stored becomes 49, a
			// fill of 0.98.
			if (gDM.iItemTapValue [gDM.iNowSection, i] >= iItemValue [i]) {
				gDM.iItemTapValue [gDM.iNowSection, i] = iItemValue [i] - 1;
				PlayerPrefs.SetInt ("iItem" + gDM.iNowSection + "_" + i.ToString () + "TapValue", gDM.iItemTapValue [gDM.iNowSection, i]);
				PlayerPrefs.Save ();
			}
			fTapPer = (float)gDM.iItemTapValue [gDM.iNowSection, i] / iItemValue [i];

			goGuage [i] = goGuageParent.transform.FindChild ("Guage" + i.ToString () + "/Guage").gameObject;

			uisGuage [i] = goGuage [i].GetComponent<UISprite> ();
			if (fTapPer == 1) {
				uisGuage [i].fillAmount = 1;
			} else {
				uisGuage [i].fillAmount = fTapPer;
			}
		}


		// Items 1 to 5 are read directly, which assumes gSEM.iMaxItemNum is at least 5.
		Item1Pos = goItem [1].transform.localPosition;
		Item2Pos = goItem [2].transform.localPosition;
		Item3Pos = goItem [3].transform.localPosition;
		Item4Pos = goItem [4].transform.localPosition;
		Item5Pos = goItem [5].transform.localPosition;

	}


	/// <summary>
	/// Tweens a full-screen black sprite to fChangeAlpha over fChangeTime, creating it on demand.
	/// With bDestroyFlg the object is destroyed when the tween ends and the field is cleared at
	/// once, so the next call makes a fresh one.
	/// </summary>
	public void blackAlpha (float fChangeTime = 1f, float fChangeAlpha = 1f, bool bDestroyFlg = false)
	{
		if (!goBlack) {
			goBlack = MyLibrary.MyMethod._ObjectInstanceStartRetrun ("Prefabs/Black", goUIPanel.transform);
		}

		TweenAlpha.Begin (goBlack, fChangeTime, fChangeAlpha);
		if (bDestroyFlg) {
			Destroy (goBlack, fChangeTime);
			goBlack = null;
			Resources.UnloadUnusedAssets ();
		}

	}


	/// <summary>
	/// Same pattern as blackAlpha with a white sprite and without the asset unload.
	/// </summary>
	public void whiteAlpha (float fChangeTime = 1f, float fChangeAlpha = 1f, bool bDestroyFlg = false)
	{
		if (!goWhite) {
			goWhite = MyLibrary.MyMethod._ObjectInstanceStartRetrun ("Prefabs/White", goUIPanel.transform);
		}

		TweenAlpha.Begin (goWhite, fChangeTime, fChangeAlpha);
		if (bDestroyFlg) {
			Destroy (goWhite, fChangeTime);
			goWhite = null;

		}
	}



	/// <summary>
	/// Shows the yes/no buttons and unblocks buttons; changeParts then rewires what each answer
	/// calls.
	/// </summary>
	public void callAnswerButton ()
	{
		goAnswerButton = MyLibrary.MyMethod._ObjectInstanceStartRetrun ("Prefabs/Event/AnswerButton", goUIPanel.transform);
		BtnActController.MsButtonFlg = true;
	}

	/// <summary>
	/// Applies the parts rolled for the section just entered: section 1 slots iPartsNo1 and 2,
	/// section 2 slot 3, section 3 slots 4 and 5, section 4 slots 6 and 7, section 5 slots 8 and 9,
	/// and section 7 the accessories. Section 6 applies nothing.
	/// </summary>
	void partsShow ()
	{

		switch (gDM.iNowSection) {
		case 1:
			callParts (gSEM.iPartsNo1);
			callParts (gSEM.iPartsNo2);
			break;
		case 2:
			callParts (gSEM.iPartsNo3);
			break;

		case 3:
			callParts (gSEM.iPartsNo4);
			callParts (gSEM.iPartsNo5);
			break;

		case 4:
			callParts (gSEM.iPartsNo6);
			callParts (gSEM.iPartsNo7);
			break;

		case 5:
			callParts (gSEM.iPartsNo8);
			callParts (gSEM.iPartsNo9);

			break;
			//アクセサリーor終了代替　Section6
		case 7:
			//アクセサリーor終了代替
			callParts (gSEM.iPartsNo10);
			break;

		default:
			break;
		}

	}

	/// <summary>
	/// Shows the line about the new part. The row in stLoadTextCommonVoice comes from the part
	/// number: section 6 uses iChangeParts - 1, section 7 uses the three accessory numbers as they
	/// are, and other sections use the part number minus one. Those other sections also read a
	/// second part's line from LoadCsvName_2 and join the lines with '@'.
	/// </summary>
	void partsMsgShow ()
	{
		GCtalkingframemanager.loadCSV (LoadCsvName);
		if (gDM.iNowSection == 6) {
			GCtalkingframemanager.commonTextChange (PlayerPrefs.GetInt ("iChangeParts") - 1);
			CM.StopAnimation ();
			StartCoroutine ("defaultAnimationStart");
		} else if (gDM.iNowSection == 7) {

			// In the accessory section the fever timer stops, and the items, gauges, settings
			// button and total counter are removed.
			FTM.bTimeAddFlg = false;
			FTM.fCourseTime = 0f;

			string addText;
			addText = GCtalkingframemanager.stLoadTextCommonVoice [gDM.iPartsNo [gSEM.iPartsNo10], 0];
			addText += "@";
			addText += GCtalkingframemanager.stLoadTextCommonVoice [gDM.iPartsNo [gSEM.iPartsNo10 + 1], 0];
			addText += "@";
			addText += GCtalkingframemanager.stLoadTextCommonVoice [gDM.iPartsNo [gSEM.iPartsNo10 + 2], 0];
			GCtalkingframemanager.ViewText (addText);
			//UI色々削除

			for (int i = 1; i <= gSEM.iMaxItemNum; i++) {
				Destroy (goItem [i]);
				goItem [i] = null;
				Destroy (goGuage [i]);
				goGuage [i] = null;
			}


			Destroy (goSettingBtn);
			goSettingBtn = null;
			Destroy (goTotalCounter);
			goTotalCounter = null;

			Resources.UnloadUnusedAssets ();

		} else {
			int addNum1 = 0;
			int addNum2 = 0;

			switch (gDM.iNowSection) {
			case 1://section 1
				addNum1 = gSEM.iPartsNo1;
				addNum2 = gSEM.iPartsNo2;
				break;
			case 2://section 2
				addNum1 = gSEM.iPartsNo3;
				addNum2 = 0;
				break;
			case 3://section 3
				addNum1 = gSEM.iPartsNo4;
				addNum2 = gSEM.iPartsNo5;
				break;
			case 4://section 4
				addNum1 = gSEM.iPartsNo6;
				addNum2 = gSEM.iPartsNo7;
				break;
			case 5://section 5
				addNum1 = gSEM.iPartsNo8;
				addNum2 = gSEM.iPartsNo9;
				break;
			default:
				break;
			}
			string addText;
			// The first line is read before LoadCsvName_2 is loaded, because that load refills the
			// same table that the second read uses.
			addText = GCtalkingframemanager.stLoadTextCommonVoice [gDM.iPartsNo [addNum1] - 1, 0];
			if (LoadCsvName_2 != string.Empty) {
				GCtalkingframemanager.loadCSV (LoadCsvName_2);
				addText += "@";
				addText += GCtalkingframemanager.stLoadTextCommonVoice [gDM.iPartsNo [addNum2] - 1, 0];
			}

			GCtalkingframemanager.ViewText (addText);



			CM.StopAnimation ();
			StartCoroutine ("defaultAnimationStart");
		}
	}

	//アニメーションの切り替え
	public IEnumerator newPartsProduction ()
	{
		// Plays the part reveal: a 3.5 s loading screen, then partsShow, a break effect and a
		// white flash fading over 2.5 s after 0.5 s, curtains opening over 3 s, and finally
		// partsMsgShow with the footer button enabled. skipEvent stops this coroutine by name and
		// does the same cleanup itself.
		Destroy (goAnswerButton);
		goAnswerButton = null;
		goSerifFotter.SetActive (false);

		goLoading = MyLibrary.MyMethod._ObjectInstanceStartRetrun ("Prefabs/Event/Loading", goUIPanel.transform);
		goLoadingMsg = MyLibrary.MyMethod._ObjectInstanceStartRetrun ("Prefabs/Event/LoadingMsg", goUIPanel.transform);
		goLoadingAnimation = MyLibrary.MyMethod._ObjectInstanceStartRetrun ("Prefabs/Event/LoadingAnimation", goUIPanel.transform);
		yield return new WaitForSeconds (3.5f);
		//パーツ製作完了
		Destroy (goLoading);
		goLoading = null;
		Destroy (goLoadingMsg);
		goLoadingMsg = null;
		Destroy (goLoadingAnimation);
		goLoadingAnimation = null;
		uisEyes.enabled = true;
		goChair.SetActive (true);
		goSerifFotter.SetActive (false);

		partsShow ();

		//パーツ製作完了エフェクト
		goBreakEffect = (GameObject)Instantiate (Resources.Load ("Prefabs/Common/Effect/BreakEffect"));
		MyLibrary.MyMethod.setParrent (ref goBreakEffect, ref goUIPanel, Vector3.one, new Vector3 (0, 0, 0), string.Empty);
		AudioManager.instance._SE_PlayVolume ("kaijyo", 0.4f);

		goWhite = MyLibrary.MyMethod._ObjectInstanceStartRetrun ("Prefabs/WhiteForOpEd", goUIPanel.transform);
		TweenAlpha.Begin (goWhite, 2.5f, 0);
		goWhite.GetComponent<TweenAlpha> ().delay = 0.5f;

		//完成率表示のカウンターを切り替えるならここで

		if (gDM.iNowSection < gSEM.iSectionNum) {
			changeCounterLabel ();

		}

		goCharaStand.SetActive (true);
		// Section 1 resets the eyelid and mouth offsets and sets the rolled eye sprite; section 3
		// resets the face.
		if (gDM.iNowSection == 1) {
			goMabuta.transform.localPosition = Vector3.zero;
			goMouth.transform.localPosition = Vector3.zero;

			uisEyes.spriteName = "face_eye" + gDM.iPartsNo [gDM.iNowSection].ToString ();
		} else if (gDM.iNowSection == 3) {
			GCtalkingframemanager.faceDefault ();
		}


		TweenAlpha.Begin (goBreakEffect, 3f, 0);
		// Curtains slide from the center out to x ±350 over the same 3 s as the effect fade.
		iTween.MoveTo (goCurtainRight, iTween.Hash ("x", 350, 
			"easeType", "linear", 
			"isLocal", true,
			"time", 3f));
		iTween.MoveTo (goCurtainLeft, iTween.Hash ("x", -350, 
			"easeType", "linear", 
			"isLocal", true,
			"time", 3f));
		AudioManager.instance._SE_PlayVolume ("curtain", 0.2f);
		yield return new WaitForSeconds (3f);
		Destroy (goBreakEffect);
		goBreakEffect = null;
		Destroy (goCurtainRight);
		goCurtainRight = null;

		Destroy (goCurtainLeft);
		goCurtainLeft = null;

		Destroy (goWhite);
		goWhite = null;

		goSerifFotter.SetActive (true);

		partsMsgShow ();
		goSerifFotterBtn.SetActive (true);
	}

	//作成完了！
	public void finishProduction ()
	{
		
		// Ends an event and resumes play. It rebuilds the items and camera button, forces the
		// music for the hour, and switches to the fever track if a fever was running. It then
		// re-enables taps, voice, the character collider, buttons, the idle animation and
		// blinking, and drops the illustration, the skip button and the second CSV name.
		callItems ();

		callPosCamera ();

		FTM.bTimeAddFlg = true;
		bEyesMoveFlg = false;
		callBgAndBGM (true);
		// A fever cut short by breakEffect gets its countdown flag, gauge, frame and music back
		// here.
		if (FTM.bFeverTimeFlg || FTM.bSuperFeverTimeFlg) {
			FTM.bFeverTimeMinusFlg = true;
			FTM.goGuage.SetActive (true);
			FTM.goWaku.SetActive (true);
			AudioManager.instance._BGM_StopALL ();
			AudioManager.instance._BGM_DestroyALL ();
			AudioManager.instance._BGM_SetData ("fever", false, fBGMVolume, true);
			AudioManager.instance._BGM_Play ("fever");
		} else {
			FTM.showHideFeverBtn ();
		}
		bTapOKFlg = true;
		GCtalkingframemanager.bVoiceOKFlg = true;
		GCtalkingframemanager.loadItemTapCSV ();
		if (goCharaStand) {
			bcCharaStand.enabled = true;
		}
		BtnActController.MsButtonFlg = true;
		bEffectFlg = false;
		StartCoroutine ("defaultAnimationStart");
		bMabatakiFlg = true;
		uisTotalCounterText = goTotalCounter.transform.FindChild ("Text").gameObject.GetComponent<UISprite> ();

		if (gDM.iNowSection == gSEM.iSectionNum - 2) {
			//最後から2番目
			uisTotalCounterText.spriteName = "gauge_text2";
		} else {
			uisTotalCounterText.spriteName = "gauge_text";
		}
		goTotalCounter.SetActive (true);
		goSettingBtn.SetActive (true);
		if (gDM.iNowSection >= 2 || gDM.clearFlg == 1) {
			AdsManager.instance.ctrlShowIcon (1, true);
		}
		Destroy (goIllust);
		goIllust = null;
		Destroy (goSkipEventBtn);
		goSkipEventBtn = null;
		LoadCsvName_2 = string.Empty;
	}

	/// <summary>
	/// Jumps to the end of an event. It stops breakEffect and newPartsProduction by name, destroys
	/// whichever event objects exist, applies the parts and shows their message. In section 6 it
	/// closes the parts change panel and goes straight to finishProduction.
	/// </summary>
	void skipEvent ()
	{

		StopCoroutine ("breakEffect");
		StopCoroutine ("newPartsProduction");

		if (goIllust) {
			Destroy (goIllust);
			goIllust = null;
		}
		if (goAnswerButton) {
			Destroy (goAnswerButton);
			goAnswerButton = null;
		}

		if (goLoading) {
			Destroy (goLoading);
			goLoading = null;
		}
		if (goLoadingMsg) {
			Destroy (goLoadingMsg);
			goLoadingMsg = null;
		}

		//パーツ製作完了エフェクト
		if (goBreakEffect) {
			Destroy (goBreakEffect);
			goBreakEffect = null;
		}


		if (goCurtainRight) {
			Destroy (goCurtainRight);
			goCurtainRight = null;
		}

		if (goCurtainLeft) {
			Destroy (goCurtainLeft);
			goCurtainLeft = null;
		}

		if (goWhite) {
			Destroy (goWhite);
			goWhite = null;
		}
		Destroy (goSkipEventBtn);
		goSkipEventBtn = null;

		Destroy (goLoadingAnimation);
		goLoadingAnimation = null;
		uisEyes.enabled = true;
		goChair.SetActive (true);
		GCtalkingframemanager.resetIndex ();

		partsShow ();

		goCharaStand.SetActive (true);
		bcCharaStand.enabled = true;

		if (gDM.iNowSection == 1) {
			goMabuta.transform.localPosition = Vector3.zero;
			goMouth.transform.localPosition = Vector3.zero;
		} else if (gDM.iNowSection >= 2) {
			GCtalkingframemanager.faceDefault ();
		}

		if (gDM.iNowSection != 6) {

			if (!goSerifFotter) {
				goSerifFotter = MyLibrary.MyMethod._ObjectInstanceStartRetrun ("Prefabs/GameSecne/FooterSerif", goUIPanel.transform);
				goSerifFotterBtn = goSerifFotter.transform.FindChild ("FooterBtn").gameObject;
			} else {
				goSerifFotter.SetActive (true);

			}
			partsMsgShow ();
			// The footer button now calls continueGame, which ends the event on the next tap.
			goSerifFotterBtn.gameObject.GetComponent<AppButtonManager> ().functionName = "continueGame";
			goSerifFotterBtn.SetActive (true);
		} else {

			Destroy (goPartsChangePanel);
			goPartsChangePanel = null;
			finishProduction ();
			itemAciveChange (true);
			itemAlphaChange (0.3f, 1f);
			Destroy (goSerifFotter);
			goSerifFotter = null;
			Resources.UnloadUnusedAssets ();
		}
	}

	/// <summary>
	/// Called from the footer after a part message; the final section goes to endingPlay, and
	/// others go back to play with the items fading in over 0.3 s.
	/// </summary>
	void continueGame ()
	{
		Destroy (goSerifFotter);
		goSerifFotter = null;
		if (gDM.iNowSection == gSEM.iSectionNum) {
			endingPlay ();
		} else {
			finishProduction ();
			itemAciveChange (true);
			itemAlphaChange (0.3f, 1f);
		}

	}

	/// <summary>
	/// Marks part iPartsSortNo of place iPartsPlace as collected, under GetData_{place}_{number}. The
	/// collection room reads these flags.
	/// </summary>
	void savePartsGetInfo (int iPartsPlace, int iPartsSortNo)
	{
		if (PlayerPrefs.GetInt ("GetData_" + iPartsPlace.ToString () + "_" + iPartsSortNo.ToString ()) == 0) {
			PlayerPrefs.SetInt ("GetData_" + iPartsPlace.ToString () + "_" + iPartsSortNo.ToString (), 1);
		}
	}

	//パーツ作成判定
	public void installingParts ()
	{
		// Rolls the parts for the section just entered and saves each as iPartsNo plus its slot,
		// along with its collected flag. Section 1 rolls slot iPartsNo1, sets the skin slot to 1
		// with iSkinChangeFlg and disables the character collider. Section 3 rolls two parts and
		// then fixes the personality. Sections 4 and 5 roll two parts each, section 7 draws three
		// different accessories, and section 6 rolls nothing.
		int iTmpPartsNo = 0;
		switch (gDM.iNowSection) {
		case 1:
			LoadCsvName = "/Event/Parts1";
			iTmpPartsNo = judgeParts (gSEM.iParts1ArrayPer);
			gDM.iPartsNo [gSEM.iPartsNo1] = iTmpPartsNo;
			PlayerPrefs.SetInt ("iPartsNo" + gSEM.iPartsNo1.ToString (), iTmpPartsNo);
			savePartsGetInfo (gSEM.iPartsNo1, iTmpPartsNo);

			LoadCsvName_2 = "/Event/Parts2";
			PlayerPrefs.SetInt ("iSkinChangeFlg", 1);
			gDM.iPartsNo [gSEM.iPartsNo2] = 1;
			goCharaStand.GetComponent<BoxCollider> ().enabled = false;
			PlayerPrefs.SetInt ("iPartsNo" + gSEM.iPartsNo2.ToString (), 1);
			savePartsGetInfo (gSEM.iPartsNo2, 1);
			break;
		case 2:
			LoadCsvName = "/Event/Parts3";
			iTmpPartsNo = judgeParts (gSEM.iParts3ArrayPer);
			gDM.iPartsNo [gSEM.iPartsNo3] = iTmpPartsNo;
			PlayerPrefs.SetInt ("iPartsNo" + gSEM.iPartsNo3.ToString (), iTmpPartsNo);
			savePartsGetInfo (gSEM.iPartsNo3, iTmpPartsNo);
			break;
		case 3:
			LoadCsvName = "/Event/Parts4";
			iTmpPartsNo = judgeParts (gSEM.iParts4ArrayPer);
			gDM.iPartsNo [gSEM.iPartsNo4] = iTmpPartsNo;
			PlayerPrefs.SetInt ("iPartsNo" + gSEM.iPartsNo4.ToString (), iTmpPartsNo);
			savePartsGetInfo (gSEM.iPartsNo4, iTmpPartsNo);
			LoadCsvName_2 = "/Event/Parts5";
			iTmpPartsNo = judgeParts (gSEM.iParts5ArrayPer);
			gDM.iPartsNo [gSEM.iPartsNo5] = iTmpPartsNo;
			PlayerPrefs.SetInt ("iPartsNo" + gSEM.iPartsNo5.ToString (), iTmpPartsNo);
			savePartsGetInfo (gSEM.iPartsNo5, iTmpPartsNo);
			// Runs after both section 3 parts are saved; it works from tap totals, not from parts.
			branchPersonality ();
			break;
		case 4:
			LoadCsvName = "/Event/Parts6";
			iTmpPartsNo = judgeParts (gSEM.iParts6ArrayPer);
			gDM.iPartsNo [gSEM.iPartsNo6] = iTmpPartsNo;
			PlayerPrefs.SetInt ("iPartsNo" + gSEM.iPartsNo6.ToString (), iTmpPartsNo);
			savePartsGetInfo (gSEM.iPartsNo6, iTmpPartsNo);

			LoadCsvName_2 = "/Event/Parts7";
			iTmpPartsNo = judgeParts (gSEM.iParts7ArrayPer);
			gDM.iPartsNo [gSEM.iPartsNo7] = iTmpPartsNo;
			PlayerPrefs.SetInt ("iPartsNo" + gSEM.iPartsNo7.ToString (), iTmpPartsNo);
			savePartsGetInfo (gSEM.iPartsNo7, iTmpPartsNo);
			break;
		case 5:
			LoadCsvName = "/Event/Parts8";
			iTmpPartsNo = judgeParts (gSEM.iParts8ArrayPer);
			gDM.iPartsNo [gSEM.iPartsNo8] = iTmpPartsNo;
			PlayerPrefs.SetInt ("iPartsNo" + gSEM.iPartsNo8.ToString (), iTmpPartsNo);
			savePartsGetInfo (gSEM.iPartsNo8, iTmpPartsNo);

			LoadCsvName_2 = "/Event/Parts9";
			iTmpPartsNo = judgeParts (gSEM.iParts9ArrayPer);
			gDM.iPartsNo [gSEM.iPartsNo9] = iTmpPartsNo;
			PlayerPrefs.SetInt ("iPartsNo" + gSEM.iPartsNo9.ToString (), iTmpPartsNo);
			savePartsGetInfo (gSEM.iPartsNo9, iTmpPartsNo);
			break;
			//アクセサリー
		case 7:
			LoadCsvName = "/Event/Accessory";

			// Three draws without repeats: each chosen entry is removed from iAccessoryArray and
			// iAccessoryArrayPer, and its weight is taken off iAccessoryPerTotal so the next pool
			// matches.
			for (int i = 0; i < 3; i++) {
				//アクセサリーは抽選値を読みだす
				iTmpPartsNo = judgeAccessory ();

				gDM.iPartsNo [gSEM.iPartsNo10 + i] = gSEM.iAccessoryArray [iTmpPartsNo];
				PlayerPrefs.SetInt ("iPartsNo" + (gSEM.iPartsNo10 + i).ToString (), gSEM.iAccessoryArray [iTmpPartsNo]);
				savePartsGetInfo (gSEM.iPartsNo10, gSEM.iAccessoryArray [iTmpPartsNo]);
				gSEM.iAccessoryArray.RemoveAt (iTmpPartsNo);
				// The weight is read before RemoveAt; after the removal the same index would hold
				// the next entry's weight.
				gSEM.iAccessoryPerTotal -= gSEM.iAccessoryArrayPer [iTmpPartsNo];
				//パーセント値も削除
				gSEM.iAccessoryArrayPer.RemoveAt (iTmpPartsNo);
			}

			break;
		}

		PlayerPrefs.Save ();
	}

	//パーツ作成判定
	int judgeParts (int[] iPartsArrayPer)
	{
		// Weighted draw: index i comes back with chance weight[i] divided by the total, and index
		// 0 never does. Example: weights {0, 2, 3} fill the pool with 1, 1, 2, 2, 2, and
		// Random.Range(0, 5) picks one, so part 2 comes up 3 times in 5. A total of 0 leaves an
		// empty pool and reading it throws.
		int iPerTotal = 0;
		for (int i = 1; i < iPartsArrayPer.Length; i++) {
			iPerTotal += iPartsArrayPer [i];
		}

		int[] ran = new int[iPerTotal];//合計を要素数として配列作成

		int iOffset = 0;
		for (int i = 1; i < iPartsArrayPer.Length; i++) {
			for (int j = 0; j < iPartsArrayPer [i]; j++) {
				ran [j + iOffset] = i;
			}
			iOffset += iPartsArrayPer [i];
		}
		int iRanNo = Random.Range (0, ran.Length);
		return ran [iRanNo];
	}

	//アクセサリー判定
	int judgeAccessory ()
	{

		// Same pool method as judgeParts over the current accessory weights; the result is an
		// index into iAccessoryArray, not an accessory number. The pool size is
		// gSEM.iAccessoryPerTotal, which installingParts and dataResetPrefs keep equal to the sum
		// of the weights from index 1.
		int[] ran = new int[gSEM.iAccessoryPerTotal];//合計を要素数として配列作成

		int iOffset = 0;
		for (int i = 1; i < gSEM.iAccessoryArrayPer.Count; i++) {
			for (int j = 0; j < gSEM.iAccessoryArrayPer [i]; j++) {
				ran [j + iOffset] = i;
			}
			iOffset += gSEM.iAccessoryArrayPer [i];
		}
		int iRanNo = Random.Range (0, ran.Length);
		return ran [iRanNo];
	}


	//性格判定
	//手数の多いほうで判定
	void branchPersonality ()
	{

		// Sums the taps on items 1, 2 and 4 over every section and picks the largest: item 1 gives
		// personality 1, item 2 gives 2 and item 4 gives 3. Ties go to the lower item; for
		// example, sums of 10, 12 and 12 give personality 2.
		int addNum1 = 0;
		int addNum2 = 0;
		int addNum3 = 0;
		for (int j = 1; j <= gSEM.iMaxItemNum; j++) {
			for (int i = 0; i < gSEM.iSectionNum; i++) {
				if (j == 1) {
					addNum1 += gDM.iItemTapValue [i, j];
				} else if (j == 2) {
					addNum2 += gDM.iItemTapValue [i, j];
				} else if (j == 4) {
					addNum3 += gDM.iItemTapValue [i, j];
				}
			}
		}
		if ((addNum1 >= addNum2 && addNum1 >= addNum3)) {
			gDM.iPersonality = 1;
		} else if (addNum2 > addNum1 && addNum2 >= addNum3) {
			gDM.iPersonality = 2;
		} else if (addNum3 > addNum1 && addNum3 > addNum2) {
			gDM.iPersonality = 3;
		} else {
			gDM.iPersonality = 1;
		}


		PlayerPrefs.SetInt ("iPersonality", gDM.iPersonality);
		PlayerPrefs.Save ();
	}



	/// <summary>
	/// Ends a section once its quota is met. It locks taps, blinking and fevers, switches to BGM4,
	/// advances gDM.iNowSection and resets the section total, and rolls the new parts. It then
	/// fades the items, closes the curtains and starts the event with its illustration and footer.
	/// bEffectFlg stays set until finishProduction or dataResetPrefs, so a second call returns at
	/// once.
	/// </summary>
	IEnumerator breakEffect (int iTargetNo)
	{
		if (bEffectFlg) {
			yield break;
		}

		AdsManager.instance.ctrlShowIcon (1, false);
		if (goCharaStand) {
			bcCharaStand.enabled = false;
			StopCoroutine ("girlTap");
		}

		bEffectFlg = true;
		FTM.bTimeAddFlg = false;
		FTM.fCourseTime = 0f;

		CM.StopAnimation ();

		AudioManager.instance._Audio_StopALL();
		AudioManager.instance._Audio_DestroyALL ();
		Resources.UnloadUnusedAssets();
		AudioManager.instance._BGM_SetData ("BGM4", false, fBGMVolume, true);
		AudioManager.instance._BGM_Play ("BGM4");

		// The section advance is saved before the roll, so installingParts sees the new section.
		// Example: leaving section 2 sets iNowSection to 3, which rolls slots 4 and 5.
		gDM.iNowSection++;
		PlayerPrefs.SetInt ("iNowSection", gDM.iNowSection);
		gDM.iTotalTapValue = 0;
		PlayerPrefs.SetInt ("iTotalTapValue", 0);




		if (gDM.iNowSection != 6) {
			installingParts ();
			// Reaching gSEM.iSectionNum marks the ending as pending, so a restart goes straight to
			// it through Start.
			if (gDM.iNowSection == gSEM.iSectionNum) {
				PlayerPrefs.SetInt ("EndingPlay", 1);
				PlayerPrefs.Save ();
			}
		}

		bMabatakiFlg = false;
		bEyesMoveFlg = true;
		bTapOKFlg = false;
		this.GCtalkingframemanager.bVoiceOKFlg = false;
		// An active fairy is removed along with both of its sounds and the cached iTween paths,
		// and any pending delFairy invoke is cancelled.
		if (FTM.goFairy) {
			Destroy (FTM.goFairy);
			FTM.goFairy = null;
			AudioManager.instance._SE_Stop ("Fairy1");
			AudioManager.instance._SE_Destroy ("Fairy1");
			AudioManager.instance._SE_Stop ("Fairy2");
			AudioManager.instance._SE_Destroy ("Fairy2");
			iTweenPath.paths.Clear ();
		}
		if (FTM.IsInvoking ("delFairy")) {
			FTM.CancelInvoke ("delFairy");
		} 

		//スーパーフィーバー・フィーバー・お助けウィジットの削除
		if (FTM.bFeverTimeFlg || FTM.bSuperFeverTimeFlg) {
			FTM.bFeverTimeMinusFlg = false;
			FTM.goGuage.SetActive (false);

		}
		FTM.showHideFeverBtn (false);

		if (FTM.goWaku) {
			FTM.goWaku.SetActive (false);

		}


		bMabatakiFlg = false;
		StopCoroutine ("WaitForIt");
		StopCoroutine ("moveEyes");
		fBlinkTime = 0;
		if (goSettingPanel) {
			closeSettingPanel ();
		}
		GCtalkingframemanager.hideSerif ();
		//裏でCounterを消しておく

		itemAlphaChange (1f, 0f);

		goGuageParent.SetActive (false);

		// Waits for the 1 s item fade before hiding the counter and the items.
		yield return new WaitForSeconds (1f);
		goTotalCounter.SetActive (false);

		itemAciveChange (false); 

		//エフェクト終わる頃にカーテンを閉じる
		callCurtain ();
		// The curtains start open at x ±350 and meet at 0 after fCurtainTime seconds.
		goCurtainRight.transform.localPosition = new Vector3 (350, 0, 0);
		goCurtainLeft.transform.localPosition = new Vector3 (-350, 0, 0);
		float fCurtainTime = 1f;
		iTween.MoveTo (goCurtainRight, iTween.Hash ("x", 0, 
			"easeType", "linear", 
			"isLocal", true,
			"time", fCurtainTime));
		iTween.MoveTo (goCurtainLeft, iTween.Hash ("x", 0, 
			"easeType", "linear", 
			"isLocal", true,
			"time", fCurtainTime));
		AudioManager.instance._SE_PlayVolume ("curtain", 0.2f);
		//インタースティシャル広告出す
		if (gDM.iNowSection >= 2) {
			AdsManager.instance.ctrlShowInters (true, 9999f);
		}
		yield return new WaitForSeconds (fCurtainTime);


		goCharaStand.SetActive (false);

		goSkipEventBtn = MyLibrary.MyMethod._ObjectInstanceStartRetrun ("Prefabs/Event/SkipEventBtn", goUIPanel.transform);
		// Section 6 shows the Manual prefab instead of a section illustration.
		if (gDM.iNowSection != 6) {
			goIllust = MyLibrary.MyMethod._ObjectInstanceStartRetrun ("Prefabs/Event/IllustSection" + gDM.iNowSection.ToString (), goUIPanel.transform);
		} else {
			goIllust = MyLibrary.MyMethod._ObjectInstanceStartRetrun ("Prefabs/Event/Manual", goUIPanel.transform);
		}
		TweenAlpha.Begin (goIllust, 0.5f, 1f);
		goChair.SetActive (false);
		// The footer is built here on first use, and the talking manager is given its text label.
		if (!goSerifFotter) {
			goSerifFotter = MyLibrary.MyMethod._ObjectInstanceStartRetrun ("Prefabs/GameSecne/FooterSerif", goUIPanel.transform);
			goSerifFotterBtn = goSerifFotter.transform.FindChild ("FooterBtn").gameObject;
			//この子供取ってる所はまずい
			gbmSerifFotter = (GameButtonManager)goSerifFotterBtn.GetComponent ("GameButtonManager");
			goDummyCollider = goSerifFotter.transform.FindChild ("dummyCollider").gameObject;

			GCtalkingframemanager.goTextField = goSerifFotter.transform.FindChild ("Text").gameObject;
			GCtalkingframemanager.uLbTextField = this.GCtalkingframemanager.goTextField != null ? GCtalkingframemanager.goTextField.GetComponent ("UILabel") as UILabel : null;
		} else {
			goSerifFotter.SetActive (true);

		}
		GCtalkingframemanager.loadEventCSV ();
		BtnActController.MsButtonFlg = true;
		GCtalkingframemanager.StartTalkingEvent ();

		Resources.UnloadUnusedAssets ();
	}

	//パーツ呼び出し(PartsPlace パーツ位置 ：Default "")
	public void callParts (int iPartsPlace)
	{
		// Applies one slot's saved part to the character. Most slots show only once the section
		// passes the one that rolls them, or while the gallery flag is set. The skin slot rebuilds
		// the whole character through callMainChara, so the slots after it must be applied again.
		// Eye and skin slots holding 0 do nothing.
		if (iPartsPlace == gSEM.iPartsNo1 && gDM.iPartsNo [gSEM.iPartsNo1] >= 1) {
			//目
			uisEyes.spriteName = "face_eye" + gDM.iPartsNo [gSEM.iPartsNo1].ToString ();
			goEyes.transform.localPosition = Vector3.zero;
			if (!bEffectFlg && gDM.iPartsNo [gSEM.iPartsNo1] >= 1) {
				uisEyes.enabled = true;
			}
		} else if (iPartsPlace == gSEM.iPartsNo2 && gDM.iPartsNo [gSEM.iPartsNo2] >= 1) {
			//肌
			if (goCharaStand) {
				Destroy (goCharaStand);
				goCharaStand = null;
			}
			// The rebuild uses the skin prefab because this slot now holds at least 1.
			callMainChara ();
			GCtalkingframemanager.faceDefault ();
		} else if (iPartsPlace == gSEM.iPartsNo3) {
			//髪
			if (gDM.iNowSection >= 2 || gDM.bGalleryFlg) {

				goHairGroup.SetActive (true);

				goHairFrontWidget = goHairGroup.transform.FindChild ("HairFrontWidget").gameObject;
				uisHairFrontWidget = goHairFrontWidget.transform.FindChild ("HairFront").gameObject.GetComponent<UISprite> ();
				uisHairFrontWidget.spriteName = "Hair" + gDM.iPartsNo [iPartsPlace].ToString () + "_front";
				goHairBuckWidget = goHairGroup.transform.FindChild ("HairBuckWidget").gameObject;
				uisHairBuckWidget = goHairBuckWidget.transform.FindChild ("HairBuck").gameObject.GetComponent<UISprite> ();
				uisHairBuckWidget.spriteName = "Hair" + gDM.iPartsNo [iPartsPlace].ToString () + "_buck";
				// Hair 1 gives the back hair depth 70 and other hair depth 8.
				if (gDM.iPartsNo [iPartsPlace] == 1) {
					uisHairBuckWidget.depth = 70;
				} else {
					uisHairBuckWidget.depth = 8;
				}

				//ヘアバンが装着されていたら反映
				if (goHairOption) {
					goHairOption.SetActive (false);
				}

				// Hair 5 and 8 show an extra child named HairGroup5 or HairGroup8; any earlier
				// option is hidden first.
				if (gDM.iPartsNo [gSEM.iPartsNo3] == 5 || gDM.iPartsNo [gSEM.iPartsNo3] == 8) {
					goHairOption = goHairGroup.transform.FindChild ("HairGroup" + gDM.iPartsNo [gSEM.iPartsNo3].ToString ()).gameObject;
					goHairOption.SetActive (true);

				}

				//ハートなら前髪
				goFace.transform.FindChild ("Face2").gameObject.SetActive (false);

			}  		
		} else if (iPartsPlace == gSEM.iPartsNo4) {
			if (gDM.iNowSection >= 3 || gDM.bGalleryFlg) {

				uisHeadDress.spriteName = "headdress" + gDM.iPartsNo [iPartsPlace].ToString ();
				goHeadDress.SetActive (true);
			}
		} else if (iPartsPlace == gSEM.iPartsNo5) {
			if (gDM.iNowSection >= 3 || gDM.bGalleryFlg) {
				uisSoxLeft.spriteName = "sox" + gDM.iPartsNo [iPartsPlace].ToString () + "_left";
				uisSoxRight.spriteName = "sox" + gDM.iPartsNo [iPartsPlace].ToString () + "_rite";
				goSoxLeft.SetActive (true);
				goSoxRight.SetActive (true);
			}
		} else if (iPartsPlace == gSEM.iPartsNo6) {
			if (gDM.iNowSection >= 4 || gDM.bGalleryFlg) {
				uisBottoms.spriteName = "botomusu" + gDM.iPartsNo [iPartsPlace].ToString ();
				goBottoms.SetActive (true);

			}
		} else if (iPartsPlace == gSEM.iPartsNo7) {
			if (gDM.iNowSection >= 4 || gDM.bGalleryFlg) {
				uisChoker.spriteName = "choker" + gDM.iPartsNo [iPartsPlace].ToString ();
				goChoker.SetActive (true);
			}
		} else if (iPartsPlace == gSEM.iPartsNo8) {
			if (gDM.iNowSection >= 5 || gDM.bGalleryFlg) {
				// Tops 7 and 8 use one sprite; other tops are split into _1 under Chest and _2
				// under Chest/Bast.
				if (gDM.iPartsNo [iPartsPlace] == 7 || gDM.iPartsNo [iPartsPlace] == 8) {
					//ひらひらじゃないものは3だけ
					uisTops.spriteName = "tops" + gDM.iPartsNo [iPartsPlace].ToString ();
					goTops.SetActive (true);
				} else {
					uisTops.spriteName = "tops" + gDM.iPartsNo [iPartsPlace].ToString () + "_1";
					goTops.SetActive (true);
					uisTops2.spriteName = "tops" + gDM.iPartsNo [iPartsPlace].ToString () + "_2";
					goTops2.SetActive (true);
				}
			}
		} else if (iPartsPlace == gSEM.iPartsNo9) {
			if (gDM.iNowSection >= 5 || gDM.bGalleryFlg) {
				uisApron.spriteName = "apron" + gDM.iPartsNo [iPartsPlace].ToString ();
				goApron.SetActive (true);
			}

		} else if (iPartsPlace == gSEM.iPartsNo10) {
			// Accessories use three consecutive slots starting at iPartsNo10.
			if (gDM.iNowSection >= 7 || gDM.bGalleryFlg) {
				goAccessory1 = callAccessory (iPartsPlace);
				goAccessory2 = callAccessory (iPartsPlace + 1);
				goAccessory3 = callAccessory (iPartsPlace + 2);
			}
		}
	}

	//アクセサリー
	public GameObject callAccessory (int iAccessoryNo)
	{
		// Builds one accessory for slot iAccessoryNo and returns it; the part number chooses the
		// prefab, parent, offset and depth. Number 12 is a separate wing prefab on the chest, and
		// every other number shares AccessoryParts with the sprite accessory_N.
		GameObject goPartsTmp;

		//翼はお腹に
		if (gDM.iPartsNo [iAccessoryNo] == 12) {
			goPartsTmp = (GameObject)Instantiate (Resources.Load ("Prefabs/GameSecne/Accessory/AccessoryWing"));
			MyLibrary.MyMethod.setParrent (ref goPartsTmp, ref goChest, Vector3.one, new Vector3 (0, 0, 0), string.Empty);
		} else {
			goPartsTmp = (GameObject)Instantiate (Resources.Load ("Prefabs/GameSecne/Accessory/AccessoryParts"));

			switch (gDM.iPartsNo [iAccessoryNo]) {
			case 1:
			case 2:
			case 3:
			case 4:
			case 8:
			case 9:
				//顔につける
				tmpObjPos = Vector3.zero;
				parentObj = goFace;
				break;
			case 5:
				tmpObjPos = Vector3.zero;
				parentObj = goCharaStand;
				break;
			case 6:
				// Number 6 is parented to the right arm widget at minus the widget's own x and y,
				// which cancels the arm offset while the widget is unscaled and unrotated. The arm
				// sprite is hidden and bArmChangeFlg is cleared.
				tmpObjPos = new Vector3 (goArmRightWidget.transform.localPosition.x * -1, goArmRightWidget.transform.localPosition.y * -1, 0);
				parentObj = goArmRightWidget;
				uisArmRight.enabled = false;
				bArmChangeFlg = false;
				break;
			case 7:
				tmpObjPos = Vector3.zero;
				parentObj = goCharaStand;
				break;
			case 10:
				parentObj = goHeadGroup;
				// Number 10 cancels the head group's y offset in the same way.
				tmpObjPos = new Vector3 (0, goHeadGroup.transform.localPosition.y * -1, 0);
				break;
			case 11:
				parentObj = goChest;
				tmpObjPos = Vector3.zero;
				break;
			default:
				parentObj = goCharaStand;
				tmpObjPos = Vector3.zero;
				break;
			}
			MyLibrary.MyMethod.setParrent (ref goPartsTmp, ref parentObj, Vector3.one, tmpObjPos, string.Empty);
			goPartsTmp.transform.localRotation = Quaternion.Euler (0f, 0f, 0f);
			widgetRotateReset ();
			UISprite uisTmp = goPartsTmp.GetComponent<UISprite> ();
			uisTmp.spriteName = "accessory_" + gDM.iPartsNo [iAccessoryNo].ToString ();
			// Fixed depths by number: 2 gets 77, 3 and 11 get 69, 5 gets 120, 7 gets 5, 9 gets 80
			// and 10 gets 100; others keep the prefab depth.
			if (gDM.iPartsNo [iAccessoryNo] == 2) {
				uisTmp.depth = 77;
			} else if (gDM.iPartsNo [iAccessoryNo] == 3) {
				uisTmp.depth = 69;
			} else if (gDM.iPartsNo [iAccessoryNo] == 5) {
				//肌が変わっても並ぶように
				uisTmp.depth = 120;
			} else if (gDM.iPartsNo [iAccessoryNo] == 7) {
				//肌が変わっても奥に要かなく
				uisTmp.depth = 5;
			} else if (gDM.iPartsNo [iAccessoryNo] == 9) {
				uisTmp.depth = 80;
			} else if (gDM.iPartsNo [iAccessoryNo] == 10) {
				uisTmp.depth = 100;
			} else if (gDM.iPartsNo [iAccessoryNo] == 11) {
				uisTmp.depth = 69;
			}
			// parentObj and tmpObjPos are fields passed by ref to setParrent; parentObj is cleared
			// after each use.
			parentObj = null;
		}

		goPartsTmp.transform.localRotation = Quaternion.Euler (0, 0, 0);
		return goPartsTmp;
	}

	/// <summary>
	/// Sets legs, face, body and both hair widgets back to zero rotation after an accessory is
	/// attached; the hair paths must exist, which holds only for the skin prefab.
	/// </summary>
	void widgetRotateReset ()
	{
		//パーツの時にWidgetを回転させる変更してから、BodyにパーツにRotationしていると動きに影響がでる
		//そのため、とりあえず回転はさせない
		goLegLeftWidget.transform.localRotation = Quaternion.Euler (0f, 0f, 0f);
		goLegRightWidget.transform.localRotation = Quaternion.Euler (0f, 0f, 0f);
		goFace.transform.localRotation = Quaternion.Euler (0f, 0f, 0f);
		goCharaStand.transform.FindChild ("Body-NoAnimation").gameObject.transform.localRotation = Quaternion.Euler (0f, 0f, 0f);
		goHeadGroup.transform.FindChild ("HairGroup/HairFrontWidget").gameObject.transform.localRotation = Quaternion.Euler (0f, 0f, 0f);
		goHeadGroup.transform.FindChild ("HairGroup/HairBuckWidget").gameObject.transform.localRotation = Quaternion.Euler (0f, 0f, 0f);
	}

	/// <summary>
	/// Offers to replace the part in iPartsPlace: Yes calls changePartsExec with that slot, and No
	/// opens the parts change panel. The footer's own button and its dummy collider are hidden
	/// while the answers show.
	/// </summary>
	void changeParts (int iPartsPlace = 0)
	{
		callAnswerButton ();
		goSerifFotter.SetActive (true);
		goSerifFotterBtn.SetActive (false);
		//完成演出で、アクションを起こせないようにしているDummyをOFFにしているのに、「ハイ」のボタンを押すと再度ONになる(生き返る)挙動が起きるので、見えないようにしておく
		goDummyCollider = goSerifFotter.transform.FindChild ("dummyCollider").gameObject;
		goDummyCollider.SetActive (false);
		//パーツ入力とイベント判定
		GameObject goBtnYes = goAnswerButton.transform.FindChild ("BtnYes").gameObject;
		goBtnYes.gameObject.GetComponent<AppButtonManager> ().intArgument = iPartsPlace;
		goBtnYes.gameObject.GetComponent<AppButtonManager> ().functionName = "changePartsExec";
		GameObject goBtnNo = goAnswerButton.transform.FindChild ("BtnNo").gameObject;
		goBtnNo.gameObject.GetComponent<AppButtonManager> ().intArgument = iPartsPlace;
		goBtnNo.gameObject.GetComponent<AppButtonManager> ().functionName = "callPartsChangePanel";
		Destroy (goPartsChangePanel);
		goPartsChangePanel = null;
	}

	//変更の場合
	void changePartsExec (int iPartsPlace = 0)
	{
		// Rerolls one slot with its weight table and CSV; any slot number not listed falls to slot
		// 9's table. A draw equal to the current part calls this method again until a different
		// part comes up. The new part is then saved, recorded as iChangeParts for the section 6
		// message, and shown through newPartsProduction.
		int[] iTmpArray;
		switch (iPartsPlace) {
		case 1:
			LoadCsvName = "/Event/Parts1";
			iTmpArray = gSEM.iParts1ArrayPer;
			break;
		case 3:
			LoadCsvName = "/Event/Parts3";
			iTmpArray = gSEM.iParts3ArrayPer;
			break;
		case 4:
			LoadCsvName = "/Event/Parts4";
			iTmpArray = gSEM.iParts4ArrayPer;
			break;
		case 5:
			LoadCsvName = "/Event/Parts5";
			iTmpArray = gSEM.iParts5ArrayPer;
			break;
		case 6:
			LoadCsvName = "/Event/Parts6";
			iTmpArray = gSEM.iParts6ArrayPer;
			break;
		case 7:
			LoadCsvName = "/Event/Parts7";
			iTmpArray = gSEM.iParts7ArrayPer;
			break;
		case 8:
			LoadCsvName = "/Event/Parts8";
			iTmpArray = gSEM.iParts8ArrayPer;
			// The new top may not be split, so the second top sprite is hidden before callParts
			// sets the tops.
			goTops2.SetActive (false);
			break;
		default:
			LoadCsvName = "/Event/Parts9";
			iTmpArray = gSEM.iParts9ArrayPer;
			break;

		}
		int iTmpPartsNo = judgeParts (iTmpArray);
		//違うかチェック
		if (gDM.iPartsNo [iPartsPlace] == iTmpPartsNo) {
			changePartsExec (iPartsPlace);
			return;
		}
		//判定結果反映
		gDM.iPartsNo [iPartsPlace] = iTmpPartsNo;
		PlayerPrefs.SetInt ("iPartsNo" + iPartsPlace.ToString (), iTmpPartsNo);
		PlayerPrefs.SetInt ("iChangeParts", iTmpPartsNo);
		savePartsGetInfo (iPartsPlace, iTmpPartsNo);
		Destroy (goAnswerButton);
		goAnswerButton = null;
		callParts (iPartsPlace);
		StartCoroutine ("newPartsProduction");
		if (iPartsPlace == gSEM.iPartsNo1) {
			//目
			uisEyes.spriteName = "face_eye" + iTmpPartsNo.ToString ();
		}
	}

	/// <summary>
	/// Replaces the yes/no buttons with the parts change panel and hides the illustration and the
	/// footer.
	/// </summary>
	public void callPartsChangePanel ()
	{
		if (goAnswerButton) {
			Destroy (goAnswerButton);
			goAnswerButton = null;
		}

		goPartsChangePanel = MyLibrary.MyMethod._ObjectInstanceStartRetrun ("Prefabs/Event/PartsChangePanel", goUIPanel.transform);
		if (goIllust) {
			goIllust.SetActive (false);
		}
		goSerifFotter.SetActive (false);

	}

	/// <summary>
	/// Closes the panel and the talk, shows the character and chair, and opens the curtains over 3
	/// s; the curtain fields are cleared at once while the objects are destroyed after the tween.
	/// </summary>
	void delPartsChangePanel ()
	{
		Destroy (goPartsChangePanel);
		goPartsChangePanel = null;
		GCtalkingframemanager.EndTalking ();
		goCharaStand.SetActive (true);
		goChair.SetActive (true);
		iTween.MoveTo (goCurtainRight, iTween.Hash ("x", 350, 
			"easeType", "linear", 
			"isLocal", true,
			"time", 3f));
		iTween.MoveTo (goCurtainLeft, iTween.Hash ("x", -350, 
			"easeType", "linear", 
			"isLocal", true,
			"time", 3f));
		AudioManager.instance._SE_PlayVolume ("curtain", 0.2f);
		Destroy (goCurtainRight, 3f);
		goCurtainRight = null;
		Destroy (goCurtainLeft, 3f);
		goCurtainLeft = null;
	}



	//フルスクリーン白ドラム
	public void callDummyColliderFull ()
	{
		goDummyColliderFull = MyLibrary.MyMethod._ObjectInstanceStartRetrun ("Prefabs/GameSecne/DummyColliderFull", goUIPanel.transform);
	}


	/// <summary>
	/// Opens webViewURL in a web view with a close button, raises the overlay to depth 6000 and
	/// hides the settings panel; delWebView or OnApplicationPause undoes this.
	/// </summary>
	public void callWebView ()
	{

		goWebViewClose = MyLibrary.MyMethod._ObjectInstanceStartRetrun ("Prefabs/Common/WebViewClose", goUIPanel.transform);
		WebViewManager.instance.setShow (webViewURL, 50, 50, 250, 50);
		delOverlay ();
		callOverlay (6000);
		goSettingPanel.SetActive (false);
	}

	/// <summary>
	/// Closing runs through closeSettingPanel, so play resumes rather than going back to settings.
	/// </summary>
	public void delWebView ()
	{

		closeSettingPanel ();
		Destroy (goWebViewClose);
		goWebViewClose = null;
		Resources.UnloadUnusedAssets ();
		WebViewManager.instance.setHide ();
	}


	//設定を開く
	public void callSetting ()
	{
		//フィパーダリフィーバー中なら開かせない
		if (FTM.bFeverTimeFlg || FTM.bSuperFeverTimeFlg || bEffectFlg || gDM.iTutorialEndFlg == 0) {
			return;
		}
		// Opens settings and pauses play: taps, the fever timer, the fairy, fever buttons, items,
		// character, counter and camera are all turned off, and closeSettingPanel turns them back
		// on. Nothing happens during a fever, an event or the tutorial.
		callOverlay (600);
		bTapOKFlg = false;
		AdsManager.instance.ctrlShowIcon (1, false);
		// Every third opening shows an interstitial: the count goes 1, 2, 3, then resets to 0 with
		// the ad.
		iSettingShowCnt++;
		if (iSettingShowCnt % 3 == 0) {
			iSettingShowCnt = 0;
			AdsManager.instance.ctrlShowInters (true, 9999f);
		}
		GCtalkingframemanager.hideSerif ();
		FTM.delFairy ();
		FTM.bTimeAddFlg = false;
		bTapOKFlg = false;
		goSettingPanel = MyLibrary.MyMethod._ObjectInstanceStartRetrun ("Prefabs/GameSecne/SettingPanel", goUIPanel.transform);
		goSoundSettingBtn = goSettingPanel.transform.FindChild ("MngFrameSound/Sound").gameObject;
		uisSoundSettingBtn = goSoundSettingBtn.GetComponent<UISprite> ();
		if (!gDM.bSoundFlg) {
			uisSoundSettingBtn.spriteName = "button_off";
		}
		goGyroSettingBtn = goSettingPanel.transform.FindChild ("MngFrameSound/Gyro").gameObject;
		uisGyroSettingBtn = goGyroSettingBtn.GetComponent<UISprite> ();
		if (!gDM.bGyroFlg) {
			uisGyroSettingBtn.spriteName = "button_off";
		}
		// A review already given greys out and disables its button.
		if (gDM.getReviewFlg () == 1) {
			goReviewBtn = goSettingPanel.transform.FindChild ("Btn/Review").gameObject;
			uisReviewBtn = goReviewBtn.GetComponent<UISprite> ();
			uisReviewBtn.color = new Color (0.20f, 0.20f, 0.20f, 1.0f);
			bcReviewBtn = goReviewBtn.GetComponent<BoxCollider> ();
			bcReviewBtn.enabled = false;
		}
		//Twitterボタンのボタン描写
		if (this.chkTweetDate ()) {
		} else {
			// During the tweet cooldown the Twitter frame is drawn at alpha 0.16.
			goSettingPanel.transform.FindChild ("Btn/Twitter/MngFrame").gameObject.GetComponent<UISprite> ().alpha = 0.16f;
		}
	
		FTM.showHideFeverBtn (false);
		itemOnOff (false);

		goCharaStand.SetActive (false);
		goSettingBtn.SetActive (false);
		goTotalCounter.SetActive (false);
		goPosCamera.SetActive (false);

	}

	/// <summary>
	/// Undoes callSetting. In the gallery only the panel and the overlay are removed. Otherwise
	/// taps, the timer, items, character, fever buttons, counter and camera come back and the idle
	/// animation restarts.
	/// </summary>
	public void closeSettingPanel ()
	{

		if (!gDM.bGalleryFlg) {
			if (gDM.iNowSection >= 2 || gDM.clearFlg == 1) {
				AdsManager.instance.ctrlShowIcon (1, true);
			}
		}
		if (!gDM.bGalleryFlg) {

			FTM.bTimeAddFlg = true;
			AudioManager.instance._SE_Play ("Cancel");
			itemOnOff (true);
			goCharaStand.SetActive (true);
			StartCoroutine ("defaultAnimationStart");
			goSettingBtn.SetActive (true);
			FTM.setSuperFeverBtn ();
			FTM.setFeverBtn ();
			FTM.showHideFeverBtn (true);
			bTapOKFlg = true;
			goTotalCounter.SetActive (true);
			callPosCamera ();
		}

		AudioManager.instance._VOICE_Destroy ("System/Setting");
		BtnActController.MsButtonFlg = true;
		Destroy (goSettingPanel);
		goSettingPanel = null;
		goGyroSettingBtn = null;
		goSoundSettingBtn = null;
		delOverlay ();
		Resources.UnloadUnusedAssets ();
	}

	/// <summary>
	/// Shows or hides the item and gauge parents together; both must exist.
	/// </summary>
	public void itemOnOff (bool bOnOff)
	{
		goItemParent.SetActive (bOnOff);
		goGuageParent.SetActive (bOnOff);
	}


	//女の子をタップ
	public IEnumerator girlTap ()
	{
		// A tap on the character counts as a tap on a random item, plays its own sound and a 1.5 s
		// move clip, then restarts the idle animation. Before the skin part the clip is Move with
		// the eye sprite face_eye_meka2, and after it the clip is MoveSkin. bGirlTapFlg is read by
		// itemTap during randomTap, because a coroutine runs up to its first yield inside
		// StartCoroutine, so the item tap sound is skipped.
		if (gDM.iTutorialEndFlg == 0 || !bTapOKFlg || bEndingPlay || bEffectFlg || gDM.bGalleryFlg) {
			yield break;
		}
		bGirlTapFlg = true;
		randomTap ();
		girlTapSE ();
		CM.StopAnimation ();
		if (PlayerPrefs.GetInt ("iSkinChangeFlg", 0) == 0) {
			CM.changeAnimationName ("CharaStand@Move");
			uisEyes.spriteName = "face_eye_meka2";
		} else {
			CM.changeAnimationName ("CharaStand@MoveSkin");
		}
		CM.playAnimation ();
		bGirlMoveFlg = false;
		yield return new WaitForSeconds (1.5f);
		//プレハブにアニメーションがくっついてたら切れる
		CM.StopAnimation ();
		StartCoroutine ("defaultAnimationStart");
		if (PlayerPrefs.GetInt ("iSkinChangeFlg", 0) == 0) {
			uisEyes.spriteName = "face_eye_meka1";
		}

	}

	//女の子をタップした時の音
	void girlTapSE ()
	{
		AudioManager.instance._SE_PlayVolume ("tapGirl", 0.2f);
	}

	//此処から
	public void randomTap ()
	{
		if (gDM.iTutorialEndFlg == 0 || !bTapOKFlg || bEndingPlay) {
			return;
		}
		// With two or more targets one is picked at random, and with one it is used directly; an
		// empty list throws at index 0.
		if (gDM.iRandomTarget.Count >= 2) {
			iRandomNumber = gDM.iRandomTarget [Random.Range (0, gDM.iRandomTarget.Count)];
		} else {
			iRandomNumber = gDM.iRandomTarget [0];
		}

		StartCoroutine ("itemTap", iRandomNumber);
	}

	/// <summary>
	/// Advances the tutorial page. With iTutorialEnd 5, step 2 shows Tutorial2 and step 3 adds the
	/// tap cursor. Step 4 swaps in a settings cursor bobbing 10 units up and down. Step 5 removes
	/// both, saves the tutorial as finished, shows the camera button and starts the fever timer.
	/// </summary>
	void tutorialStep ()
	{

		iTutorialStep++;

		if (iTutorialStep >= iTutorialEnd) {
			Destroy (goTutorialCursor);
			goTutorialCursor = null;
			Destroy (goTutorialPanel);
			goTutorialPanel = null;
			gDM.iTutorialEndFlg = 1;
			PlayerPrefs.SetInt ("iTutorialEndFlg", 1);
			callPosCamera ();
			FTM.bTimeAddFlg = true;
		} else {
			if (iTutorialStep == iTutorialEnd - 2) {
				goTutorialCursor = MyLibrary.MyMethod._ObjectInstanceStartRetrun ("Prefabs/GameSecne/Tutorial/Cursor", goUIPanel.transform);
			} else if (iTutorialStep == iTutorialEnd - 1) {
				Destroy (goTutorialCursor);
				goTutorialCursor = null;
				goTutorialCursor = MyLibrary.MyMethod._ObjectInstanceStartRetrun ("Prefabs/GameSecne/Tutorial/CursorSetting", goUIPanel.transform);
				iTween.MoveTo (goTutorialCursor, iTween.Hash ("y", goTutorialCursor.transform.localPosition.y - 10, 
					"easeType", "linear",
					"isLocal", true,
					"time", 2f,
					"looptype", iTween.LoopType.pingPong));
			}

			uisTutorialPanel.spriteName = "Tutorial" + iTutorialStep.ToString ();
		}
	}

	/// <summary>
	/// Shows the taps left in the section, floored at 0, and fills the total gauge with the share
	/// used. Example: a section quota of 100 with 30 taps shows 70 and a fill of 0.3; 130 taps show
	/// 0 and compute a fill of 1.3.
	/// </summary>
	void changeCounterLabel ()
	{

		int iDefTime = iItemValue [gDM.iNowSection] - gDM.iTotalTapValue;
		if (iDefTime < 0) {
			iDefTime = 0;
		}
		uilTotalCounter.text = iDefTime.ToString ();

		fTapPer = (float)gDM.iTotalTapValue / iItemValue [gDM.iNowSection];
		uisTotalCounterGuage.fillAmount = fTapPer;
	}


	//タップしたら　ターゲット番号を入れて実行する
	public IEnumerator itemTap (int iTargetNo = 0)
	{
		// Main tap handler. It adds gSEM.iTapKeisu to the item's and the section's counts, saves
		// them at once, and updates the counters, effect, +N label and shake. Then it either
		// starts breakEffect when the section quota is reached or plays a tap line or tutorial
		// step. Blinking pauses and resumes after 1 s.
		if (!bTapOKFlg || bEndingPlay || gDM.bGalleryFlg) {
			yield break;
		}
		bMabatakiFlg = false;
		uisaMabuta.enabled = false;
		fBlinkTime = 0;
		StopCoroutine ("WaitForIt");
		StopCoroutine ("moveEyes");
		bEyesMoveFlg = false;
		// Example: coefficient 3 on item 2 in section 4 adds 3 to iItemTapValue[4, 2] and to
		// iTotalTapValue, saved under iItem4_2TapValue.
		gDM.iItemTapValue [gDM.iNowSection, iTargetNo] += gSEM.iTapKeisu;
		PlayerPrefs.SetInt ("iItem" + gDM.iNowSection + "_" + iTargetNo.ToString () + "TapValue", gDM.iItemTapValue [gDM.iNowSection, iTargetNo]);
		gDM.iTotalTapValue += gSEM.iTapKeisu;
		PlayerPrefs.SetInt ("iTotalTapValue", gDM.iTotalTapValue);
		PlayerPrefs.Save ();

		changeCounterLabel ();


		string serifType = string.Empty;
		//女の子タップフラグ
		if (!bGirlTapFlg) {
			tapSE ();
		}
		serifType = "ItemTap";


		switch (iTargetNo) {
		case 0:
			effectPos = new Vector3 (0, 0, 0);//ItemGaugeParentから実行するので必要に応じて移動しましょう。
			break;
		case 1:
			effectPos = Item1Pos;
			break;
		case 2:
			effectPos = Item2Pos;
			break;
		case 3:
			effectPos = Item3Pos;
			break;
		case 4:
			effectPos = Item4Pos;
			break;
		case 5:
			effectPos = Item5Pos;
			break;
		}

		GameObject particles;
		particles = (GameObject)Instantiate (goTapEffect);
		MyLibrary.MyMethod.setParrent (ref particles, ref goUIPanel, Vector3.one, Vector3.zero, "Under");
		particles.transform.localPosition = effectPos;

		// Started after effectPos is set, because it reads that field for its label.
		StartCoroutine ("waitForAddTapMob");

		fTapPer = (float)gDM.iItemTapValue [gDM.iNowSection, iTargetNo] / iItemValue [iTargetNo];

		uisGuage [iTargetNo].fillAmount = fTapPer;
		StartCoroutine ("shakeItem", iTargetNo);
	
	
		// Quota met: the settings and camera buttons are hidden, buttons are blocked, and
		// breakEffect runs up to its first wait before this method continues.
		if (iItemValue [gDM.iNowSection] - gDM.iTotalTapValue <= 0) {
			if (goSettingBtn) {
				goSettingBtn.SetActive (false);
			}
			if (goPosCamera) {
				goPosCamera.SetActive (false);
			}
			BtnActController.MsButtonFlg = false;
			StartCoroutine ("breakEffect", iTargetNo);
			bTapOKFlg = false;
		} else {
			if (gDM.iTutorialEndFlg == 1) {
				//セクション0(起動時）はイベントログ記録しない
				if (gDM.iNowSection > 0) {
					GCtalkingframemanager.StartTalking (serifType);
				}
			} else {
				// During the tutorial, every total that is a multiple of 10 turns the page while
				// the panel is active.
				if (gDM.iTotalTapValue % 10 == 0 && goTutorialPanel.activeSelf) {
					tutorialStep ();
				}
			}

		}

		bAutoFlg = false;
		bGirlTapFlg = false;

		yield return new WaitForSeconds (1f);
		Destroy (particles);
		particles = null;
		fBlinkTime = 0;
		bMabatakiFlg = true;
	}

	/// <summary>
	/// Floats a +N label, with N the tap coefficient, 100 units up from effectPos over 1 s and then
	/// destroys it.
	/// </summary>
	IEnumerator waitForAddTapMob ()
	{ 
		GameObject goTmpLabel = (GameObject)Instantiate (goAddMobNo);
		MyLibrary.MyMethod.setParrent (ref goTmpLabel, ref goUIPanel, Vector3.one, effectPos, "Under");
		goTmpLabel.GetComponent<UILabel> ().text = "+" + gSEM.iTapKeisu.ToString ();
		iTween.MoveTo (goTmpLabel, iTween.Hash ("y", goTmpLabel.transform.localPosition.y + 100f, 
			"easeType", "linear",
			"isLocal", true,
			"time", 1f));

		yield return new WaitForSeconds (1f);
		Destroy (goTmpLabel);
		goTmpLabel = null;
	}


	IEnumerator shakeItem (int iTargetNo)
	{
		// Outside a fever the item shakes and snaps back to goItemPos after 0.2 s; during a fever
		// the whole UI panel shakes and is reset to the origin.
		fShakeX = 0.02f;
		fShakeY = 0.01f;

		//フィーバータイムでなければアイテムを震わす
		if (!FTM.bFeverTimeFlg && !FTM.bSuperFeverTimeFlg) {
			// Random.Range(-1, 1) with ints gives -1 or 0, and 0 becomes 1, so the shake direction
			// is -1 or +1 with equal odds.
			iShakeKeisu = Random.Range (-1, 1);
			if (iShakeKeisu == 0) {
				iShakeKeisu = 1;
			}
			fShakeX *= iShakeKeisu;
			fShakeY *= iShakeKeisu;
			iTween.ShakePosition (goItem [iTargetNo], iTween.Hash ("x", fShakeX, "y", fShakeY, "time", 0.1f, "easeType", "linear"));


			yield return new WaitForSeconds (0.2f);
			goItem [iTargetNo].transform.localPosition = goItemPos [iTargetNo];
		} else {
			//フィーバー中はカメラを震わす
			iTween.ShakePosition (goUIPanel, iTween.Hash ("x", fShakeX, "y", fShakeY, "time", 0.1f, "easeType", "linear"));
			yield return new WaitForSeconds (0.2f);
			goUIPanel.transform.localPosition = Vector3.zero;
		}

	}

	//エンディング再生　最後のチャット終了後に　gDM.iEndingTypeを送ってもらう
	public void endingPlay ()
	{
		// Starts the ending once. It locks taps and blinking and, outside the gallery, decides and
		// records the ending and counts a clear. It rebuilds accessories from PlayerPrefs when
		// they are not on screen, sets clearFlg, starts the doll talk and plays END plus the
		// ending type.
		if (this.bEndingPlay || this.bEDBranchFlg) {
			return;
		}

		this.bEndingPlay = true;
		FTM.bTimeAddFlg = false;
		FTM.fCourseTime = 0f;
		bMabatakiFlg = false;
		bEyesMoveFlg = true;
		bTapOKFlg = false;
		BtnActController.MsButtonFlg = true;
		goEyes.transform.localPosition = Vector3.zero;

		if (goSkipEventBtn) {
			Destroy (goSkipEventBtn);
			goSkipEventBtn = null;
		}

		//ギャラリーからの場合は、このブロックは処理しない
		if (!gDM.bGalleryFlg) {
			//エンディングタイプの判定
			judgeEnding ();

			// The key is ED_{personality}_{type} for types 1 to 3 and ED_4 for type 4; the
			// collection room reads both forms.
			if (iEndingType != 4) {
				PlayerPrefs.SetInt ("ED_" + gDM.iPersonality.ToString () + "_" + iEndingType.ToString (), 1);
			} else {
				PlayerPrefs.SetInt ("ED_" + iEndingType.ToString (), 1);
			}

			//クリア回数の書き込み
			gDM.iClearNum++;
			PlayerPrefs.SetInt ("iClearNum", gDM.iClearNum);
		} else {
			bMabatakiFlg = false;
			bEyesMoveFlg = true;
			bTapOKFlg = false;
			callPosCamera ();
			//ギャラリーから飛んだ場合、戻るボタンを設置
			goPosCamera.gameObject.GetComponent<AppButtonManager> ().intArgument = 3;
			goPosCamera.GetComponent<UISprite> ().depth = 5000;
			goPosCamera.transform.FindChild ("Notice").gameObject.SetActive (false);
		}
		if (iEndingType != 4) {
			//アクセサリーデータの参照
			//パーツから呼び出す場合
			if (!goAccessory1) {
				// Each missing accessory is rebuilt from its saved slot value.
				gDM.iPartsNo [gSEM.iPartsNo10] = PlayerPrefs.GetInt ("iPartsNo" + gSEM.iPartsNo10.ToString ());
				goAccessory1 = callAccessory (gSEM.iPartsNo10);
			}

			if (!goAccessory2) {
				gDM.iPartsNo [gSEM.iPartsNo11] = PlayerPrefs.GetInt ("iPartsNo" + gSEM.iPartsNo11.ToString ());
				goAccessory2 = callAccessory (gSEM.iPartsNo11);
			}

			if (!goAccessory3) {
			
				gDM.iPartsNo [gSEM.iPartsNo12] = PlayerPrefs.GetInt ("iPartsNo" + gSEM.iPartsNo12.ToString ());
				goAccessory3 = callAccessory (gSEM.iPartsNo12);
			}
		} else {
			//抹消エンディングはアクセサリー無し
			CM.StopAnimation ();
		}

		//再度のエンディングを防ぐためにClearFlgを立てておく
		//ClearFlg以外で記録する必要はないが、一応①で記録する
		PlayerPrefs.SetInt ("clearFlg", 1);
		PlayerPrefs.Save ();
		gDM.clearFlg = 1;
		//アイテムやウィジットを消す
		FTM.showHideFeverBtn (false);

		FTM.bTimeAddFlg = false;
		bMabatakiFlg = false;
		StopCoroutine ("WaitForIt");
		StopCoroutine ("moveEyes");
		fBlinkTime = 0;
		// Start writes iGameFlg 0 on the direct ending path, and then the talk waits 1.5 s.
		if (PlayerPrefs.GetInt ("iGameFlg") == 0) {//起動時一瞬フリーズするので、調整して上げる
			Invoke ("endingDollTalk", 1.5f);

		} else {
			endingDollTalk ();
		}
		//エンディングの音楽切り替え

		EDBGMName = "END" + iEndingType;
		AudioManager.instance._BGM_StopALL ();
		AudioManager.instance._BGM_DestroyALL ();
		AudioManager.instance._BGM_SetData (EDBGMName, false, fBGMVolume, true);
		AudioManager.instance._BGM_Play (EDBGMName);
	}

	/// <summary>
	/// Turns each item's taps over all sections into a percentage of all quotas summed from
	/// iItemValue, then checks gSEM thresholds for happy (1), normal (2) and bad (3). With no match
	/// it falls back to normal, then sets type 4 when item 5's share reaches iSuperBadEDThreshold
	/// and items 1, 2 and 4 stay below iSuperBadEDThresholdSub. Example: quotas summing to 1000 and
	/// 400 taps on item 1 give fPer1 40.
	/// </summary>
	int judgeEnding ()
	{
		int iSumNormy = 0;
		for (int i = 0; i < iItemValue.Length; i++) {
			iSumNormy += iItemValue [i];
		}

		int iSum1 = 0;
		int iSum2 = 0;
		int iSum3 = 0;
		int iSum4 = 0;
		int iSum5 = 0;

		float fPer1 = 0;
		float fPer2 = 0;
		float fPer3 = 0;
		float fPer4 = 0;
		float fPer5 = 0;

		for (int i = 0; i < gSEM.iSectionNum; i++) {
			for (int j = 1; j <= gSEM.iMaxItemNum; j++) {
				if (j == 1) {
					iSum1 += gDM.iItemTapValue [i, j];
				} else if (j == 2) {
					iSum2 += gDM.iItemTapValue [i, j];
				} else if (j == 3) {
					iSum3 += gDM.iItemTapValue [i, j];
				} else if (j == 4) {
					iSum4 += gDM.iItemTapValue [i, j];
				} else if (j == 5) {
					iSum5 += gDM.iItemTapValue [i, j];
				}
			}

		}
		fPer1 = (float)iSum1 / (float)iSumNormy * 100;
		fPer2 = (float)iSum2 / (float)iSumNormy * 100;
		fPer3 = (float)iSum3 / (float)iSumNormy * 100;
		fPer4 = (float)iSum4 / (float)iSumNormy * 100;
		fPer5 = (float)iSum5 / (float)iSumNormy * 100;
		if (bTestFlg) {
			goTestMsg = MyLibrary.MyMethod._ObjectInstanceStartRetrun ("Prefabs/GameSecne/Text", goUIPanel.transform);

			goTestMsg.transform.localPosition = new Vector3 (-20, 600, 0);
			UILabel uilTestMsg = goTestMsg.transform.FindChild ("Bg").gameObject.GetComponent<UILabel> ();
			uilTestMsg.text = "性格 : " + gDM.iPersonality + "  " + "\n"
			+ "体 :::  " + iSum1 + "  " + "给 :::  " + iSum2 + "  " + "话 :::  " + iSum3 + "  " + "\n"
			+ "品 :::  " + iSum4 + "  "
			+ "魅 :::  " + iSum5 + "  " + "\n"
			+ "体割合 :::  " + fPer1 + "  " + "给割合 :::  " + fPer2 + " \n " + "话割合 :::  " + fPer3 + "  " + "品割合 :::  " + fPer4 + "  " + "\n"
			+ "魅割合 :::  " + fPer5;

		}


		bool bReMakeFlg = false;
		// The main item and sub items depend on personality: personality 1 uses item 1 with 2 and
		// 3, personality 2 uses item 2 with 3 and 5, and personality 3 uses item 4 with 2 and 5.
		// Any other personality value leaves iEndingType as it was.
		if (gDM.iPersonality == 1) {
			if (fPer1 >= gSEM.iHappyEDThreshold && fPer2 >= gSEM.iHappyEDThresholdSub1 && fPer3 >= gSEM.iHappyEDThresholdSub2) {
				iEndingType = 1;
			} else if ((fPer1 >= gSEM.iNomalEDThreshold) && (fPer2 >= gSEM.iNomalEDThresholdSub1 || fPer3 >= gSEM.iNomalEDThresholdSub2)) {
				iEndingType = 2;
			} else if (fPer1 >= gSEM.iBadEDThreshold && fPer3 < gSEM.iBadEDThresholdSub) {
				iEndingType = 3;
			} else {
				iEndingType = 2;
				bReMakeFlg = true;
			}
		} else if (gDM.iPersonality == 2) {
			if (fPer2 >= gSEM.iHappyEDThreshold && fPer3 >= gSEM.iHappyEDThresholdSub1 && fPer5 >= gSEM.iHappyEDThresholdSub2) {
				iEndingType = 1;
			} else if (fPer2 >= gSEM.iNomalEDThreshold && (fPer3 >= gSEM.iNomalEDThresholdSub1 || fPer5 >= gSEM.iNomalEDThresholdSub2)) {
				iEndingType = 2;
			} else if (fPer2 >= gSEM.iBadEDThreshold && fPer5 < gSEM.iBadEDThresholdSub) {
				iEndingType = 3;
			} else {
				iEndingType = 2;
				bReMakeFlg = true;
			}
		} else if (gDM.iPersonality == 3) {
			if (fPer4 >= gSEM.iHappyEDThreshold && fPer2 >= gSEM.iHappyEDThresholdSub1 && fPer5 >= gSEM.iHappyEDThresholdSub2) {
				iEndingType = 1;
			} else if (fPer4 >= gSEM.iNomalEDThreshold && (fPer2 >= gSEM.iNomalEDThresholdSub1 || fPer5 >= gSEM.iNomalEDThresholdSub2)) {
				iEndingType = 2;
			} else if (fPer4 >= gSEM.iBadEDThreshold && fPer2 < gSEM.iBadEDThresholdSub) {
				iEndingType = 3;
			} else {
				iEndingType = 2;
				bReMakeFlg = true;
			}
		}
		//明確な答えが出てこない場合
		if (bReMakeFlg) {
			if (fPer5 >= gSEM.iSuperBadEDThreshold && fPer1 < gSEM.iSuperBadEDThresholdSub && fPer2 < gSEM.iSuperBadEDThresholdSub
			    && fPer4 < gSEM.iSuperBadEDThresholdSub) {
				iEndingType = 4;
			}
		}

		return iEndingType;
	}

	void delTestMsg ()
	{
		Destroy (goTestMsg);
		goTestMsg = null;
	}

	/// <summary>
	/// Loads the doll's ending line for the personality and reads row 0. Columns 1, 2 and 3 hold
	/// the eyelid, eyebrow and mouth sprite suffixes, and a blank keeps the sprite. Column 0 is the
	/// voice file and column 7 the text. The footer's next tap goes to EDFrameTap.
	/// </summary>
	public void endingDollTalk ()
	{

		GCtalkingframemanager.loadCSV ("/Event/EDDollTalk" + gDM.iPersonality.ToString ());

		if (GCtalkingframemanager.stLoadTextCommonVoice [0, 1].Length > 0) {
			uisMabuta.spriteName = "face_mabuta" + GCtalkingframemanager.stLoadTextCommonVoice [0, 1];
		}
		if (GCtalkingframemanager.stLoadTextCommonVoice [0, 2].Length > 0) {
			uisEyebrows.spriteName = "face_eyebrows" + GCtalkingframemanager.stLoadTextCommonVoice [0, 2];
		}
		if (GCtalkingframemanager.stLoadTextCommonVoice [0, 3].Length > 0) {
			uisMouth.spriteName = "face_mouth" + GCtalkingframemanager.stLoadTextCommonVoice [0, 3];
		}
		if (!goSerifFotter) {
			goSerifFotter = MyLibrary.MyMethod._ObjectInstanceStartRetrun ("Prefabs/GameSecne/FooterSerif", goUIPanel.transform);
			goSerifFotterBtn = goSerifFotter.transform.FindChild ("FooterBtn").gameObject;
			GCtalkingframemanager.goTextField = goSerifFotter.transform.FindChild ("Text").gameObject;
			GCtalkingframemanager.uLbTextField = this.GCtalkingframemanager.goTextField != null ? GCtalkingframemanager.goTextField.GetComponent ("UILabel") as UILabel : null;
		}
		GCtalkingframemanager.ViewText (GCtalkingframemanager.stLoadTextCommonVoice [0, 7]);
		AudioManager.instance._VOICE_Play ("ItemTap/" + GCtalkingframemanager.stLoadTextCommonVoice [0, 0], false, true);
		goSerifFotter.SetActive (true);
		goSerifFotterBtn.gameObject.GetComponent<AppButtonManager> ().functionName = "EDFrameTap";
		//発動
		GCtalkingframemanager.EndMark = string.Empty;


	}

	public IEnumerator endingProduction ()
	{
		


		// Plays the ending scene: a break effect under a 2 s white fade, then curtains opening
		// over 2.5 s. For types 1 to 3 the character, background and chair slide at double scale
		// from y 600 to -340 over 3 s. Type 4 swaps in the base character prefab and only loads
		// its text. The scene ends by showing row 0 and pointing the footer at EDTxtFrameTap.
		if (bEDProductionFlg) {
			yield break;
		}
		if (gDM.bGalleryFlg) {
			EDBGMName = "END" + iEndingType;
			AudioManager.instance._BGM_StopALL ();
			AudioManager.instance._BGM_DestroyALL ();
			AudioManager.instance._BGM_SetData (EDBGMName, false, fBGMVolume, true);
			AudioManager.instance._BGM_Play (EDBGMName);
		}
		if (iEndingType == 4) {
			Destroy (goCharaStand);
			goCharaStand = null;
			goCharaStand = MyLibrary.MyMethod._ObjectInstanceStartRetrun ("Prefabs/GameSecne/CharaStand", goUIPanel.transform);

		}

		//カメラボタンを非表示に。
		if (goPosCamera) {
			goPosCamera.SetActive (false);
		}
		//パーツ製作完了エフェクト
		goBreakEffect = (GameObject)Instantiate (Resources.Load ("Prefabs/Common/Effect/BreakEffect"));
		MyLibrary.MyMethod.setParrent (ref goBreakEffect, ref goUIPanel, Vector3.one, new Vector3 (0, 0, 0), string.Empty);
		AudioManager.instance._SE_PlayVolume ("kaijyo", 0.4f);

		whiteAlpha (2f, 1, false);
		goSerifFotter.SetActive (false);
		//軽くイベントを抑制するためのフラグ
		bEDProductionFlg = true;
		yield return new WaitForSeconds (1.2f);

		//カーテンがまだ作られていない場合は作る
		if (!goCurtainRight && !goCurtainLeft) {
			// Curtains are reused if they already exist.
			callCurtain ();
		}
		iTween.MoveTo (goCurtainRight, iTween.Hash ("x", 350, 
			"easeType", "linear", 
			"isLocal", true,
			"time", 2.5f));
		iTween.MoveTo (goCurtainLeft, iTween.Hash ("x", -350, 
			"easeType", "linear", 
			"isLocal", true,
			"time", 2.5f));
		goEDWaku = MyLibrary.MyMethod._ObjectInstanceStartRetrun ("Prefabs/ED/EDWaku", goUIPanel.transform);

		yield return new WaitForSeconds (2.5f);

		Destroy (goBreakEffect);
		goBreakEffect = null;
		if (goWhite) {
			whiteAlpha (2f, 0, true);
		}
		Destroy (goCurtainRight);
		goCurtainRight = null;
		Destroy (goCurtainLeft);
		goCurtainLeft = null;

		if (iEndingType != 4) {
			GCtalkingframemanager.faceDefault ();
			goCharaStand.transform.localScale = new Vector3 (2, 2, 1);
			goBg.transform.localScale = new Vector3 (2, 2, 1);
			goChair.transform.localScale = new Vector3 (2, 2, 1);
			float fMovePos = 600;
			goCharaStand.transform.localPosition = new Vector3 (0, fMovePos, 0);
			// Positions are stored before the move so endingFinish can restore them.
			vBgPos = goBg.transform.localPosition;
			goBg.transform.localPosition = new Vector3 (0, fMovePos, 0);
			vChairPos = goChair.transform.localPosition;
			goChair.transform.localPosition = new Vector3 (0, fMovePos, 0);

			GCtalkingframemanager.loadCSV ("/ED/ED" + gDM.iPersonality.ToString () + "_" + iEndingType.ToString ());

			GCtalkingframemanager.faceChange (GCtalkingframemanager.stLoadTextCommonVoice, 0);
			float fMoveTime = 3f;
			fMovePos = -340;
			iTween.MoveTo (goCharaStand, iTween.Hash ("y", fMovePos, 
				"easeType", "linear",
				"isLocal", true,
				"time", fMoveTime));
			iTween.MoveTo (goBg, iTween.Hash ("y", fMovePos, 
				"easeType", "linear",
				"isLocal", true,
				"time", fMoveTime));
			iTween.MoveTo (goChair, iTween.Hash ("y", fMovePos, 
				"easeType", "linear", 
				"isLocal", true,
				"time", fMoveTime));

			yield return new WaitForSeconds (fMoveTime);
		} else {
			// endingFinish puts the background and chair back here too.
			vBgPos = goBg.transform.localPosition;
			vChairPos = goChair.transform.localPosition;
			GCtalkingframemanager.loadCSV ("/ED/ED_" + iEndingType.ToString ());
		}
		goSerifFotter.SetActive (true);
		GCtalkingframemanager.ViewText (GCtalkingframemanager.stLoadTextCommonVoice [0, 7]);

		if (GCtalkingframemanager.stLoadTextCommonVoice [0, 0] != string.Empty) {
			GCtalkingframemanager.bVoiceOKFlg = true;
			GCtalkingframemanager.playVoice ("ED/" + GCtalkingframemanager.stLoadTextCommonVoice [0, 0], 1f);
		}
		goSerifFotterBtn.gameObject.GetComponent<AppButtonManager> ().functionName = "EDTxtFrameTap";
		//発動
		GCtalkingframemanager.EndMark = string.Empty;
		goSerifFotter.SetActive (true);


	}

	/// <summary>
	/// Handles the ending's taps. From the gallery, outside a save branch, it restores the gallery
	/// screen, reloads parts and personality from PlayerPrefs and stops. Step 1 shows the ending
	/// logo, tappable after 1 s. Any other step fades out, plays END4, restores the background and
	/// chair and shows the music box. It also writes EndingPlay 0 and resetFlg 1, so the next title
	/// run resets the data.
	/// </summary>
	IEnumerator endingFinish (int iEDStep)
	{
		if (gDM.bGalleryFlg && !bEDBranchFlg) {
			goOverlay.SetActive (true);
			goGallery.SetActive (true);
			goCommonText.SetActive (true);
			goGallery.GetComponent<GalleryScene> ().goBackBtn.SetActive (true);
			goBg.transform.localScale = new Vector3 (1f, 1f, 1f);
			goChair.transform.localScale = new Vector3 (1f, 1f, 1f);
			goBg.transform.localPosition = vBgPos;
			goChair.transform.localPosition = vChairPos;
			for (int i = 1; i <= gDM.iGalleryNum; i++) {
				goGallery.transform.FindChild ("GalleryBtn" + i.ToString ()).gameObject.SetActive (true);
			}

			for (int i = 0; i < gSEM.iTotalPartsKind; i++) {
				gDM.iPartsNo [i] = PlayerPrefs.GetInt ("iPartsNo" + i.ToString ());
			}

			iEndingType = 0;
			gDM.iPersonality = PlayerPrefs.GetInt ("iPersonality");
			Destroy (goIllust);
			goIllust = null;
			Destroy (goSerifFotter);
			goSerifFotter = null;
			Destroy (goEDWaku);
			goEDWaku = null;
			bEndingPlay = false;
			bEDProductionFlg = false;

			yield break;
		}

		if (iEDStep == 1) {
			goSerifFotter.SetActive (false);

			goEDLogo = MyLibrary.MyMethod._ObjectInstanceStartRetrun ("Prefabs/ED/EDLogo", goUIPanel.transform);
			UISprite uisEDLogo = goEDLogo.transform.FindChild ("EDLogoImg").gameObject.GetComponent<UISprite> ();
			string fileNoName;
			if (iEndingType == 4) {
				fileNoName = "10";
			} else {
				// Logo number = personality + 3 × (type - 1); for example, personality 2 with type
				// 3 gives 8 and the sprite ED8_rogo, while type 4 uses 10.
				fileNoName = (gDM.iPersonality + 3 * (iEndingType - 1)).ToString ();
			}
			uisEDLogo.spriteName = "ED" + fileNoName + "_rogo";

			yield return new WaitForSeconds (1f);

			BoxCollider bcGoEDLogo = goEDLogo.GetComponent<BoxCollider> ();
			bcGoEDLogo.enabled = true;
		} else {
			bEndingPlay = false;
			Destroy (goEDLogo);
			goEDLogo = null;
			//パーツ製作完了エフェクト
			goBreakEffect = (GameObject)Instantiate (Resources.Load ("Prefabs/Common/Effect/BreakEffect"));
			MyLibrary.MyMethod.setParrent (ref goBreakEffect, ref goUIPanel, Vector3.one, new Vector3 (0, 0, 0), string.Empty);
			AudioManager.instance._SE_PlayVolume ("kaijyo", 0.4f);

			whiteAlpha (2, 1, false);
			AudioManager.instance._BGM_EffectStop (EDBGMName, 0.5f);
			yield return new WaitForSeconds (2.5f);



			AudioManager.instance._BGM_Destroy ();
			AudioManager.instance._BGM_SetData ("END4", false, fBGMVolume, true);
			AudioManager.instance._BGM_Play ("END4");
			goBg.transform.localScale = new Vector3 (1f, 1f, 1f);
			goChair.transform.localScale = new Vector3 (1f, 1f, 1f);
			goBg.transform.localPosition = vBgPos;
			goChair.transform.localPosition = vChairPos;
			yield return new WaitForSeconds (1.5f);

			//ミュージックボックス開始
			goMusicBox = MyLibrary.MyMethod._ObjectInstanceStartRetrun ("Prefabs/ED/MusicBox", goUIPanel.transform);
			PlayerPrefs.SetInt ("EndingPlay", 0);
			PlayerPrefs.SetInt ("resetFlg", 1);
			PlayerPrefs.Save ();

			if (goItemParent) {
				Destroy (goItemParent);
				goItemParent = null;
			}
			if (goGuageParent) {
				Destroy (goGuageParent);
				goGuageParent = null;
			}

			Destroy (goIllust);
			goIllust = null;
			Destroy (goEDWaku);
			goEDWaku = null;

			goCharaStand.SetActive (false);

			//パーツ製作完了エフェクト
			Destroy (goBreakEffect);
			goBreakEffect = null;
			whiteAlpha (1, 0, true);
			yield return new WaitForSeconds (1f);
			Resources.UnloadUnusedAssets ();
		}
	}

	/// <summary>
	/// Shows the clear line with its voice, makes the next footer tap call callPostingSelect and
	/// disables the music box collider.
	/// </summary>
	void callClearMsg ()
	{
		goSerifFotter.SetActive (true);
		GCtalkingframemanager.ViewText ("恭喜完成。");
		GCtalkingframemanager.bVoiceOKFlg = true;
		AudioManager.instance._VOICE_Play ("ED/clear", false, true);

		goSerifFotterBtn.gameObject.GetComponent<AppButtonManager> ().functionName = "callPostingSelect";
		goMusicBox.GetComponent<BoxCollider> ().enabled = false;

	}

	/// <summary>
	/// Shows an interstitial, puts the character back at scale 1 and the origin, and opens the
	/// posting choice while the music box fades out over 1 s.
	/// </summary>
	void callPostingSelect ()
	{
		AdsManager.instance.ctrlShowInters (true, 9999f);
		goCharaStand.transform.localScale = new Vector3 (1f, 1f, 1f);
		goCharaStand.transform.localPosition = new Vector3 (0f, 0f, 0f);
		goCharaStand.SetActive (true);
		goSerifFotter.SetActive (false);
		goPosting = MyLibrary.MyMethod._ObjectInstanceStartRetrun ("Prefabs/ED/Posting", goUIPanel.transform);
		TweenAlpha.Begin (goMusicBox, 1f, 0.0f);
	}

	/// <summary>
	/// Replaces the posting panel with the gallery button.
	/// </summary>
	void callGallerySelect ()
	{
		if (goPosting) {
			Destroy (goPosting);
			goPosting = null;
		}
		goSerifFotter.SetActive (false);
		goEDGalleryButton = MyLibrary.MyMethod._ObjectInstanceStartRetrun ("Prefabs/ED/EDGalleryButton", goUIPanel.transform);
	}


	//完了後のリセットボタン
	void callResetButton ()
	{
		// Clears the ending screen and shows the reset button, the clear message and, for types 2
		// to 4, a hint. The hint number follows the logo rule of 3 × (type - 1) + personality, and
		// type 4 uses hinto_ED10.
		if (goCharaStand) {
			Destroy (goCharaStand);
			goCharaStand = null;
		}

		if (goSerifFotter) {
			Destroy (goSerifFotter);
			goSerifFotter = null;
		}

		if (goGallery) {
			Destroy (goGallery);
			goGallery = null;
		}
		if (goEDGalleryButton) {
			Destroy (goEDGalleryButton);
			goEDGalleryButton = null;
		}

		if (goNonSaveBtn) {
			Destroy (goNonSaveBtn);
			goNonSaveBtn = null;
		}
		delCommonText ();
		delOverlay ();
		//リセットボタン設置
		goClearResetBtn = MyLibrary.MyMethod._ObjectInstanceStartRetrun ("Prefabs/ED/BtnClearResetWigdet", goUIPanel.transform);

		goClearMsg = MyLibrary.MyMethod._ObjectInstanceStartRetrun ("Prefabs/ED/ClearMsg", goUIPanel.transform);
		//接客中用のヒント設置(勘違いEDとスランプEDのみ)
		if (iEndingType != 1) {
			goHint = MyLibrary.MyMethod._ObjectInstanceStartRetrun ("Prefabs/ED/Hint", goUIPanel.transform);
			uisHint = goHint.GetComponent<UISprite> ();
			if (iEndingType == 4) {
				uisHint.spriteName = "hinto_ED10";
			} else {
				uisHint.spriteName = "hinto_ED" + (3 * (iEndingType - 1) + gDM.iPersonality);
			}

		}
		bEDBranchFlg = false;
		bEDProductionFlg = false;
	}

	/// <summary>
	/// Fades items 1 to iMaxItemNum to fAlpha over fDulation seconds; each item must exist.
	/// </summary>
	public void itemAlphaChange (float fDulation, float fAlpha)
	{
		for (int i = 1; i <= gSEM.iMaxItemNum; i++) {
			TweenAlpha.Begin (goItem [i], fDulation, fAlpha);
		}
	}

	public void itemAciveChange (bool bActive)
	{
		for (int i = 1; i <= gSEM.iMaxItemNum; i++) {
			goItem [i].SetActive (bActive);
		}
		goGuageParent.SetActive (bActive);
	}


	//赤い点滅
	IEnumerator playRedBg ()
	{

		// Flashes a red overlay three times, 0.2 s out and 0.2 s back in, 1.2 s in all, then
		// destroys it; the checks let it be destroyed early.
		goRed = MyLibrary.MyMethod._ObjectInstanceStartRetrun ("Prefabs/Red", goUIPanel.transform);
		float flashInterval = 0.2f; //点滅インターバル
		for (int i = 0; i < 3; i++) {
			if (goRed) {
				TweenAlpha.Begin (goRed, flashInterval, 0.0f);
			}
			yield return new WaitForSeconds (flashInterval);
			if (goRed) {
				TweenAlpha.Begin (goRed, flashInterval, 1.0f);
			}
			yield return new WaitForSeconds (flashInterval);
		}
		Destroy (goRed);
		goRed = null;
	}


	/// <summary>
	/// Two-step tutorial screen driven by ichangeMsgStep. Step 0 shows Tutorial3, a settings button
	/// with its collider off and a cursor. Step 1 removes these, builds the items and enables the
	/// button, timer and taps. Later calls only raise the counter.
	/// </summary>
	void changeMsg ()
	{
		if (ichangeMsgStep == 0) {
			//タッチで残り回数表示
			UISprite uisTmpTutorial = goTutorialPanel.GetComponent<UISprite> ();
			uisTmpTutorial.spriteName = "Tutorial3";
			//チュートリアル-カーソル移動
			goSettingBtn = MyLibrary.MyMethod._ObjectInstanceStartRetrun ("Prefabs/Common/BtnSettingWigdet", goUIPanel.transform);
			goSettingBtn.GetComponent<BoxCollider> ().enabled = false;
			goCursor = MyLibrary.MyMethod._ObjectInstanceStartRetrun ("Prefabs/GameSecne/Tutorial/Cursor", goUIPanel.transform);
			AudioManager.instance._SE_Play ("window");
		} else if (ichangeMsgStep == 1) {
			//セットアップ-画面更新-タップ可能
			Destroy (goTutorialPanel);
			goTutorialPanel = null;
			Destroy (goCursor);
			goCursor = null;
			Resources.UnloadUnusedAssets ();
			callItems ();
			AudioManager.instance._SE_Play ("Cancel");
			goSettingBtn.GetComponent<BoxCollider> ().enabled = true;
			FTM.bTimeAddFlg = true;
			bTapOKFlg = true;
		}
		ichangeMsgStep++;
	}

	void tapSE ()
	{
		AudioManager.instance._SE_PlayVolume ("tap", 0.2f);
	}

	/// <summary>
	/// Opens the gallery over the current screen with an overlay at depth 1200 and pauses play,
	/// also cancelling a pending voiceFlgOn. During an ending it asks whether to save and adds the
	/// skip-save button.
	/// </summary>
	void callGallery ()
	{
		StopCoroutine ("moveEyes");
		if (GCtalkingframemanager.IsInvoking ("voiceFlgOn")) {
			GCtalkingframemanager.CancelInvoke ("voiceFlgOn");
		}
		if (goEDGalleryButton) {
			Destroy (goEDGalleryButton);
			goEDGalleryButton = null;
		}
		goGallery = MyLibrary.MyMethod._ObjectInstanceStartRetrun ("Prefabs/GalleryScene/GalleryBg", goUIPanel.transform);
		closeSettingPanel ();
		callOverlay (1200);
		FTM.bTimeAddFlg = false;
		bTapOKFlg = false;
		if (bEDProductionFlg) {
			callCommonText ("这个文件@要保存吗?");
			goNonSaveBtn = MyLibrary.MyMethod._ObjectInstanceStartRetrun ("Prefabs/ED/NonSaveBtn", goUIPanel.transform);
		}
	}


	/// <summary>
	/// Writes slot iGalleryNo. Parts are first reloaded from PlayerPrefs, undoing any preview, and
	/// the character is rebuilt unless the ending was type 4. The parts array, personality and
	/// ending type are then saved under the Gallery keys with the slot number, and the footer's
	/// next tap goes to callResetButton.
	/// </summary>
	void saveGallery (int iGalleryNo)
	{
		for (int i = 1; i <= gSEM.iTotalPartsKind; i++) {
			gDM.iPartsNo [i] = PlayerPrefs.GetInt ("iPartsNo" + i.ToString ());
		}
		gDM.iPartsNo [gSEM.iPartsNo11] = PlayerPrefs.GetInt ("iPartsNo" + gSEM.iPartsNo11.ToString ());
		gDM.iPartsNo [gSEM.iPartsNo12] = PlayerPrefs.GetInt ("iPartsNo" + gSEM.iPartsNo12.ToString ());

		Destroy (goCharaStand);
		goCharaStand = null;
		Destroy (goAccessory1);
		goAccessory1 = null;
		Destroy (goAccessory2);
		goAccessory2 = null;
		Destroy (goAccessory3);
		goAccessory3 = null;
		if (iEndingType != 4) {
			callMainChara ();
			GCtalkingframemanager.faceDefault ();
			for (int i = 1; i <= gSEM.iTotalPartsKind; i++) {
				callParts (i);
			}
		}
		// PlayerPrefsX keeps the whole int array under one key.
		PlayerPrefsX.SetIntArray ("GalleryPartsNo" + iGalleryNo, gDM.iPartsNo);
		PlayerPrefs.SetInt ("GalleryPersonality" + iGalleryNo, gDM.iPersonality);
		PlayerPrefs.SetInt ("GalleryEndindType" + iGalleryNo, iEndingType);
		PlayerPrefs.Save ();
		bEDProductionFlg = false;
		delOverlay ();
		delCommonText ();
		GCtalkingframemanager.ViewText ("已经保存了。");
		goSerifFotterBtn.gameObject.GetComponent<AppButtonManager> ().functionName = "callResetButton";
		goSerifFotter.SetActive (true);
		Destroy (goConfirmGallery);
		goConfirmGallery = null;
		Destroy (goGallery);
		goGallery = null;
		Destroy (goNonSaveBtn);
		goNonSaveBtn = null;
	}

	/// <summary>
	/// Preview: a saved slot's array replaces gDM.iPartsNo and the doll is rebuilt with it (an empty slot shows the doll to save).
	/// delConfirmGallery restores the values from PlayerPrefs.
	/// </summary>
	void saveConfirmGallery (int iGalleryNo)
	{
		// A GalleryEndindType above 0 marks a used slot; the Yes button carries the slot number.
		goGallery.SetActive (false);
		goNonSaveBtn.SetActive (false);
		goConfirmGallery = MyLibrary.MyMethod._ObjectInstanceStartRetrun ("Prefabs/ED/EDGalleryConfirm", goUIPanel.transform);
		goConfirmGallery.transform.FindChild ("BtnYes").gameObject.GetComponent<AppButtonManager> ().intArgument = iGalleryNo;

		//ギャラリーの情報に上書きしたら、再度メインチャラを呼び出して、メインチャラのパーツをこのNoのものに置き換える
		if (PlayerPrefs.GetInt ("GalleryEndindType" + iGalleryNo) > 0) gDM.iPartsNo = PlayerPrefsX.GetIntArray ("GalleryPartsNo" + iGalleryNo);
		Destroy (goCommonText);
		goCommonText = null;
		Destroy (goCharaStand);
		goCharaStand = null;
		Destroy (goAccessory1);
		goAccessory1 = null;
		Destroy (goAccessory2);
		goAccessory2 = null;
		Destroy (goAccessory3);
		goAccessory3 = null;
		callMainChara ();
		for (int i = 1; i <= gSEM.iTotalPartsKind; i++) {
			callParts (i);
		}
		delOverlay ();
	}

	/// <summary>
	/// Restores entries 0 to gDM.iPartsNum - 1 from PlayerPrefs and brings back the gallery, the
	/// skip-save button, the prompt and the overlay.
	/// </summary>
	void delConfirmGallery ()
	{
		//ギャラリーの情報を戻す
		for (int i = 0; i < gDM.iPartsNum; i++) {
			gDM.iPartsNo [i] = PlayerPrefs.GetInt ("iPartsNo" + i.ToString ());
		}
		Destroy (goConfirmGallery);
		goConfirmGallery = null;
		goGallery.SetActive (true);
		goNonSaveBtn.SetActive (true);
		callCommonText ("这个文件@要保存吗?");
		callOverlay (1200);

	}


	void callCompRoom ()
	{
		// Opens the collection room from settings on an overlay turned black and fills page 1 and
		// the record: the clear count, the parts collected as a share of gSEM.iTotalPartsNum, and
		// the endings seen out of gSEM.iEDNum. uisOverlay is the one callSetting made at depth
		// 600. Example: 12 flags out of 50 parts give 0.24, shown as 24%.
		Destroy (goSettingPanel);
		goSettingPanel = null;
		goGyroSettingBtn = null;
		goSoundSettingBtn = null;
		Resources.UnloadUnusedAssets ();
		FTM.bTimeAddFlg = false;
		bTapOKFlg = false;
		uisOverlay.color = new Color (0f, 0f, 0f, 1f);

		goCompRoom = MyLibrary.MyMethod._ObjectInstanceStartRetrun ("Prefabs/CompRoom/CompRoom", goUIPanel.transform);
		bgmNext = goCompRoom.transform.FindChild ("Btn/Next").gameObject.GetComponent<GameButtonManager> ();
		// Back starts at the last page, so the buttons wrap around.
		bgmNext.intArgument = iCompRoomPage + 1;
		bgmBack = goCompRoom.transform.FindChild ("Btn/Back").gameObject.GetComponent<GameButtonManager> ();
		bgmBack.intArgument = iCompRoomMaxPage;
		goPageContent = MyLibrary.MyMethod._ObjectInstanceStartRetrun ("Prefabs/CompRoom/Page1", goCompRoom.transform);
		changePageContent (iCompRoomPage);
		uilClearNum = goCompRoom.transform.FindChild ("Record/ClearNum/Num").gameObject.GetComponent<UILabel> ();
		uilClearNum.text = gDM.iClearNum + "回";

		uilPartsGetPer = goCompRoom.transform.FindChild ("Record/ClothNum/Num").gameObject.GetComponent<UILabel> ();
		float fPartsGetPer = 0;
		for (int i = 1; i < gSEM.iTotalPartsKind; i++) {
			for (int j = 1; j <= gSEM.iPartsNoNum [i]; j++) {
				if (PlayerPrefs.GetInt ("GetData_" + i.ToString () + "_" + j.ToString ()) == 1) {
					fPartsGetPer += 1f / gSEM.iTotalPartsNum;
				}
			}
		}
		for (int i = 1; i < gSEM.iAccessoryArray.Count; i++) {
			if (PlayerPrefs.GetInt ("GetData_" + gSEM.iTotalPartsKind + "_" + i.ToString ()) == 1) {
				fPartsGetPer += 1f / gSEM.iTotalPartsNum;
			}
		}
		fPartsGetPer = Mathf.Round (fPartsGetPer * 100f);
		uilPartsGetPer.text = fPartsGetPer + "%";
		//ED達成率
		int iEDGetNum = 0;
		// Three ending types for each of three personalities give up to 9, plus ED_4.
		for (int i = 1; i <= 3; i++) {
			for (int j = 1; j <= 3; j++) {
				if (PlayerPrefs.GetInt ("ED_" + i.ToString () + "_" + j.ToString ()) == 1) {
					iEDGetNum++;
				}
			}
		}
		if (PlayerPrefs.GetInt ("ED_4") == 1) {
			iEDGetNum++;
		}
		uilEDGetPer = goCompRoom.transform.FindChild ("Record/EdPer/Num").gameObject.GetComponent<UILabel> ();
		uilEDGetPer.text = Mathf.Round ((float)iEDGetNum / (float)gSEM.iEDNum * 100) + "%";
	}

	/// <summary>
	/// Swaps in the page prefab and rewires the buttons with wraparound: with 6 pages, Next on page
	/// 6 leads to 1 and Back on page 1 leads to 6.
	/// </summary>
	void changeCompRoom (int iRoomPage)
	{
		Destroy (goPageContent);
		goPageContent = null;
		Resources.UnloadUnusedAssets ();
		AudioManager.instance._SE_Play ("ok");
		goPageContent = MyLibrary.MyMethod._ObjectInstanceStartRetrun ("Prefabs/CompRoom/Page" + iRoomPage, goCompRoom.transform);
		changePageContent (iRoomPage);
		if (iRoomPage >= iCompRoomMaxPage) {
			bgmNext.intArgument = 1;
		} else {
			bgmNext.intArgument = iRoomPage + 1;
		}

		if (iRoomPage == 1) {
			bgmBack.intArgument = iCompRoomMaxPage;
		} else {
			bgmBack.intArgument = iRoomPage - 1;
		}
	}

	/// <summary>
	/// Page n shows part kind 2n - 1 on the left and 2n on the right; page 3, for example, shows
	/// kinds 5 and 6. Parts not yet collected become grey ??????? labels with their child images
	/// destroyed. The last page lists endings instead, with label 3 × (type - 1) + personality
	/// matching the logo numbers and label iEDNum for ED_4.
	/// </summary>
	void changePageContent (int iRoomPage)
	{
		int iPartsNo = iRoomPage * 2;
		int iChildNum1 = goPageContent.transform.FindChild ("PartsLeft").gameObject.transform.childCount;
		if (iRoomPage < iCompRoomMaxPage) {//アクセサリー以外
			for (int i = 1; i <= iChildNum1; i++) {

				GameObject goPartsLeft = goPageContent.transform.FindChild ("PartsLeft/Parts" + (iPartsNo - 1) + "_" + i).gameObject;
				if (PlayerPrefs.GetInt ("GetData_" + (iPartsNo - 1) + "_" + i) == 0) {
					UILabel uilPartsLeft = goPartsLeft.GetComponent<UILabel> ();
					uilPartsLeft.text = "???????";
					uilPartsLeft.color = new Color (0.5f, 0.5f, 0.5f, 1f);
					if (goPartsLeft.transform.childCount > 0) {
						foreach (Transform goTmp in goPartsLeft.transform) {
							Destroy (goTmp.gameObject);
						}
					}
				}
				goPartsLeft = null;
			}

			int iChildNum2 = goPageContent.transform.FindChild ("PartsRight").gameObject.transform.childCount;
			bool bFlg = true;
			for (int i = 1; i <= iChildNum2; i++) {

				GameObject goPartsRight = goPageContent.transform.FindChild ("PartsRight/Parts" + iPartsNo + "_" + i).gameObject;
				if (PlayerPrefs.GetInt ("GetData_" + iPartsNo + "_" + i) == 0) {
					bFlg = false;
					if (goPartsRight.transform.childCount > 0) {
						foreach (Transform goTmp in goPartsRight.transform) {
							Destroy (goTmp.gameObject);
						}
					}
				}

				if (!bFlg) {
					UILabel uilPartsRight = goPartsRight.GetComponent<UILabel> ();
					uilPartsRight.text = "???????";
					uilPartsRight.color = new Color (0.5f, 0.5f, 0.5f, 1f);
					goPartsRight = null;
				}
				bFlg = true;
			}
		}  else {
			for (int i = 1; i <= 3; i++) {
				for (int j = 1; j <= 3; j++) {

					if (PlayerPrefs.GetInt ("ED_" + j + "_" + i, 0) == 0) {
						GameObject goPartsLeft = goPageContent.transform.FindChild ("PartsLeft/Parts" + (iPartsNo - 1) + "_" + (3 * (i - 1) + j)).gameObject;
						UILabel uilPartsLeft = goPartsLeft.GetComponent<UILabel> ();
						uilPartsLeft.text = "???????";
						uilPartsLeft.color = new Color (0.5f, 0.5f, 0.5f, 1f);
						goPartsLeft = null;
					}
				}
			}
			if (PlayerPrefs.GetInt ("ED_4", 0) == 0) {
				GameObject goPartsLeft = goPageContent.transform.FindChild ("PartsLeft/Parts" + (iPartsNo - 1) + "_" + gSEM.iEDNum).gameObject;
				UILabel uilPartsLeft = goPartsLeft.GetComponent<UILabel> ();
				uilPartsLeft.text = "???????";
				uilPartsLeft.color = new Color (0.5f, 0.5f, 0.5f, 1f);
				goPartsLeft = null;
			}
		}
	}

	/// <summary>
	/// Closes the room through closeSettingPanel, resets the page to 1 and restarts the fever
	/// timer.
	/// </summary>
	void delCompRoom ()
	{

		closeSettingPanel ();
		delOverlay ();
		Destroy (goCompRoom);
		goCompRoom = null;
		Resources.UnloadUnusedAssets ();
		iCompRoomPage = 1;
		FTM.bTimeAddFlg = true;
	}

	public void callCommonText (string showTxt)
	{
		// Each '@' in showTxt becomes a line break.
		goCommonText = MyLibrary.MyMethod._ObjectInstanceStartRetrun ("Prefabs/Common/CommonText", goUIPanel.transform);
		uilCommonText = goCommonText.transform.FindChild ("Text").gameObject.GetComponent<UILabel> ();
		uilCommonText.text = showTxt.Replace ('@', '\n');
	}

	public void delCommonText ()
	{
		Destroy (goCommonText);
		goCommonText = null;
	}

	/// <summary>
	/// Leaves the gallery and goes back to play. It clears the gallery flag, forces the music for
	/// the hour and rebuilds the character from the current parts. It restores the camera button
	/// with intArgument 1 and depth 500, and re-enables taps, blinking and fever buttons.
	/// </summary>
	void delGallery ()
	{
		AudioManager.instance._SE_StopALL ();
		AudioManager.instance._SE_DestroyALL ();
		gDM.bGalleryFlg = false;
		// callGallery cancelled voiceFlgOn.
		GCtalkingframemanager.bVoiceOKFlg = true;
		FTM.bTimeAddFlg = true;
		Destroy (goGallery);
		goGallery = null;
		delOverlay ();
		delCommonText ();


		itemOnOff (true);


		goPosCamera.SetActive (true);
		goPosCamera.gameObject.GetComponent<AppButtonManager> ().intArgument = 1;
		goPosCamera.GetComponent<UISprite> ().depth = 500;
		if (chkTweetDate ()) {
			goPosCamera.transform.FindChild ("Notice").gameObject.SetActive (true);
		}

		callBgAndBGM (true);

		Destroy (goCharaStand);
		goCharaStand = null;
		Resources.UnloadUnusedAssets ();
		callMainChara ();
		for (int i = 1; i <= gSEM.iTotalPartsKind; i++) {
			callParts (i);
		}
		StartCoroutine ("defaultAnimationStart");
		goTotalCounter.SetActive (true);
		goSettingBtn.SetActive (true);
		FTM.showHideFeverBtn ();
		bTapOKFlg = true;
		bMabatakiFlg = true;
		bEyesMoveFlg = false;
		if (gDM.iNowSection >= 2 || gDM.clearFlg == 1) {
			AdsManager.instance.ctrlShowIcon (1, true);
		}

	}

	/// <summary>
	/// Off stops and destroys every audio source; on restarts only the hour's BGM.
	/// </summary>
	void soundOnOff ()
	{
		AudioManager.instance._SE_Play ("kati");
		if (gDM.bSoundFlg) {
			gDM.bSoundFlg = false;
			uisSoundSettingBtn.spriteName = "button_off";
			AudioManager.instance._Audio_StopALL ();
			AudioManager.instance._Audio_DestroyALL ();
			Resources.UnloadUnusedAssets ();
		} else {
			gDM.bSoundFlg = true;
			uisSoundSettingBtn.spriteName = "button_on";
			PlayBGM ();
		}
	}

	/// <summary>
	/// Uses GyroComponent from the last callBgAndBGM, so the toggle applies to the background on
	/// screen.
	/// </summary>
	void GyroOnOff ()
	{
		AudioManager.instance._SE_Play ("kati");
		if (gDM.bGyroFlg) {
			gDM.bGyroFlg = false;
			uisGyroSettingBtn.spriteName = "button_off";
			GyroComponent.enabled = false;

		} else {
			gDM.bGyroFlg = true;
			uisGyroSettingBtn.spriteName = "button_on";
			GyroComponent.enabled = true;
		}
	}

	//Twitterボタン
	public void callTwitter ()
	{
		// Rewards a tweet once per cooldown: it adds one fever, records the time, greys out and
		// disables the button, then opens the tweet URL. The settings panel must be open.
		if (!chkTweetDate ()) {
			return;
		}

		gDM.calucFeverNum (1);
		FTM.setFeverBtn ();
		FTM.showHideFeverBtn (false);

		gDM.setTweetTime ();
		goTwitterBtn = goSettingPanel.transform.FindChild ("Btn/Twitter").gameObject;
		uisTwitterBtn = goTwitterBtn.GetComponent<UISprite> ();
		uisTwitterBtn.color = new Color (0.20f, 0.20f, 0.20f, 1.0f);
		bcTwitterBtn = goTwitterBtn.GetComponent<BoxCollider> ();
		bcTwitterBtn.enabled = false;
		AudioManager.instance._SE_Play ("ok");
		Application.OpenURL (gSEM.getTwitterURL ());
	}

	//ツイートの最短時間
	private bool chkTweetDate ()
	{
		// No recorded tweet means allowed. Otherwise the six strings are year, month, day, hour,
		// minute and second, and both gSEM.iTweetIncentiveSpanHour and one hour must have passed.
		// Example: a span of 24 gives true after 30 hours and false after 20.
		if (gDM.sTweetTimeArray [0].Length == 0) {
			return true;
		}


		System.DateTime lastTweetTime = new System.DateTime (int.Parse (gDM.sTweetTimeArray [0]), int.Parse (gDM.sTweetTimeArray [1]), int.Parse (gDM.sTweetTimeArray [2]), int.Parse (gDM.sTweetTimeArray [3]), int.Parse (gDM.sTweetTimeArray [4]), int.Parse (gDM.sTweetTimeArray [5]));
		System.TimeSpan timeSubtra = System.DateTime.Now - lastTweetTime;
		if (timeSubtra.TotalHours >= gSEM.iTweetIncentiveSpanHour && timeSubtra.TotalHours >= 1) {
			return true;
		} 
		return false;
	}

	/// <summary>
	/// One-time review reward: it flags the review, adds a super fever, greys out the button and
	/// opens the review URL.
	/// </summary>
	public void reviewMove ()
	{
		if (gDM.getReviewFlg () == 1) {
			return;
		}
		gDM.setReviewFlg ();
		gDM.calucSuperFeverNum (1);
		goReviewBtn = goSettingPanel.transform.FindChild ("Btn/Review").gameObject;
		uisReviewBtn = goReviewBtn.GetComponent<UISprite> ();
		uisReviewBtn.color = new Color (0.20f, 0.20f, 0.20f, 1.0f);
		bcReviewBtn = goReviewBtn.GetComponent<BoxCollider> ();
		bcReviewBtn.enabled = false;
		AudioManager.instance._SE_Play ("ok");
		Application.OpenURL (gSEM.getReviewURL ());
	}

	//ビデオ広告
	public IEnumerator showVideoAd ()
	{ 
		//音の停止
		AudioManager.instance._Audio_StopALL ();
		AudioManager.instance._Audio_DestroyALL ();
		// Plays the reward video after all audio has stopped and blocks the fever button colliders
		// for 10 s; MovieRewardCallback restores the music and grants the reward.
		aur.playMovieReward ();
		FTM.buttonColliderOnOff (false);
		yield return new WaitForSeconds (10f);
		FTM.buttonColliderOnOff (true);
	}

	// 動画ステータスをフックする
	void MovieRewardCallback (ArrayList vars)
	{ 
		// 動画広告のステータスを取得
		int request_type = (int)vars [0]; //   デバック用のリクエストのアクションタイプ   
		// vars holds the status as an int, a message and an action code; only the status is used
		// below.
		string message = (string)vars [1]; //    デバック用のメッセージ
		string action_code = (string)vars [2]; //  処理のステータスを表す値

		AdfurikunMovieRewardUtility.ADF_MovieStatus status = (AdfurikunMovieRewardUtility.ADF_MovieStatus)request_type;
		// Portrait orientation is forced again on every callback.
		Screen.orientation = ScreenOrientation.Portrait;
		switch (status) {
		case AdfurikunMovieRewardUtility.ADF_MovieStatus.INIT:   
			//(初期化エラー ここに処理を記述
			break; 
 
		case AdfurikunMovieRewardUtility.ADF_MovieStatus.START:   
			//開始 ここに処理を記述
			break;   
				
		case AdfurikunMovieRewardUtility.ADF_MovieStatus.CLOSE:  
			aur.reloadMovieReward (); //次の広告をロードする
			// showVideoAd stopped all audio.
			if (FTM.bFeverTimeFlg || FTM.bSuperFeverTimeFlg) {
				AudioManager.instance._BGM_SetData ("fever", true, fBGMVolume, true);
			} else {
				PlayBGM ();
			}
			break;   

		case AdfurikunMovieRewardUtility.ADF_MovieStatus.PLAYING:
			break;
		
		// A finished video either completes a pending data reset (iDataReset 1) or grants the
		// reward, and it then loads the next video.
		case AdfurikunMovieRewardUtility.ADF_MovieStatus.COMPLETE:   
			//(動画広告視聴完了
			if (PlayerPrefs.GetInt ("iDataReset", 0) == 1) {
				callDataReset ();
			} else {
				setVideoRewardFairy ();
			}

			aur.reloadMovieReward (); //次の広告をロードする
			break;   
			
		case AdfurikunMovieRewardUtility.ADF_MovieStatus.CANCEL:  
			aur.reloadMovieReward (); //次の広告をロードする
			break;
		default:
			//動画広告の再生準備失敗
			aur.reloadMovieReward (); //次の広告をロードする
			return;   
		}
	}

	//無料ボールを使った時の演出
	void setVideoRewardFairy ()
	{

		// Adds a super fever, closes the movie panel, rebuilds both fever buttons after 0.25 s and
		// shows a message after 1 s.
		FTM.Invoke ("showAddMsg", 1.0f);
		FTM.delMoviePanel ();
		gDM.calucSuperFeverNum (1);
		Destroy (FTM.goSuperFeverBtn);
		FTM.goSuperFeverBtn = null;
		FTM.Invoke ("setSuperFeverBtn", 0.25f);
		Destroy (FTM.goFeverBtn);
		FTM.goFeverBtn = null;
		FTM.Invoke ("setFeverBtn", 0.25f);

	}

	/*******************
	 * リセット関係
	 */
	//setting->reset押下後広告
	void resetConfirm ()
	{
		//設定を閉じる
		Destroy (goSettingPanel);
		// Settings close here without closeSettingPanel, so play stays paused while ResetPanel
		// asks for confirmation.
		goSettingPanel = null;
		goGyroSettingBtn = null;
		goSoundSettingBtn = null;
		delOverlay ();
		Resources.UnloadUnusedAssets ();
		//確認画面
		goResetPanel = MyLibrary.MyMethod._ObjectInstanceStartRetrun ("Prefabs/Common/ResetPanel", goUIPanel.transform);
	}

	/// <summary>
	/// 2 : Scene/Gameのデータリセットと表示再表示
	/// </summary>
	IEnumerator callPreDataReset ()
	{
		// Yes on the reset panel: its collider is disabled so it can't be pressed twice, an
		// interstitial shows, and the reset runs after 2 s.
		StopCoroutine ("WaitForIt");
		StopCoroutine ("moveEyes");
		goResetPanel.transform.FindChild ("BtnYes").gameObject.GetComponent<BoxCollider> ().enabled = false;
		AdsManager.instance.ctrlShowInters (true, 9999f);
		yield return new WaitForSeconds (2);
		callDataReset ();
	}
	//2:DataReset()
	void callDataReset ()
	{
		
		// Removes the character and item rows, clears the iDataReset request and runs
		// dataResetPrefs(2) to rebuild on this screen.
		Destroy (goCharaStand);
		goCharaStand = null;
		if (goItemParent) {
			Destroy (goItemParent);
			goItemParent = null;
		}
		if (goGuageParent) {
			Destroy (goGuageParent);
			goGuageParent = null;
		}
		PlayerPrefs.SetInt ("iDataReset", 0);
		Resources.UnloadUnusedAssets ();
		StartCoroutine ("dataResetPrefs", 2);
		uisTotalCounterText.spriteName = "gauge_text";
	}

	/// <summary>
	/// 3 : confirmの削除
	/// </summary>
	void delResetPanel ()
	{
		Destroy (goResetPanel);
		goResetPanel = null;
		closeSettingPanel ();
	}

	//PlayerPrefsのデータリセット
	public IEnumerator dataResetPrefs (int iResetType)
	{

		// Resets the run but keeps collection data. It resets tap counts, parts 1 to iPartsNo9,
		// the section, personality, totals, the skin flag and the accessory draw lists. Type 1,
		// from the title after an ending, loads the opening scene; type 2 rebuilds the play screen
		// and restores taps, blinking, the timer and the tap coefficient.
		if (bTestFlg) {
			iItemValue = gSEM.iItemEnduranceValueTest;
		} else {
			if (gDM.clearFlg == 1) {
				iItemValue = gSEM.iItemEnduranceValueSecond;
			} else {
				iItemValue = gSEM.iItemEnduranceValue;
			}
		}
		AdsManager.instance.ctrlShowIcon (1, false);

		//完了テキストと待機ラベルを削除
		if (goClearMsg) {
			Destroy (goClearMsg);
			goClearMsg = null;
		}
		if (goGalleryMsg) {
			Destroy (goGalleryMsg);
			goGalleryMsg = null;
		}	

		if (goResetPanel) {
			Destroy (goResetPanel);
			goResetPanel = null;
		}
		if (goED) {
			StartCoroutine ("delEndingObj");
		}
		Destroy (goClearResetBtn);
		goClearResetBtn = null;
		Destroy (goEDLogo);
		goEDLogo = null;
		Destroy (goMusicBox);
		goMusicBox = null;
		if (goHint) {
			Destroy (goHint);
			goHint = null;
		}

		BtnActController.MsButtonFlg = true;
		for (int i = 1; i <= gSEM.iMaxItemNum; i++) {
			for (int j = 0; j < gSEM.iSectionNum; j++) {
				PlayerPrefs.SetInt ("iItem" + j + "_" + i.ToString () + "TapValue", 0);
				gDM.iItemTapValue [j, i] = 0;
			}
			// Every item index is appended to iRandomTarget on each reset.
			gDM.iRandomTarget.Add (i);
		}


		for (int i = 1; i <= gSEM.iPartsNo9; i++) {
			PlayerPrefs.SetInt ("iPartsNo" + i, 0);
			gDM.iPartsNo [i] = 0;
		}
		gSEM.iAccessoryArray = new List<int> ();
		// The accessory lists are rebuilt aligned by index: iAccessoryArray holds 0 to 12, and
		// iAccessoryArrayPer holds a leading 0 followed by iAccessoryPerTmp. Index 0 is therefore
		// never drawn, and index k pairs accessory k with its weight; the total skips index 0.
		for (int i = 0; i < 13; i++) {
			gSEM.iAccessoryArray.Add (i);
		}

		gSEM.iAccessoryArrayPer = new List<int> ();
		gSEM.iAccessoryArrayPer.Add (0);
		for (int i = 0; i < gSEM.iAccessoryPerTmp.Length; i++) {
			gSEM.iAccessoryArrayPer.Add (gSEM.iAccessoryPerTmp [i]);
		}
		gSEM.iAccessoryPerTotal = 0;
		for (int i = 1; i < gSEM.iAccessoryArrayPer.Count; i++) {
			gSEM.iAccessoryPerTotal += gSEM.iAccessoryArrayPer [i];
		}


		PlayerPrefs.SetInt ("iGameFlg", 1);
		PlayerPrefs.SetInt ("EndingPlay", 0);
		PlayerPrefs.SetInt ("iTotalTapValue", 0);
		PlayerPrefs.SetInt ("iPersonality", 0);
		PlayerPrefs.SetInt ("iNowSection", 0);
		PlayerPrefs.SetInt ("iSkinChangeFlg", 0);
		PlayerPrefs.SetInt ("resetFlg", 0);
		gDM.iNowSection = 0;
		gDM.iPersonality = 0;
		gDM.iTotalTapValue = 0;


		whiteAlpha (0.5f, 1f, false);
		yield return new WaitForSeconds (0.5f);
		AudioManager.instance._Audio_StopALL ();
		AudioManager.instance._Audio_DestroyALL ();
		callBgAndBGM (true);
		delOverlay ();
		Resources.UnloadUnusedAssets ();
		PlayerPrefs.Save ();
		// Type 1 hands over to the opening scene here.
		if (iResetType == 1) {
			
			//違うシーンに飛ばす
			whiteAlpha (0.5f, 0, true);
			Application.LoadLevel ("OpenningScene");
			yield break;

		} else {
			if (!goCharaStand) {
				callMainChara ();
			}
			callItems ();
			itemAciveChange (true);
			itemAlphaChange (0.3f, 1f);
			whiteAlpha (0.5f, 0, true);
			yield return new WaitForSeconds (1f);
			StartCoroutine ("defaultAnimationStart");
			if (!goSettingBtn) {
				goSettingBtn = MyLibrary.MyMethod._ObjectInstanceStartRetrun ("Prefabs/Common/BtnSettingWigdet", goUIPanel.transform);
			} else {
				goSettingBtn.SetActive (true);
			}
			goTotalCounter.SetActive (true);
			callPosCamera ();
			bEffectFlg = false;
			bTapOKFlg = true;
			bMabatakiFlg = true;
			FTM.bTimeAddFlg = true;

			bEyesMoveFlg = false;	
			bArmChangeFlg = true;

			// The tap coefficient is recomputed as 1, or iTapKeisuClear after a clear, times the
			// fever multiplier while a fever runs. Example: a clear value of 2 during a fever with
			// multiplier 3 gives 6.
			if (gDM.clearFlg == 1) {
				gSEM.iTapKeisu = gSEM.iTapKeisuClear;
			} else {	
				gSEM.iTapKeisu = 1;
			}
			if (FTM.bFeverTimeFlg || FTM.bSuperFeverTimeFlg) {
				if (FTM.bFeverTimeFlg) {
					gSEM.iTapKeisu = gSEM.iTapKeisu * gSEM.iFeverTimeKeisu;
				} else if (FTM.bSuperFeverTimeFlg) {
					gSEM.iTapKeisu = gSEM.iTapKeisu * gSEM.iSuperFeverTimeKeisu;
				}
				FTM.bFeverTimeMinusFlg = true;
				FTM.goGuage.SetActive (true);
				FTM.goWaku.SetActive (true);
			}	
				else {
				FTM.setSuperFeverBtn ();
				FTM.setFeverBtn ();
				FTM.showHideFeverBtn (true);
			}	
			if (gDM.iNowSection >= 2 || gDM.clearFlg == 1) {
				AdsManager.instance.ctrlShowIcon (1, true);
			}
		}



	}

	//ゲームの総決算のみリセットするパターンあり
	public void DestroyMainChara ()
	{
		// Removes items, gauges, the character and the background; OnDestroy calls it.
		if (goItemParent) {
			Destroy (goItemParent);
			goItemParent = null;
		}

		if (goGuageParent) {
			Destroy (goGuageParent);
			goGuageParent = null;
		}
		Destroy (goCharaStand);
		goCharaStand = null;
		Destroy (goBg);
		goBg = null;
		Resources.UnloadUnusedAssets ();
	}

	public void allResetPrefs ()
	{
		// Works only when bDebugFlg is set. It wipes saved progress, galleries, collection flags,
		// endings, counters and the tweet time, and sets iOPShowFlg 0 so Awake sends the next
		// start to the opening. It then reloads MainScene.
		BtnActController.MsButtonFlg = true;
		bEDProductionFlg = false;
		if (bDebugFlg) {

			for (int i = 1; i <= gSEM.iMaxItemNum; i++) {

				for (int j = 0; j < gSEM.iSectionNum; j++) {
					PlayerPrefs.SetInt ("iItem" + j + "_" + i.ToString () + "TapValue", 0);
					gDM.iItemTapValue [j, i] = 0;
				}
				gDM.iRandomTarget.Add (i);
			}

			for (int i = 1; i <= gSEM.iPartsNo9; i++) {
				PlayerPrefs.SetInt ("iPartsNo" + i, 0);
			}for (int i = 1; i <= gDM.iGalleryNum; i++) {
				if (PlayerPrefs.GetInt ("GalleryEndindType" + i, 0) > 0) {
					PlayerPrefsX.SetIntArray ("GalleryPartsNo" + i, new int[1]);
					PlayerPrefs.SetInt ("GalleryPersonality" + i, 0);
					PlayerPrefs.SetInt ("GalleryEndindType" + i, 0);
				}
			}
			for (int i = 1; i < gSEM.iTotalPartsKind; i++) {
				Debug.Log ("i :: " + i);
				for (int j = 1; j <= gSEM.iPartsNoNum[i]; j++) {
					Debug.Log ("j :: " + j);
					PlayerPrefs.SetInt ("GetData_" + i + "_" + j, 0);

				}
			}

			for (int i = 0; i < 3; i++) {
				for (int j = 0; j <= gSEM.iAccessoryPerTmp.Length; j++) {
					PlayerPrefs.SetInt ("GetData_" + (i + gSEM.iTotalPartsKind) + "_" + j, 0);
				}
			}

			for (int i = 1; i <= 3; i++) {
				for (int j = 1; j <= 3; j++) {
					PlayerPrefs.SetInt ("ED_" + j + "_" + i, 0);
				}
			}
			PlayerPrefs.SetInt ("GetData_2_1", 0);
		
			PlayerPrefs.SetInt ("iClearNum", 0);
			PlayerPrefs.SetString ("PartsCompPer", "0");
			PlayerPrefs.SetInt ("EDper", 0);
			PlayerPrefs.SetInt ("ED_4", 0);
			iTweenPath.paths.Clear ();//パスのキャッシュ化してるので消してあげないとクリアされない場合がある

			PlayerPrefs.SetInt ("iPersonality", 0);
			PlayerPrefs.SetInt ("iNowSection", 0);
			PlayerPrefs.SetInt ("iOPShowFlg", 0);
			PlayerPrefs.SetInt ("iTotalTapValue", 0);
			PlayerPrefs.SetInt ("iFirstMovieFlg", 0);
			PlayerPrefs.SetInt ("resetFlg", 0);
			PlayerPrefs.SetInt ("clearFlg", 0);
			PlayerPrefs.SetInt ("iTutorialEndFlg", 0);
			PlayerPrefs.SetInt ("iFirstEDFlg", 0);
			PlayerPrefs.SetInt ("iReviewFlg", 0);
			PlayerPrefs.SetInt ("iSuperFeverNum", 0);
			PlayerPrefs.SetInt ("iFeverNum", 0);
			PlayerPrefs.SetInt ("iReviewFlg", 0);

			gDM.sTweetTimeArray = new string[6];
			PlayerPrefsX.SetStringArray ("sTweetTimeArray", gDM.sTweetTimeArray);

			PlayerPrefs.SetInt ("EndingPlay", 0);
			PlayerPrefs.SetInt ("iSkinChangeFlg", 0);
			PlayerPrefs.Save ();
			Application.LoadLevel ("MainScene");
		}

	}

	void OnApplicationQuit ()
	{

	}

	void OnDestroy ()
	{
		// Sets the title flag so the next Start plays the title, and tears down the character
		// objects.
		PlayerPrefs.SetInt ("iTitleShowFlg", 1);
		PlayerPrefs.Save ();
		DestroyMainChara ();
	}

	/// <summary>
	/// Prepares a screenshot share. Type 1, outside a fever, hides the play UI and may grant a
	/// tweet fever; type 2 removes the posting panel; type 3 hides the camera, footer and
	/// illustration. WaitSS then shares and restores the same UI for each type.
	/// </summary>
	void OnShareBtn (int iShareType)
	{
		//1:Fever中のツイート 2:ギャラリーへのツイート 3:ED中のツイート
		if (iShareType == 1) {
			//フェーバータイムの場合は何もしない
			if (FTM.bFeverTimeFlg || FTM.bSuperFeverTimeFlg) {
				return;
			}
			FTM.showHideFeverBtn (false);
			FTM.bTimeAddFlg = false;
			if (chkTweetDate ()) {
				gDM.calucFeverNum (1);
				gDM.setTweetTime ();
			}
			if (goSettingPanel) {
				closeSettingPanel ();
			}
			itemOnOff (false);
			goSettingBtn.SetActive (false);
			goTotalCounter.SetActive (false);
			bTapOKFlg = false;
			goPosCamera.SetActive (false);
		} else if (iShareType == 2) {
			Destroy (goPosting);
			goPosting = null;
		} else if (iShareType == 3) {
			goPosCamera.SetActive (false);
			goSerifFotter.SetActive (false);
			if (goIllust) {
				goIllust.SetActive (false);
			}

		}
		StartCoroutine ("WaitSS", iShareType);
	}

	/// <summary>
	/// Waits 0.1 s, captures the screen, waits 1.3 s, then checks each frame for up to about 3 s
	/// for a non-empty file under persistentDataPath before sharing whatever is there.
	/// </summary>
	IEnumerator WaitSS (int iShareType)
	{
		
		string StrFileName = "Screenshot.png";

		//スクリーンショット　
		//※カメラを動かしたりするならその前に実行しましょう　
		yield return new WaitForSeconds (0.1f);
		Application.CaptureScreenshot (StrFileName);
		yield return new WaitForSeconds (1.3f);
		long filesize = 0;
		time = 0f;
		while (filesize == 0) {
			time += Time.deltaTime;
			if (time > 3f) {
				break;
			}
			yield return null;
			// ファイルの存在確認してから。
			System.IO.FileInfo fi = new System.IO.FileInfo (Application.persistentDataPath + "/" + StrFileName);
			if (fi.Exists) {
				filesize = fi.Length;
			}
		}

		SocialConnector.Share (this.gSEM.getTwitterURL (), " https://share.example/app", Application.persistentDataPath + "/" + StrFileName);

		if (iShareType == 1) {
			FTM.bTimeAddFlg = true;
			itemOnOff (true);
			goSettingBtn.SetActive (true);
			goTotalCounter.SetActive (true);
			bTapOKFlg = true;
			callPosCamera ();
			FTM.setFeverBtn ();
			FTM.showHideFeverBtn ();
		} else if (iShareType == 2) {
			callGallerySelect ();
		} else if (iShareType == 3) {
			callPosCamera ();
			goSerifFotter.SetActive (true);
			if (goIllust) {
				goIllust.SetActive (true);
			}
		}
	}
		
	/// <summary>
	/// Pausing the app while the web view is open closes it, and the settings panel with it.
	/// </summary>
	void OnApplicationPause (bool pauseStatus)
	{
		if (goWebViewClose) {
			if (pauseStatus) {
				delWebView ();
			}
		}
	}
}
