using UnityEngine;
using System;
using System.Text;
using System.Collections;
using System.Security.Cryptography;
using System.Collections.Generic;

public class MainMenuManager : MonoBehaviour
{
	private static MainMenuManager instance;
	static public MainMenuManager Instance { get { return instance; } }
	
	public string gameState = "new";    // new, continue
	public string gameMode = "Story";    // Story, Endless
	public string[] stateSlot = new string[3];
	
	private string stateStage = "100000000000";
	
	public UILabel labelTitle;
	
	public GameObject objMap1;
	public GameObject objMap2;
	
	public GameObject objDialogNew;
	public GameObject objDialogExit;
	
	public GameObject objDialogSaveCloud;
	
	public GameObject objDialogSelectFont;
	
	public GameObject objCredit;
	
	public GameObject objMenu;
	public GameObject objPrologue;
	
	public GameObject objOptionWindow;
	public GameObject objOptionPanel;
	
	public GameObject objCloudPanel;
	public GameObject objCloudIcon;
	
	public GameObject objCharacterPanel;
	
	public GameObject objProgressPanel;
	
	public UILabel labelTooltip;
	public UILabel labelErrorLock;
	public UILabel labelErrorEndless;
	public UILabel labelErrorCheat;
	public UILabel labelMessage;
	
	private Color32 lerpedColor;
	private Color32 originColor;
	private Color32 targetColor;
	
	private float colorOffset = 0;
	
	private Texture mapTexture;	
	
	public string prevGameMode;
	
	public UILabel gameStateLabel;

	public Font krFont;
	public Font enFont;
	public Font jaFont;
	public Font chFont;		
	public Font ruFont;
	public Font commonFont;
	public Font pickupFont;
	public Font unicodeFont;
	
	public UILabel labelEquip;
	public UILabel labelPrologue;
	public UILabel labelTouch;
	
	public GameObject exitGame;
	public GameObject newGame;
	
	public GameObject objModePanel;
	
	public GameObject objGooglePanel;

	public bool bInit;
	
	private int highscore;
	private int highscoreCheckSum;
	
	private int clickType;
	
	private Color activeColor = new Color32(102, 201, 253, 255);
	private Color disableColor = new Color32(218, 218, 218, 255);
	
	public bool isAdmob = false;
	
	public GameObject objSlotPanel;
	public GameObject objSlotMenuPanel;
	public GameObject objPlayMenu;
	public GameObject objDeleteMenu;
	
	public GameObject objMapPanel;
	
	public GameObject objKnight;
 	public GameObject objSorceress;

	public GameObject objSlot1;
	public GameObject objSlot2;
	public GameObject objSlot3;
	
	public int posSlot = 0;	
	public int posCharacter = 0;
	public int posStage = 0;
	
	// ITEM포맷 불러오기
	public TextAsset itemDB;
	public ITEM[] itemArray;
	
	// value for dpad
	private bool padFlag = false;
	public enum Dpad
	{
		None,
		Right,
		Left,
		Up,
		Down,
	}
	private Dpad control = Dpad.None;
	private bool flagX = true;
	private bool flagY = true;

	private static Dictionary<string, int> ro = null;
	
	void Awake()
	{
		instance = this;
        EncryptedPlayerPrefs.keys = new string[] { "KEY_PLACEHOLDER_0", "KEY_PLACEHOLDER_1", "KEY_PLACEHOLDER_2", "KEY_PLACEHOLDER_3", "KEY_PLACEHOLDER_4" };
		if( bInit == true ){
			PlayerPrefs.DeleteAll();
		}
		if( Application.bundleIdentifier == "com.dravitix.bka" ){
			isAdmob = false;
		}else{
			isAdmob = true;
		}
		
		int deactivated = EncryptedPlayerPrefs.GetInt("RemoveAds", 0);
		if( deactivated == 1 ){
			isAdmob = false;
		}

		LoadItemData( CSVReader.SplitCsvGrid(itemDB.text) );
		
		SetUIforJoyPad();
		
	}
	
	void Start()
	{
		originColor = new Color32( 	GetRandColor(),
									GetRandColor(),
									GetRandColor(),
									255);
		
		targetColor = new Color32( 	GetRandColor(),
		                            GetRandColor(),
		                            GetRandColor(),
		                            255);
		
		labelTitle.color = targetColor;

		LoadMap();
		
		LoadGameState();

		SetLanguage();
		
		UpdateHighscore();

		OptionManager.Instance.LoadOption();
		
		SoundManager.Instance.ApplySFXOption();
		
		SoundManager.Instance.PlayBGM("sfx_bgm_title", 0.35f);
		
		if( isAdmob == true ){
			AdmobManager.Instance.bannerView.Hide();
		}

	}
	
	void Update()
	{	
		if( Input.GetKeyDown(KeyCode.Escape) == true )
		{
			if( objPrologue.activeSelf == true ){
				NewGame();
			}else if( objMapPanel.activeSelf == true ){
				CancelSelectMap();
			}else if( objDialogNew.activeSelf == true )              
			{
				CancelNewGame();
			}else if(objCharacterPanel.activeSelf == true)
			{
				objCharacterPanel.SetActive(false);
			}else if(objSlotMenuPanel.activeSelf == true)
			{
				CancelSlotCharacterMenu();	
			}else if( objSlotPanel.activeSelf == true ){
				CancelSlot();
			}else if( objDialogExit.activeSelf == true )             
			{
				CancelExit();
			}else if( objCredit.activeSelf == true )                 
			{
				CloseCredit();
			}else if( objOptionPanel.activeSelf == true )            
			{
				CloseOption();
			}else if( objModePanel.activeSelf == true )              
			{
				objModePanel.SetActive(false);
			}else if( objGooglePanel.activeSelf == true )            
			{
				objGooglePanel.SetActive(false);
			}else if( objCloudPanel.activeSelf == true )
			{
				objCloudPanel.SetActive(false);	
			}else 
			{
				objDialogExit.SetActive(true);
			}
		}		
		
		if( Input.GetKeyDown(KeyCode.Return) == true )
		{
			if( objPrologue.activeSelf == true ){
				NewGame();
			}else if( objMapPanel.activeSelf == true ){
				PlayStage();
			}else if( objDialogExit.activeSelf == true ){
				if( objDialogExit.transform.FindChild("Yes").GetComponent<UISprite>().color == activeColor ){
					AcceptExit();
				}else{
					CancelExit();
				}
			}else if( objDialogNew.activeSelf == true ){
				if( objDialogNew.transform.FindChild("Yes").GetComponent<UISprite>().color == activeColor ){
					DeleteCharacter();
				}else{
					CancelNewGame();
				}
			}else if( objPrologue.activeSelf == true ){
				NewGame();
			}else if(objCharacterPanel.activeSelf == true)
			{
				Debug.Log("objCharacterPanel.activeSelf");
				if( posCharacter == 0){
					SelectKnight();
				}else{
					SelectSorcerer();
				}
			}else if( objSlotPanel.activeSelf == true && objSlotMenuPanel.activeSelf == false ){
				if( stateSlot[posSlot] == "continue" ){					
					ActiveSlotCharacterMenu();
				}else{
					ActiveSelectCharacter();
				}
			}else if( objSlotMenuPanel.activeSelf == true ){
				if( objPlayMenu.activeSelf == true ){
					ActiveSelectMap();
				}else{
					ActiveDeleteConfirm();
				}
			}
		}
		
		if( Input.GetKeyDown(KeyCode.UpArrow) == true ){
			ChangeUpMenu();
		}
		if( Input.GetKeyDown(KeyCode.DownArrow) == true ){
			ChangeDownMenu();
		}
		if( Input.GetKeyDown(KeyCode.LeftArrow) == true ){
			ChangeLeftMenu();
		}
		if( Input.GetKeyDown(KeyCode.RightArrow) == true ){
			ChangeRightMenu();
		}
	}
	
	void FixedUpdate()
	{
		lerpedColor = Color32.Lerp( originColor, targetColor, colorOffset);
        colorOffset += 0.01f;
		labelTitle.color = lerpedColor;
		
		if( IsSameColor( lerpedColor, targetColor ) == true ){
			colorOffset = 0;
			originColor = lerpedColor;
			
			targetColor = new Color32( 	GetRandColor(),
			                            GetRandColor(),
			                            GetRandColor(),
			                            255);
			
		}
	}
	
	void SetLanguage() 
	{
		string lang = Application.systemLanguage.ToString();
		switch( lang ){
		case "koreana":
		case "Korean":
			Localization.language = "Korean";
			pickupFont = krFont;
			LocalizeProceed();
		break;
		case "japanese":
		case "Japanese":
			Localization.language = "Japanese";
			pickupFont = jaFont;
			LocalizeProceed();
		break;
		case "tchinese":
		case "ChineseTraditional":
			Localization.language = "ChineseTraditional";
			pickupFont = chFont;
			LocalizeProceed();
		break;
		case "schinese":
		case "ChineseSimplified":
			Localization.language = "ChineseSimplified";
			pickupFont = chFont;
			LocalizeProceed();
		break;
		case "Chinese":
			string selectFont = EncryptedPlayerPrefs.GetString("ChineseFont", string.Empty);
			if( selectFont == string.Empty ){
				objDialogSelectFont.SetActive(true);
			}else if( selectFont == "Simplified" ){
				SelectSimplified();
			}else if( selectFont == "Traditional" ){
				SelectTraditional();
			}
		break;
		case "portuguese":
		case "Portuguese":
			Localization.language = "Portuguese";
			pickupFont = enFont;
			LocalizeProceed();
		break;
		case "german":
		case "German":
			Localization.language = "German";
			pickupFont = enFont;
			LocalizeProceed();
		break;
		case "russian":
		case "Russian":
			Localization.language = "Russian";
			pickupFont = ruFont;
			LocalizeProceed();
		break;
		case "vietnamese":
		case "Vietnamese":
			Localization.language = "Vietnamese";
			pickupFont = commonFont;
			LocalizeProceed();
		break;
		case "spanish":
		case "Spanish":
			Localization.language = "Spanish";
			pickupFont = enFont;
			LocalizeProceed();
		break;
		case "italian":
		case "Italian":
			Localization.language = "Italian";
			pickupFont = enFont;
			LocalizeProceed();
		break;
		case "turkish":
		case "Turkish":
			Localization.language = "Turkish";
			pickupFont = commonFont;
			LocalizeProceed();
		break;
		default:
			Localization.language = "English";
			pickupFont = enFont;
			LocalizeProceed();
		break;
		}
	}
	
	void LocalizeProceed()
	{
		// mainmenu
		GameObject.Find("Title").GetComponent<UILabel>().trueTypeFont = pickupFont;
		GameObject.Find("NewGame").GetComponent<UILabel>().trueTypeFont = pickupFont;
		GameObject.Find("Credit").GetComponent<UILabel>().trueTypeFont = pickupFont;
		GameObject.Find("MoreGames").GetComponent<UILabel>().trueTypeFont = pickupFont;
		objModePanel.transform.FindChild("StoryMode").GetComponent<UILabel>().trueTypeFont = pickupFont;
		objModePanel.transform.FindChild("EndlessMode").GetComponent<UILabel>().trueTypeFont = pickupFont;
		objModePanel.transform.FindChild("Label").GetComponent<UILabel>().trueTypeFont = pickupFont;
		objModePanel.transform.FindChild("CloseButton").FindChild("Label").GetComponent<UILabel>().trueTypeFont = pickupFont;
		objCharacterPanel.transform.FindChild("SelectLabel").GetComponent<UILabel>().trueTypeFont = pickupFont;
		objCharacterPanel.transform.FindChild("Knight").FindChild("Label").GetComponent<UILabel>().trueTypeFont = pickupFont;
		objCharacterPanel.transform.FindChild("Sorceress").FindChild("Label").GetComponent<UILabel>().trueTypeFont = pickupFont;
		objCharacterPanel.transform.FindChild("CloseButton").FindChild("Label").GetComponent<UILabel>().trueTypeFont = pickupFont;		
		labelTooltip.trueTypeFont = pickupFont;
		labelTooltip.fontSize = 35;
		labelEquip.trueTypeFont = pickupFont;
		labelPrologue.trueTypeFont = pickupFont;
		labelTouch.trueTypeFont = pickupFont;
		labelErrorLock.trueTypeFont = pickupFont;
		labelErrorEndless.trueTypeFont = pickupFont;
		exitGame.transform.FindChild("Label").GetComponent<UILabel>().trueTypeFont = pickupFont;
		exitGame.transform.Find("Yes").FindChild("Label").GetComponent<UILabel>().trueTypeFont = pickupFont;
		exitGame.transform.Find("No").FindChild("Label").GetComponent<UILabel>().trueTypeFont = pickupFont;
		newGame.transform.FindChild("Label").GetComponent<UILabel>().trueTypeFont = pickupFont;
		newGame.transform.Find("Yes").FindChild("Label").GetComponent<UILabel>().trueTypeFont = pickupFont;
		newGame.transform.Find("No").FindChild("Label").GetComponent<UILabel>().trueTypeFont = pickupFont;
		
		// save cloud
		objDialogSaveCloud.transform.FindChild("Label").GetComponent<UILabel>().trueTypeFont = pickupFont;
		objDialogSaveCloud.transform.Find("Accept").FindChild("Label").GetComponent<UILabel>().trueTypeFont = pickupFont;
		objDialogSaveCloud.transform.Find("Cancel").FindChild("Label").GetComponent<UILabel>().trueTypeFont = pickupFont;

		// option
		objOptionWindow.transform.FindChild("Label").GetComponent<UILabel>().trueTypeFont = pickupFont;
		objOptionWindow.transform.FindChild("labelWeather").GetComponent<UILabel>().trueTypeFont = pickupFont;
		objOptionWindow.transform.FindChild("labelMusic").GetComponent<UILabel>().trueTypeFont = pickupFont;
		objOptionWindow.transform.FindChild("labelSound").GetComponent<UILabel>().trueTypeFont = pickupFont;
		objOptionWindow.transform.FindChild("labelButton").GetComponent<UILabel>().trueTypeFont = pickupFont;
		objOptionWindow.transform.FindChild("labelVibrate").GetComponent<UILabel>().trueTypeFont = pickupFont;
		objOptionWindow.transform.FindChild("CloseButton").FindChild("Label").GetComponent<UILabel>().trueTypeFont = pickupFont;
		
		//googlePlay
		objGooglePanel.transform.FindChild("Ranking").FindChild("Label").GetComponent<UILabel>().trueTypeFont = pickupFont;
		objGooglePanel.transform.FindChild("Achievement").FindChild("Label").GetComponent<UILabel>().trueTypeFont = pickupFont;
		objGooglePanel.transform.FindChild("CloseButton").FindChild("Label").GetComponent<UILabel>().trueTypeFont = pickupFont;
		
		//cloud
		objCloudPanel.transform.FindChild("Save").GetComponent<UILabel>().trueTypeFont = pickupFont;
		objCloudPanel.transform.FindChild("Load").GetComponent<UILabel>().trueTypeFont = pickupFont;
		objCloudPanel.transform.FindChild("CloseButton").FindChild("Label").GetComponent<UILabel>().trueTypeFont = pickupFont;
		objMenu.transform.FindChild("Cloud").FindChild("Label").GetComponent<UILabel>().trueTypeFont = pickupFont;
		objMenu.transform.FindChild("Option").GetComponent<UILabel>().trueTypeFont = pickupFont;
		objMenu.transform.FindChild("Nanoo").FindChild("Label").GetComponent<UILabel>().trueTypeFont = pickupFont;
		objMenu.transform.FindChild("Share").FindChild("Label").GetComponent<UILabel>().trueTypeFont = pickupFont;
		
		// slot
		objSlot1.transform.FindChild("Character").FindChild("ClassLabel").GetComponent<UILabel>().trueTypeFont = pickupFont;
		objSlot2.transform.FindChild("Character").FindChild("ClassLabel").GetComponent<UILabel>().trueTypeFont = pickupFont;
		objSlot3.transform.FindChild("Character").FindChild("ClassLabel").GetComponent<UILabel>().trueTypeFont = pickupFont;
		
		objSlot1.transform.FindChild("Info").FindChild("Gold").FindChild("Label").GetComponent<UILabel>().trueTypeFont = pickupFont;
		objSlot1.transform.FindChild("Info").FindChild("Gem").FindChild("Label").GetComponent<UILabel>().trueTypeFont = pickupFont;
		objSlot1.transform.FindChild("Info").FindChild("Key").FindChild("Label").GetComponent<UILabel>().trueTypeFont = pickupFont;
		objSlot1.transform.FindChild("Info").FindChild("Artifact").FindChild("Label").GetComponent<UILabel>().trueTypeFont = pickupFont;
		objSlot1.transform.FindChild("Info").FindChild("Rebirth").FindChild("Label").GetComponent<UILabel>().trueTypeFont = pickupFont;
		
		objSlot2.transform.FindChild("Info").FindChild("Gold").FindChild("Label").GetComponent<UILabel>().trueTypeFont = pickupFont;
		objSlot2.transform.FindChild("Info").FindChild("Gem").FindChild("Label").GetComponent<UILabel>().trueTypeFont = pickupFont;
		objSlot2.transform.FindChild("Info").FindChild("Key").FindChild("Label").GetComponent<UILabel>().trueTypeFont = pickupFont;
		objSlot2.transform.FindChild("Info").FindChild("Artifact").FindChild("Label").GetComponent<UILabel>().trueTypeFont = pickupFont;
		objSlot2.transform.FindChild("Info").FindChild("Rebirth").FindChild("Label").GetComponent<UILabel>().trueTypeFont = pickupFont;
		
		objSlot3.transform.FindChild("Info").FindChild("Gold").FindChild("Label").GetComponent<UILabel>().trueTypeFont = pickupFont;
		objSlot3.transform.FindChild("Info").FindChild("Gem").FindChild("Label").GetComponent<UILabel>().trueTypeFont = pickupFont;
		objSlot3.transform.FindChild("Info").FindChild("Key").FindChild("Label").GetComponent<UILabel>().trueTypeFont = pickupFont;
		objSlot3.transform.FindChild("Info").FindChild("Artifact").FindChild("Label").GetComponent<UILabel>().trueTypeFont = pickupFont;
		objSlot3.transform.FindChild("Info").FindChild("Rebirth").FindChild("Label").GetComponent<UILabel>().trueTypeFont = pickupFont;
		
		objSlotMenuPanel.transform.FindChild("PlayLabel").GetComponent<UILabel>().trueTypeFont = pickupFont;
		objSlotMenuPanel.transform.FindChild("DeleteLabel").GetComponent<UILabel>().trueTypeFont = pickupFont;
		objSlotMenuPanel.transform.FindChild("CloseButton").FindChild("Label").GetComponent<UILabel>().trueTypeFont = pickupFont;
		objSlotMenuPanel.transform.FindChild("CloseButtonNoPad").FindChild("Label").GetComponent<UILabel>().trueTypeFont = pickupFont;
		objMapPanel.transform.FindChild("Label").GetComponent<UILabel>().trueTypeFont = pickupFont;
	}
	
	bool IsSameColor( Color32 a, Color32 b)
	{
		if( a.r == b.r && a.g == b.g && a.b == b.b ){
			return true;
		}else{
			return false;
		}		
	}
	
	byte GetRandColor()
	{
		return (byte)UnityEngine.Random.Range(0, 256);
	}	

	void LoadMap()
	{
		int rand = UnityEngine.Random.Range(1, 13);
		string texName = "oryx_16bit_background_";
		if( rand < 10 ){
			texName = texName + "00" + rand.ToString();
		}else{
			texName = texName + "0" + rand.ToString();
		}
		
		mapTexture = Resources.Load( "texture/map_nocolor/" + texName ) as Texture;
		objMap1.GetComponent<Renderer>().material.mainTexture = mapTexture;
		objMap2.GetComponent<Renderer>().material.mainTexture = mapTexture;
	}
	
	public void ClickStart() 
	{
		if( CanUseMenu() == false ){
			return;
		}
		
		SoundManager.Instance.Play_Effect_Sound("sfx_se_ui_main_menu_select_01", false, 0.65f);		
		objMenu.SetActive(false);
		objSlotPanel.SetActive(true);
		posSlot = 0;
		UpdateCharacterSlot();
		
		
	}
	
	void UpdateCharacterSlot()
	{
		for( int i = 0; i < 3; i++ ){
			if( stateSlot[i] == "continue" ){
				switch( i ){
				case 0:
					objSlot1.transform.FindChild("Character").gameObject.SetActive(true);
					objSlot1.transform.FindChild("EmptyLabel").gameObject.SetActive(false);
					LoadSlotInfo( i );
					break;
				case 1:
					objSlot2.transform.FindChild("Character").gameObject.SetActive(true);
					objSlot2.transform.FindChild("EmptyLabel").gameObject.SetActive(false);
					LoadSlotInfo( i );
					break;
				case 2:
					objSlot3.transform.FindChild("Character").gameObject.SetActive(true);
					objSlot3.transform.FindChild("EmptyLabel").gameObject.SetActive(false);
					LoadSlotInfo( i );
					break;
				}
			}else{
				switch( i ){
				case 0:
					objSlot1.transform.FindChild("Character").gameObject.SetActive(false);
					objSlot1.transform.FindChild("EmptyLabel").gameObject.SetActive(true);
					break;
				case 1:
					objSlot2.transform.FindChild("Character").gameObject.SetActive(false);
					objSlot2.transform.FindChild("EmptyLabel").gameObject.SetActive(true);
					break;
				case 2:
					objSlot3.transform.FindChild("Character").gameObject.SetActive(false);
					objSlot3.transform.FindChild("EmptyLabel").gameObject.SetActive(true);
					break;
				}
			}
		}
	}
	
	void RunNewGame()
	{
		ActiveSelectMap();
	}
	
	public void EquipArtifactOK()
	{	
	}

	public void SelectedSlot1()
	{
		Debug.Log("SelectedSlot1");
		posSlot = 0;
		if( stateSlot[posSlot] == "continue" ){
			ActiveSlotCharacterMenu();
		}else{
			ActiveSelectCharacter();
		}
	}
	
	public void SelectedSlot2()
	{
		posSlot = 1;
		if( stateSlot[posSlot] == "continue" ){
			ActiveSlotCharacterMenu();
		}else{
			ActiveSelectCharacter();
		}
	}
	
	public void SelectedSlot3()
	{
		posSlot = 2;
		if( stateSlot[posSlot] == "continue" ){
			ActiveSlotCharacterMenu();
		}else{
			ActiveSelectCharacter();
		}
	}
	
	public void NewGame()
	{
		gameState = "new";		
		SaveGameState();
		EncryptedPlayerPrefs.SetInt("SlotPos", posSlot );
		EncryptedPlayerPrefs.SetString("StateStage", stateStage );
		EncryptedPlayerPrefs.SetInt("StagePos", posStage );
		
		StartCoroutine("StartLoad");
	}
	
	IEnumerator StartLoad()
	{
		objProgressPanel.gameObject.SetActive(true);
		AsyncOperation async = Application.LoadLevelAsync("MainScene");
		while(!async.isDone)
		{
			yield return true;
		}
		objProgressPanel.gameObject.SetActive(false);
		Debug.Log("Loading complete");
	}
	
	public void ContinueGame()
	{
		gameState = "continue";		
		SaveGameState();
		EncryptedPlayerPrefs.SetInt("SlotPos", posSlot );
		EncryptedPlayerPrefs.SetString("StateStage", stateStage );
		EncryptedPlayerPrefs.SetInt("StagePos", posStage );
		
		StartCoroutine("StartLoad");
	}
	
	public void ClickContinue() 
	{
	}
	
	public void ClickCredit()
	{
		if( CanUseMenu() == false ){
			return;
		}
		SoundManager.Instance.Play_Effect_Sound("sfx_se_ui_main_menu_select_01", false, 0.65f);		
		objCredit.SetActive(true);
		objMenu.SetActive(false);
	}
	
	public void ClickExit()
	{
		objDialogExit.SetActive(true);
	}
	
	public void OnClick()
	{
		if( objCredit.activeSelf == true ){
			objCredit.SetActive(false);
			objMenu.SetActive(true);
			return;
		}
	}
	
	// 스토리 새게임 
	public void StoryNewGame() 
	{
		gameState = "new";
		prevGameMode = gameMode;
		gameMode = "Story";		
		ActiveSelectCharacter();
	}
	
	public void EndlessNewGame() 
	{
		gameState = "new";
		prevGameMode = gameMode;
		gameMode = "Endless";		
		ActiveSelectCharacter();
	}
	
	public void CancelNewGame()
	{
		objDialogNew.SetActive(false);
	}
	
	public void AcceptExit()
	{
		if (isAdmob)
		{
			objDialogExit.SetActive(false);
			TnkAd.Plugin.Instance.prepareInterstitialAd("exit_full_banner", "testhandler");
		}
		else
		{
			Application.Quit(); // Original code to quit Unity player
#if UNITY_ANDROID
			IgaworksUnityAOS.IgaworksUnityPluginAOS.Common.endSession();
#endif
		}
	}
	
	public void CancelExit()
	{
		objDialogExit.SetActive(false);
	}
	
	void SaveGameState()
	{
		EncryptedPlayerPrefs.SetString("Slot"+posSlot.ToString()+"_GameState", gameState);
		EncryptedPlayerPrefs.SetString("GameMode", gameMode);
	}
	
	void LoadGameState()
	{	
		for( int i = 0; i < 3; i++ )
		{	
			stateSlot[i] = EncryptedPlayerPrefs.GetString("Slot"+i.ToString()+"_GameState", "new");
		}	
		gameMode = EncryptedPlayerPrefs.GetString("GameMode", gameMode);
		prevGameMode = gameMode;
	}
	
	public void LoadArtifact( int num )
	{	
	}


	void UpdateHighscore()
	{
		SetHighscore( EncryptedPlayerPrefs.GetInt("Slot"+posSlot.ToString()+"_highscore") );
	}
	
	public void ConnectEveryplay()
	{
	}

	
	public void OpenOption()
	{
		if( CanUseMenu() == false ){
			return;
		}
		objMenu.SetActive(false);
		OptionManager.Instance.OpenOption();
		SoundManager.Instance.Play_Effect_Sound("sfx_se_ui_main_menu_select_01", false, 0.65f);
	}
	
	public void CloseOption()
	{
		OptionManager.Instance.CloseOption();
		objOptionPanel.SetActive(false);
		objMenu.SetActive(true);
		SoundManager.Instance.Play_Effect_Sound("sfx_se_ui_menu_01", false, 0.65f);
	}
	
	int GetIntClearTime( float data )
	{
		TimeSpan time = TimeSpan.FromSeconds( data );
		return (int)time.TotalMilliseconds;		
	}
	
	void CheckEveryPlay()
	{
	}
	
	public void DisplayErrorLock()
	{
		labelErrorLock.gameObject.SetActive(true);
		CancelInvoke("DisableErrorLock");
		Invoke("DisableErrorLock",1.5f);
	}
	
	void DisableErrorLock()
	{
		labelErrorLock.gameObject.SetActive(false);
	}
	
	public void DisplayErrorEndless()
	{
		labelErrorEndless.gameObject.SetActive(true);
		CancelInvoke("DisableErrorEndless");
		Invoke("DisableErrorEndless",1.5f);
	}
	
	void DisableErrorEndless()
	{
		labelErrorEndless.gameObject.SetActive(false);
	}	
	
	public void ActiveSelectMode()
	{
		objDialogNew.SetActive(false);
		objModePanel.SetActive(true);
	}
	
	public void CloseMode()
	{
		objModePanel.SetActive(false);
	}
	
	void SetHighscore( int data )
	{
		highscore = data;
		highscoreCheckSum = highscore ^ 932722040;
	}
	
	int GetHighscore()
	{
		if( (highscore ^ 932722040) != highscoreCheckSum){
			ProceedCheatUser("highscore");
			return 0;
		}else{
			return highscore;
		}
	}
	
	void ProceedCheatUser( string temp )
	{
		labelErrorCheat.gameObject.SetActive(true);
		Application.Quit(); // Original code to quit Unity player
#if UNITY_ANDROID
		IgaworksUnityAOS.IgaworksUnityPluginAOS.Common.endSession();
#endif
	}
	
	public void OpenGooglePlay()
	{
		if( CanUseMenu() == false ){
			return;
		}

		objGooglePanel.SetActive(true);
	}
	
	public void CloseGooglePlay()
	{
		objGooglePanel.SetActive(false);
	}
	
	public void ClickRanking()
	{		
		SocialManager.Instance.PostToLeaderboardHighscore( GetHighscore(),0 );
		SocialManager.Instance.ShowRanking();
	}
	
	public void ClickAchivement()
	{
		SocialManager.Instance.ShowAchievementsUI();
	}
	
	public void OpenCloud()
	{
		if( CanUseMenu() == false ){
			return;
		}

		Debug.Log("OpenCloud");
		objCloudPanel.SetActive(true);
	}
	
	public void CloseCloud()
	{
		Debug.Log("CloseCloud");
		objCloudPanel.SetActive(false);
	}
	
	public void SaveToCloud()
	{
		Debug.Log("SaveToCloud");
		CloudManager.Instance.SaveToCloud();
	}
	
	public void LoadFromCloud()
	{
		Debug.Log("LoadFromCloud");
		CloudManager.Instance.LoadFromCloud(false);
		objCloudPanel.SetActive(false);
	}
	
	public void OnCloudLoadState( bool bResult )
	{
		if( bResult == true ){
			DisplayMessage( Localization.Get("LoadCompleted"));
			Application.LoadLevel("MenuScene");
		}else{
			DisplayMessage( Localization.Get("LoadFailed"));
		}
		OffLoadingProgress();
	}
	
	public void OnCloudSaveState( bool bResult )
	{
		if( bResult == true ){
			DisplayMessage( Localization.Get("SaveCompleted"));
		}else{
			DisplayMessage( Localization.Get("SaveFailed"));
		}
		OffLoadingProgress();
	}
	
	public void DisplayMessage( string text )
	{
		labelMessage.trueTypeFont = pickupFont;
		labelMessage.text = text;
		labelMessage.gameObject.SetActive(true);
		
		CancelInvoke("DisableMessage");
		Invoke("DisableMessage",1.5f);
	}
	
	void DisableMessage()
	{
		labelMessage.gameObject.SetActive(false);
	}
	
	public void AcceptSaveCloud()
	{
		DeactiveSaveCloudDialog();
		SaveToCloud();
	}


	public void ActiveSaveCloudDialog()
	{
		objCloudPanel.SetActive(false);
		objDialogSaveCloud.SetActive(true);
	}
	
	public void DeactiveSaveCloudDialog()
	{
		objDialogSaveCloud.SetActive(false);
	}
	
	bool CanUseMenu()
	{
		if( 
			objDialogNew.activeSelf == true ||
			objDialogExit.activeSelf == true ||
			objGooglePanel.activeSelf == true ||
			objModePanel.activeSelf == true ||
			objCloudPanel.activeSelf == true ||
			objDialogSaveCloud.activeSelf == true ||
			objCharacterPanel.activeSelf == true ||
			objDialogSelectFont.activeSelf == true
		){
			return false;
		}else{
			return true;	
		}
	}
	
	public void SelectKnight()
	{
		EncryptedPlayerPrefs.SetInt("Slot"+posSlot.ToString()+"_SelectCharacter", 1 );
		CloseSelectCharacter();
		RunNewGame();
	}
	
	public void SelectSorcerer()
	{
		EncryptedPlayerPrefs.SetInt("Slot"+posSlot.ToString()+"_SelectCharacter", 2 );
		CloseSelectCharacter();
		RunNewGame();
	}
	
	public void CloseSelectCharacter()
	{
		Debug.Log("CloseSelectCharacter");
		objCharacterPanel.SetActive(false);		
	}
	
	public void ActiveSelectCharacter()
	{
		Debug.Log("ActiveSelectCharacter");
		
		if( objPrologue.activeSelf == true ){
			return;
		}
		
		posCharacter = 0;
		ChangeCharacter( posCharacter );
		
		objCharacterPanel.SetActive(true);		
	}
	
	public void OpenNanoo()
	{
		Application.OpenURL("https://game.nanoo.so/buffknight");
	}
	
	public void ClickShare()
	{
		if( CanUseMenu() == false ){
			return;
		}
		
		using(AndroidJavaClass pluginClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		{
			using(AndroidJavaObject activity = pluginClass.GetStatic<AndroidJavaObject>("currentActivity")) 
			{
				if( isAdmob == false ){
					AndroidJavaObject androidJob = new AndroidJavaObject("com.dravitix.ontheherofree.BuffPluginClass", activity );
					androidJob.Call("OpenShared", Localization.Get("ShareTitle") , Localization.Get("ShareTitle") , Localization.Get("ShareMent") + " http://bit.ly/bkapaid" );
					androidJob.Dispose();
				}else{
					AndroidJavaObject androidJob = new AndroidJavaObject("com.dravitix.ontheherofree.BuffPluginClass", activity );
					androidJob.Call("OpenShared", Localization.Get("ShareTitle") , Localization.Get("ShareTitle") , Localization.Get("ShareMent") + " http://bit.ly/bkafree" );
					androidJob.Dispose();
				}
			}
		}
	}
	
	
	
	public void ChangeSlot( int pos )
	{
			switch( pos ){
				case 0:
					objSlot1.GetComponent<UISprite>().color = activeColor;
					objSlot2.GetComponent<UISprite>().color = disableColor;
					objSlot3.GetComponent<UISprite>().color = disableColor;
					break;
				case 1:
					objSlot1.GetComponent<UISprite>().color = disableColor;
					objSlot2.GetComponent<UISprite>().color = activeColor;
					objSlot3.GetComponent<UISprite>().color = disableColor;break;
				case 2:
					objSlot1.GetComponent<UISprite>().color = disableColor;
					objSlot2.GetComponent<UISprite>().color = disableColor;
					objSlot3.GetComponent<UISprite>().color = activeColor;break;
			}
	}
	
	void ChangeUpMenu()
	{
		if( objSlotPanel.activeSelf == true && objSlotMenuPanel.activeSelf == false && objMapPanel.activeSelf == false ){
			return;
		}
		
		if( objMapPanel.activeSelf == true ){
			int prevPosition = posStage;
			posStage -= 4;
			if( posStage < 0 ){
				posStage += 4;
			}
			ChangeStage(prevPosition, posStage);		
			SoundManager.Instance.Play_Effect_Sound("sfx_se_ui_shop_tab_touch_01", false, 0.65f);
			
		}else if( objSlotMenuPanel.activeSelf == true ){
			objPlayMenu.SetActive(true);
			objDeleteMenu.SetActive(false);
			SoundManager.Instance.Play_Effect_Sound("sfx_se_ui_menu_02", false, 0.65f);
		}
	}	
	
	void ChangeDownMenu()
	{
		if( objSlotPanel.activeSelf == true && objSlotMenuPanel.activeSelf == false && objMapPanel.activeSelf == false ){
			return;
		}

		if( objMapPanel.activeSelf == true ){
			int prevPosition = posStage;
			posStage += 4;
			if( posStage > 11 ){
				posStage -= 4;
			}
			ChangeStage(prevPosition, posStage);		
			SoundManager.Instance.Play_Effect_Sound("sfx_se_ui_shop_tab_touch_01", false, 0.65f);
			
		}else if( objSlotMenuPanel.activeSelf == true ){
			objPlayMenu.SetActive(false);
			objDeleteMenu.SetActive(true);
			SoundManager.Instance.Play_Effect_Sound("sfx_se_ui_menu_02", false, 0.65f);			
		}
	}
	
	void ChangeLeftMenu()
	{
		if( objMapPanel.activeSelf == true ){
			int prevPosition = posStage;
			posStage--;
			if( posStage < 0 ){
				posStage = 0;
			}
			ChangeStage(prevPosition, posStage);
			SoundManager.Instance.Play_Effect_Sound("sfx_se_ui_shop_tab_touch_01", false, 0.65f);
		}else if( objDialogExit.activeSelf == true ){
			objDialogExit.transform.FindChild("Yes").GetComponent<UISprite>().color = activeColor;
			objDialogExit.transform.FindChild("No").GetComponent<UISprite>().color = disableColor;
			SoundManager.Instance.Play_Effect_Sound("sfx_se_ui_shop_tab_touch_01", false, 0.65f);
		}else if( objDialogNew.activeSelf == true ){
			objDialogNew.transform.FindChild("Yes").GetComponent<UISprite>().color = activeColor;
			objDialogNew.transform.FindChild("No").GetComponent<UISprite>().color = disableColor;
			SoundManager.Instance.Play_Effect_Sound("sfx_se_ui_shop_tab_touch_01", false, 0.65f);
		}else if( objCharacterPanel.activeSelf == true ){
			posCharacter--;
			if( posCharacter < 0 ){
				posCharacter = 0;
			}
			ChangeCharacter( posCharacter );
			SoundManager.Instance.Play_Effect_Sound("sfx_se_ui_shop_tab_touch_01", false, 0.65f);
		}else if( objSlotPanel.activeSelf == true ){
			if( objSlotMenuPanel.activeSelf == false ){
				posSlot--;
				if( posSlot < 0 ){
					posSlot = 0;
				}
				SoundManager.Instance.Play_Effect_Sound("sfx_se_ui_shop_tab_touch_01", false, 0.65f);
			}
		}else if( objOptionPanel.activeSelf == true ){
			OptionManager.Instance.ChangeOption( 0 );
		}
	}
	
	void ChangeRightMenu()
	{
		if( objMapPanel.activeSelf == true ){
			int prevPosition = posStage;
			posStage++;
			if( posStage > 11 ){
				posStage = 11;
			}
			ChangeStage(prevPosition, posStage);
			SoundManager.Instance.Play_Effect_Sound("sfx_se_ui_shop_tab_touch_01", false, 0.65f);
		}else if( objDialogExit.activeSelf == true ){
			objDialogExit.transform.FindChild("Yes").GetComponent<UISprite>().color = disableColor;
			objDialogExit.transform.FindChild("No").GetComponent<UISprite>().color = activeColor;
			SoundManager.Instance.Play_Effect_Sound("sfx_se_ui_shop_tab_touch_01", false, 0.65f);
		}else if( objDialogNew.activeSelf == true ){
			objDialogNew.transform.FindChild("Yes").GetComponent<UISprite>().color = disableColor;
			objDialogNew.transform.FindChild("No").GetComponent<UISprite>().color = activeColor;
			SoundManager.Instance.Play_Effect_Sound("sfx_se_ui_shop_tab_touch_01", false, 0.65f);
		}else if( objCharacterPanel.activeSelf == true ){
			posCharacter++;
			if( posCharacter > 1 ){
				posCharacter = 1;
			}
			ChangeCharacter( posCharacter );
			SoundManager.Instance.Play_Effect_Sound("sfx_se_ui_shop_tab_touch_01", false, 0.65f);
		}else if( objSlotPanel.activeSelf == true ){
			if( objSlotMenuPanel.activeSelf == false ){
				posSlot++;
				if( posSlot > 2 ){
					posSlot = 2;
				}
				SoundManager.Instance.Play_Effect_Sound("sfx_se_ui_shop_tab_touch_01", false, 0.65f);
			}
		}else if( objOptionPanel.activeSelf == true ){
			OptionManager.Instance.ChangeOption( 1 );
		}
	}
	
	public void CancelSlot()
	{
		objSlotPanel.SetActive(false);
		objMenu.SetActive(true);
		SoundManager.Instance.Play_Effect_Sound("sfx_se_ui_menu_01", false, 0.65f);
	}
	
	void ChangeCharacter( int pos )
	{
			switch( pos ){
				case 0:
					objKnight.GetComponent<UISprite>().color = activeColor;
					objSorceress.GetComponent<UISprite>().color = disableColor;
					break;
				case 1:
					objKnight.GetComponent<UISprite>().color = disableColor;
					objSorceress.GetComponent<UISprite>().color = activeColor;
					break;
			}
	}

	void ResetTutorialState( int pos )
	{
		string keyPrefix = "Slot"+pos.ToString()+"_";
		EncryptedPlayerPrefs.SetInt(keyPrefix+"tutorialStart",0);
		EncryptedPlayerPrefs.SetInt(keyPrefix+"tutorialCharacter", 0);
		EncryptedPlayerPrefs.SetInt(keyPrefix+"tutorialItem", 0);
		EncryptedPlayerPrefs.SetInt(keyPrefix+"tutorialTipAbility", 0);
		EncryptedPlayerPrefs.SetInt(keyPrefix+"tutorialTipPotion", 0);
		EncryptedPlayerPrefs.SetInt(keyPrefix+"tutorialTipAngel", 0);
		EncryptedPlayerPrefs.SetInt(keyPrefix+"tutorialTipAir", 0);
		EncryptedPlayerPrefs.SetInt(keyPrefix+"tutorialTipChest", 0);
		EncryptedPlayerPrefs.SetInt(keyPrefix+"tutorialTipTooltip", 0);
		EncryptedPlayerPrefs.SetInt(keyPrefix+"tutorialTipShop", 0);
		EncryptedPlayerPrefs.SetInt(keyPrefix+"tutorialTipDeco", 0);
		EncryptedPlayerPrefs.SetInt(keyPrefix+"tutorialViral1", 0);
		EncryptedPlayerPrefs.SetInt(keyPrefix+"tutorialViral2", 0);
		EncryptedPlayerPrefs.SetInt(keyPrefix+"tutorialViral3", 0);
		EncryptedPlayerPrefs.SetInt(keyPrefix+"tutorialViral4", 0);
		EncryptedPlayerPrefs.SetInt(keyPrefix+"tutorialViral5", 0);
	}

	void InitSlotInfo( int pos )
	{
		GameObject labelGold = null;
		GameObject labelGem = null;
		GameObject labelKey = null;
		GameObject labelArtifact = null;
		GameObject labelRebirth = null;
		GameObject labelClass = null;
		
		EncryptedPlayerPrefs.SetInt("Slot"+pos.ToString()+"_weapon", 0);
		EncryptedPlayerPrefs.SetInt("Slot"+pos.ToString()+"_shield", 0);
		EncryptedPlayerPrefs.SetLong("Slot"+pos.ToString()+"_gold", 0);
		EncryptedPlayerPrefs.SetInt("Slot"+pos.ToString()+"_gem", 0);
		EncryptedPlayerPrefs.SetInt("Slot"+pos.ToString()+"_key", 0);
		EncryptedPlayerPrefs.SetInt("Slot"+pos.ToString()+"_RebirthCount", 0);
		EncryptedPlayerPrefs.SetString("Slot"+pos.ToString()+"_StateStage", "100000000000" );
		EncryptedPlayerPrefs.SetInt("Slot"+pos.ToString()+"_deathCount", 0);
		EncryptedPlayerPrefs.SetInt("Slot"+pos.ToString()+"_killTotal", 0);
		
		for( int i = 1; i <= 12; i++ ){
			EncryptedPlayerPrefs.SetInt("Slot"+posSlot.ToString()+"_"+i.ToString()+"highscore", 0);
		}
		
		InitArtifact();
		
		switch( pos ){
		case 0:
			labelGold = objSlot1.transform.FindChild("Info").FindChild("Gold").FindChild("Data").gameObject;
			labelGem = objSlot1.transform.FindChild("Info").FindChild("Gem").FindChild("Data").gameObject;
			labelKey = objSlot1.transform.FindChild("Info").FindChild("Key").FindChild("Data").gameObject;
			labelArtifact = objSlot1.transform.FindChild("Info").FindChild("Artifact").FindChild("Data").gameObject;
			labelRebirth = objSlot1.transform.FindChild("Info").FindChild("Rebirth").FindChild("Data").gameObject;
			
			labelClass = objSlot1.transform.FindChild("Character").FindChild("ClassLabel").gameObject;
			break;
		case 1:
			labelGold = objSlot2.transform.FindChild("Info").FindChild("Gold").FindChild("Data").gameObject;
			labelGem = objSlot2.transform.FindChild("Info").FindChild("Gem").FindChild("Data").gameObject;
			labelKey = objSlot2.transform.FindChild("Info").FindChild("Key").FindChild("Data").gameObject;
			labelArtifact = objSlot2.transform.FindChild("Info").FindChild("Artifact").FindChild("Data").gameObject;
			labelRebirth = objSlot2.transform.FindChild("Info").FindChild("Rebirth").FindChild("Data").gameObject;
			
			labelClass = objSlot2.transform.FindChild("Character").FindChild("ClassLabel").gameObject;
			break;
		case 2:
			labelGold = objSlot3.transform.FindChild("Info").FindChild("Gold").FindChild("Data").gameObject;
			labelGem = objSlot3.transform.FindChild("Info").FindChild("Gem").FindChild("Data").gameObject;
			labelKey = objSlot3.transform.FindChild("Info").FindChild("Key").FindChild("Data").gameObject;
			labelArtifact = objSlot3.transform.FindChild("Info").FindChild("Artifact").FindChild("Data").gameObject;
			labelRebirth = objSlot3.transform.FindChild("Info").FindChild("Rebirth").FindChild("Data").gameObject;
			
			labelClass = objSlot3.transform.FindChild("Character").FindChild("ClassLabel").gameObject;
			break;
		}
		
		labelGold.GetComponent<UILabel>().text = string.Empty;
		labelGem.GetComponent<UILabel>().text = string.Empty;
		labelKey.GetComponent<UILabel>().text = string.Empty;
		labelArtifact.GetComponent<UILabel>().text = string.Empty;
		labelRebirth.GetComponent<UILabel>().text = string.Empty;
		
		labelClass.GetComponent<UILabel>().text = string.Empty;
	}

	void LoadSlotInfo( int pos )
	{
		int selectedChar = EncryptedPlayerPrefs.GetInt("Slot"+pos.ToString()+"_SelectCharacter", 1);
		
		GameObject imgCharacter = null;
		GameObject labelClass = null;
		GameObject imgWeapon = null;
		GameObject imgShield = null;
		
		GameObject labelGold = null;
		GameObject labelGem = null;
		GameObject labelKey = null;
		GameObject labelArtifact = null;
		GameObject labelRebirth = null;
		
		int weapon = EncryptedPlayerPrefs.GetInt("Slot"+pos.ToString()+"_weapon", 2000 );
		int shield = EncryptedPlayerPrefs.GetInt("Slot"+pos.ToString()+"_shield", 2558);
		long gold = EncryptedPlayerPrefs.GetLong("Slot"+pos.ToString()+"_gold", 0);
		int gem = EncryptedPlayerPrefs.GetInt("Slot"+pos.ToString()+"_gem", 0);
		int key = EncryptedPlayerPrefs.GetInt("Slot"+pos.ToString()+"_key", 0);
		int rebirth = EncryptedPlayerPrefs.GetInt("Slot"+pos.ToString()+"_RebirthCount",0);
		string artifact = EncryptedPlayerPrefs.GetString("Slot"+pos.ToString()+"_artifact", "00000000000000000000");
		
		switch( pos ){
		case 0:
			imgCharacter = objSlot1.transform.FindChild("Character").FindChild("Texture").gameObject;
			labelClass = objSlot1.transform.FindChild("Character").FindChild("ClassLabel").gameObject;
			
			imgWeapon = objSlot1.transform.FindChild("Character").FindChild("Texture").FindChild("weapon").FindChild("Texture").gameObject;
			imgShield = objSlot1.transform.FindChild("Character").FindChild("Texture").FindChild("shield").FindChild("Texture").gameObject;
		
			labelGold = objSlot1.transform.FindChild("Info").FindChild("Gold").FindChild("Data").gameObject;
			labelGem = objSlot1.transform.FindChild("Info").FindChild("Gem").FindChild("Data").gameObject;
			labelKey = objSlot1.transform.FindChild("Info").FindChild("Key").FindChild("Data").gameObject;
			labelArtifact = objSlot1.transform.FindChild("Info").FindChild("Artifact").FindChild("Data").gameObject;
			labelRebirth = objSlot1.transform.FindChild("Info").FindChild("Rebirth").FindChild("Data").gameObject;
		break;
		case 1:
			imgCharacter = objSlot2.transform.FindChild("Character").FindChild("Texture").gameObject;
			labelClass = objSlot2.transform.FindChild("Character").FindChild("ClassLabel").gameObject;
			
			imgWeapon = objSlot2.transform.FindChild("Character").FindChild("Texture").FindChild("weapon").FindChild("Texture").gameObject;
			imgShield = objSlot2.transform.FindChild("Character").FindChild("Texture").FindChild("shield").FindChild("Texture").gameObject;
		
			labelGold = objSlot2.transform.FindChild("Info").FindChild("Gold").FindChild("Data").gameObject;
			labelGem = objSlot2.transform.FindChild("Info").FindChild("Gem").FindChild("Data").gameObject;
			labelKey = objSlot2.transform.FindChild("Info").FindChild("Key").FindChild("Data").gameObject;
			labelArtifact = objSlot2.transform.FindChild("Info").FindChild("Artifact").FindChild("Data").gameObject;
			labelRebirth = objSlot2.transform.FindChild("Info").FindChild("Rebirth").FindChild("Data").gameObject;
		break;
		case 2:
			imgCharacter = objSlot3.transform.FindChild("Character").FindChild("Texture").gameObject;
			labelClass = objSlot3.transform.FindChild("Character").FindChild("ClassLabel").gameObject;
			
			imgWeapon = objSlot3.transform.FindChild("Character").FindChild("Texture").FindChild("weapon").FindChild("Texture").gameObject;
			imgShield = objSlot3.transform.FindChild("Character").FindChild("Texture").FindChild("shield").FindChild("Texture").gameObject;
		
			labelGold = objSlot3.transform.FindChild("Info").FindChild("Gold").FindChild("Data").gameObject;
			labelGem = objSlot3.transform.FindChild("Info").FindChild("Gem").FindChild("Data").gameObject;
			labelKey = objSlot3.transform.FindChild("Info").FindChild("Key").FindChild("Data").gameObject;
			labelArtifact = objSlot3.transform.FindChild("Info").FindChild("Artifact").FindChild("Data").gameObject;
			labelRebirth = objSlot3.transform.FindChild("Info").FindChild("Rebirth").FindChild("Data").gameObject;
		break;
		}
		
		if( selectedChar == 1 ){
			imgCharacter.GetComponent<UITexture>().mainTexture = Resources.Load( "texture/character/Knight M_1" ) as Texture;
			labelClass.GetComponent<UILabel>().text = Localization.Get("Knight");
		}else{
			imgCharacter.GetComponent<UITexture>().mainTexture = Resources.Load( "texture/character/Sorcerer_1" ) as Texture;
			labelClass.GetComponent<UILabel>().text = Localization.Get("Sorceress");
		}
		
		imgWeapon.GetComponent<UITexture>().mainTexture = FindItemTexture( weapon);
		imgShield.GetComponent<UITexture>().mainTexture = FindItemTexture( shield );
		
		labelGold.GetComponent<UILabel>().text = gold.ToString();
		labelGem.GetComponent<UILabel>().text = gem.ToString();
		labelKey.GetComponent<UILabel>().text = key.ToString();
		labelArtifact.GetComponent<UILabel>().text = GetCountArtifact(artifact).ToString() + "/20";
		labelRebirth.GetComponent<UILabel>().text = rebirth.ToString();
	}
	
	void LoadItemData( string[,] grid )
    {
        itemArray = new ITEM[grid.GetUpperBound(1)];

		int index = 0;
        for (int y = 0; y < grid.GetUpperBound(1); y++){
			index = 0;
			itemArray[y].id = int.Parse( grid[index++, y] );
			itemArray[y].name = grid[index++, y];
			itemArray[y].type = int.Parse( grid[index++, y] );
			itemArray[y].subtype = int.Parse( grid[index++, y] );
			itemArray[y].data1 = int.Parse( grid[index++, y] );
			itemArray[y].data2 = int.Parse( grid[index++, y] );
			itemArray[y].data3 = int.Parse( grid[index++, y] );
			itemArray[y].data4 = int.Parse( grid[index++, y] );
			itemArray[y].data5 = int.Parse( grid[index++, y] );
			itemArray[y].data6 = int.Parse( grid[index++, y] );
			itemArray[y].price = int.Parse( grid[index++, y] );
			itemArray[y].itemTexture = Resources.Load( "texture/item/" + itemArray[y].name ) as Texture;
        }
	}
		
	public Texture FindItemTexture( int id  )
	{
		int count = itemArray.Length;
		for( int i = 0; i < count; i++){
			if( id == itemArray[i].id ){
				return itemArray[i].itemTexture;
			}
		}
		return null;
	}
	
	void ActiveSlotCharacterMenu()
	{
		SoundManager.Instance.Play_Effect_Sound("sfx_se_ui_main_menu_select_01", false, 0.65f);
		objSlotMenuPanel.SetActive(true);
	}
	
	public void CancelSlotCharacterMenu()
	{
		objSlotMenuPanel.SetActive(false);
		SoundManager.Instance.Play_Effect_Sound("sfx_se_ui_menu_01", false, 0.65f);
	}
	
	public void ActiveDeleteConfirm()
	{
		objDialogNew.SetActive(true);
	}
	
	void InitArtifact()
	{
		EncryptedPlayerPrefs.SetString("Slot"+posSlot.ToString()+"_artifact", "00000000000000000000"); 			// 20
		InitArtifactLevel();
		InitCharArtifact();
	}
	
	void InitCharArtifact()
	{
		EncryptedPlayerPrefs.SetInt("Slot"+posSlot.ToString()+"_charArtifact1", 0);	
		EncryptedPlayerPrefs.SetInt("Slot"+posSlot.ToString()+"_charArtifact2", 0);	
		EncryptedPlayerPrefs.SetInt("Slot"+posSlot.ToString()+"_charArtifact3", 0);			
	}
	
	void InitArtifactLevel()
	{
		EncryptedPlayerPrefs.SetInt("Slot"+posSlot.ToString()+"_SkullRingLevel", 0);			// SkullRing
		EncryptedPlayerPrefs.SetInt("Slot"+posSlot.ToString()+"_HeartStoneLevel", 0);		// HeartStone
		EncryptedPlayerPrefs.SetInt("Slot"+posSlot.ToString()+"_RingStrengthLevel", 0);		// RingStrength
		EncryptedPlayerPrefs.SetInt("Slot"+posSlot.ToString()+"_MagicBookLevel", 0);			// MagicBook
		EncryptedPlayerPrefs.SetInt("Slot"+posSlot.ToString()+"_NecklaceDefenceLevel", 0);		// NecklaceDefence
		EncryptedPlayerPrefs.SetInt("Slot"+posSlot.ToString()+"_MushroomLifeLevel", 0);		// MushroomLife
		EncryptedPlayerPrefs.SetInt("Slot"+posSlot.ToString()+"_EyeTreaureLevel", 0);		// EyeTreaure
		EncryptedPlayerPrefs.SetInt("Slot"+posSlot.ToString()+"_SkullAccessoryLevel", 0);	// SkullAccessory
		EncryptedPlayerPrefs.SetInt("Slot"+posSlot.ToString()+"_ManaMarbleLevel", 0);		// ManaMable			// 10
		EncryptedPlayerPrefs.SetInt("Slot"+posSlot.ToString()+"_MushroomManaLevel", 0);		// MushroomMana
		EncryptedPlayerPrefs.SetInt("Slot"+posSlot.ToString()+"_NecklaceManaLevel", 0);		// NecklaceMana
		EncryptedPlayerPrefs.SetInt("Slot"+posSlot.ToString()+"_NecklaceTreasureLevel", 0);	// NecklaceTreasure
		EncryptedPlayerPrefs.SetInt("Slot"+posSlot.ToString()+"_JewelProtectectionLevel", 0);	// JewelPotection
		EncryptedPlayerPrefs.SetInt("Slot"+posSlot.ToString()+"_SpellBookRecluseLevel", 0);	// SpellBookRecluse
		EncryptedPlayerPrefs.SetInt("Slot"+posSlot.ToString()+"_SpellBookDestroyerLevel", 0);// SpellBookDestroyer
		EncryptedPlayerPrefs.SetInt("Slot"+posSlot.ToString()+"_RingHealthLevel", 0);		// RingHealthe
		EncryptedPlayerPrefs.SetInt("Slot"+posSlot.ToString()+"_RingManaLevel", 0);			// RingMana
		EncryptedPlayerPrefs.SetInt("Slot"+posSlot.ToString()+"_FeatherGriffonLevel", 0);	// FeatherGriffon
		EncryptedPlayerPrefs.SetInt("Slot"+posSlot.ToString()+"_CandlestickLuckLevel", 0); // CandlestickLuck
		EncryptedPlayerPrefs.SetInt("Slot"+posSlot.ToString()+"_LampMagicLevel", 0);			// LampMagic			// 20
	}
	
	public void DeleteCharacter()
	{
		SoundManager.Instance.Play_Effect_Sound("sfx_se_ui_main_menu_select_01", false, 0.65f);
		objDialogNew.SetActive(false);
		objSlotMenuPanel.SetActive(false);
		gameState = "new";		
		SaveGameState();
		LoadGameState();
		
		InitSlotInfo(posSlot);
		InitArtifact();
		UpdateCharacterSlot();
		for( int i = 0; i < 12; i++ ){
			EncryptedPlayerPrefs.SetInt("Slot"+posSlot.ToString()+"_"+i.ToString()+"retryCount", 0);
			EncryptedPlayerPrefs.SetInt("Slot"+posSlot.ToString()+"_"+i.ToString()+"bCallBoss", 0);
		}
	}
	
	public void ActiveSelectMap()
	{
		SoundManager.Instance.Play_Effect_Sound("sfx_se_ui_main_menu_select_01", false, 0.65f);
		objMapPanel.SetActive( true );
		LoadStateStage();
	}
	
	public void CancelSelectMap()
	{
		objMapPanel.SetActive( false );
		SoundManager.Instance.Play_Effect_Sound("sfx_se_ui_menu_01", false, 0.65f);
	}
	
	void ChangeStage( int prev, int cur )
	{
		GameObject objPrevBG = objMapPanel.transform.FindChild((prev+1).ToString()).FindChild("Empty").gameObject;
		GameObject objCurBG = objMapPanel.transform.FindChild((cur+1).ToString()).FindChild("Empty").gameObject;
		
		objPrevBG.GetComponent<UISprite>().color = disableColor;
		objCurBG.GetComponent<UISprite>().color = activeColor;
	}
	
	void LoadStateStage()
	{
		stateStage = EncryptedPlayerPrefs.GetString("Slot"+posSlot.ToString()+"_StateStage", "100000000000" );
		
		if( stateStage == "000000000000" || stateStage == string.Empty || stateStage == null ){
			stateStage = "100000000000";
		}

		Debug.Log("Slot"+posSlot.ToString()+"_StateStage : " + stateStage);
		
		for( int i = 1; i < stateStage.Length + 1; i++ ){
			if( IsUnlockedStage(i) == true ){
				objMapPanel.transform.FindChild(i.ToString()).FindChild("Locked").gameObject.SetActive(false);
			}else{
				objMapPanel.transform.FindChild(i.ToString()).FindChild("Locked").gameObject.SetActive(true);
			}
			
			UpdateStageHighscore( objMapPanel.transform.FindChild(i.ToString()).FindChild("Data").gameObject, i );
		}
	}
	
	void UpdateStageHighscore( GameObject obj, int num )
	{
		int data = EncryptedPlayerPrefs.GetInt("Slot"+posSlot.ToString()+"_"+num.ToString()+"highscore", 0 );
		obj.GetComponent<UILabel>().text = data.ToString();
		if( data > highscore ){
			SetHighscore( data );
		}
	}
	
	int GetStageState( int num )
	{
		return int.Parse( stateStage.Substring( num, 1 ) );
	}
		
	bool IsUnlockedStage( int pos)
	{		
		if( GetStageState( pos - 1 ) == 1 ){
			return true;
		}else{
			return false;
		}
	}
	
	public void PlayStage()
	{
		if( IsUnlockedStage( posStage + 1 ) == true ){
			if( stateSlot[posSlot] == "continue" ){
				ContinueGame();
			}else{
				objPrologue.SetActive(true);		
			}
		}else{
			DisplayMessage( Localization.Get("LockedStage"));
		}
	}
	
	public void SelectStage1()
	{
		posStage = 0;
		PlayStage();
	}
	
	public void SelectStage2()
	{
		posStage = 1;
		PlayStage();
	}
	
	public void SelectStage3()
	{
		posStage = 2;
		PlayStage();
	}
	
	public void SelectStage4()
	{
		posStage = 3;
		PlayStage();
	}
	
	public void SelectStage5()
	{
		posStage = 4;
		PlayStage();
	}
	
	public void SelectStage6()
	{
		posStage = 5;
		PlayStage();
	}
	
	public void SelectStage7()
	{
		posStage = 6;
		PlayStage();
	}
	
	public void SelectStage8()
	{
		posStage = 7;
		PlayStage();
	}
	
	public void SelectStage9()
	{
		posStage = 8;
		PlayStage();
	}
	
	public void SelectStage10()
	{
		posStage = 9;
		PlayStage();
	}
	
	public void SelectStage11()
	{
		posStage = 10;
		PlayStage();
	}
	
	public void SelectStage12()
	{
		posStage = 11;
		PlayStage();
	}
	
	bool CheckJoyPad()
	{
		return false;
	}
	
	void SetUIforJoyPad()
	{
		if( CheckJoyPad() == true ){
			Debug.Log("JOY");
			objSlot1.transform.FindChild("StartLabel").gameObject.SetActive(true);
			objSlot2.transform.FindChild("StartLabel").gameObject.SetActive(true);
			objSlot3.transform.FindChild("StartLabel").gameObject.SetActive(true);
			objSlotMenuPanel.transform.FindChild("CloseButton").gameObject.SetActive(true);
			objSlotMenuPanel.transform.FindChild("CloseButtonNoPad").gameObject.SetActive(false);
		}else{
			Debug.Log("KEY");
			objSlot1.transform.FindChild("StartLabel").gameObject.SetActive(true);
			objSlot2.transform.FindChild("StartLabel").gameObject.SetActive(true);
			objSlot3.transform.FindChild("StartLabel").gameObject.SetActive(true);
			objSlotMenuPanel.transform.FindChild("CloseButton").gameObject.SetActive(false);
			objSlotMenuPanel.transform.FindChild("CloseButtonNoPad").gameObject.SetActive(true);
		}
	}
	
	int GetCountArtifact( string artifactFlags )
	{
		int count = 0;
		for( int i = 0; i < artifactFlags.Length; i++ )
		{
			if( artifactFlags.Substring(i,1) == "1")
			{
				count++;
			}
		}
		return count;
	}
	
	void CloseCredit()
	{
		objCredit.SetActive(false);
		objMenu.SetActive(true);
		SoundManager.Instance.Play_Effect_Sound("sfx_se_ui_menu_01", false, 0.65f);
	}
	
	public string GetStageState()
	{
		return stateStage;
	}

	void OnApplicationPause(bool pauseStatus) {
		if ( true == pauseStatus)
		{
			Debug.Log("go to Background");
			#if UNITY_ANDROID
			IgaworksUnityAOS.IgaworksUnityPluginAOS.Common.endSession();
			#endif
		}
		else
		{
			Debug.Log("go to Foreground");
			#if UNITY_ANDROID
			IgaworksUnityAOS.IgaworksUnityPluginAOS.Common.startSession();
			#endif
		}
	}

	public void OnLoadingProgress()
	{
		objProgressPanel.gameObject.SetActive(true);
	}
	
	public void OffLoadingProgress()
	{
		objProgressPanel.gameObject.SetActive(false);
	}
	
	public void MoreGames()
	{
		if( CanUseMenu() == false ){
			return;
		}

		Application.OpenURL ("market://search?q=pub:DraviTix Co.,Ltd.");
	}
	
	public void SelectSimplified()
	{
		Localization.language = "ChineseSimplified";
		pickupFont = chFont;
		LocalizeProceed();
		EncryptedPlayerPrefs.SetString("ChineseFont", "Simplified" );
		objDialogSelectFont.SetActive(false);
	}
	
	public void SelectTraditional()
	{
		Localization.language = "ChineseTraditional";
		pickupFont = chFont;
		LocalizeProceed();
		EncryptedPlayerPrefs.SetString("ChineseFont", "Traditional" );
		objDialogSelectFont.SetActive(false);
	}
}
