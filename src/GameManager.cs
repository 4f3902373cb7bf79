/*
 * Sets up the game's central singleton and the objects that one play session needs. Awake
 * publishes the instance, reads the save slot and slot-prefixed values from EncryptedPlayerPrefs,
 * builds each object pool with a factory that clones a prefab inactive under stagePool or
 * objectPool, and loads textures from Resources. Start then assigns ad, reward and social plugin
 * callbacks, loads options, CSV databases, artifacts, tutorial state and save data, and arranges
 * the UI before the stage runs. Start depends on saveTempString, posStage and the pools that Awake
 * prepares, which Unity's Awake-before-Start order on the same object provides. Most other fields
 * are inspector references or per-run state shared with the rest of this partial class.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;

public partial class GameManager : MonoBehaviour
{
	/// <summary>
	/// Assigned only in Awake, so it stays null until this component has woken.
	/// </summary>
	private static GameManager instance;
	/// <summary>
	/// Other scripts reach the manager through this getter; one read from another object's Awake
	/// can return null, because Unity does not fix the Awake order between objects.
	/// </summary>
	public static GameManager Instance
	{
		get
		{
			return instance;
		}
	}

	/// <summary>
	/// Parent for pooled deco, monster and treasure objects; bonfire, coin, damage and the other
	/// pooled effects go under objectPool instead.
	/// </summary>
	public GameObject stagePool;
	public GameObject objectPool;

	private bool bScroll;

	public enum PointerState
	{
		PointerNone,
		PointerButton,
		PointerJoystick
	}

	public GameState gameState;

	public ArtifactAbility artifactAbility;
	public ArtifactLevel artifactLevel;
	/// <summary>
	/// Twenty characters long, the same count as the entries in artifactTexture.
	/// </summary>
	public string artifact = "00000000000000000000";
	private int[] charArtifact = new int[3] { 0, 0, 0 };

	/// <summary>
	/// Each pool is created in Awake with an initial size and a factory lambda that returns a
	/// deactivated clone of the matching obj prefab below.
	/// </summary>
	public ObjectPool<GameObject> damagePool;
	public ObjectPool<GameObject> decoPool;
	public ObjectPool<GameObject> monsterPool;
	public ObjectPool<GameObject> coinPool;
	public ObjectPool<GameObject> gemPool;
	public ObjectPool<GameObject> keyPool;
	public ObjectPool<GameObject> potionPool;
	public ObjectPool<GameObject> manaPotionPool;
	public ObjectPool<GameObject> treasurePool;
	public ObjectPool<GameObject> usedKeyPool;
	public ObjectPool<GameObject> messagePool;
	public ObjectPool<GameObject> foodPool;
	public ObjectPool<GameObject> bonfirePool;
	public ObjectPool<GameObject> fireballPool;
	public ObjectPool<GameObject> specialPool;
	public ObjectPool<GameObject> bombPool;
	public ObjectPool<GameObject> meteoPool;
	public ObjectPool<GameObject> hornPool;
	public ObjectPool<GameObject> BossfirePool;

	public GameObject objDamage;
	private GameObject objTempDamage;
	public GameObject objDeco;
	private GameObject objTempDeco;
	public GameObject objMonster;
	private GameObject objTempMonster;
	public GameObject objCoin;
	private GameObject objTempCoin;
	public GameObject objGem;
	private GameObject objTempGem;
	public GameObject objKey;
	private GameObject objTempKey;
	public GameObject objPotion;
	private GameObject objTempPotion;
	public GameObject objManaPotion;
	private GameObject objTempManaPotion;
	public GameObject objTreasure;
	private GameObject objTempTreasure;
	public GameObject objBonfire;
	private GameObject objTempBonfire;
	public GameObject objFireball;
	private GameObject objTempFireball;
	public GameObject objBomb;
	private GameObject objTempBomb;
	public GameObject objMeteo;
	private GameObject objTempMeteo;
	public GameObject objHornshot;
	private GameObject objTempHornshot;
	public GameObject objBossFire;
	private GameObject objTempBossFire;
	public GameObject objUsedKey;
	private GameObject objTempUsedKey;
	public GameObject objMessage;
	private GameObject objTempMessage;
	public GameObject objFood;
	private GameObject objTempFood;

	/// <summary>
	/// Loaded in Awake before specialPool is built, because the special pool's factory picks one of
	/// these textures at random for each new clone.
	/// </summary>
	private Object[] specialTexture;
	public GameObject objSpecial;
	public GameObject objTempSpecial;

	public GameObject objShop;
	public GameObject objGameover;
	public GameObject objBreaktime;
	public GameObject objBossButton;
	public GameObject objTutorial;
	public GameObject objCharacterUp;
	public GameObject objItemUp;
	public GameObject objTipAbility;
	public GameObject objTipPotion;
	public GameObject objTipAngel;
	public GameObject objTipAir;
	public GameObject objTipChest;
	public GameObject objTipTooltip;
	public GameObject objTipShop;
	public GameObject objTipDeco;
	public GameObject objViral1;
	public GameObject objViral2;
	public GameObject objViral3;
	public GameObject objViral4;
	public GameObject objViral5;
	public GameObject objShare;
	public GameObject objTipCharge;
	public GameObject objTipSpecial;

	public int tutorialStart;
	public int tutorialCharacter;
	public int tutorialItem;
	public int tutorialTipAbility;
	public int tutorialTipPotion;
	public int tutorialTipAngel;
	public int tutorialTipAir;
	public int tutorialTipChest;
	public int tutorialTipTooltip;
	public int tutorialTipShop;
	public int tutorialTipDeco;
	public int tutorialViral1;
	public int tutorialViral2;
	public int tutorialViral3;
	public int tutorialViral4;
	public int tutorialViral5;
	public int tutorialTipCharge;
	public int tutorialTipSpecial;

	public GameObject objBuyPotion;

	//몬스터 배경 렌덤
	private float updateUnit;
	private float monsterUpdateCount = 81.0f;
	private float monsterEliteCount = 1500.0f;
	private Object[] decoTexture;
	private float decoUpdateCount;

	// 몬스터 등장
	private float monsterLevelupCount = 1000.0f;
	private float angelUpdateCount = 300.0f;
	private float bonfireUpdateCount = 2000.0f;
	private float bonfireMaxCount = 2000.0f;
	private Object[] monsterTexture;
	public bool isEndlessMode = false;
	public bool isEliteMode = false;
	public bool isLevelupMode = true;

	//보물 상자 등장
	public GameObject objMonsterTab;
	private Object mapTexture;
	private Object[] treasureTexture;

	//천사의 돌
	private bool bAngelStone = true;

	// artifacts to owned
	public Object[] artifactTexture = new Object[20];

	//monster database
	public TextAsset monDB;
	public MonsterProperty[] monsterArray;

	public TextAsset itemDB;
	public ITEM[] itemArray;

	public TextAsset characterDB;
	public CharacterProperty[] charArray;

	public TextAsset foodDB;
	public FoodProperty[] foodArray;

	//result
	public ResultData resultData;

	//coin
	public UILabel coinLabel;
	public long coinAmount;
	private long coinAmountCheckSum;

	/// <summary>
	/// Awake overwrites this through SetMonsterLevel with posStage * 10 + 1.
	/// </summary>
	public int MonsterLevel = 1;
	public int MonsterMaxLevel = 30;
	private int MonsterLevelCheckSum;

	private bool bNewbie; // 처음 시작한 건지
	
	//기본 사이즈
	private Vector3 ObjectSize = new Vector3(128.0f, 128.0f, 5.0f);
	/// <summary>
	/// Scale presets for pooled clones: ObjectSize is used for deco, monster, treasure, bonfire and
	/// meteo; Size40 for gem, key, both potions and special; Size64 for fireball and bomb; Size1
	/// for coin, used key and message. Horn and boss-fire clones keep their prefab scale.
	/// </summary>
	private Vector3 OneHalfSize = new Vector3(192.0f, 192.0f, 1.0f);
	private Vector3 DoubleSize = new Vector3(256.0f, 256.0f, 1.0f);
	private Vector3 Size40 = new Vector3(40.0f, 40.0f, 1.0f);
	private Vector3 Size64 = new Vector3(64f, 64f, 64f);
	private Vector3 Size1 = new Vector3(1.0f, 1.0f, 1.0f);

	private Vector3 buttonSlotPos1;
	private Vector3 buttonSlotPos2;
	private Vector3 buttonSlotPos3;
	private Vector3 buttonSlotPos4;

	private Vector3 temp = new Vector3(0.0f, 0.0f, 0.0f);
	/// <summary>
	/// Holds the same RGBA value as orangeColor.
	/// </summary>
	private Color cirticalColor = new Color32(255, 174, 0, 255);
	private Color returnColor = new Color32(158, 73, 204, 255);

	private int[] coin_count = new int[9];

	private float timeDrop;
	private float timeKill;
	private float timeHit;

	private bool bFirstOpenChest = true;

	public UILabel killLabel;
	public UILabel hitLabel;
	public GameObject objGotoMenu;

	// boss state
	private bool isBossReady = false;
	private bool isBossStage = false;

	// slow
	public GameObject objWarning;
	private bool isTimeSlow;

	//hp/mp toggle
	private Vector3 dropForce = new Vector3(0.0f, 0.0f, 0.0f);

	//uicolor
	private Color whiteColor = new Color32(255, 255, 255, 255);
	private Color orangeColor = new Color32(255, 174, 0, 255);
	private Color redColor = new Color32(193, 16, 27, 255);
	private Color greenColor = new Color32(140, 255, 9, 255);
	private Color activeColor = new Color32(102, 201, 253, 255);
	private Color disableColor = new Color32(218, 218, 218, 255);

	//stringbuilder
	private StringBuilder sb = new StringBuilder();

	// manage object losts
	List<GameObject> objList = new List<GameObject>();

	//check count
	private int countDecoDrop = 1;
	private int killCount = 1;
	private int hitCount = 1;

	//time
	private float timeCheck;
	private float timeTerm;

	//button A
	private float chargeStartTime;

	//color change
	int GradeCount;
	public bool isBadEnding = true;
	public int selectedChar = 1;
	int cntBoss = 1;

	//destory
	public int countDestoryDeco;
	private int countAppearChest;

	//artifact for accquired
	private bool bHaveDecoArtifact;
	private bool bHaveSkyArtifact;
	private bool bHaveChestArtifact;
	private bool bHaveTechnicArtifact;
	private bool bHaveDeathArtifact;
	private bool bHavePotionArtifact;
	private int countDragonArtifact;

	//effect
	public GameObject objArtifact;
	public GameObject objEffectArtifact1;
	public GameObject objEffectArtifact2;
	public GameObject objEffectArtifact3;

	//hidden
	public GameObject objPrincess;
	public GameObject objAngel;

	//adID
	private string unityAppId = "YOUR_UNITY_GAME_ID";
	/// <summary>
	/// Start replaces these IDs, together with unityAppId, when the bundle identifier matches the
	/// free build, before any SDK is initialized with them.
	/// </summary>
	private string adcolonyAppId = "YOUR_ADCOLONY_APP_ID";
	private string adcolonyZoneId = "YOUR_ADCOLONY_ZONE_ID";

	/// <summary>
	/// Set in Awake from the bundle identifier and then forced to false when the RemoveAds value is
	/// 1, so a purchase overrides the build default.
	/// </summary>
	public bool isAdmob;

	//weather
	private int weatherState;

	public int curScore;
	private int curScoreCheckSum;
	private int highScore;
	private int highScoreCheckSum;
	public UILabel labelScore;
	public GameObject objMainUI;
	public GameObject objEnding;
	public GameObject objCredit;
	public GameObject objWinLabel;
	public GameObject objResult;
	public GameObject objRealEnding;
	public GameObject objBadEnding;
	public GameObject objOptionWindow;
	public GameObject objGoButton;
	public GameObject objPause;
	public GameObject objItemPanel;
	public GameObject objPotionPanel;
	public GameObject objCharPanel;
	public GameObject objChar2Panel;
	public GameObject objGemPanel;
	public GameObject objRemoveAds;
	public GameObject objFireballButton;

	private int prevScore;
	private long prevGold;

	private int clearTime;

	//fonts
	public Font pickupFont;
	public Font unicodeFont;
	public Font krFont;
	public Font enFont;
	public Font ruFont;
	public Font jaFont;
	public Font chFont;
	public Font commonFont;

	// text labels
	public UILabel labelHp;
	public UILabel labelMp;
	public UILabel labelArtifact;
	public UILabel labelShop;
	public UILabel labelBoss;
	public UILabel labelCharacter;
	public UILabel labelItem;
	public UILabel labelMonster;
	public UILabel labelPotion;
	public UILabel labelTooltip;
	public UILabel labelStr;
	public UILabel labelDex;
	public UILabel labelInt;
	public UILabel labelHPPotion;
	public UILabel labelManaPotion;
	public UILabel labelEnd;
	public UILabel labelArmor;
	public UILabel labelHelmet;
	public UILabel labelPatns;
	public UILabel labelShield;
	public UILabel labelWeapon;
	public UILabel labelShoes;

	//shaking
	private float shake_decay;
	private float shake_intensity;
	private Vector3 originPosition;

	//distance
	private float varDistance;
	public GameObject objDistance;
	private Transform mainCameraTransform;

	//slot
	public int posSlot;
	public string saveTempString;

	//panel
	public GameObject objArtifactPanel;
	public UILabel labelProgress;
	public UILabel labelStage;

	public GameObject objClearPanel;

	//NEW GAME
	private int posStage;

	//special item active
	public UITexture textureSpecailItem;
	private int typeSpecial;
	public GameObject objChargeBar;
	public UISprite sprChargeBar;

	public bool isRich;
	public bool isMillion;

	public bool isBossMode;
	public bool bPlayerDeath;
	public int iBossType;

	//ai
	private bool bAutoAttack;
	public GameObject objMark;
	public GameObject objRebirth;
	private long startGold;
	private int bCallBoss;

	//play count
	private int retryCount;

	private int numLang;
	private Vector3 decoPos;
	private Vector3 monPos;
	private Vector3 monRotation;
	private Vector3 bonfirePos;
	private Vector3 fireballPos;
	private Vector3 bombPos;
	private Vector3 meteoPos;
	private Vector3 foodPos;
	private bool isCanEndingTouch;
	private bool isChangedGrade;
	private bool isGetArtifact;
	private int tempHitCount;
	private Vector3 hitLabelPos;
	private int rewardType;
	private int posOverMenu;
	private int posPauseMenu;
	private bool bCharge;
	public RenderTexture playScrShotRT;
	public Texture2D playScrShot;
	private int network;
	private int requireGems;
	private int rebirthCount;
	private long gameOverGold;
	/// <summary>
	/// Nine costs in ascending order, from 20 to 500.
	/// </summary>
	private int[] RebirthGems = new int[] { 20, 40, 80, 130, 190, 260, 340, 420, 500 };

	void Awake()
	{
		instance = this;

		// The slot index uses an unprefixed key and defaults to 0. The prefix it builds, for
		// example "Slot2_" for slot 2, is prepended to every per-slot key, so rebirths are read
		// from "Slot2_RebirthCount".
		posSlot = EncryptedPlayerPrefs.GetInt("SlotPos", 0);
		saveTempString = "Slot" + posSlot.ToString() + "_";

		rebirthCount = EncryptedPlayerPrefs.GetInt(saveTempString + "RebirthCount", 0);
		Debug.Log("rebirthCount : " + rebirthCount);

		// The key array is filled only when it is still null, so a second GameManager in the same
		// process reuses the existing keys.
		if (EncryptedPlayerPrefs.keys == null)
		{
			EncryptedPlayerPrefs.keys = new string[5];
			EncryptedPlayerPrefs.keys[0] = "YOUR_PREFS_KEY_1";
			EncryptedPlayerPrefs.keys[1] = "YOUR_PREFS_KEY_2";
			EncryptedPlayerPrefs.keys[2] = "YOUR_PREFS_KEY_3";
			EncryptedPlayerPrefs.keys[3] = "YOUR_PREFS_KEY_4";
			EncryptedPlayerPrefs.keys[4] = "YOUR_PREFS_KEY_5";
		}

		// Each factory parents the clone, sets its scale where needed and deactivates it, so
		// pooled objects stay hidden until a caller takes and activates them.
		damagePool = new ObjectPool<GameObject>(50,
			() =>
			{
				GameObject obj = Instantiate(objDamage) as GameObject;
				obj.transform.parent = objectPool.transform;
				obj.SetActive(false);
				return obj;
			});

		// Loaded before decoPool because the deco factory needs it. Random.Range with integer
		// bounds excludes the maximum, so the index runs from 0 to Length - 1. Each clone keeps
		// the texture it got when created, and the folder must hold at least one texture or the
		// indexing fails.
		decoTexture = Resources.LoadAll("texture/deco", typeof(Texture));

		decoPool = new ObjectPool<GameObject>(10,
			() =>
			{
				GameObject obj = Instantiate(objDeco) as GameObject;
				obj.GetComponent<Renderer>().material.mainTexture = decoTexture[Random.Range(0, decoTexture.Length)] as Texture;
				obj.transform.parent = stagePool.transform;
				obj.transform.localScale = ObjectSize;
				obj.SetActive(false);
				return obj;
			});

		monsterPool = new ObjectPool<GameObject>(20,
			() =>
			{
				GameObject obj = Instantiate(objMonster) as GameObject;
				obj.transform.parent = stagePool.transform;
				obj.transform.localScale = ObjectSize;
				obj.SetActive(false);
				return obj;
			});

		// The coin pool has the largest initial size of all the pools, at 200.
		coinPool = new ObjectPool<GameObject>(200,
			() =>
			{
				GameObject obj = Instantiate(objCoin) as GameObject;
				obj.transform.parent = objectPool.transform;
				obj.transform.localScale = Size1;
				obj.SetActive(false);
				return obj;
			});

		gemPool = new ObjectPool<GameObject>(15,
			() =>
			{
				GameObject obj = Instantiate(objGem) as GameObject;
				obj.transform.parent = objectPool.transform;
				obj.transform.localScale = Size40;
				obj.SetActive(false);
				return obj;
			});

		keyPool = new ObjectPool<GameObject>(5,
			() =>
			{
				GameObject obj = Instantiate(objKey) as GameObject;
				obj.transform.parent = objectPool.transform;
				obj.transform.localScale = Size40;
				obj.SetActive(false);
				return obj;
			});

		potionPool = new ObjectPool<GameObject>(10,
			() =>
			{
				GameObject obj = Instantiate(objPotion) as GameObject;
				obj.transform.parent = objectPool.transform;
				obj.transform.localScale = Size40;
				obj.SetActive(false);
				return obj;
			});

		manaPotionPool = new ObjectPool<GameObject>(10,
			() =>
			{
				GameObject obj = Instantiate(objManaPotion) as GameObject;
				obj.transform.parent = objectPool.transform;
				obj.transform.localScale = Size40;
				obj.SetActive(false);
				return obj;
			});

		treasureTexture = Resources.LoadAll("texture/chest", typeof(Texture));

		// Treasure clones get only a parent and a scale here. The factory does not assign one of
		// the chest textures loaded just above.
		treasurePool = new ObjectPool<GameObject>(5,
			() =>
			{
				GameObject obj = Instantiate(objTreasure) as GameObject;
				obj.transform.parent = stagePool.transform;
				obj.transform.localScale = ObjectSize;
				obj.SetActive(false);
				return obj;
			});

		usedKeyPool = new ObjectPool<GameObject>(5,
			() =>
			{
				GameObject obj = Instantiate(objUsedKey) as GameObject;
				obj.transform.parent = objectPool.transform;
				obj.transform.localScale = Size1;
				obj.SetActive(false);
				return obj;
			});

		specialTexture = Resources.LoadAll("texture/special", typeof(Texture));

		specialPool = new ObjectPool<GameObject>(5,
			() =>
			{
				GameObject obj = Instantiate(objSpecial) as GameObject;
				obj.GetComponent<Renderer>().material.mainTexture = specialTexture[Random.Range(0, specialTexture.Length)] as Texture;
				obj.transform.parent = objectPool.transform;
				obj.transform.localScale = Size40;
				obj.SetActive(false);
				return obj;
			});

		messagePool = new ObjectPool<GameObject>(20,
			() =>
			{
				GameObject obj = Instantiate(objMessage) as GameObject;
				obj.transform.parent = objectPool.transform;
				obj.transform.localScale = Size1;
				obj.SetActive(false);
				return obj;
			});

		// The bonfire pool starts with a single instance.
		bonfirePool = new ObjectPool<GameObject>(1,
			() =>
			{
				GameObject obj = Instantiate(objBonfire) as GameObject;
				obj.transform.parent = objectPool.transform;
				obj.transform.localScale = ObjectSize;
				obj.SetActive(false);
				return obj;
			});

		fireballPool = new ObjectPool<GameObject>(15,
			() =>
			{
				GameObject obj = Instantiate(objFireball) as GameObject;
				obj.transform.parent = objectPool.transform;
				obj.transform.localScale = Size64;
				obj.SetActive(false);
				return obj;
			});

		bombPool = new ObjectPool<GameObject>(5,
			() =>
			{
				GameObject obj = Instantiate(objBomb) as GameObject;
				obj.transform.parent = objectPool.transform;
				obj.transform.localScale = Size64;
				obj.SetActive(false);
				return obj;
			});

		meteoPool = new ObjectPool<GameObject>(10,
			() =>
			{
				GameObject obj = Instantiate(objMeteo) as GameObject;
				obj.transform.parent = objectPool.transform;
				obj.transform.localScale = ObjectSize;
				obj.SetActive(false);
				return obj;
			});

		hornPool = new ObjectPool<GameObject>(5,
			() =>
			{
				GameObject obj = Instantiate(objHornshot) as GameObject;
				obj.transform.parent = objectPool.transform;
				obj.SetActive(false);
				return obj;
			});

		BossfirePool = new ObjectPool<GameObject>(5,
			() =>
			{
				GameObject obj = Instantiate(objBossFire) as GameObject;
				obj.transform.parent = objectPool.transform;
				obj.SetActive(false);
				return obj;
			});

		// Fills the array by file name starting at 1, so index 0 holds "texture/artifact/1" and
		// index 19 holds "texture/artifact/20". Resources.Load returns null for a missing file,
		// which leaves that slot empty.
		for (int i = 0; i < artifactTexture.Length; i++)
		{
			artifactTexture[i] = Resources.Load("texture/artifact/" + (i + 1).ToString(), typeof(Texture));
		}

		// Requests 60 frames per second and stops the screen from dimming while the game runs.
		Application.targetFrameRate = 60;
		Screen.sleepTimeout = SleepTimeout.NeverSleep;

		// The UI camera's transform is cached for the shake and distance code, and Start reads its
		// position. The stage index from StagePos defaults to 0 and seeds the monster level as
		// posStage * 10 + 1: index 0 gives level 1 and index 2 gives level 21.
		mainCameraTransform = UICamera.mainCamera.transform;

		//NEW GAME
		posStage = EncryptedPlayerPrefs.GetInt("StagePos");

		//loading monsters level
		SetMonsterLevel(posStage * 10 + 1);
		
		//loading money
		SetHaveGold(0);

		//reset
		SetCurScore(0);
		SetHighscore(0);

		// One exact bundle identifier starts with ads off, and every other build starts with them
		// on.
		if (Application.bundleIdentifier == "com.dravitix.bka")
		{
			isAdmob = false;
		}
		else
		{
			isAdmob = true;
		}

		// RemoveAds is read without the slot prefix, so the purchase applies to all save slots.
		int payment = EncryptedPlayerPrefs.GetInt("RemoveAds", 0);
		Debug.Log("Inapp: " + payment);
		Debug.Log("isAdmob: " + isAdmob);
		if (payment == 1)	// Buy
		{
			isAdmob = false;
		}

		// The selected character is stored per slot and defaults to 1.
		selectedChar = EncryptedPlayerPrefs.GetInt(saveTempString + "SelectCharacter", 1);

		// The key combines slot and stage, for example "Slot0_3retryCount". It is incremented and
		// saved on every Awake, so the first entry to a stage already records 1.
		retryCount = EncryptedPlayerPrefs.GetInt(saveTempString + posStage.ToString() + "retryCount", 0);
		retryCount++;
		EncryptedPlayerPrefs.SetInt(saveTempString + posStage.ToString() + "retryCount", retryCount);
	}

	void Start()
	{
		// The ID swap has to come before Advertisement.Initialize and AdColony.Configure below,
		// because both consume these fields.
		if (Application.bundleIdentifier == "com.dravitix.bkafree")
		{
			unityAppId = "YOUR_UNITY_GAME_ID_FREE";
			adcolonyAppId = "YOUR_ADCOLONY_APP_ID_FREE";
			adcolonyZoneId = "YOUR_ADCOLONY_ZONE_ID_FREE";
		}

		UnityEngine.Advertisements.Advertisement.Initialize(unityAppId);

		// These callbacks are assigned, replacing any earlier handler, before pending reward items
		// are requested at the end of this block, so the reward results reach this object's
		// handlers.
		IgaworksUnityAOS.IgaworksUnityPluginAOS.OnClosedOfferwallPage = this.mOnClosedOfferwallPage;
		IgaworksUnityAOS.IgaworksUnityPluginAOS.OnGetRewardInfo = this.mOnGetRewardInfo;
		IgaworksUnityAOS.IgaworksUnityPluginAOS.OnDidGiveRewardItemRequestResult = this.mOnDidGiveRewardItemRequestResult;

		// Social login and action results are routed to this object's handlers in the same way.
		Soomla.Profile.ProfileEvents.OnSocialActionFinished = this.onSocialActionFinished;
		Soomla.Profile.ProfileEvents.OnLoginFinished = this.onLoginFinished;
		Soomla.Profile.ProfileEvents.OnLoginFailed = this.onLoginFailed;

		IgaworksUnityAOS.IgaworksUnityPluginAOS.Common.getClientPendingRewardItems();

		// The interstitial is preloaded at startup, and the ad listener is registered by the
		// string "GameManager".
		AppLovin.SetSdkKey("YOUR_APPLOVIN_SDK_KEY");
		AppLovin.InitializeSdk();
		AppLovin.PreloadInterstitial();

		AppLovin.SetUnityAdListener("GameManager");

		TnkAd.Plugin.Instance.queryPublishState("testhandler");

		// The video-finished handler is set before Configure so that no completion event is
		// missed.
		AdColony.OnVideoFinished = OnVideoFinished;
		AdColony.Configure("version:1.0,store:google", adcolonyAppId, adcolonyZoneId, "YOUR_ADCOLONY_ZONE_ID_2", "YOUR_ADCOLONY_ZONE_ID_3");

		// Loading runs in a fixed order: mode and data mode, options and sound settings, then the
		// monster, item and character CSVs, then FX, artifacts, tutorial flags and save data, and
		// only then the shop panels that present that data. foodDB is not parsed here.
		SetUIforJoyPad();
		LoadMode();
		SetDataMode();
		OptionManager.Instance.LoadOption();
		SoundManager.Instance.ApplySFXOption();
		// The monster table must be loaded before the boss button texture at the end of Start
		// indexes monsterArray.
		LoadMonsterData(CSVReader.SplitCsvGrid(monDB.text));
		LoadItemData(CSVReader.SplitCsvGrid(itemDB.text));
		LoadCharacterData(CSVReader.SplitCsvGrid(characterDB.text));
		FxManager.Instance.LoadFx();
		LoadArtifact();
		ArtifactEquipManager.Instance.InitArtifact();
		LoadTutorialState();
		LoadData();
		ShopManager.Instance.CharacterUpdate();
		ShopManager.Instance.InitItemPanel();
		ShopManager.Instance.ItemUpdate();
		ShopManager.Instance.PotionUpdate();
		ShopManager.Instance.SelectedItemUpdate("weapon");

		// A scene object named LandManager must exist. Otherwise Find returns null and the
		// GetComponent call throws before the rest of Start runs.
		updateUnit = GameObject.Find("LandManager").GetComponent<LandManager>().GetSpeed();

		// The four button positions are captured before either layout routine runs, so they hold
		// the positions authored in the scene.
		buttonSlotPos1 = objMainUI.transform.FindChild("HPPotionButton").localPosition;
		buttonSlotPos2 = objMainUI.transform.FindChild("ManaPotionButton").localPosition;
		buttonSlotPos3 = objMainUI.transform.FindChild("WSkillButton").localPosition;
		buttonSlotPos4 = objMainUI.transform.FindChild("SkillButton").localPosition;

		// A button option of 1 selects TypeOne, and any other value selects TypeTwo.
		if (OptionManager.Instance.GetButtonOption() == 1)	// old type
		{
			TypeOne();
		}
		else	// new type
		{
			TypeTwo();
		}

		// play BGM
		if (isEndlessMode)
		{
			SoundManager.Instance.PlayBGM("sfx_bgm_endless_01", 0.35f);
		}
		else
		{
			// Track names are 1-based, so stage index 0 plays "sfx_bgm_stage1".
			SoundManager.Instance.PlayBGM("sfx_bgm_stage" + (posStage + 1).ToString(), 0.35f);
		}

		if (isEndlessMode)
		{
			// In endless mode the shop button is hidden on the game-over screen.
			objGameover.transform.FindChild("ShopButton").gameObject.SetActive(false);
		}

		PickupMap();
		// The label is 1-based as well, so index 4 shows "STAGE 5".
		labelStage.text = "STAGE " + (posStage + 1).ToString();

		if (!isEndlessMode)
		{
			SetStageMonsterMaxLevel();	// endless mode keeps the top level SetDataMode set
		}
		PickupMonster();	// kind of monsters
		AddGold(0);
		// Marks the current time as the starting point for drop timing.
		timeDrop = Time.time;
		DisplayGrade();
		// Stores the camera's starting position, recorded after the camera transform was cached in
		// Awake.
		originPosition = mainCameraTransform.position;
		LoadDragonArtifactCount();

		LoadFindArtifactState();

		SetLanguage();
		// Gold is saved right after loading, so the stored values match what this session starts
		// with.
		SaveGold();
		SaveAcquiredGold();
		UpdateProgress(false);

		// With ads enabled, the banner starts hidden; otherwise the remove-ads option is disabled.
		if (isAdmob)
		{
			AdmobManager.Instance.bannerView.Hide();
		}
		else
		{
			DisableRemoveAds();
		}

		// Snapshot of the gold owned at stage start, taken after the save data has loaded.
		startGold = GetHaveGold();
		// The boss-call flag is stored per slot and stage, and a value of 1 shows the boss button
		// at start.
		bCallBoss = EncryptedPlayerPrefs.GetInt(saveTempString + posStage.ToString() + "bCallBoss", 0);
		if (bCallBoss == 1)
		{
			objBossButton.SetActive(true);
		}

		// Uses the last monster row of the stage's block of ten, (posStage + 1) * 10 - 1. Stage
		// index 0 uses row 9 and index 2 uses row 29, so the table needs at least that many rows.
		objBossButton.transform.FindChild("Texture").GetComponent<UITexture>().mainTexture = monsterArray[(posStage + 1) * 10 - 1].texture1;

		// AutoAttack is a global key, and a value of 1 turns on auto attack when the stage starts.
		if (EncryptedPlayerPrefs.GetInt("AutoAttack", 0) == 1)
		{
			AutoCheck();
		}
	}
}
