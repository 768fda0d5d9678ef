/*
 * Acts as the game's central controller: it holds the inspector-wired UI references and the
 * player's whole state (cash, clock, stats, skills, jobs, housing, business, stocks, casino), and
 * receives purchase callbacks as an IStoreListener. Awake either seeds a new game, when
 * PlayerPrefs has no "cash" key, or loads a saved one, and then picks buttonDev from the exact
 * screen resolution. Start runs after that, so it sees either state: it sets the drag threshold,
 * registers the purchasable products, initializes purchasing and ads, and then refreshes every
 * text and panel. The stock and share lists persist as JSON files under
 * Application.persistentDataPath, written whole and read back by the loaders at the end.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Purchasing;
using UnityEngine.Advertisements;
using LitJson;
using System.IO;

public partial class Master : MonoBehaviour, IStoreListener {

	#region Inspector Stuff
	[Header("UI Tabs")]
	public Text dayTimeText;
	public Text cashText;
	public Text jobText;
	public Text messageText;
	public Image messageBG;
	public Text resetForMult;
	public float timeScale;
	/// <summary>
	/// Stored as a double rather than a float; a new game resets it to zero in Awake before any
	/// text is built from it.
	/// </summary>
	public double cash;
	[Header("Stats")]
	public List<Text> statNumText = new List<Text>();
	[Header("Items")]
	public List<Item> items = new List<Item>();
	public List<Item> inventory = new List<Item>();
	/// <summary>
	/// Together with mins and hours this is the in-game clock; a new game starts it at day 1,
	/// 00:00.
	/// </summary>
	private int day;
	private int mins;
	private int hours;
	[Header("Housing")]
	public House currentHouse;
	public List<House> houses = new List<House>();
	public Text houseText;
	[Header("Jobs")]
	public Job currentJob;
	public List<Job> jobs = new List<Job>();
	[Header("Majors")]
	public Major currentMajor;
	public List<Major> majors = new List<Major>();
	[Header("Status Bars")]
	public List<Image> statusBars = new List<Image>();
	public List<Status> stats = new List<Status>();
    [Header("Skill Bars")]
    public List<SkillScore> skills = new List<SkillScore>();
    public List<Text> skillTexts = new List<Text>();
    public List<Text> tradeTexts = new List<Text>();
    public List<SkillScore> trades = new List<SkillScore>();
	[Header("Disease Tracker")]
	public Text LTCText;
	public Text CLMText;
	public Text TDText;
    [Header("School Stuff")]
    public List<string> degrees = new List<string>();
    public Text degreesText;
    public Text CRText;
    public Text diseaseText;
    //Trades

    public List<TradeRecipe> tradeRecipes = new List<TradeRecipe>();
    public Text tradeLevelText;

    //Businesses
    public Business myBusiness;
	public Button goToWorkButton;
    public Button goToClassButton;
    public Button jobSearchButton;
    public Button FYDButton;
	public List<Button> houseButtons = new List<Button>();
	public List<Dropdown> houseDDs = new List<Dropdown>();
	public Text jobExpText;
	public Text majorText;
    public Button houseButton;
	
	// Buy Furniture
	private List<GameObject> InstApplyButtons = new List<GameObject>();
	// General Jobs Stuff
	public Text degreeJobTextBox, entryJobTextBox, midJobTextBox, highJobTextBox, topJobTextBox;
	private List<GameObject> GenJobsInstApplyButtons = new List<GameObject>();
	// Store
	public Text entryCrimeTextBox, midCrimeTextBox, highCrimeTextBox, topCrimeTextBox, foodTextBox, booksTextBox;
	public Text workoutTextBox, electronicsTextBox, servicesTextBox, bedsTextBox, housesTextBox, multiMediaTextBox, applianceTextBox, BMTextBox, matsTextBox, toolsTextBox;
	public List<int> foodDigits = new List<int>(), bookDigits = new List<int>();
	private List<GameObject> StoreInstButtons = new List<GameObject>();
	// School
	public Text certTextBox, assoTextBox, bachTextBox, mastTextBox, doctTextBox;
	private List<GameObject> SchoolInstButtons = new List<GameObject>();
	// Trades
	public Text carpentryTextBox, metalWorkingTextBox, cookingTextBox, textilesTextBox, jewelryTextBox, artTextBox;
	private List<GameObject> TradeInstButtons = new List<GameObject>();
	// Business
	public Text busBuyTextBox, stockTextBox, appTextBox, empTextBox, adTextBox, checkInfoBTextBox, currentStockTextBox, factoryTextBox;
	private List<GameObject> BusinessInstButtons = new List<GameObject>();
	// Inventory
	public Text invTextBox, portfolioTextBox;
    private List<GameObject> InventoryInstButtons = new List<GameObject>();

    private List<GameObject> PortInstButtons = new List<GameObject>();

	// Instanciatable Prefabs
	public GameObject applyButtonPrefab, buyButtonPrefab, enrollButtonPrefab, craftButtonPrefab;

	public List<Button> AllButtons = new List<Button>();

	// Credit Hours
	public InputField codInputField;
	public Dropdown codOptions;
	public Text endCODMoneyDisplay;
	public Button codDepBut;
	#endregion Inspector Stuff

	#region Private Variables
	// Use Progress
	public Image workProgFill, classProgFill, craftProgFill, houseProgFill;
	public Button workButton, workButtonAds, classButton;
	public Image sleepEffect;
	private float serviceCosts = 0f;
	// Services
	private List<string> applianceList = new List<string>();
	private List<Service> serviceList = new List<Service>();
	private float moodMultiplier = 1f;
	public Text tvButtonText, compButtonText, bedButtonText;
	// Employees
	private List<Employee> currentAppList = new List<Employee>();
	// Customers
	private List<Customer> currentCustomerList = new List<Customer>();
	public List<Button> lockedBisButtons = new List<Button>();
	// Businesses
	public Text busCapText, busCusText;
	private int dailyCustomers = 0, dailyBusinessSales = 0;
	private bool jobsSet = false;
	private int hoursOfSale = 0;
	private float currentSale = 0f;
	// Random Events
	public List<string> namePartOne = new List<string>(), namePartTwo = new List<string>(), namePartThree = new List<string>(),
	eventDescriptions = new List<string>();
	public GameObject RandomEventBox;
    public Text REDescription;
    // Life and Death
    private int jailTime = 0;
    private int timesDead = 0;
    private List<int> dailyCustomerCount = new List<int>(), dailyBusinessSalesCount = new List<int>();
    private List<string> criminalRecord = new List<string>();

    private double lifeTimeCash = 0d;
    private int lifeTimeCreditHours = 0;
	/// <summary>
	/// Job pay is shown as salary times (currentLifeMultiplier + 1), so the default of zero shows
	/// base pay and 0.5 would show one and a half times base.
	/// </summary>
	private double currentLifeMultiplier = 0d;
	private bool dying = false;
	private string deathString;
	public GameObject warningBox, threatBox, enrollConfirmBox, enrollConfirmButton, deathSummaryBox;
	public Text warningText, threatText, enrollConfirmText, deathSummaryText;
	public GameObject cashAdder;
	private double cashCurrentlyBeingAdded;
	private bool fastForward = false, pause = false;
	public GameObject FFButton, PauseButton, NormalSpeedButton;
	private bool pausedFromButton = false;
	private double cashConfirm = 0;
	// Tutorial
	private bool inTutorial = false;
	public GameObject workWindow, houseWindow;
	// Banking
	public InputField bankInput;
	public Text bankBalanceText;
	public Text interestRateText;
	private double bankBalance;
	private double interestRate;
	private bool directDeposit;
	public Text ddText;
    // Stock Market
    public LineRenderer graphLine;
	/// <summary>
	/// Defaults to 96 and is replaced in Awake only when the screen matches one of the listed
	/// resolutions exactly.
	/// </summary>
	private float buttonDev = 96f;
	private float buttonDistanceConstant = 101.3334f;
	private string textSpaces = "\n\n\n\n\n\n";
	private float buttonStartDistance = 80f;
	public Text currentStockPrice;
    public Text currentStockDeviation;
    public Text currentStockOpen;
    public Text currentStockClose;
    public Text currentStockName;
    public InputField shareAmount;
    public Text shareDisplay;
	/// <summary>
	/// Indexes stockHolder; a new game leaves it at zero, so the name shown in Awake belongs to the
	/// stock that was plotted.
	/// </summary>
	private int currentStockIndex;
	private bool marketClosed;
	public GameObject stockWindow, portWindow;
    private string currentStockTimeSetting = "days";
    private List<StockMarketStock> stockHolder = new List<StockMarketStock>();
    /// <summary>
    /// Source letters for generated three-letter stock names; nothing in the generation loop
    /// rejects a name that is already in use.
    /// </summary>
    private string alphabet = "ABCDEFGHIJKLMNOPQRSTUVWXYZ";
    private List<Share> stockShares = new List<Share>();
    // Sale Timer
    public List<Text> timeTexts = new List<Text>(), moneyTexts = new List<Text>();
    public GameObject housePanel;
    // Get Back To Work
    public GameObject masterTutObj;
    private int tutCount = 0;

    /// <summary>
    /// Created in Awake before the new-game or load branch, so the enumerator exists on both paths.
    /// </summary>
    private IEnumerator saleCounterInst;
    public Text saleText;
    // Clocks
    private Coroutine clock;
    private Coroutine saveClock;
    // Purchasing
    private ConfigurationBuilder builder;
    private StandardPurchasingModule module;
    // Audio
    public SFX audio;
    public GameObject music;
    public Text musicStatusText;
    public Text SFXStatusText;
    public GameObject factoryHelpPanel;
    // Working
    private bool sleeping;
    private bool working;
    private float workToDo;
    private float workDone;
    private float percentWorkDone;
    public Text Tier1Money, Tier2Money, Tier3Money, Tier4Money;
    public GameObject shamelessGameAdvert;
    public Button CMButton, JDButton;
    // Disease
    public List<Disease> diseases = new List<Disease>();
    public List<Disease> aquiredDiseases = new List<Disease>();
    // Help
    public List<GameObject> allPanels = new List<GameObject>();
    public List<GameObject> tutObjs = new List<GameObject>();
    // Sleep
    private int currentlySleepingHowMuch = 1;
    // Licenses
    public List<GameObject> permBusinessButts = new List<GameObject>();
    // Casino
    public List<int> rouletteBets = new List<int>();
	// States
	private bool highBet = true;
	// Deck
	public List<Sprite> cardDeck = new List<Sprite>();
	List<GameObject> chips = new List<GameObject> ();
	public GameObject casinoChip;
	public Dropdown chipValue;
	public Text rouletteSpinText, totalRouletteBet, rollOutputText;
	public InputField highLowBetInput;
	public Button highButton, lowButton;
	// Positions for Cards
	List<Sprite> currentDeck = new List<Sprite>();
	List<GameObject> playerCards = new List<GameObject>();
	List<GameObject> dealerCards = new List<GameObject>();
	public GameObject blackJackPanel, cardBlank;
	public Text criminalRecordResetText;
	private int timeLeftOnCD = 0;
	private double currentCDAmount = 0;
	private float lastCardX = 0f, lastDealerCardX = 0f;
	private int currentCardsAceLow = 0, currentDealerCardsAceLow = 0;
	/// <summary>
	/// The blackjack fields track each hand's card positions, ace handling and whether a new hand
	/// is due.
	/// </summary>
	private bool ace = false, dealerAce, newBJHand = true;
	public Sprite cardBack;
	Sprite dealerDownCard;
	public Text BJTotal;
	private bool gameStart = false;
	public Button BJHit, BJStand, BJStart;
	public InputField BJBetField;
	private int currentBlackJackBet = 0;
	#endregion Private Variables

	#region Awake
	/// <summary>
	/// Order matters: the purchasing builder must exist before Start adds products, and saved or
	/// seeded state must be in place before Start builds text from it.
	/// </summary>
	void Awake () {
		// The builder is bound to the standard module here; products are added to it in Start,
		// just before UnityPurchasing.Initialize.
		module = StandardPurchasingModule.Instance ();
		builder = UnityEngine.Purchasing.ConfigurationBuilder.Instance (module);

		saleCounterInst = SaleCounter ();

		// No "cash" key means no save exists, so a fresh game is seeded instead of calling
		// LoadGame.
		if (!PlayerPrefs.HasKey ("cash")) {
			hours = 0;
			mins = 0;
			cash = 0f;
			day = 1;
			currentJob = new Job ();
			currentHouse = new House ();
            // Each stat's maximum is its linked skill plus 101.5, truncated to an int; a skill of
            // 3 gives (int)104.5 = 104. The pairs are stat 0 with skill 1, stat 1 with skill 4,
            // stat 2 with skill 5 and stat 3 with skill 3, so the lists must hold at least four
            // stats and six skills.
            stats [0].maxValue = (int)(skills[1].value + 1.5f + 100f);
            stats [1].maxValue = (int)(skills[4].value + 1.5f + 100f);
            stats [2].maxValue = (int)(skills[5].value + 1.5f + 100f); 
			stats [3].maxValue = (int)(skills[3].value + 1.5f + 100f);
			// Every bar starts full, with each current value equal to the maximum just computed.
			stats [0].currentValue = stats[0].maxValue;
            stats [1].currentValue = stats[1].maxValue;
            stats [2].currentValue = stats[2].maxValue;
            stats [3].currentValue = stats[3].maxValue;
			inTutorial = true;
			masterTutObj.SetActive (true);

            // Creates the starting stocks and adds them to the stockHolder list.
            for(int i = 0; i < 10; i++)
            {
                stockHolder.Add(
                    GenerateStock(alphabet[UnityEngine.Random.Range(0, alphabet.Length)].ToString()
                    + alphabet[UnityEngine.Random.Range(0, alphabet.Length)].ToString()
                    + alphabet[UnityEngine.Random.Range(0, alphabet.Length)].ToString()));
            }
            
			// Each stock's index is set to its list position; GetJsonStockData matches on this
			// saved field, while LoadStockInfoFromJson goes by array position, so the two must
			// agree.
			for(int i = 0; i < stockHolder.Count; i++)
            {
				stockHolder [i].index = i;
				// UpdateStock is called only after the index is assigned, so it already sees the
				// final position.
				UpdateStock (stockHolder [i]);
			}
            // The first stock is drawn on the "days" setting, which matches the default of
            // currentStockTimeSetting.
            PlotLineGraph(stockHolder[0], "days");
            currentStockName.text = stockHolder[currentStockIndex].name;
		} else {
			// The "Plug" flag shows the advert once, on the first load of an existing save, and
			// then stores 1 so later loads skip it.
			if (PlayerPrefs.GetInt ("Plug", 0) == 0) {
				shamelessGameAdvert.SetActive (true);
				PlayerPrefs.SetInt ("Plug", 1);
			}
			LoadGame ();
		}

		#region ButtonDev Settings
		// Each resolution check is a separate if, and portrait and landscape are both listed. A
		// screen that matches none keeps 96; for example, 1920x1080 gets 95.
		if (
			(Screen.width == 1280 && Screen.height == 720) ||
			(Screen.width == 1280 && Screen.height == 800) ||
			(Screen.width == 1024 && Screen.height == 600) ||
			(Screen.width == 720 && Screen.height == 1280) ||
			(Screen.width == 800 && Screen.height == 1280) ||
			(Screen.width == 600 && Screen.height == 1024)
		) {
			buttonDev = 94f;
		}
		if (
			(Screen.width == 1920 && Screen.height == 1080) ||
			(Screen.width == 1080 && Screen.height == 1920)
		) {
			buttonDev = 95f;
		}
		if (
			(Screen.width == 2560 && Screen.height == 1440) ||
			(Screen.width == 1440 && Screen.height == 2560)
		) {
			buttonDev = 96f;
		}
		// The lowest value, 90, covers the smallest listed screens in either orientation.
		if (
			(Screen.width == 854 && Screen.height == 480) ||
            (Screen.width==480 && Screen.height==320)||
            (Screen.width==480 && Screen.height==854)||
            (Screen.width==320 && Screen.height==480)||
			(Screen.width == 960 && Screen.height == 540) ||
			(Screen.width == 540 && Screen.height == 960)
		) {
			buttonDev = 90f;
		}
		if (
			(Screen.width == 1136 && Screen.height == 640) ||
			(Screen.width == 640 && Screen.height == 1136) ||
			(Screen.width == 568 && Screen.height == 320) ||
			(Screen.width == 320 && Screen.height == 568)
		) {
			buttonDev = 93f;
		}
		if (
			(Screen.width == 1334 && Screen.height == 750) ||
			(Screen.width == 750 && Screen.height == 1334)
		) {
			buttonDev = 93.5f;
		}
		if (
			(Screen.width == 2208 && Screen.height == 1242) ||
			(Screen.width == 1242 && Screen.height == 2208)
		) {
			buttonDev = 95.75f;
		}
		if (
			(Screen.width == 2048 && Screen.height == 1536) ||
			(Screen.width == 1536 && Screen.height == 2048)
		) {
			buttonDev = 93.8f;
		}
		if (
			(Screen.width == 2732 && Screen.height == 2048) ||
			(Screen.width == 2048 && Screen.height == 2732)
		) {
			buttonDev = 95f;
		}
		if (
			(Screen.width == 960 && Screen.height == 640) ||
			(Screen.width == 640 && Screen.height == 960)
		) {
			buttonDev = 90.15f;
		}
		if (
			(Screen.width == 1024 && Screen.height == 768) ||
			(Screen.width == 768 && Screen.height == 1024)
		) {
			buttonDev = 93.8f;
		}
		if (
			(Screen.width == 1366 && Screen.height == 768) ||
			(Screen.width == 768 && Screen.height == 1366)
		) {
			buttonDev = 91.4f;
		}
		#endregion ButtonDev Settings
	}

	#endregion Awake

	#region Start
	/// <summary>
	/// Awake has already run by now, so every text built here reads either the seeded values or the
	/// loaded ones.
	/// </summary>
	void Start () {
		// The shorter screen side sets the drag threshold at one fiftieth of it, rounded; a
		// 1080x1920 screen gives 1080 / 50 = 21.6, which becomes 22 pixels.
		float screenMeasure = 0;
		if (Screen.height > Screen.width)
        {
			screenMeasure = Screen.width;
		} else {
			screenMeasure = Screen.height;
		}
		EventSystem.current.pixelDragThreshold = Mathf.RoundToInt (screenMeasure / 50);
		// Pixel Drag Theshold Thing



		builder.AddProduct("0", ProductType.Consumable);
		builder.AddProduct("1", ProductType.Consumable);
		builder.AddProduct("2", ProductType.Consumable);
		builder.AddProduct("3", ProductType.Consumable);
		builder.AddProduct("4", ProductType.Consumable);
		builder.AddProduct("5", ProductType.Consumable);
		builder.AddProduct("6", ProductType.Consumable);
		builder.AddProduct("7", ProductType.Consumable);
		builder.AddProduct("8", ProductType.Consumable);
		builder.AddProduct("9", ProductType.Consumable);
		builder.AddProduct("10", ProductType.Consumable);
		builder.AddProduct("11", ProductType.Consumable);

		// Passing this object makes Master receive the initialization and purchase callbacks
		// through IStoreListener.
		UnityPurchasing.Initialize (this, builder);

		#region Ad Inits
		// Ads are initialized only if that has not happened already; Android uses its own game ID,
		// and every other platform uses the other ID.
		if (!Advertisement.isInitialized) {
			if (Application.platform == RuntimePlatform.Android) {
				Advertisement.Initialize ("ANDROID_GAME_ID");
			} else {
				Advertisement.Initialize ("IOS_GAME_ID");
			}
		}
		// "c2" formats the value as currency with two decimals in the current culture; a salary of
		// 10 with a multiplier of 0.5 shows 15.00 in that currency.
		jobText.text = currentJob.name + " (" + (currentJob.salary * (currentLifeMultiplier + 1f)).ToString ("c2") + "/hr, " + currentJob.hours + " hr. shift)";
		// The bed label is set unconditionally, while the TV and computer labels below are set
		// only when HasItemType finds that item type.
		bedButtonText.text = "Sleep Once\n(" + inventory [FindInvIndexByType (Item.Type.Bed)].name + ")";
		if (HasItemType (Item.Type.Television)) {
			tvButtonText.text = "Watch TV\n(" + inventory [FindInvIndexByType (Item.Type.Television)].name + ")";
		}
		if (HasItemType (Item.Type.Computer)) {
			compButtonText.text = "Computer\n(" + inventory [FindInvIndexByType (Item.Type.Computer)].name + ")";
		}
        // Forty-nine zero bets are appended, one slot for each roulette bet position, on top of
        // any entries already set in the inspector.
        for (int i = 0; i < 49; i++) {
            rouletteBets.Add(0);
        }
		// These refreshes rebuild every text and panel from the current state; this has to happen
		// after Awake's load or seeding, or the UI would show inspector defaults.
		UpdateJobExp ();
		UpdateMajorText ();
		UpdateHouseButtons ();
		UpdateHouseText ();
        UpdateSkillText();
        UpdateServiceList();
        UpdateTradeText(-1);
		UpdateAllStatusBars ();
        UpdateApplianceList();
		UpdateBusinessText ();
		UpdateCashText ();
		UpdateDayTimeText ();
        SetUpBusiness();
        SetUpInventory();
        SetUpJobs();
        SetUpSchool();
		SetUpWorkshop ();
		#endregion

	}
	#endregion Start

	#region Update
	#region Writing/Reading

  /// <summary>
  /// Serializes the entire stockHolder list with LitJson, replacing any previous file, so the file
  /// always reflects the list as it is at the moment of the call.
  /// </summary>
  void WriteJsonStock () {
		if (File.Exists (Application.persistentDataPath + "/StockInfo.json")) {
			File.Delete (Application.persistentDataPath + "/StockInfo.json");
		}
        File.WriteAllText(Application.persistentDataPath + "/StockInfo.json", JsonMapper.ToJson(stockHolder));
	}
    /// <summary>
    /// Saves stockShares the same way, as a JSON array that LoadShareInfoFromJson reads back entry
    /// by entry.
    /// </summary>
    void WriteJsonShare () {
		if (File.Exists (Application.persistentDataPath + "/ShareInfo.json")) {
			File.Delete (Application.persistentDataPath + "/ShareInfo.json");
		}
        File.WriteAllText(Application.persistentDataPath + "/ShareInfo.json", JsonMapper.ToJson(stockShares));
	}
	/// <summary>
	/// Re-reads and parses the whole stock file on every call and returns the named field of the
	/// entry whose saved "index" matches, comparing both as strings. A subIndex of -1 returns the
	/// whole field; otherwise it returns one element of it. For example, (3, "today", 0) gives the
	/// first price of today for stock 3.
	/// </summary>
	JsonData GetJsonStockData (int index, string name, int subIndex) {
		// If no entry matches, the caller receives this JsonData wrapping an empty string rather
		// than null.
		JsonData toReturn = string.Empty;
		string jsonString = File.ReadAllText (Application.persistentDataPath + "/StockInfo.json");
		JsonData jsonData = JsonMapper.ToObject (jsonString);
		for (int i = 0; i < jsonData.Count; i++) {
			if (jsonData [i] ["index"].ToString () == index.ToString ()) {
				if (subIndex == -1) {
					toReturn = jsonData [i] [name];
				} else {
					toReturn = jsonData [i] [name] [subIndex];
				}
				// The search stops at the first match, so only one entry per index is ever read.
				break;
			}
		}
		return toReturn;
	}
	/// <summary>
	/// Unlike GetJsonStockData, this selects the stock by its array position, which matches its
	/// saved index only because Awake assigns each index from its position. A type of 30, 7 or 1
	/// picks the thirty-day, seven-day or today price list; any other type returns an empty list.
	/// </summary>
	List<double> LoadStockInfoFromJson (int index, int type) {
		List<double> listToReturn = new List<double> ();
		string jsonString = File.ReadAllText (Application.persistentDataPath + "/StockInfo.json");

		JsonData jsonData = JsonMapper.ToObject (jsonString);
		// These checks are separate ifs, but each type value matches at most one of them, so the
		// list holds prices from a single field.
		if (type == 30) {
			JsonData prices = jsonData [index] ["lastThirtyDays"];
			for (int i = 0; i < prices.Count; i++) {
				listToReturn.Add ((double)prices [i]);
			}
		}
		if (type == 7) {
			JsonData prices = jsonData [index] ["lastSevenDays"];
			for (int i = 0; i < prices.Count; i++) {
				listToReturn.Add ((double)prices [i]);
			}
		}
		if (type == 1) {
			JsonData prices = jsonData [index] ["today"];
			for (int i = 0; i < prices.Count; i++) {
				listToReturn.Add ((double)prices [i]);
			}
		}
		return listToReturn;
	}
	/// <summary>
	/// Rebuilds the saved shares from the JSON file; File.ReadAllText throws if the file does not
	/// exist, so WriteJsonShare must have run at least once before this is called.
	/// </summary>
	List<Share> LoadShareInfoFromJson () {
		List<Share> listToReturn = new List<Share> ();
		string jsonString = File.ReadAllText (Application.persistentDataPath + "/ShareInfo.json");

		JsonData jsonData = JsonMapper.ToObject (jsonString);

		for(int i = 0; i < jsonData.Count; i++)
        {
            // Saves made with the SHORT_UPDATE_INSTALLED flag set store a "type" field, which is
            // passed to the four-argument Share constructor. Otherwise the three-argument
            // constructor is used, and "type" is never read.
            if(PlayerPrefs.GetInt("SHORT_UPDATE_INSTALLED", 0) == 1)
            {
                listToReturn.Add(new Share((int)jsonData[i]["amount"],
                    (double)jsonData[i]["inAt"],
                    (string)jsonData[i]["stockName"],
                    (int)jsonData[i]["type"]));
            }
            else
            {
                listToReturn.Add(new Share((int)jsonData[i]["amount"],
                    (double)jsonData[i]["inAt"],
                    (string)jsonData[i]["stockName"]));
            }
			
		}
		return listToReturn;
	}
	#endregion Writing/Reading

	#endregion Update
}
